/*
 * Avalonia window that loads its XAML and uses a CreateXmlPack_ADW2ViewModel as its data context,
 * optionally given a staff id and a staff list.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;

namespace PU.Views.FormsADW_2
{
    public partial class CreateXmlPack_ADW2 : Window
    {
        //default constructor is used in AvaloniaXamlLoader, do not remove
        public CreateXmlPack_ADW2()
        {
            InitializeComponent();
            this.DataContext = new CreateXmlPack_ADW2ViewModel(this);
        }

        public CreateXmlPack_ADW2(long currentStaffId = 0, System.Collections.Generic.List<long> staffList_temp = null)
        {
            InitializeComponent();

            CreateXmlPack_ADW2ViewModel VM = new CreateXmlPack_ADW2ViewModel(this, currentStaffId, staffList_temp);
            this.DataContext = VM;

            // The window's Close is assigned only when the view model has not already set its own
            // close action.
            if (VM.CloseAction is null)
                VM.CloseAction = this.Close;
        }

        /// <summary>
        /// Passing false skips loading the XAML.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml) AvaloniaXamlLoader.Load(this);
        }
    }
}
