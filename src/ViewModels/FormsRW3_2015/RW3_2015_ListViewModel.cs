/*
 * Shows the RW-3 (2015) forms of the current insurer and runs actions on the selected one. OnShown
 * reads the insurer header and fills Table1 through Table1_upd, which also picks the selection.
 * Every change of Table1_Selected re-runs SetEnabled, so the buttons follow the selection. Add,
 * edit and export open dialogs whose callbacks call Table1_upd again with the ID to keep selected;
 * delete and print work directly against the store.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Reporting;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels.FormsRW3_2015
{
    /// <summary>
    /// RW-3 (2015) list: the forms of the current insurer. Add/edit open RW3_2015_Edit, the XML
    /// file is written by CreateXmlPack_RW3_2015, the print goes through RW3_2015_ReportBuilder.
    /// </summary>
    public class RW3_2015_ListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        public class FormRow
        {
            public long ID { get; set; }
            public short Year { get; set; }
            public string Period { get; set; }
            public byte CorrNum { get; set; }
            public byte CodeTar { get; set; }
            public string Sum { get; set; }
        }

        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        public Action CloseAction { get; set; }

        public ObservableCollection<FormRow> Table1 { get; } = new ObservableCollection<FormRow>();

        private string _InsurerText;
        public string InsurerText { get => _InsurerText; set { _InsurerText = value; OnPropertyChanged(nameof(InsurerText)); } }

        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        private int _Table1Index = -1;
        public int Table1Index { get => _Table1Index; set { _Table1Index = value; OnPropertyChanged(nameof(Table1Index)); } }

        private FormRow _Table1_Selected;
        public FormRow Table1_Selected
        {
            get => _Table1_Selected;
            set { _Table1_Selected = value; OnPropertyChanged(nameof(Table1_Selected)); SetEnabled(); }
        }

        private bool _AddEnabled, _EditEnabled, _DelEnabled, _PrintEnabled, _ExportEnabled;
        public bool AddEnabled { get => _AddEnabled; set { _AddEnabled = value; OnPropertyChanged(nameof(AddEnabled)); } }
        public bool EditEnabled { get => _EditEnabled; set { _EditEnabled = value; OnPropertyChanged(nameof(EditEnabled)); } }
        public bool DelEnabled { get => _DelEnabled; set { _DelEnabled = value; OnPropertyChanged(nameof(DelEnabled)); } }
        public bool PrintEnabled { get => _PrintEnabled; set { _PrintEnabled = value; OnPropertyChanged(nameof(PrintEnabled)); } }
        public bool ExportEnabled { get => _ExportEnabled; set { _ExportEnabled = value; OnPropertyChanged(nameof(ExportEnabled)); } }

        public ReactiveCommand<Unit, Unit> AddBtn { get; }
        public ReactiveCommand<Unit, Unit> DelBtn { get; }
        public ReactiveCommand<Unit, Unit> PrintBtn { get; }
        public ReactiveCommand<Unit, Unit> ExportBtn { get; }
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }
        public ReactiveCommand<Unit, Unit> CloseBtn { get; }

        public RW3_2015_ListViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            AddBtn = ReactiveCommand.Create(AddBtn_Click);
            DelBtn = ReactiveCommand.Create(DelBtn_Click);
            PrintBtn = ReactiveCommand.Create(PrintBtn_Click);
            ExportBtn = ReactiveCommand.Create(ExportBtn_Click);
            // Choosing another insurer in the dialog calls OnShown, so the header and the list are
            // reloaded for that insurer.
            SplitInsur = ReactiveCommand.Create(() => _dialogService.ShowDialog_InsurerFrm(_mainWindow, OnShown));
            CloseBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
        }

        /// <summary>Reads the insurer's header and its forms when the window opens.</summary>
        public void OnShown()
        {
            try
            {
                InsurerText = Models.Methods.HeaderChange();
                // Passes the current selection's ID so the same form stays selected after the
                // reload; it is 0 when nothing was selected.
                Table1_upd(Table1_Selected?.ID ?? 0);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Rows are ordered by year, quarter code and correction number, so a year form (code 0)
        /// sorts before the first-quarter form (code 3) of the same year, and Period shows the raw
        /// code. The row with selectID is selected, otherwise the last row, so selectID 0 selects
        /// the last one. An empty list gives a null selection and index -1.
        /// </summary>
        public void Table1_upd(long selectID = 0)
        {
            Table1.Clear();
            using (var db = new pu6Entities())
            {
                foreach (var f in db.FormsRW3_2015.AsNoTracking().Where(x => x.InsurerID == Options.InsID)
                    .OrderBy(x => x.Year).ThenBy(x => x.Quarter).ThenBy(x => x.CorrectionNum).ToList())
                {
                    Table1.Add(new FormRow
                    {
                        ID = f.ID,
                        Year = f.Year,
                        Period = f.Quarter.ToString(),
                        CorrNum = f.CorrectionNum,
                        CodeTar = f.CodeTar,
                        Sum = Utils.decToStr(f.s_100_0 ?? 0),
                    });
                }
            }
            Table1_Selected = Table1.FirstOrDefault(x => x.ID == selectID) ?? Table1.LastOrDefault();
            Table1Index = Table1_Selected == null ? -1 : Table1.IndexOf(Table1_Selected);
        }

        private void SetEnabled()
        {
            // Adding needs a chosen insurer and the other actions need a selected row; the flags
            // are recomputed only when the selection changes.
            AddEnabled = Options.InsID != 0;
            EditEnabled = DelEnabled = PrintEnabled = ExportEnabled = Table1_Selected != null;
        }

        /// <summary>
        /// Reads the selected form untracked and returns null if it no longer exists;
        /// Table1_Selected must not be null.
        /// </summary>
        private Models.FormsRW3_2015 SelectedForm(pu6Entities db) => db.FormsRW3_2015.AsNoTracking().FirstOrDefault(x => x.ID == Table1_Selected.ID);

        public void AddBtn_Click()
        {
            if (Options.InsID == 0) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбран страхователь", "Ok"); return; }
            // After an add, the list is reloaded with no ID, which selects its last row.
            _dialogService.ShowDialog_RW3_2015_Edit(_mainWindow, () => Table1_upd(), "add", null);
        }

        public void EditBtn()
        {
            if (Table1_Selected == null) return;
            // The ID is captured now so the callback reselects this form even if the selection
            // changes in the meantime.
            long id = Table1_Selected.ID;
            using var db = new pu6Entities();
            _dialogService.ShowDialog_RW3_2015_Edit(_mainWindow, () => Table1_upd(id), "edit", SelectedForm(db));
        }

        public async void DelBtn_Click()
        {
            if (Table1_Selected == null) return;
            // Returns unless the user confirms with Yes.
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить форму РВ-3 за выбранный период?", "YesNo")) return;
            try
            {
                using (var db = new pu6Entities())
                {
                    long id = Table1_Selected.ID;
                    // The section 3 rows are removed together with the form, and both deletions go
                    // out in one SaveChanges.
                    db.FormsRW3_2015_Razd_3.RemoveRange(db.FormsRW3_2015_Razd_3.Where(x => x.FormsRW3_2015_ID == id));
                    db.FormsRW3_2015.RemoveRange(db.FormsRW3_2015.Where(x => x.ID == id));
                    db.SaveChanges();
                }
                // Reloaded without an ID, so the last row becomes selected.
                Table1_upd();
            }
            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + ex.Message, "Ok");
            }
        }

        public void PrintBtn_Click()
        {
            if (Table1_Selected == null) return;
            try
            {
                using var db = new pu6Entities();
                // Include loads the section 3 rows that the report builder receives with the form.
                // First throws when the form is gone, and the catch turns that into a message.
                var data = db.FormsRW3_2015.AsNoTracking().Include(x => x.FormsRW3_2015_Razd_3).First(x => x.ID == Table1_Selected.ID);
                var ins = db.Insurer.AsNoTracking().First(x => x.ID == data.InsurerID);
                var pdf = new RW3_2015_ReportBuilder(new DevExpressPdfRenderer()).Build(data, ins, null);
                // The PDF name is built from the insurer's INN ("unknown" when it is absent), the
                // year and the quarter code. For example, a third-quarter 2015 form without an INN
                // gives RW3_2015_unknown_2015_3.pdf.
                _dialogService.ShowDialog_PDFViewer(_mainWindow, null, ReportOpener.SaveOnly($"RW3_2015_{ins.INN ?? "unknown"}_{data.Year}_{data.Quarter}.pdf", pdf));
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка печати формы РВ-3: " + ex.Message, "Ok");
            }
        }

        public void ExportBtn_Click()
        {
            if (Table1_Selected == null) return;
            // As with editing, the ID is captured so the list reselects the exported form.
            long id = Table1_Selected.ID;
            using var db = new pu6Entities();
            _dialogService.ShowDialog_CreateXmlPack_RW3_2015(_mainWindow, () => Table1_upd(id), SelectedForm(db));
        }
    }
}
