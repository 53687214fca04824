/*
 * Saves PDF bytes into a Temp/Reports folder under the application base directory and can open
 * them with the platform's default program. Saving goes through BuildUniquePath, which adds a
 * timestamp and a numeric suffix to avoid existing files. It then goes through WriteBytesSafe,
 * which falls back to a GUID-suffixed name if the write throws an IOException. The path returned
 * is whichever file was actually written. OpenWithDefaultViewer picks a launcher per platform, and
 * the cleanup methods delete PDFs from the same folder while swallowing errors.
 */
using Avalonia;
using Avalonia.Platform;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;


namespace PU.Reporting
{
    /// <summary>
    /// Единый помощник для сохранения и открытия отчётов (PDF и т.п.) без желтых/красных всплывашек.
    /// Сохраняет во временный каталог приложения и открывает стандартной системной программой.
    /// </summary>
    public static class ReportOpener
    {
        /// <summary>
        /// Сохраняет байты PDF в безопасный путь и открывает файл системной ассоциацией.
        /// </summary>
        /// <param name="fileName">Желаемое имя файла (например "Начисления_2025.pdf")</param>
        /// <param name="pdf">Байты PDF</param>
        /// <param name="openInViewer">Открывать ли файл сразу (по умолчанию true)</param>
        /// <returns>Полный путь к сохранённому файлу</returns>
        public static string SaveAndOpen(string fileName, byte[] pdf, bool openInViewer = true)
        {
            // CreateDirectory does nothing if the folder already exists, so every call can run it.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
            Directory.CreateDirectory(dir);

            // Уникализируем имя, чтобы не перетирать файлы, открытые в просмотрщике
            string full = BuildUniquePath(dir, fileName);
            // Reassigned because the write may land in a different file than the one requested.
            full = WriteBytesSafe(full, pdf);

            // Errors from Process.Start are not caught here; they reach the caller after the file
            // has already been saved.
            if (openInViewer)
                OpenWithDefaultViewer(full);

            return full;
        }

        /// <summary>
        /// Только сохраняет файл (без открытия).
        /// </summary>
        public static string SaveOnly(string fileName, byte[] pdf)
        {
            return SaveAndOpen(fileName, pdf, openInViewer: false);
        }

        /// <summary>
        /// Открывает существующий файл системной ассоциацией (без сохранения).
        /// </summary>
        public static void OpenExisting(string path)
        {
            // Throws FileNotFoundException for a missing path before any viewer is launched.
            if (!File.Exists(path))
                throw new FileNotFoundException("PDF file not found", path);

            OpenWithDefaultViewer(path);
        }

        /// <summary>
        /// Сохраняет несколько PDF (по набору байт) в один каталог и открывает каждый (опционально).
        /// </summary>
        public static List<string> SaveAndOpenMany(string baseFileName, IEnumerable<byte[]> pdfs, bool open = true)
        {
            List<string> saved = new List<string>();
            // A null sequence returns an empty list without creating the folder.
            if (pdfs == null) return saved;

            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
            Directory.CreateDirectory(dir);

            int idx = 1;
            foreach (var data in pdfs)
            {
                // The index comes before the timestamp, so base "R" gives "R_1_<timestamp>.pdf",
                // "R_2_<timestamp>.pdf" and so on; a null element is saved as an empty file.
                string suffixName = $"{baseFileName}_{idx}.pdf";
                string full = BuildUniquePath(dir, suffixName);
                full = WriteBytesSafe(full, data);
                saved.Add(full);

                // Each file is opened right after it is written, giving one viewer launch per PDF.
                if (open)
                    OpenWithDefaultViewer(full);

                idx++;
            }

            return saved;
        }

        /// <summary>
        /// Удаляет старые временные файлы (например, старше 7 дней) — аккуратно, без исключений.
        /// </summary>
        public static void CleanupOldFiles(int daysOld = 7)
        {
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
                if (!Directory.Exists(dir)) return;

                // Compared against LastWriteTime in local time. daysOld 7 deletes PDFs last
                // written more than a week ago, 0 deletes all written before now, and a negative
                // value moves the cutoff into the future.
                DateTime cutoff = DateTime.Now.AddDays(-daysOld);
                foreach (var file in Directory.EnumerateFiles(dir, "*.pdf"))
                {
                    // A file that cannot be read or deleted, for example one held open by a
                    // viewer, is skipped and the loop goes on.
                    try
                    {
                        FileInfo fi = new FileInfo(file);
                        if (fi.LastWriteTime < cutoff)
                            fi.Delete();
                    }
                    catch { /* игнор */ }
                }
            }
            catch { /* игнор */ }
        }

