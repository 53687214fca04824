/*
 * Fills an RSW-1 form for one insurer, reporting period and correction number from section 6 data,
 * and writes it to the database. The constructor loads the periods, info types and additional
 * tariffs into lists that the pickers bind to by index. Changing the year rebuilds the quarter
 * list. Fill turns the selected indices back into entities, builds the section rows, replaces the
 * form's stored rows and saves everything in one call. StartBtn_Click runs Fill and reports the
 * outcome.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using MethodBase = System.Reflection.MethodBase;

namespace PU.ViewModels.FormsRSW1_2014
{
    /// <summary>
    /// «Заполнение РСВ-1»: fills the form of the chosen period and correction number from the
    /// individual data of section 6 — section 2.1 from 6.4 and, when asked, section 2.4 from 6.7
    /// at the chosen additional tariff. A missing form is created; the filled sections replace the
    /// form's rows. The form is handed back in RSW2014_Stat.RSWdata.
    /// </summary>
    public class RSW2014_FillingViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// All periods from 2014 on, sorted by year; QuartersList_upd filters it down to
        /// periodsOfYear for the chosen year.
        /// </summary>
        private List<RaschetPeriodContainer> periods;
        /// <summary>
        /// Periods of the selected year, in the same order as QuartersList, so QuarterSelInd
        /// indexes both.
        /// </summary>
        private List<RaschetPeriodContainer> periodsOfYear = new List<RaschetPeriodContainer>();
        /// <summary>
        /// Kept in the same order as TypeInfoList, so TypeInfoSelInd maps straight back to an ID.
        /// </summary>
        private List<TypeInfo> typeInfos = new List<TypeInfo>();
        /// <summary>
        /// Kept in the same order as DopTariffList; Fill reads the selected entry with
        /// DopTariffSelInd.
        /// </summary>
        private List<DopTariff> dopTariffs = new List<DopTariff>();

        public Action CloseAction { get; set; }

        public ObservableCollection<string> YearsList { get; set; }
        private int _YearSelInd = -1;
        /// <summary>
        /// The setter refreshes the quarter list, so every year change also resets the quarter
        /// selection.
        /// </summary>
        public int YearSelInd { get => _YearSelInd; set { _YearSelInd = value; OnPropertyChanged(nameof(YearSelInd)); QuartersList_upd(); } }
        private ObservableCollection<string> _QuartersList = new ObservableCollection<string>();
        public ObservableCollection<string> QuartersList { get => _QuartersList; set { _QuartersList = value; OnPropertyChanged(nameof(QuartersList)); } }
        private int _QuarterSelInd = -1;
        public int QuarterSelInd { get => _QuarterSelInd; set { _QuarterSelInd = value; OnPropertyChanged(nameof(QuarterSelInd)); } }
        /// <summary>
        /// Ten entries, "0" to "9", so the selected index is the correction number itself.
        /// </summary>
        public ObservableCollection<string> CorrectionNumList { get; } = new ObservableCollection<string>(Enumerable.Range(0, 10).Select(x => x.ToString()));
        private int _CorrectionNumSelInd;
        public int CorrectionNumSelInd { get => _CorrectionNumSelInd; set { _CorrectionNumSelInd = value; OnPropertyChanged(nameof(CorrectionNumSelInd)); } }
        public ObservableCollection<string> TypeInfoList { get; set; }
        private int _TypeInfoSelInd;
        public int TypeInfoSelInd { get => _TypeInfoSelInd; set { _TypeInfoSelInd = value; OnPropertyChanged(nameof(TypeInfoSelInd)); } }
        private bool _GetRazd_2_4;
        public bool GetRazd_2_4 { get => _GetRazd_2_4; set { _GetRazd_2_4 = value; OnPropertyChanged(nameof(GetRazd_2_4)); } }
        public ObservableCollection<string> DopTariffList { get; set; }
        private int _DopTariffSelInd = -1;
        public int DopTariffSelInd { get => _DopTariffSelInd; set { _DopTariffSelInd = value; OnPropertyChanged(nameof(DopTariffSelInd)); } }
        public string PredBaseText { get; set; }

        public ReactiveCommand<Unit, Unit> StartBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        public RSW2014_FillingViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            StartBtn = ReactiveCommand.Create(StartBtn_Click);
            CancelBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
            try
            {
                PredBaseText = Options.mrot != null
                    ? "Предельная база: " + Options.mrot.NalogBase + " рублей в " + Options.mrot.Year + " финансовом году"
                    : "Предельная база: Ошибка при получении данных";
                // periods must be filled before YearSelInd is set below, because its setter calls
                // QuartersList_upd, which reads periods.
                periods = Options.RaschetPeriodInternal.Where(x => x.Year >= 2014).OrderBy(x => x.Year).ToList();
                // Distinct keeps the ascending order from periods, so the last entry is the latest
                // year.
                YearsList = new ObservableCollection<string>(periods.Select(x => x.Year.ToString()).Distinct());
                // Selects the latest year, which also fills the quarter list and selects its first
                // period.
                YearSelInd = YearsList.Count - 1;
                using var db = new pu6Entities();
                typeInfos = db.TypeInfo.AsNoTracking().OrderBy(x => x.ID).ToList();
                TypeInfoList = new ObservableCollection<string>(typeInfos.Select(x => x.Name));
                TypeInfoSelInd = 0;
                dopTariffs = db.DopTariff.AsNoTracking().OrderBy(x => x.Year).ToList();
                DopTariffList = new ObservableCollection<string>(dopTariffs.Select(x => x.Year + ": " + x.Tariff1 + "% / " + x.Tariff2 + "%"));
                // Selects the tariff of the latest year by default; -1 when the table is empty.
                DopTariffSelInd = dopTariffs.Count - 1;
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void QuartersList_upd()
        {
            // Matches periods by the year's text as shown in YearsList; an index out of range
            // gives an empty list.
            periodsOfYear = YearSelInd >= 0 && YearSelInd < YearsList.Count ? periods.Where(x => x.Year.ToString() == YearsList[YearSelInd]).ToList() : new List<RaschetPeriodContainer>();
            QuartersList = new ObservableCollection<string>(periodsOfYear.Select(x => x.Kvartal + " - " + x.Name));
            // -1 when the year has no periods, which Fill rejects.
            QuarterSelInd = periodsOfYear.Count > 0 ? 0 : -1;
        }

        /// <summary>Fills the form; returns the error shown, or null with the form in RSW2014_Stat.RSWdata.</summary>
        public string Fill()
        {
            // The quarter index must point into periodsOfYear, and it only can once a year with
            // periods is chosen.
            if (QuarterSelInd < 0 || QuarterSelInd >= periodsOfYear.Count) return "Не выбран календарный год или отчетный период";
            // A tariff is required only when section 2.4 is requested.
            if (GetRazd_2_4 && (DopTariffSelInd < 0 || DopTariffSelInd >= dopTariffs.Count)) return "Не выбран дополнительный тариф для раздела 2.4";
            short year = periodsOfYear[QuarterSelInd].Year;
            byte quarter = periodsOfYear[QuarterSelInd].Kvartal;
            // Max guards against the -1 index of an empty selection; the index equals the
            // correction number.
            byte corr = (byte)Math.Max(0, CorrectionNumSelInd);
            long ins = Options.InsID;
            // A missing type selection passes null rather than failing.
            long? typeInfoID = TypeInfoSelInd >= 0 && TypeInfoSelInd < typeInfos.Count ? typeInfos[TypeInfoSelInd].ID : (long?)null;
            short yearType = RSW2014_ListViewModel.YearType(year, quarter);

            // Rows are built before the database is opened, so an empty result returns an error
            // with nothing written.
            var rows2_1 = RSW2014_2_1_FillingViewModel.Build2_1(ins, year, quarter, corr, typeInfoID, yearType);
            if (rows2_1.Count == 0) return "За выбранный период нет индивидуальных сведений (раздел 6.4), из которых можно заполнить форму";

            using var db = new pu6Entities();
            // A form is identified by insurer, year, quarter and correction number; an existing
            // one is reused and only its sections are replaced.
            var form = db.FormsRSW2014_1_1.FirstOrDefault(x => x.InsurerID == ins && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr);
            if (form == null)
            {
                // A corrective form (number above 0) gets correction type 1; the primary form
                // keeps it null.
                form = new FormsRSW2014_1_1 { InsurerID = ins, Year = year, Quarter = quarter, CorrectionNum = corr, CorrectionType = corr > 0 ? (byte)1 : (byte?)null, DateUnderwrite = DateTime.Today };
                db.FormsRSW2014_1_1.Add(form);
            }
            // The old 2.1 rows of this form are removed before the new ones are added, so
            // refilling never duplicates rows.
            db.FormsRSW2014_1_Razd_2_1.RemoveRange(db.FormsRSW2014_1_Razd_2_1.Where(x => x.InsurerID == ins && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr));
            db.FormsRSW2014_1_Razd_2_1.AddRange(rows2_1);
            // Without the checkbox, existing 2.4 rows are left as they are.
            if (GetRazd_2_4)
            {
                db.FormsRSW2014_1_Razd_2_4.RemoveRange(db.FormsRSW2014_1_Razd_2_4.Where(x => x.InsurerID == ins && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr));
                db.FormsRSW2014_1_Razd_2_4.AddRange(RSW2014_2_1_FillingViewModel.Build2_4(ins, year, quarter, corr, typeInfoID, dopTariffs[DopTariffSelInd]));
            }
            // A single SaveChanges writes the new form, the deletions and the inserts together.
            db.SaveChanges();
            // The form is published only after a successful save.
            RSW2014_Stat.RSWdata = form;
            return null;
        }

        public void StartBtn_Click()
        {
            try
            {
                // Validation problems come back as text; database exceptions are caught below.
                var error = Fill();
                if (error != null)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", error, "Ok");
                    return;
                }
                // The window closes through the message box's callback, once the success message
                // is acknowledged.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Заполнение РСВ-1", "Форма РСВ-1 заполнена по индивидуальным сведениям", "Ok", () => CloseAction?.Invoke());
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка заполнения формы РСВ-1: " + ex.Message, "Ok");
            }
        }
    }
}
