/*
 * Builds the СЗВ-ТД or ЕФС-1 XML report for one stored form and writes it into a folder the user
 * picks, for an Avalonia window bound to this view model. The constructor wires three commands,
 * then restores the save folder, the folder-keeping flag and a six-character code from settings
 * stored under the window's title. Save_Settings writes those same three keys back after each
 * successful export. CreateXML runs CreateSZVTD_Click with the form id from Transport.ID. That
 * method validates the data, loads the form with its related rows through its own context, and
 * builds one of two document variants chosen by Options.ecpcheck; inside each, IsEFS and IsNew on
 * the filling date pick the ЕФС-1 or СЗВ-ТД layout and the older or newer fields. The written path
 * lands in pathBrowserXML, which ShowXML passes to a viewer.
 */
using Avalonia.Controls;
using System.Reactive;
using System;
using ReactiveUI;
using System.Linq;
using PU.Models;
using PU.Classes;
using System.Threading.Tasks;
using System.Collections.Generic;
using PU.Services;
using static PU.Models.ModelView.SZVTDGridViewModel;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    /// <summary>
    /// Holds the export screen's state: the chosen folder, the folder-keeping flag, the code field,
    /// the path of the last written file and the visibility flag for viewing it. It also holds the
    /// commands bound to the window's buttons and the context used for lookups and pre-checks.
    /// </summary>
    public class SZV_TD_CreateXmlPackViewModel : ViewModelBase
    {
        /// <summary>
        /// Context that lives as long as the view model. It is used by the constructor's insurer
        /// lookup and by the existence and completeness checks in CreateSZVTD_Click. The report
        /// itself is read through a separate context that is created and disposed on each export.
        /// </summary>
        readonly pu6Entities db = new pu6Entities();
        /// <summary>
        /// Error sink for the constructor and the folder picker. Each entry is the type name, the
        /// method name and the exception message joined by underscores, so the log shows where a
        /// failure happened without a stack trace.
        /// </summary>
        Logging log = new Logging();

        #region Settings
        /// <summary>
        /// Created in the constructor before anything else can fail. Every message box and the XML
        /// viewer go through it, and all are parented to _mainWindow.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// The window this model drives. Its Title is the key under which settings are restored in
        /// the constructor and saved by Save_Settings, and FinishedXML closes it.
        /// </summary>
        Window _mainWindow;
        /// <summary>
        /// When true, a saved folder is restored on open. The constructor restores pathBrowser only
        /// if this flag was already read as true from an earlier settings entry.
        /// </summary>
        private bool _isSavePath;
        /// <summary>
        /// Default until the constructor derives a value from a 12-character insurer registration
        /// number or restores a saved one other than "0".
        /// </summary>
        string _codeTOPFRTextBox = "000000";

        /// <summary>
        /// Display text for the chosen folder. The folder picker sets it together with pathBrowser,
        /// and the export itself works from pathBrowser.
        /// </summary>
        private string _PathText = "";
        /// <summary>
        /// Target folder for the export. It stays null until the user picks a folder or one is
        /// restored, and CreateSZVTD_Click shows a message and does nothing while it is null.
        /// </summary>
        private string _pathBrowser;
        /// <summary>
        /// Full path of the last file written. It is set only after the file has been saved, and
        /// ShowXML_Click hands it to the viewer.
        /// </summary>
        public string pathBrowserXML { get; set; }
        /// <summary>
        /// Set to true after a successful export so the view can offer to open the file; nothing in
        /// this class sets it back to false.
        /// </summary>
        private bool _ShowXMLVisible;

        /// <summary>
        /// Asynchronous because the folder dialog is awaited; built with CreateFromTask in the
        /// constructor.
        /// </summary>
        public ReactiveCommand<Unit, Unit> OpenPath { get; }
        /// <summary>
        /// Synchronous command: the whole export, including its message boxes, runs inside the
        /// command's execution.
        /// </summary>
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        /// <summary>
        /// Opens the viewer on pathBrowserXML, which is meaningful only after an export.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ShowXML { get; }
        #endregion
        /// <summary>
        /// Stores the three restorable values under _mainWindow's title and persists them. The keys
        /// must match the case labels the constructor switches on, or the values will not come back
        /// on the next open. It is called only after a file has been written, so a cancelled or
        /// failed export leaves the stored settings as they were.
        /// </summary>
        private void Save_Settings()
        {
            MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
            Props props = new Props();
            List<WindowData> listWindowData = new List<WindowData>();

            // The three calls run in this order: read the stored settings, attach this window's
            // values under its title, then write the settings out.
            props.ReadXml();

            // Stored as text. The constructor treats only the exact string "true" as set, so any
            // other stored value restores as false.
            listWindowData.Add(new WindowData { control = "isSavePath", value = isSavePath == true ? "true" : "false" });
            listWindowData.Add(new WindowData { control = "pathBrowser", value = pathBrowser });
            // The constructor ignores a stored "0", so a code of "0" is replaced by the one
            // derived from the registration number on the next open.
            listWindowData.Add(new WindowData { control = "codeTOPFRTextBox", value = codeTOPFRTextBox });
            props.setFormParams(_mainWindow, listWindowData);

            //Сохраняем все в Xml-файл
            methodsNonStatic.writeSetting();
        }

        /// <summary>
        /// Creates the commands first, then derives the code field and restores saved values. Any
        /// exception in the insurer lookup or restore is logged and stops the rest of setup.
        /// Because the commands already exist by then, the window's buttons still work even when
        /// the lookup fails; only the derived code and restored values are missing.
        /// </summary>
        public SZV_TD_CreateXmlPackViewModel(Window mainWindow)
        {


            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                #region Обработчики событий
                //Сохранение XML
                CreateXML = ReactiveCommand.Create(CreateXML_Click);

                //Отображение XML
                ShowXML = ReactiveCommand.Create(ShowXML_Click);

                //Выбор каталога для сохранения XML
                OpenPath = ReactiveCommand.CreateFromTask(OpenPath_Click);
                #endregion

                // Options.InsID selects the current insurer. If no row matches, FirstOrDefault
                // gives null and reading RegNum throws, which the outer catch logs, skipping the
                // settings restore as well. Only a RegNum of exactly 12 characters yields a code:
                // "123456789012" gives "123456"; any other length keeps the default "000000".
                if (db.Insurer.FirstOrDefault(x => x.ID == Options.InsID).RegNum.Length == 12)
                {
                    codeTOPFRTextBox = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID).RegNum.Substring(0, 6);
                }


                // Restore runs only when an entry exists for this window's exact title; a
                // first-time open keeps the derived defaults.
                if (Options.formParams.Any(x => x.name == _mainWindow.Title))
                {
                    FormParams formParams = Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Title);
                    try
                    {
                        // Entries are applied in stored order, and the order matters. pathBrowser
                        // is restored only if isSavePath was already read as true. Save_Settings
                        // writes isSavePath first, so a saved folder comes back only when keeping
                        // it was enabled at the last export. An exception inside this loop stops
                        // it and keeps whatever was set so far.
                        foreach (WindowData wd in formParams.windowData)
                        {
                            switch (wd.control)
                            {
                                case "isSavePath":
                                    isSavePath = wd.value == "true" ? true : false;
                                    break;
                                case "pathBrowser":
                                    // continue moves on to the next stored entry. The folder stays
                                    // null, so the user must pick one before exporting.
                                    if (isSavePath == false) continue;
                                    pathBrowser = wd.value;
                                    break;
                                case "codeTOPFRTextBox":
                                    // A stored "0" keeps the value computed from the registration
                                    // number above; any other text replaces it.
                                    if (wd.value != "0") codeTOPFRTextBox = wd.value;
                                    break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

            }
            catch (Exception e)
            {
                // Logged rather than shown to the user; the window still opens with the commands
                // and any values set before the failure.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }


        #region Click and Event Handlers

        /// <summary>
        /// Shows a folder picker over the main window. A null result, as when the dialog is
        /// cancelled, leaves both the displayed text and the export folder unchanged. Exceptions
        /// from the dialog are logged and otherwise ignored.
        /// </summary>
        private async Task OpenPath_Click()
        {
            try
            {
                var dlg = new OpenFolderDialog();

                // Awaited so the command stays busy until the user closes the dialog.
                string result = await dlg.ShowAsync(_mainWindow);
                if (result != null)
                {
                    // PathText feeds the display, while pathBrowser feeds the export and
                    // Save_Settings; both get the same string.
                    PathText = result;
                    pathBrowser = result;
                }
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        /// <summary>
        /// pathBrowserXML is null until an export succeeds. This model sets ShowXMLVisible to true
        /// right after setting that path, so a view that binds the button's visibility to it only
        /// offers this once a file exists.
        /// </summary>
        public void ShowXML_Click()
        {
            _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML);
        }

        /// <summary>
        /// Exports the form whose id is held in Transport.ID; the view passes nothing.
        /// </summary>
        public void CreateXML_Click()
        {
            CreateSZVTD_Click(Transport.ID);//Создание XML-файла
        }


        /// <summary>
        /// Bound code field. RaiseAndSetIfChanged notifies the view only when the new value differs
        /// from the current one.
        /// </summary>
        public string codeTOPFRTextBox
        {
            get => _codeTOPFRTextBox;
            set => this.RaiseAndSetIfChanged(ref _codeTOPFRTextBox, value);
        }
        #endregion

        /// <summary>
        /// Generates and saves the report for form szvtdID. The checks run in order: a folder is
        /// chosen, the form exists, birth dates are present (the user may choose to continue), and,
        /// after loading, status and citizenship are set for ЕФС-1. Each failed check shows a
        /// message and returns without writing a file. The two large branches differ in root
        /// element, namespace set and file prefix, but build the same content, so a change to one
        /// branch usually needs the same change in the other.
        /// </summary>
        public void CreateSZVTD_Click(long szvtdID)
        {

            // Checked first, so no database work happens without a target folder.
            if (pathBrowser != null)
            {
                //Начало формирования XML
                if (db.FormsSZV_TD_2020.Any(x => x.ID == szvtdID))
                {
                    // Missing birth dates only produce a warning. The user's answer is read from
                    // MessageOptions.Choise right after the dialog call, and "No" returns before
                    // any file work. Staff with no date are later written without a ДатаРождения
                    // element.
                    if (db.FormsSZV_TD_2020_Staff.Any(x => x.FormsSZV_TD_2020_ID == szvtdID && x.Staff.DateBirth == null))
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "В Форме СЗВ-ТД обнаружены сотрудники у которых не заполнена ДАТА РОЖДЕНИЯ! \r\nДанное поле является обязательным для заполнения!\r\nВсе равно продолжить?", "YesNo");
                        if (!MessageOptions.Choise) return;
                    }

                    // Separate context for the heavy load. The finally block below disposes it on
                    // every exit from the try, including the early returns from validation.
                    pu6Entities _conn = new pu6Entities();
                    try
                    {
                        // Every navigation property the builder reads is eager-loaded here in one
                        // query: insurer, assignee, staff with status and country, and events with
                        // their kind and dismissal reason. A field read later from a navigation
                        // not listed here would be null. First throws if the row is gone since the
                        // Any check, and the catch below turns that into a message.
                        var formSZV_TD = _conn.FormsSZV_TD_2020
                            .Include(x => x.Insurer)
                            .Include(x => x.Assignee)
                            .Include(x => x.FormsSZV_TD_2020_Staff).ThenInclude(x => x.Staff).ThenInclude(x => x.DictionaryStatusZL)
                            .Include(x => x.FormsSZV_TD_2020_Staff).ThenInclude(x => x.Staff).ThenInclude(x => x.Countries)
                            .Include(x => x.FormsSZV_TD_2020_Staff).ThenInclude(x => x.FormsSZV_TD_2020_Staff_Events).ThenInclude(x => x.FormsSZV_TD_2020_TypesOfEvents)
                            .Include(x => x.FormsSZV_TD_2020_Staff).ThenInclude(x => x.FormsSZV_TD_2020_Staff_Events).ThenInclude(x => x.DictionaryReasonFired)
                            .First(x => x.ID == szvtdID);

                        //определяем, форма ЕФС-1 или ТД
                        bool isEFS = IsEFS(formSZV_TD.DateFilling);
                        //определяем, форма текущего года или следующего
                        bool isNew = IsNew(formSZV_TD.DateFilling);
                        //Получаем регистрационный номер в ПФР
                        string regnum = Utils.ParseRegNum(formSZV_TD.Insurer.RegNum);
                        // If the parsed RegNum has 10 characters, RegNumOld is parsed and used
                        // instead, whatever its length. The resulting regnum goes into the file
                        // name and the employer blocks.
                        if (regnum.Length == 10)
                        {
                            regnum = Utils.ParseRegNum(formSZV_TD.Insurer.RegNumOld);
                        }

                        //UUID файла
                        var uuidFile = Guid.NewGuid();
                        // ЕФС-1 writes СтатусЗЛ and Гражданство for every employee by reading
                        // DictionaryStatusZL.Code and Countries.Code, so a missing link would
                        // throw deep inside the builder. These checks stop earlier with a specific
                        // message. The GUID created just above is reused both in the file name and
                        // in the service block, so the two always match.
                        if (isEFS)
                        {
                            // Status is checked before citizenship; when both are missing, the
                            // user sees only the status message on the first attempt.
                            if (db.FormsSZV_TD_2020_Staff.Any(x => x.FormsSZV_TD_2020_ID == szvtdID && x.Staff.DictionaryStatusZLID == null))
                            {
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Есть сотрудники, для которых не указано обязательное поле 'Статус застрахованного лица'!", "Ok");
                                return;
                            }
                            if (db.FormsSZV_TD_2020_Staff.Any(x => x.FormsSZV_TD_2020_ID == szvtdID && x.Staff.CountriesID == null))
                            {
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Есть сотрудники, для которых не указано обязательное поле 'Гражданство'!", "Ok");
                                return;
                            }
                        }



                        // Assigned in both branches below; Options.ecpcheck picks the branch.
                        string szvtdFileName;
                        // This branch writes the ЭДСФР root with the УТ6 and АФ6 prefixes and the
                        // "СФР_" file prefix; the else branch writes ЭДПФР with УТ2 and АФ5 and
                        // the "ПФР_" prefix. Example: regnum R, today's date as yyyyMMdd and the
                        // GUID give "СФР_R_СЗВ-ТД_yyyyMMdd_<guid>.XML", with ЕФС-1 in place of
                        // СЗВ-ТД for the ЕФС variant.
                        if (Options.ecpcheck)
                        {
                            if (!isEFS) szvtdFileName = string.Format("СФР_{0}_СЗВ-ТД_{1}_{2}.XML", regnum, DateTime.Now.ToString("yyyyMMdd"), uuidFile);
                            else szvtdFileName = string.Format("СФР_{0}_ЕФС-1_{1}_{2}.XML", regnum, DateTime.Now.ToString("yyyyMMdd"), uuidFile);


                            // aName is the namespace of the report's own elements, and only it
                            // changes between ЕФС-1 and СЗВ-ТД here; the other namespaces are
                            // shared. The root declares no prefix for aName, so LINQ to XML writes
                            // its elements unprefixed under a default namespace declaration. The
                            // xmlns attributes fix the prefixes used for the other namespaces.
                            XNamespace aName = isEFS ? "http://пф.рф/ЕФС-1/2022-09-22" : "http://пф.рф/СЗВ-ТД/2023-01-10";
                            XNamespace ut6 = "http://пф.рф/УТ/2023-01-10";
                            XNamespace efs = "http://пф.рф/ВС/ЕФС/2022-09-22";
                            XNamespace vc = "http://пф.рф/АФ/2023-01-10";
                            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
                            XNamespace ns1 = "http://www.w3.org/2000/09/xmldsig#";
                            XNamespace sig = "http://iis.ecp.ru/SignInfo/2023-01-10";
                            // Pairs the СЗВ-ТД namespace with a relative schema path. It is
                            // attached only to the СЗВ-ТД root; the ЕФС-1 root carries no
                            // schemaLocation.
                            string aText = "http://пф.рф/СЗВ-ТД/2023-01-10 ../../Схемы/ЭТК/СЗВ-ТД_2023-01-10.xsd";

                            // Both roots are named ЭДСФР in aName, and every later lookup of the
                            // root must use that same name, or Element returns null and the
                            // following Add throws. The ЕФС-1 root adds the ЕФС prefix. The СЗВ-ТД
                            // root adds ns1, sig and the schemaLocation attribute.
                            XDocument newDoc = isEFS ? (new XDocument(
                                new XDeclaration("1.0", "UTF-8", null),
                                new XElement(aName + "ЭДСФР",
                                    new XAttribute(XNamespace.Xmlns + "УТ6", ut6.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "ЕФС", efs.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "АФ6", vc.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName)))) : (new XDocument(
                                new XDeclaration("1.0", "UTF-8", null),
                                new XElement(aName + "ЭДСФР",
                                    new XAttribute(XNamespace.Xmlns + "УТ6", ut6.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "АФ6", vc.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "ns1", ns1.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "sig", sig.NamespaceName),
                                    new XAttribute(xsi + "schemaLocation", aText))));
                            // Employer name. For TypePayer 0, the short name is preferred, then
                            // the full name; if both are empty, the name stays empty. For any
                            // other TypePayer, the three person-name parts are joined with spaces.
                            // A person with no middle name gives "Last First ", and the trailing
                            // space is removed by Trim when the name is written.
                            var insurer = formSZV_TD.Insurer;
                            var empName = "";
                            if (insurer.TypePayer == 0)
                            {
                                if (!string.IsNullOrEmpty(insurer.NameShort)) empName = insurer.NameShort;
                                else if (!string.IsNullOrEmpty(insurer.Name)) empName = insurer.Name;
                            }
                            else
                            {
                                empName = insurer.LastName + " " + insurer.FirstName + " " + insurer.MiddleName;
                            }
                            // Capped at 255 characters before trimming. A 300-character name keeps
                            // its first 255, and trimming can only shorten it further.
                            if (!String.IsNullOrEmpty(empName))
                            {
                                if (empName.Length > 255) empName = empName.Substring(0, 255);
                            }

                            // Both employer blocks are built every time: the short one for СЗВ-ТД
                            // and the extended one for ЕФС-1. Only the block matching isEFS
                            // reaches the document. The ИНН element is always present, holding
                            // INN's string form, or empty text.
                            XElement xeInsurerUT6 = new XElement(aName + "Работодатель",
                                new XElement(ut6 + "РегНомер", regnum),
                                new XElement(aName + "НаименованиеОрганизации", empName.Trim()),
                                new XElement(ut6 + "ИНН", !string.IsNullOrEmpty(insurer.INN.ToString()) ? insurer.INN.ToString() : ""));

                            XElement xeInsurerEFS = new XElement(aName + "Страхователь",
                                new XElement(efs + "РегНомер", regnum),
                                new XElement(efs + "Наименование", empName.Trim()),
                                new XElement(ut6 + "ИНН", !string.IsNullOrEmpty(insurer.INN.ToString()) ? insurer.INN.ToString() : ""));

                            // KPP is cut to at most nine characters: a 10-character value keeps
                            // its first 9, and a value of 9 characters or fewer is written
                            // unchanged. It goes into both blocks.
                            if (!string.IsNullOrEmpty(insurer.KPP))
                            {
                                xeInsurerUT6.Add(new XElement(ut6 + "КПП", insurer.KPP.Substring(0, insurer.KPP.Length > 9 ? 9 : insurer.KPP.Length)));
                                xeInsurerEFS.Add(new XElement(ut6 + "КПП", insurer.KPP.Substring(0, insurer.KPP.Length > 9 ? 9 : insurer.KPP.Length)));
                            }
                            // Classifier codes, activity code, state registration number, phone
                            // and mail go only into the ЕФС-1 block. Each is written only when
                            // non-empty, in this fixed order, which is the order they appear in
                            // the file.
                            if (!string.IsNullOrEmpty(insurer.OKFS))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОКФС", insurer.OKFS));
                            }
                            if (!string.IsNullOrEmpty(insurer.OKOGU))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОКОГУ", insurer.OKOGU));
                            }
                            if (!string.IsNullOrEmpty(insurer.OKPO))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОКПО", insurer.OKPO));
                            }
                            if (!string.IsNullOrEmpty(insurer.OKWED))
                            {
                                xeInsurerEFS.Add(new XElement(ut6 + "КодПоОКВЭД", insurer.OKWED));
                            }
                            // EGRUL takes precedence. When both are filled, only ОГРН is written;
                            // ОГРНИП appears only when EGRUL is empty.
                            if (!string.IsNullOrEmpty(insurer.EGRUL))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОГРН", insurer.EGRUL));
                            }
                            else if (!string.IsNullOrEmpty(insurer.EGRIP))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОГРНИП", insurer.EGRIP));
                            }
                            // Every non-digit is removed, so "+7 (900) 123-45-67" becomes
                            // "79001234567".
                            if (!string.IsNullOrEmpty(insurer.PhoneContact))
                            {
                                xeInsurerEFS.Add(new XElement(ut6 + "Телефон", Regex.Replace(insurer.PhoneContact, @"\D", "")));
                            }
                            if (!string.IsNullOrEmpty(insurer.Mail))
                            {
                                xeInsurerEFS.Add(new XElement(ut6 + "АдресЭлПочты", insurer.Mail));
                            }
                            // Two parallel report trees: xeSZV for СЗВ-ТД and xeReport for ЕФС-1.
                            // Everything below is added to one or both, and isEFS decides which
                            // tree is attached to the root at the end.
                            XElement xeSZV = new XElement(aName + "СЗВ-ТД", xeInsurerUT6);
                            XElement xeReport = new XElement(aName + "ЕФС-1", xeInsurerEFS);
                            // Forms that are not new carry ОтчетныйПериод with the form's Month
                            // and Year, and only in the СЗВ-ТД tree. New forms carry the assignee
                            // blocks instead, or nothing when no assignee is linked.
                            if (!isNew)
                            {
                                XElement xePeriod = new XElement(aName + "ОтчетныйПериод",
                                    new XElement(aName + "Месяц", formSZV_TD.Month),
                                    new XElement(aName + "КалендарныйГод", formSZV_TD.Year));

                                xeSZV.Add(xePeriod);
                            }
                            else
                            {
                                var entAssignee = formSZV_TD.Assignee;
                                if (entAssignee != null)
                                {
                                    // regnum and empName are reused for the assignee. The file
                                    // name was already built from the insurer's number, and regnum
                                    // is not read after this block, so the overwrite affects only
                                    // the assignee elements. Unlike the insurer, the assignee gets
                                    // no RegNumOld fallback.
                                    regnum = Utils.ParseRegNum(entAssignee.RegNum);
                                    empName = "";
                                    if (entAssignee.TypePayer == 0)
                                    {
                                        if (!string.IsNullOrEmpty(entAssignee.NameShort)) empName = entAssignee.NameShort;
                                        else if (!string.IsNullOrEmpty(entAssignee.Name)) empName = entAssignee.Name;
                                    }
                                    else
                                    {
                                        empName = entAssignee.LastName + " " + entAssignee.FirstName + " " + entAssignee.MiddleName;
                                    }
                                    if (!String.IsNullOrEmpty(empName))
                                    {
                                        if (empName.Length > 255) empName = empName.Substring(0, 255);
                                    }

                                    // Same layout as the insurer blocks, under the ЗаКоторого
                                    // element names: the short block for СЗВ-ТД and the extended
                                    // block for ЕФС-1.
                                    XElement xeAssigneeConfirm = new XElement(aName + "РаботодательЗаКоторого",
                                        new XElement(ut6 + "РегНомер", regnum),
                                        new XElement(aName + "НаименованиеОрганизации", empName.Trim()),
                                        new XElement(ut6 + "ИНН", !string.IsNullOrEmpty(entAssignee.INN.ToString()) ? entAssignee.INN.ToString() : ""));

                                    XElement xeAssigneeReport = new XElement(aName + "СтраховательЗаКоторого",
                                        new XElement(efs + "РегНомер", regnum),
                                        new XElement(efs + "Наименование", empName.Trim()),
                                        new XElement(ut6 + "ИНН", !string.IsNullOrEmpty(entAssignee.INN.ToString()) ? entAssignee.INN.ToString() : ""));

                                    // KPP again limited to nine characters and written to both
                                    // assignee blocks. The remaining codes, phone and mail go only
                                    // to the ЕФС-1 block, in the same order and with the same
                                    // ОГРН-over-ОГРНИП rule as for the insurer.
                                    if (!string.IsNullOrEmpty(entAssignee.KPP))
                                    {
                                        xeAssigneeConfirm.Add(new XElement(ut6 + "КПП", entAssignee.KPP.Substring(0, entAssignee.KPP.Length > 9 ? 9 : entAssignee.KPP.Length)));
                                        xeAssigneeReport.Add(new XElement(ut6 + "КПП", entAssignee.KPP.Substring(0, entAssignee.KPP.Length > 9 ? 9 : entAssignee.KPP.Length)));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.OKFS))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОКФС", entAssignee.OKFS));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.OKOGU))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОКОГУ", entAssignee.OKOGU));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.OKPO))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОКПО", entAssignee.OKPO));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.OKWED))
                                    {
                                        xeAssigneeReport.Add(new XElement(ut6 + "КодПоОКВЭД", entAssignee.OKWED));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.EGRUL))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОГРН", entAssignee.EGRUL));
                                    }
                                    else if (!string.IsNullOrEmpty(entAssignee.EGRIP))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОГРНИП", entAssignee.EGRIP));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.PhoneContact))
                                    {
                                        xeAssigneeReport.Add(new XElement(ut6 + "Телефон", Regex.Replace(entAssignee.PhoneContact, @"\D", "")));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.Mail))
                                    {
                                        xeAssigneeReport.Add(new XElement(ut6 + "АдресЭлПочты", entAssignee.Mail));
                                    }

                                    // Each assignee block goes into its own tree right after the
                                    // employer block, where older forms would have the reporting
                                    // period.
                                    xeSZV.Add(xeAssigneeConfirm);
                                    xeReport.Add(xeAssigneeReport);
                                }
                            }
                            // Employees are written sorted by last, first and middle name. OrderBy
                            // is stable, so equal names keep the order in which they were loaded.
                            var listEMP = formSZV_TD.FormsSZV_TD_2020_Staff.OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName).ThenBy(x => x.Staff.MiddleName).ToList();

                            // Container for the ЕФС-1 tree only; the СЗВ-ТД tree takes the ЗЛ
                            // elements directly.
                            XElement xeListEMP = new XElement(aName + "СЗВ");
                            foreach (FormsSZV_TD_2020_Staff EMP in listEMP)
                            {
                                // Names, birth date, insurance number and codes come from the
                                // linked Staff row; applications and events come from the link row
                                // EMP.
                                var emp = EMP.Staff;

                                // ФИО is built once and placed by variant: before the birth date
                                // and СНИЛС for СЗВ-ТД, and after СНИЛС and ИНН for ЕФС-1. Name
                                // parts that are null or empty are left out, so ФИО can end up
                                // with no children.
                                XElement xeEMP = new XElement(aName + "ЗЛ");
                                XElement xePEO = new XElement(ut6 + "ФИО");

                                if (!string.IsNullOrEmpty(emp.LastName))
                                {
                                    xePEO.Add(new XElement(ut6 + "Фамилия", emp.LastName.Trim()));
                                }
                                if (!string.IsNullOrEmpty(emp.FirstName))
                                {
                                    xePEO.Add(new XElement(ut6 + "Имя", emp.FirstName.Trim()));
                                }
                                if (!string.IsNullOrEmpty(emp.MiddleName))
                                {
                                    xePEO.Add(new XElement(ut6 + "Отчество", emp.MiddleName.Trim()));
                                }
                                if (!isEFS) xeEMP.Add(xePEO);
                                if (!isEFS)
                                {
                                    // Birth date only when set, formatted yyyy-MM-dd. A null date,
                                    // which is allowed after the earlier warning, simply omits the
                                    // element.
                                    if (emp.DateBirth != null) xeEMP.Add(new XElement(aName + "ДатаРождения", ((DateTime)emp.DateBirth).ToString("yyyy-MM-dd")));
                                }

                                // The СНИЛС text comes from the insurance and control numbers
                                // through ParseSNILS and is written for every employee, in the ut6
                                // namespace for both variants.
                                string insurNum = Utils.ParseSNILS(emp.InsuranceNumber, emp.ControlNumber);
                                xeEMP.Add(new XElement(ut6 + "СНИЛС", insurNum));





                                // ЕФС-1 order: СНИЛС, optional ИНН, ФИО, birth date in ut6, then
                                // the status and citizenship codes. Reading the two codes relies
                                // on the checks made before the file name was built.
                                if (isEFS)
                                {
                                    if (!string.IsNullOrEmpty(emp.INN))
                                    {
                                        xeEMP.Add(new XElement(aName + "ИНН", emp.INN));
                                    }
                                    xeEMP.Add(xePEO);
                                    if (emp.DateBirth != null) xeEMP.Add(new XElement(ut6 + "ДатаРождения", ((DateTime)emp.DateBirth).ToString("yyyy-MM-dd")));
                                    xeEMP.Add(new XElement(aName + "СтатусЗЛ", emp.DictionaryStatusZL.Code));
                                    xeEMP.Add(new XElement(aName + "Гражданство", emp.Countries.Code));//ЕФС1: Обязательно

                                }

                                // Applications are collected here first and attached only if at
                                // least one was produced, so no empty Заявления element is
                                // written.
                                var xeZayavs = new XElement(aName + "Заявления");

                                // The continuation application is written when it has a date or a
                                // non-zero state. With a date, the status defaults to 1 when the
                                // state is null or 0: state 0 gives 1, state 2 gives 2. With a
                                // non-zero state but no date, the element is written with no
                                // children.
                                if (EMP.ZayavOProdoljDate != null || (EMP.ZayavOProdoljState != null && EMP.ZayavOProdoljState != 0))
                                {
                                    var xeZayavOProdolj = new XElement(aName + "ЗаявлениеОПродолжении");

                                    if (EMP.ZayavOProdoljDate != null)//Дата   	
                                    {
                                        xeZayavOProdolj.Add(new XElement(aName + "Дата", ((DateTime)EMP.ZayavOProdoljDate).ToString("yyyy-MM-dd")));
                                        xeZayavOProdolj.Add(new XElement(aName + "СтатусЗаявленияОПродолжении", (EMP.ZayavOProdoljState == null || EMP.ZayavOProdoljState == 0) ? 1 : EMP.ZayavOProdoljState));
                                    }
                                    xeZayavs.Add(xeZayavOProdolj);
                                }

                                // Same rule for the provision application: a date or a non-zero
                                // state creates it, and beside a date a null or 0 state becomes 1.
                                if (EMP.ZayavOPredostDate != null || (EMP.ZayavOPredostState != null && EMP.ZayavOPredostState != 0))
                                {
                                    var xeZayavOPredost = new XElement(aName + "ЗаявлениеОПредоставлении");

                                    if (EMP.ZayavOPredostDate != null)//Дата   	
                                    {
                                        xeZayavOPredost.Add(new XElement(aName + "Дата", ((DateTime)EMP.ZayavOPredostDate).ToString("yyyy-MM-dd")));
                                        xeZayavOPredost.Add(new XElement(aName + "СтатусЗаявленияОПредоставлении", (EMP.ZayavOPredostState == null || EMP.ZayavOPredostState == 0) ? 1 : EMP.ZayavOPredostState));
                                    }
                                    xeZayavs.Add(xeZayavOPredost);
                                }

                                // Per-employee СЗВ-ТД wrapper, used only by ЕФС-1. It receives the
                                // applications here and the events below, but it is attached to ЗЛ
                                // only inside the events branch, so for ЕФС-1 it appears only for
                                // employees who have events.
                                var xeEmpSZVTD = new XElement(aName + "СЗВ-ТД");
                                if (xeZayavs.Elements().Count() > 0)
                                {
                                    if (isEFS) xeEmpSZVTD.Add(xeZayavs);
                                    else xeEMP.Add(xeZayavs);
                                }

                                // Events are written only when the employee has any. The container
                                // is ТД for ЕФС-1 and ТрудоваяДеятельность for СЗВ-ТД.
                                if (EMP.FormsSZV_TD_2020_Staff_Events.Count() > 0)
                                {
                                    var xeTrudaDeat = isEFS ? new XElement(aName + "ТД") : new XElement(aName + "ТрудоваяДеятельность");
                                    // Events are written in order of DateOfEvent. The DateTime
                                    // casts below throw on a null date, which ends the export
                                    // through the outer catch and shows the exception message.
                                    foreach (FormsSZV_TD_2020_Staff_Events EVENT in EMP.FormsSZV_TD_2020_Staff_Events.OrderBy(x => x.DateOfEvent).ToList())
                                    {
                                        // A cancelled event is written as МероприятиеОтменяемое
                                        // with UUID, event date, cancel date (empty text when
                                        // missing) and kind. Its elements are in efs for ЕФС-1 and
                                        // in aName otherwise. continue then skips all the detail
                                        // fields below.
                                        if (EVENT.Annuled != null && (bool)EVENT.Annuled)
                                        {
                                            var xeEventAnnuled = new XElement(isEFS ? efs + "МероприятиеОтменяемое" : aName + "МероприятиеОтменяемое",
                                                                new XElement(isEFS ? efs + "UUID" : aName + "UUID", EVENT.UUID),
                                                                new XElement(isEFS ? efs + "ДатаМероприятия" : aName + "ДатаМероприятия", ((DateTime)EVENT.DateOfEvent).ToString("yyyy-MM-dd")),
                                                                new XElement(isEFS ? efs + "ДатаОтмены" : aName + "ДатаОтмены", EVENT.AnnuleDate != null ? ((DateTime)EVENT.AnnuleDate).ToString("yyyy-MM-dd") : ""),
                                                                new XElement(isEFS ? efs + "Вид" : aName + "Вид", EVENT.FormsSZV_TD_2020_TypesOfEvents.Code)
                                                                );
                                            // РаботаКС only for new-form dates and when the text
                                            // is non-empty.
                                            if (isNew && !string.IsNullOrEmpty(EVENT.NorthRegion)) xeEventAnnuled.Add(new XElement(isEFS ? efs + "РаботаКС" : aName + "РаботаКС", EVENT.NorthRegion.Trim()));
                                            // ЯвляетсяСовместителем is written for every event,
                                            // cancelled or not.
                                            xeEventAnnuled.Add(new XElement(isEFS ? efs + "ЯвляетсяСовместителем" : aName + "ЯвляетсяСовместителем", EVENT.Sovmestitel));
                                            xeTrudaDeat.Add(xeEventAnnuled);
                                            continue;
                                        }

                                        // For ЕФС-1, the Мероприятие element itself stays in aName
                                        // while its children use efs; for СЗВ-ТД, everything is in
                                        // aName. Both start with UUID, Дата and Вид, and the
                                        // optional fields below follow in a fixed sequence.
                                        XElement xeEvent = !isEFS ? new XElement(aName + "Мероприятие",
                                                                new XElement(aName + "UUID", EVENT.UUID),
                                                                new XElement(aName + "Дата", ((DateTime)EVENT.DateOfEvent).ToString("yyyy-MM-dd")),
                                                                new XElement(aName + "Вид", EVENT.FormsSZV_TD_2020_TypesOfEvents.Code)
                                                                ) :
                                                                new XElement(aName + "Мероприятие",
                                                                new XElement(efs + "UUID", EVENT.UUID),
                                                                new XElement(efs + "Дата", ((DateTime)EVENT.DateOfEvent).ToString("yyyy-MM-dd")),
                                                                new XElement(efs + "Вид", EVENT.FormsSZV_TD_2020_TypesOfEvents.Code));


                                        // Fields are appended in sequence, and that sequence is
                                        // the output order: РаботаКС, Сведения, Должность and
                                        // ЯвляетсяСовместителем, then СтруктурноеПодразделение and
                                        // ВидПР, whose relative order depends on the variant.
                                        if (isNew && !string.IsNullOrEmpty(EVENT.NorthRegion)) xeEvent.Add(new XElement(isEFS ? efs + "РаботаКС" : aName + "РаботаКС", EVENT.NorthRegion.Trim()));
                                        if (!string.IsNullOrEmpty(EVENT.Svedenia)) xeEvent.Add(new XElement(isEFS ? efs + "Сведения" : aName + "Сведения", EVENT.Svedenia.Trim()));
                                        if (!string.IsNullOrEmpty(EVENT.Dolgn)) xeEvent.Add(new XElement(isEFS ? efs + "Должность" : aName + "Должность", EVENT.Dolgn.Trim()));
                                        xeEvent.Add(new XElement(isEFS ? efs + "ЯвляетсяСовместителем" : aName + "ЯвляетсяСовместителем", EVENT.Sovmestitel));
                                        // СтруктурноеПодразделение comes before ВидПР for СЗВ-ТД
                                        // and, through the isEFS line two below, after ВидПР for
                                        // ЕФС-1; exactly one of the two lines can fire.
                                        if (!string.IsNullOrEmpty(EVENT.Department) && !isEFS) xeEvent.Add(new XElement(aName + "СтруктурноеПодразделение", EVENT.Department.Trim()));
                                        if (!string.IsNullOrEmpty(EVENT.VydPoruchRaboty)) xeEvent.Add(new XElement(isEFS ? efs + "ВидПР" : aName + "ВидПР", EVENT.VydPoruchRaboty.Trim()));
                                        if (!string.IsNullOrEmpty(EVENT.Department) & isEFS) xeEvent.Add(new XElement(isEFS ? efs + "СтруктурноеПодразделение" : aName + "СтруктурноеПодразделение", EVENT.Department.Trim()));
                                        if (!string.IsNullOrEmpty(EVENT.KodVypFunc)) xeEvent.Add(new XElement(isEFS ? efs + "КодВФ" : aName + "КодВФ", EVENT.KodVypFunc.Trim()));
                                        // The ОКЗ function code is added only for new-form dates.
                                        if (isNew && !string.IsNullOrEmpty(EVENT.KodVypFuncOKZ)) xeEvent.Add(new XElement(isEFS ? efs + "КодВФпоОКЗ" : aName + "КодВФпоОКЗ", EVENT.KodVypFuncOKZ.Trim()));

                                        // ЕФС-1 writes a dismissal ground block only when a reason
                                        // is linked. Its first child is the reason's code from
                                        // DictionaryReasonFired.
                                        if (isEFS && EVENT.PrichinaID != null)
                                        {
                                            var xeOsnUvol = new XElement(efs + "ОснованиеУвольнения",
                                                                new XElement(efs + "КодПричиныУвольнения", EVENT.DictionaryReasonFired.Code));

                                            // The detailed ground fields take precedence. If any
                                            // of name, article, part, point or subpoint is filled,
                                            // they are used; otherwise Statya and Punkt fill the
                                            // block. If neither set has data, the block holds only
                                            // the reason code.
                                            if (!string.IsNullOrEmpty(EVENT.OsnUvolName) || !string.IsNullOrEmpty(EVENT.OsnUvolStartya) ||
                                                !string.IsNullOrEmpty(EVENT.OsnUvolChyast) || !string.IsNullOrEmpty(EVENT.OsnUvolPunkt) || !string.IsNullOrEmpty(EVENT.OsnUvolPodPunkt))
                                            {
                                                // For the code "иное", the name, article, part and
                                                // point must all be filled; subpoint is optional.
                                                // One incomplete event cancels the whole export with
                                                // a message. The return still runs the finally block
                                                // that disposes the context, and no file is written.
                                                if (EVENT.DictionaryReasonFired.Code == "иное")
                                                {
                                                    if (string.IsNullOrEmpty(EVENT.OsnUvolName) || string.IsNullOrEmpty(EVENT.OsnUvolStartya) ||
                                                        string.IsNullOrEmpty(EVENT.OsnUvolChyast) || string.IsNullOrEmpty(EVENT.OsnUvolPunkt))
                                                    {
                                                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Для кода причины увольнения 'иное' обязательно должны быть указаны реквизиты нормативного правового акта, а также пункт, часть статьи, статья, являющиеся основанием для увольнения!", "Ok");
                                                        return;
                                                    }
                                                }


                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolName)) xeOsnUvol.Add(new XElement(efs + "НормативныйДокумент", EVENT.OsnUvolName.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolStartya)) xeOsnUvol.Add(new XElement(efs + "Статья", EVENT.OsnUvolStartya.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolChyast)) xeOsnUvol.Add(new XElement(efs + "Часть", EVENT.OsnUvolChyast.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolPunkt)) xeOsnUvol.Add(new XElement(efs + "Пункт", EVENT.OsnUvolPunkt.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolPodPunkt)) xeOsnUvol.Add(new XElement(efs + "Подпункт", EVENT.OsnUvolPodPunkt.Trim()));
                                                // Абзац only for new-form dates.
                                                if (isNew && !string.IsNullOrEmpty(EVENT.OsnUvolParagraph)) xeOsnUvol.Add(new XElement(efs + "Абзац", EVENT.OsnUvolParagraph.Trim()));
                                            }
                                            else if (!string.IsNullOrEmpty(EVENT.Statya) || !string.IsNullOrEmpty(EVENT.Punkt))
                                            {
                                                if (!string.IsNullOrEmpty(EVENT.Statya)) xeOsnUvol.Add(new XElement(efs + "Статья", EVENT.Statya.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.Punkt)) xeOsnUvol.Add(new XElement(efs + "Пункт", EVENT.Punkt.Trim()));
                                            }

                                            xeEvent.Add(xeOsnUvol);
                                        }
                                        else if (!isEFS)
                                        {
                                            // СЗВ-ТД uses the opposite preference. Statya and
                                            // Punkt go straight onto the event when either is set,
                                            // and the detailed ground block is used only when both
                                            // are empty. ЕФС-1 events with no linked reason get
                                            // neither.
                                            if (!string.IsNullOrEmpty(EVENT.Statya) || !string.IsNullOrEmpty(EVENT.Punkt))
                                            {
                                                if (!string.IsNullOrEmpty(EVENT.Statya)) xeEvent.Add(new XElement(aName + "Статья", EVENT.Statya.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.Punkt)) xeEvent.Add(new XElement(aName + "Пункт", EVENT.Punkt.Trim()));
                                            }
                                            else if (!string.IsNullOrEmpty(EVENT.OsnUvolName) || !string.IsNullOrEmpty(EVENT.OsnUvolStartya) ||
                                                    !string.IsNullOrEmpty(EVENT.OsnUvolChyast) || !string.IsNullOrEmpty(EVENT.OsnUvolPunkt) || !string.IsNullOrEmpty(EVENT.OsnUvolPodPunkt))
                                            {
                                                var xeOsnUvol = new XElement(aName + "ОснованиеУвольнения");
                                                // The ground type is added only for new-form dates.
                                                // Exactly "Трудовой кодекс Российской Федерации" in
                                                // OsnUvolName gives "ТК РФ"; any other value,
                                                // including empty text or different spacing, gives
                                                // "ИНОЕ".
                                                if (isNew) xeOsnUvol.Add(new XElement(aName + "ТипОснованияУвольнения", EVENT.OsnUvolName == "Трудовой кодекс Российской Федерации" ? "ТК РФ" : "ИНОЕ"));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolName)) xeOsnUvol.Add(new XElement(aName + "НормативныйДокумент", EVENT.OsnUvolName.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolStartya)) xeOsnUvol.Add(new XElement(aName + "Статья", EVENT.OsnUvolStartya.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolChyast)) xeOsnUvol.Add(new XElement(aName + "Часть", EVENT.OsnUvolChyast.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolPunkt)) xeOsnUvol.Add(new XElement(aName + "Пункт", EVENT.OsnUvolPunkt.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolPodPunkt)) xeOsnUvol.Add(new XElement(aName + "Подпункт", EVENT.OsnUvolPodPunkt.Trim()));
                                                if (isNew && !string.IsNullOrEmpty(EVENT.OsnUvolParagraph)) xeOsnUvol.Add(new XElement(aName + "Абзац", EVENT.OsnUvolParagraph.Trim()));

                                                xeEvent.Add(xeOsnUvol);
                                            }

                                        }

                                        // Reason text, start date and end date follow the
                                        // dismissal data, each only when present.
                                        if (!string.IsNullOrEmpty(EVENT.Prichina)) xeEvent.Add(new XElement(isEFS ? efs + "Причина" : aName + "Причина", EVENT.Prichina.Trim()));
                                        if (EVENT.DateFrom != null) xeEvent.Add(new XElement(isEFS ? efs + "ДатаС" : aName + "ДатаС", ((DateTime)EVENT.DateFrom).ToString("yyyy-MM-dd")));
                                        if (EVENT.DateTo != null) xeEvent.Add(new XElement(isEFS ? efs + "ДатаПо" : aName + "ДатаПо", ((DateTime)EVENT.DateTo).ToString("yyyy-MM-dd")));

                                        // The first ground document is written when its name is
                                        // set. A missing date or number becomes an empty element,
                                        // and the series is dropped when empty because XElement
                                        // ignores a null content item. Child order differs: ЕФС-1
                                        // writes Серия before Номер, while СЗВ-ТД writes Номер
                                        // before Серия.
                                        if (!string.IsNullOrEmpty(EVENT.OsnName1))
                                        {
                                            if (isEFS) xeEvent.Add(new XElement(efs + "Основание",
                                                            new XElement(efs + "Наименование", EVENT.OsnName1.Trim()),
                                                            new XElement(efs + "Дата", EVENT.OsnDate1 != null ? ((DateTime)EVENT.OsnDate1).ToString("yyyy-MM-dd") : ""),
                                                            !string.IsNullOrEmpty(EVENT.OsnSer1) ? new XElement(efs + "Серия", EVENT.OsnSer1.Trim()) : null,
                                                            new XElement(efs + "Номер", !string.IsNullOrEmpty(EVENT.OsnNum1) ? EVENT.OsnNum1.Trim() : "")));
                                            else xeEvent.Add(new XElement(aName + "Основание",
                                                            new XElement(aName + "Наименование", EVENT.OsnName1.Trim()),
                                                            new XElement(aName + "Дата", EVENT.OsnDate1 != null ? ((DateTime)EVENT.OsnDate1).ToString("yyyy-MM-dd") : ""),
                                                            new XElement(aName + "Номер", !string.IsNullOrEmpty(EVENT.OsnNum1) ? EVENT.OsnNum1.Trim() : ""),
                                                            !string.IsNullOrEmpty(EVENT.OsnSer1) ? new XElement(aName + "Серия", EVENT.OsnSer1.Trim()) : null));
                                        }

                                        // The second ground document is built the same way from
                                        // the fields ending in 2, so an event can have zero, one
                                        // or two Основание elements.
                                        if (!string.IsNullOrEmpty(EVENT.OsnName2))
                                        {
                                            if (isEFS) xeEvent.Add(new XElement(efs + "Основание",
                                                            new XElement(efs + "Наименование", EVENT.OsnName2.Trim()),
                                                            new XElement(efs + "Дата", EVENT.OsnDate2 != null ? ((DateTime)EVENT.OsnDate2).ToString("yyyy-MM-dd") : ""),
                                                            !string.IsNullOrEmpty(EVENT.OsnSer2) ? new XElement(efs + "Серия", EVENT.OsnSer2.Trim()) : null,
                                                            new XElement(efs + "Номер", !string.IsNullOrEmpty(EVENT.OsnNum2) ? EVENT.OsnNum2.Trim() : "")));
                                            else xeEvent.Add(new XElement(aName + "Основание",
                                                            new XElement(aName + "Наименование", EVENT.OsnName2.Trim()),
                                                            new XElement(aName + "Дата", EVENT.OsnDate2 != null ? ((DateTime)EVENT.OsnDate2).ToString("yyyy-MM-dd") : ""),
                                                            new XElement(aName + "Номер", !string.IsNullOrEmpty(EVENT.OsnNum2) ? EVENT.OsnNum2.Trim() : ""),
                                                            !string.IsNullOrEmpty(EVENT.OsnSer2) ? new XElement(aName + "Серия", EVENT.OsnSer2.Trim()) : null));
                                        }
                                        xeTrudaDeat.Add(xeEvent);
                                    }
                                    // ЕФС-1 nests the events inside the employee's СЗВ-ТД wrapper,
                                    // which also carries any applications; СЗВ-ТД puts them
                                    // straight under ЗЛ, after the applications.
                                    if (isEFS)
                                    {
                                        xeEmpSZVTD.Add(xeTrudaDeat);
                                        xeEMP.Add(xeEmpSZVTD);
                                    }
                                    else xeEMP.Add(xeTrudaDeat);
                                }

                                // The same ЗЛ goes to both trees. The first Add attaches it; the
                                // second finds that it already has a parent, so LINQ to XML adds a
                                // copy. Each tree then holds its own instance.
                                xeSZV.Add(xeEMP);
                                xeListEMP.Add(xeEMP);
                            }

                            // In the ЕФС-1 tree, the employee list comes after the employer and
                            // assignee blocks.
                            xeReport.Add(xeListEMP);

                            // СЗВ-ТД gets the filling date before the manager block; ЕФС-1 gets it
                            // after, further below. A null DateFilling makes the cast throw, which
                            // ends in the error message.
                            xeSZV.Add(new XElement(aName + "ДатаЗаполнения", ((DateTime)formSZV_TD.DateFilling).ToString("yyyy-MM-dd")));

                            // The manager block is written only if some name part or the position
                            // has non-blank text; values made only of spaces count as blank. With
                            // only a position, Руководитель holds Должность without ФИО.
                            XElement xeBoss = new XElement(aName + "Руководитель");
                            bool isBoss = false;
                            if ((!String.IsNullOrEmpty(formSZV_TD.ConfirmLastName) && formSZV_TD.ConfirmLastName.Trim() != "") ||
                                (!String.IsNullOrEmpty(formSZV_TD.ConfirmFirstName) && formSZV_TD.ConfirmFirstName.Trim() != "") ||
                                (!String.IsNullOrEmpty(formSZV_TD.ConfirmMiddleName) && formSZV_TD.ConfirmMiddleName.Trim() != ""))
                            {
                                XElement xeBossName = new XElement(ut6 + "ФИО");
                                if (!String.IsNullOrEmpty(formSZV_TD.ConfirmLastName) && formSZV_TD.ConfirmLastName.Trim() != "")
                                {
                                    xeBossName.Add(new XElement(ut6 + "Фамилия", formSZV_TD.ConfirmLastName.Trim()));
                                    isBoss = true;
                                }
                                if (!String.IsNullOrEmpty(formSZV_TD.ConfirmFirstName) && formSZV_TD.ConfirmFirstName.Trim() != "")
                                {
                                    xeBossName.Add(new XElement(ut6 + "Имя", formSZV_TD.ConfirmFirstName.Trim()));
                                    isBoss = true;
                                }
                                if (!String.IsNullOrEmpty(formSZV_TD.ConfirmMiddleName) && formSZV_TD.ConfirmMiddleName.Trim() != "")
                                {
                                    xeBossName.Add(new XElement(ut6 + "Отчество", formSZV_TD.ConfirmMiddleName.Trim()));
                                    isBoss = true;
                                }
                                xeBoss.Add(xeBossName);
                            }
                            // The position is checked separately, so it can make the block appear
                            // even when all name parts are blank.
                            if (!String.IsNullOrEmpty(formSZV_TD.ConfirmDolgn) && formSZV_TD.ConfirmDolgn.Trim() != "")
                            {
                                xeBoss.Add(new XElement(ut6 + "Должность", formSZV_TD.ConfirmDolgn.Trim()));
                                isBoss = true;
                            }
                            // Added to both trees; the second Add stores a copy because the
                            // element already has a parent.
                            if (isBoss)
                            {
                                xeSZV.Add(xeBoss);
                                xeReport.Add(xeBoss);
                            }

                            xeReport.Add(new XElement(aName + "ДатаЗаполнения", ((DateTime)formSZV_TD.DateFilling).ToString("yyyy-MM-dd")));
                            // The service information holds the same GUID as the file name and the
                            // current local time with its UTC offset, in a form such as
                            // "...T14:05:09+03:00".
                            XElement xeService = new XElement(aName + "СлужебнаяИнформация", new XElement(vc + "GUID", uuidFile), new XElement(vc + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")));

                            // Only ЕФС-1 records the preparing program with the executing
                            // assembly's version. The chosen tree is then attached to the root,
                            // followed by the service block, which is always the root's last
                            // child.
                            if (isEFS)
                            {
                                var versionsPU = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                                xeService.Add(new XElement(vc + "ПрограммаПодготовки", "Документы ПУ v" + versionsPU));
                                newDoc.Element(aName + "ЭДСФР").Add(xeReport);
                            }
                            else newDoc.Element(aName + "ЭДСФР").Add(xeSZV);

                            newDoc.Element(aName + "ЭДСФР").Add(xeService);

                            // Any existing file at the computed path is removed before writing.
                            string newPath = Path.Combine(pathBrowser.ToString(), szvtdFileName);
                            if (File.Exists(newPath)) File.Delete(newPath);
                            // UTF8Encoding(false) writes UTF-8 without a byte order mark, and
                            // Indented puts each element on its own line. The using block closes
                            // the file before its path is published to pathBrowserXML.
                            using (XmlTextWriter writer = new XmlTextWriter(newPath, new UTF8Encoding(false)))
                            {
                                writer.Formatting = System.Xml.Formatting.Indented;
                                newDoc.Save(writer);
                            }

                            //- - - - - - - -Конец создания XML - - - - - - - - - -
                            pathBrowserXML = newPath;
                            // pathBrowserXML is already set when this runs. Exceptions from saving
                            // settings or showing the dialog are caught here and never reach the
                            // outer error message. If Save_Settings throws, the success message
                            // and ShowXMLVisible are skipped, but the file stays on disk.
                            try
                            {
                                Save_Settings();
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "XML-файл успешно сохранен по указанному пути! ", "Ok");
                                ShowXMLVisible = true;
                            }
                            catch (Exception e) { }
                        }
                        else
                        {
                            // Without ecpcheck, the file gets the "ПФР_" prefix, and the rest of
                            // the name is built the same way, for example
                            // "ПФР_R_ЕФС-1_yyyyMMdd_<guid>.XML" for the ЕФС variant.
                            if (!isEFS) szvtdFileName = string.Format("ПФР_{0}_СЗВ-ТД_{1}_{2}.XML", regnum, DateTime.Now.ToString("yyyyMMdd"), uuidFile);
                            else szvtdFileName = string.Format("ПФР_{0}_ЕФС-1_{1}_{2}.XML", regnum, DateTime.Now.ToString("yyyyMMdd"), uuidFile);


                            // Here the СЗВ-ТД namespace also depends on isNew: ЕФС-1 is checked
                            // first, then new-form dates get the newer СЗВ-ТД schema and others
                            // the older one. aText follows isNew the same way, so schemaLocation
                            // always names the namespace actually in use.
                            XNamespace aName = (isEFS) ? "http://пф.рф/ЕФС-1/2022-09-22" : (isNew) ? "http://пф.рф/СЗВ-ТД/2020-09-26" : "http://пф.рф/СЗВ-ТД/2019-12-20";
                            XNamespace ut2 = "http://пф.рф/УТ/2017-08-21";
                            XNamespace efs = "http://пф.рф/ВС/ЕФС/2022-09-22";
                            XNamespace vs2 = "http://пф.рф/ВС/типы/2017-10-23";
                            XNamespace af5 = "http://пф.рф/АФ/2018-12-07";
                            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
                            string aText = isNew ? "http://пф.рф/СЗВ-ТД/2020-09-26 ../../Схемы/ЭТК/СЗВ-ТД_2020-09-26.xsd" : "http://пф.рф/СЗВ-ТД/2019-12-20 ../../Схемы/ЭТК/СЗВ-ТД_2019-12-20.xsd";

                            // The root is ЭДПФР. The ЕФС-1 variant declares the УТ2, ЕФС, ВС2, АФ5
                            // and xsi prefixes; the СЗВ-ТД variant declares УТ2, АФ5 and xsi plus
                            // schemaLocation. Later root lookups must use this same ЭДПФР name.
                            XDocument newDoc = (isEFS) ? (new XDocument(
                                new XDeclaration("1.0", "UTF-8", null),
                                new XElement(aName + "ЭДПФР",
                                    new XAttribute(XNamespace.Xmlns + "УТ2", ut2.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "ЕФС", efs.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "ВС2", vs2.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "АФ5", af5.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName)))) : (new XDocument(
                                new XDeclaration("1.0", "UTF-8", null),
                                new XElement(aName + "ЭДПФР",
                                    new XAttribute(XNamespace.Xmlns + "УТ2", ut2.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "АФ5", af5.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName),
                                    new XAttribute(xsi + "schemaLocation", aText))));
                            // Employer name follows the same rules as the other branch:
                            // organization short name, then full name, or the person's name parts
                            // joined with spaces.
                            var insurer = formSZV_TD.Insurer;
                            var empName = "";
                            if (insurer.TypePayer == 0)
                            {
                                if (!string.IsNullOrEmpty(insurer.NameShort)) empName = insurer.NameShort;
                                else if (!string.IsNullOrEmpty(insurer.Name)) empName = insurer.Name;
                            }
                            else
                            {
                                empName = insurer.LastName + " " + insurer.FirstName + " " + insurer.MiddleName;
                            }
                            if (!String.IsNullOrEmpty(empName))
                            {
                                // A name longer than 255 characters is cut to 255 before Trim.
                                if (empName.Length > 255) empName = empName.Substring(0, 255);
                            }

                            // The employer blocks use ut2 where the other branch uses ut6; the efs
                            // elements of the ЕФС-1 block are the same.
                            XElement xeInsurerUT2 = new XElement(aName + "Работодатель",
                                new XElement(ut2 + "РегНомер", regnum),
                                new XElement(aName + "НаименованиеОрганизации", empName.Trim()),
                                new XElement(ut2 + "ИНН", !string.IsNullOrEmpty(insurer.INN.ToString()) ? insurer.INN.ToString() : ""));

                            XElement xeInsurerEFS = new XElement(aName + "Страхователь",
                                new XElement(efs + "РегНомер", regnum),
                                new XElement(efs + "Наименование", empName.Trim()),
                                new XElement(ut2 + "ИНН", !string.IsNullOrEmpty(insurer.INN.ToString()) ? insurer.INN.ToString() : ""));

                            // KPP in both blocks: a 12-character value would be written as its
                            // first 9 characters.
                            if (!string.IsNullOrEmpty(insurer.KPP))
                            {
                                xeInsurerUT2.Add(new XElement(ut2 + "КПП", insurer.KPP.Substring(0, insurer.KPP.Length > 9 ? 9 : insurer.KPP.Length)));
                                xeInsurerEFS.Add(new XElement(ut2 + "КПП", insurer.KPP.Substring(0, insurer.KPP.Length > 9 ? 9 : insurer.KPP.Length)));
                            }
                            if (!string.IsNullOrEmpty(insurer.OKFS))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОКФС", insurer.OKFS));
                            }
                            if (!string.IsNullOrEmpty(insurer.OKOGU))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОКОГУ", insurer.OKOGU));
                            }
                            if (!string.IsNullOrEmpty(insurer.OKPO))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОКПО", insurer.OKPO));
                            }
                            if (!string.IsNullOrEmpty(insurer.OKWED))
                            {
                                xeInsurerEFS.Add(new XElement(ut2 + "КодПоОКВЭД", insurer.OKWED));
                            }
                            // ОГРН wins over ОГРНИП, as in the other branch.
                            if (!string.IsNullOrEmpty(insurer.EGRUL))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОГРН", insurer.EGRUL));
                            }
                            else if (!string.IsNullOrEmpty(insurer.EGRIP))
                            {
                                xeInsurerEFS.Add(new XElement(efs + "ОГРНИП", insurer.EGRIP));
                            }
                            if (!string.IsNullOrEmpty(insurer.PhoneContact))
                            {
                                // Digits only: "8-900-000-00-00" becomes "89000000000".
                                xeInsurerEFS.Add(new XElement(ut2 + "Телефон", Regex.Replace(insurer.PhoneContact, @"\D", "")));
                            }
                            if (!String.IsNullOrEmpty(insurer.Mail))
                            {
                                xeInsurerEFS.Add(new XElement(ut2 + "АдресЭлПочты", insurer.Mail));
                            }
                            // Two trees again; isEFS picks the one attached to ЭДПФР at the end.
                            XElement xeSZV = new XElement(aName + "СЗВ-ТД", xeInsurerUT2);
                            XElement xeReport = new XElement(aName + "ЕФС-1", xeInsurerEFS);
                            // Older-form dates carry ОтчетныйПериод in СЗВ-ТД only; new-form dates
                            // carry the assignee blocks when an assignee is linked.
                            if (!isNew)
                            {
                                XElement xePeriod = new XElement(aName + "ОтчетныйПериод",
                                    new XElement(aName + "Месяц", formSZV_TD.Month),
                                    new XElement(aName + "КалендарныйГод", formSZV_TD.Year));

                                xeSZV.Add(xePeriod);
                            }
                            else
                            {
                                var entAssignee = formSZV_TD.Assignee;
                                if (entAssignee != null)
                                {
                                    // Overwrites regnum and empName for the assignee. The file
                                    // name is already fixed, so only the assignee elements see the
                                    // new values.
                                    regnum = Utils.ParseRegNum(entAssignee.RegNum);
                                    empName = "";
                                    if (entAssignee.TypePayer == 0)
                                    {
                                        if (!string.IsNullOrEmpty(entAssignee.NameShort)) empName = entAssignee.NameShort;
                                        else if (!string.IsNullOrEmpty(entAssignee.Name)) empName = entAssignee.Name;
                                    }
                                    else
                                    {
                                        empName = entAssignee.LastName + " " + entAssignee.FirstName + " " + entAssignee.MiddleName;
                                    }
                                    if (!String.IsNullOrEmpty(empName))
                                    {
                                        if (empName.Length > 255) empName = empName.Substring(0, 255);
                                    }

                                    // The assignee blocks mirror the insurer blocks above, with
                                    // ut2 for the shared elements.
                                    XElement xeAssigneeConfirm = new XElement(aName + "РаботодательЗаКоторого",
                                        new XElement(ut2 + "РегНомер", regnum),
                                        new XElement(aName + "НаименованиеОрганизации", empName.Trim()),
                                        new XElement(ut2 + "ИНН", !string.IsNullOrEmpty(entAssignee.INN.ToString()) ? entAssignee.INN.ToString() : ""));

                                    XElement xeAssigneeReport = new XElement(aName + "СтраховательЗаКоторого",
                                        new XElement(efs + "РегНомер", regnum),
                                        new XElement(efs + "Наименование", empName.Trim()),
                                        new XElement(ut2 + "ИНН", !string.IsNullOrEmpty(entAssignee.INN.ToString()) ? entAssignee.INN.ToString() : ""));

                                    // KPP is cut to 9 characters in both assignee blocks.
                                    if (!string.IsNullOrEmpty(entAssignee.KPP))
                                    {
                                        xeAssigneeConfirm.Add(new XElement(ut2 + "КПП", entAssignee.KPP.Substring(0, entAssignee.KPP.Length > 9 ? 9 : entAssignee.KPP.Length)));
                                        xeAssigneeReport.Add(new XElement(ut2 + "КПП", entAssignee.KPP.Substring(0, entAssignee.KPP.Length > 9 ? 9 : entAssignee.KPP.Length)));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.OKFS))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОКФС", entAssignee.OKFS));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.OKOGU))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОКОГУ", entAssignee.OKOGU));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.OKPO))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОКПО", entAssignee.OKPO));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.OKWED))
                                    {
                                        xeAssigneeReport.Add(new XElement(ut2 + "КодПоОКВЭД", entAssignee.OKWED));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.EGRUL))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОГРН", entAssignee.EGRUL));
                                    }
                                    else if (!string.IsNullOrEmpty(entAssignee.EGRIP))
                                    {
                                        xeAssigneeReport.Add(new XElement(efs + "ОГРНИП", entAssignee.EGRIP));
                                    }
                                    if (!string.IsNullOrEmpty(entAssignee.PhoneContact))
                                    {
                                        xeAssigneeReport.Add(new XElement(ut2 + "Телефон", Regex.Replace(entAssignee.PhoneContact, @"\D", "")));
                                    }
                                    if (!String.IsNullOrEmpty(entAssignee.Mail))
                                    {
                                        xeAssigneeReport.Add(new XElement(ut2 + "АдресЭлПочты", entAssignee.Mail));
                                    }

                                    // Placed right after the matching employer block in each tree.
                                    xeSZV.Add(xeAssigneeConfirm);
                                    xeReport.Add(xeAssigneeReport);
                                }
                            }
                            // Same stable sort by last, first and middle name.
                            var listEMP = formSZV_TD.FormsSZV_TD_2020_Staff.OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName).ThenBy(x => x.Staff.MiddleName).ToList();

                            XElement xeListEMP = new XElement(aName + "СЗВ");
                            foreach (FormsSZV_TD_2020_Staff EMP in listEMP)
                            {
                                var emp = EMP.Staff;

                                // Per-employee ЗЛ. The ФИО parts are in ut2, and empty parts are
                                // skipped.
                                XElement xeEMP = new XElement(aName + "ЗЛ");
                                XElement xePEO = new XElement(ut2 + "ФИО");

                                if (!String.IsNullOrEmpty(emp.LastName))
                                {
                                    xePEO.Add(new XElement(ut2 + "Фамилия", emp.LastName.Trim()));
                                }
                                if (!String.IsNullOrEmpty(emp.FirstName))
                                {
                                    xePEO.Add(new XElement(ut2 + "Имя", emp.FirstName.Trim()));
                                }
                                if (!String.IsNullOrEmpty(emp.MiddleName))
                                {
                                    xePEO.Add(new XElement(ut2 + "Отчество", emp.MiddleName.Trim()));
                                }
                                // СЗВ-ТД order: ФИО, then the birth date when known, then СНИЛС.
                                if (!isEFS) xeEMP.Add(xePEO);
                                if (!isEFS)
                                {
                                    if (emp.DateBirth != null) xeEMP.Add(new XElement(aName + "ДатаРождения", ((DateTime)emp.DateBirth).ToString("yyyy-MM-dd")));
                                }

                                // СНИЛС from ParseSNILS, written for every employee in ut2.
                                string insurNum = Utils.ParseSNILS(emp.InsuranceNumber, emp.ControlNumber);
                                xeEMP.Add(new XElement(ut2 + "СНИЛС", insurNum));

                                // ЕФС-1 adds ИНН if present, then ФИО, the birth date in ut2, and
                                // the status and citizenship codes. Reading the codes relies on
                                // the pre-checks.
                                if (isEFS)
                                {
                                    if (!string.IsNullOrEmpty(emp.INN))
                                    {
                                        xeEMP.Add(new XElement(aName + "ИНН", emp.INN));
                                    }
                                    xeEMP.Add(xePEO);
                                    if (emp.DateBirth != null) xeEMP.Add(new XElement(ut2 + "ДатаРождения", ((DateTime)emp.DateBirth).ToString("yyyy-MM-dd")));
                                    xeEMP.Add(new XElement(aName + "СтатусЗЛ", emp.DictionaryStatusZL.Code));
                                    xeEMP.Add(new XElement(aName + "Гражданство", emp.Countries.Code));
                                }

                                var xeZayavs = new XElement(aName + "Заявления");

                                // Continuation application: present when dated or when its state
                                // is non-zero; a dated one with a null or 0 state gets status 1.
                                if (EMP.ZayavOProdoljDate != null || (EMP.ZayavOProdoljState != null && EMP.ZayavOProdoljState != 0))
                                {
                                    var xeZayavOProdolj = new XElement(aName + "ЗаявлениеОПродолжении");

                                    if (EMP.ZayavOProdoljDate != null)//Дата   	
                                    {
                                        xeZayavOProdolj.Add(new XElement(aName + "Дата", ((DateTime)EMP.ZayavOProdoljDate).ToString("yyyy-MM-dd")));
                                        xeZayavOProdolj.Add(new XElement(aName + "СтатусЗаявленияОПродолжении", (EMP.ZayavOProdoljState == null || EMP.ZayavOProdoljState == 0) ? 1 : EMP.ZayavOProdoljState));
                                    }
                                    xeZayavs.Add(xeZayavOProdolj);
                                }

                                // Provision application, same rule: a date with state 3 writes
                                // status 3, and a date with state 0 writes 1.
                                if (EMP.ZayavOPredostDate != null || (EMP.ZayavOPredostState != null && EMP.ZayavOPredostState != 0))
                                {
                                    var xeZayavOPredost = new XElement(aName + "ЗаявлениеОПредоставлении");

                                    if (EMP.ZayavOPredostDate != null)//Дата   	
                                    {
                                        xeZayavOPredost.Add(new XElement(aName + "Дата", ((DateTime)EMP.ZayavOPredostDate).ToString("yyyy-MM-dd")));
                                        xeZayavOPredost.Add(new XElement(aName + "СтатусЗаявленияОПредоставлении", (EMP.ZayavOPredostState == null || EMP.ZayavOPredostState == 0) ? 1 : EMP.ZayavOPredostState));
                                    }
                                    xeZayavs.Add(xeZayavOPredost);
                                }

                                var xeEmpSZVTD = new XElement(aName + "СЗВ-ТД");
                                // Applications go inside the ЕФС-1 employee wrapper, or directly
                                // onto ЗЛ for СЗВ-ТД.
                                if (xeZayavs.Elements().Count() > 0)
                                {
                                    if (isEFS) xeEmpSZVTD.Add(xeZayavs);
                                    else xeEMP.Add(xeZayavs);
                                }


                                // Events are sorted by date; the container name follows the
                                // variant.
                                if (EMP.FormsSZV_TD_2020_Staff_Events.Count() > 0)
                                {
                                    var xeTrudaDeat = isEFS ? new XElement(aName + "ТД") : new XElement(aName + "ТрудоваяДеятельность");
                                    foreach (FormsSZV_TD_2020_Staff_Events EVENT in EMP.FormsSZV_TD_2020_Staff_Events.OrderBy(x => x.DateOfEvent).ToList())
                                    {
                                        // Cancelled events produce only the short
                                        // МероприятиеОтменяемое record and skip the remaining
                                        // fields.
                                        if (EVENT.Annuled != null && (bool)EVENT.Annuled)
                                        {
                                            var xeEventAnnuled = new XElement(isEFS ? efs + "МероприятиеОтменяемое" : aName + "МероприятиеОтменяемое",
                                            new XElement(isEFS ? efs + "UUID" : aName + "UUID", EVENT.UUID),
                                                                new XElement(isEFS ? efs + "ДатаМероприятия" : aName + "ДатаМероприятия", ((DateTime)EVENT.DateOfEvent).ToString("yyyy-MM-dd")),
                                                                new XElement(isEFS ? efs + "ДатаОтмены" : aName + "ДатаОтмены", EVENT.AnnuleDate != null ? ((DateTime)EVENT.AnnuleDate).ToString("yyyy-MM-dd") : ""),
                                                                new XElement(isEFS ? efs + "Вид" : aName + "Вид", EVENT.FormsSZV_TD_2020_TypesOfEvents.Code)
                                                                );
                                            if (isNew && !string.IsNullOrEmpty(EVENT.NorthRegion)) xeEventAnnuled.Add(new XElement(isEFS ? efs + "РаботаКС" : aName + "РаботаКС", EVENT.NorthRegion.Trim()));
                                            xeEventAnnuled.Add(new XElement(isEFS ? efs + "ЯвляетсяСовместителем" : aName + "ЯвляетсяСовместителем", EVENT.Sovmestitel));
                                            xeTrudaDeat.Add(xeEventAnnuled);
                                            continue;
                                        }

                                        // Header of an active event: UUID, date and kind, with efs
                                        // children for ЕФС-1.
                                        XElement xeEvent = !isEFS ? new XElement(aName + "Мероприятие",
                                                                new XElement(aName + "UUID", EVENT.UUID),
                                                                new XElement(aName + "Дата", ((DateTime)EVENT.DateOfEvent).ToString("yyyy-MM-dd")),
                                                                new XElement(aName + "Вид", EVENT.FormsSZV_TD_2020_TypesOfEvents.Code)
                                                                ) :
                                                                new XElement(aName + "Мероприятие",
                                                                new XElement(efs + "UUID", EVENT.UUID),
                                                                new XElement(efs + "Дата", ((DateTime)EVENT.DateOfEvent).ToString("yyyy-MM-dd")),
                                                                new XElement(efs + "Вид", EVENT.FormsSZV_TD_2020_TypesOfEvents.Code));


                                        // Optional fields are appended in output order; РаботаКС
                                        // and the ОКЗ code only for new-form dates.
                                        if (isNew && !string.IsNullOrEmpty(EVENT.NorthRegion)) xeEvent.Add(new XElement(isEFS ? efs + "РаботаКС" : aName + "РаботаКС", EVENT.NorthRegion.Trim()));
                                        if (!string.IsNullOrEmpty(EVENT.Svedenia)) xeEvent.Add(new XElement(isEFS ? efs + "Сведения" : aName + "Сведения", EVENT.Svedenia.Trim()));
                                        if (!string.IsNullOrEmpty(EVENT.Dolgn)) xeEvent.Add(new XElement(isEFS ? efs + "Должность" : aName + "Должность", EVENT.Dolgn.Trim()));
                                        xeEvent.Add(new XElement(isEFS ? efs + "ЯвляетсяСовместителем" : aName + "ЯвляетсяСовместителем", EVENT.Sovmestitel));
                                        if (!string.IsNullOrEmpty(EVENT.Department) && !isEFS) xeEvent.Add(new XElement(aName + "СтруктурноеПодразделение", EVENT.Department.Trim()));
                                        if (!string.IsNullOrEmpty(EVENT.VydPoruchRaboty)) xeEvent.Add(new XElement(isEFS ? efs + "ВидПР" : aName + "ВидПР", EVENT.VydPoruchRaboty.Trim()));
                                        // This line applies to ЕФС-1 only and puts
                                        // СтруктурноеПодразделение after ВидПР; the line before
                                        // ВидПР applies to СЗВ-ТД.
                                        if (!string.IsNullOrEmpty(EVENT.Department) & isEFS) xeEvent.Add(new XElement(isEFS ? efs + "СтруктурноеПодразделение" : aName + "СтруктурноеПодразделение", EVENT.Department.Trim()));

                                        if (!string.IsNullOrEmpty(EVENT.KodVypFunc)) xeEvent.Add(new XElement(isEFS ? efs + "КодВФ" : aName + "КодВФ", EVENT.KodVypFunc.Trim()));
                                        if (isNew && !string.IsNullOrEmpty(EVENT.KodVypFuncOKZ)) xeEvent.Add(new XElement(isEFS ? efs + "КодВФпоОКЗ" : aName + "КодВФпоОКЗ", EVENT.KodVypFuncOKZ.Trim()));

                                        // ЕФС-1 dismissal ground, written only with a linked
                                        // reason; the detailed fields take precedence over Statya
                                        // and Punkt.
                                        if (isEFS && EVENT.PrichinaID != null)
                                        {
                                            var xeOsnUvol = new XElement(efs + "ОснованиеУвольнения",
                                                                new XElement(efs + "КодПричиныУвольнения", EVENT.DictionaryReasonFired.Code));

                                            if (!string.IsNullOrEmpty(EVENT.OsnUvolName) || !string.IsNullOrEmpty(EVENT.OsnUvolStartya) ||
                                                !string.IsNullOrEmpty(EVENT.OsnUvolChyast) || !string.IsNullOrEmpty(EVENT.OsnUvolPunkt) || !string.IsNullOrEmpty(EVENT.OsnUvolPodPunkt))
                                            {
                                                // For "иное", a missing name, article, part or point
                                                // stops the export with a message before any file is
                                                // written.
                                                if (EVENT.DictionaryReasonFired.Code == "иное")
                                                {
                                                    if (string.IsNullOrEmpty(EVENT.OsnUvolName) || string.IsNullOrEmpty(EVENT.OsnUvolStartya) ||
                                                        string.IsNullOrEmpty(EVENT.OsnUvolChyast) || string.IsNullOrEmpty(EVENT.OsnUvolPunkt))
                                                    {
                                                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Для кода причины увольнения 'иное' обязательно должны быть указаны реквизиты нормативного правового акта, а также пункт, часть статьи, статья, являющиеся основанием для увольнения!", "Ok");
                                                        return;
                                                    }
                                                }


                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolName)) xeOsnUvol.Add(new XElement(efs + "НормативныйДокумент", EVENT.OsnUvolName.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolStartya)) xeOsnUvol.Add(new XElement(efs + "Статья", EVENT.OsnUvolStartya.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolChyast)) xeOsnUvol.Add(new XElement(efs + "Часть", EVENT.OsnUvolChyast.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolPunkt)) xeOsnUvol.Add(new XElement(efs + "Пункт", EVENT.OsnUvolPunkt.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolPodPunkt)) xeOsnUvol.Add(new XElement(efs + "Подпункт", EVENT.OsnUvolPodPunkt.Trim()));
                                                if (isNew && !string.IsNullOrEmpty(EVENT.OsnUvolParagraph)) xeOsnUvol.Add(new XElement(efs + "Абзац", EVENT.OsnUvolParagraph.Trim()));
                                            }
                                            else if (!string.IsNullOrEmpty(EVENT.Statya) || !string.IsNullOrEmpty(EVENT.Punkt))
                                            {
                                                if (!string.IsNullOrEmpty(EVENT.Statya)) xeOsnUvol.Add(new XElement(efs + "Статья", EVENT.Statya.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.Punkt)) xeOsnUvol.Add(new XElement(efs + "Пункт", EVENT.Punkt.Trim()));
                                            }


                                            xeEvent.Add(xeOsnUvol);
                                        }
                                        else if (!isEFS)
                                        {
                                            // СЗВ-ТД prefers Statya and Punkt directly on the
                                            // event and falls back to the detailed ground block.
                                            if (!string.IsNullOrEmpty(EVENT.Statya) || !string.IsNullOrEmpty(EVENT.Punkt))
                                            {
                                                if (!string.IsNullOrEmpty(EVENT.Statya)) xeEvent.Add(new XElement(aName + "Статья", EVENT.Statya.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.Punkt)) xeEvent.Add(new XElement(aName + "Пункт", EVENT.Punkt.Trim()));
                                            }
                                            else if (!string.IsNullOrEmpty(EVENT.OsnUvolName) || !string.IsNullOrEmpty(EVENT.OsnUvolStartya) ||
                                                    !string.IsNullOrEmpty(EVENT.OsnUvolChyast) || !string.IsNullOrEmpty(EVENT.OsnUvolPunkt) || !string.IsNullOrEmpty(EVENT.OsnUvolPodPunkt))
                                            {
                                                var xeOsnUvol = new XElement(aName + "ОснованиеУвольнения");
                                                // Ground type for new-form dates: only the exact
                                                // full code name maps to "ТК РФ".
                                                if (isNew) xeOsnUvol.Add(new XElement(aName + "ТипОснованияУвольнения", EVENT.OsnUvolName == "Трудовой кодекс Российской Федерации" ? "ТК РФ" : "ИНОЕ"));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolName)) xeOsnUvol.Add(new XElement(aName + "НормативныйДокумент", EVENT.OsnUvolName.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolStartya)) xeOsnUvol.Add(new XElement(aName + "Статья", EVENT.OsnUvolStartya.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolChyast)) xeOsnUvol.Add(new XElement(aName + "Часть", EVENT.OsnUvolChyast.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolPunkt)) xeOsnUvol.Add(new XElement(aName + "Пункт", EVENT.OsnUvolPunkt.Trim()));
                                                if (!string.IsNullOrEmpty(EVENT.OsnUvolPodPunkt)) xeOsnUvol.Add(new XElement(aName + "Подпункт", EVENT.OsnUvolPodPunkt.Trim()));
                                                if (isNew && !string.IsNullOrEmpty(EVENT.OsnUvolParagraph)) xeOsnUvol.Add(new XElement(aName + "Абзац", EVENT.OsnUvolParagraph.Trim()));

                                                xeEvent.Add(xeOsnUvol);
                                            }

                                        }


                                        // Reason text and period dates follow, each only when
                                        // present.
                                        if (!string.IsNullOrEmpty(EVENT.Prichina)) xeEvent.Add(new XElement(isEFS ? efs + "Причина" : aName + "Причина", EVENT.Prichina.Trim()));
                                        if (EVENT.DateFrom != null) xeEvent.Add(new XElement(isEFS ? efs + "ДатаС" : aName + "ДатаС", ((DateTime)EVENT.DateFrom).ToString("yyyy-MM-dd")));
                                        if (EVENT.DateTo != null) xeEvent.Add(new XElement(isEFS ? efs + "ДатаПо" : aName + "ДатаПо", ((DateTime)EVENT.DateTo).ToString("yyyy-MM-dd")));

                                        // Ground documents 1 and 2: Серия is dropped when empty,
                                        // while the date and number fall back to empty text.
                                        if (!string.IsNullOrEmpty(EVENT.OsnName1))
                                        {
                                            if (isEFS) xeEvent.Add(new XElement(efs + "Основание",
                                                            new XElement(efs + "Наименование", EVENT.OsnName1.Trim()),
                                                            new XElement(efs + "Дата", EVENT.OsnDate1 != null ? ((DateTime)EVENT.OsnDate1).ToString("yyyy-MM-dd") : ""),
                                                            !string.IsNullOrEmpty(EVENT.OsnSer1) ? new XElement(efs + "Серия", EVENT.OsnSer1.Trim()) : null,
                                                            new XElement(efs + "Номер", !string.IsNullOrEmpty(EVENT.OsnNum1) ? EVENT.OsnNum1.Trim() : "")));
                                            else xeEvent.Add(new XElement(aName + "Основание",
                                                            new XElement(aName + "Наименование", EVENT.OsnName1.Trim()),
                                                            new XElement(aName + "Дата", EVENT.OsnDate1 != null ? ((DateTime)EVENT.OsnDate1).ToString("yyyy-MM-dd") : ""),
                                                            new XElement(aName + "Номер", !string.IsNullOrEmpty(EVENT.OsnNum1) ? EVENT.OsnNum1.Trim() : ""),
                                                            !string.IsNullOrEmpty(EVENT.OsnSer1) ? new XElement(aName + "Серия", EVENT.OsnSer1.Trim()) : null));
                                        }

                                        // The second ground document uses the fields ending in 2
                                        // and the same variant-specific child order.
                                        if (!string.IsNullOrEmpty(EVENT.OsnName2))
                                        {
                                            if (isEFS) xeEvent.Add(new XElement(efs + "Основание",
                                                            new XElement(efs + "Наименование", EVENT.OsnName2.Trim()),
                                                            new XElement(efs + "Дата", EVENT.OsnDate2 != null ? ((DateTime)EVENT.OsnDate2).ToString("yyyy-MM-dd") : ""),
                                                            !string.IsNullOrEmpty(EVENT.OsnSer2) ? new XElement(efs + "Серия", EVENT.OsnSer2.Trim()) : null,
                                                            new XElement(efs + "Номер", !string.IsNullOrEmpty(EVENT.OsnNum2) ? EVENT.OsnNum2.Trim() : "")));
                                            else xeEvent.Add(new XElement(aName + "Основание",
                                                            new XElement(aName + "Наименование", EVENT.OsnName2.Trim()),
                                                            new XElement(aName + "Дата", EVENT.OsnDate2 != null ? ((DateTime)EVENT.OsnDate2).ToString("yyyy-MM-dd") : ""),
                                                            new XElement(aName + "Номер", !string.IsNullOrEmpty(EVENT.OsnNum2) ? EVENT.OsnNum2.Trim() : ""),
                                                            !string.IsNullOrEmpty(EVENT.OsnSer2) ? new XElement(aName + "Серия", EVENT.OsnSer2.Trim()) : null));
                                        }
                                        xeTrudaDeat.Add(xeEvent);
                                    }
                                    // Events go inside the employee wrapper for ЕФС-1 and directly
                                    // under ЗЛ for СЗВ-ТД.
                                    if (isEFS)
                                    {
                                        xeEmpSZVTD.Add(xeTrudaDeat);
                                        xeEMP.Add(xeEmpSZVTD);
                                    }
                                    else xeEMP.Add(xeTrudaDeat);
                                }

                                // ЗЛ is added to both trees; the second Add stores a copy.
                                xeSZV.Add(xeEMP);
                                xeListEMP.Add(xeEMP);
                            }
                            xeReport.Add(xeListEMP);

                            // The filling date comes before Руководитель in СЗВ-ТД and after it in
                            // ЕФС-1 below.
                            xeSZV.Add(new XElement(aName + "ДатаЗаполнения", ((DateTime)formSZV_TD.DateFilling).ToString("yyyy-MM-dd")));

                            // Manager block only when some name part or the position has non-blank
                            // text.
                            XElement xeBoss = new XElement(aName + "Руководитель");
                            bool isBoss = false;
                            if ((!string.IsNullOrEmpty(formSZV_TD.ConfirmLastName) && formSZV_TD.ConfirmLastName.Trim() != "") ||
                                (!string.IsNullOrEmpty(formSZV_TD.ConfirmFirstName) && formSZV_TD.ConfirmFirstName.Trim() != "") ||
                                (!string.IsNullOrEmpty(formSZV_TD.ConfirmMiddleName) && formSZV_TD.ConfirmMiddleName.Trim() != ""))
                            {
                                XElement xeBossName = new XElement(ut2 + "ФИО");
                                if (!string.IsNullOrEmpty(formSZV_TD.ConfirmLastName) && formSZV_TD.ConfirmLastName.Trim() != "")
                                {
                                    xeBossName.Add(new XElement(ut2 + "Фамилия", formSZV_TD.ConfirmLastName.Trim()));
                                    isBoss = true;
                                }
                                if (!string.IsNullOrEmpty(formSZV_TD.ConfirmFirstName) && formSZV_TD.ConfirmFirstName.Trim() != "")
                                {
                                    xeBossName.Add(new XElement(ut2 + "Имя", formSZV_TD.ConfirmFirstName.Trim()));
                                    isBoss = true;
                                }
                                if (!string.IsNullOrEmpty(formSZV_TD.ConfirmMiddleName) && formSZV_TD.ConfirmMiddleName.Trim() != "")
                                {
                                    xeBossName.Add(new XElement(ut2 + "Отчество", formSZV_TD.ConfirmMiddleName.Trim()));
                                    isBoss = true;
                                }
                                xeBoss.Add(xeBossName);
                            }
                            // The position alone is enough to make the block appear.
                            if (!string.IsNullOrEmpty(formSZV_TD.ConfirmDolgn) && formSZV_TD.ConfirmDolgn.Trim() != "")
                            {
                                xeBoss.Add(new XElement(ut2 + "Должность", formSZV_TD.ConfirmDolgn.Trim()));
                                isBoss = true;
                            }
                            // Shared by both trees; the second Add makes a copy.
                            if (isBoss)
                            {
                                xeSZV.Add(xeBoss);
                                xeReport.Add(xeBoss);
                            }

                            xeReport.Add(new XElement(aName + "ДатаЗаполнения", ((DateTime)formSZV_TD.DateFilling).ToString("yyyy-MM-dd")));
                            // Service block in af5: the file's GUID and the current time with its
                            // offset.
                            XElement xeService = new XElement(aName + "СлужебнаяИнформация", new XElement(af5 + "GUID", uuidFile), new XElement(af5 + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")));

                            // ЕФС-1 adds the program version; then the chosen tree is appended to
                            // ЭДПФР.
                            if (isEFS)
                            {
                                var versionsPU = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                                xeService.Add(new XElement(af5 + "ПрограммаПодготовки", "Документы ПУ v" + versionsPU));
                                newDoc.Element(aName + "ЭДПФР").Add(xeReport);
                            }
                            else newDoc.Element(aName + "ЭДПФР").Add(xeSZV);

                            // The service block is appended last, so it always closes the root.
                            newDoc.Element(aName + "ЭДПФР").Add(xeService);

                            //- - - - - - - -Начало работы с файлами - - - - - - - - - -


                            string newPath = Path.Combine(pathBrowser.ToString(), szvtdFileName);
                            // Removes any file already at the path before writing.
                            if (File.Exists(newPath)) File.Delete(newPath);
                            // UTF-8 without a byte order mark, indented; the file is closed when
                            // the using block ends.
                            using (XmlTextWriter writer = new XmlTextWriter(newPath, new UTF8Encoding(false)))
                            {
                                writer.Formatting = System.Xml.Formatting.Indented;
                                newDoc.Save(writer);
                            }

                            //- - - - - - - -Конец создания XML - - - - - - - - - -
                            pathBrowserXML = newPath;
                            // Saves settings, confirms to the user and shows the view control.
                            // Exceptions here are caught so they do not reach the outer message,
                            // while the file stays on disk.
                            try
                            {
                                Save_Settings();
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "XML-файл успешно сохранен по указанному пути! ", "Ok");
                                ShowXMLVisible = true;
                            }
                            catch (Exception e) { }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception from loading, building or writing ends here. The user sees
                        // its message, and the finally block disposes _conn.
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "При формировании и сохранении файла произошла ошибка.\r\nКод ошибки: " + e.Message, "Ok");
                        return;
                    }

                    finally
                    {
                        // Runs on every exit from the try, including the validation returns inside
                        // it.
                        _conn.Dispose();
                    }
                }
                else _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не удалось загрузить данные Формы СЗВ-ТД из базы данных!", "Ok");
            }
            else _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо указать каталог, куда будет сохранен файл!", "Ok");
        }
        /// <summary>
        /// Closes the bound window.
        /// </summary>
        public void FinishedXML()
        {
            _mainWindow.Close();
        }



        /// <summary>
        /// Notifies only when the value actually changes; read by Save_Settings and by the restore
        /// loop in the constructor.
        /// </summary>
        public bool isSavePath { get => _isSavePath; set => this.RaiseAndSetIfChanged(ref _isSavePath, value); }

        /// <summary>
        /// PathText, pathBrowser and ShowXMLVisible call OnPropertyChanged on every assignment,
        /// with no equality check here, unlike the RaiseAndSetIfChanged properties.
        /// </summary>
        public string PathText
        {
            get { return _PathText; }
            set
            {
                _PathText = value;
                OnPropertyChanged("PathText");
            }
        }

        /// <summary>
        /// Can be set by the picker, by the restore in the constructor, or by a binding; a null
        /// value blocks the export.
        /// </summary>
        public string pathBrowser
        {
            get { return _pathBrowser; }
            set
            {
                _pathBrowser = value;
                OnPropertyChanged("pathBrowser");
            }
        }

        /// <summary>
        /// Set to true only after a file has been written and the settings saved.
        /// </summary>
        public bool ShowXMLVisible
        {
            get { return _ShowXMLVisible; }
            set
            {
                _ShowXMLVisible = value;
                OnPropertyChanged("ShowXMLVisible");
            }
        }
    }
}
