using Avalonia.Controls;
using Avalonia.Markup.Xaml;

using PU.ViewModels;
using PU.Models;


using System.Net.NetworkInformation;
using System.Net.Mail;

using System.IO.Compression;

namespace PU.Views.Import
{
    public partial class ImportXML: Window
    {
        /// <summary>
        /// These fields are set only by InitializeComponent(bool), matched by x:Name in the Xaml.
        /// </summary>
        internal TextBlock currentDir;
        internal DataGrid importFilesGrid;

        internal Button selectFolderBtn;
        internal Button selectFilesBtn;
        internal CheckBox updateInsData;
        internal ComboBox ComboxBoxSZV;

        public ImportXML()
        {
            // Binds to the parameterless overload, which loads the Xaml but leaves the fields
            // above unset.
            InitializeComponent();
            // The view model receives this window, so it is created after the Xaml has loaded.
            DataContext = new ImportXMLViewModel(this);
            this.CanResize = false;
        }

        void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Инициализирует объекты переданного экземпляра окна.
        /// </summary>
        /// <remarks>
        /// Является необходимым, так как различные окна используют разные загрузчики Xaml (окна из внешних сборок).
        /// Вызов метода в конструкторе окна напрямую, как это сделано раньше, вызовет загрузку Xaml файла из неверной
        /// сборки.
        /// </remarks>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
            currentDir = this.FindControl<TextBlock>("currentDir");
            importFilesGrid = this.FindControl<DataGrid>("importFilesGrid");
            selectFolderBtn = this.FindControl<Button>("selectFolderBtn");
            selectFilesBtn = this.FindControl<Button>("selectFilesBtn");
            updateInsData = this.FindControl<CheckBox>("updateInsData");
            ComboxBoxSZV = this.FindControl<ComboBox>("ComboxBoxSZV");
        }
    }
}
