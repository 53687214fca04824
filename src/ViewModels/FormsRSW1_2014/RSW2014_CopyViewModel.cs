/*
 * Copies a stored RSW-1 form to a chosen period and correction number. The constructor reads the
 * source from RSW2014_Stat.RSWdata and builds the years from Options.RaschetPeriodInternal.
 * Choosing a year rebuilds the quarters, and Copy reads the chosen period from that same filtered
 * list. Copy uses one database context: it adds the new form and copies of the source's section
 * rows, and a single SaveChanges saves them all. CopyRow gives each copy the target year, quarter
 * and correction number, and CopyBtn_Click closes the window only when Copy returns no error.
 */
using Avalonia.Controls;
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
using System.Reflection;

namespace PU.ViewModels.FormsRSW1_2014
{
    /// <summary>
    /// «Копирование формы РСВ-1»: copies the form handed over in RSW2014_Stat.RSWdata, with its
    /// sections 2.1, 2.4, 3.4, 4 and 5, to another period and correction number. Progress counts
    /// the six steps. The copy is handed back in RSW2014_Stat.RSWdata.
    /// </summary>
    public class RSW2014_CopyViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// The form being copied. When none was handed over, the window opens empty and Copy
        /// refuses.
        /// </summary>
        private FormsRSW2014_1_1 source;
        private List<RaschetPeriodContainer> periods;
        /// <summary>
        /// Periods of the selected year, in the same order as QuartersList, so QuarterSelInd
        /// indexes both.
        /// </summary>
        private List<RaschetPeriodContainer> periodsOfYear = new List<RaschetPeriodContainer>();

        public Action CloseAction { get; set; }

        public string SourceYear { get; set; }
        public string SourcePeriod { get; set; }
        public string SourceCorrType { get; set; }
        public string SourceCorrNum { get; set; }

        public ObservableCollection<string> YearsList { get; set; }
        private int _YearSelInd = -1;
        /// <summary>
        /// Changing the year rebuilds the quarters and clears the quarter selection.
        /// </summary>
        public int YearSelInd { get => _YearSelInd; set { _YearSelInd = value; OnPropertyChanged(nameof(YearSelInd)); QuartersList_upd(); } }
        private ObservableCollection<string> _QuartersList = new ObservableCollection<string>();
        public ObservableCollection<string> QuartersList { get => _QuartersList; set { _QuartersList = value; OnPropertyChanged(nameof(QuartersList)); } }
        private int _QuarterSelInd = -1;
        public int QuarterSelInd { get => _QuarterSelInd; set { _QuarterSelInd = value; OnPropertyChanged(nameof(QuarterSelInd)); } }
        public ObservableCollection<string> CorrectionTypeList { get; } = new ObservableCollection<string>(new[] { "1", "2", "3" });
        private int _CorrectionTypeSelInd = -1;
        public int CorrectionTypeSelInd { get => _CorrectionTypeSelInd; set { _CorrectionTypeSelInd = value; OnPropertyChanged(nameof(CorrectionTypeSelInd)); } }
        /// <summary>
        /// 0 means no correction; any other number also needs a correction type.
        /// </summary>
        private decimal? _CorrectionNum = 0;
        public decimal? CorrectionNum { get => _CorrectionNum; set { _CorrectionNum = value; OnPropertyChanged(nameof(CorrectionNum)); OnPropertyChanged(nameof(IsCorrectionTypeEnabled)); } }
        public bool IsCorrectionTypeEnabled => CorrectionNum.GetValueOrDefault() != 0;
        private double _Progress;
        public double Progress { get => _Progress; set { _Progress = value; OnPropertyChanged(nameof(Progress)); } }

