/*
 * Handles adding, editing and deleting rows in the tables of sections 3.4, 4, 5 and 6, and
 * recalculates dependent form totals when a field whose name starts with "s_" changes. Add and
 * edit handlers pass data to the child dialogs through the shared local.RSW2014_Stat object
 * (action, target list, row). Each dialog's close callback refreshes the grid and restores Action
 * from the action field. Deletions in sections 3.4, 4 and 5 remove the row from the list and mark
 * saved rows (ID not 0) for removal in the editor's db context, so they are persisted only when
 * that context saves; section 6 deletes at once through its own context.
 */
using Microsoft.EntityFrameworkCore;
using Avalonia.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using local = PU.Classes;
using PU.Services;
using ReactiveUI;
using System.Reactive;
using Avalonia.Threading;
using PU.Models;
using PU.Classes;

namespace PU.ViewModels.FormsRSW1_2014 {
    public partial class RSW2014_EditViewModel : ViewModelBase {

        #region Table 3.4
        /// <summary>
        /// Looks the selected row up by ID in the backing list rather than using the selected
        /// object directly; if no list entry matches, nothing happens and no confirmation is shown.
        /// </summary>
        void Del3_4_Click() {
            if (Table3_4_Selected == null) { NoSelection(); return; }
            
            var del = RSW_3_4_List.FirstOrDefault(x => x.ID == Table3_4_Selected.ID);
            if (del == null) { return; }
            ConfirmSectionDelete(() => {
                RSW_3_4_List.Remove(del);
                // A row with ID 0 was never saved, so it is only dropped from the list and not
                // handed to the context.
                if (del.ID != 0) {
                    db.FormsRSW2014_1_Razd_3_4.Remove(del);
                }
                Table3_4_upd();
            });
        }
        #endregion

