/*
 * Edits one RSW-2 form and its section 2.2 and 2.3 rows. The title binds straight to formData. The
 * rows live in two observable tables, loaded on OnShown and changed only in memory through row
 * dialogs that receive clones. SaveBtn_Click checks that the correction number is unique, saves
 * the form first so a new one gets its ID, then replaces all stored rows with copies of the
 * tables. SaveClicked tells the opener whether anything was written.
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

namespace PU.ViewModels.FormsRSW2_2014
{
    /// <summary>
    /// Editor of an RSW-2 form: the title and section 1 bound straight to formData, sections 2.2
    /// and 2.3 as lists edited through RSW2_2014_2_Edit and RSW2_2014_3_Edit. With AutoCalc set, the
    /// rows of 2.2 work out their contributions from the MROT. Save writes the form and its rows.
    /// </summary>
    public class RSW2_2014_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        public string action { get; set; }
        public FormsRSW2014_2_1 formData { get; set; }
        /// <summary>
        /// Year passed in by the list; it becomes the year of a new form and is handed to the
        /// section 2.3 dialog.
        /// </summary>
        public short yearT { get; set; }
        public bool SaveClicked { get; set; }

        public bool WorkStop
        {
            // WorkStop is stored as a byte: 1 means checked, any other value unchecked.
            get => formData.WorkStop == 1;
            set { formData.WorkStop = (byte)(value ? 1 : 0); OnPropertyChanged(nameof(WorkStop)); }
        }
        public bool AutoCalc
        {
            // A null AutoCalc reads as unchecked.
            get => formData.AutoCalc == true;
            set { formData.AutoCalc = value; OnPropertyChanged(nameof(AutoCalc)); }
        }

        public ObservableCollection<FormsRSW2014_2_2> Table2 { get; } = new ObservableCollection<FormsRSW2014_2_2>();
        public ObservableCollection<FormsRSW2014_2_3> Table3 { get; } = new ObservableCollection<FormsRSW2014_2_3>();
        private FormsRSW2014_2_2 _Table2_Selected;
        public FormsRSW2014_2_2 Table2_Selected { get => _Table2_Selected; set { _Table2_Selected = value; OnPropertyChanged(nameof(Table2_Selected)); } }
        private FormsRSW2014_2_3 _Table3_Selected;
        public FormsRSW2014_2_3 Table3_Selected { get => _Table3_Selected; set { _Table3_Selected = value; OnPropertyChanged(nameof(Table3_Selected)); } }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }
        public ReactiveCommand<Unit, Unit> AddBtn2 { get; }
        public ReactiveCommand<Unit, Unit> EditBtn2 { get; }
        public ReactiveCommand<Unit, Unit> DelBtn2 { get; }
        public ReactiveCommand<Unit, Unit> AddBtn3 { get; }
        public ReactiveCommand<Unit, Unit> EditBtn3 { get; }
        public ReactiveCommand<Unit, Unit> DelBtn3 { get; }

        public RSW2_2014_EditViewModel(Window owner, string act, FormsRSW2014_2_1 data, short yearT)
        {
            _dialogService = new DialogService();
            _mainWindow = owner;
            // An empty action is treated as adding a form.
            action = string.IsNullOrEmpty(act) ? "add" : act;
            this.yearT = yearT;
            // A new form starts with the current insurer, the list year, confirm type 1 and
            // today's date; its ID stays 0 until saved.
            formData = data ?? new FormsRSW2014_2_1
            {
                InsurerID = Options.InsID,
                Year = yearT,
                ConfirmType = 1,
                DateUnderwrite = DateTime.Today,
            };
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            CancelBtn = ReactiveCommand.Create(() => _mainWindow?.Close());
            AddBtn2 = ReactiveCommand.Create(() => Edit2(null));
            EditBtn2 = ReactiveCommand.Create(EditBtn2_Click);
            // Deleting only removes the row from the table; the database changes only on save.
            DelBtn2 = ReactiveCommand.Create(() => { if (Table2_Selected != null) Table2.Remove(Table2_Selected); });
            AddBtn3 = ReactiveCommand.Create(() => Edit3(null));
            EditBtn3 = ReactiveCommand.Create(EditBtn3_Click);
            DelBtn3 = ReactiveCommand.Create(() => { if (Table3_Selected != null) Table3.Remove(Table3_Selected); });
        }

        /// <summary>Reads the rows of sections 2.2 and 2.3 when the window opens.</summary>
        public void OnShown()
        {
            // A new form has no stored rows yet.
            if (formData.ID == 0) return;
            using var db = new pu6Entities();
            // Rows are read untracked; saving never attaches them and always inserts copies.
            foreach (var r in db.FormsRSW2014_2_2.AsNoTracking().Where(x => x.FormsRSW2014_2_1D == formData.ID).OrderBy(x => x.NumRec).ToList()) Table2.Add(r);
            foreach (var r in db.FormsRSW2014_2_3.AsNoTracking().Where(x => x.FormsRSW2014_2_1D == formData.ID).OrderBy(x => x.NumRec).ToList()) Table3.Add(r);
        }

        /// <summary>Closing the window is never held back: an unsaved form is simply dropped.</summary>
        public void OnClosing(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Next row number is the largest present plus one; nulls are ignored, so {1, 3, null}
        /// gives 4 and an empty table gives 1.
        /// </summary>
        private static long NextNum(IEnumerable<long?> nums) => (nums.Max() ?? 0) + 1;

        private void Edit2(FormsRSW2014_2_2 row)
        {
            // The row numbers of all other rows go to the dialog along with the suggested next
            // number; the edited row itself is excluded.
            var others = Table2.Where(x => x != row && x.NumRec.HasValue).Select(x => x.NumRec.Value).ToList();
            _dialogService.ShowDialog_RSW2_2014_2_Edit(_mainWindow, r =>
            {
                // A null result leaves the table unchanged.
                if (r == null) return;
                // A new row is not in the table, so IndexOf gives -1 and the result is appended;
                // an edited row is replaced in place.
                int i = Table2.IndexOf(row);
                if (i >= 0) Table2[i] = r; else Table2.Add(r);
            }, row == null ? "add" : "edit", row == null ? null : Utils.Clone(row), AutoCalc, formData.Year, NextNum(Table2.Select(x => x.NumRec)), others);
        }

        private void Edit3(FormsRSW2014_2_3 row)
        {
            // Same as Edit2 for section 2.3; this dialog also receives yearT.
            var others = Table3.Where(x => x != row && x.NumRec.HasValue).Select(x => x.NumRec.Value).ToList();
            _dialogService.ShowDialog_RSW2_2014_3_Edit(_mainWindow, r =>
            {
                if (r == null) return;
                int i = Table3.IndexOf(row);
                if (i >= 0) Table3[i] = r; else Table3.Add(r);
            }, row == null ? "add" : "edit", row == null ? null : Utils.Clone(row), AutoCalc, formData.Year, yearT, NextNum(Table3.Select(x => x.NumRec)), others);
        }

        public void EditBtn2_Click()
        {
            if (Table2_Selected != null) Edit2(Table2_Selected);
        }

        public void EditBtn3_Click()
        {
            if (Table3_Selected != null) Edit3(Table3_Selected);
        }

        public void SaveBtn_Click()
        {
            try
            {
                using (var db = new pu6Entities())
                {
                    // The same insurer may not have two forms for one year with the same
                    // correction number; the form being edited is excluded.
                    if (db.FormsRSW2014_2_1.Any(x => x.ID != formData.ID && x.InsurerID == formData.InsurerID && x.Year == formData.Year && x.CorrectionNum == formData.CorrectionNum))
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Форма РСВ-2 за этот год с таким номером корректировки уже существует.", "Ok");
                        return;
                    }
                    if (formData.ID == 0)
                        db.FormsRSW2014_2_1.Add(formData);
                    else
                        db.Entry(db.FormsRSW2014_2_1.First(x => x.ID == formData.ID)).CurrentValues.SetValues(formData);
                    // Saved before the rows so that a new form has its generated ID to link them
                    // to.
                    db.SaveChanges();

                    // All stored rows of the form are deleted and the tables written again, so
                    // deletions and renumbering in the tables are kept.
                    db.FormsRSW2014_2_2.RemoveRange(db.FormsRSW2014_2_2.Where(x => x.FormsRSW2014_2_1D == formData.ID));
                    db.FormsRSW2014_2_3.RemoveRange(db.FormsRSW2014_2_3.Where(x => x.FormsRSW2014_2_1D == formData.ID));
                    foreach (var r in Table2)
                    {
                        var n = Utils.Clone(r);
                        // A zero ID makes each copy a new insert, not a clash with the deleted
                        // row.
                        n.ID = 0;
                        n.FormsRSW2014_2_1D = formData.ID;
                        db.FormsRSW2014_2_2.Add(n);
                    }
                    foreach (var r in Table3)
                    {
                        var n = Utils.Clone(r);
                        n.ID = 0;
                        n.FormsRSW2014_2_1D = formData.ID;
                        db.FormsRSW2014_2_3.Add(n);
                    }
                    db.SaveChanges();
                }
                // Set only after both saves succeed.
                SaveClicked = true;
                _mainWindow?.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении формы РСВ-2 произошла ошибка! Код ошибки: " + ex.Message, "Ok");
            }
        }
    }
}
