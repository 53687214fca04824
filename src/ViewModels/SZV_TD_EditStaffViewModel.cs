/*
 * Edits one employee's SZV-TD record and its labour events through a per-window Entity Framework
 * context. The constructor runs Load, which either loads the record with its employee and events
 * or links a new record to its pack, then publishes the record in SZV_TD_Stat.formsSZV and fills
 * the Events rows. The event buttons pass their task to the event window through
 * FormsOptions.Action and RowIndex, and refresh the rows when it closes. Nothing reaches the
 * database until SaveBtn_Click copies the statement fields back and saves everything in one
 * SaveChanges call, including added and deleted events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    /// <summary>
    /// One employee's SZV-TD record (EFS-1 subsection 1.1, or an old-format SZV-TD form when
    /// FormsOptions.TypeTD is "Old"): the employee, the two statements and the labour events.
    /// FormsOptions.Action says "add" (efsID is the pack) or "edit" (efsID is the record). The
    /// record is shared with the event window through SZV_TD_Stat.formsSZV.
    /// </summary>
    public class SZV_TD_EditStaffViewModel : ViewModelBase
    {
        /// <summary>
        /// One context serves the whole window. In edit mode it tracks the loaded record, so later
        /// changes to the record and its event collection are written by the single SaveChanges in
        /// SaveBtn_Click. Closing without saving discards those changes along with the context.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private IDialogService _dialogService;
        private Window _mainWindow;
        Logging log = new Logging();

        public FormsSZV_TD_2020_Staff Staff_TD { get; set; }
        /// <summary>
        /// Copied from FormsOptions.Action in Load and kept here because the event buttons
        /// overwrite FormsOptions.Action with "add" or "edit" for the event window. SaveBtn_Click
        /// still needs to know whether the record itself is new.
        /// </summary>
        public string action { get; set; }
        public Action CloseAction { get; set; }

        public ReactiveCommand<Unit, Unit> StaffBtn { get; }
        public ReactiveCommand<Unit, Unit> AddEvent { get; }
        public ReactiveCommand<Unit, Unit> EditEvent { get; }
        public ReactiveCommand<Unit, Unit> DelEvent { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        public SZV_TD_EditStaffViewModel(Window mainWindow, FormsSZV_TD_2020_Staff element)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            // In edit mode Load replaces this object with the one read from the database. In add
            // mode the passed or new object is the record that gets saved.
            Staff_TD = element ?? new FormsSZV_TD_2020_Staff();
            // A failing Load is only logged, for example when First finds no record for efsID. The
            // commands below are still created, so the window opens with whatever state had been
            // set by then.
            try
            {
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
            StaffBtn = ReactiveCommand.Create(StaffBtn_Click);
            AddEvent = ReactiveCommand.Create(AddEvent_Click);
            EditEvent = ReactiveCommand.Create(EditEvent_Click);
            DelEvent = ReactiveCommand.Create(DelEvent_Click);
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            closeBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
        }

        private void Load()
        {
            action = FormsOptions.Action;
            if (action == "edit")
            {
                // Loads the employee and the events with their types in one query. First throws
                // when no record has ID efsID, and the constructor logs that.
                Staff_TD = db.FormsSZV_TD_2020_Staff
                    .Include(x => x.Staff)
                    .Include(x => x.FormsSZV_TD_2020_Staff_Events).ThenInclude(x => x.FormsSZV_TD_2020_TypesOfEvents)
                    .First(x => x.ID == FormsOptions.efsID);
                ZayavOProdoljDate = Staff_TD.ZayavOProdoljDate;
                // A null state shows as 0, and SaveBtn_Click turns 0 back into null, so an unset
                // state survives a load and save unchanged.
                ZayavOProdoljState = Staff_TD.ZayavOProdoljState ?? 0;
                ZayavOPredostDate = Staff_TD.ZayavOPredostDate;
                ZayavOPredostState = Staff_TD.ZayavOPredostState ?? 0;
                ShowStaff(Staff_TD.Staff);
            }
            else
            {
                // A new record belongs to the pack in efsID: an old-format SZV-TD form or an EFS-1 pack.
                if (FormsOptions.TypeTD == "Old")
                    Staff_TD.FormsSZV_TD_2020_ID = FormsOptions.efsID;
                else
                    Staff_TD.FormsEFS_2023_ID = FormsOptions.efsID;
            }
            // Published for the event window, which reads the record from here and appends new
            // events to its collection.
            SZV_TD_Stat.formsSZV = Staff_TD;
            UpdateEvents();
        }

        private void ShowStaff(Staff staff)
        {
            if (staff == null) return;
            // The parts are joined with single spaces, so a missing middle name leaves a trailing
            // space.
            FIO = staff.LastName + " " + staff.FirstName + " " + staff.MiddleName;
            SNILS = Utils.ParseSNILS(staff.InsuranceNumber, staff.ControlNumber);
        }

        /// <summary>Rows follow the record's own event order, so a row index is an index into it.</summary>
        public void UpdateEvents()
        {
            Events.Clear();
            foreach (var ev in Staff_TD.FormsSZV_TD_2020_Staff_Events.ToList())
            {
                // Runs one dictionary query per event. An unknown TypesOfEvents_ID leaves Type
                // null instead of failing.
                var type = db.FormsSZV_TD_2020_TypesOfEvents.FirstOrDefault(x => x.ID == ev.TypesOfEvents_ID);

                // Annuled shows "Отменено " followed by the cancel date. An annulled event with no
                // date shows the word alone, and a null or false flag shows an empty string.
                Events.Add(new EventRow
                {
                    Date = ev.DateOfEvent.ToShortDateString(),
                    Type = type?.Name,
                    Dolgn = ev.Dolgn,
                    Department = ev.Department,
                    Annuled = ev.Annuled == true ? "Отменено " + ev.AnnuleDate?.ToShortDateString() : ""
                });
            }
        }

        public void StaffBtn_Click()
        {
            // Reset first so the callback can recognise a dialog closed without a choice: StaffID
            // then stays 0 and the record keeps its current employee.
            FormsOptions.StaffID = 0;
            _dialogService.ShowDialog_StaffFrm(_mainWindow, () =>
            {
                if (FormsOptions.StaffID == 0) return;
                var staff = db.Staff.FirstOrDefault(x => x.ID == FormsOptions.StaffID);
                if (staff == null) return;
                // Both the key and the navigation are set. The employee entity is read through
                // this window's own context, the same one that later saves the record.
                Staff_TD.StaffID = staff.ID;
                Staff_TD.Staff = staff;
                ShowStaff(staff);
            });
        }

        public void AddEvent_Click()
        {
            // Tells the event window to create a new event, which it appends to the record in
            // SZV_TD_Stat.formsSZV. UpdateEvents then refreshes the rows.
            FormsOptions.Action = "add";
            SZV_TD_Stat.formsSZV = Staff_TD;
            _dialogService.ShowDialog_SZV_TD_EditStaff_Event(_mainWindow, UpdateEvents, Staff_TD.FormsSZV_TD_2020_Staff_Events.ToList());
        }

        public void EditEvent_Click()
        {
            // With no selection (-1), or an index past the rows, nothing happens.
            if (SelectedEventIndex < 0 || SelectedEventIndex >= Events.Count) return;
            FormsOptions.Action = "edit";
            FormsOptions.RowIndex = SelectedEventIndex;
            SZV_TD_Stat.formsSZV = Staff_TD;
            // The window is built here rather than through the dialog service so that read-only
            // mode can be switched on in its view model before it is shown.
            var window = new Views.FormsSZV_TD.SZV_TD_EditStaff_Event(Staff_TD.FormsSZV_TD_2020_Staff_Events.ToList());
            if (IsReadOnlyForm && window.DataContext is SZV_TD_EditStaff_EventViewModel vm) vm.ReadOnlyStart();
            // The rows are rebuilt however the window closes, because edits are made in place on
            // the event object the record holds.
            window.Closed += (_, _) => UpdateEvents();
            window.ShowDialog(_mainWindow);
        }

        /// <summary>
        /// Declared async void because it serves as a command action. The confirmation is awaited
        /// before anything is removed.
        /// </summary>
        public async void DelEvent_Click()
        {
            if (SelectedEventIndex < 0 || SelectedEventIndex >= Events.Count) return;
            var result = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Удаление записи", "Удалить выбранное мероприятие?", "YesNo");
            // Only a result whose text is "True" goes on; any other answer leaves the events
            // untouched.
            if (result.ToString() != "True") return;
            // The index maps to the same ToList order that UpdateEvents used to build the rows.
            var ev = Staff_TD.FormsSZV_TD_2020_Staff_Events.ToList()[SelectedEventIndex];
            Staff_TD.FormsSZV_TD_2020_Staff_Events.Remove(ev);
            // An event with ID 0 has never been saved, so removing it from the collection is
            // enough. A saved event is also marked for deletion in the context, which takes effect
            // at the next SaveChanges.
            if (ev.ID != 0) db.FormsSZV_TD_2020_Staff_Events.Remove(ev);
            UpdateEvents();
        }

        public void SaveBtn_Click()
        {
            try
            {
                // The record cannot be saved without an employee; the window stays open.
                if (Staff_TD.StaffID == 0)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать сотрудника!", "Ok");
                    return;
                }
                // Only the date part is stored, and a state of 0 or below is stored as null.
                Staff_TD.ZayavOProdoljDate = ZayavOProdoljDate?.Date;
                Staff_TD.ZayavOProdoljState = ZayavOProdoljState > 0 ? (byte?)ZayavOProdoljState : null;
                Staff_TD.ZayavOPredostDate = ZayavOPredostDate?.Date;
                Staff_TD.ZayavOPredostState = ZayavOPredostState > 0 ? (byte?)ZayavOPredostState : null;
                // A new record is added to the context together with its events. An edited one is
                // already tracked, so SaveChanges picks up its changes directly.
                if (action != "edit")
                    db.FormsSZV_TD_2020_Staff.Add(Staff_TD);
                db.SaveChanges();
                // Tells the opener that a save happened.
                FormsOptions.isSaveBtn = true;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                // A failed save is logged and shown to the user, and the window stays open with
                // the input kept.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При сохранении записи произошла ошибка: " + ex.Message, "Ok");
            }
        }

        /// <summary>
        /// A display-only row. Its strings are rebuilt from the events by UpdateEvents and are
        /// never written back.
        /// </summary>
        public class EventRow
        {
            public string Date { get; set; }
            public string Type { get; set; }
            public string Dolgn { get; set; }
            public string Department { get; set; }
            public string Annuled { get; set; }
        }

        public ObservableCollection<EventRow> Events { get; } = new ObservableCollection<EventRow>();

        /// <summary>
        /// -1 means no event is selected; the event buttons check the bounds before using the
        /// value.
        /// </summary>
        private int _SelectedEventIndex = -1;
        public int SelectedEventIndex { get => _SelectedEventIndex; set { _SelectedEventIndex = value; OnPropertyChanged(); } }

        private string _FIO;
        public string FIO { get => _FIO; set { _FIO = value; OnPropertyChanged(); } }

        private string _SNILS;
        public string SNILS { get => _SNILS; set { _SNILS = value; OnPropertyChanged(); } }

        private DateTime? _ZayavOProdoljDate;
        public DateTime? ZayavOProdoljDate { get => _ZayavOProdoljDate; set { _ZayavOProdoljDate = value; OnPropertyChanged(); } }

        private int _ZayavOProdoljState;
        /// <summary>0 none, 1 submitted, 2 withdrawn (СтатусЗаявления).</summary>
        public int ZayavOProdoljState { get => _ZayavOProdoljState; set { _ZayavOProdoljState = value; OnPropertyChanged(); } }

        private DateTime? _ZayavOPredostDate;
        public DateTime? ZayavOPredostDate { get => _ZayavOPredostDate; set { _ZayavOPredostDate = value; OnPropertyChanged(); } }

        private int _ZayavOPredostState;
        public int ZayavOPredostState { get => _ZayavOPredostState; set { _ZayavOPredostState = value; OnPropertyChanged(); } }

        private bool _IsReadOnlyForm;
        /// <summary>Set by STD-R, which opens the record for viewing only.</summary>
        public bool IsReadOnlyForm
        {
            get => _IsReadOnlyForm;
            // Also raises IsEditable, because that property is computed from this one.
            set { _IsReadOnlyForm = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsEditable)); }
        }
        public bool IsEditable => !IsReadOnlyForm;
    }
}
