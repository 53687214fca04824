/*
 * Holds the editing state of one RW-3 (2015) form. The constructor takes the passed form, or a
 * default new one, and copies its section 3 rows, untracked, into Table3. Adding, editing and
 * deleting rows then touch only that list. SaveBtn_Click refuses a duplicate period, writes the
 * form first so it has an ID, then replaces every stored section 3 row with copies of Table3, sets
 * SaveClicked and calls CloseAction.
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

namespace PU.ViewModels.FormsRW3_2015
{
    /// <summary>
    /// Editor of an RW-3 (2015) form: title, sections 1 and 2 bound straight to formData, section 3
    /// as a list edited through RW3_2015_3_Edit. Save writes the form and its section 3 rows.
    /// </summary>
    public class RW3_2015_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        /// <summary>add - new form, edit - the form passed in.</summary>
        public string action { get; set; }
        public Models.FormsRW3_2015 formData { get; set; }
        public bool SaveClicked { get; set; }
        public Action CloseAction { get; set; }

        /// <summary>Reporting periods of the form: the code is the last month of the period (0 - the year).</summary>
        public static readonly byte[] QuarterCodes = { 3, 6, 9, 0 };
        public List<string> QuarterList { get; } = new List<string> { "3 - I квартал", "6 - полугодие", "9 - 9 месяцев", "0 - год" };
        public int QuarterIndex
        {
            // A Quarter that is not among QuarterCodes gives -1, which leaves the list unselected.
            get => Array.IndexOf(QuarterCodes, formData.Quarter);
            // A negative index, as sent when the selection is cleared, keeps the stored Quarter;
            // the change is announced either way.
            set { if (value >= 0) formData.Quarter = QuarterCodes[value]; OnPropertyChanged(nameof(QuarterIndex)); }
        }

        public bool WorkStop
        {
            // Any stored value other than 1 reads as unchecked; writing stores only 1 or 0.
            get => formData.WorkStop == 1;
            set { formData.WorkStop = (byte)(value ? 1 : 0); OnPropertyChanged(nameof(WorkStop)); }
        }

        public ObservableCollection<FormsRW3_2015_Razd_3> Table3 { get; } = new ObservableCollection<FormsRW3_2015_Razd_3>();
        private FormsRW3_2015_Razd_3 _Table3_Selected;
        public FormsRW3_2015_Razd_3 Table3_Selected { get => _Table3_Selected; set { _Table3_Selected = value; OnPropertyChanged(nameof(Table3_Selected)); } }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }
        public ReactiveCommand<Unit, Unit> Add3Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit3Btn { get; }
        public ReactiveCommand<Unit, Unit> Del3Btn { get; }

        public RW3_2015_EditViewModel(Window owner, string act, Models.FormsRW3_2015 data)
        {
            _dialogService = new DialogService();
            _mainWindow = owner;
            action = string.IsNullOrEmpty(act) ? "add" : act;
            // A new form belongs to the current insurer and starts with the current year, the
            // first quarter (code 3), ConfirmType 1 and today's date.
            formData = data ?? new Models.FormsRW3_2015
            {
                InsurerID = Options.InsID,
                Year = (short)DateTime.Now.Year,
                Quarter = 3,
                ConfirmType = 1,
                DateUnderwrite = DateTime.Today,
            };
            // Only a stored form has section 3 rows. AsNoTracking keeps them detached, so list
            // edits reach the store only through Save.
            if (formData.ID != 0)
            {
                using var db = new pu6Entities();
                foreach (var r in db.FormsRW3_2015_Razd_3.AsNoTracking().Where(x => x.FormsRW3_2015_ID == formData.ID).ToList())
                    Table3.Add(r);
            }
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            CancelBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
            // The dialog callback gets null when no row comes back, and then nothing is added.
            Add3Btn = ReactiveCommand.Create(() => _dialogService.ShowDialog_RW3_2015_3_Edit(_mainWindow, r => { if (r != null) Table3.Add(r); }, "add", new FormsRW3_2015_Razd_3()));
            Edit3Btn = ReactiveCommand.Create(Edit3Btn_Click);
            // Removal affects only the list; the stored row disappears when Save rewrites section
            // 3.
            Del3Btn = ReactiveCommand.Create(() => { if (Table3_Selected != null) Table3.Remove(Table3_Selected); });
        }

        public void Edit3Btn_Click()
        {
            // The row is captured before the dialog opens, and the returned row replaces it at its
            // current index. If the row has left the list in the meantime, IndexOf gives -1 and
            // nothing changes.
            var row = Table3_Selected;
            if (row == null) return;
            _dialogService.ShowDialog_RW3_2015_3_Edit(_mainWindow, r =>
            {
                if (r == null) return;
                int i = Table3.IndexOf(row);
                if (i >= 0) Table3[i] = r;
            }, "edit", row);
        }

        public void SaveBtn_Click()
        {
            try
            {
                using (var db = new pu6Entities())
                {
                    // Another form (with a different ID) that has the same insurer, year, quarter
                    // and correction number blocks the save. For example, a second 2015 quarter 3
                    // form with correction 0 is refused while one already exists.
                    bool exists = db.FormsRW3_2015.Any(x => x.ID != formData.ID && x.InsurerID == formData.InsurerID && x.Year == formData.Year
                                                          && x.Quarter == formData.Quarter && x.CorrectionNum == formData.CorrectionNum);
                    if (exists)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Форма РВ-3 за этот период с таким номером корректировки уже существует.", "Ok");
                        return;
                    }
                    // A new form is inserted; an existing one is loaded tracked and overwritten
                    // field by field from formData.
                    if (formData.ID == 0)
                        db.FormsRW3_2015.Add(formData);
                    else
                        db.Entry(db.FormsRW3_2015.First(x => x.ID == formData.ID)).CurrentValues.SetValues(formData);
                    // This first SaveChanges gives a new form its generated ID, which the section
                    // 3 rows below need as their key.
                    db.SaveChanges();

                    // Section 3 is rewritten as a whole: the stored rows are removed and fresh
                    // entities copied from Table3 are added, so the detached rows in the list are
                    // never attached themselves.
                    db.FormsRW3_2015_Razd_3.RemoveRange(db.FormsRW3_2015_Razd_3.Where(x => x.FormsRW3_2015_ID == formData.ID));
                    foreach (var r in Table3)
                        db.FormsRW3_2015_Razd_3.Add(new FormsRW3_2015_Razd_3
                        {
                            FormsRW3_2015_ID = formData.ID,
                            CodeBase = r.CodeBase,
                            Year = r.Year,
                            Month = r.Month,
                            SumFee = r.SumFee,
                        });
                    db.SaveChanges();
                }
                // Set only after both saves succeed; on failure the error is logged and shown, and
                // the window stays open.
                SaveClicked = true;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении формы РВ-3 произошла ошибка! Код ошибки: " + ex.Message, "Ok");
            }
        }

        /// <summary>Closing the window is never held back: an unsaved form is simply dropped.</summary>
        public void OnClosing(CancelEventArgs e)
        {
        }
    }
}
