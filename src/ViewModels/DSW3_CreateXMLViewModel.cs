/*
 * Backs the DSW-3 XML export window, whose options are bindable properties: sign date, sort order,
 * pack limit and size, and first pack number. Start_Btn asks for a folder and calls CreateXML.
 * CreateXML reads the insurer and register rows from pu6Entities, sorts and splits the rows,
 * writes one windows-1251 file per pack and stores each pack with its XML and person list through
 * pfrXMLEntities. Pachka fills the shared DSW3_CreateXML_Stat filter fields first and then opens
 * the packs dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Xml.Linq;
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using ReactiveUI;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views.FormsDSW3;

namespace PU.ViewModels
{
    /// <summary>
    /// Writes the DSW-3 register handed over in DSW3_CreateXML_Stat.dsw3Data to XML packs: one
    /// file per pack of employees, in the ПФР "РеестрДСВ" layout that ImportXML_DSW3 reads back,
    /// each pack also recorded in pfrXML.db3 (FormatType "dsw3") for the packs window.
    /// </summary>
    public class DSW3_CreateXMLViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        Logging log = new Logging();
        /// <summary>
        /// Null when the static slot was empty at construction; both commands then return without
        /// doing anything.
        /// </summary>
        public FormsDSW_3 dsw3Data;

        public ReactiveCommand<Unit, Unit> Start_Btn { get; }
        public ReactiveCommand<Unit, Unit> Pachka { get; }

        public DSW3_CreateXMLViewModel(DSW3_CreateXML mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            Start_Btn = ReactiveCommand.Create(Start_Btn_Click);
            Pachka = ReactiveCommand.Create(Pachka_Click);
            // Read once here, so a register placed in DSW3_CreateXML_Stat later is not seen by
            // this instance.
            dsw3Data = DSW3_CreateXML_Stat.dsw3Data;
            if (dsw3Data != null)
            {
                // The label uses the current culture's short date format.
                dsw3Number = "№ " + dsw3Data.NUMBERPAYMENT + " от " + dsw3Data.DATEPAYMENT.ToShortDateString();
            }
        }

        /// <summary>
        /// Defaults to the value Pereplata_calcs.GetPrevMonthEnd gives for now; CreateXML uses
        /// today only if the user clears it.
        /// </summary>
        private DateTime? _DateUnderwrite = PU.Reports.Pereplata.Pereplata_calcs.GetPrevMonthEnd(DateTime.Now);
        public DateTime? DateUnderwrite { get => _DateUnderwrite; set { _DateUnderwrite = value; OnPropertyChanged(nameof(DateUnderwrite)); } }
        private string _dsw3Number;
        public string dsw3Number { get => _dsw3Number; set { _dsw3Number = value; OnPropertyChanged(nameof(dsw3Number)); } }
        /// <summary>
        /// Starts at 1, so rows are sorted by insurance number unless the user changes it.
        /// </summary>
        private int _sortingDDL = 1;
        /// <summary>
        /// 0 full name, 1 insurance number, 2 personnel number. As in the window's own
        /// spinCountEnabled, the pack size is open only with the limit ticked and sort index 2.
        /// </summary>
        public int sortingDDL { get => _sortingDDL; set { _sortingDDL = value; OnPropertyChanged(nameof(sortingDDL)); splitCntSpinEditorEnable = splitChkBox && sortingDDL == 2; } }
        private bool _splitChkBox;
        /// <summary>
        /// Both setters recompute the enable flag, so the pack size opens whichever of the two
        /// conditions is met last.
        /// </summary>
        public bool splitChkBox { get => _splitChkBox; set { _splitChkBox = value; OnPropertyChanged(nameof(splitChkBox)); splitCntSpinEditorEnable = splitChkBox && sortingDDL == 2; } }
        /// <summary>
        /// Default pack size 300; it is ignored while splitCntSpinEditorEnable is false.
        /// </summary>
        private decimal? _splitCntSpinEditor = 300;
        public decimal? splitCntSpinEditor { get => _splitCntSpinEditor; set { _splitCntSpinEditor = value; OnPropertyChanged(nameof(splitCntSpinEditor)); } }
        private bool _splitCntSpinEditorEnable;
        public bool splitCntSpinEditorEnable { get => _splitCntSpinEditorEnable; set { _splitCntSpinEditorEnable = value; OnPropertyChanged(nameof(splitCntSpinEditorEnable)); } }
        private decimal? _numFrom = 1;
        public decimal? numFrom { get => _numFrom; set { _numFrom = value; OnPropertyChanged(nameof(numFrom)); } }

        /// <summary>
        /// Asks for the folder (the insurer's export folder first) and writes the packs there.
        /// </summary>
        private async void Start_Btn_Click()
        {
            try
            {
                if (dsw3Data == null) { return; }
                // A null CurrentInsurerFolders leaves the dialog's starting Directory null.
                var dialog = new OpenFolderDialog { Directory = Options.CurrentInsurerFolders?.exportPath };
                string folder = await dialog.ShowAsync(_mainWindow);
                // A cancelled dialog gives null or empty, and nothing is written.
                if (string.IsNullOrEmpty(folder)) { return; }
                // CreateXML runs synchronously here, so control returns only after every pack is
                // written and stored.
                List<string> files = CreateXML(folder);
                // An empty list means the register had no staff rows, and no file or pack record
                // was made.
                if (files.Count == 0)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "В реестре нет сотрудников для выгрузки!", "Ok", null);
                    return;
                }
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Выгрузка завершена", "Сформировано файлов: " + files.Count + "\r\n" + folder, "Ok", null);
            }
            catch (Exception ex)
            {
                // Dialog, database and file errors all end here; files and pack records saved
                // before the failure remain.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При формировании XML-файла произошла ошибка! " + ex.Message, "Ok", null);
            }
        }

        /// <summary>
        /// Writes the packs into folder and returns their paths. Rows are sorted by sortingDDL and,
        /// while the pack size is open, cut into packs of splitCntSpinEditor people; packs are
        /// numbered from numFrom. A register without employees writes nothing.
        /// </summary>
        public List<string> CreateXML(string folder)
        {
            List<string> files = new List<string>();
            // The packs are written in windows-1251, which needs the code-page encodings.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            using pu6Entities db = new pu6Entities();
            // First throws when no Insurer row matches InsurerID, and Start_Btn_Click's catch
            // reports it.
            Insurer ins = db.Insurer.First(x => x.ID == dsw3Data.InsurerID);
            // Include loads each row's Staff, which the sorting and every element below read;
            // sorting then happens in memory.
            var rows = db.FormsDSW_3_Staff.Where(x => x.FormsDSW_3_ID == dsw3Data.ID).Include(x => x.Staff).ToList();
            // Index 0, or any value other than 1 and 2, sorts by last, first and middle name.
            switch (sortingDDL)
            {
                case 1: rows = rows.OrderBy(x => x.Staff.InsuranceNumber).ToList(); break;
                case 2: rows = rows.OrderBy(x => x.Staff.TabelNumber).ToList(); break;
                default: rows = rows.OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName).ThenBy(x => x.Staff.MiddleName).ToList(); break;
            }
            // E.g. 650 rows with the limit open and size 300 give packs of 300, 300 and 50, and
            // with the limit closed there is one pack of 650. Math.Max keeps the step at least 1
            // for an empty register, and the cast drops any fraction of the size.
            int packSize = splitCntSpinEditorEnable && splitCntSpinEditor > 0 ? (int)splitCntSpinEditor : Math.Max(rows.Count, 1);
            // A fractional numFrom is truncated, and null starts at 1.
            int packNum = (int)(numFrom ?? 1);
            string regNum = Utils.ParseRegNum(ins.RegNum);
            // One date string, dd.MM.yyyy, is shared by the inventory and register of every pack.
            string date = (DateUnderwrite ?? DateTime.Today).ToString("dd.MM.yyyy");
            // start and packNum advance together, so pack k (from 0) begins at row k*packSize and
            // is numbered numFrom+k.
            for (int start = 0; start < rows.Count; start += packSize, packNum++)
            {
                var pack = rows.Skip(start).Take(packSize).ToList();
                // The pack number is padded to five digits (7 becomes 00007), here and in
                // НомерПачки.
                string fileName = String.Format("PFR-700-Y-{0}-ORG-{1}-DCK-{2}-DPT-000000-DCK-00000.XML", dsw3Data.YEAR, regNum, packNum.ToString().PadLeft(5, '0'));
                // The register is item 2 of the pack, after the inventory numbered 1.
                XElement reestr = new XElement("РеестрДСВ",
                    new XElement("НомерВпачке", 2),
                    new XElement("Год", dsw3Data.YEAR),
                    new XElement("ПлатежноеПоручение",
                        new XElement("НомерПоручения", dsw3Data.NUMBERPAYMENT),
                        new XElement("ДатаПоручения", dsw3Data.DATEPAYMENT.ToString("dd.MM.yyyy")),
                        new XElement("ДатаИсполненияПоручения", dsw3Data.DATEEXECUTPAYMENT.ToString("dd.MM.yyyy"))),
                    new XElement("КоличествоЗЛ", pack.Count));
                // НомерПП restarts at 1 in every pack.
                int num = 0;
                foreach (FormsDSW_3_Staff row in pack)
                {
                    // XElement skips null content, so Отчество and КПП appear only when present.
                    // Null sums are written as 0.00 with a point separator whatever the culture.
                    reestr.Add(new XElement("РЕЕСТР_ДСВ_РАБОТОДАТЕЛЬ",
                        new XElement("НомерПП", ++num),
                        new XElement("СтраховойНомер", Utils.ParseSNILS(row.Staff.InsuranceNumber, row.Staff.ControlNumber)),
                        new XElement("ФИО",
                            new XElement("Фамилия", row.Staff.LastName),
                            new XElement("Имя", row.Staff.FirstName),
                            string.IsNullOrEmpty(row.Staff.MiddleName) ? null : new XElement("Отчество", row.Staff.MiddleName)),
                        new XElement("СуммаДСВРаботника", (row.SUMFEEPFR_EMPLOYERS ?? 0).ToString("0.00", CultureInfo.InvariantCulture)),
                        new XElement("СуммаВзносовРаботодателя", (row.SUMFEEPFR_PAYER ?? 0).ToString("0.00", CultureInfo.InvariantCulture))));
                }
                reestr.Add(new XElement("ДатаСоставления", date));
                // The composer block comes from the same insurer row, so it is identical in every
                // pack.
                XElement composer = new XElement("СоставительПачки",
                    new XElement("НалоговыйНомер", new XElement("ИНН", ins.INN), string.IsNullOrEmpty(ins.KPP) ? null : new XElement("КПП", ins.KPP)),
                    new XElement("НаименованиеОрганизации", ins.Name),
                    new XElement("НаименованиеКраткое", ins.NameShort),
                    new XElement("РегистрационныйНомер", regNum));
                // The declaration names windows-1251, the same code page the StreamWriter below
                // uses.
                XDocument doc = new XDocument(new XDeclaration("1.0", "windows-1251", null),
                    new XElement("ФайлПФР",
                        new XElement("ИмяФайла", fileName),
                        new XElement("ЗаголовокФайла",
                            new XElement("ВерсияФормата", "07.00"),
                            new XElement("ТипФайла", "ВНЕШНИЙ"),
                            new XElement("ПрограммаПодготовкиДанных", new XElement("НазваниеПрограммы", "ПУ")),
                            new XElement("ИсточникДанных", "СТРАХОВАТЕЛЬ")),
                        new XElement("ПачкаВходящихДокументов",
                            new XElement("ВХОДЯЩАЯ_ОПИСЬ",
                                new XElement("НомерВпачке", 1),
                                new XElement("ТипВходящейОписи", "ОПИСЬ ПАЧКИ"),
                                composer,
                                new XElement("НомерПачки", new XElement("Основной", packNum.ToString().PadLeft(5, '0'))),
                                new XElement("СоставДокументов",
                                    new XElement("Количество", 1),
                                    new XElement("НаличиеДокументов", new XElement("ТипДокумента", "РЕЕСТР_ДСВ_РАБОТОДАТЕЛЬ"), new XElement("Количество", pack.Count))),
                                new XElement("ДатаСоставления", date)),
                            reestr)));
                string path = Path.Combine(folder, fileName);
                // An existing file with the same name, from the same year, registration number and
                // pack number, is overwritten.
                using (var writer = new StreamWriter(path, false, System.Text.Encoding.GetEncoding(1251)))
                {
                    doc.Save(writer);
                }
                files.Add(path);
                // The pack and its persons are also kept among the made packs (pfrXML.db3), as the
                // RSW-1 packs are, for "Просмотр пачек".
                using (pfrXMLEntities dbxml = new pfrXMLEntities())
                {
                    // Quarter 0 and FormatType dsw3 are the values Pachka_Click puts in
                    // DSW3_CreateXML_Stat.
                    var pach = new xmlInfo { Num = packNum, CountDoc = 1, CountStaff = pack.Count, DocType = "ДСВ-3", SourceID = dsw3Data.ID, Year = dsw3Data.YEAR, Quarter = 0, DateCreate = DateUnderwrite ?? DateTime.Today, FileName = fileName, UniqGUID = Guid.NewGuid(), InsurerID = dsw3Data.InsurerID, FormatType = "dsw3" };
                    dbxml.xmlInfo.Add(pach);
                    // XDocument.ToString omits the XML declaration, so the stored text lacks the
                    // file's first line.
                    dbxml.xmlFile.Add(new xmlFile { xmlInfo = pach, XmlContent = doc.ToString() });
                    // Num restarts at 1 per pack, matching НомерПП in the file.
                    dbxml.StaffList.AddRange(pack.Select((row, i) => new StaffList { Num = i + 1, FIO = row.Staff.LastName + " " + row.Staff.FirstName + " " + row.Staff.MiddleName, StaffID = row.StaffID, InsuranceNum = Utils.ParseSNILS(row.Staff.InsuranceNumber, row.Staff.ControlNumber), DateCreate = pach.DateCreate, xmlInfo = pach }));
                    // One save per pack, so packs written before a failure stay recorded.
                    dbxml.SaveChanges();
                }
            }
            return files;
        }

        /// <summary>
        /// Opens the packs window filtered to this register's year and insurer.
        /// </summary>
        private void Pachka_Click()
        {
            if (dsw3Data == null) { return; }
            // The filter fields are set on the shared static class before the dialog opens.
            DSW3_CreateXML_Stat.Year = dsw3Data.YEAR;
            DSW3_CreateXML_Stat.Quarter = 0;
            DSW3_CreateXML_Stat.InsurerID = dsw3Data.InsurerID;
            DSW3_CreateXML_Stat.FormatType = "dsw3";
            _dialogService.ShowDialog_rsw2014packs(_mainWindow, null);
        }
    }
}
