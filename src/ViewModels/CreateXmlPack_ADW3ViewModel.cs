/*
 * Builds ADW-3 XML files for an insurer's staff and saves one file per stored ADW-3 form into a
 * chosen folder. The constructor wires three commands and calls Load. Load fills the staff-scope
 * drop-down, restores the saved folder and derives the six-character office code from the
 * insurer's registration number. startBtn_Click checks those inputs, resolves the staff IDs, loads
 * their forms and builds an XDocument for each form. Missing fields are filled from the latest
 * ADW-2 and the first ADW-1 of the same person. The Options.ecpcheck flag picks between two
 * layouts that differ in root element, namespaces and file prefix.
 */
using Avalonia.Controls;
using DynamicData;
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
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace PU.ViewModels
{
    /// <summary>
    /// View model behind the ADW-3 export window. It shares one pu6Entities context, the selected
    /// scope, the folder and the resolved insurer across its handlers. Settings are persisted when
    /// the window closes.
    /// </summary>
    public class CreateXmlPack_ADW3ViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region Команды

        /// <summary>
        /// Bound to the start button. It runs startBtn_Click, which validates the inputs and writes
        /// the files.
        /// </summary>
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> startBtn { get; }
        /// <summary>
        /// Runs pathBtn_Click, which opens a folder picker and stores the chosen folder in
        /// pathBrowser.
        /// </summary>
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> pathBtn { get; }
        /// <summary>
        /// Opens the viewer on pathBrowserXML, the last file written. The view is expected to show
        /// it only after ShowXMLVisible turns true.
        /// </summary>
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ShowXML { get; }

        /// <summary>
        /// Assignable close callback for the view; nothing in this class invokes it.
        /// </summary>
        public Action CloseAction { get; set; }

        #endregion Команды

        #region Свойства

        #region Строковый тип

        /// <summary>
        /// Zero-based index of the selected scope item. 0 means all staff of the insurer, 1 the
        /// current record and 2 the selected records, matching the DropList order added in Load.
        /// </summary>
        private int _switchStaffListDDL_Ind;

        /// <summary>
        /// Target folder for the generated files. A null value makes startBtn_Click refuse to
        /// export.
        /// </summary>
        private string? _pathBrowser;

        /// <summary>
        /// Six-character office code placed in every file name. Load derives it from the insurer's
        /// RegNum, and startBtn_Click rejects it unless its trimmed length is exactly 6.
        /// </summary>
        private string? _codeTOPFRTextBox;

        /// <summary>
        /// When true, Load restores the saved folder instead of keeping the insurer's default
        /// export path.
        /// </summary>
        private bool _remainChkbox;

        /// <summary>
        /// Selected DropList object. Scope decisions in startBtn_Click read the index, not this
        /// object.
        /// </summary>
        private DropList _switchStaffListDDL_Sel;

        /// <summary>
        /// Becomes true after a file is written, revealing the ShowXML button.
        /// </summary>
        private bool _ShowXMLVisible;

        #endregion Строковый тип

        /// <summary>
        /// Each setter below stores the value and raises OnPropertyChanged with its own name so
        /// bound controls refresh. The notification fires even when the value is unchanged.
        /// </summary>
        public int switchStaffListDDL_Ind
        {
            get => _switchStaffListDDL_Ind;
            set { _switchStaffListDDL_Ind = value; OnPropertyChanged(nameof(switchStaffListDDL_Ind)); }
        }

        /// <summary>
        /// Changed by Load, by pathBtn_Click and by the UI. Save_Settings writes it back on close.
        /// </summary>
        public string? pathBrowser
        {
            get => _pathBrowser;
            set { _pathBrowser = value; OnPropertyChanged(nameof(pathBrowser)); }
        }

        /// <summary>
        /// Holds the office code. It is used trimmed both in validation and in file names.
        /// </summary>
        public string? codeTOPFRTextBox
        {
            get => _codeTOPFRTextBox;
            set { _codeTOPFRTextBox = value; OnPropertyChanged(nameof(codeTOPFRTextBox)); }
        }

        /// <summary>
        /// Load sets this from saved settings before it reads the saved path. The order matters,
        /// because the path is restored only when this is already true.
        /// </summary>
        public bool remainChkbox
        {
            get => _remainChkbox;
            set { _remainChkbox = value; OnPropertyChanged(nameof(remainChkbox)); }
        }

        /// <summary>
        /// Selected scope item as an object, alongside the index property.
        /// </summary>
        public DropList switchStaffListDDL_Sel
        {
            get => _switchStaffListDDL_Sel;
            set { _switchStaffListDDL_Sel = value; OnPropertyChanged(nameof(switchStaffListDDL_Sel)); }
        }

        /// <summary>
        /// Set to true inside the per-form loop, so it stays true once any file has been saved.
        /// </summary>
        public bool ShowXMLVisible
        {
            get => _ShowXMLVisible;
            set { _ShowXMLVisible = value; OnPropertyChanged(nameof(ShowXMLVisible)); }
        }

        #region Объекты

        /// <summary>
        /// Items for the scope drop-down. Load appends three entries, so opening the window twice
        /// in one instance would duplicate them.
        /// </summary>
        private ObservableCollection<DropList> _switchStaffListDDL_Items = new ObservableCollection<DropList>();
        public ObservableCollection<DropList> switchStaffListDDL_Items
        {
            get => _switchStaffListDDL_Items;
            set { _switchStaffListDDL_Items = value; OnPropertyChanged(nameof(switchStaffListDDL_Items)); }
        }

        /// <summary>
        /// Staff IDs passed in by the caller for the "selected records" scope. startBtn_Click
        /// rejects that scope when this is null or empty.
        /// </summary>
        public List<long>? staffList_temp { get; set; }
        /// <summary>
        /// Staff ID for the "current record" scope. Zero means no current record, and that scope is
        /// rejected.
        /// </summary>
        public long currentStaffId;
        /// <summary>
        /// Full path of the most recently saved XML file. With several forms it ends up pointing at
        /// the last one written.
        /// </summary>
        public string pathBrowserXML { get; set; }

        #endregion Объекты

        #endregion Свойства

        #region Методы        

        #region Конструктор

        /// <summary>
        /// Shows message boxes, the XML viewer and other dialogs over _mainWindow.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Owner window for dialogs. Its Name is also the key for saved window settings and its
        /// Closed event triggers Save_Settings.
        /// </summary>
        private Avalonia.Controls.Window _mainWindow;
        /// <summary>
        /// ADW-3 forms loaded by startBtn_Click, including Staff and Staff.Countries. It is
        /// replaced on each successful run.
        /// </summary>
        private List<FormsADW_3> ADW3List = new List<FormsADW_3>();
        /// <summary>
        /// Current insurer, loaded in Load by Options.InsID. It supplies the office code and the
        /// Составитель block of every file.
        /// </summary>
        private Insurer ins;
        /// <summary>
        /// One database context per view model, used for every query in Load and startBtn_Click.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();

        /// <summary>
        /// StaffId and staffList feed the "current" and "selected" scopes. Defaults of 0 and null
        /// leave those scopes unusable until validation rejects them. Any exception, including one
        /// from Load, is caught and logged, so the window still opens with partly initialised
        /// state.
        /// </summary>
        public CreateXmlPack_ADW3ViewModel(Avalonia.Controls.Window mainWindow, long StaffId = 0, List<long>? staffList = null)
        {
            try
            {
                _mainWindow = mainWindow;

                // Creates its own DialogService instead of receiving one.
                _dialogService = new DialogService();

                #region Команды

                // ReactiveCommand.Create wraps each handler as a synchronous command. For the
                // async void handlers the command completes at their first await, not when the
                // work ends.
                startBtn = ReactiveCommand.Create(startBtn_Click);
                pathBtn = ReactiveCommand.Create(pathBtn_Click);
                ShowXML = ReactiveCommand.Create(ShowXML_Click);

                #endregion Команды

                // Stored before Load runs so the scope state is in place. Load itself does not
                // read these values.
                this.currentStaffId = StaffId;
                this.staffList_temp = staffList;

                // Load must run after _mainWindow is assigned, because it looks up saved settings
                // by the window's Name.
                Load();

                #region Сохранение и загрузка настроек окна

                // Save_Settings is subscribed for every close, so the folder and checkbox state
                // persist even when no file was generated.
                if (_mainWindow != null)
                    _mainWindow.Closed += (s, e) => { Save_Settings(); };

                #endregion Сохранение и загрузка настроек окна
            }
            catch (System.Exception ex)
            {
                // Log entry in the form ClassName_MethodName_message, for example
                // "CreateXmlPack_ADW3ViewModel_.ctor_<message>".
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);

            }
        }

        #endregion Конструктор

        /// <summary>
        /// Загрузка
        /// </summary>
        private void Load()
        {
            // IDs run 1 to 3 while the bound index runs 0 to 2. startBtn_Click switches on the
            // index, so the insertion order here defines the meaning of each scope.
            switchStaffListDDL_Items.Add(new DropList() { ID = 1, Drop = "По всем записям" });
            switchStaffListDDL_Items.Add(new DropList() { ID = 2, Drop = "По текущей записи" });
            switchStaffListDDL_Items.Add(new DropList() { ID = 3, Drop = "По выделенным записям" });

            // Default folder comes from the current insurer's export path and may be replaced by
            // the saved value below.
            pathBrowser = Options.CurrentInsurerFolders.exportPath;

            // Saved settings are matched by window Name. Without a matching entry the checkbox
            // stays false and the default path stays.
            if (Options.formParams.Any(x => x.name == _mainWindow.Name))
            {
                FormParams frmParams = Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Name);
                try
                {
                    // Only remainChkbox and pathBrowser are read back. remainChkbox has to appear
                    // earlier in windowData than pathBrowser, which Save_Settings guarantees by
                    // adding it first. Any exception in this loop is swallowed and leaves the
                    // defaults.
                    foreach (WindowData windata in frmParams.windowData)
                    {
                        switch (windata.control)
                        {
                            case "remainChkbox":
                                // Only the exact lowercase string "true" turns the checkbox on,
                                // matching what Save_Settings writes.
                                remainChkbox = windata.value == "true"; break;
                            case "pathBrowser":
                                // The saved path is applied only when the checkbox was restored as
                                // true. An unchecked box keeps the insurer's export path.
                                if (remainChkbox) pathBrowser = windata.value; break;
                        }
                    }
                }
                catch { }
            }

            // First throws if no insurer has Options.InsID. Inside the constructor that exception
            // ends up in the log.
            ins = db.Insurer.First(x => x.ID == Options.InsID);
            // Dashes are removed and the first six characters kept, for example "087-001-000123"
            // becomes "087001000123" and then "087001". Fewer than six remaining characters make
            // Substring throw. This runs after the settings loop, so a saved code never replaces
            // the derived one.
            codeTOPFRTextBox = ins.RegNum.Replace("-", "").Substring(0, 6);
        }

        #region Выполнение

        /// <summary>
        /// Выполнить / Отправить
        /// </summary>
        private async void startBtn_Click()
        {
            // Only the length of the trimmed text is checked, not whether the characters are
            // digits, although the message asks for six digits.
            if (codeTOPFRTextBox.Trim().Length != 6)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Код ТО СФР должен состоять из 6 цифр!", "Ok", null);
                return;
            }
            // Index 2 (selected) needs a non-empty staffList_temp, and index 1 (current) needs a
            // non-zero currentStaffId. Index 0 has no precondition here and is checked later by
            // the form query.
            if ((switchStaffListDDL_Ind == 2 && (staffList_temp == null || (staffList_temp != null && !staffList_temp.Any()))) ||
                (switchStaffListDDL_Ind == 1 && currentStaffId == 0))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Пустой список сотрудников для формирования! Необходимо выбрать сотрудников!", "Ok", null);
                return;
            }

            List<long> staffList = new List<long>();

            // Turns the chosen scope into staff IDs. Any other index leaves the list empty, and
            // the form query below then reports that nothing was found.
            switch (switchStaffListDDL_Ind)
            {
                // All staff of the current insurer, selected by ID in the database.
                case 0: staffList = db.Staff.Where(x => x.InsurerID == Options.InsID).Select(x => x.ID).ToList(); break;
                case 1: staffList.Add(currentStaffId); break;
                // Uses the caller's list directly rather than a copy.
                case 2: staffList = staffList_temp; break;
            }

            // Contains on a local list is translated into an SQL IN filter on StaffID. Forms
            // without a StaffID never match. If no form matches, a message is shown and nothing is
            // written.
            if (db.FormsADW_3.Any(x => x.StaffID.HasValue && staffList.Contains(x.StaffID.Value)))
            {
                // Staff and Staff.Countries are loaded eagerly so the builder can read the
                // person's fields and country code without further queries. A staff member with
                // several ADW-3 forms gets one file per form.
                ADW3List = db.FormsADW_3.Where(x => x.StaffID.HasValue && staffList.Contains(x.StaffID.Value))
                    .Include(x => x.Staff)
                    .ThenInclude(x => x.Countries).ToList();
            }
            else
            {
                // This case also covers scope 0 when the insurer has no staff or none of them has
                // an ADW-3 form.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Пустой список сотрудников для формирования! Нет заполненных анкет АДВ-3.", "Ok", null);
                return;
            }

            // A null folder stops the whole export. An empty string is not caught here and leads
            // to a relative path.
            if (pathBrowser != null)
            {
                // Each form is built and saved on its own. An exception in one form shows an error
                // and moves to the next, so one bad record does not stop the others.
                foreach (FormsADW_3 adw in ADW3List)
                {
                    // Latest ADW-2 of the same person, by highest ID, used as the second fallback
                    // source. It may be null.
                    FormsADW_2 adw2 = db.FormsADW_2.OrderByDescending(x => x.ID).FirstOrDefault(x => x.StaffID == adw.StaffID);
                    // ADW-1 of the same person, the first match without an explicit order, used as
                    // the last fallback. It may be null.
                    FormsADW_1 adw1 = db.FormsADW_1.FirstOrDefault(x => x.StaffID == adw.StaffID);
                    try
                    {
                        // Options.ecpcheck chooses the layout. True produces the ЭДСФР root with
                        // the СФР_ file prefix and also writes КодЗАГС. False produces the ЭДПФР
                        // root with the ПФР_ prefix and other namespace URIs.
                        if (Options.ecpcheck)
                        {
                            #region формат с XML-подписью

                            // The same GUID goes into the file name and the GUID element of the
                            // service block, tying the file to its content.
                            Guid esdsosGuid = Guid.NewGuid();
                            // Gives, for example, "СФР_087001_АДВ-3_" plus today's date in
                            // yyyyMMdd plus the GUID plus ".XML". The fresh GUID keeps names of
                            // forms saved on the same day distinct.
                            string esdsfileName = String.Format("СФР_{0}_АДВ-3_{1}_{2}.XML", codeTOPFRTextBox.Trim(), DateTime.Now.ToString("yyyyMMdd"), esdsosGuid);

                            // Namespaces used for element names below. The form body uses the
                            // first one, shared person fields the second and the GUID and
                            // timestamp the third.
                            XNamespace dsoUT6_UT = "http://пф.рф/АДВ-3/2023-01-10";
                            XNamespace dsoUT6_UT2 = "http://пф.рф/УТ/2023-01-10";
                            XNamespace dsoUT6_UT3 = "http://пф.рф/АФ/2023-01-10";
                            XNamespace dsoUT6_UT4 = "http://iis.ecp.ru/SignInfo/2023-01-10";
                            XNamespace dsoUT6_UT6 = "http://www.w3.org/2000/09/xmldsig#";
                            XNamespace dsoUT6_UT7 = "http://www.w3.org/2001/XMLSchema-instance";
                            // The xmlns attributes bind fixed prefixes on the root, so the saved
                            // file uses these prefixes instead of generated ones.
                            XDocument esdsos = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                                new XElement(dsoUT6_UT + "ЭДСФР",
                                    new XAttribute(XNamespace.Xmlns + "УТ6", dsoUT6_UT2.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "АФ6", dsoUT6_UT3.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "sig", dsoUT6_UT4.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "ns1", dsoUT6_UT6.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "xsi", dsoUT6_UT7.NamespaceName)
                                )
                            );

                            // Body element that collects the person's data in the order it is
                            // added below. The order of the Add calls defines the element order in
                            // the file.
                            XElement bodyADW3 = new XElement(dsoUT6_UT + "АДВ-3");

                            // Birth certificate details come from the first source with a
                            // non-blank Akt_Num: the ADW-3 form, then the ADW-2, then the ADW-1.
                            // Without any, no АктоваяЗапись element is written.
                            if (!String.IsNullOrWhiteSpace(adw.Akt_Num))
                            {
                                // A null date becomes an empty Дата element. The ternary yields
                                // null when Akt_Code is blank, and LINQ to XML ignores null
                                // content, so КодЗАГС is then omitted.
                                XElement ActNumberADW3 = new XElement(dsoUT6_UT + "АктоваяЗапись",
                                            new XElement(dsoUT6_UT + "РеквизитыДокумента",
                                                new XElement(dsoUT6_UT2 + "Дата", adw.Akt_Date == null ? "" : adw.Akt_Date.Value.ToString("yyyy-MM-dd")),
                                                new XElement(dsoUT6_UT2 + "Номер", adw.Akt_Num)
                                                ),
                                            new XElement(dsoUT6_UT2 + "Наименование", adw.Akt_Org),
                                            !String.IsNullOrWhiteSpace(adw.Akt_Code) ? new XElement(dsoUT6_UT + "КодЗАГС", adw.Akt_Code) : null
                                        );
                                bodyADW3.Add(ActNumberADW3);
                            }
                            else if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Akt_Num))
                            {
                                // Same structure as above, filled from the latest ADW-2.
                                XElement ActNumberADW3 = new XElement(dsoUT6_UT + "АктоваяЗапись",
                                            new XElement(dsoUT6_UT + "РеквизитыДокумента",
                                                new XElement(dsoUT6_UT2 + "Дата", adw2.Akt_Date == null ? "" : adw2.Akt_Date.Value.ToString("yyyy-MM-dd")),
                                                new XElement(dsoUT6_UT2 + "Номер", adw2.Akt_Num)
                                                ),
                                            new XElement(dsoUT6_UT2 + "Наименование", adw2.Akt_Org),
                                            !String.IsNullOrWhiteSpace(adw2.Akt_Code) ? new XElement(dsoUT6_UT + "КодЗАГС", adw2.Akt_Code) : null
                                        );
                                bodyADW3.Add(ActNumberADW3);
                            }
                            else if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Akt_Num))
                            {
                                // Same structure, filled from the ADW-1 as the last source.
                                XElement ActNumberADW3 = new XElement(dsoUT6_UT + "АктоваяЗапись",
                                            new XElement(dsoUT6_UT + "РеквизитыДокумента",
                                                new XElement(dsoUT6_UT2 + "Дата", adw1.Akt_Date == null ? "" : adw1.Akt_Date.Value.ToString("yyyy-MM-dd")),
                                                new XElement(dsoUT6_UT2 + "Номер", adw1.Akt_Num)
                                                ),
                                            new XElement(dsoUT6_UT2 + "Наименование", adw1.Akt_Org),
                                            !String.IsNullOrWhiteSpace(adw1.Akt_Code) ? new XElement(dsoUT6_UT + "КодЗАГС", adw1.Akt_Code) : null
                                        );
                                bodyADW3.Add(ActNumberADW3);
                            }

                            // ИНН and СНИЛС are taken only from the staff record and omitted when
                            // blank. The СНИЛС text is built by Utils.ParseSNILS from the
                            // insurance and control numbers.
                            if (!String.IsNullOrWhiteSpace(adw.Staff.INN))
                            {
                                bodyADW3.Add(new XElement(dsoUT6_UT + "ИНН", adw.Staff.INN));
                            }
                            if (!String.IsNullOrWhiteSpace(adw.Staff.InsuranceNumber))
                            {
                                bodyADW3.Add(new XElement(dsoUT6_UT2 + "СНИЛС",
                                    Utils.ParseSNILS(adw.Staff.InsuranceNumber, adw.Staff.ControlNumber)));
                            }

                            // Name parts are added only when non-blank, but the ФИО element itself
                            // is always written, possibly empty.
                            XElement Family = new XElement(dsoUT6_UT2 + "ФИО");
                            if (!String.IsNullOrWhiteSpace(adw.Staff.LastName))
                            {
                                Family.Add(new XElement(dsoUT6_UT2 + "Фамилия", adw.Staff.LastName));
                            }
                            if (!String.IsNullOrWhiteSpace(adw.Staff.FirstName))
                            {
                                Family.Add(new XElement(dsoUT6_UT2 + "Имя", adw.Staff.FirstName));
                            }
                            if (!String.IsNullOrWhiteSpace(adw.Staff.MiddleName))
                            {
                                Family.Add(new XElement(dsoUT6_UT2 + "Отчество", adw.Staff.MiddleName));
                            }
                            bodyADW3.Add(Family);

                            // Null sex gives an empty element, 0 gives "М" and any other value
                            // gives "Ж".
                            bodyADW3.Add(new XElement(dsoUT6_UT2 + "Пол", adw.Staff.Sex == null ? "" : adw.Staff.Sex == 0 ? "М" : "Ж"));

                            // A special birth date is used only when the latest ADW-2 has
                            // Type_DateBirth equal to 1. Otherwise the staff record's full birth
                            // date is written if present.
                            if (adw2 != null && adw2.Type_DateBirth != null && adw2.Type_DateBirth == 1)
                            {
                                XElement specialDate = new XElement(dsoUT6_UT2 + "ДатаРожденияОсобая");
                                // Day is written only within 1 to 31 and month only within 1 to
                                // 12. Year is always written, even when null, which gives an empty
                                // Год element.
                                if (adw2.DateBirthDay_Os != null && adw2.DateBirthDay_Os <= 31 && adw2.DateBirthDay_Os > 0)
                                {
                                    specialDate.Add(new XElement(dsoUT6_UT2 + "День", adw2.DateBirthDay_Os));
                                }
                                if (adw2.DateBirthMonth_Os != null && adw2.DateBirthMonth_Os <= 12 && adw2.DateBirthMonth_Os > 0)
                                {
                                    specialDate.Add(new XElement(dsoUT6_UT2 + "Месяц", adw2.DateBirthMonth_Os));
                                }
                                specialDate.Add(new XElement(dsoUT6_UT2 + "Год", adw2.DateBirthYear_Os));
                                bodyADW3.Add(specialDate);
                            }
                            else
                            {
                                // With no special date and no staff birth date, no birth date
                                // element is written.
                                if (adw.Staff.DateBirth != null)
                                {
                                    bodyADW3.Add(new XElement(dsoUT6_UT2 + "ДатаРождения",
                                        adw.Staff.DateBirth.Value.ToString("yyyy-MM-dd")));
                                }
                            }

                            // Place type falls back from ADW-2 to ADW-1 and then to 0, taking the
                            // first value above zero.
                            XElement placeBirthday = new XElement(dsoUT6_UT2 + "МестоРождения",
                                new XElement(dsoUT6_UT2 + "Тип",
                                    adw2 != null && adw2.Type_PlaceBirth > 0 ? adw2.Type_PlaceBirth :
                                    adw1 != null && adw1.Type_PlaceBirth > 0 ? adw1.Type_PlaceBirth : 0
                                    )
                            );

                            // Each place part comes from the ADW-2 when non-blank there, otherwise
                            // from the ADW-1, and is trimmed. Parts are chosen independently, so a
                            // city from one form can be paired with a region from the other.
                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Punkt))
                            {
                                placeBirthday.Add(new XElement(dsoUT6_UT2 + "Город", adw2.Punkt.Trim()));
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Punkt))
                            {
                                placeBirthday.Add(new XElement(dsoUT6_UT2 + "Город", adw1.Punkt.Trim()));
                            }
                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Distr))
                            {
                                placeBirthday.Add(new XElement(dsoUT6_UT2 + "Район", adw2.Distr.Trim()));
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Distr))
                            {
                                placeBirthday.Add(new XElement(dsoUT6_UT2 + "Район", adw1.Distr.Trim()));
                            }
                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Region))
                            {
                                placeBirthday.Add(new XElement(dsoUT6_UT2 + "Регион", adw2.Region.Trim()));
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Region))
                            {
                                placeBirthday.Add(new XElement(dsoUT6_UT2 + "Регион", adw1.Region.Trim()));
                            }
                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Country))
                            {
                                placeBirthday.Add(new XElement(dsoUT6_UT2 + "Страна", adw2.Country.Trim()));
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Country))
                            {
                                placeBirthday.Add(new XElement(dsoUT6_UT2 + "Страна", adw1.Country.Trim()));
                            }

                            bodyADW3.Add(placeBirthday);

                            // Гражданство is always added. It stays empty when the staff record
                            // has no country.
                            XElement citizen = new XElement(dsoUT6_UT2 + "Гражданство");

                            if (adw.Staff.CountriesID != null)
                            {
                                // Country code "643" gives type 1 only. Any other code gives type
                                // 2 together with the country's name and code. This relies on
                                // Countries having been included by the query above.
                                if (adw.Staff.Countries.Code == "643")
                                {
                                    citizen.Add(new XElement(dsoUT6_UT2 + "Тип", 1));
                                }
                                else
                                {
                                    citizen.Add(new XElement(dsoUT6_UT2 + "Тип", 2),
                                        new XElement(dsoUT6_UT2 + "Государство",
                                            new XElement(dsoUT6_UT2 + "Наименование", adw.Staff.Countries.Name),
                                            new XElement(dsoUT6_UT2 + "КодСтраны", adw.Staff.Countries.Code)
                                        ));
                                }
                            }

                            bodyADW3.Add(citizen);

                            // Registration address comes from the first source with a non-blank
                            // Reg_Addr (ADW-3, ADW-2, ADW-1). It is written as index, a comma and
                            // the trimmed address, for example "123456,street 1". A null index
                            // leaves a leading comma.
                            if (!String.IsNullOrWhiteSpace(adw.Reg_Addr))
                            {
                                bodyADW3.Add(new XElement(dsoUT6_UT2 + "АдресРегистрации",
                                    new XElement(dsoUT6_UT2 + "Неструктурированный",
                                        (adw.Reg_Index + "," + adw.Reg_Addr.Trim())
                                    )));
                            }
                            else if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Reg_Addr))
                            {
                                bodyADW3.Add(new XElement(dsoUT6_UT2 + "АдресРегистрации",
                                    new XElement(dsoUT6_UT2 + "Неструктурированный",
                                        (adw2.Reg_Index + "," + adw2.Reg_Addr.Trim())
                                    )));
                            }
                            else if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Reg_Addr))
                            {
                                bodyADW3.Add(new XElement(dsoUT6_UT2 + "АдресРегистрации",
                                    new XElement(dsoUT6_UT2 + "Неструктурированный",
                                        (adw1.Reg_Index + "," + adw1.Reg_Addr.Trim())
                                    )));
                            }

                            // Actual address follows the same three-source fallback and
                            // index-comma-address format as the registration address.
                            if (!String.IsNullOrWhiteSpace(adw.Fakt_Addr))
                            {
                                bodyADW3.Add(new XElement(dsoUT6_UT2 + "АдресФактический",
                                    new XElement(dsoUT6_UT2 + "Неструктурированный",
                                        (adw.Fakt_Index + "," + adw.Fakt_Addr.Trim())
                                    )));
                            }
                            else if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Fakt_Addr))
                            {
                                bodyADW3.Add(new XElement(dsoUT6_UT2 + "АдресФактический",
                                    new XElement(dsoUT6_UT2 + "Неструктурированный",
                                        (adw2.Fakt_Index + "," + adw2.Fakt_Addr.Trim())
                                    )));
                            }
                            else if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Fakt_Addr))
                            {
                                bodyADW3.Add(new XElement(dsoUT6_UT2 + "АдресФактический",
                                    new XElement(dsoUT6_UT2 + "Неструктурированный",
                                        (adw1.Fakt_Index + "," + adw1.Fakt_Addr.Trim())
                                    )));
                            }

                            // Phones come only from the ADW-2, then the ADW-1, and not from the
                            // ADW-3 form.
                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Phone))
                            {
                                XElement telephone = new XElement(dsoUT6_UT2 + "Телефоны");
                                // Split on commas without trimming. "111, 222" gives Телефон
                                // elements "111" and " 222", and an empty piece becomes an empty
                                // element.
                                string[] arrayTelephone = adw2.Phone.Split(',');
                                for (int i = 0; i < arrayTelephone.Length; i++)
                                {
                                    string telNumber = arrayTelephone[i];
                                    telephone.Add(new XElement(dsoUT6_UT2 + "Телефон", telNumber));
                                }
                                bodyADW3.Add(telephone);
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Phone))
                            {
                                XElement telephone = new XElement(dsoUT6_UT2 + "Телефоны");
                                string[] arrayTelephone = adw1.Phone.Split(',');
                                for (int i = 0; i < arrayTelephone.Length; i++)
                                {
                                    string telNumber = arrayTelephone[i];
                                    telephone.Add(new XElement(dsoUT6_UT2 + "Телефон", telNumber));
                                }
                                bodyADW3.Add(telephone);
                            }

                            // Identity document comes from the first source with a Doc_Type_ID
                            // (ADW-3, ADW-2, ADW-1). All of its fields are taken from that same
                            // source.
                            if (adw.Doc_Type_ID != null)
                            {
                                // The type code is looked up in DocumentTypes. An ID with no row
                                // gives an empty Тип, and Any before Single keeps Single from
                                // throwing on a missing row.
                                XElement elementPassport = new XElement(dsoUT6_UT + "УдостоверяющийДокумент",
                                            new XElement(dsoUT6_UT2 + "Тип", db.DocumentTypes.Any(x => x.ID == adw.Doc_Type_ID) ?
                                                                             db.DocumentTypes.Single(x => x.ID == adw.Doc_Type_ID).Code : ""
                                                        ));

                                if (!String.IsNullOrWhiteSpace(adw.Doc_Name))
                                {
                                    elementPassport.Add(new XElement(dsoUT6_UT2 + "Наименование", adw.Doc_Name.Trim()));
                                }
                                if (!String.IsNullOrWhiteSpace(adw.Ser_Lat))
                                {
                                    // Серия is written only when Ser_Lat is non-blank. A non-blank
                                    // Ser_Rus is appended after a dash, for example "IV" and "АБ"
                                    // give "IV-АБ".
                                    elementPassport.Add(new XElement(dsoUT6_UT2 + "Серия", adw.Ser_Lat + (String.IsNullOrWhiteSpace(adw.Ser_Rus) ? "" : "-" + adw.Ser_Rus)));
                                }
                                // Номер and КемВыдан are always written, even when empty, and a
                                // null issue date gives an empty ДатаВыдачи.
                                elementPassport.Add(new XElement(dsoUT6_UT2 + "Номер", adw.Doc_Num));
                                elementPassport.Add(new XElement(dsoUT6_UT2 + "ДатаВыдачи", adw.Doc_Date == null ? "" : adw.Doc_Date.Value.ToString("yyyy-MM-dd")));
                                elementPassport.Add(new XElement(dsoUT6_UT2 + "КемВыдан", adw.Doc_Kem_Vyd));
                                if (!String.IsNullOrWhiteSpace(adw.Doc_Kem_Vyd_Podr))
                                {
                                    elementPassport.Add(new XElement(dsoUT6_UT2 + "КодПодразделения", adw.Doc_Kem_Vyd_Podr));
                                }

                                bodyADW3.Add(elementPassport);
                            }
                            else if (adw2 != null && adw2.Doc_Type_ID != null)
                            {
                                XElement elementPassport = new XElement(dsoUT6_UT + "УдостоверяющийДокумент",
                                            new XElement(dsoUT6_UT2 + "Тип", db.DocumentTypes.Any(x => x.ID == adw2.Doc_Type_ID) ?
                                                                             db.DocumentTypes.Single(x => x.ID == adw2.Doc_Type_ID).Code : ""
                                                        ));

                                if (!String.IsNullOrWhiteSpace(adw2.Doc_Name))
                                {
                                    elementPassport.Add(new XElement(dsoUT6_UT2 + "Наименование", adw2.Doc_Name.Trim()));
                                }
                                if (!String.IsNullOrWhiteSpace(adw2.Ser_Lat))
                                {
                                    elementPassport.Add(new XElement(dsoUT6_UT2 + "Серия", adw2.Ser_Lat + (String.IsNullOrWhiteSpace(adw2.Ser_Rus) ? "" : "-" + adw2.Ser_Rus)));
                                }
                                elementPassport.Add(new XElement(dsoUT6_UT2 + "Номер", adw2.Doc_Num));
                                elementPassport.Add(new XElement(dsoUT6_UT2 + "ДатаВыдачи", adw2.Doc_Date == null ? "" : adw2.Doc_Date.Value.ToString("yyyy-MM-dd")));
                                elementPassport.Add(new XElement(dsoUT6_UT2 + "КемВыдан", adw2.Doc_Kem_Vyd));
                                if (!String.IsNullOrWhiteSpace(adw2.Doc_Kem_Vyd_Podr))
                                {
                                    elementPassport.Add(new XElement(dsoUT6_UT2 + "КодПодразделения", adw2.Doc_Kem_Vyd_Podr));
                                }

                                bodyADW3.Add(elementPassport);
                            }
                            else if (adw1 != null && adw1.Doc_Type_ID != null)
                            {
                                XElement elementPassport = new XElement(dsoUT6_UT + "УдостоверяющийДокумент",
                                            new XElement(dsoUT6_UT2 + "Тип", db.DocumentTypes.Any(x => x.ID == adw1.Doc_Type_ID) ?
                                                                             db.DocumentTypes.Single(x => x.ID == adw1.Doc_Type_ID).Code : ""
                                                        ));

                                if (!String.IsNullOrWhiteSpace(adw1.Doc_Name))
                                {
                                    elementPassport.Add(new XElement(dsoUT6_UT2 + "Наименование", adw1.Doc_Name.Trim()));
                                }
                                if (!String.IsNullOrWhiteSpace(adw1.Ser_Lat))
                                {
                                    elementPassport.Add(new XElement(dsoUT6_UT2 + "Серия", adw1.Ser_Lat + (String.IsNullOrWhiteSpace(adw1.Ser_Rus) ? "" : "-" + adw1.Ser_Rus)));
                                }
                                elementPassport.Add(new XElement(dsoUT6_UT2 + "Номер", adw1.Doc_Num));
                                elementPassport.Add(new XElement(dsoUT6_UT2 + "ДатаВыдачи", adw1.Doc_Date == null ? "" : adw1.Doc_Date.Value.ToString("yyyy-MM-dd")));
                                elementPassport.Add(new XElement(dsoUT6_UT2 + "КемВыдан", adw1.Doc_Kem_Vyd));
                                if (!String.IsNullOrWhiteSpace(adw1.Doc_Kem_Vyd_Podr))
                                {
                                    elementPassport.Add(new XElement(dsoUT6_UT2 + "КодПодразделения", adw1.Doc_Kem_Vyd_Podr));
                                }

                                bodyADW3.Add(elementPassport);
                            }

                            // Filling date is taken only from the ADW-3 form. A null date gives an
                            // empty element.
                            bodyADW3.Add(new XElement(dsoUT6_UT + "ДатаЗаполнения", adw.DateFilling == null ? "" : adw.DateFilling.Value.ToString("yyyy-MM-dd")));
                            XElement sluzh = new XElement(dsoUT6_UT + "СлужебнаяИнформация");

                            // Составитель describes the insurer, with the registration number
                            // formatted by Utils.ParseRegNum. The КПП is written only when
                            // non-blank.
                            XElement Compiler1 = new XElement(dsoUT6_UT + "Составитель",
                                new XElement(dsoUT6_UT2 + "РегНомер", Utils.ParseRegNum(ins.RegNum)),
                                new XElement(dsoUT6_UT2 + "ИНН", ins.INN)
                            );
                            if (!String.IsNullOrWhiteSpace(ins.KPP))
                            {
                                Compiler1.Add(new XElement(dsoUT6_UT2 + "КПП", ins.KPP));
                            }
                            // TypePayer 0 uses the short organisation name. Any other value joins
                            // last, first and middle name with single spaces.
                            Compiler1.Add(new XElement(dsoUT6_UT2 + "НаименованиеКраткое", ins.TypePayer == 0 ? ins.NameShort : ins.LastName + " " + ins.FirstName + " " + ins.MiddleName));
                            sluzh.Add(Compiler1);
                            // Same GUID as in the file name.
                            sluzh.Add(new XElement(dsoUT6_UT3 + "GUID", esdsosGuid));
                            // 'T' is not a format specifier and stays literal, and zzz appends the
                            // local UTC offset. The result looks like "yyyy-MM-ddTHH:mm:ss+03:00".
                            sluzh.Add(new XElement(dsoUT6_UT3 + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")));

                            // The body is added before the service block, which fixes their order
                            // under the root.
                            esdsos.Element(dsoUT6_UT + "ЭДСФР").Add(bodyADW3);
                            esdsos.Element(dsoUT6_UT + "ЭДСФР").Add(sluzh);

                            string filePathESoS = "";

                            if (OperatingSystem.IsWindows())
                            {
                                filePathESoS = pathBrowser + "\\" + esdsfileName;
                            }
                            else if (OperatingSystem.IsLinux())
                            {
                                filePathESoS = pathBrowser + "/" + esdsfileName;
                            }

                            // Deleting first makes the new file replace any file with the same
                            // name. Given the GUID in the name, such a clash is unlikely.
                            if (File.Exists(filePathESoS))
                            {
                                File.Delete(filePathESoS);
                            }
                            // UTF8Encoding(false) writes no byte order mark, and Indented
                            // formatting puts each element on its own line. Disposing the writer
                            // flushes and closes the file before the path is published.
                            using (XmlTextWriter writer = new XmlTextWriter(filePathESoS, new System.Text.UTF8Encoding(false)))
                            {
                                writer.Formatting = System.Xml.Formatting.Indented;
                                esdsos.Save(writer);
                            }

                            // Set only after a successful save, so the viewer opens a complete
                            // file.
                            this.pathBrowserXML = filePathESoS;
                            ShowXMLVisible = true;

                            #endregion
                        }
                        else
                        {
                            #region формат без подписи для обработки на сервере СФР

                            // Second layout, used when Options.ecpcheck is false. The GUID again
                            // links the file name and the service block.
                            Guid esdofrGuid = Guid.NewGuid();
                            // Same naming pattern as the other layout but with the ПФР_ prefix.
                            string esdfrfileName = String.Format("ПФР_{0}_АДВ-3_{1}_{2}.XML", codeTOPFRTextBox.Trim(), DateTime.Now.ToString("yyyyMMdd"), esdofrGuid);

                            // Namespace URIs of this layout. Only three prefixes are declared on
                            // the root here.
                            XNamespace dofrUT6_UT = "http://пф.рф/АДВ-3/2022-03-23";
                            XNamespace dofrUT6_UT2 = "http://пф.рф/УТ/2022-07-14";
                            XNamespace dofrUT6_UT3 = "http://пф.рф/АФ/2017-08-21";
                            XNamespace dofrUT6_UT4 = "http://www.w3.org/2001/XMLSchema-instance";
                            // Root element ЭДПФР instead of ЭДСФР. The rest of this branch repeats
                            // the field rules of the first layout under these namespaces.
                            XDocument esdofr = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                                new XElement(dofrUT6_UT + "ЭДПФР",
                                    new XAttribute(XNamespace.Xmlns + "УТ3", dofrUT6_UT2.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "АФ4", dofrUT6_UT3.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "xsi", dofrUT6_UT4.NamespaceName)
                                )
                            );

                            XElement bodyADW3_ = new XElement(dofrUT6_UT + "АДВ-3");

                            // Same three-source fallback for the birth certificate, but without
                            // the КодЗАГС element.
                            if (!String.IsNullOrWhiteSpace(adw.Akt_Num))
                            {
                                XElement ActNumberADW3 = new XElement(dofrUT6_UT + "АктоваяЗапись",
                                            new XElement(dofrUT6_UT + "РеквизитыДокумента",
                                                new XElement(dofrUT6_UT2 + "Дата", adw.Akt_Date == null ? "" : adw.Akt_Date.Value.ToString("yyyy-MM-dd")),
                                                new XElement(dofrUT6_UT2 + "Номер", adw.Akt_Num)
                                                ),
                                            new XElement(dofrUT6_UT2 + "Наименование", adw.Akt_Org)
                                        );
                                bodyADW3_.Add(ActNumberADW3);
                            }
                            else if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Akt_Num))
                            {
                                XElement ActNumberADW3 = new XElement(dofrUT6_UT + "АктоваяЗапись",
                                            new XElement(dofrUT6_UT + "РеквизитыДокумента",
                                                new XElement(dofrUT6_UT2 + "Дата", adw2.Akt_Date == null ? "" : adw2.Akt_Date.Value.ToString("yyyy-MM-dd")),
                                                new XElement(dofrUT6_UT2 + "Номер", adw2.Akt_Num)
                                                ),
                                            new XElement(dofrUT6_UT2 + "Наименование", adw2.Akt_Org)
                                        );
                                bodyADW3_.Add(ActNumberADW3);
                            }
                            else if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Akt_Num))
                            {
                                XElement ActNumberADW3 = new XElement(dofrUT6_UT + "АктоваяЗапись",
                                            new XElement(dofrUT6_UT + "РеквизитыДокумента",
                                                new XElement(dofrUT6_UT2 + "Дата", adw1.Akt_Date == null ? "" : adw1.Akt_Date.Value.ToString("yyyy-MM-dd")),
                                                new XElement(dofrUT6_UT2 + "Номер", adw1.Akt_Num)
                                                ),
                                            new XElement(dofrUT6_UT2 + "Наименование", adw1.Akt_Org)
                                        );
                                bodyADW3_.Add(ActNumberADW3);
                            }

                            if (!String.IsNullOrWhiteSpace(adw.Staff.INN))
                            {
                                bodyADW3_.Add(new XElement(dofrUT6_UT + "ИНН", adw.Staff.INN));
                            }
                            if (!String.IsNullOrWhiteSpace(adw.Staff.InsuranceNumber))
                            {
                                bodyADW3_.Add(new XElement(dofrUT6_UT2 + "СНИЛС",
                                    Utils.ParseSNILS(adw.Staff.InsuranceNumber, adw.Staff.ControlNumber)));
                            }

                            XElement FamilyADW3_ = new XElement(dofrUT6_UT2 + "ФИО");
                            if (!String.IsNullOrWhiteSpace(adw.Staff.LastName))
                            {
                                FamilyADW3_.Add(new XElement(dofrUT6_UT2 + "Фамилия", adw.Staff.LastName));
                            }
                            if (!String.IsNullOrWhiteSpace(adw.Staff.FirstName))
                            {
                                FamilyADW3_.Add(new XElement(dofrUT6_UT2 + "Имя", adw.Staff.FirstName));
                            }
                            if (!String.IsNullOrWhiteSpace(adw.Staff.MiddleName))
                            {
                                FamilyADW3_.Add(new XElement(dofrUT6_UT2 + "Отчество", adw.Staff.MiddleName));
                            }
                            bodyADW3_.Add(FamilyADW3_);

                            bodyADW3_.Add(new XElement(dofrUT6_UT2 + "Пол", adw.Staff.Sex == null ? "" : adw.Staff.Sex == 0 ? "М" : "Ж"));

                            // Special birth date rules are identical to the first layout: the
                            // ADW-2 decides, day 1 to 31, month 1 to 12, year always.
                            if (adw2 != null && adw2.Type_DateBirth != null && adw2.Type_DateBirth == 1)
                            {
                                XElement specialDateADW3_ = new XElement(dofrUT6_UT2 + "ДатаРожденияОсобая");
                                if (adw2.DateBirthDay_Os != null && adw2.DateBirthDay_Os <= 31 && adw2.DateBirthDay_Os > 0)
                                {
                                    specialDateADW3_.Add(new XElement(dofrUT6_UT2 + "День", adw2.DateBirthDay_Os));
                                }
                                if (adw2.DateBirthMonth_Os != null && adw2.DateBirthMonth_Os <= 12 && adw2.DateBirthMonth_Os > 0)
                                {
                                    specialDateADW3_.Add(new XElement(dofrUT6_UT2 + "Месяц", adw2.DateBirthMonth_Os));
                                }
                                specialDateADW3_.Add(new XElement(dofrUT6_UT2 + "Год", adw2.DateBirthYear_Os));
                                bodyADW3_.Add(specialDateADW3_);
                            }
                            else
                            {
                                if (adw.Staff.DateBirth != null)
                                {
                                    bodyADW3_.Add(new XElement(dofrUT6_UT2 + "ДатаРождения",
                                        adw.Staff.DateBirth.Value.ToString("yyyy-MM-dd")));
                                }
                            }

                            // Place of birth uses the same ADW-2 then ADW-1 fallback and the same
                            // type rule as the first layout.
                            XElement placeBirthdayADW3_ = new XElement(dofrUT6_UT2 + "МестоРождения",
                                new XElement(dofrUT6_UT2 + "Тип",
                                    adw2 != null && adw2.Type_PlaceBirth > 0 ? adw2.Type_PlaceBirth :
                                    adw1 != null && adw1.Type_PlaceBirth > 0 ? adw1.Type_PlaceBirth : 0
                                    )
                            );

                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Punkt))
                            {
                                placeBirthdayADW3_.Add(new XElement(dofrUT6_UT2 + "Город", adw2.Punkt.Trim()));
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Punkt))
                            {
                                placeBirthdayADW3_.Add(new XElement(dofrUT6_UT2 + "Город", adw1.Punkt.Trim()));
                            }
                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Distr))
                            {
                                placeBirthdayADW3_.Add(new XElement(dofrUT6_UT2 + "Район", adw2.Distr.Trim()));
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Distr))
                            {
                                placeBirthdayADW3_.Add(new XElement(dofrUT6_UT2 + "Район", adw1.Distr.Trim()));
                            }
                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Region))
                            {
                                placeBirthdayADW3_.Add(new XElement(dofrUT6_UT2 + "Регион", adw2.Region.Trim()));
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Region))
                            {
                                placeBirthdayADW3_.Add(new XElement(dofrUT6_UT2 + "Регион", adw1.Region.Trim()));
                            }
                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Country))
                            {
                                placeBirthdayADW3_.Add(new XElement(dofrUT6_UT2 + "Страна", adw2.Country.Trim()));
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Country))
                            {
                                placeBirthdayADW3_.Add(new XElement(dofrUT6_UT2 + "Страна", adw1.Country.Trim()));
                            }

                            bodyADW3_.Add(placeBirthdayADW3_);

                            XElement citizenADW3_ = new XElement(dofrUT6_UT2 + "Гражданство");

                            // Citizenship follows the same "643" rule as the first layout.
                            if (adw.Staff.CountriesID != null)
                            {
                                if (adw.Staff.Countries.Code == "643")
                                {
                                    citizenADW3_.Add(new XElement(dofrUT6_UT2 + "Тип", 1));
                                }
                                else
                                {
                                    citizenADW3_.Add(new XElement(dofrUT6_UT2 + "Тип", 2),
                                        new XElement(dofrUT6_UT2 + "Государство",
                                            new XElement(dofrUT6_UT2 + "Наименование", adw.Staff.Countries.Name),
                                            new XElement(dofrUT6_UT2 + "КодСтраны", adw.Staff.Countries.Code)
                                        ));
                                }
                            }

                            bodyADW3_.Add(citizenADW3_);

                            // Addresses follow the same ADW-3, ADW-2, ADW-1 fallback and
                            // index-comma format as in the first layout.
                            if (!String.IsNullOrWhiteSpace(adw.Reg_Addr))
                            {
                                bodyADW3_.Add(new XElement(dofrUT6_UT2 + "АдресРегистрации",
                                    new XElement(dofrUT6_UT2 + "Неструктурированный",
                                        (adw.Reg_Index + "," + adw.Reg_Addr.Trim())
                                    )));
                            }
                            else if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Reg_Addr))
                            {
                                bodyADW3_.Add(new XElement(dofrUT6_UT2 + "АдресРегистрации",
                                    new XElement(dofrUT6_UT2 + "Неструктурированный",
                                        (adw2.Reg_Index + "," + adw2.Reg_Addr.Trim())
                                    )));
                            }
                            else if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Reg_Addr))
                            {
                                bodyADW3_.Add(new XElement(dofrUT6_UT2 + "АдресРегистрации",
                                    new XElement(dofrUT6_UT2 + "Неструктурированный",
                                        (adw1.Reg_Index + "," + adw1.Reg_Addr.Trim())
                                    )));
                            }

                            if (!String.IsNullOrWhiteSpace(adw.Fakt_Addr))
                            {
                                bodyADW3_.Add(new XElement(dofrUT6_UT2 + "АдресФактический",
                                    new XElement(dofrUT6_UT2 + "Неструктурированный",
                                        (adw.Fakt_Index + "," + adw.Fakt_Addr.Trim())
                                    )));
                            }
                            else if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Fakt_Addr))
                            {
                                bodyADW3_.Add(new XElement(dofrUT6_UT2 + "АдресФактический",
                                    new XElement(dofrUT6_UT2 + "Неструктурированный",
                                        (adw2.Fakt_Index + "," + adw2.Fakt_Addr.Trim())
                                    )));
                            }
                            else if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Fakt_Addr))
                            {
                                bodyADW3_.Add(new XElement(dofrUT6_UT2 + "АдресФактический",
                                    new XElement(dofrUT6_UT2 + "Неструктурированный",
                                        (adw1.Fakt_Index + "," + adw1.Fakt_Addr.Trim())
                                    )));
                            }

                            // Phones come from the ADW-2 or ADW-1, split on commas without
                            // trimming, as in the first layout.
                            if (adw2 != null && !String.IsNullOrWhiteSpace(adw2.Phone))
                            {
                                XElement telephone = new XElement(dofrUT6_UT2 + "Телефоны");
                                string[] arrayTelephone = adw2.Phone.Split(',');
                                for (int i = 0; i < arrayTelephone.Length; i++)
                                {
                                    string telNumber = arrayTelephone[i];
                                    telephone.Add(new XElement(dofrUT6_UT2 + "Телефон", telNumber));
                                }
                                bodyADW3_.Add(telephone);
                            }
                            else
                            if (adw1 != null && !String.IsNullOrWhiteSpace(adw1.Phone))
                            {
                                XElement telephone = new XElement(dofrUT6_UT2 + "Телефоны");
                                string[] arrayTelephone = adw1.Phone.Split(',');
                                for (int i = 0; i < arrayTelephone.Length; i++)
                                {
                                    string telNumber = arrayTelephone[i];
                                    telephone.Add(new XElement(dofrUT6_UT2 + "Телефон", telNumber));
                                }
                                bodyADW3_.Add(telephone);
                            }

                            // Identity document uses the same first-source-with-a-type rule and
                            // DocumentTypes lookup as in the first layout.
                            if (adw.Doc_Type_ID != null)
                            {
                                XElement elementPassport = new XElement(dofrUT6_UT + "УдостоверяющийДокумент",
                                            new XElement(dofrUT6_UT2 + "Тип", db.DocumentTypes.Any(x => x.ID == adw.Doc_Type_ID) ?
                                                                                db.DocumentTypes.Single(x => x.ID == adw.Doc_Type_ID).Code : ""
                                                        ));

                                if (!String.IsNullOrWhiteSpace(adw.Doc_Name))
                                {
                                    elementPassport.Add(new XElement(dofrUT6_UT2 + "Наименование", adw.Doc_Name.Trim()));
                                }
                                if (!String.IsNullOrWhiteSpace(adw.Ser_Lat))
                                {
                                    elementPassport.Add(new XElement(dofrUT6_UT2 + "Серия", adw.Ser_Lat + (String.IsNullOrWhiteSpace(adw.Ser_Rus) ? "" : "-" + adw.Ser_Rus)));
                                }
                                elementPassport.Add(new XElement(dofrUT6_UT2 + "Номер", adw.Doc_Num));
                                elementPassport.Add(new XElement(dofrUT6_UT2 + "ДатаВыдачи", adw.Doc_Date == null ? "" : adw.Doc_Date.Value.ToString("yyyy-MM-dd")));
                                elementPassport.Add(new XElement(dofrUT6_UT2 + "КемВыдан", adw.Doc_Kem_Vyd));
                                if (!String.IsNullOrWhiteSpace(adw.Doc_Kem_Vyd_Podr))
                                {
                                    elementPassport.Add(new XElement(dofrUT6_UT2 + "КодПодразделения", adw.Doc_Kem_Vyd_Podr));
                                }

                                bodyADW3_.Add(elementPassport);
                            }
                            else if (adw2 != null && adw2.Doc_Type_ID != null)
                            {
                                XElement elementPassport = new XElement(dofrUT6_UT + "УдостоверяющийДокумент",
                                            new XElement(dofrUT6_UT2 + "Тип", db.DocumentTypes.Any(x => x.ID == adw2.Doc_Type_ID) ?
                                                                                db.DocumentTypes.Single(x => x.ID == adw2.Doc_Type_ID).Code : ""
                                                        ));

                                if (!String.IsNullOrWhiteSpace(adw2.Doc_Name))
                                {
                                    elementPassport.Add(new XElement(dofrUT6_UT2 + "Наименование", adw2.Doc_Name.Trim()));
                                }
                                if (!String.IsNullOrWhiteSpace(adw2.Ser_Lat))
                                {
                                    elementPassport.Add(new XElement(dofrUT6_UT2 + "Серия", adw2.Ser_Lat + (String.IsNullOrWhiteSpace(adw2.Ser_Rus) ? "" : "-" + adw2.Ser_Rus)));
                                }
                                elementPassport.Add(new XElement(dofrUT6_UT2 + "Номер", adw2.Doc_Num));
                                elementPassport.Add(new XElement(dofrUT6_UT2 + "ДатаВыдачи", adw2.Doc_Date == null ? "" : adw2.Doc_Date.Value.ToString("yyyy-MM-dd")));
                                elementPassport.Add(new XElement(dofrUT6_UT2 + "КемВыдан", adw2.Doc_Kem_Vyd));
                                if (!String.IsNullOrWhiteSpace(adw2.Doc_Kem_Vyd_Podr))
                                {
                                    elementPassport.Add(new XElement(dofrUT6_UT2 + "КодПодразделения", adw2.Doc_Kem_Vyd_Podr));
                                }

                                bodyADW3_.Add(elementPassport);
                            }
                            else if (adw1 != null && adw1.Doc_Type_ID != null)
                            {
                                XElement elementPassport = new XElement(dofrUT6_UT + "УдостоверяющийДокумент",
                                            new XElement(dofrUT6_UT2 + "Тип", db.DocumentTypes.Any(x => x.ID == adw1.Doc_Type_ID) ?
                                                                                db.DocumentTypes.Single(x => x.ID == adw1.Doc_Type_ID).Code : ""
                                                        ));

                                if (!String.IsNullOrWhiteSpace(adw1.Doc_Name))
                                {
                                    elementPassport.Add(new XElement(dofrUT6_UT2 + "Наименование", adw1.Doc_Name.Trim()));
                                }
                                if (!String.IsNullOrWhiteSpace(adw1.Ser_Lat))
                                {
                                    elementPassport.Add(new XElement(dofrUT6_UT2 + "Серия", adw1.Ser_Lat + (String.IsNullOrWhiteSpace(adw1.Ser_Rus) ? "" : "-" + adw1.Ser_Rus)));
                                }
                                elementPassport.Add(new XElement(dofrUT6_UT2 + "Номер", adw1.Doc_Num));
                                elementPassport.Add(new XElement(dofrUT6_UT2 + "ДатаВыдачи", adw1.Doc_Date == null ? "" : adw1.Doc_Date.Value.ToString("yyyy-MM-dd")));
                                elementPassport.Add(new XElement(dofrUT6_UT2 + "КемВыдан", adw1.Doc_Kem_Vyd));
                                if (!String.IsNullOrWhiteSpace(adw1.Doc_Kem_Vyd_Podr))
                                {
                                    elementPassport.Add(new XElement(dofrUT6_UT2 + "КодПодразделения", adw1.Doc_Kem_Vyd_Podr));
                                }

                                bodyADW3_.Add(elementPassport);
                            }

                            // Filling date again comes only from the ADW-3 form.
                            bodyADW3_.Add(new XElement(dofrUT6_UT + "ДатаЗаполнения",
                                    adw.DateFilling == null ? "" : adw.DateFilling.Value.ToString("yyyy-MM-dd")));

                            XElement sluzhADW3_ = new XElement(dofrUT6_UT + "СлужебнаяИнформация");

                            XElement Compiler1ADW3_ = new XElement(dofrUT6_UT + "Составитель",
                                new XElement(dofrUT6_UT2 + "РегНомер", Utils.ParseRegNum(ins.RegNum)),
                                new XElement(dofrUT6_UT2 + "ИНН", ins.INN)
                            );
                            if (!String.IsNullOrWhiteSpace(ins.KPP))
                            {
                                Compiler1ADW3_.Add(new XElement(dofrUT6_UT2 + "КПП", ins.KPP));
                            }
                            // Organisation or person name is chosen by TypePayer, as in the first
                            // layout.
                            Compiler1ADW3_.Add(new XElement(dofrUT6_UT2 + "НаименованиеКраткое", ins.TypePayer == 0 ? ins.NameShort : ins.LastName + " " + ins.FirstName + " " + ins.MiddleName));
                            sluzhADW3_.Add(Compiler1ADW3_);
                            sluzhADW3_.Add(new XElement(dofrUT6_UT3 + "GUID", esdofrGuid));
                            // Timestamp with a literal T and the local offset, identical to the
                            // first layout.
                            sluzhADW3_.Add(new XElement(dofrUT6_UT3 + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")));

                            esdofr.Element(dofrUT6_UT + "ЭДПФР").Add(bodyADW3_);
                            esdofr.Element(dofrUT6_UT + "ЭДПФР").Add(sluzhADW3_);

                            string filePathESDFR = "";

                            if (OperatingSystem.IsWindows())
                            {
                                filePathESDFR = pathBrowser + "\\" + esdfrfileName;
                            }
                            else if (OperatingSystem.IsLinux())
                            {
                                filePathESDFR = pathBrowser + "/" + esdfrfileName;
                            }

                            // Same delete-then-write sequence as the first layout, with the same
                            // encoding and indentation.
                            if (File.Exists(filePathESDFR))
                            {
                                File.Delete(filePathESDFR);
                            }
                            using (XmlTextWriter writer = new XmlTextWriter(filePathESDFR, new System.Text.UTF8Encoding(false)))
                            {
                                writer.Formatting = System.Xml.Formatting.Indented;
                                esdofr.Save(writer);
                            }

                            // Points the viewer at this file and reveals the ShowXML button.
                            this.pathBrowserXML = filePathESDFR;
                            ShowXMLVisible = true;

                            #endregion
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Shows the exception message for this form only.
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "При формировании и сохранении файла произошла ошибка." +
                                                                                      "\r\nКод ошибки: " + ex.Message, "Ok", null);
                        // Skips the success message for the failed form and continues with the
                        // next one.
                        continue;
                    }
                    // Shown once per saved form, so an export of many forms opens one message box
                    // for each.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "XML-файл успешно сохранен по пути " + pathBrowser + "!", "Ok", null);
                }
            }
            else _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Необходимо указать каталог, куда будет сохранен файл!", "Ok", null);
        }

        /// <summary>
        /// Opens the viewer on pathBrowserXML. Before any file is saved this path is null.
        /// </summary>
        public void ShowXML_Click()
        {
            _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML);
        }

        #endregion Выполнение

        #region Выбор пути сохранения

        /// <summary>
        /// Кнопка, Выборка пути сохранения
        /// </summary>
        private async void pathBtn_Click()
        {
            // Folder picker owned by _mainWindow. The awaited result is the chosen folder path.
            OpenFolderDialog openFolder = new OpenFolderDialog();
            openFolder.Title = "Выберите папку";
            string result = await openFolder.ShowAsync(_mainWindow);
            // A cancelled dialog returns null or empty and leaves the current folder unchanged.
            if (!String.IsNullOrEmpty(result))
            {
                pathBrowser = result;
            }
        }

        #endregion Выбор пути сохранения

        #region Сохранение настроек

        /// <summary>
        /// Сохранение настроек окна
        /// </summary>
        private void Save_Settings()
        {
            try
            {
                // Gives an unnamed window a fixed Name, so the settings are stored under a key
                // that Load can find by the same Name on the next open.
                if (_mainWindow != null)
                    if (String.IsNullOrEmpty(_mainWindow.Name)) _mainWindow.Name = "CreateXmlPack_ADW3";
                MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
                Props props = new Props();
                List<WindowData> windowData = new List<WindowData>();
                // Called before the window's entries are set, and writeSetting runs last. Any
                // exception in this sequence is swallowed, so closing the window never fails
                // because of settings.
                props.ReadXml();

                // remainChkbox is written first so Load sees it before pathBrowser and can decide
                // whether to restore the path. The boolean is stored as "true" or "false",
                // matching the comparison in Load.
                windowData.Add(new WindowData() { control = "remainChkbox", value = remainChkbox ? "true" : "false" });
                windowData.Add(new WindowData() { control = "pathBrowser", value = pathBrowser });
                windowData.Add(new WindowData() { control = "codeTOPFRTextBox", value = codeTOPFRTextBox });

                props.setFormParams(_mainWindow, windowData);
                methodsNonStatic.writeSetting();
            }
            catch { };
        }

        #endregion Сохранение настроек

        #endregion Методы

        /// <summary>
        /// Item type for the scope drop-down, pairing an ID with a label.
        /// </summary>
        public class DropList
        {
            public long ID { get; set; }
            public string Drop { get; set; }
            /// <summary>
            /// Returns the label, so a control that shows items through ToString displays Drop.
            /// </summary>
            public override String ToString()
            {
                return this.Drop;
            }
        }
    }
}