        #region Table 4
        void Add4_Click() {
            PrepareChild();
            // The new row gets the next order number: the highest NumOrd among rows that have one,
            // plus 1, or 1 when none do (for example existing 1, 2 and 5 give 6).
            local.RSW2014_Stat.Action        = "add";
            local.RSW2014_Stat.RSW_4_List    = RSW_4_List;
            local.RSW2014_Stat.Razd_4        = new FormsRSW2014_1_Razd_4 {
                InsurerID        = local.Options.InsID,
                Year             = CurrentYear,
                Quarter          = CurrentQuarter,
                CorrectionNum    = local.RSW2014_Stat.CorrectionNum,
                Base = 1,
                NumOrd = RSW_4_List.Any(x => x.NumOrd.HasValue) ? RSW_4_List.Where(x => x.NumOrd.HasValue).Max(x => x.NumOrd.Value) + 1 : 1
            };
            _dialogService.ShowDialog_RSW2014_4_Edit(_mainWindow, () => {
                // The row is appended only when the dialog reports Saved and left a row in Razd_4;
                // Calc then refreshes the totals that depend on section 4.
                if (local.RSW2014_Stat.Saved && local.RSW2014_Stat.Razd_4 != null) {
                    RSW_4_List.Add(local.RSW2014_Stat.Razd_4);
                    Table4_upd();
                    Calc();
                }
                local.RSW2014_Stat.Action            = action;
            });
        }
        /// <summary>
        /// The dialog receives the list's own object and edits it in place, so the callback only
        /// refreshes the grid and totals and does not check Saved.
        /// </summary>
        void Edit4_Click() {
            if (Table4_Selected == null) { NoSelection(); return; }

            var old = RSW_4_List.FirstOrDefault(x => x.ID == Table4_Selected.ID);
            if (old == null) { return; }
            PrepareChild();
            local.RSW2014_Stat.Action        = "edit";
            local.RSW2014_Stat.RSW_4_List    = RSW_4_List;
            local.RSW2014_Stat.Razd_4        = old;
            _dialogService.ShowDialog_RSW2014_4_Edit(_mainWindow, () => {
                Table4_upd();
                Calc();
                local.RSW2014_Stat.Action            = action;
            });
        }
        /// <summary>
        /// Works like the section 3.4 delete, but also runs Calc because section 4 rows feed the
        /// totals.
        /// </summary>
        void Del4_Click() {
            if (Table4_Selected == null) { NoSelection(); return; }
            
            var del = RSW_4_List.FirstOrDefault(x => x.ID == Table4_Selected.ID);
            if (del == null) { return; }
            ConfirmSectionDelete(() => {
                RSW_4_List.Remove(del);
                if (del.ID != 0) {
                    db.FormsRSW2014_1_Razd_4.Remove(del);
                }
                Table4_upd();
                Calc();
            });
        }
        /// <summary>
        /// Replaces section 4 with the rows of the previous quarter in the same year, taken from
        /// its highest correction number. Quarter values 6, 9 and 0 map to 3, 6 and 9; any other
        /// value (for example 3) maps to the sentinel 20 and the method does nothing.
        /// </summary>
        void Recalc4_Click() {
            byte previousQuarter = CurrentQuarter == 6 ? (byte)3 : CurrentQuarter == 9 ? (byte)6 :
                                   CurrentQuarter == 0 ? (byte)9 : (byte)20;
            if (previousQuarter == 20) { return; }
            var correction = db.FormsRSW2014_1_Razd_4.Where(x => x.InsurerID == local.Options.InsID
                && x.Year == CurrentYear && x.Quarter == previousQuarter).Max(x => x.CorrectionNum);
            // Stops when the previous quarter has no correction number, so the current rows stay
            // as they are.
            if (correction == null) { return; }
            // Loaded without tracking, so the source rows are only read; fresh objects are built
            // from them below.
            List<FormsRSW2014_1_Razd_4> t4 = db.FormsRSW2014_1_Razd_4.AsNoTracking().Where(x => x.InsurerID == local.Options.InsID
                && x.Year == CurrentYear && x.Quarter == previousQuarter && x.CorrectionNum == correction).ToList();
            // Saved current rows are marked for deletion first, and the list is copied with ToList
            // so it can be cleared safely afterwards.
            foreach (var t in RSW_4_List.Where(x => x.ID != 0).ToList()) {
                db.FormsRSW2014_1_Razd_4.Remove(t);
            }
            RSW_4_List.Clear();
            foreach (FormsRSW2014_1_Razd_4 t in t4) {
                // Each copy takes the current year, quarter, insurer and correction number (0 when
                // CorrectionNum is null) and keeps the source's order number, base, period and
                // amounts.
                RSW_4_List.Add(new FormsRSW2014_1_Razd_4 {
                    Year          = CurrentYear,
                    Quarter       = CurrentQuarter,
                    InsurerID     = local.Options.InsID,
                    CorrectionNum = (byte)CorrectionNum.GetValueOrDefault(),
                    NumOrd        = t.NumOrd,
                    Base          = t.Base,
                    CodeBase      = t.CodeBase,
                    YearPer       = t.YearPer,
                    MonthPer      = t.MonthPer,
                    Strah2014     = t.Strah2014,
                    StrahMoreBase2014 = t.StrahMoreBase2014,
                    Strah2013     = t.Strah2013,
                    StrahMoreBase2013 = t.StrahMoreBase2013,
                    Nakop2013     = t.Nakop2013,
                    Dop1          = t.Dop1,
                    Dop2          = t.Dop2,
                    Dop21         = t.Dop21,
                    OMS           = t.OMS
                });
            }
            Table4_upd();
            Calc();

        }
        #endregion

        #region Table 5
        /// <summary>
        /// Same flow as the section 4 add, but without Base and without Calc, since section 5 rows
        /// do not feed the recalculated totals.
        /// </summary>
        void Add5_Click() {
            PrepareChild();
            local.RSW2014_Stat.Action        = "add";
            local.RSW2014_Stat.RSW_5_List    = RSW_5_List;
            local.RSW2014_Stat.Razd_5        = new FormsRSW2014_1_Razd_5 {
                InsurerID        = local.Options.InsID,
                Year             = CurrentYear,
                Quarter          = CurrentQuarter,
                CorrectionNum    = local.RSW2014_Stat.CorrectionNum,
                NumOrd = RSW_5_List.Any(x => x.NumOrd.HasValue) ? RSW_5_List.Where(x => x.NumOrd.HasValue).Max(x => x.NumOrd.Value) + 1 : 1
            };
            _dialogService.ShowDialog_RSW2014_5_Edit(_mainWindow, () => {
                if (local.RSW2014_Stat.Saved && local.RSW2014_Stat.Razd_5 != null) {
                    RSW_5_List.Add(local.RSW2014_Stat.Razd_5);
                    Table5_upd();
                }
                local.RSW2014_Stat.Action            = action;
            });
        }
        void Edit5_Click() {
            if (Table5_Selected == null) { NoSelection(); return; }

            var old = RSW_5_List.FirstOrDefault(x => x.ID == Table5_Selected.ID);
            if (old == null) { return; }
           
            PrepareChild();
            local.RSW2014_Stat.Action        = "edit";
            local.RSW2014_Stat.RSW_5_List    = RSW_5_List;
            local.RSW2014_Stat.Razd_5        = old;
            _dialogService.ShowDialog_RSW2014_5_Edit(_mainWindow, () => {
                Table5_upd();
                local.RSW2014_Stat.Action            = action;
            });
        }
        void Del5_Click() {
            if (Table5_Selected == null) { NoSelection(); return; }
            
            var del = RSW_5_List.FirstOrDefault(x => x.ID == Table5_Selected.ID);
            if (del == null) { return; }
            ConfirmSectionDelete(() => {
                RSW_5_List.Remove(del);
                if (del.ID != 0) {
                    db.FormsRSW2014_1_Razd_5.Remove(del);
                }
                Table5_upd();
            });
        }
        #endregion

