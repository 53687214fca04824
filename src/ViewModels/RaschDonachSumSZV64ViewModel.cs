/*
 * Keeps the additional-sum fields (the _D properties) of correcting and cancelling SZV-6-4 forms
 * up to date against the employee's original form for the corrected period. The constructor fills
 * the year lists from the current insurer's forms and wires the commands. Start_Click runs Calc
 * and shows either the number of processed forms or the error. Calc reads the scope, period and
 * skip settings when it runs, so the bound properties must hold their final values before Start is
 * pressed.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// Works out the additionally charged and paid contributions of correcting and cancelling
    /// SZV-6-4 forms: for each such form of the chosen period and corrected period, the difference
    /// between its sums and those of the employee's original form for the corrected period (a
    /// cancelling form takes back the whole original sums).
    /// </summary>
    public class RaschDonachSumSZV64ViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// Read only in Calc, for the current-employee scope; when it is null, that scope filters
        /// on StaffID 0.
        /// </summary>
        private readonly SZV_6_4_ListViewModel listVm;
        private Logging log = new Logging();

        /// <summary>
        /// Calc compares SelectedScope with ScopeCurrent by string equality; any other value,
        /// ScopeAll included, processes every employee.
        /// </summary>
        public const string ScopeCurrent = "Текущий сотрудник", ScopeAll = "Все сотрудники";
        public List<string> ScopeList { get; } = new List<string> { ScopeCurrent, ScopeAll };
        private string _SelectedScope = ScopeAll;
        public string SelectedScope { get => _SelectedScope; set { _SelectedScope = value; OnPropertyChanged(nameof(SelectedScope)); } }

        public List<short> CurrentYearList { get; }
        public List<short> KorrYearList { get; }
        public List<byte> CurrentQuarterList { get; } = new List<byte> { 3, 6, 9, 0 };
        public List<byte> KorrQuarterList { get; } = new List<byte> { 3, 6, 9, 0 };
        public short SelectedCurrentYear { get; set; }
        public byte SelectedCurrentQuarter { get; set; } = 3;
        public short SelectedKorrYear { get; set; }
        public byte SelectedKorrQuarter { get; set; } = 3;
        public bool SkipIfAlreadySet { get; set; }

        public ReactiveCommand<Unit, Unit> StartCommand { get; }
        public ReactiveCommand<Unit, Unit> CloseCommand { get; }

        public RaschDonachSumSZV64ViewModel(Window mainWindow, SZV_6_4_ListViewModel listVm)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            this.listVm = listVm;
            using (var db = new pu6Entities())
            {
                var years = db.FormsSZV_6_4.Where(x => x.InsurerID == Options.InsID).Select(x => x.Year).Distinct().OrderBy(x => x).ToList();
                // When the insurer has no forms yet, the fixed 2013 and 2014 list keeps
                // CurrentYearList non-empty, so Last() below cannot throw.
                CurrentYearList = years.Any() ? years : new List<short> { 2013, 2014 };
                KorrYearList = db.FormsSZV_6_4.Where(x => x.InsurerID == Options.InsID && x.YearKorr != null).Select(x => x.YearKorr.Value).Distinct().OrderBy(x => x).ToList();
                // Falls back to a copy of the current years so that First() below always has an
                // element.
                if (!KorrYearList.Any()) KorrYearList = new List<short>(CurrentYearList);
            }
            SelectedCurrentYear = CurrentYearList.Last();
            // The latest current year and the earliest corrected year are preselected.
            SelectedKorrYear = KorrYearList.First();
            StartCommand = ReactiveCommand.Create(Start_Click);
            CloseCommand = ReactiveCommand.Create(() => _mainWindow?.Close());
        }

        /// <summary>Number of forms whose sums were worked out.</summary>
        public int Calc()
        {
            int n = 0;
            using var db = new pu6Entities();
            // TypeInfoID > 1 keeps only correcting and cancelling forms. All four period fields
            // must match exactly, so a form whose YearKorr is null is never picked.
            var q = db.FormsSZV_6_4.Where(x => x.InsurerID == Options.InsID && x.TypeInfoID > 1
                && x.Year == SelectedCurrentYear && x.Quarter == SelectedCurrentQuarter
                && x.YearKorr == SelectedKorrYear && x.QuarterKorr == SelectedKorrQuarter);
            // The id is copied to a local so the query captures a plain value rather than the list
            // view model.
            if (SelectedScope == ScopeCurrent) { long id = listVm?.CurrentStaffID ?? 0; q = q.Where(x => x.StaffID == id); }
            foreach (var f in q.ToList())
            {
                // A form counts as already calculated when any of its four _D sums is non-zero;
                // nulls count as zero, so a form with all-null sums is recalculated.
                if (SkipIfAlreadySet && ((f.SumFeePFR_Strah_D ?? 0) != 0 || (f.SumFeePFR_Nakop_D ?? 0) != 0 || (f.SumPayPFR_Strah_D ?? 0) != 0 || (f.SumPayPFR_Nakop_D ?? 0) != 0))
                    continue;
                // Takes the employee's primary form (TypeInfoID 1) for the corrected period; when
                // there are several, the one with the highest ID wins.
                var orig = db.FormsSZV_6_4.Where(x => x.StaffID == f.StaffID && x.TypeInfoID == 1 && x.Year == SelectedKorrYear && x.Quarter == SelectedKorrQuarter).OrderByDescending(x => x.ID).FirstOrDefault();
                // A form with no original is left unchanged and is not counted in the result.
                if (orig == null) continue;
                bool cancel = f.TypeInfoID == 3;
                // Worked example: a correcting form with SumFeePFR_Strah 1200 against an original
                // of 1000 gets 200. A cancelling form (k = 0) with the same original gets -1000,
                // whatever its own sums are.
                decimal k = cancel ? 0 : 1;
                f.SumFeePFR_Strah_D = k * (f.SumFeePFR_Strah ?? 0) - (orig.SumFeePFR_Strah ?? 0);
                f.SumFeePFR_Nakop_D = k * (f.SumFeePFR_Nakop ?? 0) - (orig.SumFeePFR_Nakop ?? 0);
                f.SumPayPFR_Strah_D = k * (f.SumPayPFR_Strah ?? 0) - (orig.SumPayPFR_Strah ?? 0);
                f.SumPayPFR_Nakop_D = k * (f.SumPayPFR_Nakop ?? 0) - (orig.SumPayPFR_Nakop ?? 0);
                n++;
            }
            // The forms come from this context's query and are tracked, so the property changes
            // above are written by this single SaveChanges. If it throws, nothing is saved and the
            // exception reaches Start_Click.
            db.SaveChanges();
            return n;
        }

        private void Start_Click()
        {
            try
            {
                int n = Calc();
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Информация", "Расчет завершен. Обработано форм: " + n, "Ok");
            }
            catch (Exception ex)
            {
                // Logs the class and method names with the message before showing the error.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка расчета: " + ex.Message, "error");
            }
        }
    }
}
