using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Classes;
using PU.Models;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    /// <summary>
    /// Окно справочника профессиональных квалификационных групп
    /// </summary>
    public partial class KYFrm : Window
    {
        //таблица на окне
        internal DataGrid Table1;

        //конструктор
        public KYFrm()
        {
            //вызов метода инициализации окна
            InitializeComponent();

            //создаем экземпляр "Вьюмодели" окна
            vm = new KYFrmViewModel(this);
            // Bindings for the grid and buttons resolve only once the view model exists.
            DataContext = vm;

            // Keep any CloseAction the view model already set from the window passed to it; only
            // fill in Close when it is null.
            if (vm.CloseAction is null)
            {
                vm.CloseAction = Close;
            }
        }

        //экземпляр "Вьюмодели"
        public KYFrmViewModel vm { get; set; }

        //событие возникнет при двойном щелчке мыши
        //по элементу грида
        //предназначено для вызова редактируемого диалогового
        //окна двойным щелчком мыши
        public void PointerPressedHandler(object sender, RoutedEventArgs e)
        {
            //фильтруем откуда произошел вызов
            if (IsMainWindow.isMainWindow)
            {
                //вызываем для главного окна
                vm.editBtn_Click();
            }
            else
            {
                // Outside the main window, a double-click picks the row like the select button.
                vm.SltBtn_Click();
            }
        }

        //метод инициализации окна
        public void InitializeComponent(bool loadXaml = true)
        {
            //загружаем конкретно часть оболочки окна
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }

            //находим элементы на окне
            Table1 = this.FindControl<DataGrid>("Table1");
        }
    }
}
