/*
 * Exports one pre-retirement request record from the database as an XML file and lets the user
 * view the result. The constructor prefills the target folder and a six-digit code taken from the
 * insurer's registration number, then restores values saved for this window under its title in
 * Options.formParams. CreateXML_Click reads the record ID from Transport.ID and validates the data
 * against db. It then builds the document from a separate context and writes it to pathBrowser.
 * Finally it stores the written path in pathBrowserXML for ShowXML_Click and saves the window
 * settings through Save_Settings.
 */
using Avalonia.Collections;
using Avalonia.Controls;
using MailKit.Security;
using Microsoft.EntityFrameworkCore;
using MimeKit;
using MimeKit.Tnef;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Mail;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;


namespace PU.ViewModels
{
    public class PredPensZapros_CreateXMLViewModel : ViewModelBase
    {
        /// <summary>
        /// The dialog service and the owner window are used for every message box, folder dialog
        /// and viewer. The window's Title is the key under which settings are restored.
        /// </summary>
        IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        public ReactiveCommand<Unit, Unit> OpenPath { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> ShowXML { get; }

        /// <summary>
        /// This context serves the constructor lookup and the validation checks in CreateXML_Click.
        /// The export itself uses a fresh context that is disposed after each run.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();

        private string _pathBrowser;
        public string pathBrowser
        {
            get => _pathBrowser;
            // Raises the change notification on every assignment, even when the value is
            // unchanged, unlike the properties that use RaiseAndSetIfChanged.
            set
            {
                _pathBrowser = value;
                OnPropertyChanged(nameof(pathBrowser));
            }
        }

        /// <summary>
        /// Holds the full path of the last file written. It stays null until an export succeeds,
        /// and ShowXML_Click passes it to the viewer as is.
        /// </summary>
        public string pathBrowserXML { get; set; }

        private bool _isSavePath;
        public bool isSavePath
        {
            get => _isSavePath;
            set => this.RaiseAndSetIfChanged(ref _isSavePath, value);
        }

        /// <summary>
        /// Starts false and is set to true only after a file has been written, so the view button
        /// appears only once there is a file to show.
        /// </summary>
        private bool _ShowXMLVisible;
        public bool ShowXMLVisible
        {
            get => _ShowXMLVisible;
            set { _ShowXMLVisible = value; OnPropertyChanged(nameof(ShowXMLVisible)); }
        }

        /// <summary>
        /// The default "000000" and the value "0" both count as no code in the file-name branches
        /// of CreateXML_Click.
        /// </summary>
        private string _codeTOPFRTextBox = "000000";

        public string codeTOPFRTextBox
        {
            get => _codeTOPFRTextBox;
            set
            {
                // Null becomes empty and every non-digit is dropped, so typed or restored
                // "12-34a5" is stored as "12345". The length is not enforced here.
                string text = value ?? "";
                text = new string(text.Where(char.IsDigit).ToArray());

                this.RaiseAndSetIfChanged(ref _codeTOPFRTextBox, text);
            }
        }

        /// <summary>
        /// Carries only the staff fields written to the XML. dateBirth is non-nullable because the
        /// export refuses any request with a missing birth date before this projection runs.
        /// </summary>
        private class StaffCont
        {
            public string LastName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string InsuranceNumber { get; set; }
            public byte? ControlNumber { get; set; }
            public DateTime dateBirth { get; set; }
        }

        public PredPensZapros_CreateXMLViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                this._mainWindow = mainWindow;
                this._dialogService = new DialogService();

                // OpenPath is created from a task because the folder dialog is awaited. The other
                // two commands run synchronously on invocation.
                CreateXML = ReactiveCommand.Create(CreateXML_Click);
                ShowXML = ReactiveCommand.Create(ShowXML_Click);
                OpenPath = ReactiveCommand.CreateFromTask(OpenPath_Click);

                // This default may be replaced below by a restored folder, but only when the saved
                // isSavePath flag is true.
                pathBrowser = Options.CurrentInsurerFolders.exportPath;

                var regnum = db.Insurer.Where(x => x.ID == Options.InsID).FirstOrDefault().RegNum;
                // A 10-character reg number is replaced by the parsed old one; the first six
                // digits of whichever is left prefill the code, and a shorter value keeps
                // "000000".
                if (regnum.Length == 10)
                {
                    regnum = Utils.ParseRegNum(db.Insurer.Where(x => x.ID == Options.InsID).First().RegNumOld);
                }
                // Dashes are removed before the length test. For example, "087-123-456789" becomes
                // "087123456789" and the code is prefilled with "087123".
                regnum = regnum.Replace("-", "");
                if(regnum.Length >= 6)
                {
                    codeTOPFRTextBox = regnum.Substring(0, 6);
                }

                //если в сессии уже были данные их тут же восстанавливаем
                if (Options.formParams.Any(x => x.name == _mainWindow.Title))
                {
                    //выбираем значения из глобального пула
                    FormParams formParams = Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Title);

                    //применяем значение для этой формы
                    try
                    {
                        // pathBrowser is applied only if isSavePath is already true when its entry
                        // is reached. That holds when the flag entry comes first, as Save_Settings
                        // writes it.
                        foreach (WindowData windowData in formParams.windowData)
                        {
                            switch (windowData.control)
                            {
                                //флаг сохранения пути в отчетах
                                case "isSavePath":
                                    // Any stored value other than exactly "true" restores the flag
                                    // as false.
                                    isSavePath = windowData.value == "true" ? true : false;
                                    break;

                                //каталог для сохранения
                                case "pathBrowser":
                                    if (isSavePath)
                                    {
                                        pathBrowser = windowData.value;
                                    }
                                    break;

                                //код ТОП ФР
                                case "codeTOPFRTextBox":
                                    // A stored "0" is skipped so the prefilled code from the
                                    // registration number stays. Other values pass through the
                                    // digit filter of the setter.
                                    if (windowData.value != "0")
                                    {
                                        codeTOPFRTextBox = windowData.value;
                                    }
                                    break;
                            }
                        }
                    }
                    catch
                    {
                        //игнорируем, значит переменная не найдена
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with the class and method names. The window keeps whatever
                // values were set before the exception.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        //метод для сохранения всех настроек окна
        public void Save_Settings()
        {
            // The stored settings are read first so that only this window's entries are replaced
            // by setFormParams. writeSetting then persists the whole set.
            MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
            Props props = new Props();
            List<WindowData> windowDatas = new List<WindowData>();

            //импортируем настройки
            props.ReadXml();

            //заполняем текущие настроки
            windowDatas.Add(new WindowData { control = "isSavePath", value = isSavePath ? "true" : "false" });
            // The folder is saved whether or not isSavePath is set. The flag is consulted only on
            // restore.
            windowDatas.Add(new WindowData { control = "pathBrowser", value = pathBrowser });
            windowDatas.Add(new WindowData { control = "codeTOPFRTextBox", value = codeTOPFRTextBox });

            //Обновляем данные
            props.setFormParams(_mainWindow, windowDatas);

            //записываем xml-файл на диск для дальнейшего использования
            methodsNonStatic.writeSetting();
        }

        //обработка нажатия кнопки выбора каталога для сохранения
        private async Task OpenPath_Click()
        {
            try
            {
                var dialog = new OpenFolderDialog();
                string result = await dialog.ShowAsync(_mainWindow);
                // A cancelled dialog returns null, which leaves the previous folder unchanged.
                if (result != null)
                {
                    pathBrowser = result;
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void ShowXML_Click()
        {
            // Opens the viewer on the last written file. Before any export the path passed is
            // null.
            _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML);
        }

        public void CreateXML_Click()
        {
            // The request ID is read from the shared Transport.ID. It must already be set before
            // this command runs.
            long predPensID = Transport.ID; //ID записи Запроса по справкам

            //Проверки
            {
                //если не задан каталог
                if (string.IsNullOrEmpty(pathBrowser))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow,
                        "Внимание",
                        "Необходимо указать каталог, куда будет сохранен файл!",
                        "Ok");
                    return;
                }

                //Нет данных о Запросе по справкам
                if (!db.FormsPredPens_Zapros.Any(x => x.ID == predPensID))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow,
                        "Внимание",
                        "Не удалось загрузить данные Запроса из базы данных!",
                        "Ok");
                    return;
                }

                //если у гражданина не вбита дата рождения
                if (db.FormsPredPens_Zapros_Staff.Include(x => x.Staff).Any(x => x.FormsPredPens_ZaprosID == predPensID && !x.Staff.DateBirth.HasValue))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow,
                        "Внимание",
                        "В указанном списке граждан есть записи у которых не заподнена ДатаРождения! Необходимо исправить ошибку!",
                        "Ok");
                    return;
                }
            }

