/*
 * Avalonia window that creates a StajLgotFrmViewModel from itself and the given record, list,
 * index and number, then binds it as DataContext. If the view model has not set CloseAction, the
 * window's Close is assigned so the view model can close it.
 */
using Avalonia.Controls;
using PU.Models;
using PU.ViewModels.FormsEFS.Staj;
using System.Collections.Generic;

namespace PU.Views.FormsEFS.Staj
{

    public partial class StajLgotFrm : Window
    {
        private FormsSZV_STAJ_2023_StajLgot osnn { get; set; }
        private List<FormsSZV_STAJ_2023_StajOsn> osnn2 { get; set; }
        private int Osn_index { get; set; }
        private int Number { get; set; }

        public StajLgotFrm()
        {
            InitializeComponent();
            // The fields are unset here, so the view model receives null, null, 0 and 0, matching
            // the defaults of the other constructor.
            var sv = new StajLgotFrmViewModel(this, osnn, osnn2, Osn_index, Number);
            DataContext = sv;
            // Any CloseAction the view model set in its constructor is kept.
            if(sv.CloseAction == null)
            {
                sv.CloseAction = Close;
            }
        }

        public StajLgotFrm(FormsSZV_STAJ_2023_StajLgot osnns = null, List<FormsSZV_STAJ_2023_StajOsn> osnns2 = null, int osn_index = 0, int number = 0)
        {
            InitializeComponent();
            osnn = osnns;
            osnn2 = osnns2;
            Osn_index = osn_index;
            Number = number;
            var sv = new StajLgotFrmViewModel(this, osnn, osnn2, Osn_index, Number);
            DataContext = sv;
            if (sv.CloseAction == null)
            {
                sv.CloseAction = Close;
            }
        }

        /// <summary>
        /// Loads the XAML markup paired with this window.
        /// </summary>
        private void InitializeComponent() => Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
    }

}
