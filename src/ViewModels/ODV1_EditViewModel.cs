/*
 * Edits one ODV-1 form with its section 4 and section 5 rows, then stores it through the single
 * context db. The constructor loads the form, or builds a new one filled with the insurer's
 * signer, and places it in ODV_Stat.ODV2017. The row dialogs read FormsOptions.Action and
 * ODV_Stat.INDEX set by the commands below and change the form's collections in place. After each
 * dialog, UpdateGrids rebuilds the grids from those collections. Deletions and new rows stay
 * pending in the context until saveBtn_Click calls SaveChanges.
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
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// Adds or edits an ODV-1 2017 form (FormsODV_1_2017) of the current insurer, with its
    /// section 4 rows (ODV_1_4_edit) and section 5 rows (ODV_1_5_Edit). FormsOptions.Action says
    /// the mode; on "edit" Transport.ID is the form's ID. The form is kept in ODV_Stat.ODV2017
    /// while the window is open, so the section dialogs change it in place; everything is stored
    /// by one SaveChanges on save.
    /// </summary>
    public class ODV1_EditViewModel : ViewModelBase
    {
        private IDialogService _dialogService = new DialogService();
        private Window _mainWindow;
        /// <summary>
        /// One context for the window's lifetime, so the loaded form, its rows and pending removals
        /// are all tracked together until SaveChanges.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        public string Action;
        public FormsODV_1_2017 odv { get; set; }

        public ReactiveCommand<Unit, Unit> addBtn_4 { get; }
        public ReactiveCommand<Unit, Unit> editBtn_4 { get; }
        public ReactiveCommand<Unit, Unit> delBtn_4 { get; }
        public ReactiveCommand<Unit, Unit> razd5_addBtn { get; }
        public ReactiveCommand<Unit, Unit> razd5_editBtn { get; }
        public ReactiveCommand<Unit, Unit> razd5_delBtn { get; }
        public ReactiveCommand<Unit, Unit> loadRukBtn { get; }
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        public ODV1_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                // FormsOptions.Action is shared static state, so it is set just before each dialog
                // opens; the dialog's view model reads it in its constructor.
                addBtn_4 = ReactiveCommand.Create(() => { FormsOptions.Action = "add"; _dialogService.ShowDialog_ODV_1_4_edit(_mainWindow, UpdateGrids); });
                editBtn_4 = ReactiveCommand.Create(editBtn_4_Click);
                delBtn_4 = ReactiveCommand.Create(delBtn_4_Click);
                razd5_addBtn = ReactiveCommand.Create(() => { FormsOptions.Action = "add"; _dialogService.ShowDialog_ODV_1_5_Edit(_mainWindow, UpdateGrids); });
                razd5_editBtn = ReactiveCommand.Create(razd5_editBtn_Click);
                razd5_delBtn = ReactiveCommand.Create(razd5_delBtn_Click);
                loadRukBtn = ReactiveCommand.Create(loadRukBtn_Click);
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(() => _mainWindow.Close());
                // Captured once, so later changes to FormsOptions.Action by the row dialogs do not
                // change this window's mode.
                Action = FormsOptions.Action;
                if (Action == "edit")
                {
                    // Section 5 rows are loaded with their FormsODV_1_5_2017_OUT children, which
                    // razd5_delBtn_Click needs for RemoveRange.
                    odv = db.FormsODV_1_2017.Include(x => x.FormsODV_1_4_2017)
                        .Include(x => x.FormsODV_1_5_2017).ThenInclude(x => x.FormsODV_1_5_2017_OUT)
                        .First(x => x.ID == Transport.ID);
                }
                else
                {
                    // The new form is not added to the context here; saveBtn_Click adds it, so
                    // closing without saving leaves nothing pending.
                    odv = new FormsODV_1_2017 { InsurerID = Options.InsID, Year = (short)DateTime.Now.Year, TypeInfo = 0, TypeForm = 1, DateFilling = DateTime.Today };
                    loadRukBtn_Click();
                }
                // Must come before any row dialog opens, since those dialogs reach the form only
                // through ODV_Stat.ODV2017.
                ODV_Stat.ODV2017 = odv;
                // In add mode loadRukBtn_Click has already filled these, and its "" for missing
                // name parts is not null, so ??= keeps them; in edit mode they are null and take
                // the stored values.
                ConfirmDolgn ??= odv.ConfirmDolgn;
                ConfirmLastName ??= odv.ConfirmLastName;
                ConfirmFirstName ??= odv.ConfirmFirstName;
                ConfirmMiddleName ??= odv.ConfirmMiddleName;
                // A null TypeForm is shown as index 0.
                TypeForm_Ind = (odv.TypeForm ?? 1) - 1;
                UpdateGrids();
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the window opens with whatever state was built
                // before the failure.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void UpdateGrids()
        {
            // The selections are kept across the rebuild because assigning new collections can
            // reset them in the grid.
            int i4 = Razd4_Ind, i5 = Razd5_Ind;
            Razd4Grid = new ObservableCollection<FormsODV_1_4_2017>(odv.FormsODV_1_4_2017);
            Razd5Grid = new ObservableCollection<FormsODV_1_5_2017>(odv.FormsODV_1_5_2017);
            // Clamps the selection to the new size. For example, index 3 after a delete that
            // leaves 3 rows becomes 2; an empty grid gives -1, which the edit and delete guards
            // treat as no selection.
            Razd4_Ind = Math.Min(i4, Razd4Grid.Count - 1);
            Razd5_Ind = Math.Min(i5, Razd5Grid.Count - 1);
        }

        /// <summary>
        /// The signer is taken from the insurer card: position and "Фамилия Имя Отчество".
        /// </summary>
        private void loadRukBtn_Click()
        {
            // If no insurer card matches, the signer fields are left as they are.
            Insurer ins = db.Insurer.FirstOrDefault(x => x.ID == odv.InsurerID);
            if (ins == null) return;
            // Splits on spaces and drops empty parts. For example, "A  B C D" gives last name A,
            // first name B and middle name "C D".
            string[] fio = (ins.BossFIO ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            ConfirmDolgn = ins.BossDolgn;
            ConfirmLastName = fio.Length > 0 ? fio[0] : "";
            ConfirmFirstName = fio.Length > 1 ? fio[1] : "";
            ConfirmMiddleName = fio.Length > 2 ? string.Join(" ", fio.Skip(2)) : "";
        }

        public void editBtn_4_Click()
        {
            // Ignores the click when nothing is selected.
            if (Razd4_Ind < 0 || Razd4_Ind >= Razd4Grid.Count) return;
            FormsOptions.Action = "edit";
            // The row dialog uses this index into the same collection that the grid was built
            // from, so the positions match.
            ODV_Stat.INDEX = Razd4_Ind;
            _dialogService.ShowDialog_ODV_1_4_edit(_mainWindow, UpdateGrids);
        }

        private void delBtn_4_Click()
        {
            if (Razd4_Ind < 0 || Razd4_Ind >= Razd4Grid.Count) return;
            FormsODV_1_4_2017 row = Razd4Grid[Razd4_Ind];
            odv.FormsODV_1_4_2017.Remove(row);
            // Only rows with a database ID are marked for deletion; a row added in this session
            // just leaves the collection.
            if (row.ID != 0) db.FormsODV_1_4_2017.Remove(row);
            UpdateGrids();
        }

        public void razd5_editBtn_Click()
        {
            if (Razd5_Ind < 0 || Razd5_Ind >= Razd5Grid.Count) return;
            FormsOptions.Action = "edit";
            ODV_Stat.INDEX = Razd5_Ind;
            _dialogService.ShowDialog_ODV_1_5_Edit(_mainWindow, UpdateGrids);
        }

        private void razd5_delBtn_Click()
        {
            if (Razd5_Ind < 0 || Razd5_Ind >= Razd5Grid.Count) return;
            FormsODV_1_5_2017 row = Razd5Grid[Razd5_Ind];
            odv.FormsODV_1_5_2017.Remove(row);
            if (row.ID != 0)
            {
                // The row's OUT children are marked too, so they are deleted with it at
                // SaveChanges.
                db.FormsODV_1_5_2017_OUT.RemoveRange(row.FormsODV_1_5_2017_OUT);
                db.FormsODV_1_5_2017.Remove(row);
            }
            UpdateGrids();
        }

        private void saveBtn_Click()
        {
            try
            {
                // Writes back the UI values, which are kept apart from odv until save.
                odv.TypeForm = (byte)(TypeForm_Ind + 1);
                odv.ConfirmDolgn = ConfirmDolgn;
                odv.ConfirmLastName = ConfirmLastName;
                odv.ConfirmFirstName = ConfirmFirstName;
                odv.ConfirmMiddleName = ConfirmMiddleName;
                // In edit mode the form is already tracked. In add mode Add brings in the form
                // together with the rows added to its collections.
                if (Action != "edit") db.FormsODV_1_2017.Add(odv);
                // On success the window closes. On failure it stays open with the pending changes,
                // and the inner exception's message is preferred because it usually carries the
                // database error.
                db.SaveChanges();
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При сохранении данных произошла ошибка: " + (ex.InnerException?.Message ?? ex.Message), "Ok", null);
            }
        }

        #region Properties
        /// <summary>
        /// Indexes are the stored TypeInfo; TypeForm is stored as index + 1, as the ODV-1 list
        /// shows them.
        /// </summary>
        public List<string> TypeInfoItems { get; } = new List<string> { "Исходная", "Корректирующая", "Отменяющая" };
        /// <summary>
        /// TypeForm_Ind indexes this list; for example index 3 saves TypeForm 4.
        /// </summary>
        public List<string> TypeFormItems { get; } = new List<string> { "СЗВ-СТАЖ", "СЗВ-ИСХ", "СЗВ-КОРР", "ОДВ1" };

        private string _ConfirmDolgn, _ConfirmLastName, _ConfirmFirstName, _ConfirmMiddleName;
        public string ConfirmDolgn { get => _ConfirmDolgn; set { _ConfirmDolgn = value; OnPropertyChanged(nameof(ConfirmDolgn)); } }
        public string ConfirmLastName { get => _ConfirmLastName; set { _ConfirmLastName = value; OnPropertyChanged(nameof(ConfirmLastName)); } }
        public string ConfirmFirstName { get => _ConfirmFirstName; set { _ConfirmFirstName = value; OnPropertyChanged(nameof(ConfirmFirstName)); } }
        public string ConfirmMiddleName { get => _ConfirmMiddleName; set { _ConfirmMiddleName = value; OnPropertyChanged(nameof(ConfirmMiddleName)); } }

        private int _TypeForm_Ind;
        public int TypeForm_Ind { get => _TypeForm_Ind; set { _TypeForm_Ind = value; OnPropertyChanged(nameof(TypeForm_Ind)); } }

        private ObservableCollection<FormsODV_1_4_2017> _Razd4Grid = new ObservableCollection<FormsODV_1_4_2017>();
        public ObservableCollection<FormsODV_1_4_2017> Razd4Grid { get => _Razd4Grid; set { _Razd4Grid = value; OnPropertyChanged(nameof(Razd4Grid)); } }
        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        private int _Razd4_Ind = -1;
        public int Razd4_Ind { get => _Razd4_Ind; set { _Razd4_Ind = value; OnPropertyChanged(nameof(Razd4_Ind)); } }

        private ObservableCollection<FormsODV_1_5_2017> _Razd5Grid = new ObservableCollection<FormsODV_1_5_2017>();
        public ObservableCollection<FormsODV_1_5_2017> Razd5Grid { get => _Razd5Grid; set { _Razd5Grid = value; OnPropertyChanged(nameof(Razd5Grid)); } }
        private int _Razd5_Ind = -1;
        public int Razd5_Ind { get => _Razd5_Ind; set { _Razd5_Ind = value; OnPropertyChanged(nameof(Razd5_Ind)); } }
        #endregion
    }
}
