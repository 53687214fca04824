/*
 * Lets the user pick a type of data (TypeInfo, ordered by ID). On Start it builds the section 2.1
 * rows for the insurer in Options.InsID and the period in RSW2014_Stat, and stores them in
 * RSW_2_1_List only when at least one row results. Build2_1 and Build2_4 are static and open their
 * own context. Each loads the section 6 detail rows whose parent 6.1 record matches insurer, year,
 * quarter, correction number and the optional type. They then sum reflected columns s_{row}_{col}
 * into s_2xx_{k} properties through Col, Col67 and Set. Nothing is written to the database here.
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
    /// «Заполнение Раздела 2.1»: builds the section 2.1 rows of the period handed over in
    /// RSW2014_Stat (Year, Quarter, CorrectionNum, yearType) from the individual data of section 6
    /// and hands them back in RSW2014_Stat.RSW_2_1_List. The builders are shared with the filling
    /// of the whole form (RSW2014_FillingViewModel).
    /// </summary>
    public class RSW2014_2_1_FillingViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// Starting with an empty list keeps the range check in StartBtn_Click valid even when
        /// loading fails; the type filter is then simply dropped.
        /// </summary>
        private List<TypeInfo> typeInfos = new List<TypeInfo>();

        public Action CloseAction { get; set; }
        public string PeriodText => "Отчетный период: " + RSW2014_Stat.Quarter + " / " + RSW2014_Stat.Year;
        public ObservableCollection<string> TypeInfoList { get; set; }
        private int _TypeInfoSelInd;
        public int TypeInfoSelInd { get => _TypeInfoSelInd; set { _TypeInfoSelInd = value; OnPropertyChanged(nameof(TypeInfoSelInd)); } }

        public ReactiveCommand<Unit, Unit> StartBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        public RSW2014_2_1_FillingViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            StartBtn = ReactiveCommand.Create(StartBtn_Click);
            CancelBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
            try
            {
                using var db = new pu6Entities();
                typeInfos = db.TypeInfo.AsNoTracking().OrderBy(x => x.ID).ToList();
                TypeInfoList = new ObservableCollection<string>(typeInfos.Select(x => x.Name));
                // The first type by ID is preselected; with no types, index 0 fails the range
                // check and the build runs over all types.
                TypeInfoSelInd = 0;
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Section 6.4 payments of the period (the records of the given type of data) grouped by
        /// the tariff code of their payer category. Column k is the total (0) or month k:
        /// 200 payments, 203 above the limit base, 204 the base, 205 OPS contributions on the base
        /// (the category's rates of the year), 207 persons, 208 persons above the limit, 210 and 213
        /// OMS payments and base, 214 (2015 form) or 215 OMS contributions.
        /// </summary>
        public static List<FormsRSW2014_1_Razd_2_1> Build2_1(long insID, short year, byte quarter, byte corr, long? typeInfoID, short yearType)
        {
            var result = new List<FormsRSW2014_1_Razd_2_1>();
            using var db = new pu6Entities();
            // Include brings in the 6.1 parent, so the StaffID read below is available after
            // ToList; a null typeInfoID removes the type condition.
            var rows = db.FormsRSW2014_1_Razd_6_4.AsNoTracking().Include(x => x.FormsRSW2014_1_Razd_6_1)
                .Where(x => x.FormsRSW2014_1_Razd_6_1.InsurerID == insID && x.FormsRSW2014_1_Razd_6_1.Year == year && x.FormsRSW2014_1_Razd_6_1.Quarter == quarter
                    && x.FormsRSW2014_1_Razd_6_1.CorrectionNum == corr && (typeInfoID == null || x.FormsRSW2014_1_Razd_6_1.TypeInfoID == typeInfoID)).ToList();
            // A category linked to several tariff codes takes its first link's code; null links
            // are filtered out before Value is read.
            var tariffOfCat = db.TariffCodePlatCat.AsNoTracking().Where(x => x.PlatCategoryID != null && x.TariffCodeID != null).ToList()
                .GroupBy(x => x.PlatCategoryID.Value).ToDictionary(g => g.Key, g => g.First().TariffCodeID.Value);
            // The rates of the year per payer category, first one if several; a category without
            // rates gives tp null and adds 0 to OPS and OMS.
            var rates = db.TariffPlat.AsNoTracking().Where(x => x.Year == year).ToList().GroupBy(x => x.PlatCategoryID).ToDictionary(g => g.Key, g => g.First());

            // Records whose category has no tariff code get key 0 and are dropped, so each
            // remaining tariff code yields exactly one 2.1 row.
            foreach (var g in rows.GroupBy(x => tariffOfCat.TryGetValue(x.PlatCategoryID, out var t) ? t : 0).Where(g => g.Key != 0))
            {
                var r = new FormsRSW2014_1_Razd_2_1 { InsurerID = insID, Year = year, Quarter = quarter, CorrectionNum = corr, TariffCodeID = g.Key, AutoCalc = true };
                // The same k is the row of 6.4 read (s_k_col) and the suffix of the 2.1 columns
                // written.
                for (int k = 0; k <= 3; k++)
                {
                    decimal pay = 0, over = 0, bas = 0, ops = 0, oms = 0;
                    var staff = new HashSet<long>(); var staffOver = new HashSet<long>();
                    foreach (var x in g)
                    {
                        // Columns 0, 1 and 3 of the 6.4 row are read; column 2 is not used. Null
                        // values count as 0.
                        decimal p = Col(x, k, 0), b = Col(x, k, 1), o = Col(x, k, 3);
                        pay += p; bas += b; over += o;
                        rates.TryGetValue(x.PlatCategoryID, out var tp);
                        // Contributions are computed per record with that record's category rate,
                        // for example base 10000 at 22 gives 2200.
                        ops += b * (tp?.StrahPercant1966 ?? 0) / 100m; // the whole OPS rate (1967 и моложе: its two parts add up to it)
                        // The OMS base is the base plus the amount above the limit, for example
                        // (10000 + 2000) at 5.1 gives 612.
                        oms += (b + o) * (tp?.FFOMS_Percent ?? 0) / 100m;
                        // Counting StaffID in a set counts a person with several 6.4 records in
                        // this tariff code once.
                        if (p != 0) staff.Add(x.FormsRSW2014_1_Razd_6_1.StaffID);
                        if (o != 0) staffOver.Add(x.FormsRSW2014_1_Razd_6_1.StaffID);
                    }
                    Set(r, "s_200_" + k, pay);
                    Set(r, "s_203_" + k, over);
                    Set(r, "s_204_" + k, bas);
                    // Rounding is done once on the unrounded sum, so 100.005 becomes 100.01 (away
                    // from zero), and the total can differ from a sum of per-record rounded
                    // amounts.
                    Set(r, "s_205_" + k, Math.Round(ops, 2, MidpointRounding.AwayFromZero));
                    Set(r, "s_207_" + k, (long)staff.Count);
                    Set(r, "s_208_" + k, (long)staffOver.Count);
                    // Column 210 repeats 200, and 213 is the same OMS base used in the OMS sum
                    // above.
                    Set(r, "s_210_" + k, pay);
                    Set(r, "s_213_" + k, bas + over);
                    Set(r, (yearType == 2015 ? "s_214_" : "s_215_") + k, Math.Round(oms, 2, MidpointRounding.AwayFromZero));
                }
                result.Add(r);
            }
            return result;
        }

        /// <summary>
        /// Section 2.4 rows from the section 6.7 payments of the period: one row per base (1 —
        /// subparagraph 1, 2 — subparagraphs 2–18): 240 payments, 243 the base, 244 contributions
        /// at the additional tariff of dopTariff (Tariff1 or Tariff2).
        /// </summary>
        public static List<FormsRSW2014_1_Razd_2_4> Build2_4(long insID, short year, byte quarter, byte corr, long? typeInfoID, DopTariff dopTariff)
        {
            var result = new List<FormsRSW2014_1_Razd_2_4>();
            using var db = new pu6Entities();
            var rows = db.FormsRSW2014_1_Razd_6_7.AsNoTracking().Include(x => x.FormsRSW2014_1_Razd_6_1)
                .Where(x => x.FormsRSW2014_1_Razd_6_1.InsurerID == insID && x.FormsRSW2014_1_Razd_6_1.Year == year && x.FormsRSW2014_1_Razd_6_1.Quarter == quarter
                    && x.FormsRSW2014_1_Razd_6_1.CorrectionNum == corr && (typeInfoID == null || x.FormsRSW2014_1_Razd_6_1.TypeInfoID == typeInfoID)).ToList();
            // Base 1 reads column 0 of the 6.7 row k, and base 2 reads column 1.
            for (int codeBase = 1; codeBase <= 2; codeBase++)
            {
                // A base whose column is zero in every record and every k produces no row.
                if (!rows.Any(x => Enumerable.Range(0, 4).Any(k => Col67(x, k, codeBase - 1) != 0))) continue;
                // A null dopTariff or tariff gives rate 0, so column 244 is all zeros.
                decimal rate = (codeBase == 1 ? dopTariff?.Tariff1 : dopTariff?.Tariff2) ?? 0;
                var r = new FormsRSW2014_1_Razd_2_4 { InsurerID = insID, Year = year, Quarter = quarter, CorrectionNum = corr, CodeBase = (byte)codeBase, FilledBase = 1, AutoCalc = true };
                for (int k = 0; k <= 3; k++)
                {
                    decimal pay = rows.Sum(x => Col67(x, k, codeBase - 1));
                    Set(r, "s_240_" + k, pay);
                    // The whole payment is taken as the base, so 243 equals 240.
                    Set(r, "s_243_" + k, pay);
                    // For example, a payment of 50000 at rate 6 gives 3000.00.
                    Set(r, "s_244_" + k, Math.Round(pay * rate / 100m, 2, MidpointRounding.AwayFromZero));
                }
                result.Add(r);
            }
            return result;
        }

        /// <summary>
        /// The property is found by its built name (k = 2, col = 1 gives s_2_1), and a null value
        /// becomes 0.
        /// </summary>
        private static decimal Col(FormsRSW2014_1_Razd_6_4 x, int row, int col) => (decimal?)typeof(FormsRSW2014_1_Razd_6_4).GetProperty($"s_{row}_{col}").GetValue(x) ?? 0;
        private static decimal Col67(FormsRSW2014_1_Razd_6_7 x, int row, int col) => (decimal?)typeof(FormsRSW2014_1_Razd_6_7).GetProperty($"s_{row}_{col}").GetValue(x) ?? 0;
        /// <summary>
        /// The property is looked up on the runtime type of o, so one helper serves both 2.1 and
        /// 2.4 rows.
        /// </summary>
        private static void Set(object o, string name, object value) => o.GetType().GetProperty(name).SetValue(o, value);

        public void StartBtn_Click()
        {
            try
            {
                // An index out of range gives null, which builds from all types of data.
                long? typeInfoID = TypeInfoSelInd >= 0 && TypeInfoSelInd < typeInfos.Count ? typeInfos[TypeInfoSelInd].ID : (long?)null;
                var list = Build2_1(Options.InsID, RSW2014_Stat.Year, RSW2014_Stat.Quarter, RSW2014_Stat.CorrectionNum, typeInfoID, RSW2014_Stat.yearType);
                // An empty result leaves the existing RSW_2_1_List unchanged and keeps the window
                // open.
                if (list.Count == 0)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "За выбранный период нет индивидуальных сведений (раздел 6.4), из которых можно заполнить раздел 2.1", "Ok");
                    return;
                }
                RSW2014_Stat.RSW_2_1_List = list;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                // Errors are both logged and shown, and the window stays open.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка заполнения раздела 2.1: " + ex.Message, "Ok");
            }
        }
    }
}
