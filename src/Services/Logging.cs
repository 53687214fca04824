/*
 * Appends error messages to an XML log file under the user's local application data folder. The
 * constructor creates the DocumentsPU/Logs folder if needed and fixes the file path. Each LogError
 * call loads the whole file, adds an Error element with time and message, and saves the file back
 * while holding a lock.
 */
using Avalonia.Controls;
using System;
using System.IO;


using System.Xml.Linq;

namespace PU.Services
{
	public class Logging
    {
        private readonly string pathFile;
        private readonly string _logFilePath;
        /// <summary>
        /// The lock belongs to one instance, so two Logging objects writing the same file do not
        /// wait for each other.
        /// </summary>
        private readonly object _lockObject = new object();
        public Logging()
        {
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DocumentsPU", "Logs");
			if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
			_logFilePath = Path.Combine(folder, "log.xml");
		}

        public void LogError(string errorMessage)
        {
            // Создаем запись лога
            var logEntry = new XElement("Error",
                                        new XElement("Time", DateTime.Now.ToString("dd.MM.yyyy_HH:mm:ss")),
                                        new XElement("Ex", errorMessage));

            // Блокируем доступ к файлу только на время записи
            lock (_lockObject)
            {
                XDocument logDocument;

                // Если файл существует, загружаем его и добавляем запись
                if (File.Exists(_logFilePath))
                {
                    try
                    {
                        // If the existing file cannot be loaded, it is replaced by a new document
                        // holding only this entry, and earlier entries are lost.
                        logDocument = XDocument.Load(_logFilePath);
                        logDocument.Root?.Add(logEntry);
                    }
                    catch (Exception ex)
                    {
                        // В случае ошибки чтения файла, создаем новый файл
                        Console.WriteLine("Ошибка чтения лога, создается новый файл: " + ex.Message);
                        logDocument = new XDocument(new XElement("Errors", logEntry));
                    }
                }
                else
                {
                    // Если файла нет, создаем новый
                    logDocument = new XDocument(new XElement("Errors", logEntry));
                }

                // Сохраняем документ
                logDocument.Save(_logFilePath);
            }
        }

        public string GetLogPath()
        {
            return _logFilePath;
        }

        /// <summary>
        /// This method has no effect, and the class does not declare IDisposable here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
