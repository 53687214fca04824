/*
 * Shows a PDF as page images: the constructor uses MuPDF to render each page to a numbered PNG in
 * a per-file temp folder, then loads those PNGs as bitmaps into Images. Zoom works by scaling a
 * ScaleTransform attached to the window's LayoutTransformControl. Page navigation and scrolling
 * are tied together through ItemHeight: setting CurrentPage scrolls to that page, and scrolling by
 * hand updates the page number without scrolling back. Printing passes the file to lp on Linux and
 * opens it through the shell on Windows; Save As copies the original PDF into a chosen folder.
 * Dispose frees the bitmaps and unhooks the window's key handler.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using MuPDFCore;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using Avalonia.Input;
using Object = System.Object;
using System.Drawing.Printing;

namespace PU.ViewModels
{
    public class PDFViewerViewModel : ViewModelBase, IDisposable
    {
        private readonly IDialogService _dialogService;
        public string PathFile { get; set; }
        public ReactiveCommand<Unit, Unit> ShowBtn { get; }
        public ReactiveCommand<Unit, Unit> SaveAsBtn { get; }
        private readonly Window _mainWindow;
        private ScrollViewer _scrollViewer;
        private double _itemHeight;
        private readonly Logging log;
        public LayoutTransformControl zoom;
        public ScaleTransform scaleTransform;
        private StreamReader streamToPrint;
        private System.Drawing.Font printFont;
        
        private ObservableCollection<ImageDocument> _images;
        private int _currentPage;
        private bool _SorryButItsALinux;
        private int _SelectedImageIndex;
        private int _maxint;
        private string _Status;
        private List<int> _pageNumberToShow;
        public int TotalPages { get => Images.Count; }

        public ReactiveCommand<Unit, Unit> plus { get; }
        public ReactiveCommand<Unit, Unit> Print { get; }
        public string printName { get; set; }
        public ReactiveCommand<Unit, Unit> minus { get; }
        public ReactiveCommand<Unit, Unit> PreviousPageCommand { get; }
        
        public ReactiveCommand<Unit, Unit> NextPageCommand { get; }

        /// <summary>
        /// Renders every page of the PDF at path into the temp report folder and shows the pages;
        /// the window's LayoutTransform and MainScrollViewer carry the zoom and the page scrolling.
        /// </summary>
        public PDFViewerViewModel(Window mainWindow, string path)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            log = new Logging();
            Images = new ObservableCollection<ImageDocument>();
            pageNumberToShow = new List<int>();
            PathFile = path;
            SaveAsBtn = ReactiveCommand.CreateFromTask(SaveAsBtn_Click);
            Print = ReactiveCommand.Create(Print_Click);
            plus = ReactiveCommand.Create(plus_Click);
            minus = ReactiveCommand.Create(minus_Click);
            PreviousPageCommand = ReactiveCommand.Create(PreviousPageCommand_Click);
            NextPageCommand = ReactiveCommand.Create(NextPageCommand_Click);
            SorryButItsALinux = true;
            scaleTransform = new ScaleTransform(1, 1);
            // FindControl gives null when no control has that name; zoom then stays null and the
            // buttons change a transform that nothing displays. The null-conditional calls also
            // let the constructor run without a window.
            zoom = _mainWindow?.FindControl<LayoutTransformControl>("LayoutTransform");
            if (zoom != null)
                zoom.LayoutTransform = scaleTransform;
            // Setting this through the property subscribes to ScrollChanged and computes
            // ItemHeight before LoadPdf runs, so the first CurrentPage = 1 can already scroll.
            ScrollViewer = _mainWindow?.FindControl<ScrollViewer>("MainScrollViewer");
            if (_mainWindow != null)
                _mainWindow.KeyDown += HandleKeyDown;
            // With a null or empty path nothing is rendered, and Images stays empty.
            if (!string.IsNullOrEmpty(path))
                LoadPdf(path);
        }
        #region PrintSettings
        /// <summary>
        /// Reads the printer name from System.Drawing.Printing settings; nothing in this class
        /// calls it.
        /// </summary>
        public static string GetDefaultPrinterNameWindows()
        {
            PrinterSettings settings = new PrinterSettings();

            return settings.PrinterName;
        }
        /// <summary>
        /// printName may be null, in which case lp uses its default printer. On systems other than
        /// Linux and Windows nothing happens.
        /// </summary>
        public void Print_Click()
        {
            if (OperatingSystem.IsLinux())
            {
                PrintFile($@"{PathFile}", printName);
            }
            else if (OperatingSystem.IsWindows())
            {
                PrintFileWindow($@"{PathFile}", printName);
            }
            
        }
        /// <summary>
        /// The PDF is opened with the application the system associates with it; printerName is not
        /// used, so the choice of printer is left to that application.
        /// </summary>
        public void PrintFileWindow(string filePath, string printerName = null)
        {

            // Запускаем приложение для печати
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = filePath, // Путь к PDF файлу
                UseShellExecute = true, // Использовать системную оболочку для запуска
            };

            Process process = new Process { StartInfo = startInfo };
            process.Start();
        }
        /// <summary>
        /// Runs "lp [-d printer] file" and blocks until lp exits. ArgumentList passes each value as
        /// one argument, so paths with spaces stay whole.
        /// </summary>
        public void PrintFile(string filePath, string printerName = null)
        {
            // Если принтер не указан, используем принтер по умолчанию

            Process process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "lp",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            if (printerName != null)
            {
                process.StartInfo.ArgumentList.Add("-d");
                process.StartInfo.ArgumentList.Add(printerName);
            }
            if (filePath != null)
                process.StartInfo.ArgumentList.Add(filePath);

            process.Start();
            process.WaitForExit();
        }

        /// <summary>
        /// Only the text between the first and second colon of the lpstat output is returned.
        /// Output with no colon gives null.
        /// </summary>
        public string GetDefaultPrinterName()
        {
            Process process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "lpstat",
                    Arguments = "-d",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };

            process.Start();
            string result = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            // Пример вывода: "system default destination: PrinterName"
            if (result.Contains(":"))
            {
                return result.Split(':')[1].Trim();
            }

            return null; // Нет принтера по умолчанию
        }
        #endregion
        /// <summary>
        /// x and y are not used. Each step multiplies both scales, so minus followed by plus gives
        /// 0.9 × 1.1 = 0.99, not 1.0. An unknown type changes nothing.
        /// </summary>
        public void ScaleZoom(string type, int x, int y)
        {
            switch (type)
            {
                case "minus":

                    scaleTransform.ScaleX *= 0.9;
                    scaleTransform.ScaleY *= 0.9;

                    break;
                case "plus":
                    scaleTransform.ScaleX *= 1.1;
                    scaleTransform.ScaleY *= 1.1;

                    break;

            }
        }
        public void minus_Click()
        {
            ScaleZoom("minus", 1, 1);
        }
        public void plus_Click()
        {
            ScaleZoom("plus", 1, 1);
        }
        public ObservableCollection<ImageDocument> Images
        {
            get => _images;
            set
            {
                _images = value;
                OnPropertyChanged(nameof(Images));
            }
        }
        /// <summary>
        /// Every set scrolls the viewer; OnScrollChanged writes _currentPage directly to avoid
        /// that.
        /// </summary>
        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
                ScrollToPage();
            }
        }
        public bool SorryButItsALinux
        {
            get => _SorryButItsALinux;
            set
            {
                _SorryButItsALinux = value;
                OnPropertyChanged(nameof(SorryButItsALinux));
            }
        }
        /// <summary>
        /// Index 0 maps to page 1. The CurrentPage setter already scrolls, so the ScrollToPage call
        /// that follows repeats the same offset.
        /// </summary>
        public int SelectedImageIndex
        {
            get => _SelectedImageIndex;
            set
            {
                _SelectedImageIndex = value;
                OnPropertyChanged(nameof(SelectedImageIndex));
                CurrentPage = SelectedImageIndex + 1;
                ScrollToPage();
            }
        }
        /// <summary>
        /// Page count set by SavePagesAsImages; it is the upper bound for NextPageCommand.
        /// </summary>
        public int maxint
        {
            get => _maxint;
            set
            {
                _maxint = value;
                OnPropertyChanged(nameof(maxint));
            }
        }

        /// <summary>
        /// Height assumed for one page in the scroll area; ScrollToPage and OnScrollChanged both
        /// convert between pages and offsets with it.
        /// </summary>
        public double ItemHeight
        {
            get => _itemHeight;
            set => this.RaiseAndSetIfChanged(ref _itemHeight, value);
        }
        /// <summary>
        /// The old viewer is unsubscribed before the new one is stored, so scrolling in a replaced
        /// viewer no longer changes the page number.
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            get => _scrollViewer;
            set
            {
                if (_scrollViewer != null)
                    _scrollViewer.ScrollChanged -= OnScrollChanged;

                _scrollViewer = value;

                if (_scrollViewer != null)
                {
                    _scrollViewer.ScrollChanged += OnScrollChanged;
                    UpdateItemHeight();
                }
            }
        }
        private void PreviousPageCommand_Click()
        {
            // Page 1 is the lower bound. Decrementing already scrolls, and syncing
            // SelectedImageIndex then sets CurrentPage to the same value again.
            if (CurrentPage > 1)
            {
                CurrentPage--;
                SelectedImageIndex = CurrentPage - 1;
            }
        }

        private void NextPageCommand_Click()
        {
            if (CurrentPage < maxint)
            {
                CurrentPage++;
                SelectedImageIndex = CurrentPage - 1;
            }
        }

        private void ScrollToPage()
        {
            if (_scrollViewer == null || Images.Count == 0)
                return;

            // For example, page 3 with ItemHeight 780 gives an offset of 2 × 780 = 1560. The
            // horizontal offset is kept.
            double targetOffset = (CurrentPage - 1) * ItemHeight;
            _scrollViewer.Offset = new Vector(_scrollViewer.Offset.X, targetOffset);
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (_scrollViewer == null || Images.Count == 0)
                return;

            // For example, an offset of 1600 with ItemHeight 780 gives 2, and the clamp below
            // turns that into page 3 of at most Images.Count.
            int newPage = (int)(_scrollViewer.Offset.Y / ItemHeight);

            // The page number follows the scroll; setting CurrentPage would scroll back to the page top.
            _currentPage = Math.Clamp(newPage + 1, 1, Images.Count);
            OnPropertyChanged(nameof(CurrentPage));
        }

        /// <summary>
        /// Any failure, a missing file included, is only logged and leaves Images empty.
        /// </summary>
        private void LoadPdf(string pdfPath)
        {
            try
            {
                if (!File.Exists(pdfPath))
                    throw new FileNotFoundException("PDF file not found.");

                // 256 * 1024 * 1024 bytes is the 256 MiB store size given to the MuPDF context.
                using (var context = new MuPDFContext(256 * 1024 * 1024))
                {
                    using (var document = new MuPDFDocument(context, pdfPath))
                    {
                        // Извлечение изображений
                        var outputDir = CreateTempDirectory(pdfPath);
                        SavePagesAsImages(outputDir, pdfPath);
                        LoadImages(outputDir);
                        // Setting CurrentPage scrolls to the top of the first page; ItemHeight is
                        // then recomputed from the viewport.
                        if (Images.Count > 0)
                        {
                            CurrentPage = 1;
                            UpdateItemHeight();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// For "/data/act.pdf" the folder is &lt;app base&gt;/Temp/Reports/Report/act. On other
        /// systems tempDir stays empty, CreateDirectory throws, and LoadPdf logs the error.
        /// </summary>
        private string CreateTempDirectory(string pdfPath)
        {
            string tempDir = "";

            if (OperatingSystem.IsWindows())
            {
                
                tempDir = AppContext.BaseDirectory + @"Temp\Reports\Report\" + Path.GetFileNameWithoutExtension(pdfPath);
                
            }
            else if (OperatingSystem.IsLinux())
            {
                tempDir = AppContext.BaseDirectory + @"Temp/Reports/Report/" + Path.GetFileNameWithoutExtension(pdfPath);
                
            }
            
            Directory.CreateDirectory(tempDir);
            // Pages of an earlier file of the same name are not pages of this one.
            foreach (var oldPage in Directory.GetFiles(tempDir, "*.png"))
                File.Delete(oldPage);
            return tempDir;
        }

        private void SavePagesAsImages(string outputDir, string pdfPath)
        {
            using (var context = new MuPDFContext(256 * 1024 * 1024))
            {
                using (var document = new MuPDFDocument(context, pdfPath))
                {
                    int pageCount = document.Pages.Count();
                    maxint = pageCount;
                    // Pages are rendered at 1.5 times their own size, so the PNGs are larger than
                    // a 1:1 render.
                    double scale = 1.5;
                    for (int i = 0; i < pageCount; i++)
                    {
                        // Files are numbered from 1 (output_page_1.png), which is the name pattern
                        // LoadImages sorts on.
                        var outputPath = Path.Combine(outputDir, $"output_page_{i + 1}.png");

                        // Сохраняем изображение страницы в формате PNG
                        document.SaveImage(i, scale, MuPDFCore.PixelFormats.RGBA, outputPath, MuPDFCore.RasterOutputFileTypes.PNG);
                    }
                }
            }
        }

        public string Status
        {
            get => _Status;
            set
            {
                _Status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public List<int> pageNumberToShow
        {
            get => _pageNumberToShow;
            set
            {
                _pageNumberToShow = value;
                OnPropertyChanged(nameof(pageNumberToShow));
            }
        }
        #region dopfunc
        private void LoadImages(string directory)
        {
            // Pages in page order: output_page_2 before output_page_10.
            var files = Directory.GetFiles(directory, "*.png").OrderBy(f => f.Length).ThenBy(f => f, StringComparer.Ordinal).ToArray();
            // Only files that load successfully consume a number, so a failed PNG shifts every
            // later page number down by one.
            int pageCounter = 1;

            foreach (var file in files)
            {
                try
                {
                    using (var stream = File.OpenRead(file))
                    {
                        var bitmap = new Bitmap(stream);

                        // Масштабируем изображение до нужного размера
                        var originalSize = bitmap.PixelSize;
                        int newWidth = originalSize.Width;
                        int newHeight = originalSize.Height;

                        // The new size equals the PNG's own size, so the copy keeps the same pixel
                        // dimensions.
                        var scaledBitmap = bitmap.CreateScaledBitmap(new PixelSize(newWidth, newHeight), Avalonia.Media.Imaging.BitmapInterpolationMode.HighQuality);

                        Images.Add(new ImageDocument
                        {
                            FilePath = file,
                            Image = scaledBitmap,
                            PageNumber = pageCounter
                        });
                        pageNumberToShow.Add(pageCounter);
                        pageCounter++;
                    }
                }
                catch (Exception ex)
                {
                    // Логируем ошибку и продолжаем
                    log.LogError($"Error loading {file}: {ex.Message}");
                }
            }
        }
        private void UpdateItemHeight()
        {
            if (_scrollViewer == null)
                return;

            double viewportHeight = _scrollViewer.Viewport.Height;
            // For example, an 800-pixel viewport gives 780. A viewport that has not been laid out
            // yet (height 0) falls back to 1080.
            ItemHeight = viewportHeight > 0 ? viewportHeight - 20 : 1080;
        }
        #endregion
        /// <summary>
        /// Left and PageUp go back a page, Right and PageDown go forward; the handler is attached
        /// to the window's KeyDown in the constructor.
        /// </summary>
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                case Key.PageUp:

                    PreviousPageCommand_Click();
                    break;
                case Key.Right:
                case Key.PageDown:
                    NextPageCommand_Click();
                    break;
            }
        }
        /// <summary>
        /// Uses _mainWindow without a null check, so the view model must have been created with a
        /// window.
        /// </summary>
        public void Dispose()
        {
            foreach (var image in Images)
            {
                image.Image.Dispose();
            }
            Images.Clear();
            _mainWindow.KeyDown -= HandleKeyDown;
        }
        /// <summary>
        /// Copies the original PDF, not the rendered PNGs, keeping its file name; a null result
        /// means the dialog was cancelled. An existing file of that name in the folder is
        /// overwritten, and copy errors are reported in a message box.
        /// </summary>
        public async Task SaveAsBtn_Click()
        {
            var openFolderDialog = new OpenFolderDialog();
            var res = await openFolderDialog.ShowAsync(_mainWindow);
            if (res != null)
            {
                try
                {
                    var newName = Path.Combine(res, Path.GetFileName(PathFile));

                    if (File.Exists(newName))
                    {
                        File.Copy(PathFile, newName, true);
                        await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Сохранение!", "Файл успешно сохранен", "Ok");
                    }
                    else
                    {
                        File.Copy(PathFile, newName);
                        await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Сохранение!", "Файл успешно сохранен", "Ok");
                    }
                }
                catch (Exception ex)
                {
                    await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Ошибка!", "Файл не сохранен: " + ex.Message, "Ok");
                }
            }
        }
        #region Bitmap model
        /// <summary>
        /// One rendered page: the PNG path, its loaded bitmap and its 1-based page number.
        /// </summary>
        public class ImageDocument
        {
            public string FilePath { get; set; }
            public Bitmap Image { get; set; }
            public int PageNumber { get; set; }
        }
        #endregion
    }
}
