/*
 * Builds a monthly СЗВ-М XML report for one stored form and saves it into a folder the user picks,
 * then offers to open the saved file in an XML viewer. The constructor fills the target folder,
 * the six-character code used in the file name and the "remember folder" flag from the insurer
 * record and from saved window settings. CreateM_Click loads the form with its insurer, type and
 * staff, builds an XDocument in one of two schema layouts chosen by Options.ecpcheck, and writes
 * it to disk. On success it sets pathBrowserXML for ShowXML_Click, makes the viewer button visible
 * and calls Save_Settings, which writes the current folder, flag and code back so the next
 * constructor run restores them.
 */
using Avalonia.Controls;
using Avalonia.Media;
using ReactiveUI;
using PU.Models;
using PU.Services;
using System.Threading.Tasks;
using Avalonia.Threading;
using System;
using System.Collections.Generic;
using PU.Classes;
using System.ComponentModel;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Text;
using System.Reactive;

namespace PU.ViewModels
{
    public class SZV_M_2016_CreateXmlPackViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region Переменные
        /// <summary>
        /// Shows the viewer and all message boxes; created in the constructor and always given
        /// _mainWindow as the owner.
        /// </summary>
        private IDialogService _dialogService;

        /// <summary>
        /// The owning window: it parents the dialogs, and its Title is the key used to find this
        /// window's saved settings in Options.formParams.
        /// </summary>
        private Window _mainWindow;

        /// <summary>
        /// Context used by the constructor's insurer lookup and by the existence check in
        /// CreateM_Click; the XML itself is built from a separate context that CreateM_Click opens
        /// and disposes.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();

        private bool _isSavePath;
        private string _pathBrowser;
        /// <summary>
        /// Default code for the file name, used when the insurer's registration number is not 12
        /// characters long and no saved value overrides it.
        /// </summary>
        private string _codeTOPFRTextBox = "000000";
        /// <summary>
        /// Folder text shown to the user; only OpenPath_Click sets it, while pathBrowser holds the
        /// folder that is actually used when saving.
        /// </summary>
        private string _PathText = "";

        //открытие просмотрщика xml
        private bool _ShowXMLVisible;
        #endregion

        /// <summary>
        /// Bound commands: OpenPath runs the async folder picker, CreateXML builds and saves the
        /// file, and ShowXML opens the last saved file.
        /// </summary>
        public ReactiveCommand<Unit, Unit> OpenPath { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> ShowXML { get; }

        /// <summary>
        /// Full path of the most recently saved XML, set only after a successful save;
        /// ShowXML_Click passes it to the viewer.
        /// </summary>
        public string pathBrowserXML { get; set; }

        /// <summary>
        /// Opens the XML viewer on the file saved last; the button that calls this is shown only
        /// once ShowXMLVisible has been set after a save.
        /// </summary>
        public void ShowXML_Click()
        {
            _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML);
        }

        /// <summary>
        /// Stores the folder, the remember flag and the code under this window's entry, so that the
        /// constructor can restore them on the next opening.
        /// </summary>
        private void Save_Settings()
        {
            MethodsNonStatic mno = new MethodsNonStatic();
            Props p = new Props();
            List<WindowData> wd = new List<WindowData>();

            // Loads the current settings file first, so that setFormParams updates this window's
            // entry without dropping other saved entries.
            p.ReadXml();

            // isSavePath is added before pathBrowser on purpose: the constructor restores
            // pathBrowser only if isSavePath has already been set to true by an earlier entry in
            // the list.
            wd.Add(new WindowData { control = "isSavePath", value = isSavePath ? "true" : "false" });
            wd.Add(new WindowData { control = "pathBrowser", value = pathBrowser });
            wd.Add(new WindowData { control = "codeTOPFRTextBox", value = codeTOPFRTextBox });

            p.setFormParams(_mainWindow, wd);

            // Writes the updated settings to storage; without this call the values set above do
            // not reach the next session.
            mno.writeSetting();
        }


        /// <summary>
        /// Code placed in the file name between the registration number and the form name;
        /// RaiseAndSetIfChanged notifies the view only when the value actually changes.
        /// </summary>
        public string codeTOPFRTextBox
        {
            get => _codeTOPFRTextBox;
            set => this.RaiseAndSetIfChanged(ref _codeTOPFRTextBox, value);
        }