        #region Table 6
        /// <summary>
        /// StaffID and IndSvedID are reset to 0 so the section 6 dialog opens with no person
        /// selected.
        /// </summary>
        void Add6_Click() {
            PrepareChild();
            local.RSW2014_Stat.Action        = "add";
            local.RSW2014_Stat.StaffID       = 0;
            local.RSW2014_Stat.IndSvedID     = 0;
            _dialogService.ShowDialog_RSW2014_6(_mainWindow, () => {
                RefreshSection6AfterChildDialog();
                local.RSW2014_Stat.Action        = action;
            });
        }
        /// <summary>
        /// Passes the selected row's staff and record IDs and the row itself to the dialog; the
        /// same refresh runs after an add or an edit.
        /// </summary>
        void Edit6_Click() {
            if (Table6_Selected == null) { NoSelection(); return; }

            var old = RSW_6_1_List.FirstOrDefault(x => x.ID == Table6_Selected.ID);
            if (old == null) { return; }
            local.RSW2014_Stat.Action        = "edit";
            local.RSW2014_Stat.StaffID       = old.StaffID;
            local.RSW2014_Stat.IndSvedID     = old.ID;
            local.RSW2014_Stat.IndSved       = old;
            _dialogService.ShowDialog_RSW2014_6(_mainWindow, () => {
                RefreshSection6AfterChildDialog();
                local.RSW2014_Stat.Action        = action;
            });
        }
        void Del6_Click() {
            if (Table6_Selected == null) { NoSelection(); return; }

            var del = RSW_6_1_List.FirstOrDefault(x => x.ID == Table6_Selected.ID);
            if (del == null) { return; }
            ConfirmSectionDelete(() => {
                RSW_6_1_List.Remove(del);
                // Unlike the other sections, the record is fetched by ID in a separate short-lived
                // context and saved at once; a row not found there is only removed from the list.
                using var localDb = new pu6Entities();
                var del2 = localDb.FormsRSW2014_1_Razd_6_1.FirstOrDefault(x => x.ID == del.ID);
                if (del2 != null) {
                    localDb.FormsRSW2014_1_Razd_6_1.Remove(del2);
                    localDb.SaveChanges();
                }
                Table6_upd();
            });
        }
        #endregion

