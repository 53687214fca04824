/*
 * Edits a single labour event by working on copies of its fields, which are written back to the
 * event object only on saving. The constructor fills the three dictionary lists from its own
 * context, then picks the event: in edit mode the object at RowIndex of the record's event list,
 * otherwise a new event. SaveBtn_Click validates the input and sets the keys and flags on that
 * object. For a new event it also appends it to the record in SZV_TD_Stat.formsSZV, whose window
 * then saves it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    /// <summary>
    /// One labour event of the record in SZV_TD_Stat.formsSZV. FormsOptions.Action "add" appends a
    /// new event to the record on saving; "edit" changes the event at FormsOptions.RowIndex of the
    /// record's events in place. The record itself is saved by its own window.
    /// </summary>
    public class SZV_TD_EditStaff_EventViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only to read the dictionaries; events are never saved through this context.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private IDialogService _dialogService;
        private Window _mainWindow;
        Logging log = new Logging();

        public FormsSZV_TD_2020_Staff_Events Event { get; set; }
        public string action { get; set; }
        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        public ObservableCollection<FormsSZV_TD_2020_TypesOfEvents> TypesOfEvents { get; } = new ObservableCollection<FormsSZV_TD_2020_TypesOfEvents>();
        public ObservableCollection<DictionaryReasonFired> ReasonFired { get; } = new ObservableCollection<DictionaryReasonFired>();
        public ObservableCollection<DictionaryGPH> GPH { get; } = new ObservableCollection<DictionaryGPH>();

        public SZV_TD_EditStaff_EventViewModel(Window mainWindow, List<FormsSZV_TD_2020_Staff_Events> list)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            try
            {
                foreach (var t in db.FormsSZV_TD_2020_TypesOfEvents.ToList()) TypesOfEvents.Add(t);
                foreach (var r in db.DictionaryReasonFired.ToList()) ReasonFired.Add(r);
                foreach (var g in db.DictionaryGPH.ToList()) GPH.Add(g);

                // This falls back to "add" below when there is no event at a valid RowIndex, so an
                // edit with a bad index opens an empty new event.
                action = FormsOptions.Action;
                // STD-R opens this window with no list; the record's own events are used then.
                if ((list == null || list.Count == 0) && SZV_TD_Stat.formsSZV != null)
                    list = SZV_TD_Stat.formsSZV.FormsSZV_TD_2020_Staff_Events.ToList();
                // The list holds the record's own event objects. In edit mode Event is therefore
                // the same instance the record keeps, and saving changes it in place.
                if (action == "edit" && list != null && FormsOptions.RowIndex >= 0 && FormsOptions.RowIndex < list.Count)
                    Event = list[FormsOptions.RowIndex];
                else
                {
                    action = "add";
                    // A new event gets a fresh UUID, today's date with no time, and "0" for
                    // Sovmestitel.
                    Event = new FormsSZV_TD_2020_Staff_Events { UUID = Guid.NewGuid(), DateOfEvent = DateTime.Now.Date, Sovmestitel = "0" };
                }
                // An ID with no matching dictionary row leaves the selection null, which
                // SaveBtn_Click rejects for the event type.
                SelectedType = TypesOfEvents.FirstOrDefault(x => x.ID == Event.TypesOfEvents_ID);
                SelectedReason = ReasonFired.FirstOrDefault(x => x.ID == Event.PrichinaID);
                SelectedGPH = GPH.FirstOrDefault(x => x.ID == Event.GPHID);
                DateOfEvent = Event.DateOfEvent;
                // Sovmestitel is stored as the text "1" or "0"; any value other than "1" shows as
                // unchecked.
                Sovmestitel = Event.Sovmestitel == "1";
                // A null Annuled shows as not annulled.
                Annuled = Event.Annuled == true;
                AnnuleDate = Event.AnnuleDate;
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            closeBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
        }

        /// <summary>Opens the event for viewing only (STD-R).</summary>
        public void ReadOnlyStart()
        {
            // Makes SaveBtn_Click return at once, so nothing is written back to the event.
            IsReadOnly = true;
        }

        /// <summary>
        /// Fields are copied back only here, so closing without saving leaves the event object as
        /// it was.
        /// </summary>
        public void SaveBtn_Click()
        {
            // In read-only mode the button shows no message and the window stays open.
            if (IsReadOnly) return;
            // Checks run in order: type, then date, then a cancel date when the event is annulled.
            // The first failure shows its message and the window stays open.
            if (SelectedType == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать вид мероприятия!", "Ok");
                return;
            }
            if (DateOfEvent == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо указать дату мероприятия!", "Ok");
                return;
            }
            if (Annuled && AnnuleDate == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо указать дату отмены мероприятия!", "Ok");
                return;
            }
            // Only the keys are set: the dictionary rows belong to this window's own context, and
            // the record is saved through the context of the record's window.
            Event.TypesOfEvents_ID = SelectedType.ID;
            // Only the date part is kept.
            Event.DateOfEvent = DateOfEvent.Value.Date;
            Event.Sovmestitel = Sovmestitel ? "1" : "0";
            Event.PrichinaID = SelectedReason?.ID;
            Event.GPHID = SelectedGPH?.ID;

            // Annuled is stored as true or null, never false, and the cancel date is cleared when
            // the event is not annulled.
            Event.Annuled = Annuled ? true : null;
            Event.AnnuleDate = Annuled ? AnnuleDate?.Date : null;
            // Only a new event is appended; an edited one already sits in the record's collection.
            if (action == "add" && SZV_TD_Stat.formsSZV != null)
                SZV_TD_Stat.formsSZV.FormsSZV_TD_2020_Staff_Events.Add(Event);
            // Tells the caller that the event was saved.
            FormsOptions.isSaveBtn = true;
            CloseAction?.Invoke();
        }

        private FormsSZV_TD_2020_TypesOfEvents _SelectedType;
        public FormsSZV_TD_2020_TypesOfEvents SelectedType { get => _SelectedType; set { _SelectedType = value; OnPropertyChanged(); } }

        private DictionaryReasonFired _SelectedReason;
        public DictionaryReasonFired SelectedReason { get => _SelectedReason; set { _SelectedReason = value; OnPropertyChanged(); } }

        private DictionaryGPH _SelectedGPH;
        public DictionaryGPH SelectedGPH { get => _SelectedGPH; set { _SelectedGPH = value; OnPropertyChanged(); } }

        private DateTime? _DateOfEvent;
        public DateTime? DateOfEvent { get => _DateOfEvent; set { _DateOfEvent = value; OnPropertyChanged(); } }

        private bool _Sovmestitel;
        public bool Sovmestitel { get => _Sovmestitel; set { _Sovmestitel = value; OnPropertyChanged(); } }

        private bool _Annuled;
        public bool Annuled { get => _Annuled; set { _Annuled = value; OnPropertyChanged(); } }

        private DateTime? _AnnuleDate;
        public DateTime? AnnuleDate { get => _AnnuleDate; set { _AnnuleDate = value; OnPropertyChanged(); } }

        private bool _IsReadOnly;
        public bool IsReadOnly { get => _IsReadOnly; set { _IsReadOnly = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsEditable)); } }
        public bool IsEditable => !IsReadOnly;
    }
}
