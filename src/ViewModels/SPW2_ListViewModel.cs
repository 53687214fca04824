/*
 * Lists the SPW-2 forms of the employee selected in the staff list that comes from
 * StaffFormsListViewModel. The view model opens the dialogs that add, edit and delete these forms
 * and their service periods. Every dialog gets Table2_upd as its callback, so the form list is
 * reloaded after a change. The constructor does not load the staff list. OnShown loads it, and it
 * is also the callback of the staff window.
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
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// SPW-2 list: the staff of the current insurer (Table1) and the SPW-2 forms of the selected
    /// employee (Table2). Forms are edited in SPW2_Edit; the XML file of the current or the selected
    /// employees is written by CreateXmlPack_SPW2_2014.
    /// </summary>
    public class SPW2_ListViewModel : StaffFormsListViewModel
    {
        /// <summary>IDs of the employees selected in Table1, for the XML file.</summary>
        public List<long> staffList_temp { get; set; }

        public ReactiveCommand<Unit, Unit> AddBtn { get; }
        public ReactiveCommand<Unit, Unit> EditBtn2 { get; }
        public ReactiveCommand<Unit, Unit> DelBtn2 { get; }
        public ReactiveCommand<Unit, Unit> StajBtn { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> StaffFrmBtn { get; }

        public SPW2_ListViewModel(Window mainWindow) : base(mainWindow)
        {
            AddBtn = ReactiveCommand.Create(AddBtn_Click);
            EditBtn2 = ReactiveCommand.Create(EditBtn2_Click);
            DelBtn2 = ReactiveCommand.Create(DelBtn2_Click);
            StajBtn = ReactiveCommand.Create(StajBtn_Click);
            // Passes 0 when no employee is selected, together with staffList_temp as it stands,
            // which may be null.
            CreateXML = ReactiveCommand.Create(() => _dialogService.ShowDialog_CreateXmlPack_SPW2(_mainWindow, null, Table1_Selected?.ID ?? 0, staffList_temp));
            // When the staff window closes, OnShown rebuilds the header and the staff list so that
            // changes made there appear here.
            StaffFrmBtn = ReactiveCommand.Create(() => _dialogService.ShowDialog_StaffFrm(_mainWindow, OnShown));
        }

        public void OnShown()
        {
            try
            {
                // Errors are only logged, so the header and the list keep their previous contents.
                InsurerText = Models.Methods.HeaderChange();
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
            // Rows are read untracked and ordered by year, then by the numeric quarter code.
            // KorrPeriod reads, for example, "6 / 2013", and stays empty when there is no
            // corrected year.
            using (var db = new pu6Entities())
                foreach (var f in db.FormsSPW2.AsNoTracking().Include(x => x.TypeInfo).Include(x => x.PlatCategory)
                    .Where(x => x.StaffID == Table1_Selected.ID).OrderBy(x => x.Year).ThenBy(x => x.Quarter).ToList())
                    Table2.Add(new Table2Class
                    {
                        ID = f.ID,
                        Year = f.Year,
                        Quarter = f.Quarter,
                        TypeInfo = f.TypeInfo?.Name ?? "",
                        KorrPeriod = f.YearKorr.HasValue ? f.QuarterKorr + " / " + f.YearKorr : "",
                        PlatCategory = f.PlatCategory?.Code ?? "",
                        DateFilling = f.DateFilling.ToShortDateString(),
                    });
            // If the previously selected form no longer exists, the last row (the latest period)
            // is selected. An empty list leaves the selection null.
            Table2_Selected = Table2.FirstOrDefault(x => x.ID == sel) ?? Table2.LastOrDefault();
        }

        public void AddBtn_Click()
        {
            if (Table1_Selected == null) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбран сотрудник", "Ok"); return; }
            using var db = new pu6Entities();
            // A null form means add mode. The employee is loaded from the database through
            // SelectedStaff, and Table2_upd reloads the list afterwards.
            _dialogService.ShowDialog_SPW2_Edit(_mainWindow, Table2_upd, "add", SelectedStaff(db), null);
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
            // The form is read again from the database, untracked, so the editor gets the stored
            // values rather than the grid row.
            var form = db.FormsSPW2.AsNoTracking().FirstOrDefault(x => x.ID == Table2_Selected.ID);
            _dialogService.ShowDialog_SPW2_Edit(_mainWindow, Table2_upd, "edit", SelectedStaff(db), form);
        }

        public async void DelBtn2_Click()
        {
            if (Table2_Selected == null) return;
            // Nothing is deleted unless the user answers Yes.
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить форму СПВ-2?", "YesNo")) return;
            using (var db = new pu6Entities())
            {
                long id = Table2_Selected.ID;
                // The form's service periods are removed through DeleteStaj before the form
                // itself, and both deletions are written by one SaveChanges.
                DeleteStaj(db, db.StajOsn.Where(x => x.FormsSPW2_ID == id));
                db.FormsSPW2.RemoveRange(db.FormsSPW2.Where(x => x.ID == id));
                db.SaveChanges();
            }
            Table2_upd();
        }

        public void StajBtn_Click()
        {
            if (Table2_Selected == null) return;
            using var db = new pu6Entities();
            var form = db.FormsSPW2.AsNoTracking().FirstOrDefault(x => x.ID == Table2_Selected.ID);
            // The "SPW2" tag tells the service-period window which kind of form it belongs to.
            // Table2_upd refreshes the list afterwards.
            _dialogService.ShowDialog_StajList(_mainWindow, Table2_upd, form, "SPW2");
        }
    }
}
