using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsSZV_6_4_2013.DopFunc
{
    public partial class SZV_6_4_StajList : Window
    {
        public SZV_6_4_StajListViewModel vm { get; set; }
        public SZV_6_4_StajList()
        {
            InitializeComponent();
        }

        public SZV_6_4_StajList(string parentColumn, long? parentID)
        {
            InitializeComponent();
            vm = new SZV_6_4_StajListViewModel(this, parentColumn, parentID);
            DataContext = vm;
        }
        public void OsnDoubleTapped(object sender, RoutedEventArgs e)
        {
            vm?.OsnEdit_Click();
        }
        public void LgotDoubleTapped(object sender, RoutedEventArgs e)
        {
            vm?.LgotEdit_Click();
        }
        private void InitializeComponent()
        {
#if DEBUG
            this.AttachDevTools();
#endif
            AvaloniaXamlLoader.Load(this);

            this.KeyUp += (a, e) =>
            {
                if (e.Key == Key.Escape)
                {
                    this.Close();
                }
            };
        }
    }
}
