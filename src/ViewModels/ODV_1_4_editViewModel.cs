/*
 * Edits a single section 4 row of the ODV-1 form that is shared through ODV_Stat.ODV2017. Values
 * are copied into the UI properties on open and written back to the row only on save, where a new
 * row is also appended to the form's collection. Nothing is written to the database here; the
 * parent form's SaveChanges stores the row.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// Adds or edits one FormsODV_1_4_2017 row (contributions paid for a period) of the ODV-1 form
    /// held in ODV_Stat.ODV2017. FormsOptions.Action says the mode; on "edit" the row is the one at
    /// ODV_Stat.INDEX.
    /// </summary>
    public class ODV_1_4_editViewModel : ViewModelBase
    {
        private IDialogService _dialogService = new DialogService();
        private Window _mainWindow;
        private Logging log = new Logging();
        private FormsODV_1_4_2017 odv14;
        public string Action;

        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }
        /// <summary>
        /// Must be set by the view before either command runs, since both invoke it without a null
        /// check.
        /// </summary>
        public Action CloseAction { get; set; }

        public ODV_1_4_editViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(() => CloseAction());
                Action = FormsOptions.Action;
                if (Action == "edit")
                {
                    // The row is taken by position from the collection that the parent grid was
                    // built from, so INDEX matches the selected grid row.
                    odv14 = ODV_Stat.ODV2017.FormsODV_1_4_2017.ToList()[ODV_Stat.INDEX];
                    Year = odv14.Year;
                    OPS = odv14.OPS;
                    NAKOP = odv14.NAKOP;
                    DopTar = odv14.DopTar;
                }
                else
                {
                    // A new row copies the parent form's Code and defaults its year to the form's
                    // year, or to the current year when there is no form.
                    odv14 = new FormsODV_1_4_2017 { Code = ODV_Stat.ODV2017?.Code ?? 0 };
                    Year = ODV_Stat.ODV2017?.Year ?? DateTime.Now.Year;
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void saveBtn_Click()
        {
            if (Year == null)
            {
                // Year is the only required field; the amounts may stay null.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Следующие поля должны быть заполнены:\r\nГод", "Ok", null);
                return;
            }
            // Year is decimal? for the numeric input and is narrowed to short when stored.
            odv14.Year = (short)Year.Value;
            odv14.OPS = OPS;
            odv14.NAKOP = NAKOP;
            odv14.DopTar = DopTar;
            // Edited rows are already in the collection, so only a new row is added.
            if (Action == "add") ODV_Stat.ODV2017.FormsODV_1_4_2017.Add(odv14);
            CloseAction();
        }

        private decimal? _Year;
        public decimal? Year { get => _Year; set { _Year = value; OnPropertyChanged(nameof(Year)); } }
        private decimal? _OPS, _NAKOP, _DopTar;
        public decimal? OPS { get => _OPS; set { _OPS = value; OnPropertyChanged(nameof(OPS)); } }
        public decimal? NAKOP { get => _NAKOP; set { _NAKOP = value; OnPropertyChanged(nameof(NAKOP)); } }
        public decimal? DopTar { get => _DopTar; set { _DopTar = value; OnPropertyChanged(nameof(DopTar)); } }
    }
}
