using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    /// <summary>
    /// The work behind the RSW-1 «additional functions» windows (main menu «Доп. функции»): their
    /// period and type lists, the employees a run covers, and each function over the section 6
    /// records of the current insurer. Scope («Границы»): 0 the current employee of the RSW-1
    /// list (RSW2014_Stat.StaffID), 1 the employees ticked there
    /// (Transport.TransportDictID["RSW2014_staffList"]), 2 all employees.
    /// </summary>
    public static class RSW2014_DopFunc
    {
        public class StajRow { public string FIO { get; set; } public string SNILS { get; set; } public string Period { get; set; } public string DateBegin { get; set; } public string DateEnd { get; set; } }
        public class SumRow { public string FIO { get; set; } public string SNILS { get; set; } public string Period { get; set; } public string TypeInfo { get; set; } public decimal Sum { get; set; } public decimal Base { get; set; } public decimal OverBase { get; set; } public decimal SumFeePFR { get; set; } }

        private static List<RaschetPeriodContainer> Periods => Options.RaschetPeriodInternal.Where(x => x.Year >= 2014).OrderBy(x => x.Year).ToList();

        /// <summary>Years into the year box; the year's periods follow the year into the period box.</summary>
        public static void FillPeriods(ComboBox year, ComboBox quarter)
        {
            if (year == null || quarter == null) return;
            var years = Periods.Select(x => x.Year.ToString()).Distinct().ToList();
            year.ItemsSource = years;
            year.SelectionChanged += (s, e) => { quarter.ItemsSource = PeriodsOf(year).Select(x => x.Kvartal + " - " + x.Name).ToList(); quarter.SelectedIndex = 0; };
            year.SelectedIndex = years.Count - 1;
        }

        private static List<RaschetPeriodContainer> PeriodsOf(ComboBox year) => Periods.Where(x => x.Year.ToString() == year.SelectedItem as string).ToList();

        public static RaschetPeriodContainer Period(ComboBox year, ComboBox quarter)
        {
            if (year == null || quarter == null) return null;
            var p = PeriodsOf(year);
            return quarter.SelectedIndex >= 0 && quarter.SelectedIndex < p.Count ? p[quarter.SelectedIndex] : null;
        }

        /// <summary>Fills a scope box, unless its layout already gave it its items.</summary>
        public static void FillScope(ComboBox box)
        {
            if (box == null || (box.ItemsSource == null && box.ItemCount > 0)) return;
            box.ItemsSource = new[] { "Текущая запись", "Отмеченные записи", "Все записи" };
            box.SelectedIndex = 2;
        }

        /// <summary>The types of data (with «Все типы сведений» first when all is true).</summary>
        public static void FillTypeInfo(ComboBox box, bool all)
        {
            if (box == null || (box.ItemsSource == null && box.ItemCount > 0)) return;
            using var db = new pu6Entities();
            var names = db.TypeInfo.AsNoTracking().OrderBy(x => x.ID).Select(x => x.Name).ToList();
            box.ItemsSource = all ? new[] { "Все типы сведений" }.Concat(names).ToList() : names;
            box.SelectedIndex = 0;
        }

        public static long? TypeInfoID(ComboBox box, bool all)
        {
            if (box == null || box.SelectedIndex < 0) return all ? null : 1;
            if (all && box.SelectedIndex == 0) return null;
            using var db = new pu6Entities();
            return db.TypeInfo.AsNoTracking().OrderBy(x => x.ID).Skip(box.SelectedIndex - (all ? 1 : 0)).Select(x => (long?)x.ID).FirstOrDefault();
        }

        public static List<long> Staff(int scope)
        {
            if (scope == 0) return new List<long> { RSW2014_Stat.StaffID };
            if (scope == 1) return Transport.TransportDictID.TryGetValue("RSW2014_staffList", out var l) && l != null ? l.ToList() : new List<long>();
            using var db = new pu6Entities();
            return db.Staff.AsNoTracking().Where(x => x.InsurerID == Options.InsID).Select(x => x.ID).ToList();
        }

        /// <summary>Order of the period codes in a year: 3, 6, 9, then 0 (the year).</summary>
        public static int Order(byte quarter) => quarter == 0 ? 12 : quarter;

        private static decimal D(decimal? v) => v ?? 0;
        private static decimal Col64(FormsRSW2014_1_Razd_6_4 r, int row, int col) => (decimal?)typeof(FormsRSW2014_1_Razd_6_4).GetProperty($"s_{row}_{col}").GetValue(r) ?? 0;
        private static decimal Col67(FormsRSW2014_1_Razd_6_7 r, int row, int col) => (decimal?)typeof(FormsRSW2014_1_Razd_6_7).GetProperty($"s_{row}_{col}").GetValue(r) ?? 0;

        /// <summary>
        /// «Перерасчет итоговых сумм выплат»: in the original records of the period, the totals
        /// from the start of the year (row 0 of 6.4 by payer category, of 6.7 by special
        /// assessment) become the sums of the three months of this and the earlier periods of the
        /// year. Returns the records recalculated.
        /// </summary>
        public static int PereschetItogSum(List<long> staff, short year, byte quarter, bool razd64, bool razd67)
        {
            using var db = new pu6Entities();
            int order = Order(quarter);
            var recs = db.FormsRSW2014_1_Razd_6_1.Where(x => x.InsurerID == Options.InsID && x.Year == year && x.TypeInfoID == 1 && staff.Contains(x.StaffID)).ToList();
            var earlier = recs.Where(x => Order(x.Quarter) <= order).Select(x => x.ID).ToList();
            int n = 0;
            foreach (var rec in recs.Where(x => x.Quarter == quarter))
            {
                var ids = recs.Where(x => x.StaffID == rec.StaffID && earlier.Contains(x.ID)).Select(x => x.ID).ToList();
                if (razd64)
                {
                    var all = db.FormsRSW2014_1_Razd_6_4.Where(x => x.FormsRSW2014_1_Razd_6_1_ID != null && ids.Contains(x.FormsRSW2014_1_Razd_6_1_ID.Value)).ToList();
                    foreach (var r in all.Where(x => x.FormsRSW2014_1_Razd_6_1_ID == rec.ID))
                        for (int c = 0; c <= 3; c++)
                            typeof(FormsRSW2014_1_Razd_6_4).GetProperty($"s_0_{c}").SetValue(r, (decimal?)all.Where(x => x.PlatCategoryID == r.PlatCategoryID).Sum(x => Col64(x, 1, c) + Col64(x, 2, c) + Col64(x, 3, c)));
                }
                if (razd67)
                {
                    var all = db.FormsRSW2014_1_Razd_6_7.Where(x => ids.Contains(x.FormsRSW2014_1_Razd_6_1_ID)).ToList();
                    foreach (var r in all.Where(x => x.FormsRSW2014_1_Razd_6_1_ID == rec.ID))
                        for (int c = 0; c <= 1; c++)
                            typeof(FormsRSW2014_1_Razd_6_7).GetProperty($"s_0_{c}").SetValue(r, (decimal?)all.Where(x => x.SpecOcenkaUslTrudaID == r.SpecOcenkaUslTrudaID).Sum(x => Col67(x, 1, c) + Col67(x, 2, c) + Col67(x, 3, c)));
                }
                n++;
            }
            db.SaveChanges();
            return n;
        }

        /// <summary>
        /// «Пересчет начисленных взносов в ПФР»: section 6.5 (SumFeePFR) of the records of the
        /// periods from (year, quarter) to (year2, quarter2) becomes the base of the three months
        /// (6.4, column 1) times the payer category's OPS rates of the year. Returns the records
        /// with their new sums.
        /// </summary>
        public static List<SumRow> PereschetNachVznos(List<long> staff, long? typeInfoID, short year, byte quarter, short year2, byte quarter2)
        {
            using var db = new pu6Entities();
            int from = year * 100 + Order(quarter), to = year2 * 100 + Order(quarter2);
            var recs = db.FormsRSW2014_1_Razd_6_1.Include(x => x.Staff).Include(x => x.TypeInfo).Include(x => x.FormsRSW2014_1_Razd_6_4)
                .Where(x => x.InsurerID == Options.InsID && staff.Contains(x.StaffID) && (typeInfoID == null || x.TypeInfoID == typeInfoID)).ToList()
                .Where(x => x.Year * 100 + Order(x.Quarter) >= from && x.Year * 100 + Order(x.Quarter) <= to).OrderBy(x => x.Staff.LastName).ToList();
            var rates = db.TariffPlat.AsNoTracking().ToList();
            var result = new List<SumRow>();
            foreach (var rec in recs)
            {
                decimal fee = 0, bas = 0;
                foreach (var r in rec.FormsRSW2014_1_Razd_6_4)
                {
                    var tp = rates.FirstOrDefault(x => x.PlatCategoryID == r.PlatCategoryID && x.Year == rec.Year);
                    decimal b = Col64(r, 1, 1) + Col64(r, 2, 1) + Col64(r, 3, 1);
                    bas += b;
                    fee += b * D(tp?.StrahPercant1966) / 100m; // the whole OPS rate of the year
                }
                rec.SumFeePFR = Math.Round(fee, 2, MidpointRounding.AwayFromZero);
                result.Add(Row(rec, bas, 0, 0));
            }
            db.SaveChanges();
            return result;
        }

        private static SumRow Row(FormsRSW2014_1_Razd_6_1 rec, decimal bas, decimal sum, decimal over) => new SumRow
        {
            FIO = (rec.Staff.LastName + " " + rec.Staff.FirstName + " " + rec.Staff.MiddleName).Trim(),
            SNILS = Utils.ParseSNILS(rec.Staff.InsuranceNumber, (short?)rec.Staff.ControlNumber),
            Period = rec.Quarter + " / " + rec.Year,
            TypeInfo = rec.TypeInfo?.Name,
            Sum = sum, Base = bas, OverBase = over, SumFeePFR = D(rec.SumFeePFR),
        };

        /// <summary>
        /// «Расчет доначисленных сумм для Раздела 6.6»: for each employee with corrective or
        /// cancelling data for the corrected period (year2, quarter2) in the records of the
        /// reporting period (year, quarter), the additionally charged sum is the corrective
        /// contributions (none when cancelling) less those of the original data of the corrected
        /// period; it is written into section 6.6 of the employee's original record of the
        /// reporting period. With skipZero a zero difference leaves section 6.6 as it is. Returns
        /// the 6.6 rows written.
        /// </summary>
        public static int RaschDonachSum(List<long> staff, short year, byte quarter, short year2, byte quarter2, bool skipZero)
        {
            using var db = new pu6Entities();
            var recs = db.FormsRSW2014_1_Razd_6_1.Where(x => x.InsurerID == Options.InsID && staff.Contains(x.StaffID)).ToList();
            int n = 0;
            foreach (var korr in recs.Where(x => x.Year == year && x.Quarter == quarter && x.TypeInfoID != 1 && x.YearKorr == year2 && x.QuarterKorr == quarter2))
            {
                var orig = recs.FirstOrDefault(x => x.StaffID == korr.StaffID && x.Year == year2 && x.Quarter == quarter2 && x.TypeInfoID == 1);
                var target = recs.FirstOrDefault(x => x.StaffID == korr.StaffID && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 1);
                if (target == null) continue;
                decimal diff = (korr.TypeInfoID == 3 ? 0 : D(korr.SumFeePFR)) - D(orig?.SumFeePFR);
                if (skipZero && diff == 0) continue;
                var row = db.FormsRSW2014_1_Razd_6_6.FirstOrDefault(x => x.FormsRSW2014_1_Razd_6_1_ID == target.ID && x.AccountPeriodYear == year2 && x.AccountPeriodQuarter == quarter2);
                if (row == null)
                {
                    row = new FormsRSW2014_1_Razd_6_6 { FormsRSW2014_1_Razd_6_1_ID = target.ID, AccountPeriodYear = year2, AccountPeriodQuarter = quarter2 };
                    db.FormsRSW2014_1_Razd_6_6.Add(row);
                }
                row.SumFeePFR_D = diff;
                n++;
            }
            db.SaveChanges();
            return n;
        }

        /// <summary>
        /// «Проверка наличия записей о Стаже»: the employees whose records of the period (and
        /// type of data; for corrective data of the corrected period korr) have no service
        /// periods.
        /// </summary>
        public static List<string> ProverkaNalStaj(long? typeInfoID, short year, byte quarter, RaschetPeriodContainer korr)
        {
            using var db = new pu6Entities();
            return db.FormsRSW2014_1_Razd_6_1.AsNoTracking().Include(x => x.Staff)
                .Where(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && (typeInfoID == null || x.TypeInfoID == typeInfoID) && !x.StajOsn.Any()).ToList()
                .Where(x => typeInfoID == 1 || korr == null || (x.YearKorr == korr.Year && x.QuarterKorr == korr.Kvartal))
                .Select(x => (x.Staff.LastName + " " + x.Staff.FirstName + " " + x.Staff.MiddleName).Trim()).OrderBy(x => x).ToList();
        }

        /// <summary>
        /// «Копирование записей о Стаже за предыдущий период»: into the records of the period
        /// (and type of data) that have no service periods, the service periods of the same
        /// employee's record of source: 0 the latest earlier record from the previous calendar
        /// year on, 1 the previous reporting period, 2 the corrective period korr. Returns the
        /// records filled.
        /// </summary>
        public static int CopyStaj(List<long> staff, long? typeInfoID, short year, byte quarter, int source, RaschetPeriodContainer korr)
        {
            using var db = new pu6Entities();
            var all = db.FormsRSW2014_1_Razd_6_1.AsNoTracking().Include(x => x.StajOsn).ThenInclude(x => x.StajLgot)
                .Where(x => x.InsurerID == Options.InsID && staff.Contains(x.StaffID)).ToList();
            int key = year * 100 + Order(quarter);
            int prevKey = quarter == 3 ? (year - 1) * 100 + 12 : year * 100 + Order(quarter) - 3;
            int n = 0;
            foreach (var t in all.Where(x => x.Year == year && x.Quarter == quarter && (typeInfoID == null || x.TypeInfoID == typeInfoID) && !x.StajOsn.Any()).ToList())
            {
                var cand = all.Where(x => x.StaffID == t.StaffID && x.ID != t.ID && x.StajOsn.Any());
                var src = source == 0 ? cand.Where(x => x.Year >= year - 1 && x.Year * 100 + Order(x.Quarter) < key).OrderByDescending(x => x.Year * 100 + Order(x.Quarter)).FirstOrDefault()
                        : source == 1 ? cand.FirstOrDefault(x => x.Year * 100 + Order(x.Quarter) == prevKey)
                        : korr == null ? null : cand.FirstOrDefault(x => x.Year == korr.Year && x.Quarter == korr.Kvartal);
                if (src == null) continue;
                foreach (var s in src.StajOsn.OrderBy(x => x.Number))
                {
                    var lgot = s.StajLgot.ToList();
                    s.ID = 0; s.FormsRSW2014_1_Razd_6_1_ID = t.ID; s.FormsRSW2014_1_Razd_6_1 = null; s.StajLgot = new List<StajLgot>();
                    db.StajOsn.Add(s);
                    db.SaveChanges();
                    foreach (var l in lgot) { l.ID = 0; l.StajOsnID = s.ID; l.StajOsn = null; db.StajLgot.Add(l); }
                    db.SaveChanges();
                }
                n++;
            }
            return n;
        }

        /// <summary>«Просмотр Стажа работы сотрудников»: the service periods of the records of the period.</summary>
        public static List<StajRow> ProsmotrStaj(List<long> staff, short year, byte quarter)
        {
            using var db = new pu6Entities();
            return db.StajOsn.AsNoTracking().Include(x => x.FormsRSW2014_1_Razd_6_1).ThenInclude(x => x.Staff)
                .Where(x => x.FormsRSW2014_1_Razd_6_1.InsurerID == Options.InsID && x.FormsRSW2014_1_Razd_6_1.Year == year && x.FormsRSW2014_1_Razd_6_1.Quarter == quarter && staff.Contains(x.FormsRSW2014_1_Razd_6_1.StaffID)).ToList()
                .OrderBy(x => x.FormsRSW2014_1_Razd_6_1.Staff.LastName).ThenBy(x => x.DateBegin)
                .Select(x => new StajRow
                {
                    FIO = (x.FormsRSW2014_1_Razd_6_1.Staff.LastName + " " + x.FormsRSW2014_1_Razd_6_1.Staff.FirstName + " " + x.FormsRSW2014_1_Razd_6_1.Staff.MiddleName).Trim(),
                    SNILS = Utils.ParseSNILS(x.FormsRSW2014_1_Razd_6_1.Staff.InsuranceNumber, (short?)x.FormsRSW2014_1_Razd_6_1.Staff.ControlNumber),
                    Period = quarter + " / " + year,
                    DateBegin = x.DateBegin?.ToShortDateString(),
                    DateEnd = x.DateEnd?.ToShortDateString(),
                }).ToList();
        }

        /// <summary>
        /// «Сведения о начисленных выплатах»: per record of the period, the payments of the three
        /// months (6.4), the base and the part above the limit, only of the payer category
        /// platCatID when one is chosen. With allWithPayments the employees without a record of
        /// the period who have payments earlier in the year are listed too, with their latest
        /// record.
        /// </summary>
        public static List<SumRow> ProsmotrVyplat(List<long> staff, long? typeInfoID, short year, byte quarter, long? platCatID, bool allWithPayments)
        {
            using var db = new pu6Entities();
            var recs = db.FormsRSW2014_1_Razd_6_1.AsNoTracking().Include(x => x.Staff).Include(x => x.TypeInfo).Include(x => x.FormsRSW2014_1_Razd_6_4)
                .Where(x => x.InsurerID == Options.InsID && x.Year == year && staff.Contains(x.StaffID) && (typeInfoID == null || x.TypeInfoID == typeInfoID)).ToList();
            var chosen = recs.Where(x => x.Quarter == quarter).ToList();
            if (allWithPayments)
                chosen.AddRange(recs.Where(x => Order(x.Quarter) < Order(quarter) && !chosen.Any(c => c.StaffID == x.StaffID)).GroupBy(x => x.StaffID).Select(g => g.OrderBy(x => Order(x.Quarter)).Last()));
            return chosen.OrderBy(x => x.Staff.LastName).Select(rec =>
            {
                var rows = rec.FormsRSW2014_1_Razd_6_4.Where(r => platCatID == null || r.PlatCategoryID == platCatID).ToList();
                decimal Sum(int c) => rows.Sum(r => Col64(r, 1, c) + Col64(r, 2, c) + Col64(r, 3, c));
                return Row(rec, Sum(1), Sum(0), Sum(3));
            }).ToList();
        }

        /// <summary>Shows a message box over the window.</summary>
        public static void Message(Window owner, string text) => new PU.Services.DialogService().ShowDialog_MessageBox(owner, owner.Title, text, "Ok");

        /// <summary>Shows result rows in one of the result grid windows.</summary>
        public static void ShowGrid(Window owner, Window grid, System.Collections.IEnumerable rows)
        {
            var dg = grid.FindDescendantOfTypeDataGrid();
            dg.AutoGenerateColumns = true;
            dg.ItemsSource = rows;
            grid.Show(owner);
        }

        private static DataGrid FindDescendantOfTypeDataGrid(this Window w) => Avalonia.LogicalTree.LogicalExtensions.GetLogicalDescendants(w).OfType<DataGrid>().First();
    }
}
