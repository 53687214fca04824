/*
 * Edits one OSS form of an EFS-1 pack in a dialog. The constructor loads the dictionaries, loads
 * either the stored form with its VED, ISV and RPO children or a new form with defaults, and then
 * wires the commands. Every edit goes into the object graph tracked by the one context created
 * with the view model, and nothing reaches the database until SaveBtn_Click calls SaveChanges. The
 * VED and ISV editors are opened through the dialog service with a callback that copies their rows
 * out of FormsOSS_Stat and refreshes the grids. The grids bind to VedList and IsvList, which are
 * rebuilt copies of the navigation collections, so every change to those collections must be
 * followed by UpdateLists.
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
    /// EFS-1 sections 4 and 5 (OSS): the header of FormsOSS_2023 with its totals, the taxable
    /// base by kind of activity (VED, Table1), the separate units (ISV, Table2) and the medical
    /// examination results (RPO). FormsOptions.Action "add" makes a new OSS in the pack
    /// FormsOptions.efsID; "edit" loads the OSS with ID Transport.ID. The VED and ISV windows hand
    /// their saved rows back through FormsOSS_Stat.
    /// </summary>
    public class EFS_OSS_EditViewModel : ViewModelBase
    {
        /// <summary>
        /// One context serves the whole life of the dialog, so property edits to rows loaded
        /// through it are picked up by the single SaveChanges call in SaveBtn_Click.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private IDialogService _dialogService;
        private Window _mainWindow;
        Logging log = new Logging();

        /// <summary>
        /// Set by Load. For a new form it stays a detached object until SaveBtn_Click adds it to
        /// the context.
        /// </summary>
        public FormsOSS_2023 OSS { get; set; }
        /// <summary>
        /// This is the first RPO child of OSS, or a blank one that is attached at save time only if
        /// some of its counts were filled.
        /// </summary>
        public FormsOSS_2023_RPO RPO { get; set; }
        /// <summary>
        /// Copy of FormsOptions.Action taken at load time, because the child dialog handlers
        /// overwrite FormsOptions.Action with their own add or edit value before SaveBtn_Click
        /// reads this.
        /// </summary>
        public string action { get; set; }
        public Action CloseAction { get; set; }

        public ObservableCollection<DictionaryKvartal> Kvartals { get; } = new ObservableCollection<DictionaryKvartal>();
        public ObservableCollection<DictionaryOBType> OBTypes { get; } = new ObservableCollection<DictionaryOBType>();
        /// <summary>
        /// Bound copies of the VED and ISV navigation collections of OSS, refilled by UpdateLists
        /// rather than observing those collections directly.
        /// </summary>
        public ObservableCollection<FormsOSS_2023_VED> VedList { get; } = new ObservableCollection<FormsOSS_2023_VED>();
        public ObservableCollection<FormsOSS_2023_ISV> IsvList { get; } = new ObservableCollection<FormsOSS_2023_ISV>();

        public ReactiveCommand<Unit, Unit> addOved { get; }
        public ReactiveCommand<Unit, Unit> editOved { get; }
        public ReactiveCommand<Unit, Unit> delOved { get; }
        public ReactiveCommand<Unit, Unit> addIsv { get; }
        public ReactiveCommand<Unit, Unit> editIsv { get; }
        public ReactiveCommand<Unit, Unit> delIsv { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        public EFS_OSS_EditViewModel(Views.FormsEFS.Oss.EFS_OSS_Edit mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            // The window does not set a close action, so the view model closes it itself.
            if (mainWindow != null) CloseAction = mainWindow.Close;
            // A failing Load is logged, and the commands below are still created.
            try

            {
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
            addOved = ReactiveCommand.Create(addOved_Click);
            editOved = ReactiveCommand.Create(editOved_Click);
            // A deleted row is taken out of OSS. A row with a nonzero ID came from the database
            // and is also marked for deletion in the context; a row with ID 0 was added in this
            // dialog and only has to leave the collection. Nothing is deleted until SaveChanges
            // runs.
            delOved = ReactiveCommand.Create(() => { if (SelectedVed != null) { OSS.FormsOSS_2023_VED.Remove(SelectedVed); if (SelectedVed.ID != 0) db.FormsOSS_2023_VED.Remove(SelectedVed); UpdateLists(); } });
            addIsv = ReactiveCommand.Create(addIsv_Click);
            editIsv = ReactiveCommand.Create(editIsv_Click);
            // Same two-step removal as delOved, applied to the selected separate unit.
            delIsv = ReactiveCommand.Create(() => { if (SelectedIsv != null) { OSS.FormsOSS_2023_ISV.Remove(SelectedIsv); if (SelectedIsv.ID != 0) db.FormsOSS_2023_ISV.Remove(SelectedIsv); UpdateLists(); } });
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            closeBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
        }

        private void Load()
        {
            // Dictionaries are filled before the form so the defaults for a new form can take
            // their first entries.
            foreach (var k in db.DictionaryKvartal.ToList()) Kvartals.Add(k);
            foreach (var t in db.DictionaryOBType.ToList()) OBTypes.Add(t);
            action = FormsOptions.Action;
            if (action == "edit")
            {
                // First throws when no form has Transport.ID, and the constructor then only logs
                // the exception.
                OSS = db.FormsOSS_2023
                    .Include(x => x.FormsOSS_2023_VED)
                    .Include(x => x.FormsOSS_2023_ISV)
                    .Include(x => x.FormsOSS_2023_RPO)
                    .First(x => x.ID == Transport.ID);
            }
            else
            {
                // New form defaults are the current year, correction number 000, and the first
                // quarter and base type. When a dictionary is empty, the ID defaults to 0.
                OSS = new FormsOSS_2023
                {
                    FormsEFS_2023_ID = FormsOptions.efsID,
                    Year = (short)DateTime.Now.Year,
                    KorNum = "000",
                    KvartalID = Kvartals.FirstOrDefault()?.ID ?? 0,
                    OBTypeID = OBTypes.FirstOrDefault()?.ID ?? 0
                };
            }
            // Only one RPO per form is edited here; any further RPO rows are left as they are.
            RPO = OSS.FormsOSS_2023_RPO.FirstOrDefault() ?? new FormsOSS_2023_RPO();
            // Selections are looked up among the loaded entries so the combo boxes get the same
            // instances as their item lists. An ID of 0 from an empty dictionary leaves the
            // selection null, which SaveBtn_Click then refuses.
            SelectedKvartal = Kvartals.FirstOrDefault(x => x.ID == OSS.KvartalID);
            SelectedOBType = OBTypes.FirstOrDefault(x => x.ID == OSS.OBTypeID);
            UpdateLists();
        }

        /// <summary>
        /// Rebuilds both grids from the navigation collections. It must run after every add, edit
        /// or delete, because the grids do not watch those collections.
        /// </summary>
        private void UpdateLists()
        {
            VedList.Clear();
            foreach (var v in OSS.FormsOSS_2023_VED) VedList.Add(v);
            IsvList.Clear();
            foreach (var i in OSS.FormsOSS_2023_ISV) IsvList.Add(i);
        }

        /// <summary>
        /// Opens the VED editor on a blank row; the dialog leaves its saved rows in
        /// FormsOSS_Stat.OVED, and the callback appends them to OSS. The list is reset first so
        /// rows left from an earlier dialog are not appended again.
        /// </summary>
        public void addOved_Click()
        {
            FormsOptions.Action = "add";
            FormsOSS_Stat.OVED = new List<FormsOSS_2023_VED>();
            _dialogService.ShowDialog_OVED_Edit(_mainWindow, () =>
            {
                foreach (var v in FormsOSS_Stat.OVED) OSS.FormsOSS_2023_VED.Add(v);
                UpdateLists();
            }, new FormsOSS_2023_VED());
        }

        /// <summary>The row is edited in place, so only the grid is refreshed afterwards.</summary>
        public void editOved_Click()
        {
            // With no row selected the command does nothing.
            if (SelectedVed == null) return;
            FormsOptions.Action = "edit";
            FormsOSS_Stat.OVED = new List<FormsOSS_2023_VED>();
            _dialogService.ShowDialog_OVED_Edit(_mainWindow, UpdateLists, SelectedVed);
        }

        /// <summary>
        /// Same flow as addOved_Click for separate units, going through FormsOSS_Stat.ISV.
        /// </summary>
        public void addIsv_Click()
        {
            FormsOptions.Action = "add";
            FormsOSS_Stat.ISV = new List<FormsOSS_2023_ISV>();
            _dialogService.ShowDialog_ISV_Edit(_mainWindow, () =>
            {
                foreach (var i in FormsOSS_Stat.ISV) OSS.FormsOSS_2023_ISV.Add(i);
                UpdateLists();
            }, new FormsOSS_2023_ISV());
        }

        /// <summary>
        /// Edits the selected unit in place, like editOved_Click, so the callback only refreshes
        /// the grids.
        /// </summary>
        public void editIsv_Click()
        {
            if (SelectedIsv == null) return;
            FormsOptions.Action = "edit";
            FormsOSS_Stat.ISV = new List<FormsOSS_2023_ISV>();
            _dialogService.ShowDialog_ISV_Edit(_mainWindow, UpdateLists, SelectedIsv);
        }

        /// <summary>
        /// Validates the input, copies the selections into OSS, attaches the RPO when needed, and
        /// saves everything pending in the context, including deletions made by the delete
        /// commands. On success it sets FormsOptions.isSaveBtn and closes. On failure it logs the
        /// error, shows the message and leaves the dialog open.
        /// </summary>
        public void SaveBtn_Click()
        {
            try
            {
                if (SelectedKvartal == null || SelectedOBType == null)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать отчётный период и тип облагаемой базы!", "Ok");
                    return;
                }
                // KorNum must be exactly three digits after trimming: " 001" passes and is stored
                // as "001", while "1" or "01a" are refused.
                if (string.IsNullOrWhiteSpace(OSS.KorNum) || OSS.KorNum.Trim().Length != 3 || !OSS.KorNum.Trim().All(char.IsDigit))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Номер корректировки должен состоять из трёх цифр!", "Ok");
                    return;
                }
                OSS.KorNum = OSS.KorNum.Trim();
                OSS.KvartalID = SelectedKvartal.ID;
                OSS.OBTypeID = SelectedOBType.ID;
                // The examination results are kept only when some of them were entered; the
                // print refuses an OSS without them.
                if (!OSS.FormsOSS_2023_RPO.Contains(RPO) && new[] { RPO.CountAll, RPO.CountMO, RPO.AllPlaces, RPO.OcenkaAll, RPO.Class1, RPO.Class2, RPO.Class31, RPO.Class32, RPO.Class33, RPO.Class34, RPO.Class4 }.Any(x => x != null))
                    OSS.FormsOSS_2023_RPO.Add(RPO);

                // A form being edited is already tracked. A new form is added here, and EF Core
                // adds its new VED, ISV and RPO children along with it.
                if (action != "edit")
                    db.FormsOSS_2023.Add(OSS);
                db.SaveChanges();
                // Set only after SaveChanges has succeeded.
                FormsOptions.isSaveBtn = true;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При сохранении записи произошла ошибка: " + ex.Message, "Ok");
            }
        }

        private DictionaryKvartal _SelectedKvartal;
        /// <summary>
        /// Selected quarter and base type. They are written into OSS only on save, so closing
        /// without saving leaves KvartalID and OBTypeID as they were.
        /// </summary>
        public DictionaryKvartal SelectedKvartal { get => _SelectedKvartal; set { _SelectedKvartal = value; OnPropertyChanged(); } }

        private DictionaryOBType _SelectedOBType;
        public DictionaryOBType SelectedOBType { get => _SelectedOBType; set { _SelectedOBType = value; OnPropertyChanged(); } }

        private FormsOSS_2023_VED _SelectedVed;
        /// <summary>
        /// Target of the edit and delete commands; null disables both.
        /// </summary>
        public FormsOSS_2023_VED SelectedVed { get => _SelectedVed; set { _SelectedVed = value; OnPropertyChanged(); } }

        private FormsOSS_2023_ISV _SelectedIsv;
        public FormsOSS_2023_ISV SelectedIsv { get => _SelectedIsv; set { _SelectedIsv = value; OnPropertyChanged(); } }
    }
}