        /// <summary>
        /// Order matters: the commands are created first, then the code is derived from the
        /// insurer, then saved settings may override the folder, the flag and the code; any
        /// exception is logged and the view model stays in a partly set state.
        /// </summary>
        public SZV_M_2016_CreateXmlPackViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                //инициализация команд
                CreateXML = ReactiveCommand.Create(CreateXML_Click);
                ShowXML = ReactiveCommand.Create(ShowXML_Click);
                OpenPath = ReactiveCommand.CreateFromTask(OpenPath_Click);

                // For a 12-character registration number the first six characters become the
                // default code, for example a number beginning "087001" gives "087001"; other
                // lengths keep "000000".
                if (db.Insurer.FirstOrDefault(x => x.ID == Options.InsID).RegNum.Length == 12) codeTOPFRTextBox = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID).RegNum.Substring(0, 6);

                //заполнение параметров из файла конфигурации
                if (Options.formParams.Any(x => x.name == _mainWindow.Title))
                {
                    // Settings are matched by the window title, so two windows that share a title
                    // would share one entry.
                    FormParams taskPackParams = Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Title);

                    // A malformed saved entry is skipped quietly here, so the values restored
                    // before the failure stay and the rest keep their defaults.
                    try
                    {
                        foreach (WindowData x in taskPackParams.windowData)
                        {
                            switch (x.control)
                            {
                                case "isSavePath":
                                    {
                                        isSavePath = x.value == "true" ? true : false;
                                        break;
                                    }
                                case "pathBrowser":
                                    {
                                        // The saved folder is ignored unless isSavePath was
                                        // already restored as true, which is why Save_Settings
                                        // writes the flag first.
                                        if (!isSavePath) break;
                                        pathBrowser = x.value;
                                        break;
                                    }
                                case "codeTOPFRTextBox":
                                    {
                                        // A stored "0" means no code, so the default or the code
                                        // derived from the registration number stays in place.
                                        if (x.value != "0") codeTOPFRTextBox = x.value;
                                        break;
                                    }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged as "TypeName_MethodName_message" and not shown to the user.
                log.LogError(GetType().Name + '_' + System.Reflection.MethodBase.GetCurrentMethod()!.Name + '_' + ex.Message);
            }

        }
        /// <summary>
        /// Lets the user pick the target folder; a cancelled dialog returns null and leaves both
        /// the displayed path and the save path as they were.
        /// </summary>
        private async Task OpenPath_Click()
        {
            try
            {
                OpenFolderDialog dialog = new OpenFolderDialog();

                string result = await dialog.ShowAsync(_mainWindow);

                if (result != null)
                {
                    PathText = result;
                    pathBrowser = result;
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + '_' + System.Reflection.MethodBase.GetCurrentMethod()!.Name + '_' + ex.Message); }
        }

        /// <summary>
        /// Builds the report for the form whose ID is held in Transport.ID.
        /// </summary>
        public void CreateXML_Click()
        {
            CreateM_Click(Transport.ID);
        }

        /// <summary>
        /// Checks the folder and that the form exists, then builds the whole document in memory and
        /// writes it in one step; any failure in loading, building or writing is shown as an error
        /// message with the exception text, and nothing is marked as saved.
        /// </summary>
        public void CreateM_Click(long szvmID)
        {
            // Only null is checked here; the folder is not tested for existence until the file is
            // written.
            if (pathBrowser == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо указать каталог, куда будет сохранен файл!", "Ok");
            }
            else
            {
                // This existence check uses the shared context; the form is then reloaded through
                // the local context below together with its navigation data.
                if (db.FormsSZV_M_2016.Any(x => x.ID == szvmID))
                {
                    // Local context for this build only, released in the finally block whether or
                    // not the build succeeds.
                    pu6Entities db = new pu6Entities();
                    try
                    {
                        // Eager loading brings the form type, the insurer and each staff link with
                        // its Staff in one query; First throws if the form vanished after the
                        // check above, and that exception goes to the error message below.
                        FormsSZV_M_2016 szvm = db.FormsSZV_M_2016.Include(x => x.TypeInfo).Include(x => x.Insurer).Include(x => x.FormsSZV_M_2016_Staff).ThenInclude(x => x.Staff).First(x => x.ID == szvmID);

                        // If the parsed current registration number has 10 characters, the parsed
                        // old number is used in both the file name and the РегНомер element.
                        string regNum = Utils.ParseRegNum(szvm.Insurer.RegNum);
                        if (regNum.Length == 10)
                        {
                            regNum = Utils.ParseRegNum(szvm.Insurer.RegNumOld);
                        }

                        // One GUID is shared by the file name and the GUID element of the service
                        // block, so the name and the content of a file can be matched.
                        Guid guid = Guid.NewGuid();

                        string newFile;

                        // Options.ecpcheck picks one of two layouts; the two branches build the
                        // same СЗВ-М body and differ only in the file-name prefix, the root
                        // element name, the namespaces and their prefixes, and which namespace
                        // holds ПрограммаПодготовки.
                        if (Options.ecpcheck) //новая версия ЕЦП
                        {
                            // The name has the form prefix_regNum_code_СЗВ-М_yyyyMMdd_guid.XML,
                            // where the date is today's local date when the file is built, not the
                            // reporting period.
                            string fileName = String.Format("СФР_{0}_{1}_СЗВ-М_{2}_{3}.XML", regNum, codeTOPFRTextBox, DateTime.Now.ToString("yyyyMMdd"), guid);

                            #region 2024
                            // http://пф.рф/ВС/СЗВ-М/2023-01-10
                            XNamespace fNs = @"http://пф.рф/ВС/СЗВ-М/2023-01-10";
                            XNamespace un = @"http://пф.рф/УТ/2023-01-10";
                            XNamespace af = @"http://пф.рф/АФ/2023-01-10";
                            XNamespace ecp = @"http://iis.ecp.ru/SignInfo/2023-01-10";
                            XNamespace xmldsig = @"http://www.w3.org/2000/09/xmldsig#";
                            XNamespace xsi = @"http://www.w3.org/2001/XMLSchema-instance";

                            // The root declares its namespace prefixes up front, so child elements
                            // in those namespaces serialize with those prefixes and do not repeat
                            // the declarations.
                            XDocument xDoc = new XDocument(
                                                        new XDeclaration("1.0", "UTF-8", null),
                                                        new XElement(fNs + "ЭДСФР",
                                                        new XAttribute(XNamespace.Xmlns + "УТ6", un.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "АФ6", af.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "sig", ecp.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "ns1", xmldsig.NamespaceName)
                                                    )
                                                );

                            // Maps the form type name to the code written in ТипФормы: "Исходная"
                            // gives 1, "Корректирующая" gives 2, "Отменяющая" gives 3; any other
                            // name leaves the element empty.
                            string sz = "";
                            switch (szvm.TypeInfo.Name)
                            {
                                case "Исходная":
                                    sz = "1";
                                    break;
                                case "Корректирующая":
                                    sz = "2";
                                    break;
                                case "Отменяющая":
                                    sz = "3";
                                    break;
                            };

                            // For a legal entity the short name is preferred, then the full name,
                            // both in upper case; otherwise the last, first and middle names are
                            // joined with spaces and left in their stored case.
                            string fio = "";
                            if (szvm.Insurer.TypePayer == 0) //Юридическое лицо
                            {
                                if (!string.IsNullOrEmpty(szvm.Insurer.NameShort))
                                {
                                    fio = szvm.Insurer.NameShort.ToUpper();
                                }
                                else if (!string.IsNullOrEmpty(szvm.Insurer.Name))
                                {
                                    fio = szvm.Insurer.Name.ToUpper();
                                }
                            }
                            else
                            {
                                //Индивидуальный предприниматель, Глава КФХ, Нотариус
                                fio = szvm.Insurer.LastName + ' ' + szvm.Insurer.FirstName + ' ' + szvm.Insurer.MiddleName;
                            }
                            // Caps the name at 255 characters; Trim is applied only when the
                            // element is written, so a person with no middle name loses the
                            // trailing space but a truncated name can end up shorter than 255.
                            if (!string.IsNullOrEmpty(fio))
                            {
                                if (fio.Length > 255)
                                    fio = fio.Substring(0, 255);
                            }

                            // Child order here, then КПП, СписокЗЛ and ДатаЗаполнения appended
                            // below, fixes the element order in the output: ТипФормы,
                            // Страхователь, ОтчетныйПериод, СписокЗЛ, ДатаЗаполнения.
                            XElement rootSZVM = new XElement(fNs + "СЗВ-М",
                                                new XElement(fNs + "ТипФормы",
                                                    sz
                                                ),
                                                new XElement(fNs + "Страхователь",
                                                    new XElement(fNs + "РегНомер",
                                                        regNum
                                                    ),
                                                    new XElement(fNs + "НаименованиеКраткое",
                                                        fio.Trim()
                                                    ),
                                                    new XElement(fNs + "ИНН",
                                                        !string.IsNullOrEmpty(szvm.Insurer.INN.ToString()) ? szvm.Insurer.INN.ToString() : ""
                                                    )
                                                ),
                                                new XElement(fNs + "ОтчетныйПериод",
                                                    new XElement(fNs + "Месяц",
                                                        szvm.MONTH
                                                    ),
                                                    new XElement(fNs + "КалендарныйГод",
                                                        szvm.YEAR
                                                    )
                                                )
                                            );

                            //Кпп может отсутствовать у индивидуального предпринимателя
                            if (!string.IsNullOrEmpty(szvm.Insurer.KPP))
                            {
                                // КПП is appended after ИНН inside Страхователь and cut to at most
                                // 9 characters; when it is empty the element is left out.
                                rootSZVM.Element(fNs + "Страхователь").Add(
                                    new XElement(fNs + "КПП",
                                        szvm.Insurer.KPP.Substring(0, szvm.Insurer.KPP.Length > 9 ? 9 : szvm.Insurer.KPP.Length)
                                    )
                                );
                            }

                            // With no staff rows the whole СписокЗЛ element is left out rather
                            // than written empty.
                            if (db.FormsSZV_M_2016_Staff.Any(x => x.FormsSZV_M_2016_ID == szvmID))
                            {
                                XElement regNumPersons = new XElement(fNs + "СписокЗЛ");

                                var npCount = 0;

                                // Only the needed columns are projected into StaffCont and
                                // fetched; sorting by last, first and middle name then runs in
                                // memory with the default string comparer, so null names sort
                                // first.
                                var records = db.FormsSZV_M_2016_Staff.Where(x => x.FormsSZV_M_2016_ID == szvmID)
                                            .Select(x => new StaffCont { LastName = x.Staff.LastName, FirstName = x.Staff.FirstName, MiddleName = x.Staff.MiddleName, InsuranceNumber = x.Staff.InsuranceNumber, ControlNumber = x.Staff.ControlNumber, INN = x.Staff.INN })
                                            .ToList<StaffCont>()
                                            .OrderBy(x => x.LastName)
                                            .ThenBy(x => x.FirstName)
                                            .ThenBy(x => x.MiddleName)
                                            .ToList();

                                // НомерПП follows the sorted order starting at 1, so for three
                                // people sorted as Б, В and Г they get 1, 2 and 3 whatever their
                                // order in the database.
                                foreach (var sl in records)
                                {
                                    npCount++;
                                    // Each empty name part is omitted; the parts that remain are
                                    // trimmed and upper-cased and placed in the unified-types
                                    // namespace under ФИО.
                                    XElement persons = new XElement(fNs + "ЗЛ",
                                        new XAttribute("НомерПП", npCount)
                                    );

                                    XElement FIO = new XElement(fNs + "ФИО");

                                    if (!string.IsNullOrEmpty(sl.LastName))
                                    {
                                        FIO.Add(
                                            new XElement(un + "Фамилия",
                                                sl.LastName.Trim().ToUpper()
                                            )
                                        );
                                    }
                                    if (!string.IsNullOrEmpty(sl.FirstName))
                                    {
                                        FIO.Add(
                                            new XElement(un + "Имя",
                                                sl.FirstName.Trim().ToUpper()
                                            )
                                        );
                                    }
                                    if (!string.IsNullOrEmpty(sl.MiddleName))
                                    {
                                        FIO.Add(
                                            new XElement(un + "Отчество",
                                                sl.MiddleName.Trim().ToUpper()
                                            )
                                        );
                                    }

                                    persons.Add(FIO);

                                    // A missing control number is passed to Utils.ParseSNILS as 0,
                                    // so every person gets an СНИЛС element.
                                    persons.Add(
                                        new XElement(fNs + "СНИЛС",
                                            Utils.ParseSNILS(sl.InsuranceNumber, sl.ControlNumber != null ? sl.ControlNumber : (short?)0)
                                        )
                                    );

                                    // An empty or "0" INN omits the element; otherwise it is
                                    // left-padded with zeros to 12 characters, for example
                                    // "123456789" becomes "000123456789".
                                    if (!string.IsNullOrEmpty(sl.INN) && sl.INN != "0")
                                    {
                                        persons.Add(
                                            new XElement(fNs + "ИНН",
                                                sl.INN.PadLeft(12, '0')
                                            )
                                        );
                                    }

                                    regNumPersons.Add(persons);
                                }

                                rootSZVM.Add(regNumPersons);
                            }

                            // The executing assembly version is written into ПрограммаПодготовки,
                            // so the file records which build produced it.
                            string appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                            // The fill date comes from the stored form, while the service block
                            // below carries the moment the file was built, with its UTC offset.
                            rootSZVM.Add(
                                new XElement(fNs + "ДатаЗаполнения",
                                    szvm.DateFilling.ToString("yyyy-MM-dd")
                                )
                            );

                            xDoc.Element(fNs + "ЭДСФР").Add(rootSZVM);

                            // The service block is a sibling of СЗВ-М under the root and carries
                            // the same GUID that appears in the file name.
                            xDoc.Element(fNs + "ЭДСФР").Add(new XElement(fNs + "СлужебнаяИнформация", new XElement(af + "GUID", guid), new XElement(af + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")), new XElement(af + "ПрограммаПодготовки", "Документы ПУ v" + appVersion)));

                            //Путь + имя сохраняемого файла
                            newFile = System.IO.Path.Combine(pathBrowser.ToString(), fileName);

                            //Если файл существует, то временно удаляем его
                            if (System.IO.File.Exists(newFile))
                            {
                                // An existing file with the same full name is removed before
                                // writing; since the name contains a fresh GUID this only matters
                                // on a repeat collision.
                                System.IO.File.Delete(newFile);
                            }

                            // UTF8Encoding(false) writes UTF-8 without a byte-order mark, matching
                            // the declared encoding; the using block closes the file before
                            // pathBrowserXML is set.
                            using (XmlTextWriter writer = new XmlTextWriter(newFile, new UTF8Encoding(false)))
                            {
                                writer.Formatting = Formatting.Indented;
                                xDoc.Save(writer);
                            }
                            #endregion
                        }
                        else //старая версия ЕЦП
                        {
                            // Same name pattern as the other branch, with a different prefix.
                            string fileName = String.Format("ПФР_{0}_{1}_СЗВ-М_{2}_{3}.XML", regNum, codeTOPFRTextBox, DateTime.Now.ToString("yyyyMMdd"), guid);

                            #region 2023
                            // Namespaces for this layout; ПрограммаПодготовки is placed in af2,
                            // while GUID and ДатаВремя use af.
                            XNamespace fNs = @"http://пф.рф/ВС/СЗВ-М/2017-01-01";
                            XNamespace un = @"http://пф.рф/унифицированныеТипы/2014-01-01";
                            XNamespace af = @"http://пф.рф/АФ";
                            XNamespace af2 = @"http://пф.рф/АФ/2017-01-01";
                            XNamespace xsi = @"http://www.w3.org/2001/XMLSchema-instance";
                            XNamespace ecp = @"http://www.w3.org/2000/09/xmldsig#";

                            // The root here is ЭДПФР with three prefix declarations, and later
                            // lookups must use this same root name.
                            XDocument xDoc = new XDocument(
                                                        new XDeclaration("1.0", "UTF-8", null),
                                                        new XElement(fNs + "ЭДПФР",
                                                        new XAttribute(XNamespace.Xmlns + "УТ", un.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "АФ", af.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "АФ2", af2.NamespaceName)
                                                    )
                                                );

                            // Same type mapping as in the other branch; a change to one mapping
                            // should be made in both.
                            string sz = "";
                            switch (szvm.TypeInfo.Name)
                            {
                                case "Исходная":
                                    sz = "1";
                                    break;
                                case "Корректирующая":
                                    sz = "2";
                                    break;
                                case "Отменяющая":
                                    sz = "3";
                                    break;
                            };

                            string fio = "";
                            if (szvm.Insurer.TypePayer == 0) //Юридическое лицо
                            {
                                if (!string.IsNullOrEmpty(szvm.Insurer.NameShort))
                                {
                                    fio = szvm.Insurer.NameShort.ToUpper();
                                }
                                else if (!string.IsNullOrEmpty(szvm.Insurer.Name))
                                {
                                    fio = szvm.Insurer.Name.ToUpper();
                                }
                            }
                            else
                            {
                                //Индивидуальный предприниматель, Глава КФХ, Нотариус
                                fio = szvm.Insurer.LastName + ' ' + szvm.Insurer.FirstName + ' ' + szvm.Insurer.MiddleName;
                            }
                            if (!string.IsNullOrEmpty(fio))
                            {
                                if (fio.Length > 255)
                                    fio = fio.Substring(0, 255);
                            }

                            // This body is built the same way as in the other branch; only fNs and
                            // un differ, so the element names are the same and the namespaces are
                            // not.
                            XElement rootSZVM = new XElement(fNs + "СЗВ-М",
                                                new XElement(fNs + "ТипФормы",
                                                    sz
                                                ),
                                                new XElement(fNs + "Страхователь",
                                                    new XElement(fNs + "РегНомер",
                                                        regNum
                                                    ),
                                                    new XElement(fNs + "НаименованиеКраткое",
                                                        fio.Trim()
                                                    ),
                                                    new XElement(fNs + "ИНН",
                                                        !string.IsNullOrEmpty(szvm.Insurer.INN.ToString()) ? szvm.Insurer.INN.ToString() : ""
                                                    )
                                                ),
                                                new XElement(fNs + "ОтчетныйПериод",
                                                    new XElement(fNs + "Месяц",
                                                        szvm.MONTH
                                                    ),
                                                    new XElement(fNs + "КалендарныйГод",
                                                        szvm.YEAR
                                                    )
                                                )
                                            );

                            //Кпп может отсутствовать у индивидуального предпринимателя
                            if (!string.IsNullOrEmpty(szvm.Insurer.KPP))
                            {
                                rootSZVM.Element(fNs + "Страхователь").Add(
                                    new XElement(fNs + "КПП",
                                        szvm.Insurer.KPP.Substring(0, szvm.Insurer.KPP.Length > 9 ? 9 : szvm.Insurer.KPP.Length)
                                    )
                                 );
                            }

                            // As above, staff are fetched, sorted by name and numbered in that
                            // order, and the list is left out when the form has no staff.
                            if (db.FormsSZV_M_2016_Staff.Any(x => x.FormsSZV_M_2016_ID == szvmID))
                            {
                                XElement regNumPersons = new XElement(fNs + "СписокЗЛ");

                                var npCount = 0;

                                var records = db.FormsSZV_M_2016_Staff.Where(x => x.FormsSZV_M_2016_ID == szvmID)
                                            .Select(x => new StaffCont { LastName = x.Staff.LastName, FirstName = x.Staff.FirstName, MiddleName = x.Staff.MiddleName, InsuranceNumber = x.Staff.InsuranceNumber, ControlNumber = x.Staff.ControlNumber, INN = x.Staff.INN })
                                            .ToList<StaffCont>()
                                            .OrderBy(x => x.LastName)
                                            .ThenBy(x => x.FirstName)
                                            .ThenBy(x => x.MiddleName)
                                            .ToList();

                                foreach (var sl in records)
                                {
                                    npCount++;
                                    XElement persons = new XElement(fNs + "ЗЛ", new XAttribute("НомерПП", npCount));

                                    XElement FIO = new XElement(fNs + "ФИО");

                                    if (!string.IsNullOrEmpty(sl.LastName))
                                    {
                                        FIO.Add(new XElement(un + "Фамилия", sl.LastName.Trim().ToUpper()));
                                    }
                                    if (!string.IsNullOrEmpty(sl.FirstName))
                                    {
                                        FIO.Add(new XElement(un + "Имя", sl.FirstName.Trim().ToUpper()));
                                    }
                                    if (!string.IsNullOrEmpty(sl.MiddleName))
                                    {
                                        FIO.Add(new XElement(un + "Отчество", sl.MiddleName.Trim().ToUpper()));
                                    }

                                    persons.Add(FIO);

                                    persons.Add(new XElement(fNs + "СНИЛС", Utils.ParseSNILS(sl.InsuranceNumber, sl.ControlNumber != null ? sl.ControlNumber : (short?)0)));

                                    if (!string.IsNullOrEmpty(sl.INN) && sl.INN != "0")
                                    {
                                        persons.Add(new XElement(fNs + "ИНН", sl.INN.PadLeft(12, '0')));
                                    }

                                    regNumPersons.Add(persons);
                                }

                                rootSZVM.Add(regNumPersons);
                            }

                            string appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                            rootSZVM.Add(new XElement(fNs + "ДатаЗаполнения", szvm.DateFilling.ToString("yyyy-MM-dd")));
                            xDoc.Element(fNs + "ЭДПФР").Add(rootSZVM);

                            // The service block matches the other branch except that
                            // ПрограммаПодготовки is placed in the af2 namespace.
                            xDoc.Element(fNs + "ЭДПФР").Add(new XElement(fNs + "СлужебнаяИнформация", new XElement(af + "GUID", guid), new XElement(af + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")), new XElement(af2 + "ПрограммаПодготовки", "Документы ПУ v" + appVersion)));

                            //Путь + имя сохраняемого файла
                            newFile = System.IO.Path.Combine(pathBrowser.ToString(), fileName);

                            //Если файл существует, то временно удаляем его
                            if (File.Exists(newFile))
                            {
                                File.Delete(newFile);
                            }

                            using (XmlTextWriter writer = new XmlTextWriter(newFile, new UTF8Encoding(false)))
                            {
                                writer.Formatting = Formatting.Indented;
                                xDoc.Save(writer);
                            }
                            #endregion 
                        }

                        // Set only after the writer has closed the file, so the viewer never gets
                        // a path to a file that is still being written.
                        pathBrowserXML = newFile;

                        // Failures after the file is written are swallowed, so an error in saving
                        // settings or showing the dialog never shows an error message for a file
                        // that was in fact saved.
                        try
                        {
                            ShowXMLVisible = true;

                            Save_Settings();

                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "XML-файл успешно сохранен по указанному пути! ", "Ok");
                        }
                        catch (Exception) { }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in loading or building the document, or in writing the file,
                        // ends here with the exception text; pathBrowserXML and ShowXMLVisible
                        // keep their earlier values.
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "При формировании и сохранении файла произошла ошибка." + "\r\n" + "Код ошибки: " + ex.Message, "Ok");
                    }
                    finally
                    {
                        // Disposes the local context whichever way the try block ends.
                        db.Dispose();
                    }
                }
                else
                {
                    // Reached when no form has the given ID, for example when Transport.ID holds
                    // an ID that is not stored.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не удалось загрузить данные Формы СЗВ-М из базы данных!", "Ok");
                }
            }
        }

        /// <summary>
        /// Whether the chosen folder is saved and restored between sessions; it is restored before
        /// pathBrowser so that it can gate the folder.
        /// </summary>
        public bool isSavePath
        {
            get => _isSavePath;
            set => this.RaiseAndSetIfChanged(ref _isSavePath, value);
        }
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value does not change.
        /// </summary>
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
        /// The folder used for saving; null means none has been chosen, which blocks CreateM_Click,
        /// and it is written to settings by Save_Settings.
        /// </summary>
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
        /// Shows the viewer button; it is set to true after a successful save and never reset here.
        /// </summary>
        public bool ShowXMLVisible
        {
            get => _ShowXMLVisible;
            set
            {
                _ShowXMLVisible = value;
                OnPropertyChanged("ShowXMLVisible");
            }
        }

        #region innerClass
        /// <summary>
        /// Holds only the staff columns the XML needs, so the query fetches them without loading
        /// whole Staff entities.
        /// </summary>
        class StaffCont
        {
            public string? LastName { get; set; }
            public string? FirstName { get; set; }
            public string? MiddleName { get; set; }
            public string? InsuranceNumber { get; set; }
            /// <summary>
            /// Nullable; when empty it is replaced by 0 before ParseSNILS is called.
            /// </summary>
            public short? ControlNumber { get; set; }
            public string? INN { get; set; }
        }
        #endregion
    }
}