            // The export runs on its own context, which the finally block disposes on success and
            // on any exception.
            PU.Models.pu6Entities cdb = new PU.Models.pu6Entities();
            try
            {
                FormsPredPens_Zapros zapr = cdb.FormsPredPens_Zapros.Include(x => x.Insurer).First(x => x.ID == predPensID);

                string regNum;

                // Unlike the constructor, the current number is parsed before the length test. A
                // 10-character result is replaced by the parsed old number.
                regNum = Utils.ParseRegNum(zapr.Insurer.RegNum);
                if (regNum.Length == 10)
                {
                    regNum = Utils.ParseRegNum(zapr.Insurer.RegNumOld);
                }

                // One GUID is used both in the file name and in the GUID element of the service
                // block, so the two match.
                Guid xmlGuid = Guid.NewGuid();

                // The flag selects everything that differs between the two formats: the СФР or ПФР
                // prefix, the namespace set, the root element name and the prefixes declared on
                // the root.
                bool hasECP = Options.ecpcheck;

                //создаем имя 
                string fileName = "";
                XDocument xdoc;
                XNamespace zppv;
                XNamespace ut;
                XNamespace af;
                string rootName;

                if (hasECP)
                {
                    //если код по ТОП ФР не 000000
                    if (codeTOPFRTextBox != "0" && codeTOPFRTextBox != "000000")
                    {
                        //СФР_РегНомер_КодТОФПФР_ЗППВ_дата_GUID.XML
                        if (zapr.TypeORG == 3)
                        {
                            // For example, with code "123456" the name is СФР_, the registration
                            // number, _123456_ЗППВ_, today's yyyyMMdd, _ and the GUID, followed by
                            // ".XML". Only TypeORG 2 and 3 assign a name in these branches.
                            fileName = string.Format("СФР_{0}_{1}_ЗППВ_{2}_{3}.XML", regNum, codeTOPFRTextBox, DateTime.Now.ToString("yyyyMMdd"), xmlGuid);
                        }
                        //Тер управление
                        else if (zapr.TypeORG == 2)
                        {
                            //СФР_КодТФПФР_ЗППВ_дата_GUID.XML
                            fileName = string.Format("СФР_{0}_ЗППВ_{1}_{2}.XML", codeTOPFRTextBox, DateTime.Now.ToString("yyyyMMdd"), xmlGuid);
                        }
                    }
                    //код 000000
                    else
                    {
                        if (zapr.TypeORG == 3)
                        {
                            //СФР_РегНомер_ЗППВ_дата_GUID.XML
                            fileName = string.Format("СФР_{0}_ЗППВ_{1}_{2}.XML", regNum, DateTime.Now.ToString("yyyyMMdd"), xmlGuid);
                        }
                        //Тер управление
                        else if (zapr.TypeORG == 2)
                        {
                            //СФР_ЗППВ_дата_GUID.XML
                            fileName = string.Format("СФР_ЗППВ_{0}_{1}.XML", DateTime.Now.ToString("yyyyMMdd"), xmlGuid);
                        }
                    }

                    zppv = "http://пф.рф/ВВ/ПУ/ЗППВ/2023-01-10";
                    ut = "http://пф.рф/УТ/2023-01-10";
                    af = "http://пф.рф/АФ/2023-01-10";
                    XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
                    XNamespace ns1 = "http://www.w3.org/2000/09/xmldsig#";
                    XNamespace sig = "http://iis.ecp.ru/SignInfo/2023-01-10";

                    rootName = "ЭДСФР";
                    // Declaring the prefixes on the root makes LINQ to XML reuse them for the УТ
                    // and АФ child elements instead of declaring them again on each element. ns1
                    // and sig are declared, but no element built here uses them.
                    xdoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                            new XElement(zppv + rootName,
                                new XAttribute(XNamespace.Xmlns + "УТ6", ut.NamespaceName),
                                new XAttribute(XNamespace.Xmlns + "АФ6", af.NamespaceName),
                                new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName),
                                new XAttribute(XNamespace.Xmlns + "ns1", ns1.NamespaceName),
                                new XAttribute(XNamespace.Xmlns + "sig", sig.NamespaceName)
                            )
                        );
                }
                else //без подписи
                {
                    //если код по ТОП ФР не 000000
                    if (codeTOPFRTextBox != "0" && codeTOPFRTextBox != "000000")
                    {
                        //ПФР_РегНомер_КодТОФПФР_ЗППВ_дата_GUID.XML
                        if (zapr.TypeORG == 3)
                        {
                            fileName = string.Format("ПФР_{0}_{1}_ЗППВ_{2}_{3}.XML", regNum, codeTOPFRTextBox, DateTime.Now.ToString("yyyyMMdd"), xmlGuid);
                        }
                        //Тер управление
                        else if (zapr.TypeORG == 2)
                        {
                            // For TypeORG 2 the registration number is left out and only the code
                            // identifies the sender.
                            fileName = string.Format("ПФР_{0}_ЗППВ_{1}_{2}.XML", codeTOPFRTextBox, DateTime.Now.ToString("yyyyMMdd"), xmlGuid);
                        }
                    }
                    //код 000000
                    else
                    {
                        // With no code the code segment is dropped entirely rather than written as
                        // zeros.
                        if (zapr.TypeORG == 3)
                        {
                            //ПФР_РегНомер_ЗППВ_дата_GUID.XML
                            fileName = string.Format("ПФР_{0}_ЗППВ_{1}_{2}.XML", regNum, DateTime.Now.ToString("yyyyMMdd"), xmlGuid);
                        }
                        //Тер управление
                        else if (zapr.TypeORG == 2)
                        {
                            //ПФР_ЗППВ_дата_GUID.XML
                            fileName = string.Format("ПФР_ЗППВ_{0}_{1}.XML", DateTime.Now.ToString("yyyyMMdd"), xmlGuid);
                        }
                    }

                    zppv = "http://пф.рф/ВВ/ПУ/ЗППВ/2018-10-19";
                    ut = "http://пф.рф/УТ/2017-08-21";
                    af = "http://пф.рф/АФ/2017-08-21";
                    XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";

                    rootName = "ЭДПФР";

                    //инициализация xdoc
                    xdoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                            new XElement(zppv + rootName,
                                new XAttribute(XNamespace.Xmlns + "УТ2", ut.NamespaceName),
                                new XAttribute(XNamespace.Xmlns + "АФ4", af.NamespaceName),
                                new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName)
                            )
                        );
                }

                //<Орган> Тип органа (код значения);
                //2 - Тер управление
                //3 - СФР
                XElement ElZPPV = new XElement(zppv + "ЗППВ", new XElement(zppv + "Орган", zapr.TypeORG));

                //НаименованиеОрганизации - только для организаций
                if (zapr.TypeORG == 2 || zapr.TypeORG == 3)
                {
                    //если есть короткое имя, то используем его
                    if (zapr.Insurer.TypePayer == 0)
                    {
                        if (!string.IsNullOrEmpty(zapr.Insurer.NameShort))
                        {
                            ElZPPV.Add(new XElement(zppv + "НаименованиеОрганизации", zapr.Insurer.NameShort.Trim()));
                        }
                        //если нет, то полное
                        else if (!string.IsNullOrEmpty(zapr.Insurer.Name))
                        {
                            ElZPPV.Add(new XElement(zppv + "НаименованиеОрганизации", zapr.Insurer.Name.Trim()));
                        }
                    }
                    //если это ИП, формируем ФИО
                    else
                    {
                        string FIO = "";

                        //если есть фамилия
                        if (!string.IsNullOrEmpty(zapr.Insurer.LastName?.Trim()))
                        {
                            // Parts are trimmed and joined with single spaces. For example, last
                            // name "A", no first name and middle name "C" give "A C". If no part
                            // is present, the element is omitted.
                            FIO = zapr.Insurer.LastName.Trim();
                        }
                        //если есть имя
                        if (!string.IsNullOrEmpty(zapr.Insurer.FirstName?.Trim()))
                        {
                            FIO = FIO + " " + zapr.Insurer.FirstName.Trim();
                        }
                        //если есть отчество
                        if (!string.IsNullOrEmpty(zapr.Insurer.MiddleName?.Trim()))
                        {
                            FIO = FIO + " " + zapr.Insurer.MiddleName.Trim();
                        }

                        if (!string.IsNullOrEmpty(FIO))
                        {
                            ElZPPV.Add(new XElement(zppv + "НаименованиеОрганизации", FIO));
                        }
                    }
                }

                //Дата обязательное поле
                ElZPPV.Add(new XElement(zppv + "Дата", zapr.Date.ToString("yyyy-MM-dd")));

                //Номер элемента - только для организаций
                if (zapr.TypeORG == 2 || zapr.TypeORG == 3)
                {
                    // Номер is written only for TypeORG 2 and 3, after Дата.
                    ElZPPV.Add(new XElement(zppv + "Номер", zapr.Number));
                }

                //Добавляем граждан по которым производим запрос - если такие есть
                if (cdb.FormsPredPens_Zapros_Staff.Any(x => x.FormsPredPens_ZaprosID == predPensID))
                {
                    IQueryable<FormsPredPens_Zapros_Staff> staffs = cdb.FormsPredPens_Zapros_Staff.Where(x => x.FormsPredPens_ZaprosID == predPensID);

                    // The projection runs in the database. ToList comes before OrderBy, so the
                    // sort by last name, then first name, then middle name happens in memory.
                    List<StaffCont> staffCont = staffs.Select(x => new StaffCont
                    {
                        LastName = x.Staff.LastName,
                        FirstName = x.Staff.FirstName,
                        MiddleName = x.Staff.MiddleName,
                        InsuranceNumber = x.Staff.InsuranceNumber,
                        ControlNumber = x.Staff.ControlNumber,
                        dateBirth = x.Staff.DateBirth.Value
                    }).ToList().OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ThenBy(x => x.MiddleName).ToList();

                    foreach (var x in staffCont)
                    {
                        //Гражданин
                        XElement zayavitel = new XElement(zppv + "Гражданин");

                        //ФИО
                        XElement fio = new XElement(ut + "ФИО");
                        // Empty name parts are skipped, but the ФИО element is still added even if
                        // it ends up with no children.
                        if (!string.IsNullOrEmpty(x.LastName)) //Фамилия
                        {
                            fio.Add(new XElement(ut + "Фамилия", x.LastName.Trim()));
                        }
                        if (!string.IsNullOrEmpty(x.FirstName)) //Имя
                        {
                            fio.Add(new XElement(ut + "Имя", x.FirstName.Trim()));
                        }
                        if (!string.IsNullOrEmpty(x.MiddleName)) //Отчество
                        {
                            fio.Add(new XElement(ut + "Отчество", x.MiddleName.Trim()));
                        }
                        zayavitel.Add(fio);

                        //Дата рождения
                        zayavitel.Add(new XElement(ut + "ДатаРождения", x.dateBirth.ToString("yyyy-MM-dd")));

                        //СНИЛС
                        zayavitel.Add(new XElement(ut + "СНИЛС", Utils.ParseSNILS(x.InsuranceNumber, (short)(x.ControlNumber ?? 0))));

                        ElZPPV.Add(zayavitel);
                    }
                }

                //Подписант
                XElement subscriber = new XElement(zppv + "Подписант");
                // The signatory's name comes from the request record itself, not from the insurer,
                // and empty parts are omitted the same way as for the people listed above.
                if (!string.IsNullOrEmpty(zapr.LastName)) //Фамилия
                {
                    subscriber.Add(new XElement(ut + "Фамилия", zapr.LastName.Trim()));
                }
                if (!string.IsNullOrEmpty(zapr.FirstName)) //Имя
                {
                    subscriber.Add(new XElement(ut + "Имя", zapr.FirstName.Trim()));
                }
                if (!string.IsNullOrEmpty(zapr.MiddleName)) //Отчество
                {
                    subscriber.Add(new XElement(ut + "Отчество", zapr.MiddleName.Trim()));
                }
                ElZPPV.Add(subscriber);

                //добавляем полностью сформированный элемент в документ
                xdoc.Element(zppv + rootName).Add(ElZPPV);

                //СлужебнаяИнформация
                xdoc.Element(zppv + rootName).Add(new XElement(zppv + "СлужебнаяИнформация",
                    new XElement(af + "GUID", xmlGuid),
                    new XElement(af + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"))
                 ));

                //формируем полный путь
                string pathXML = Path.Combine(pathBrowser, fileName);

                //проверяем есть ли файл, если есть - удаляем
                if (File.Exists(pathXML))
                {
                    // An existing file with the same name is removed first. Since each name
                    // contains a fresh GUID, this only matters if a name repeats.
                    File.Delete(pathXML);
                }

                // UTF8Encoding(false) writes no byte-order mark, and Formatting.Indented puts each
                // child element on its own indented line. Disposing the writer in the using block
                // flushes and closes the file.
                XmlTextWriter wr = new XmlTextWriter(pathXML, new UTF8Encoding(false));
                wr.Formatting = Formatting.Indented; //отступ для дочерних элементов
                using (wr)
                {
                    xdoc.Save(wr);
                }

                // These run only after the file has been written, so the view button always points
                // at an existing export.
                pathBrowserXML = pathXML;
                ShowXMLVisible = true;

                //сохраняем путь
                Save_Settings();

                _dialogService.ShowDialog_MessageBox(_mainWindow,
                    "Сохранение",
                    "XML-файл успешно сохранен по указанному пути!",
                    "Ok");
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, XML building, file writing or settings save ends
                // up here. Only the exception message is shown, and nothing is logged.
                _dialogService.ShowDialog_MessageBox(_mainWindow,
                    "Внимание!",
                    "При формировании и сохранении файла произошла ошибка.\r\nКод ошибки: " + ex.Message,
                    "Ok");
            }
            finally
            {
                cdb.Dispose();
            }
        }
    }
}
