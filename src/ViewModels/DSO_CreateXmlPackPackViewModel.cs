/*
 * Exports one SZV-DSO form from the database to an XML file in a folder the user picks, and keeps
 * this window's settings between sessions. The constructor wires three commands, derives a default
 * territorial-office code from the insurer's registration number, then applies saved values found
 * in Options.formParams under the window title. OpenPath fills pathBrowser, and CreateXML needs
 * that folder before it can load the form by Transport.ID, build the XDocument and write it. A
 * successful write stores the file path in pathBrowserXML for ShowXML and then saves the settings
 * through Save_Settings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using System.IO;
using PU.Classes;
using System.Collections.Generic;
using System.Reactive;
using ReactiveUI;
using System.Reflection;
using System.Xml;
using System.Text;
using System.Xml.Linq;
using PU.Models;
using Microsoft.EntityFrameworkCore;
using PU.Services;

namespace PU.ViewModels
{
    public class DSO_CreateXmlPackPackViewModel : ViewModelBase
    {
        /// <summary>
        /// Context owned for the view model's lifetime: the constructor reads the insurer through
        /// it, CreateDSO_Click uses it for the existence check, and the full form graph is loaded
        /// through a separate short-lived context.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        /// <summary>
        /// Set by each CreateDSO_Click run to the form loaded with its insurer, assignee and staff
        /// rows, so it holds the last exported form.
        /// </summary>
        private FormsSZV_DSO DSO;
        private IDialogService _dialogService;
        private readonly Window _mainWindow;

        /// <summary>
        /// Optional filter on FormsSZV_DSO_Staff IDs: null exports every staff row of the form, a
        /// list exports only matching rows, and an empty list exports no ЗЛ elements at all.
        /// </summary>
        public List<long> staffList_temp { get; set; }

        public ReactiveCommand<Unit, Unit> OpenPath { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> ShowXML { get; }

        private bool _useCodCheckBox;
        public bool useCodCheckBox
        {
            get => _useCodCheckBox;
            set => this.RaiseAndSetIfChanged(ref _useCodCheckBox, value);
        }

        /// <summary>
        /// Six zeros by default, so the six-character check in CreateDSO_Click passes even if
        /// nothing overrides it.
        /// </summary>
        private string _codeTOPFRTextBox = "000000";
        public string codeTOPFRTextBox
        {
            get => _codeTOPFRTextBox;
            set => this.RaiseAndSetIfChanged(ref _codeTOPFRTextBox, value);
        }


        private bool _isSavePath;
        public bool isSavePath
        {
            get => _isSavePath;
            set => this.RaiseAndSetIfChanged(ref _isSavePath, value);
        }
        /// <summary>
        /// Unlike the RaiseAndSetIfChanged properties above, this setter raises PropertyChanged on
        /// every assignment, even when the value is unchanged.
        /// </summary>
        private bool _ShowXMLVisible;
        public bool ShowXMLVisible
        {
            get => _ShowXMLVisible;
            set
            {
                _ShowXMLVisible = value;
                OnPropertyChanged("ShowXMLVisible");
            }
        }
        private string _PathText = "";
        public string PathText
        {
            get => _PathText;
            set
            {
                _PathText = value;
                OnPropertyChanged("PathText");
            }
        }
        /// <summary>
        /// The folder CreateDSO_Click writes into; a null value blocks export. It is set by
        /// OpenPath and, when isSavePath was saved as true, restored by the constructor.
        /// </summary>
        private string _pathBrowser;
        public string pathBrowser
        {
            get => _pathBrowser;
            set
            {
                _pathBrowser = value;
                OnPropertyChanged("pathBrowser");
            }
        }
        /// <summary>
        /// Full path of the last written XML file; null until an export succeeds, and passed as-is
        /// to the XML viewer.
        /// </summary>
        public string pathBrowserXML { get; set; }

        /// <summary>
        /// Builds four control/value pairs for the constructor's restore switch to read back, with
        /// booleans stored as the strings "true" and "false". isSavePath is added before
        /// pathBrowser, so on restore the flag is already set when the path entry is checked. The
        /// list goes with the main window to setFormParams, and writeSetting then persists the
        /// settings.
        /// </summary>
        private void Save_Settings()
        {
            Models.MethodsNonStatic setting = new();
            Classes.Props props = new();
            List<WindowData> wd = new List<WindowData>();
            // Settings are read first, before the form's new values are handed to setFormParams.
            props.ReadXml();
            // записываем
            wd.Add(new WindowData
            {
                control = "isSavePath",
                value = isSavePath ? "true" : "false"
            });
            wd.Add(new WindowData
            {
                control = "pathBrowser",
                value = pathBrowser
            });
            wd.Add(new WindowData
            {
                control = "codeTOPFRTextBox",
                value = codeTOPFRTextBox
            });
            wd.Add(new WindowData
            {
                control = "useCodCheckBox",
                value = useCodCheckBox ? "true" : "false"
            });
            // сохранить параметры формы
            props.setFormParams(_mainWindow, wd);

            // сохранить параметры
            setting.writeSetting();
        }

        /// <summary>
        /// Any exception here is logged rather than thrown, so the window still opens with default
        /// field values.
        /// </summary>
        public DSO_CreateXmlPackPackViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                // Commands are created before any database access, so they stay wired even if the
                // insurer lookup below throws.
                CreateXML = ReactiveCommand.Create(CreateXML_Click);
                OpenPath = ReactiveCommand.CreateFromTask(OpenPath_Click);
                ShowXML = ReactiveCommand.Create(ShowXML_Click);

                // A 12-character registration number gives its first six characters as the default
                // office code, e.g. "123456789012" gives "123456". If no insurer matches
                // Options.InsID, FirstOrDefault returns null, the dereference throws, and the
                // outer catch logs it and skips the settings restore.
                if (db.Insurer.FirstOrDefault(x => x.ID == Options.InsID).RegNum.Length == 12)
                {
                    codeTOPFRTextBox = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID).RegNum.Substring(0, 6);
                }

                // Saved parameters are looked up by the window title, so a different title means
                // no settings are restored.
                if (Options.formParams.Any(x => x.name == _mainWindow.Title))
                {
                    PU.Models.FormParams fp = Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Title);
                    try
                    {
                        // Unknown control names are ignored, and any failure while applying values
                        // is swallowed so the remaining defaults stand.
                        foreach (PU.Models.WindowData wd in fp.windowData)
                        {
                            switch (wd.control)
                            {
                                case "useCodCheckBox":
                                    useCodCheckBox = wd.value == "true" ? true : false;
                                    break;
                                case "isSavePath":
                                    isSavePath = wd.value == "true" ? true : false;
                                    break;
                                case "pathBrowser":
                                    // The saved folder is applied only when isSavePath was already
                                    // restored as true, which relies on the isSavePath entry
                                    // coming before pathBrowser in the saved list.
                                    if (!isSavePath) break;
                                    pathBrowser = wd.value;
                                    break;
                                case "codeTOPFRTextBox":
                                    // A saved "0" is skipped so the code derived from the
                                    // registration number is kept.
                                    if (wd.value != "0") codeTOPFRTextBox = wd.value;
                                    break;
                            }
                        }
                    }
                    catch { }
                }
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }
        /// <summary>
        /// Before any successful export pathBrowserXML is null, and that null is what the viewer
        /// receives.
        /// </summary>
        public void ShowXML_Click()
        {
            _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML);
        }

        private async Task OpenPath_Click()
        {
            try
            {
                OpenFolderDialog openFolderDialog = new OpenFolderDialog();
                // ShowAsync yields null when the dialog is cancelled, and the current folder is
                // then left unchanged.
                var path = await openFolderDialog.ShowAsync(_mainWindow);
                if (!(path is null))
                {
                    // Both properties are set here; the constructor's restore sets only
                    // pathBrowser, so PathText stays empty after a restore.
                    PathText = path;
                    pathBrowser = path;
                }
            }
            catch (Exception e)
            {
                // Errors go to the log as type name, method name and message joined by
                // underscores; the user sees nothing.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        public void CreateXML_Click()
        {
            // The form to export is identified only by Transport.ID at click time.
            CreateDSO_Click(Transport.ID);
        }


        /// <summary>
        /// Checks run in this order: a folder is chosen, the form exists in the long-lived context,
        /// then the full graph is loaded with a separate context that the finally block always
        /// disposes, including after the early return for a bad office code. Any exception during
        /// building or writing is shown to the user with its message, and no file path is stored.
        /// </summary>
        public void CreateDSO_Click(long id)
        {
            if (pathBrowser != null)
            {
                if (db.FormsSZV_DSO.Any(x => x.ID == id))
                {
                    pu6Entities _db = new pu6Entities();
                    try
                    {
                        // Staff rows are loaded with their person, ДСОУ and ДСОЛ children, because
                        // the XML loops below read all three without further queries. First cannot
                        // miss here because of the Any check above.
                        DSO = _db.FormsSZV_DSO
                        .Include(x => x.Insurer)
                        .Include(x => x.Assignee)
                        .Include(x => x.FormsSZV_DSO_Staff)
                        .ThenInclude(x => x.Staff)
                        .Include(x => x.FormsSZV_DSO_Staff)
                        .ThenInclude(x => x.FormsSZV_DSO_Dsoy)
                        .Include(x => x.FormsSZV_DSO_Staff)
                        .ThenInclude(x => x.FormsSZV_DSO_Dsol)
                        .First(x => x.ID == id);

                        Insurer Base = DSO.Insurer;
                        string Reg_Number = Utils.ParseRegNum(Base.RegNum);
                        // формируем имя файла в формате: ПФР_РегНомер_ТОПФР_СЗВ-ДСО_ДатаФормирования_GUID.XML
                        Guid Guid = Guid.NewGuid();
                        // Only the trimmed length is checked, and only when the code is to be
                        // used; the code goes into the file name trimmed.
                        if (codeTOPFRTextBox.Trim().Length != 6 && useCodCheckBox)
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Код ТО СФР должен состоять из 6 цифр!", "Ok");
                            return;
                        }
                        // This flag chooses the СФР or ПФР file prefix, the ЭДСФР or ЭДПФР root
                        // element, and the namespace prefixes УТ7/АФ7 or УТ2/АФ5. The namespace
                        // URIs are the same in both cases.
                        bool ecpcheck = Options.ecpcheck;
                        string FileName;
                        if (useCodCheckBox)
                        {
                            if (ecpcheck)
                            {
                                // With the code included the name reads
                                // prefix_regnumber_code_СЗВ-ДСО_yyyyMMdd_guid.XML; without it the
                                // code segment is left out.
                                FileName = string.Format("СФР_{0}_{1}_СЗВ-ДСО_{2}_{3}.XML", Reg_Number, codeTOPFRTextBox.Trim(), DateTime.Now.ToString("yyyyMMdd"), Guid);
                            }
                            else
                            {
                                FileName = string.Format("ПФР_{0}_{1}_СЗВ-ДСО_{2}_{3}.XML", Reg_Number, codeTOPFRTextBox.Trim(), DateTime.Now.ToString("yyyyMMdd"), Guid);
                            }
                        }
                        else
                        {
                            if (ecpcheck)
                            {
                                FileName = string.Format("СФР_{0}_СЗВ-ДСО_{1}_{2}.XML", Reg_Number, DateTime.Now.ToString("yyyyMMdd"), Guid);
                            }
                            else
                            {
                                FileName = string.Format("ПФР_{0}_СЗВ-ДСО_{1}_{2}.XML", Reg_Number, DateTime.Now.ToString("yyyyMMdd"), Guid);
                            }
                        }

                        XNamespace af = @"http://пф.рф/СЗВ-ДСО/2022-07-08";
                        XNamespace mf = @"http://пф.рф/УТ/2017-08-21";
                        XNamespace uf = @"http://пф.рф/АФ/2018-12-07";
                        XNamespace xsi = @"http://www.w3.org/2001/XMLSchema-instance";
                        // The root is created with its xmlns declarations only; the report body
                        // and service block are appended at the end, in that order.
                        XDocument xdoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(af + (ecpcheck ? "ЭДСФР" : "ЭДПФР"),
                            new XAttribute(XNamespace.Xmlns + (ecpcheck ? "УТ7" : "УТ2"), mf.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + (ecpcheck ? "АФ7" : "АФ5"), uf.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName)
                        ));
                        XElement SZV_DSO = new XElement(af + "СЗВ-ДСО", new XElement(af + "ТипСведений", DSO.Type));
                        string name_1 = "";
                        // TypePayer 0 uses the short name, falling back to the full name and then
                        // to an empty string. Any other value joins last, first and middle names
                        // with spaces, so missing parts leave extra inner spaces and only the
                        // outer ones are trimmed.
                        if (Base.TypePayer == 0)
                        {
                            if (!string.IsNullOrEmpty(Base.NameShort))
                            {
                                name_1 = Base.NameShort;
                            }
                            else if (!string.IsNullOrEmpty(Base.Name))
                            {
                                name_1 = Base.Name;
                            }
                        }
                        else
                        {
                            name_1 = Base.LastName + " " + Base.FirstName + " " + Base.MiddleName;
                        }
                        // The name is cut to 255 characters before trimming, so a name padded with
                        // spaces can end up shorter than 255 characters.
                        if (!string.IsNullOrEmpty(name_1))
                            if (name_1.Length > 255) name_1 = name_1.Substring(0, 255);
                        XElement Company_1 = new XElement(af + "Работодатель",
                            new XElement(af + "РегНомер", Reg_Number),
                            new XElement(af + "НаименованиеОрганизации", name_1.Trim()),
                            new XElement(mf + "ИНН", (!string.IsNullOrEmpty(Base.INN.ToString()) ? Base.INN.ToString() : ""))
                        );
                        if (!string.IsNullOrEmpty(Base.KPP))
                        {
                            // КПП is omitted when empty and cut to its first nine characters when
                            // longer, e.g. a 10-character value keeps characters 1 to 9.
                            Company_1.Add(new XElement(mf + "КПП", Base.KPP.Substring(0, Base.KPP.Length > 9 ? 9 : Base.KPP.Length)));
                        }
                        SZV_DSO.Add(Company_1);
                        // When the form has an assignee it gets its own employer block, built by
                        // the same name, ИНН and КПП rules as above.
                        Insurer Company_2 = DSO.Assignee;
                        if (Company_2 is not null)
                        {
                            // Reg_Number and name_1 are reused here; the file name was already
                            // built from the main insurer's number, so it does not change.
                            Reg_Number = Utils.ParseRegNum(Company_2.RegNum);
                            name_1 = "";
                            if (Company_2.TypePayer == 0)
                            {
                                if (!string.IsNullOrEmpty(Company_2.NameShort))
                                {
                                    name_1 = Company_2.NameShort;
                                }
                                else if (!string.IsNullOrEmpty(Company_2.Name))
                                {
                                    name_1 = Company_2.Name;
                                }
                            }
                            else
                            {
                                name_1 = Company_2.LastName + " " + Company_2.FirstName + " " + Company_2.MiddleName;
                            }
                            if (!string.IsNullOrEmpty(name_1))
                                if (name_1.Length > 255) name_1 = name_1.Substring(0, 255);

                            XElement Company_1_3 = new XElement(af + "РаботодательЗаКоторого",
                                new XElement(af + "РегНомер", Reg_Number),
                                new XElement(af + "НаименованиеОрганизации", name_1.Trim()),
                                new XElement(mf + "ИНН", (!string.IsNullOrEmpty(Company_2.INN.ToString()) ? Company_2.INN.ToString() : ""))
                            );
                            if (!string.IsNullOrEmpty(Company_2.KPP))
                            {
                                Company_1_3.Add(new XElement(mf + "КПП", Company_2.KPP.Substring(0, Company_2.KPP.Length > 9 ? 9 : Company_2.KPP.Length)));
                            }
                            SZV_DSO.Add(Company_1_3);
                        }
                        SZV_DSO.Add(new XElement(af + "Год", DSO.Year));
                        // A correction or cancellation period is written only for the КОРР and
                        // ОТМН types; a null YearKor is written as 2023.
                        if (DSO.Type == "КОРР" || DSO.Type == "ОТМН")
                        {
                            SZV_DSO.Add(new XElement(af + "КоррОтмПериод", DSO.YearKor is not null ? DSO.YearKor : 2023));
                        }

                        // Staff are sorted by last, first, then middle name; this order applies
                        // only when no ID filter is set.
                        List<FormsSZV_DSO_Staff> items = DSO.FormsSZV_DSO_Staff.OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName).ThenBy(x => x.Staff.MiddleName).ToList();
                        // для разбиения больших форм
                        if (staffList_temp is null)
                        {
                            foreach (FormsSZV_DSO_Staff pack in items)
                            {
                                // One ЗЛ element per staff row: SNILS, then the name parts that
                                // are non-empty (trimmed), then the periods and the earnings.
                                XElement StaffName = new XElement(af + "ЗЛ");
                                string snils = Utils.ParseSNILS(pack.Staff.InsuranceNumber, pack.Staff.ControlNumber);
                                StaffName.Add(new XElement(mf + "СНИЛС", snils));
                                XElement FIO = new XElement(mf + "ФИО");
                                if (!string.IsNullOrEmpty(pack.Staff.LastName))
                                {
                                    FIO.Add(new XElement(mf + "Фамилия", pack.Staff.LastName.Trim()));
                                }
                                if (!string.IsNullOrEmpty(pack.Staff.FirstName))
                                {
                                    FIO.Add(new XElement(mf + "Имя", pack.Staff.FirstName.Trim()));
                                }
                                if (!string.IsNullOrEmpty(pack.Staff.MiddleName))
                                {
                                    FIO.Add(new XElement(mf + "Отчество", pack.Staff.MiddleName.Trim()));
                                }
                                StaffName.Add(FIO);
                                // Any ДСОЛ row makes the code ДСОЛ and ignores this person's ДСОУ
                                // rows. Otherwise the code is ДСОУ, even with no ДСОУ rows, which
                                // gives an empty ПериодыДСО.
                                if (pack.FormsSZV_DSO_Dsol.Any())
                                {
                                    StaffName.Add(new XElement(af + "КодДСО", "ДСОЛ"));
                                    XElement dsop = new XElement(af + "ПериодыДСО");
                                    foreach (FormsSZV_DSO_Dsol fd in pack.FormsSZV_DSO_Dsol)
                                    {
                                        XElement dso = new XElement(af + "ДСОЛ",
                                               new XElement(af + (fd.PP == 1 ? "ПодпунктА" : "ПодпунктБ"),
                                               new XElement(af + "Период", new XElement(mf + "С", fd.DateFrom.ToString("yyyy-MM-dd")), new XElement(mf + "По", fd.DateTo.ToString("yyyy-MM-dd"))),
                                               new XElement(af + "Налет", new XElement(af + "Часы", fd.Hours), new XElement(af + "Минуты", fd.Minutes))
                                            ));
                                        dsop.Add(dso);
                                    }
                                    StaffName.Add(dsop);
                                }
                                else
                                {
                                    StaffName.Add(new XElement(af + "КодДСО", "ДСОУ"));
                                    XElement dsop = new XElement(af + "ПериодыДСО");
                                    foreach (FormsSZV_DSO_Dsoy fd in pack.FormsSZV_DSO_Dsoy)
                                    {
                                        XElement dso = new XElement(af + "ДСОУ",
                                               new XElement(af + (fd.PP == 1 ? "Ведущая" : (fd.PP == 2 ? "Неведущая" : "ПоСписку")),
                                               new XElement(mf + "С", fd.DateFrom.ToString("yyyy-MM-dd")), new XElement(mf + "По", fd.DateTo.ToString("yyyy-MM-dd"))
                                            ));
                                        dsop.Add(dso);
                                    }
                                    StaffName.Add(dsop);
                                }
                                // All twelve months are always written, each formatted by
                                // Utils.decToStr from Sum1 to Sum12, and Итого takes the value of
                                // pack.Sum().
                                StaffName.Add(new XElement(af + "СведенияОЗаработке"
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 1), new XElement(af + "Сумма", Utils.decToStr(pack.Sum1)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 2), new XElement(af + "Сумма", Utils.decToStr(pack.Sum2)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 3), new XElement(af + "Сумма", Utils.decToStr(pack.Sum3)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 4), new XElement(af + "Сумма", Utils.decToStr(pack.Sum4)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 5), new XElement(af + "Сумма", Utils.decToStr(pack.Sum5)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 6), new XElement(af + "Сумма", Utils.decToStr(pack.Sum6)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 7), new XElement(af + "Сумма", Utils.decToStr(pack.Sum7)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 8), new XElement(af + "Сумма", Utils.decToStr(pack.Sum8)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 9), new XElement(af + "Сумма", Utils.decToStr(pack.Sum9)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 10), new XElement(af + "Сумма", Utils.decToStr(pack.Sum10)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 11), new XElement(af + "Сумма", Utils.decToStr(pack.Sum11)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 12), new XElement(af + "Сумма", Utils.decToStr(pack.Sum12)))
                                    , new XElement(af + "Итого", Utils.decToStr(pack.Sum()))
                                ));
                                SZV_DSO.Add(StaffName);
                            }
                        }
                        else
                        {
                            List<long> staffList_temp_ = staffList_temp;
                            List<FormsSZV_DSO_Staff> items_ = db.FormsSZV_DSO_Staff.Where(x => x.FormsSZV_DSO_ID == DSO.ID && staffList_temp_.Contains(x.ID)).ToList();

                            // The filter runs on the staff rows already loaded with DSO, so the
                            // included Staff, ДСОУ and ДСОЛ data is there for the loop, and the
                            // sort order is the same as in the unfiltered path.
                            items_ = DSO.FormsSZV_DSO_Staff.Where(x => x.FormsSZV_DSO_ID == DSO.ID && staffList_temp_.Contains(x.ID)).OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName).ThenBy(x => x.Staff.MiddleName).ToList();

                            // Builds the same ЗЛ layout as the unfiltered loop, so any change to
                            // the element structure must be made in both loops.
                            foreach (FormsSZV_DSO_Staff pack in items_)
                            {
                                XElement StaffName = new XElement(af + "ЗЛ");
                                string snils = Utils.ParseSNILS(pack.Staff.InsuranceNumber, pack.Staff.ControlNumber);
                                StaffName.Add(new XElement(mf + "СНИЛС", snils));
                                XElement FIO = new XElement(mf + "ФИО");
                                if (!string.IsNullOrEmpty(pack.Staff.LastName))
                                {
                                    FIO.Add(new XElement(mf + "Фамилия", pack.Staff.LastName.Trim()));
                                }
                                if (!string.IsNullOrEmpty(pack.Staff.FirstName))
                                {
                                    FIO.Add(new XElement(mf + "Имя", pack.Staff.FirstName.Trim()));
                                }
                                if (!string.IsNullOrEmpty(pack.Staff.MiddleName))
                                {
                                    FIO.Add(new XElement(mf + "Отчество", pack.Staff.MiddleName.Trim()));
                                }
                                StaffName.Add(FIO);
                                if (pack.FormsSZV_DSO_Dsol.Any())
                                {
                                    StaffName.Add(new XElement(af + "КодДСО", "ДСОЛ"));
                                    XElement dsop = new XElement(af + "ПериодыДСО");
                                    foreach (FormsSZV_DSO_Dsol fd in pack.FormsSZV_DSO_Dsol)
                                    {
                                        XElement dso = new XElement(af + "ДСОЛ",
                                               new XElement(af + (fd.PP == 1 ? "ПодпунктА" : "ПодпунктБ"),
                                               new XElement(af + "Период", new XElement(mf + "С", fd.DateFrom.ToString("yyyy-MM-dd")), new XElement(mf + "По", fd.DateTo.ToString("yyyy-MM-dd"))),
                                               new XElement(af + "Налет", new XElement(af + "Часы", fd.Hours), new XElement(af + "Минуты", fd.Minutes))
                                            ));
                                        dsop.Add(dso);
                                    }
                                    StaffName.Add(dsop);
                                }
                                else
                                {
                                    StaffName.Add(new XElement(af + "КодДСО", "ДСОУ"));
                                    XElement dsop = new XElement(af + "ПериодыДСО");
                                    foreach (FormsSZV_DSO_Dsoy fd in pack.FormsSZV_DSO_Dsoy)
                                    {
                                        XElement dso = new XElement(af + "ДСОУ",
                                               new XElement(af + (fd.PP == 1 ? "Ведущая" : (fd.PP == 2 ? "Неведущая" : "ПоСписку")),
                                               new XElement(mf + "С", fd.DateFrom.ToString("yyyy-MM-dd")), new XElement(mf + "По", fd.DateTo.ToString("yyyy-MM-dd"))
                                            ));
                                        dsop.Add(dso);
                                    }
                                    StaffName.Add(dsop);
                                }
                                StaffName.Add(new XElement(af + "СведенияОЗаработке"
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 1), new XElement(af + "Сумма", Utils.decToStr(pack.Sum1)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 2), new XElement(af + "Сумма", Utils.decToStr(pack.Sum2)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 3), new XElement(af + "Сумма", Utils.decToStr(pack.Sum3)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 4), new XElement(af + "Сумма", Utils.decToStr(pack.Sum4)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 5), new XElement(af + "Сумма", Utils.decToStr(pack.Sum5)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 6), new XElement(af + "Сумма", Utils.decToStr(pack.Sum6)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 7), new XElement(af + "Сумма", Utils.decToStr(pack.Sum7)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 8), new XElement(af + "Сумма", Utils.decToStr(pack.Sum8)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 9), new XElement(af + "Сумма", Utils.decToStr(pack.Sum9)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 10), new XElement(af + "Сумма", Utils.decToStr(pack.Sum10)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 11), new XElement(af + "Сумма", Utils.decToStr(pack.Sum11)))
                                    , new XElement(af + "ЗаМесяц", new XElement(af + "Месяц", 12), new XElement(af + "Сумма", Utils.decToStr(pack.Sum12)))
                                    , new XElement(af + "Итого", Utils.decToStr(pack.Sum()))
                                ));
                                SZV_DSO.Add(StaffName);
                            }
                        }

                        XElement Direcktor = new XElement(af + "Руководитель");
                        XElement FIO2 = new XElement(mf + "ФИО");
                        // Signatory name parts are skipped when blank or whitespace and, unlike
                        // staff names, are not trimmed.
                        if (!string.IsNullOrWhiteSpace(DSO.ConfirmLastName))
                        {
                            FIO2.Add(new XElement(mf + "Фамилия", DSO.ConfirmLastName));
                        }
                        if (!string.IsNullOrWhiteSpace(DSO.ConfirmFirstName))
                        {
                            FIO2.Add(new XElement(mf + "Имя", DSO.ConfirmFirstName));
                        }
                        if (!string.IsNullOrWhiteSpace(DSO.ConfirmMiddleName))
                        {
                            FIO2.Add(new XElement(mf + "Отчество", DSO.ConfirmMiddleName));
                        }
                        Direcktor.Add(FIO2);
                        // Должность is always added; with a null ConfirmDolgn, LINQ to XML
                        // produces an empty element.
                        Direcktor.Add(new XElement(mf + "Должность", DSO.ConfirmDolgn));
                        SZV_DSO.Add(Direcktor);

                        SZV_DSO.Add(new XElement(af + "ДатаЗаполнения", DSO.DateFilling.ToString("yyyy-MM-dd")));
                        // The timestamp keeps the local UTC offset through zzz, e.g. +03:00.
                        XElement Service = new XElement(af + "СлужебнаяИнформация",
                            new XElement(uf + "GUID", Guid),
                            new XElement(uf + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"))
                        );


                        // The root is found again by the same ecpcheck-dependent name it was
                        // created with; the report body goes before the service block.
                        xdoc.Element(af + (ecpcheck ? "ЭДСФР" : "ЭДПФР")).Add(SZV_DSO);
                        xdoc.Element(af + (ecpcheck ? "ЭДСФР" : "ЭДПФР")).Add(Service);

                        // В ту папку и под тем именем, как указал пользователь
                        var xmlFile = System.IO.Path.Combine(pathBrowser.ToString(), FileName);
                        // Перезаписываем 
                        if (System.IO.File.Exists(xmlFile))
                        {
                            // An existing file with the same name is deleted first.
                            System.IO.File.Delete(xmlFile);
                        }
                        // UTF8Encoding(false) writes no byte-order mark, matching the UTF-8
                        // declaration; the using block closes the file after Save.
                        XmlTextWriter writer = new XmlTextWriter(xmlFile, new UTF8Encoding(false));
                        writer.Formatting = Formatting.Indented;
                        using (writer)
                        {
                            xdoc.Save(writer);
                        }
                        // Only after the file is written does ShowXML get a path and become
                        // visible.
                        pathBrowserXML = xmlFile;
                        ShowXMLVisible = true;
                        // If Save_Settings throws, the exception is swallowed and the success
                        // message is not shown, though the file is already written.
                        try
                        {
                            Save_Settings();
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "XML-файл успешно сохранен по указанному пути! ", "Ok");
                        }
                        catch (Exception) { }
                    }
                    catch (Exception e)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "При формировании и сохранении файла произошла ошибка.\r\nКод ошибки: " + e.Message.ToString() + "", "Ok");
                    }
                    finally
                    {
                        _db.Dispose();
                    }
                }
                else
                {
                    // Reached when no form has Transport.ID; nothing is loaded or written.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не удалось загрузить данные Формы СЗВ-ДСО из базы данных!", "Ok");
                }
            }
            else
            {
                // No folder chosen or restored, so export is refused before any database access.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо указать каталог, куда будет сохранен файл!", "Ok");
            }
        }

    }
}
