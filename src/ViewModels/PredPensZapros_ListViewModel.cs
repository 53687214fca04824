/*
 * Shows the current insurer's pre-pension requests and, for the selected one, its employee rows,
 * and hands work to dialogs through shared static state. Selecting a request runs Staff_List_upd
 * through the SelectedZapros setter, so every reload of the upper list also reloads the lower one.
 * Before each dialog the code sets FormsOptions.Action and Transport.ID. Transport.ID holds a
 * request ID for editing a request, adding an employee or exporting, and an employee row ID for
 * editing an employee. Each dialog gets a callback that reloads the list and reselects a row;
 * deletions run here in short-lived contexts.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using ReactiveUI;
using PU.Classes;
using PU.Models;
using PU.Services;

namespace PU.ViewModels
{
    /// <summary>
    /// List of pre-pension requests (ЗППВ) of the insurer in Options.InsID (upper grid) and the
    /// employees of the selected request (lower grid). It follows DSW3_ListViewModel: the edit
    /// dialogs get their mode through FormsOptions.Action and their record through Transport.ID.
    /// </summary>
    public class PredPensZapros_ListViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        /// <summary>
        /// One row of the request grid.
        /// </summary>
        public class ZaprosRow
        {
            public long ID { get; set; }
            public DateTime Date { get; set; }
            public string Number { get; set; }
            public string Organ { get; set; }
            public string FIO { get; set; }
            public int CountStaff { get; set; }
        }

        /// <summary>
        /// One row of the staff grid; ID is the FormsPredPens_Zapros_Staff row's ID.
        /// </summary>
        public class ZaprosStaffRow
        {
            public long ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string DateBirth { get; set; }
        }

        public ObservableCollection<ZaprosRow> Zapros_List { get; } = new ObservableCollection<ZaprosRow>();
        public ObservableCollection<ZaprosStaffRow> Staff_List { get; } = new ObservableCollection<ZaprosStaffRow>();

        private ZaprosRow _SelectedZapros;
        /// <summary>
        /// Setting the selection, even to null, reloads Staff_List at once; Zapros_List_upd depends
        /// on this to refresh the lower grid.
        /// </summary>
        public ZaprosRow SelectedZapros { get => _SelectedZapros; set { _SelectedZapros = value; OnPropertyChanged(nameof(SelectedZapros)); Staff_List_upd(); } }
        private ZaprosStaffRow _SelectedStaff;
        public ZaprosStaffRow SelectedStaff { get => _SelectedStaff; set { _SelectedStaff = value; OnPropertyChanged(nameof(SelectedStaff)); } }
        private string _InsurerText;
        public string InsurerText { get => _InsurerText; set { _InsurerText = value; OnPropertyChanged(nameof(InsurerText)); } }

        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> Add_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }

        public PredPensZapros_ListViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);
                Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
                Add_Btn_A = ReactiveCommand.Create(Add_Btn_A_Click);
                Edit_Btn_A = ReactiveCommand.Create(Edit_Btn_A_Click);
                Del_Btn_A = ReactiveCommand.Create(Del_Btn_A_Click);
                CreateXML = ReactiveCommand.Create(CreateXML_Click);
                SplitInsur = ReactiveCommand.Create(SplitInsur_Click);
                // Commands are created before loading, so they exist even if the load fails and is
                // only logged.
                HeaderChange();
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public void HeaderChange()
        {
            InsurerText = Models.Methods.HeaderChange();
            // ID 0 matches no row, so the first request is selected.
            Zapros_List_upd(0);
        }

        private void SplitInsur_Click()
        {
            // HeaderChange is passed as the callback, so choosing another insurer reloads the
            // header and the list for the new Options.InsID.
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, HeaderChange);
        }

        /// <summary>
        /// Reloads the requests, newest first, and selects the one with selectId (else the first).
        /// </summary>
        public void Zapros_List_upd(long selectId)
        {
            Zapros_List.Clear();
            using (pu6Entities db = new pu6Entities())
            {
                // Organ is the numeric TypeORG code as text, so 3 shows as "3"; CountStaff counts
                // the request's employee rows in the same query.
                var items = db.FormsPredPens_Zapros.Where(x => x.InsurerID == Options.InsID).OrderByDescending(x => x.Date).ThenByDescending(x => x.ID)
                    .Select(x => new ZaprosRow { ID = x.ID, Date = x.Date, Number = x.Number, Organ = x.TypeORG.ToString(), FIO = x.LastName + " " + x.FirstName + " " + x.MiddleName, CountStaff = x.FormsPredPens_Zapros_Staff.Count() })
                    .ToList();
                foreach (var item in items) { Zapros_List.Add(item); }
            }
            // With selectId 7 and rows 9, 7, 4, row 7 is selected. With selectId 0 or an ID no
            // longer present, the first (newest) row is selected, or null on an empty list.
            SelectedZapros = Zapros_List.FirstOrDefault(x => x.ID == selectId) ?? Zapros_List.FirstOrDefault();
        }

        public void Staff_List_upd()
        {
            Staff_List.Clear();
            if (SelectedZapros == null) { return; }
            using (pu6Entities db = new pu6Entities())
            {
                // The ID is copied to a local so the query compares against a plain value.
                long id = SelectedZapros.ID;
                // Rows and their Staff are fetched first; sorting by surname, then name, is done
                // in memory below.
                var items = db.FormsPredPens_Zapros_Staff.Where(x => x.FormsPredPens_ZaprosID == id).Select(x => new { x.ID, x.Staff }).ToList();
                foreach (var item in items.OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName))
                {
                    // An unknown birth date shows as an empty cell.
                    Staff_List.Add(new ZaprosStaffRow
                    {
                        ID = item.ID,
                        FIO = item.Staff.LastName + " " + item.Staff.FirstName + " " + item.Staff.MiddleName,
                        SNILS = Utils.ParseSNILS(item.Staff.InsuranceNumber, item.Staff.ControlNumber),
                        DateBirth = item.Staff.DateBirth.HasValue ? item.Staff.DateBirth.Value.ToString("dd.MM.yyyy") : ""
                    });
                }
            }
            SelectedStaff = Staff_List.FirstOrDefault();
        }

        public void Add_Btn_Click()
        {
            // Options.InsID 0 means no insurer is chosen, so nothing is added.
            if (Options.InsID == 0) { return; }
            FormsOptions.Action = "add";
            // The new request has the largest ID, as in DSW3_ListViewModel.SelectRow.
            _dialogService.ShowDialog_PredPensZapros_Edit(_mainWindow, () => { Zapros_List_upd(0); SelectedZapros = Zapros_List.OrderByDescending(x => x.ID).FirstOrDefault(); });
        }

        public void Edit_Btn_Click()
        {
            if (SelectedZapros == null) { return; }
            long id = SelectedZapros.ID;
            FormsOptions.Action = "edit";
            Transport.ID = id;
            // The ID is captured before the dialog, so the callback reselects the edited request
            // even if the selection changes meanwhile.
            _dialogService.ShowDialog_PredPensZapros_Edit(_mainWindow, () => { Zapros_List_upd(id); });
        }

        /// <summary>
        /// Deletes the selected request with its employee rows after confirmation.
        /// </summary>
        public async void Del_Btn_Click()
        {
            if (SelectedZapros == null) { return; }
            if (await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "question"))
            {
                // SelectedZapros is read after the await; the reload with 0 then selects the first
                // remaining request.
                DeleteZapros(SelectedZapros.ID);
                Zapros_List_upd(0);
            }
        }

        public void DeleteZapros(long id)
        {
            using (pu6Entities db = new pu6Entities())
            {
                // Employee rows are queued for removal before their request, and both go in one
                // SaveChanges; an ID that matches nothing removes nothing.
                db.FormsPredPens_Zapros_Staff.RemoveRange(db.FormsPredPens_Zapros_Staff.Where(x => x.FormsPredPens_ZaprosID == id));
                db.FormsPredPens_Zapros.RemoveRange(db.FormsPredPens_Zapros.Where(x => x.ID == id));
                db.SaveChanges();
            }
        }

        public void Add_Btn_A_Click()
        {
            if (SelectedZapros == null) { return; }
            long id = SelectedZapros.ID;
            // In add mode Transport.ID carries the request's ID, the parent of the new employee
            // row.
            FormsOptions.Action = "add";
            Transport.ID = id;
            _dialogService.ShowDialog_PredPensZapros_EditStaff(_mainWindow, () => { Zapros_List_upd(id); });
        }

        public void Edit_Btn_A_Click()
        {
            if (SelectedZapros == null || SelectedStaff == null) { return; }
            long id = SelectedZapros.ID;
            FormsOptions.Action = "edit";
            // In edit mode Transport.ID carries the employee row's own ID, not the request's.
            Transport.ID = SelectedStaff.ID;
            // Reloading with the request's ID keeps it selected and, through the setter, refreshes
            // both its CountStaff and the lower grid.
            _dialogService.ShowDialog_PredPensZapros_EditStaff(_mainWindow, () => { Zapros_List_upd(id); });
        }

        public async void Del_Btn_A_Click()
        {
            if (SelectedZapros == null || SelectedStaff == null) { return; }
            if (await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "question"))
            {
                long id = SelectedZapros.ID;
                using (pu6Entities db = new pu6Entities())
                {
                    long staffRowId = SelectedStaff.ID;
                    // Only the one employee row is removed; the request itself stays.
                    db.FormsPredPens_Zapros_Staff.RemoveRange(db.FormsPredPens_Zapros_Staff.Where(x => x.ID == staffRowId));
                    db.SaveChanges();
                }
                // Reselects the same request so CountStaff and the employee list show the removal;
                // the employee selection falls back to the first row.
                Zapros_List_upd(id);
            }
        }

        /// <summary>
        /// The XML window exports the request that Transport.ID points to.
        /// </summary>
        private void CreateXML_Click()
        {
            if (SelectedZapros == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Нет данных для выгрузки", "Ok", null);
                return;
            }
            Transport.ID = SelectedZapros.ID;
            // No callback is passed, so the lists are not reloaded after the export window closes.
            _dialogService.ShowDialog_PredPensZapros_CreateXML(_mainWindow, null);
        }
    }
}
