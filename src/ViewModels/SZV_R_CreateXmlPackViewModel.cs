/*
 * Builds an XML document about one staff member's employment events from database records and
 * saves it to a folder the user picks, as a view model for an Avalonia window. The constructor
 * wires three reactive commands and restores the save folder, the "save path" flag and a
 * six-character code from stored window settings. The folder command sets pathBrowser. The create
 * command reads the current staff ID, checks the staff row, queries every related form row,
 * assembles the document and writes it into pathBrowser. On success it stores the file path for
 * the view command and writes the settings back in the order the constructor reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using PU.Models;
using PU.Models.ModelView;
using ReactiveUI;
using Microsoft.EntityFrameworkCore;
using System.Reflection;
using PU.Classes;
using PU.Converters;
using PU.Services;
using System.IO;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using Avalonia.Data.Converters;
using System.Xml;
using System.Xml.Linq;

namespace PU.ViewModels
{
    public class SZV_R_CreateXmlPackViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Long-lived context used by the constructor's insurer lookup and by the first staff check
        /// in CreateSTDRXML; document building uses its own context.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
        private Props props = new Props();
        private IDialogService _dialogService;
        private Logging log = new Logging();
        private Window _mainWindow;
        private Dictionary<int, int> keyValues = new Dictionary<int, int>();
        public DataGrid grid = new DataGrid();
        public DataGrid grid2 = new DataGrid();
        public DataGrid grid3 = new DataGrid();
        public DataGrid grid4 = new DataGrid();

        private string _PathText = "";
        /// <summary>
        /// Default shown until the constructor overwrites it from the insurer's registration number
        /// or from saved settings.
        /// </summary>
        private string _codeTOPFRTextBox = "000000";
        public SZV_R_CreateXmlPackViewModel(Window mainWindow)
        {
            try
            {
                // Any exception here, including one from the database lookup below, lands in the
                // outer catch and is only logged, so the window still opens.
                var version_ = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                CreateXML = ReactiveCommand.CreateFromTask(CreateXML_Click);
                ShowXML = ReactiveCommand.Create(ShowXML_Click);

                OpenPath = ReactiveCommand.CreateFromTask(OpenPath_Click);

                // Takes the first six characters only when the registration number is exactly 12
                // characters long; for example, a 12-character value keeps its first 6, while an
                // 11-character value leaves the default.
                var ins = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);
                if (ins != null && ins.RegNum != null && ins.RegNum.Length == 12)
                    codeTOPFRTextBox = ins.RegNum.Substring(0, 6);

                // Saved settings are keyed by the window title, so changing the title means the
                // earlier settings are no longer found.
                if (Options.formParams.Any(x => x.name == _mainWindow.Title))
                {
                    var _find = Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Title);

                    try
                    {
                        // Order matters: pathBrowser is restored only if an earlier isSavePath
                        // entry in the same list already set the flag to true. Save_Settings
                        // writes isSavePath first, which keeps this order.
                        foreach (var item in _find.windowData)
                        {
                            if (item.control == "isSavePath")
                                isSavePath = item.value == "true" ? true : false;
                            else if (item.control == "pathBrowser")
                            {
                                if (!isSavePath)
                                    continue;
                                else
                                    pathBrowser = item.value;
                            }
                            else if (item.control == "codeTOPFRTextBox")
                            {
                                // A stored "0" is ignored, so the code keeps the value taken from
                                // the registration number or the default.
                                if (item.value != "0")
                                    codeTOPFRTextBox = item.value;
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
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenPath { get; }
        /// <summary>
        /// Lets the user pick a folder; both the displayed text and the save folder are updated.
        /// </summary>
        private async Task OpenPath_Click()
        {
            try
            {
                var fd = new OpenFolderDialog();
                string result = await fd.ShowAsync(_mainWindow);
                // A null result means the dialog was cancelled, so the previously chosen folder is
                // kept.
                if (result != null)
                {
                    PathText = result;
                    pathBrowser = result;
                }
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }
        public string PathText
        {
            get { return _PathText; }
            set
            {
                _PathText = value;
                OnPropertyChanged("PathText");
            }
        }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> ShowXML { get; }

        public string pathBrowserXML { get; set; }
        /// <summary>
        /// pathBrowserXML is null until a file has been saved; the button that runs this is only
        /// made visible after a save.
        /// </summary>
        public void ShowXML_Click() => _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML);

        public async Task CreateXML_Click()//Обработка кнопки "Упаковать в XML"
        {
            // The staff member is taken from Transport.ID, so it must be set before the command
            // runs.
            await CreateSTDRXML(Transport.ID);
        }
        /// <summary>
        /// Requires pathBrowser to be set. It first checks the staff row through db, then builds
        /// and saves the document with a separate context that is disposed in finally. A missing
        /// birth date asks the user whether to continue, and a missing staff row stops with a
        /// message.
        /// </summary>
        private async Task CreateSTDRXML(long staffid)
        {
            if (pathBrowser != null)
            {
                // Only the first matching form-staff row is checked here; any other rows for the
                // same staff member are gathered by the query below.
                var staff = db.FormsSZV_TD_2020_Staff.Include(x => x.Staff).FirstOrDefault(i => i.StaffID == staffid);

                if (staff != null)
                {
                    if (!staff.Staff.DateBirth.HasValue)
                    {
                        // Answering No aborts before any file is written.
                        if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание!", "В Форме СЗВ-ТД обнаружены сотрудники у которых не заполнена ДАТА РОЖДЕНИЯ! \r\nДанное поле является обязательным для заполнения!\r\nВсе равно продолжить?", "YesNo"))
                            return;
                    }
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", $"Не удалось загрузить данные Формы СЗВ-ТД из базы данных!", "Ok");
                    return;
                }

                pu6Entities ctx2 = new pu6Entities();
                try
                {
                    // All form IDs are loaded into memory so the filter below can use Contains
                    // against them.
                    List<long> szvtdIds = ctx2.FormsSZV_TD_2020.Select(x => x.ID).ToList();

                    // A row qualifies if it has an EFS form or points to an existing SZV-TD form.
                    // Because the query is held as IEnumerable, each later First, Where,
                    // SelectMany or FirstOrDefault enumerates it again and runs a new database
                    // query.
                    IEnumerable<FormsSZV_TD_2020_Staff> groupStaff = (ctx2.FormsSZV_TD_2020_Staff
                        .Include(x => x.FormsSZV_TD_2020)
                        .Include(x => x.FormsEFS_2023)
                            .Include(x => x.FormsSZV_TD_2020_Staff_Events)
                                .ThenInclude(x => x.FormsSZV_TD_2020_TypesOfEvents)
                            .Include(x => x.Staff)
                                .ThenInclude(x => x.Insurer)
                            .Where(x => x.StaffID == staffid &&
                                (x.FormsEFS_2023 != null || (x.FormsSZV_TD_2020_ID.HasValue && szvtdIds.Contains(x.FormsSZV_TD_2020_ID.Value))))
                        );

                    // First throws if no row qualifies; the exception is caught below and shown as
                    // a save error.
                    var insurer = new InsurerViewModel(groupStaff.First().Staff.Insurer);

                    // The same GUID is used both in the file name and in the service-information
                    // element, so the two can be matched.
                    Guid guid = Guid.NewGuid();
                    string fileName = $"ПФР_{insurer.RegNum}_СЗВ-Р_{DateTime.Now.ToString("yyyyMMdd")}_{guid}.XML";

                    XNamespace stdrns = "http://пф.рф/СТД-Р/2019-12-25";
                    XNamespace utns = "http://пф.рф/УТ/2017-08-21";
                    XNamespace afns = "http://пф.рф/АФ/2018-12-07";
                    XNamespace xsins = "http://www.w3.org/2001/XMLSchema-instance";
                    string schemaLocation = "http://пф.рф/СТД-Р/2019-12-25 ../../Схемы/ЭТК/СТД-Р_2019-12-25.xsd";

                    // The root element declares the three namespace prefixes and the
                    // schemaLocation attribute.
                    XDocument xml = new XDocument(
                        new XDeclaration("1.0", "UTF-8", null),
                        new XElement(stdrns + "ЭДПФР",
                            new XAttribute(XNamespace.Xmlns + "УТ2", utns.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + "АФ5", afns.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + "xsi", xsins.NamespaceName),
                            new XAttribute(xsins + "schemaLocation", schemaLocation)
                        )
                    );

                    XElement xSTDR = new XElement(stdrns + "СТД-Р");

                    // Person data comes from the staff row found through db, not from the rows of
                    // groupStaff.
                    var staffMV = new StaffGridViewModel(staff.Staff);

                    XElement zl = new XElement(stdrns + "ЗЛ");
                    XElement fio = new XElement(utns + "ФИО");

                    // Name parts are written only when non-empty and are trimmed; birth date is
                    // optional, while the SNILS element is always written and is empty if the
                    // value is null.
                    if (!string.IsNullOrEmpty(staffMV.LastName))
                        fio.Add(new XElement(utns + "Фамилия", staffMV.LastName.Trim()));
                    if (!string.IsNullOrEmpty(staffMV.FirstName))
                        fio.Add(new XElement(utns + "Имя", staffMV.FirstName.Trim()));
                    if (!string.IsNullOrEmpty(staffMV.MiddleName))
                        fio.Add(new XElement(utns + "Отчество", staffMV.MiddleName.Trim()));

                    zl.Add(fio);
                    if (staffMV.DateBirth.HasValue)
                        zl.Add(new XElement(stdrns + "ДатаРождения", staffMV.DateBirth.Value.ToString("yyyy-MM-dd")));
                    zl.Add(new XElement(utns + "СНИЛС", staffMV.SNILS));
                    xSTDR.Add(zl);

                    // The registration number, organisation name and INN elements are always
                    // present; an INN that formats to an empty string is written as an empty
                    // element.
                    XElement insurerElement = new XElement(stdrns + "Работодатель",
                        new XElement(utns + "РегНомер", insurer.RegNum),
                        new XElement(stdrns + "НаименованиеОрганизации", insurer.Name.Trim()),
                        new XElement(utns + "ИНН", !string.IsNullOrEmpty(insurer.INN.ToString()) ? insurer.INN.ToString() : ""));

                    // KPP is cut to at most 9 characters; for example, an 11-character value keeps
                    // its first 9.
                    if (!string.IsNullOrEmpty(insurer.KPP))
                        insurerElement.Add(new XElement(utns + "КПП", insurer.KPP.Substring(0, insurer.KPP.Length > 9 ? 9 : insurer.KPP.Length)));

                    xSTDR.Add(insurerElement);

                    XElement zayav = new XElement(stdrns + "Заявления");

                    // From all qualifying rows, keeps the latest statement date whose state is
                    // null or 1; rows with any other state are skipped.
                    var zop = groupStaff.Where(s => s.ZayavOPredostDate != null && (s.ZayavOPredostState == null || s.ZayavOPredostState == 1)).OrderByDescending(o => o.ZayavOPredostDate).FirstOrDefault();

                    if (zop != null) zayav.Add(new XElement(stdrns + "ДатаПредоставления", zop.ZayavOPredostDate.Value.ToString("yyyy-MM-dd")));

                    var zop2 = groupStaff.Where(s => s.ZayavOProdoljDate != null && (s.ZayavOProdoljState == null || s.ZayavOProdoljState == 1)).OrderByDescending(o => o.ZayavOProdoljDate).FirstOrDefault();

                    if (zop2 != null) zayav.Add(new XElement(stdrns + "ДатаПродолжение", zop2.ZayavOProdoljDate.Value.ToString("yyyy-MM-dd")));

                    // The statements container is added only when at least one of the two dates
                    // was found.
                    if (zayav.Elements().Count() > 0)
                        xSTDR.Add(zayav);

                    // Events from every qualifying row are flattened into one sequence, and each
                    // event becomes its own element, in query order.
                    foreach (var sed in groupStaff.SelectMany(e => e.FormsSZV_TD_2020_Staff_Events))
                    {
                        XElement meropr = new XElement(stdrns + "Мероприятие",
                            new XElement(stdrns + "UUID", sed.UUID),
                            new XElement(stdrns + "Дата", sed.DateOfEvent.ToString("yyyy-MM-dd")),
                            new XElement(stdrns + "Вид", sed.FormsSZV_TD_2020_TypesOfEvents.Code));

                        if (!string.IsNullOrEmpty(sed.Svedenia)) meropr.Add(new XElement(stdrns + "Сведения", sed.Svedenia.Trim()));
                        if (!string.IsNullOrEmpty(sed.Dolgn)) meropr.Add(new XElement(stdrns + "Должность", sed.Dolgn.Trim()));

                        // The part-time value is written as is for every event, whether or not it
                        // is set.
                        meropr.Add(new XElement(stdrns + "ЯвляетсяСовместителем", sed.Sovmestitel));

                        if (!string.IsNullOrEmpty(sed.Department)) meropr.Add(new XElement(stdrns + "СтруктурноеПодразделение", sed.Department.Trim()));
                        if (!string.IsNullOrEmpty(sed.VydPoruchRaboty)) meropr.Add(new XElement(stdrns + "ВидПР", sed.VydPoruchRaboty.Trim()));
                        // The combined value "НЕПД, НЕПН" is split into two separate elements; any
                        // other value is written once, trimmed.
                        if (!string.IsNullOrEmpty(sed.KodVypFunc))
                            if (sed.KodVypFunc == "НЕПД, НЕПН")
                            {
                                meropr.Add(new XElement(stdrns + "КодВФ", "НЕПД"));
                                meropr.Add(new XElement(stdrns + "КодВФ", "НЕПН"));
                            }
                            else
                                meropr.Add(new XElement(stdrns + "КодВФ", sed.KodVypFunc.Trim()));

                        // Article and paragraph take precedence: the dismissal-basis block is
                        // built only when both are empty and at least one of its five fields is
                        // filled.
                        if (!string.IsNullOrEmpty(sed.Statya) || !string.IsNullOrEmpty(sed.Punkt))
                        {
                            if (!string.IsNullOrEmpty(sed.Statya)) meropr.Add(new XElement(stdrns + "Статья", sed.Statya.Trim()));
                            if (!string.IsNullOrEmpty(sed.Punkt)) meropr.Add(new XElement(stdrns + "Пункт", sed.Punkt.Trim()));
                        }
                        else if (!string.IsNullOrEmpty(sed.OsnUvolName) || !string.IsNullOrEmpty(sed.OsnUvolStartya) || !string.IsNullOrEmpty(sed.OsnUvolChyast) || !string.IsNullOrEmpty(sed.OsnUvolPunkt) || !string.IsNullOrEmpty(sed.OsnUvolPodPunkt))
                        {
                            XElement osnuvol = new XElement(stdrns + "ОснованиеУвольнения");
                            if (!string.IsNullOrEmpty(sed.OsnUvolName)) osnuvol.Add(new XElement(utns + "НормативныйДокумент", sed.OsnUvolName.Trim()));
                            if (!string.IsNullOrEmpty(sed.OsnUvolStartya)) osnuvol.Add(new XElement(utns + "Статья", sed.OsnUvolStartya.Trim()));
                            if (!string.IsNullOrEmpty(sed.OsnUvolChyast)) osnuvol.Add(new XElement(utns + "Часть", sed.OsnUvolChyast.Trim()));
                            if (!string.IsNullOrEmpty(sed.OsnUvolPunkt)) osnuvol.Add(new XElement(utns + "Пункт", sed.OsnUvolPunkt.Trim()));
                            if (!string.IsNullOrEmpty(sed.OsnUvolPodPunkt)) osnuvol.Add(new XElement(utns + "Подпункт", sed.OsnUvolPodPunkt.Trim()));
                            meropr.Add(osnuvol);
                        }

                        if (!string.IsNullOrEmpty(sed.Prichina)) meropr.Add(new XElement(stdrns + "Причина", sed.Prichina.Trim()));
                        if (sed.DateFrom.HasValue) meropr.Add(new XElement(stdrns + "ДатаС", sed.DateFrom.Value.ToString("yyyy-MM-dd")));
                        if (sed.DateTo.HasValue) meropr.Add(new XElement(stdrns + "ДатаПо", sed.DateTo.Value.ToString("yyyy-MM-dd")));

                        // Each of the two basis documents is emitted only when its name is
                        // present; a missing date or number is written as an empty element rather
                        // than omitted, and the series is optional.
                        if (!string.IsNullOrEmpty(sed.OsnName1))
                        {
                            XElement osn1 = new XElement(stdrns + "Основание",
                                new XElement(stdrns + "Наименование", sed.OsnName1.Trim()),
                                new XElement(stdrns + "Дата", sed.OsnDate1.HasValue ? sed.OsnDate1.Value.ToString("yyyy-MM-dd") : ""),
                                new XElement(stdrns + "Номер", !string.IsNullOrEmpty(sed.OsnNum1) ? sed.OsnNum1.Trim() : ""));
                            if (!string.IsNullOrEmpty(sed.OsnSer1))
                                osn1.Add(new XElement(stdrns + "Серия", sed.OsnSer1.Trim()));
                            meropr.Add(osn1);
                        }
                        if (!string.IsNullOrEmpty(sed.OsnName2))
                        {
                            XElement osn2 = new XElement(stdrns + "Основание",
                                new XElement(stdrns + "Наименование", sed.OsnName2.Trim()),
                                new XElement(stdrns + "Дата", sed.OsnDate2.HasValue ? sed.OsnDate2.Value.ToString("yyyy-MM-dd") : ""),
                                new XElement(stdrns + "Номер", !string.IsNullOrEmpty(sed.OsnNum2) ? sed.OsnNum2.Trim() : ""));
                            if (!string.IsNullOrEmpty(sed.OsnSer2))
                                osn2.Add(new XElement(stdrns + "Серия", sed.OsnSer2.Trim()));
                            meropr.Add(osn2);
                        }

                        xSTDR.Add(meropr);
                    }

                    XElement upolLico = new XElement(stdrns + "УполномоченноеЛицо");
                    bool upolLicoflg = false;

                    // The authorised person comes from the first qualifying row: its SZV-TD form
                    // if present, otherwise its EFS form. The EFS form is not consulted when an
                    // SZV-TD form exists.
                    var ffs_stdr = groupStaff.FirstOrDefault().FormsSZV_TD_2020;
                    var ffs_stsz = groupStaff.FirstOrDefault().FormsEFS_2023;

                    if (ffs_stdr != null)
                    {
                        // The Trim checks treat whitespace-only names as blank, so such values do
                        // not create the name block.
                        if ((!string.IsNullOrEmpty(ffs_stdr.ConfirmLastName) && ffs_stdr.ConfirmLastName.Trim() != "") ||
                            (!string.IsNullOrEmpty(ffs_stdr.ConfirmFirstName) && ffs_stdr.ConfirmFirstName.Trim() != "") ||
                            (!string.IsNullOrEmpty(ffs_stdr.ConfirmMiddleName) && ffs_stdr.ConfirmMiddleName.Trim() != ""))
                        {
                            XElement FIO = new XElement(utns + "ФИО");

                            if (!string.IsNullOrEmpty(ffs_stdr.ConfirmLastName) && ffs_stdr.ConfirmLastName.Trim() != "")
                            {
                                FIO.Add(new XElement(utns + "Фамилия", ffs_stdr.ConfirmLastName.Trim()));
                                upolLicoflg = true;
                            }
                            if (!string.IsNullOrEmpty(ffs_stdr.ConfirmFirstName) && ffs_stdr.ConfirmFirstName.Trim() != "")
                            {
                                FIO.Add(new XElement(utns + "Имя", ffs_stdr.ConfirmFirstName.Trim()));
                                upolLicoflg = true;
                            }
                            if (!string.IsNullOrEmpty(ffs_stdr.ConfirmMiddleName) && ffs_stdr.ConfirmMiddleName.Trim() != "")
                            {
                                FIO.Add(new XElement(utns + "Отчество", ffs_stdr.ConfirmMiddleName.Trim()));
                                upolLicoflg = true;
                            }
                            // The name block is added whenever the outer check passed; upolLicoflg
                            // records that at least one real value was written.
                            upolLico.Add(FIO);
                        }
                        if (!string.IsNullOrEmpty(ffs_stdr.ConfirmDolgn) && ffs_stdr.ConfirmDolgn.Trim() != "")
                        {
                            upolLico.Add(new XElement(utns + "Должность", ffs_stdr.ConfirmDolgn.Trim()));
                            upolLicoflg = true;
                        }
                    }
                    else if (ffs_stsz != null)
                    {
                        if ((!string.IsNullOrEmpty(ffs_stsz.ConfirmLastName) && ffs_stsz.ConfirmLastName.Trim() != "") ||
                            (!string.IsNullOrEmpty(ffs_stsz.ConfirmFirstName) && ffs_stsz.ConfirmFirstName.Trim() != "") ||
                            (!string.IsNullOrEmpty(ffs_stsz.ConfirmMiddleName) && ffs_stsz.ConfirmMiddleName.Trim() != ""))
                        {
                            XElement FIO = new XElement(utns + "ФИО");

                            if (!string.IsNullOrEmpty(ffs_stsz.ConfirmLastName) && ffs_stsz.ConfirmLastName.Trim() != "")
                            {
                                FIO.Add(new XElement(utns + "Фамилия", ffs_stsz.ConfirmLastName.Trim()));
                                upolLicoflg = true;
                            }
                            if (!string.IsNullOrEmpty(ffs_stsz.ConfirmFirstName) && ffs_stsz.ConfirmFirstName.Trim() != "")
                            {
                                FIO.Add(new XElement(utns + "Имя", ffs_stsz.ConfirmFirstName.Trim()));
                                upolLicoflg = true;
                            }
                            if (!string.IsNullOrEmpty(ffs_stsz.ConfirmMiddleName) && ffs_stsz.ConfirmMiddleName.Trim() != "")
                            {
                                FIO.Add(new XElement(utns + "Отчество", ffs_stsz.ConfirmMiddleName.Trim()));
                                upolLicoflg = true;
                            }
                            upolLico.Add(FIO);
                        }
                        if (!string.IsNullOrEmpty(ffs_stsz.ConfirmDolgn) && ffs_stsz.ConfirmDolgn.Trim() != "")
                        {
                            upolLico.Add(new XElement(utns + "Должность", ffs_stsz.ConfirmDolgn.Trim()));
                            upolLicoflg = true;
                        }
                    }

                    // With no name parts and no position found, the whole authorised-person
                    // element is left out.
                    if (upolLicoflg)
                        xSTDR.Add(upolLico);

                    xSTDR.Add(new XElement(stdrns + "ДатаФормирования", DateTime.Now.ToString("yyyy-MM-dd")));

                    // The main block is added under the root before the service information, which
                    // fixes their order in the file.
                    xml.Element(stdrns + "ЭДПФР").Add(xSTDR);

                    // The timestamp includes the local UTC offset through the zzz format, for
                    // example "+03:00".
                    XElement sluzhInfo = new XElement(stdrns + "СлужебнаяИнформация",
                        new XElement(afns + "GUID", guid),
                        new XElement(afns + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"))
                        );

                    xml.Element(stdrns + "ЭДПФР").Add(sluzhInfo);

                    string path = System.IO.Path.Combine(pathBrowser.ToString(), fileName);
                    // An existing file with the same name is deleted first; with a new GUID in
                    // every name, a clash is unlikely.
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    // UTF8Encoding(false) writes UTF-8 without a byte-order mark, matching the
                    // declaration in the document.
                    XmlTextWriter myxml = new XmlTextWriter(path, new UTF8Encoding(false))
                    {
                        Formatting = Formatting.Indented
                    };
                    using (myxml) //Использование `using` обеспечит закрытие файла.
                    {
                        xml.Save(myxml);
                    }

                    // Stores the saved path for ShowXML_Click and reveals its button.
                    pathBrowserXML = path;
                    ShowXMLVisible = true;

                    // Settings are persisted only when the user chose to keep the path; the
                    // success message is shown either way.
                    if (isSavePath) Save_Settings();
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "XML-файл успешно сохранен по указанному пути!", "Ok");
                }
                catch (Exception e)
                {
                    // Any failure while querying, building or writing ends here and shows the
                    // exception message; no file path is stored.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "При формировании и сохранении файла произошла ошибка.\r\nКод ошибки: " + e.Message, "Ok");
                }
                finally
                {
                    ctx2.Dispose();
                }
            }
            else
            {
                // Reached when no folder has been chosen through OpenPath or restored from
                // settings.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Необходимо указать каталог, куда будет сохранен файл!", "Ok");
            }
        }

        private bool _isSavePath;
        public bool isSavePath
        {
            get => _isSavePath;
            set => this.RaiseAndSetIfChanged(ref _isSavePath, value);
        }
        /// <summary>
        /// Reloads the stored properties, replaces this window's entries and writes them out, in
        /// that order. Writing before ReadXml would lose the settings of other windows if
        /// setFormParams relies on the loaded data.
        /// </summary>
        private void Save_Settings()
        {
            MethodsNonStatic mns = new MethodsNonStatic();
            Props props = new Props();
            List<WindowData> windowData = new List<WindowData>();

            props.ReadXml();

            // isSavePath must come before pathBrowser because the constructor's restore loop reads
            // the entries in this order.
            windowData.Add(new WindowData() { control = "isSavePath", value = isSavePath ? "true" : "false" });
            windowData.Add(new WindowData() { control = "pathBrowser", value = pathBrowser });
            windowData.Add(new WindowData() { control = "codeTOPFRTextBox", value = codeTOPFRTextBox });

            props.setFormParams(_mainWindow, windowData);
            mns.writeSetting();
        }
        private string _pathBrowser;
        /// <summary>
        /// The folder used for saving; PathText is only the displayed copy set at the same time by
        /// OpenPath.
        /// </summary>
        public string pathBrowser
        {
            get => _pathBrowser;
            set
            {
                _pathBrowser = value;
                OnPropertyChanged(nameof(pathBrowser));
            }
        }
        public string codeTOPFRTextBox
        {
            get => _codeTOPFRTextBox;
            set => this.RaiseAndSetIfChanged(ref _codeTOPFRTextBox, value);
        }

        private bool _ShowXMLVisible;
        /// <summary>
        /// Starts false, so the view button stays hidden until CreateSTDRXML has written a file.
        /// </summary>
        public bool ShowXMLVisible
        {
            get { return _ShowXMLVisible; }
            set 
            { 
                _ShowXMLVisible = value;
                OnPropertyChanged(nameof(ShowXMLVisible));
            }
        }
    }
}
