/*
 * Lists the SZV-6-4 forms of the employee selected in the staff list that comes from
 * StaffFormsListViewModel. The commands add, edit, delete and print forms, open their service
 * periods and start the recalculation of additional sums. The constructor loads the staff list at
 * once. Table2_upd reloads the form list after a save and after the recalculation window.
 * CurrentStaffID gives the recalculation window the employee for its "current employee" scope.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Reporting;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// SZV-6-4 list: the staff of the current insurer (Table1) and the SZV-6-4 forms of the selected
    /// employee (Table2). Forms are edited in SZV_6_4_Edit, their service periods in
    /// SZV_6_4_StajList; the packs are written by the RSW-1 / SZV-6 pack window.
    /// </summary>
    public class SZV_6_4_ListViewModel : StaffFormsListViewModel
    {
        public ReactiveCommand<Unit, Unit> AddBtn { get; }
        public ReactiveCommand<Unit, Unit> EditBtn2 { get; }
        public ReactiveCommand<Unit, Unit> DelBtn2 { get; }
        public ReactiveCommand<Unit, Unit> StajBtn { get; }
        public ReactiveCommand<Unit, Unit> PrintBtn { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> RaschDonachSumBtn { get; }

        public SZV_6_4_ListViewModel(Window mainWindow) : base(mainWindow)
        {
            AddBtn = ReactiveCommand.Create(AddBtn_Click);
            EditBtn2 = ReactiveCommand.Create(EditBtn2_Click);
            DelBtn2 = ReactiveCommand.Create(DelBtn2_Click);
            StajBtn = ReactiveCommand.Create(StajBtn_Click);
            PrintBtn = ReactiveCommand.Create(PrintBtn_Click);
            // No staff list is passed, and the ID is 0 when no employee is selected.
            CreateXML = ReactiveCommand.Create(() => _dialogService.ShowDialog_CreateXmlPack_RSW2014(_mainWindow, null, Table1_Selected?.ID ?? 0, null));
            // After the recalculation, Table2_upd reloads the forms, but the amount column does
            // not show the _D sums.
            RaschDonachSumBtn = ReactiveCommand.Create(() => _dialogService.ShowDialog_RaschDonachSumSZV64(_mainWindow, Table2_upd));
            try
            {
                // A failure is only logged, so the window still opens, with an empty staff list.
                Table1_upd();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public override void Table2_upd()
        {
            // The selected form's ID is kept before clearing so that the same row can be selected
            // again after the reload.
            long sel = Table2_Selected?.ID ?? 0;
            Table2.Clear();
            if (Table1_Selected == null) return;
            // Rows are read untracked and ordered by year, then by quarter code. SumFeePFR shows
            // the insurance and funded parts added together, nulls counting as 0: for example 700
            // and null give 700, formatted by Utils.decToStr.
            using (var db = new pu6Entities())
                foreach (var f in db.FormsSZV_6_4.AsNoTracking().Include(x => x.TypeInfo).Include(x => x.PlatCategory)
                    .Where(x => x.StaffID == Table1_Selected.ID).OrderBy(x => x.Year).ThenBy(x => x.Quarter).ToList())
                    Table2.Add(new Table2Class
                    {
                        ID = f.ID,
                        Year = f.Year,
                        Quarter = f.Quarter,
                        TypeInfo = f.TypeInfo?.Name ?? "",
                        KorrPeriod = f.YearKorr.HasValue ? f.QuarterKorr + " / " + f.YearKorr : "",
                        PlatCategory = f.PlatCategory?.Code ?? "",
                        SumFeePFR = Utils.decToStr((f.SumFeePFR_Strah ?? 0) + (f.SumFeePFR_Nakop ?? 0)),
                    });
            // If the previously selected form is gone, the last row is selected; an empty list
            // gives null.
            Table2_Selected = Table2.FirstOrDefault(x => x.ID == sel) ?? Table2.LastOrDefault();
        }

        /// <summary>The selected employee's id, for the recalculation window's "current employee" scope.</summary>
        public long CurrentStaffID => Table1_Selected?.ID ?? 0;

        /// <summary>
        /// Dereferences Table2_Selected, so callers check it for null first. The result is
        /// untracked and is null when the row is gone.
        /// </summary>
        private FormsSZV_6_4 SelectedForm(pu6Entities db) => db.FormsSZV_6_4.AsNoTracking().FirstOrDefault(x => x.ID == Table2_Selected.ID);

        public void AddBtn_Click()
        {
            if (Table1_Selected == null) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбран сотрудник", "Ok"); return; }
            using var db = new pu6Entities();
            // The employee is read with First, which throws if the row was deleted in the
            // meantime. The list is reloaded only when the editor reports a save.
            _dialogService.ShowDialog_SZV_6_4_Edit(_mainWindow, "add", db.Staff.AsNoTracking().First(x => x.ID == Table1_Selected.ID), null, saved => { if (saved) Table2_upd(); });
        }

        /// <summary>A double click on an employee opens his last form, or a new one when he has none.</summary>
        public void EditBtn_Click()
        {
            // Selecting the last row first makes EditBtn2_Click open the latest form.
            if (Table2.Any()) { Table2_Selected = Table2.Last(); EditBtn2_Click(); }
            else AddBtn_Click();
        }

        public void EditBtn2_Click()
        {
            if (Table1_Selected == null || Table2_Selected == null) return;
            using var db = new pu6Entities();
            // Passes an untracked copy of the form, so changes reach the database only through the
            // editor's own save.
            _dialogService.ShowDialog_SZV_6_4_Edit(_mainWindow, "edit", db.Staff.AsNoTracking().First(x => x.ID == Table1_Selected.ID), SelectedForm(db), saved => { if (saved) Table2_upd(); });
        }

        public async void DelBtn2_Click()
        {
            if (Table2_Selected == null) return;
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить форму СЗВ-6-4?", "YesNo")) return;
            using (var db = new pu6Entities())
            {
                long id = Table2_Selected.ID;
                // The form's service periods go first, through DeleteStaj, and the form after
                // them; one SaveChanges writes both.
                DeleteStaj(db, db.StajOsn.Where(x => x.FormsSZV_6_4_ID == id));
                db.FormsSZV_6_4.RemoveRange(db.FormsSZV_6_4.Where(x => x.ID == id));
                db.SaveChanges();
            }
            Table2_upd();
        }

        public void StajBtn_Click()
        {
            if (Table2_Selected == null) return;
            using var db = new pu6Entities();
            // No refresh callback is passed, because the form list shows nothing from the service
            // periods.
            _dialogService.ShowDialog_StajList(_mainWindow, SelectedForm(db), "SZV_6_4");
        }

        public void PrintBtn_Click()
        {
            if (Table2_Selected == null) return;
            try
            {
                using var db = new pu6Entities();
                // Loads the form together with its employee, type of information, payer category
                // and service periods in one untracked query for the report builder.
                var form = db.FormsSZV_6_4.AsNoTracking().Include(x => x.Staff).Include(x => x.TypeInfo).Include(x => x.PlatCategory)
                    .Include(x => x.StajOsn).First(x => x.ID == Table2_Selected.ID);
                var ins = db.Insurer.AsNoTracking().First(x => x.ID == Options.InsID);
                // The builder takes a list of forms and a year, so the single form is wrapped into
                // a list and its own year is passed.
                var pdf = new SZV_6_4_ReportBuilder(new DevExpressPdfRenderer()).Build(new List<FormsSZV_6_4> { form }, ins, form.Year);
                // The file name is built from the INN, year and quarter code. For example, a
                // missing INN with 2013 and code 3 gives SZV_6_4_unknown_2013_3.pdf.
                _dialogService.ShowDialog_PDFViewer(_mainWindow, null, ReportOpener.SaveOnly($"SZV_6_4_{ins.INN ?? "unknown"}_{form.Year}_{form.Quarter}.pdf", pdf));
            }
            catch (Exception ex)
            {
                // Failures in loading, building or saving the report are logged and shown to the
                // user, and the list stays as it was.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка печати формы СЗВ-6-4: " + ex.Message, "Ok");
            }
        }
    }
}