        /// <summary>
        /// Runs the recalculation chain when a form field changes, unless a recalculation or a load
        /// is in progress, or input type 2 is active.
        /// </summary>
        private void FormFieldChanged(object sender, PropertyChangedEventArgs e) {
            if (recalculating || editLoad) { return; }
            if (local.Options.inputTypeRSW1 == 2) { return; }
            if (string.IsNullOrEmpty(e.PropertyName)) { return; }
            string name = e.PropertyName;
            if (!name.StartsWith("s_", StringComparison.Ordinal)) { return; }
            //чтобы не ушло в рекурсию
            try {
                // Set before any assignment so that property changes raised by the recalculations
                // return early; the finally block clears it even if a step throws.
                recalculating = true;

                //в случае заполнения раздела
                if (name.StartsWith("s_220_")  || name.StartsWith("s_221_")) { RecalculateSection2_2(); }
                else if (name.StartsWith("s_230_")  || name.StartsWith("s_231_")) { RecalculateSection2_3(); }

                //переход между разделами
                if (name.StartsWith("s_220_")  || name.StartsWith("s_221_") || name.StartsWith("s_224_") ||
                    name.StartsWith("s_230_")  || name.StartsWith("s_231_") || name.StartsWith("s_234_"))
                { RecalculateSection1Contributions(); }

                
                // Percentages, the section 3.2 running totals and the main totals are updated for
                // every "s_" field; each method filters by name itself where needed.
                RecalculateDisplayPercentages(name);

                //в случае заполнения раздела
                RecalculateSection32Ytd(name);

                RecalculateMainSectionTotals();
            }
            finally {
                recalculating = false;
            }
            
        }
        private void RecalculateSection32Ytd(string name) {
            if (!(name.StartsWith("s_334_")  || name.StartsWith("s_335_"))) { return; }
            if (local.Options.inputTypeRSW1 == 2) { return; }
            if (RSWdataPrev != null) {
                s_334_0 = (RSWdataPrev.s_334_0 ?? 0) + (s_334_1 ?? 0) + (s_334_2 ?? 0) + (s_334_3 ?? 0);
                s_335_0 = (RSWdataPrev.s_335_0 ?? 0) + (s_335_1 ?? 0) + (s_335_2 ?? 0) + (s_335_3 ?? 0);
            }
        }
        /// <summary>
        /// Recalculation runs only when the user answers Yes; any other answer leaves the
        /// contributions unchanged.
        /// </summary>
        private async void PromptRecalculateAdditionalContributions() {
            if (await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание!", "Вы выбрали режим автоматического расчета страховых взносов.\r\nПроизвести перерасчет взносов?", "YesNo")) {
                RecalculateAdditionalContributions();
            }
        }
        private void RecalculateSection2_2() {
            //рассчитать предыдущие кварталы, если это ввод квартального:
            if (local.Options.inputTypeRSW1 == 1) {
                s_220_0 = (RSWdataPrev?.s_220_0 ?? 0) + (s_220_1 ?? 0) + (s_220_2 ?? 0) + (s_220_3 ?? 0);
                s_221_0 = (RSWdataPrev?.s_221_0 ?? 0) + (s_221_1 ?? 0) + (s_221_2 ?? 0) + (s_221_3 ?? 0);
            }

            s_223_0 = (s_220_0 ?? 0) - (s_221_0 ?? 0);
            s_223_1 = (s_220_1 ?? 0) - (s_221_1 ?? 0);
            s_223_2 = (s_220_2 ?? 0) - (s_221_2 ?? 0);
            s_223_3 = (s_220_3 ?? 0) - (s_221_3 ?? 0);

            if (!ManualContributionInput) {
                RecalculateAdditionalContributions();
            }
        }
        private void RecalculateSection2_3() {
            //рассчитать предыдущие кварталы, если это ввод квартального:
            if (local.Options.inputTypeRSW1 == 1) {
                s_230_0 = (RSWdataPrev?.s_230_0 ?? 0) + (s_230_1 ?? 0) + (s_230_2 ?? 0) + (s_230_3 ?? 0);
                s_231_0 = (RSWdataPrev?.s_231_0 ?? 0) + (s_231_1 ?? 0) + (s_231_2 ?? 0) + (s_231_3 ?? 0);
            }

            s_233_0 = (s_230_0 ?? 0) - (s_231_0 ?? 0);
            s_233_1 = (s_230_1 ?? 0) - (s_231_1 ?? 0);
            s_233_2 = (s_230_2 ?? 0) - (s_231_2 ?? 0);
            s_233_3 = (s_230_3 ?? 0) - (s_231_3 ?? 0);

            if (!ManualContributionInput) {
                RecalculateAdditionalContributions();
            }
        }
        private void RecalculateAdditionalContributions() {
            if (local.Options.inputTypeRSW1 == 2) { return; }
            var t = db.DopTariff.FirstOrDefault(x => x.Year == CurrentYear);

            CalculateContributions(s_223_0 ?? 0, s_223_1 ?? 0, s_223_2 ?? 0, s_223_3 ?? 0, t?.Tariff1 ?? 0, 
                                   out decimal c1, out decimal c2, out decimal c3, out decimal c4);
            s_224_0 = c1;
            s_224_1 = c2;
            s_224_2 = c3;
            s_224_3 = c4;

            CalculateContributions(s_233_0 ?? 0, s_233_1 ?? 0, s_233_2 ?? 0, s_233_3 ?? 0, t?.Tariff2 ?? 0, 
                                   out c1, out c2, out c3, out c4);
            s_234_0 = c1;
            s_234_1 = c2;
            s_234_2 = c3;
            s_234_3 = c4;
        }
    }
    
}
