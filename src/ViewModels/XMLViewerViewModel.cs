/*
 * Loads the text of one XML file into XMLContent for display. The constructor starts the
 * asynchronous read and returns before it finishes, so XMLContent changes later, when the read
 * completes. A missing file or a read error puts a message into XMLContent instead of the content.
 */
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Platform;
using PU.Services;
using ReactiveUI;
using System;
using System.IO;
using System.Reactive;
using System.Threading.Tasks;

namespace PU.ViewModels
{
    public class XMLViewerViewModel : ViewModelBase
    {
        private readonly IDialogService _dialogService;
        private Window _mainWindow;
        public ReactiveCommand<Unit, Unit> History_Btn { get; }
        private string _XMLContent;
        private Logging log = new Logging();
        public XMLViewerViewModel(Window mainWindow, string path)
        {
            try { 
            _mainWindow = mainWindow;
            _dialogService = new DialogService();

            LoadXmlContent(path);
            }
            catch (Exception ex)
            {
                // Only errors raised before the first await in LoadXmlContent reach this catch;
                // later failures are handled inside that method.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public async Task LoadXmlContent(string filePath)
        {
            try
            {
                // Проверяем, существует ли файл
                if (File.Exists(filePath))
                {
                    // Читаем содержимое файла в кодировке, названной его XML-декларацией
                    // (пачки прошлых лет пишутся в windows-1251)
                    System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                    System.Text.Encoding encoding;
                    // Reading one node lets XmlTextReader take the encoding from the XML
                    // declaration, or UTF-8 when there is none. The reader is closed before the
                    // file is read again as text. Code-page encodings such as windows-1251 resolve
                    // only because the provider was registered just above.
                    using (var reader = new System.Xml.XmlTextReader(filePath)) { reader.Read(); encoding = reader.Encoding; }
                    string content = await File.ReadAllTextAsync(filePath, encoding);
                    XMLContent = content;
                }
                else
                {
                    XMLContent = "Файл не найден.";
                }
            }
            catch (Exception ex)
            {
                XMLContent = $"Ошибка при чтении файла: {ex.Message}";
            }
        }
        public string XMLContent
        {
            get => _XMLContent;
            set
            {
                _XMLContent = value;
                OnPropertyChanged(nameof(XMLContent));
            }
        }
    }
}