        /// <summary>
        /// Полная очистка каталога временных PDF (без исключений).
        /// </summary>
        public static void CleanupAll()
        {
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
                if (!Directory.Exists(dir)) return;

                // Only *.pdf files are deleted; other files and the folder itself stay.
                foreach (var file in Directory.EnumerateFiles(dir, "*.pdf"))
                {
                    try { File.Delete(file); }
                    catch { /* игнор */ }
                }
            }
            catch { /* игнор */ }
        }

        // ---------- private ----------

        private static string BuildUniquePath(string dir, string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string ext  = Path.GetExtension(fileName);

            // Resolution is one second. "Report.pdf" becomes "Report_yyyyMMdd_HHmmss.pdf", and if
            // that exists the loop tries "_2", "_3" and so on after the timestamp.
            string timeSuffix = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            string candidateName = $"{name}_{timeSuffix}{ext}";
            string candidatePath = Path.Combine(dir, candidateName);

            int attempt = 2;
            while (File.Exists(candidatePath))
            {
                candidateName = $"{name}_{timeSuffix}_{attempt}{ext}";
                candidatePath = Path.Combine(dir, candidateName);
                attempt++;
                // After the "_999" name the loop stops and returns that path, whether or not it
                // exists.
                if (attempt > 999) break; // защита
            }

            return candidatePath;
        }

        /// <summary>
        /// Пишет байты; если файл занят (IOException), пишет в соседний файл с уникальным суффиксом.
        /// </summary>
        private static string WriteBytesSafe(string preferredPath, byte[] pdf)
        {
            // A null array is written as a zero-byte file.
            byte[] data = (pdf ?? Array.Empty<byte>());

            try
            {
                File.WriteAllBytes(preferredPath, data);
                return preferredPath;
            }
            catch (IOException)
            {
                // Происходит при занятом файле (например, PDF-просмотрщик блокирует)
                string dir = Path.GetDirectoryName(preferredPath) ?? ".";
                string name = Path.GetFileNameWithoutExtension(preferredPath);
                string ext  = Path.GetExtension(preferredPath);

                // The fallback name appends a 32-digit hex GUID in "N" format to the preferred
                // name. Only an IOException leads here; a failure of this second write, or any
                // other exception type, propagates to the caller.
                string alt = Path.Combine(dir, $"{name}_{Guid.NewGuid():N}{ext}");
                File.WriteAllBytes(alt, data);
                return alt;
            }
        }

        /// <summary>
        /// Открывает файл системной программой по умолчанию без всплывающих окон.
        /// Кроссплатформенно: Win/macOS/Linux.
        /// </summary>
        private static void OpenWithDefaultViewer(string path)
        {
            // Maps the platform to a label and switches on it; a platform that is none of the
            // three falls to the default branch.
            var os = OperatingSystem.IsWindows() ? "WinNT" : OperatingSystem.IsLinux() ? "Linux" : OperatingSystem.IsMacOS() ? "OSX" : "";

            switch (os)
            {
                case "WinNT":
                {
                    // UseShellExecute lets Windows open the file with the program associated with
                    // its extension.
                    var psi = new ProcessStartInfo
                    {
                        FileName = path,
                        UseShellExecute = true
                    };
                    Process.Start(psi);
                    break;
                }
                case "Linux":
                {
                    // okular is used when `which okular` printed anything; otherwise xdg-open is
                    // used.
                    var exe = PreferOkular() ? "okular" : "xdg-open";
                    var safePath = Shielding(path);
                    // ArgumentList passes the path as a single argument without shell parsing, so
                    // spaces in it need no quoting.
                    var psi = new ProcessStartInfo
                    {
                        FileName = exe,
                        ArgumentList = { safePath },
                        UseShellExecute = false
                    };
                    Process.Start(psi);
                    
                    // Writes the launched command to the console; the quotes are only for display.
                    Console.WriteLine(psi.FileName + " " + "\"" + safePath + "\"");
                    break;
                }
                case "OSX":
                {
                    var psi = new ProcessStartInfo
                    {
                        FileName = "open",
                        ArgumentList = { path },
                        UseShellExecute = false
                    };
                    Process.Start(psi);
                    break;
                }
                default:
                {
                    var psi = new ProcessStartInfo
                    {
                        FileName = "xdg-open",
                        ArgumentList = { path },
                        UseShellExecute = false
                    };
                    Process.Start(psi);
                    break;
                }
            }
        }

        /// <summary>
        /// Runs `which okular` and returns true when its output is non-empty; a failed start or any
        /// exception yields false.
        /// </summary>
        private static bool PreferOkular()
        {
            try
            {
                var proc = Process.Start(new ProcessStartInfo
                {
                    FileName = "which",
                    Arguments = "okular",
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                if (proc != null)
                {
                    var output = proc.StandardOutput.ReadToEnd().Trim();
                    return !string.IsNullOrEmpty(output);
                }
            }
            catch { }
            return false;
        }

        private static string? Shielding(string? path)
        {
           // Replaces backslashes with forward slashes; a null path stays null.
           return  path?.Replace("\\", "/");
        }

    }
}
