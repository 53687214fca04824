/*
 * Shows the current insurer's RSW-2 forms as summary rows and runs the actions on the selected
 * one. Every action goes through the row's ID: it reloads the form from the database and passes it
 * to the edit, XML or print dialogs. Dialog callbacks call Table1_upd with that ID, so the list is
 * read again and the same form stays selected. Choosing another insurer refreshes the whole window
 * through OnShown.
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

namespace PU.ViewModels.FormsRSW2_2014
{
    /// <summary>
    /// RSW-2 list: the forms of the current insurer. Add/edit open RSW2_2014_Edit for the list's
    /// year, the XML file is written by CreateXmlPack_RSW2_2014, the print goes through
    /// RSW2_2014_ReportBuilder.
    /// </summary>
    public class RSW2_2014_ListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// A display copy of a form: year, correction number and two totals as text.
        /// </summary>
        public class FormRow
        {
            public long ID { get; set; }
            public short Year { get; set; }
            public byte CorrNum { get; set; }
            public string SumPFR { get; set; }
            public string SumOMS { get; set; }
        }

        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        private short yearT;

        public ObservableCollection<FormRow> Table1 { get; } = new ObservableCollection<FormRow>();

        private string _InsurerText;
        public string InsurerText { get => _InsurerText; set { _InsurerText = value; OnPropertyChanged(nameof(InsurerText)); } }

        private int _Table1Index = -1;
        public int Table1Index { get => _Table1Index; set { _Table1Index = value; OnPropertyChanged(nameof(Table1Index)); } }

        private FormRow _Table1_Selected;
        public FormRow Table1_Selected
        {
            get => _Table1_Selected;
            // Setting the selection turns delete and export on or off together.
            set { _Table1_Selected = value; OnPropertyChanged(nameof(Table1_Selected)); DelEnabled = ExportEnabled = value != null; }
        }

        private bool _AddEnabled, _DelEnabled, _ExportEnabled;
        public bool AddEnabled { get => _AddEnabled; set { _AddEnabled = value; OnPropertyChanged(nameof(AddEnabled)); } }
        public bool DelEnabled { get => _DelEnabled; set { _DelEnabled = value; OnPropertyChanged(nameof(DelEnabled)); } }
        public bool ExportEnabled { get => _ExportEnabled; set { _ExportEnabled = value; OnPropertyChanged(nameof(ExportEnabled)); } }

        public ReactiveCommand<Unit, Unit> AddBtn { get; }
        public ReactiveCommand<Unit, Unit> EditBtn { get; }
        public ReactiveCommand<Unit, Unit> DelBtn { get; }
        public ReactiveCommand<Unit, Unit> printBtn { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }
        public ReactiveCommand<Unit, Unit> CloseBtn { get; }

        public RSW2_2014_ListViewModel(Window mainWindow, short year)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            yearT = year;
            AddBtn = ReactiveCommand.Create(AddBtn_Click);
            EditBtn = ReactiveCommand.Create(EditBtn_Click);
            DelBtn = ReactiveCommand.Create(DelBtn_Click);
            printBtn = ReactiveCommand.Create(PrintBtn_Click);
            CreateXML = ReactiveCommand.Create(CreateXML_Click);
            // After the insurer dialog, OnShown reloads the header and list for whichever insurer
            // is now current.
            SplitInsur = ReactiveCommand.Create(() => _dialogService.ShowDialog_InsurerFrm(_mainWindow, OnShown));
            CloseBtn = ReactiveCommand.Create(() => _mainWindow?.Close());
        }

        /// <summary>Reads the insurer's header and its forms when the window opens.</summary>
        public void OnShown()
        {
            try
            {
                InsurerText = Models.Methods.HeaderChange();
                // Adding requires a chosen insurer; an ID of 0 means none.
                AddEnabled = Options.InsID != 0;
                // Keeps the current selection if that form still exists.
                Table1_upd(Table1_Selected?.ID ?? 0);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void Table1_upd(long selectID = 0)
        {
            Table1.Clear();
            using (var db = new pu6Entities())
            {
                foreach (var f in db.FormsRSW2014_2_1.AsNoTracking().Where(x => x.InsurerID == Options.InsID)
                    .OrderBy(x => x.Year).ThenBy(x => x.CorrectionNum).ToList())
                {
                    Table1.Add(new FormRow
                    {
                        ID = f.ID,
                        Year = f.Year,
                        CorrNum = f.CorrectionNum,
                        SumPFR = Utils.decToStr(f.s_110_0),
                        SumOMS = Utils.decToStr(f.s_110_3),
                    });
                }
            }
            // Reselects the form with selectID; with 0 or a missing ID the last row, i.e. the
            // latest year and correction, is selected.
            Table1_Selected = Table1.FirstOrDefault(x => x.ID == selectID) ?? Table1.LastOrDefault();
            Table1Index = Table1_Selected == null ? -1 : Table1.IndexOf(Table1_Selected);
        }

        /// <summary>
        /// Reads the selected form untracked by its ID; null if it no longer exists.
        /// </summary>
        private FormsRSW2014_2_1 SelectedForm(pu6Entities db) => db.FormsRSW2014_2_1.AsNoTracking().FirstOrDefault(x => x.ID == Table1_Selected.ID);

        public void AddBtn_Click()
        {
            if (Options.InsID == 0) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбран страхователь", "Ok"); return; }
            _dialogService.ShowDialog_RSW2_2014_Edit(_mainWindow, () => Table1_upd(), "add", null, yearT);
        }

        public void EditBtn_Click()
        {
            if (Table1_Selected == null) return;
            long id = Table1_Selected.ID;
            using var db = new pu6Entities();
            var data = SelectedForm(db);
            // An edited form keeps its own year rather than the list's year.
            _dialogService.ShowDialog_RSW2_2014_Edit(_mainWindow, () => Table1_upd(id), "edit", data, data.Year);
        }

        public async void DelBtn_Click()
        {
            if (Table1_Selected == null) return;
            // Nothing is deleted unless the user confirms.
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить форму РСВ-2 за выбранный период?", "YesNo")) return;
            try
            {
                using (var db = new pu6Entities())
                {
                    long id = Table1_Selected.ID;
                    // Section 2.2 and 2.3 rows are removed with the form in one SaveChanges.
                    db.FormsRSW2014_2_2.RemoveRange(db.FormsRSW2014_2_2.Where(x => x.FormsRSW2014_2_1D == id));
                    db.FormsRSW2014_2_3.RemoveRange(db.FormsRSW2014_2_3.Where(x => x.FormsRSW2014_2_1D == id));
                    db.FormsRSW2014_2_1.RemoveRange(db.FormsRSW2014_2_1.Where(x => x.ID == id));
                    db.SaveChanges();
                }
                // No ID is passed, so the selection moves to the last remaining form.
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
                // Include loads both sections, which the report needs along with the form.
                var data = db.FormsRSW2014_2_1.AsNoTracking().Include(x => x.FormsRSW2014_2_2).Include(x => x.FormsRSW2014_2_3).First(x => x.ID == Table1_Selected.ID);
                var ins = db.Insurer.AsNoTracking().First(x => x.ID == data.InsurerID);
                var pdf = new RSW2_2014_ReportBuilder(new DevExpressPdfRenderer()).Build(data, ins);
                // The PDF is named by the insurer's INN (or "unknown") and the form year.
                _dialogService.ShowDialog_PDFViewer(_mainWindow, null, ReportOpener.SaveOnly($"RSW2_{ins.INN ?? "unknown"}_{data.Year}.pdf", pdf));
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка печати формы РСВ-2: " + ex.Message, "Ok");
            }
        }

        public void CreateXML_Click()
        {
            if (Table1_Selected == null) return;
            long id = Table1_Selected.ID;
            using var db = new pu6Entities();
            // The ID captured above lets the callback reselect this form after the file is
            // written.
            _dialogService.ShowDialog_CreateXmlPack_RSW2_2014(_mainWindow, () => Table1_upd(id), SelectedForm(db));
        }
    }
}
