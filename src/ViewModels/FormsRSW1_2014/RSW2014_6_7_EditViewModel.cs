/*
 * Edits one 6.7 row in memory and writes it back into the same object on save. The amounts come in
 * two columns, each with a total (s_0_x) and three months (s_1_x to s_3_x). When
 * RSW2014_Stat.AutoCalc is on, every month setter calls Recalc to rebuild the totals, and the view
 * disables the total fields through TotalsEnabled. The assessment of working conditions is kept as
 * an ID, shown as its code and name, and picked from the additional-tariff dictionary.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels.FormsRSW1_2014
{
    /// <summary>
    /// Section 6.7 of one employee's individual data: payments on the kinds of work that carry the
    /// additional tariff, by the special assessment of working conditions. The row comes in and
    /// goes back through RSW2014_Stat.Razd_6_7 and Saved. With automatic calculation on, the totals
    /// (s_0_x) are the sums of the three months.
    /// </summary>
    public class RSW2014_6_7_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        public Action CloseAction { get; set; }
        public string action { get; set; }
        public FormsRSW2014_1_Razd_6_7 formData { get; set; }
        /// <summary>
        /// Read once when the window opens; later changes to the shared flag have no effect here.
        /// </summary>
        private bool autoCalc;

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> SelectSpecOcenkaBtn { get; }
        public ReactiveCommand<Unit, Unit> ClearSpecOcenkaBtn { get; }

        public bool TotalsEnabled => !autoCalc;

        private long? specOcenkaID;
        private string _SpecOcenkaName = "Выбрать";
        public string SpecOcenkaName { get => _SpecOcenkaName; set { _SpecOcenkaName = value; OnPropertyChanged(nameof(SpecOcenkaName)); } }

        private decimal? _s_0_0, _s_0_1, _s_1_0, _s_1_1, _s_2_0, _s_2_1, _s_3_0, _s_3_1;
        public decimal? s_0_0 { get => _s_0_0; set { _s_0_0 = value; OnPropertyChanged(nameof(s_0_0)); } }
        public decimal? s_0_1 { get => _s_0_1; set { _s_0_1 = value; OnPropertyChanged(nameof(s_0_1)); } }
        public decimal? s_1_0 { get => _s_1_0; set { _s_1_0 = value; OnPropertyChanged(nameof(s_1_0)); Recalc(); } }
        public decimal? s_1_1 { get => _s_1_1; set { _s_1_1 = value; OnPropertyChanged(nameof(s_1_1)); Recalc(); } }
        public decimal? s_2_0 { get => _s_2_0; set { _s_2_0 = value; OnPropertyChanged(nameof(s_2_0)); Recalc(); } }
        public decimal? s_2_1 { get => _s_2_1; set { _s_2_1 = value; OnPropertyChanged(nameof(s_2_1)); Recalc(); } }
        public decimal? s_3_0 { get => _s_3_0; set { _s_3_0 = value; OnPropertyChanged(nameof(s_3_0)); Recalc(); } }
        public decimal? s_3_1 { get => _s_3_1; set { _s_3_1 = value; OnPropertyChanged(nameof(s_3_1)); Recalc(); } }

        public RSW2014_6_7_EditViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            SelectSpecOcenkaBtn = ReactiveCommand.Create(SelectSpecOcenka_Click);
            ClearSpecOcenkaBtn = ReactiveCommand.Create(() => SetSpecOcenka(null));
            try
            {
                action = RSW2014_Stat.Action;
                autoCalc = RSW2014_Stat.AutoCalc;
                formData = RSW2014_Stat.Razd_6_7 ?? new FormsRSW2014_1_Razd_6_7();
                // Months go into the backing fields so Recalc does not run. The stored totals
                // therefore load as they were saved rather than being recomputed.
                _s_1_0 = formData.s_1_0; _s_1_1 = formData.s_1_1; _s_2_0 = formData.s_2_0;
                _s_2_1 = formData.s_2_1; _s_3_0 = formData.s_3_0; _s_3_1 = formData.s_3_1;
                s_0_0 = formData.s_0_0; s_0_1 = formData.s_0_1;
                SetSpecOcenka(formData.SpecOcenkaUslTrudaID);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void Recalc()
        {
            if (!autoCalc) return;
            // Empty months count as zero: 100, empty and 50 give a total of 150.
            s_0_0 = (s_1_0 ?? 0) + (s_2_0 ?? 0) + (s_3_0 ?? 0);
            s_0_1 = (s_1_1 ?? 0) + (s_2_1 ?? 0) + (s_3_1 ?? 0);
        }

        private void SetSpecOcenka(long? id)
        {
            specOcenkaID = id;
            SpecOcenkaUslTruda so = null;
            if (id != null)
            {
                using var db = new pu6Entities();
                so = db.SpecOcenkaUslTruda.AsNoTracking().FirstOrDefault(x => x.ID == id);
            }
            // An ID that is missing from the dictionary shows the placeholder, but specOcenkaID
            // keeps that ID and it is saved.
            SpecOcenkaName = so != null ? so.Code + " " + so.Name : "Выбрать";
        }

        /// <summary>The dictionary of additional tariffs hands back its row in Transport.TrasnportID.</summary>
        private void SelectSpecOcenka_Click()
        {
            // Reset so that closing the dictionary without a choice changes nothing.
            Transport.TrasnportID = 0;
            _dialogService.ShowDialog_SpecOcenkaDopTariff(_mainWindow, () =>
            {
                if (Transport.TrasnportID == 0) return;
                using var db = new pu6Entities();
                var dop = db.SpecOcenkaUslTrudaDopTariff.AsNoTracking().FirstOrDefault(x => x.ID == Transport.TrasnportID);
                // The chosen tariff row is mapped to its assessment ID. A tariff row with no
                // assessment keeps the current one.
                if (dop?.SpecOcenkaUslTrudaID != null) SetSpecOcenka(dop.SpecOcenkaUslTrudaID);
            });
        }

        public void SaveBtn_Click()
        {
            formData.SpecOcenkaUslTrudaID = specOcenkaID;
            // Empty amounts are stored as zero. With automatic calculation off, the totals are
            // saved as typed, even when they differ from the months.
            formData.s_0_0 = s_0_0 ?? 0; formData.s_0_1 = s_0_1 ?? 0;
            formData.s_1_0 = s_1_0 ?? 0; formData.s_1_1 = s_1_1 ?? 0;
            formData.s_2_0 = s_2_0 ?? 0; formData.s_2_1 = s_2_1 ?? 0;
            formData.s_3_0 = s_3_0 ?? 0; formData.s_3_1 = s_3_1 ?? 0;
            RSW2014_Stat.Razd_6_7 = formData;
            RSW2014_Stat.Saved = true;
            CloseAction?.Invoke();
        }
    }
}
