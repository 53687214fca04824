/*
 * Lists stored XML packs for one period and lets the user write the ticked ones to a folder or
 * delete them. The constructor creates the commands, picks the default folder and loads packsGrid.
 * Loading sets SelectedTable, whose setter refills staffGrid for that pack. Each PackRow's chkBox
 * tick decides which packs Save_Click and Del_Click act on. After a delete the packs are read
 * again, which also resets the selection and the staff list. Every database access opens and
 * disposes its own pfrXMLEntities context, so no context outlives a single method.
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
using System.IO;
using System.Linq;
using System.Reactive;
using System.Text;
using System.Threading.Tasks;
using MethodBase = System.Reflection.MethodBase;

namespace PU.ViewModels
{
    /// <summary>
    /// «Сформированные пачки документов»: the packs the XML pack window stored in pfrXML.db3 for
    /// the period in DSW3_CreateXML_Stat (Year, Quarter, InsurerID, FormatType), the persons of the
    /// selected pack, and the writing of the ticked packs' XML (Windows-1251) into the chosen folder.
    /// </summary>
    public class rsw2014packsViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// One grid row per xmlInfo record. chkBox starts true, so right after loading, both saving
        /// and deleting apply to every pack unless the user unticks some.
        /// </summary>
        public class PackRow
        {
            public bool chkBox { get; set; } = true;
            public long id { get; set; }
            public int? num { get; set; }
            public int? cntDocs { get; set; }
            public int? cntStaff { get; set; }
            public string type { get; set; }
            public string period { get; set; }
            /// <summary>
            /// Left empty when YearKorr is null; otherwise it has the form "QuarterKorr /
            /// YearKorr", like period.
            /// </summary>
            public string korrPer { get; set; }
            public string dateCreated { get; set; }
            public string fileName { get; set; }
        }

        /// <summary>
        /// One row per StaffList record of the selected pack, ordered by Num.
        /// </summary>
        public class StaffRow
        {
            public long id { get; set; }
            public int? num { get; set; }
            public string fio { get; set; }
            public string insNum { get; set; }
        }

        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        public ObservableCollection<PackRow> packsGrid { get; } = new ObservableCollection<PackRow>();
        public ObservableCollection<StaffRow> staffGrid { get; } = new ObservableCollection<StaffRow>();
        private PackRow _SelectedTable;
        /// <summary>
        /// Every assignment, including null and the same row again, refills staffGrid; null leaves
        /// it empty.
        /// </summary>
        public PackRow SelectedTable { get => _SelectedTable; set { _SelectedTable = value; OnPropertyChanged(nameof(SelectedTable)); staffGrid_upd(); } }
        public StaffRow SelectedTable2 { get; set; }
        private int _IndexTable1 = -1;
        public int IndexTable1 { get => _IndexTable1; set { _IndexTable1 = value; OnPropertyChanged(nameof(IndexTable1)); } }
        public int IndexTable2 { get; set; } = -1;
        public int GridSpan { get; set; } = 1;

        private string _PATH;
        /// <summary>
        /// Target folder for Save_Click; it is checked for existence only at save time, not when
        /// set.
        /// </summary>
        public string PATH { get => _PATH; set { _PATH = value; OnPropertyChanged(nameof(PATH)); } }
        public string btntext { get; set; } = "Сохранить в XML";
        public bool IsActiveDelete { get; set; } = true;
        private bool _ShowXMLVisible;
        /// <summary>
        /// Turned on only after a save has written at least one file, and never turned off here.
        /// </summary>
        public bool ShowXMLVisible { get => _ShowXMLVisible; set { _ShowXMLVisible = value; OnPropertyChanged(nameof(ShowXMLVisible)); } }
        /// <summary>The last file written, shown by ShowXML.</summary>
        public string LastFile { get; private set; }

        public ReactiveCommand<Unit, Unit> SelectPath { get; }
        public ReactiveCommand<Unit, Unit> Save_Btn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }
        public ReactiveCommand<Unit, Unit> ShowXML { get; }
        public ReactiveCommand<Unit, Unit> Close_Btn { get; }

        public rsw2014packsViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            SelectPath = ReactiveCommand.CreateFromTask(SelectPath_Click);
            Save_Btn = ReactiveCommand.Create(Save_Click);
            delBtn = ReactiveCommand.Create(Del_Click);
            // LastFile stays null until a save writes a file, so before that the viewer gets null
            // as its file.
            ShowXML = ReactiveCommand.Create(() => _dialogService.ShowDialog_XMLViewer(_mainWindow, null, LastFile));
            Close_Btn = ReactiveCommand.Create(() => _mainWindow?.Close());
            // Uses the current insurer's export folder when one is set, else the application's
            // base directory.
            PATH = !string.IsNullOrEmpty(Options.CurrentInsurerFolders?.exportPath) ? Options.CurrentInsurerFolders.exportPath : AppContext.BaseDirectory;
            packsGrid_upd();
        }

        public void packsGrid_upd()
        {
            try
            {
                // If the query throws, the grid stays cleared and the error is only logged, with
                // no message to the user.
                packsGrid.Clear();
                using var dbxml = new pfrXMLEntities();
                // The four static filter values are copied into locals before the query, which
                // compares every record against them.
                var y = DSW3_CreateXML_Stat.Year; var q = DSW3_CreateXML_Stat.Quarter; var ins = DSW3_CreateXML_Stat.InsurerID; var ft = DSW3_CreateXML_Stat.FormatType;
                foreach (var x in dbxml.xmlInfo.AsNoTracking().Where(x => x.Year == y && x.Quarter == q && x.InsurerID == ins && x.FormatType == ft).OrderBy(x => x.Num).ToList())
                {
                    packsGrid.Add(new PackRow
                    {
                        id = x.ID,
                        num = x.Num,
                        cntDocs = x.CountDoc,
                        cntStaff = x.CountStaff,
                        type = x.DocType,
                        period = x.Quarter + " / " + x.Year,
                        korrPer = x.YearKorr != null ? x.QuarterKorr + " / " + x.YearKorr : "",
                        dateCreated = x.DateCreate?.ToShortDateString() ?? "",
                        fileName = x.FileName,
                    });
                }
                // Picks the first pack, or null when none match; either way the setter refills the
                // staff list.
                SelectedTable = packsGrid.FirstOrDefault();
            }
            catch (Exception ex)
            {
                // The log text has the form ClassName_MethodName_ExceptionMessage.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void staffGrid_upd()
        {
            staffGrid.Clear();
            // With no pack selected the staff list stays empty and the database is not opened.
            if (SelectedTable == null) return;
            using var dbxml = new pfrXMLEntities();
            var id = SelectedTable.id;
            foreach (var s in dbxml.StaffList.AsNoTracking().Where(x => x.XmlInfoID == id).OrderBy(x => x.Num).ToList())
                staffGrid.Add(new StaffRow { id = s.ID, num = s.Num, fio = s.FIO, insNum = s.InsuranceNum });
        }

        private async Task SelectPath_Click()
        {
            var dialog = new OpenFolderDialog();
            string result = await dialog.ShowAsync(_mainWindow);
            // The dialog returns null when cancelled, and then the previous folder is kept.
            if (result != null) PATH = result;
        }

        /// <summary>
        /// Writes the XML of every ticked pack that has one into the folder, named by the pack's
        /// file name, with the Windows-1251 declaration. Returns the files written.
        /// </summary>
        public List<string> SaveTicked(string folder)
        {
            var written = new List<string>();
            // .NET Core and later ship without code page 1251 until this provider is registered;
            // repeating the registration on each call is harmless.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var enc = Encoding.GetEncoding(1251);
            using var dbxml = new pfrXMLEntities();
            foreach (var p in packsGrid.Where(x => x.chkBox))
            {
                // A pack can have several xmlFile rows; the one with the highest ID is taken as
                // the latest.
                var file = dbxml.xmlFile.AsNoTracking().Where(x => x.XmlInfoID == p.id).OrderByDescending(x => x.ID).FirstOrDefault();
                // Ticked packs without stored XML are skipped silently and are not counted as
                // written.
                if (file == null || string.IsNullOrEmpty(file.XmlContent)) continue;
                // The file name comes from the pack row; File.WriteAllText replaces any file of
                // that name already in the folder.
                var path = Path.Combine(folder, p.fileName);
                // The declaration is put in front of the stored content, and the whole text is
                // encoded as Windows-1251.
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"Windows-1251\" standalone=\"yes\"?>\r\n" + file.XmlContent, enc);
                written.Add(path);
            }
            return written;
        }

        private void Save_Click()
        {
            try
            {
                // Checked before anything is written, so a missing folder produces a message and
                // no files.
                if (string.IsNullOrEmpty(PATH) || !Directory.Exists(PATH))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Указанный каталог не существует", "Ok");
                    return;
                }
                var written = SaveTicked(PATH);
                // LastFile becomes the last file in grid order, which is the highest Num among the
                // packs written.
                if (written.Count > 0) { LastFile = written.Last(); ShowXMLVisible = true; }
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение пачек", written.Count > 0 ? "Записано файлов: " + written.Count + "\r\n" + PATH : "Нет отмеченных пачек с данными для записи", "Ok");
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка записи XML-файлов: " + ex.Message, "Ok");
            }
        }

        private async void Del_Click()
        {
            // The ticks decide what is deleted, not SelectedTable; with nothing ticked the method
            // returns before asking.
            var ids = packsGrid.Where(x => x.chkBox).Select(x => x.id).ToList();
            if (ids.Count == 0) return;
            // If the user answers No, nothing is deleted and the grid is not reloaded.
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Удалить отмеченные пачки?", "YesNo")) return;
            using (var dbxml = new pfrXMLEntities())
            {
                // Child rows in xmlFile, StaffList and rsw2014 are queued before their xmlInfo
                // rows, and one SaveChanges below commits them all together.
                dbxml.xmlFile.RemoveRange(dbxml.xmlFile.Where(x => x.XmlInfoID != null && ids.Contains(x.XmlInfoID.Value)));
                dbxml.StaffList.RemoveRange(dbxml.StaffList.Where(x => x.XmlInfoID != null && ids.Contains(x.XmlInfoID.Value)));
                dbxml.rsw2014.RemoveRange(dbxml.rsw2014.Where(x => x.xmlInfo_ID != null && ids.Contains(x.xmlInfo_ID.Value)));
                dbxml.xmlInfo.RemoveRange(dbxml.xmlInfo.Where(x => ids.Contains(x.ID)));
                dbxml.SaveChanges();
            }
            // Reloading drops the deleted packs and selects the first remaining one, which refills
            // the staff list.
            packsGrid_upd();
        }
    }
}