        public ReactiveCommand<Unit, Unit> CopyBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        public RSW2014_CopyViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            CopyBtn = ReactiveCommand.Create(CopyBtn_Click);
            CancelBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
            try
            {
                source = RSW2014_Stat.RSWdata;
                SourceYear = source?.Year.ToString() ?? "";
                SourcePeriod = source?.Quarter.ToString() ?? "";
                SourceCorrType = source?.CorrectionType?.ToString() ?? "";
                SourceCorrNum = source?.CorrectionNum.ToString() ?? "";
                // Only periods from 2014 on are offered. A source whose year is not among them
                // starts with no year selected, and so with no quarters.
                periods = Options.RaschetPeriodInternal.Where(x => x.Year >= 2014).OrderBy(x => x.Year).ToList();
                YearsList = new ObservableCollection<string>(periods.Select(x => x.Year.ToString()).Distinct());
                YearSelInd = source != null ? YearsList.IndexOf(source.Year.ToString()) : YearsList.Count - 1;
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void QuartersList_upd()
        {
            periodsOfYear = YearSelInd >= 0 && YearSelInd < YearsList.Count ? periods.Where(x => x.Year.ToString() == YearsList[YearSelInd]).ToList() : new List<RaschetPeriodContainer>();
            QuartersList = new ObservableCollection<string>(periodsOfYear.Select(x => x.Kvartal + " - " + x.Name));
            QuarterSelInd = -1;
        }

        /// <summary>
        /// Writable, non-virtual properties except ID. Related entities are therefore not copied,
        /// and each copy gets a new key.
        /// </summary>
        private static readonly Func<PropertyInfo, bool> Scalar = p => p.CanWrite && !p.GetMethod.IsVirtual && p.Name != "ID";

        private static T CopyRow<T>(T from, short year, byte quarter, byte corr) where T : new()
        {
            var to = new T();
            foreach (var p in typeof(T).GetProperties().Where(Scalar)) p.SetValue(to, p.GetValue(from));
            typeof(T).GetProperty("Year").SetValue(to, year);
            typeof(T).GetProperty("Quarter").SetValue(to, quarter);
            var c = typeof(T).GetProperty("CorrectionNum");
            // CorrectionNum is read from the target type at run time, so either byte or nullable
            // byte is handled.
            c.SetValue(to, c.PropertyType == typeof(byte) ? (object)corr : (byte?)corr);
            return to;
        }

        /// <summary>Copies the form; returns the error shown, or null with the copy in RSW2014_Stat.RSWdata.</summary>
        public string Copy()
        {
            if (source == null) return "Не выбрана форма для копирования";
            if (QuarterSelInd < 0 || QuarterSelInd >= periodsOfYear.Count) return "Не выбран календарный год или отчетный период";
            // A type is needed only when the correction number is not 0.
            if (IsCorrectionTypeEnabled && CorrectionTypeSelInd < 0) return "Не выбран тип корректировки";
            short year = periodsOfYear[QuarterSelInd].Year;
            byte quarter = periodsOfYear[QuarterSelInd].Kvartal;
            byte corr = (byte)CorrectionNum.GetValueOrDefault();
            // Source key values are taken into locals so that the queries below compare plain
            // values.
            long ins = source.InsurerID; short sy = source.Year; byte sq = source.Quarter; byte sc = source.CorrectionNum;

            using var db = new pu6Entities();
            // Copying onto the source's own period and correction number is also rejected here,
            // because the source itself matches.
            if (db.FormsRSW2014_1_1.Any(x => x.InsurerID == ins && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr))
                return "Форма РСВ-1 за указанный период с таким номером корректировки уже существует";

            var form = CopyRow(source, year, quarter, corr);
            // The source's correction type arrives with the copied scalars and is replaced here.
            // It becomes the selected entry's position plus one (entries "1" to "3"), or null for
            // correction number 0.
            form.CorrectionType = corr > 0 ? (byte)(CorrectionTypeSelInd + 1) : (byte?)null;
            db.FormsRSW2014_1_1.Add(form);
            Progress = 1;
            // ToList reads the source rows before copying, because CopyRow cannot be translated
            // into SQL.
            db.FormsRSW2014_1_Razd_2_1.AddRange(db.FormsRSW2014_1_Razd_2_1.Where(x => x.InsurerID == ins && x.Year == sy && x.Quarter == sq && x.CorrectionNum == sc).ToList().Select(x => CopyRow(x, year, quarter, corr)));
            Progress = 2;
            db.FormsRSW2014_1_Razd_2_4.AddRange(db.FormsRSW2014_1_Razd_2_4.Where(x => x.InsurerID == ins && x.Year == sy && x.Quarter == sq && x.CorrectionNum == sc).ToList().Select(x => CopyRow(x, year, quarter, corr)));
            Progress = 3;
            db.FormsRSW2014_1_Razd_3_4.AddRange(db.FormsRSW2014_1_Razd_3_4.Where(x => x.InsurerID == ins && x.Year == sy && x.Quarter == sq && x.CorrectionNum == sc).ToList().Select(x => CopyRow(x, year, quarter, corr)));
            Progress = 4;
            db.FormsRSW2014_1_Razd_4.AddRange(db.FormsRSW2014_1_Razd_4.Where(x => x.InsurerID == ins && x.Year == sy && x.Quarter == sq && x.CorrectionNum == sc).ToList().Select(x => CopyRow(x, year, quarter, corr)));
            Progress = 5;
            db.FormsRSW2014_1_Razd_5.AddRange(db.FormsRSW2014_1_Razd_5.Where(x => x.InsurerID == ins && x.Year == sy && x.Quarter == sq && x.CorrectionNum == sc).ToList().Select(x => CopyRow(x, year, quarter, corr)));
            // Nothing is written before this single save, so a failure adds no part of the copy.
            db.SaveChanges();
            Progress = 6;
            // The new form, with the key filled in by the save, is handed back to the caller.
            RSW2014_Stat.RSWdata = form;
            return null;
        }

        public void CopyBtn_Click()
        {
            try
            {
                var error = Copy();
                if (error != null)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", error, "Ok");
                    return;
                }
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and the window stays open for another try.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка копирования формы РСВ-1: " + ex.Message, "Ok");
            }
        }
    }
}
