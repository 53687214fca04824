/*
 * Avalonia window that builds its view model, binds it, notifies it on opening and supplies its
 * close action.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.ViewModels.FormsRW3_2015;
namespace PU.Views.FormsRW3_2015
{
    public partial class RW3_2015_List : Window
    {
        public RW3_2015_ListViewModel vm { get; set; }
        public RW3_2015_List()
        {
            InitializeComponent();
            vm = new RW3_2015_ListViewModel(this);
            DataContext = vm;

            Opened += (s, e) => { vm.OnShown(); };
            // Close is assigned only if the view model's constructor left CloseAction null.
            if (vm.CloseAction == null) { vm.CloseAction = this.Close; }
        }

    }
}
