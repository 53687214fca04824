/*
 * Exports АДВ-1 person registration forms to XML, producing one file per saved form record for the
 * chosen employees. The constructor wires three ReactiveUI commands, then Load fills the
 * staff-scope drop-down, picks its starting index from the constructor arguments, restores saved
 * window settings and reads the current insurer. startBtn_Click checks the six-character code and
 * the staff scope, loads the matching FormsADW_1 rows with their Staff, and writes each one
 * through one of two XML layouts chosen by Options.ecpcheck. The last written path feeds
 * ShowXML_Click. When the window closes, Save_Settings stores the checkbox, folder and code keyed
 * by the window name, which Load reads back next time.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace PU.ViewModels
{
    public class CreateXmlPack_ADW1ViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Employee ID passed in by the caller. Zero means no current record, and then the "current
        /// record" scope is rejected at export time.
        /// </summary>
        public long currentStaffId;

        /// <summary>
        /// Insurer row for Options.InsID, read once in Load. It supplies the default code and the
        /// Составитель block of every exported file.
        /// </summary>
        private Insurer ins;

        private IDialogService _dialogService;

        private Window _mainWindow;

        /// <summary>
        /// Replaced on each export click with the forms found for the chosen staff IDs, together
        /// with their Staff navigation.
        /// </summary>
        private List<FormsADW_1> adw1List = new List<FormsADW_1>();

        /// <summary>
        /// One database context lives as long as the view model and serves Load, the form query and
        /// the per-record Countries and DocumentTypes lookups.
        /// </summary>
        pu6Entities db = new();
        Logging log = new Logging();

        /// <summary>
        /// Zero-based index into switchStaffListDDL_Items: 0 all records, 1 current record, 2
        /// selected records. startBtn_Click branches on this index, not on DropList.ID.
        /// </summary>
        private int _switchStaffListDDL_Ind;

        private bool _ShowXMLVisible;

        /// <summary>
        /// Folder the XML files go into. It starts from the insurer's export folder and is replaced
        /// by the saved value only when remainChkbox was saved as true.
        /// </summary>
        private string _pathBrowser;

        /// <summary>
        /// Six-character code used in every output file name. The export refuses to run unless its
        /// trimmed length is exactly 6.
        /// </summary>
        private string _codeTOPFRTextBox;

        private bool _remainChkbox;

        private DropList _switchStaffListDDL_Sel;

        #region Buttons
        public ReactiveCommand<Unit, Unit> startBtn { get; }
        public ReactiveCommand<Unit, Unit> pathBtn { get; }
        public ReactiveCommand<Unit, Unit> ShowXML { get; }
        #endregion
        public Action CloseAction { get; set; }

        /// <summary>
        /// Selected employee IDs from the caller. It is used as the staff list when the scope index
        /// is 2.
        /// </summary>
        public List<long> staffList_temp { get; set; }
        /// <summary>
        /// Full path of the most recently written file. It stays null until an export succeeds and
        /// is what ShowXML_Click opens.
        /// </summary>
        public string pathBrowserXML { get; set; }

        /// <summary>
        /// StaffId and staffList are optional. Their presence decides the starting scope in Load: a
        /// non-empty list wins over a non-zero StaffId, and with neither the scope stays at "all
        /// records".
        /// </summary>
        public CreateXmlPack_ADW1ViewModel(Window mainWindow, long StaffId = 0, List<long> staffList = null)
        {
            try
            {
                // The window has to be stored before Load runs, because Load reads
                // _mainWindow.Name to find saved settings.
                _mainWindow = mainWindow;

                _dialogService = new DialogService();

                #region Button Click
                startBtn = ReactiveCommand.Create(startBtn_Click);
                pathBtn = ReactiveCommand.Create(pathBtn_Click);
                ShowXML = ReactiveCommand.Create(ShowXML_Click);
                #endregion

                currentStaffId = StaffId;
                staffList_temp = staffList;

                // If Load throws, for example because the insurer's registration number has fewer
                // than six characters once dashes are removed, the catch below logs it. The rest
                // of construction is then skipped, including the Closed subscription.
                Load();

                #region Close window subscriptions
                if (_mainWindow != null)
                {
                    // Saving on Closed means settings changed during the session persist without
                    // an explicit save button.
                    _mainWindow.Closed += (s, e) =>
                    {
                        Save_Settings();
                    };
                }
                #endregion
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Drop-down item. ToString returns Drop, so a control that renders items by ToString shows
        /// the caption text.
        /// </summary>
        public class DropList
        {
            public long ID { get; set; }
            public string Drop { get; set; }
            public override string ToString() => Drop;
        }

        /// <summary>
        /// The three items must be added before the index and selection are set, since
        /// switchStaffListDDL_Sel is read from the list by that index.
        /// </summary>
        private void Load()
        {
            switchStaffListDDL_Items.Add(new DropList { ID = 1, Drop = "По всем записям" });
            switchStaffListDDL_Items.Add(new DropList { ID = 2, Drop = "По текущей записи" });
            switchStaffListDDL_Items.Add(new DropList { ID = 3, Drop = "По выделенным записям" });

            // Scope priority: selected records (index 2) if the caller passed a non-empty list,
            // else the current record (index 1) if StaffId is non-zero, otherwise the field
            // default 0 (all records).
            if (staffList_temp != null && staffList_temp.Any())
            {
                switchStaffListDDL_Ind = 2;
            }
            else if (currentStaffId != 0)
            {
                switchStaffListDDL_Ind = 1;
            }
            switchStaffListDDL_Sel = switchStaffListDDL_Items[switchStaffListDDL_Ind];
            pathBrowser = Options.CurrentInsurerFolders.exportPath;

            // Saved settings are matched by window name. Each saved control/value pair is applied
            // in stored order.
            if (Options.formParams.Any(x => x.name == _mainWindow.Name))
            {
                var formPrms = Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Name);
                try
                {
                    foreach (var selectedCntrl in formPrms.windowData)
                    {
                        switch (selectedCntrl.control)
                        {
                            case "remainChkbox":
                                // Only the exact string "true" turns the checkbox on. Any other
                                // stored value turns it off.
                                remainChkbox = selectedCntrl.value == "true" ? true : false;
                                break;
                            case "pathBrowser":
                                // pathBrowser is applied only if remainChkbox has already been set
                                // true by an earlier entry. Save_Settings writes remainChkbox
                                // before pathBrowser, so that order holds for files it produced.
                                if (remainChkbox)
                                {
                                    pathBrowser = selectedCntrl.value;
                                }
                                break;
                        }
                    }
                }
                catch { }
            }
            // First throws if no insurer has ID Options.InsID. Inside the constructor that lands
            // in its catch.
            ins = db.Insurer.First(x => x.ID == Options.InsID);
            // Dashes are removed and the first six characters kept. For example "087-123-456789"
            // becomes "087123456789" and then "087123". Any saved code value is not used here,
            // because this line always overwrites it.
            codeTOPFRTextBox = ins.RegNum.Replace("-", "").Substring(0, 6);
        }

        /// <summary>
        /// Runs the whole export on the UI thread. The method contains no await, so it finishes
        /// synchronously before returning.
        /// </summary>
        private async void startBtn_Click()
        {
            // Makes sure the success message box appears at most once per click, even when many
            // files are written.
            var msgbox = false;

            // Only the length is checked, after trimming, so any six characters pass.
            if (codeTOPFRTextBox.Trim().Length != 6)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Код ТО СФР должен состоять из 6 цифр!", "Ok");
                return;
            }

            // Rejects the "selected records" scope with a null or empty list, and the "current
            // record" scope when no current ID was given. The "all records" scope always passes
            // here.
            if (switchStaffListDDL_Ind == 2 && (staffList_temp == null || staffList_temp != null && !staffList_temp.Any()) || switchStaffListDDL_Ind == 1 && currentStaffId == 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Пустой список сотрудников для формирования! Необходимо выбрать сотрудников!", "Ok");
                return;
            }

            List<long> staffList = new List<long>();

            switch (switchStaffListDDL_Ind)
            {
                case 0:
                    // Index 0 takes the ID of every Staff row belonging to the current insurer.
                    staffList = db.Staff.Where(x => x.InsurerID == Options.InsID).Select(x => x.ID).ToList();
                    break;
                case 1:
                    staffList.Add(currentStaffId);
                    break;
                case 2:
                    // The caller's list is used as it is, not copied.
                    staffList = staffList_temp;
                    break;
            }

            // Only forms linked to a staff member are considered. If none of the chosen staff has
            // a form, the user is told and nothing is written.
            if (db.FormsADW_1.Any(x => x.StaffID != null && staffList.Contains((long)x.StaffID)))
            {
                adw1List = db.FormsADW_1.Where(x => x.StaffID != null && staffList.Contains((long)x.StaffID))
                    .Include(x => x.Staff).ToList();
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Пустой список сотрудников для формирования! Нет заполненных анкет АДВ-1.", "Ok");
                return;
            }

            // A blank folder stops the export before any file is built. The message at the end of
            // the method reports it.
            if (!string.IsNullOrWhiteSpace(pathBrowser))
            {
                foreach (FormsADW_1 adw in adw1List)
                {
                    // Each record has its own try, so a failure on one form shows an error box and
                    // the loop moves on to the next form.
                    try
                    {
                        // Options.ecpcheck selects the layout. This branch uses the ЭДСФР root,
                        // file names prefixed СФР, extra sig and ns1 namespace declarations, an
                        // optional КодЗАГС, and it omits empty citizenship and address blocks.
                        if (Options.ecpcheck)
                        {
                            #region -ecpcheck-
                            // The same GUID goes into the file name and into the АФ GUID element,
                            // which ties the file to its content.
                            Guid guid = Guid.NewGuid();
                            // File name layout: prefix, trimmed code, today's date as yyyyMMdd,
                            // GUID and the .XML extension.
                            var nameDoc = $"СФР_{codeTOPFRTextBox.Trim()}_АДВ-1_{DateTime.Now.ToString("yyyyMMdd")}_{guid}.XML";

                            XNamespace xmlns = "http://пф.рф/АДВ-1/2023-01-10";
                            XNamespace xmlns_xs = "http://пф.рф/УТ/2023-01-10";
                            XNamespace xmlns_af = "http://пф.рф/АФ/2023-01-10";
                            XNamespace xmlns_xsi = "http://www.w3.org/2001/XMLSchema-instance";
                            XNamespace sig = "http://iis.ecp.ru/SignInfo/2023-01-10";
                            XNamespace ns1 = "http://www.w3.org/2000/09/xmldsig#";

                            // The xmlns attributes declare the prefixes in the output, so child
                            // elements in those namespaces are written as УТ6:, АФ6: and so on
                            // instead of repeating full URIs.
                            XDocument xdoc = new XDocument(
                                                        new XDeclaration("1.0", "UTF-8", null),
                                                        new XElement(xmlns + "ЭДСФР",
                                                        new XAttribute(XNamespace.Xmlns + "УТ6", xmlns_xs.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "АФ6", xmlns_af.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "sig", sig.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "ns1", ns1.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "xsi", xmlns_xsi.NamespaceName)
                                                        ));

                            var packXml = new XElement(xmlns + "АДВ-1");

                            //Акт записи
                            if (!string.IsNullOrWhiteSpace(adw.Akt_Num))
                            {
                                // Written only when an act number exists. A null act date gives an
                                // empty Дата element, and КодЗАГС is left out when Akt_Code is
                                // blank because XElement ignores null content.
                                var Akt = new XElement(xmlns + "АктоваяЗапись",
                                             new XElement(xmlns + "РеквизитыДокумента",
                                             new XElement(xmlns_xs + "Дата", adw.Akt_Date == null ? "" : adw.Akt_Date.Value.ToString("yyyy-MM-dd")),
                                             new XElement(xmlns_xs + "Номер", adw.Akt_Num)),
                                               new XElement(xmlns_xs + "Наименование", adw.Akt_Org),
                                               string.IsNullOrWhiteSpace(adw.Akt_Code) ? null : new XElement(xmlns + "КодЗАГС", adw.Akt_Code));
                                packXml.Add(Akt);
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.INN))
                            {
                                packXml.Add(new XElement(xmlns + "ИНН", adw.Staff.INN));
                            }
                            // ФИО is always added, even if all three name parts are blank, in
                            // which case it is empty.
                            var fio = new XElement(xmlns_xs + "ФИО");
                            if (!string.IsNullOrWhiteSpace(adw.Staff.LastName))
                            {
                                fio.Add(new XElement(xmlns_xs + "Фамилия", adw.Staff.LastName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.FirstName))
                            {
                                fio.Add(new XElement(xmlns_xs + "Имя", adw.Staff.FirstName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.MiddleName))
                            {
                                fio.Add(new XElement(xmlns_xs + "Отчество", adw.Staff.MiddleName));
                            }
                            packXml.Add(fio);
                            // Sex mapping: null gives an empty value, 0 gives "М", and any other
                            // value gives "Ж".
                            packXml.Add(new XElement(xmlns_xs + "Пол", adw.Staff.Sex == null ? "" : adw.Staff.Sex == 0 ? "М" : "Ж"));
                            
                            //Дата рождения
                            if (adw.Type_DateBirth != null && adw.Type_DateBirth == 1)
                            {
                                var DateBirthY = new XElement(xmlns_xs + "ДатаРожденияОсобая");
                                if (adw.DateBirthDay_Os != null && adw.DateBirthDay_Os <= 31 && adw.DateBirthDay_Os > 0)
                                {
                                    DateBirthY.Add(new XElement(xmlns_xs + "День", adw.DateBirthDay_Os));
                                }
                                if (adw.DateBirthMonth_Os != null && adw.DateBirthMonth_Os <= 12 && adw.DateBirthMonth_Os > 0)
                                {
                                    DateBirthY.Add(new XElement(xmlns_xs + "Месяц", adw.DateBirthMonth_Os));
                                }
                                DateBirthY.Add(new XElement(xmlns_xs + "Год", adw.DateBirthYear_Os));
                                packXml.Add(DateBirthY);
                            }
                            else
                            {
                                packXml.Add(new XElement(xmlns_xs + "ДатаРождения", adw.Staff.DateBirth == null ? "" : adw.Staff.DateBirth.Value.ToString("yyyy-MM-dd")));
                            }
                            
                            //Место рождения
                            var plBirth = new XElement(xmlns_xs + "МестоРождения", new XElement(xmlns_xs + "Тип", adw.Type_PlaceBirth));
                            if (!string.IsNullOrWhiteSpace(adw.Punkt))
                            {
                                plBirth.Add(new XElement(xmlns_xs + "Город", adw.Punkt.Trim()));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Distr))
                            {
                                plBirth.Add(new XElement(xmlns_xs + "Район", adw.Distr.Trim()));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Region))
                            {
                                plBirth.Add(new XElement(xmlns_xs + "Регион", adw.Region.Trim()));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Country))
                            {
                                plBirth.Add(new XElement(xmlns_xs + "Страна", adw.Country.Trim()));
                            }
                            packXml.Add(plBirth);

                            //Гражданство
                            if (!string.IsNullOrWhiteSpace(adw.Citizenship))
                            {
                                var gra = new XElement(xmlns_xs + "Гражданство");
                                // The country is matched by exact name in the Countries table. No
                                // match gives Тип 3, code "643" gives Тип 1, and any other code
                                // gives Тип 2 plus a Государство block with the table's name and
                                // code.
                                Countries country = db.Countries.FirstOrDefault(x => x.Name == adw.Citizenship);
                                if (country == null)
                                {
                                    gra.Add(new XElement(xmlns_xs + "Тип", 3));
                                }
                                else
                                {
                                    if (country.Code == "643")
                                    {
                                        gra.Add(new XElement(xmlns_xs + "Тип", 1));
                                    }
                                    else
                                    {
                                        gra.Add(new XElement(xmlns_xs + "Тип", 2),
                                        new XElement(xmlns_xs + "Государство",
                                                  new XElement(xmlns_xs + "Наименование", country.Name),
                                                  new XElement(xmlns_xs + "КодСтраны", country.Code)));
                                    }
                                }
                                packXml.Add(gra);
                            }
                            //Адрес
                            if (!string.IsNullOrWhiteSpace(adw.Reg_Addr) || !string.IsNullOrWhiteSpace(adw.Fakt_Addr))
                            {
                                var addr = new XElement(xmlns + "Адрес");
                                //адрес регистрации
                                if (!string.IsNullOrWhiteSpace(adw.Reg_Addr))
                                {
                                    // The unstructured address is the postal index, a comma and
                                    // the trimmed address. A null index concatenates as empty, so
                                    // the value then starts with a comma.
                                    addr.Add(new XElement(xmlns_xs + "АдресРегистрации",
                                                new XElement(xmlns_xs + "Неструктурированный", adw.Reg_Index + "," + adw.Reg_Addr.Trim())));
                                }
                                //фактический адрес
                                if (!string.IsNullOrWhiteSpace(adw.Fakt_Addr))
                                {

                                    addr.Add(new XElement(xmlns_xs + "АдресФактический",
                                                  new XElement(xmlns_xs + "Неструктурированный", adw.Fakt_Index + "," + adw.Fakt_Addr.Trim())));
                                }
                                packXml.Add(addr);
                            }
                            //телефоны
                            if (!string.IsNullOrWhiteSpace(adw.Phone))
                            {
                                var phones = new XElement(xmlns_xs + "Телефоны");
                                // Phones are split on commas and each part is trimmed. For example
                                // "111, 222" yields Телефон "111" and Телефон "222". Empty parts,
                                // as from "111,,222", still produce an empty Телефон element.
                                string[] stringSeparators = adw.Phone.Split(',');
                                for (int i = 0; i < stringSeparators.Length; i++)
                                {
                                    var phone = stringSeparators[i];
                                    phones.Add(new XElement(xmlns_xs + "Телефон", phone.Trim()));
                                }
                                packXml.Add(phones);
                            }
                            //Документ
                            if (adw.Doc_Type_ID != null)
                            {
                                // The document type code comes from DocumentTypes by ID. An ID
                                // with no row gives an empty Тип.
                                var doc = new XElement(xmlns + "УдостоверяющийДокумент",
                                    new XElement(xmlns_xs + "Тип", db.DocumentTypes.Any(x => x.ID == adw.Doc_Type_ID) ? db.DocumentTypes.Single(x => x.ID == adw.Doc_Type_ID).Code : ""));

                                if (!string.IsNullOrWhiteSpace(adw.Doc_Name))
                                {
                                    doc.Add(new XElement(xmlns_xs + "Наименование", adw.Doc_Name.Trim()));
                                }
                                if (!string.IsNullOrWhiteSpace(adw.Ser_Lat))
                                {
                                    // The series is written only when the Latin part exists, and
                                    // the Russian part is appended after a dash. For example "IV"
                                    // and "АБ" give "IV-АБ". A Russian part with no Latin part is
                                    // not written.
                                    doc.Add(new XElement(xmlns_xs + "Серия", adw.Ser_Lat + (string.IsNullOrWhiteSpace(adw.Ser_Rus) ? "" : "-" + adw.Ser_Rus)));
                                }
                                // Number and issue date are always written. A null Doc_Date gives
                                // an empty ДатаВыдачи.
                                doc.Add(new XElement(xmlns_xs + "Номер", adw.Doc_Num),
                                       new XElement(xmlns_xs + "ДатаВыдачи", adw.Doc_Date == null ? "" : adw.Doc_Date.Value.ToString("yyyy-MM-dd")));
                                doc.Add(new XElement(xmlns_xs + "КемВыдан", adw.Doc_Kem_Vyd));
                                if (!string.IsNullOrWhiteSpace(adw.Doc_Kem_Vyd_Podr))
                                {
                                    doc.Add(new XElement(xmlns_xs + "КодПодразделения", adw.Doc_Kem_Vyd_Podr));
                                }

                                packXml.Add(doc);
                            }

                            // Falls back to today's date when the form has no filling date.
                            packXml.Add(new XElement(xmlns + "ДатаЗаполнения", adw.DateFilling == null ? DateTime.Now.ToString("yyyy-MM-dd") : adw.DateFilling.Value.ToString("yyyy-MM-dd")));

                            //СлужебнаяИнформация
                            var info = new XElement(xmlns + "СлужебнаяИнформация");
                            var composer = new XElement(xmlns + "Составитель",
                                           new XElement(xmlns_xs + "РегНомер", Utils.ParseRegNum(ins.RegNum)),
                                           new XElement(xmlns_xs + "ИНН", ins.INN));
                            if (!string.IsNullOrWhiteSpace(ins.KPP))
                            {
                                composer.Add(new XElement(xmlns_xs + "КПП", ins.KPP));
                            }
                            // TypePayer 0 uses the short organization name. Any other value joins
                            // the insurer's last, first and middle names with single spaces.
                            composer.Add(new XElement(xmlns_xs + "НаименованиеКраткое", ins.TypePayer == 0 ? ins.NameShort : ins.LastName + " " + ins.FirstName + " " + ins.MiddleName));
                            info.Add(composer);
                            info.Add(new XElement(xmlns_af + "GUID", guid),
                                     new XElement(xmlns_af + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")));

                            // The form block is added before the service information block, which
                            // fixes the element order under the root.
                            xdoc.Element(xmlns + "ЭДСФР").Add(packXml);
                            xdoc.Element(xmlns + "ЭДСФР").Add(info);

                            //сохрание в XML
                            string path = Path.Combine(pathBrowser, nameDoc);
                            // Any existing file at that path is removed before writing.
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                            // The false argument suppresses the byte-order mark, so the file
                            // starts directly with the XML declaration.
                            UTF8Encoding utf8 = new UTF8Encoding(false);
                            var writer = new XmlTextWriter(path, utf8);
                            writer.Formatting = Formatting.Indented;
                            // Disposing the writer flushes and closes the file, and the file stays
                            // locked until then.
                            using (var fs = writer)
                            {
                                xdoc.Save(fs); //сохранение
                            }

                            // Overwritten on every record, so after the loop it points to the last
                            // file written.
                            pathBrowserXML = path;

                            if (!msgbox)
                            {
                                msgbox = true;
                                // The message names the folder, not the individual files.
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", $"XML-файл успешно сохранен по пути {pathBrowser}!", "Ok");
                            }

                            // Reveals the viewer button once at least one file has been saved.
                            ShowXMLVisible = true;
                            #endregion
                        }
                        else
                        {
                            #region - не ecpcheck -
                            Guid guid = Guid.NewGuid();
                            var nameDoc = $"ПФР_{codeTOPFRTextBox.Trim()}_АДВ-1_{DateTime.Now.ToString("yyyyMMdd")}_{guid}.XML";

                            XNamespace xmlns = "http://пф.рф/АДВ-1/2022-03-23";
                            XNamespace xmlns_xs = "http://пф.рф/УТ/2022-07-14";
                            XNamespace xmlns_af = "http://пф.рф/АФ/2017-08-21";
                            XNamespace xmlns_xsi = "http://www.w3.org/2001/XMLSchema-instance";

                            XDocument xdoc = new XDocument(
                                                        new XDeclaration("1.0", "UTF-8", null),
                                                        new XElement(xmlns + "ЭДПФР",
                                                        new XAttribute(XNamespace.Xmlns + "УТ3", xmlns_xs.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "АФ4", xmlns_af.NamespaceName),
                                                        new XAttribute(XNamespace.Xmlns + "xsi", xmlns_xsi.NamespaceName)
                                                        ));

                            var packXml = new XElement(xmlns + "АДВ-1");
                            //Акт записи
                            if (!string.IsNullOrWhiteSpace(adw.Akt_Num))
                            {
                                // Same act record block as above, without the КодЗАГС element.
                                var Akt = new XElement(xmlns + "АктоваяЗапись",
                                             new XElement(xmlns + "РеквизитыДокумента",
                                             new XElement(xmlns_xs + "Дата", adw.Akt_Date == null ? "" : adw.Akt_Date.Value.ToString("yyyy-MM-dd")),
                                             new XElement(xmlns_xs + "Номер", adw.Akt_Num)),
                                               new XElement(xmlns_xs + "Наименование", adw.Akt_Org));
                                packXml.Add(Akt);
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.INN))
                            {
                                packXml.Add(new XElement(xmlns + "ИНН", adw.Staff.INN));
                            }
                            var fio = new XElement(xmlns_xs + "ФИО");
                            if (!string.IsNullOrWhiteSpace(adw.Staff.LastName))
                            {
                                fio.Add(new XElement(xmlns_xs + "Фамилия", adw.Staff.LastName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.FirstName))
                            {
                                fio.Add(new XElement(xmlns_xs + "Имя", adw.Staff.FirstName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.MiddleName))
                            {
                                fio.Add(new XElement(xmlns_xs + "Отчество", adw.Staff.MiddleName));
                            }
                            packXml.Add(fio);
                            packXml.Add(new XElement(xmlns_xs + "Пол", adw.Staff.Sex == null ? "" : adw.Staff.Sex == 0 ? "М" : "Ж"));
                            //Дата рождения
                            if (adw.Type_DateBirth != null && adw.Type_DateBirth == 1)
                            {
                                var DateBirthY = new XElement(xmlns_xs + "ДатаРожденияОсобая");
                                if (adw.DateBirthDay_Os != null && adw.DateBirthDay_Os <= 31 && adw.DateBirthDay_Os > 0)
                                {
                                    DateBirthY.Add(new XElement(xmlns_xs + "День", adw.DateBirthDay_Os));
                                }
                                if (adw.DateBirthMonth_Os != null && adw.DateBirthMonth_Os <= 12 && adw.DateBirthMonth_Os > 0)
                                {
                                    DateBirthY.Add(new XElement(xmlns_xs + "Месяц", adw.DateBirthMonth_Os));
                                }
                                DateBirthY.Add(new XElement(xmlns_xs + "Год", adw.DateBirthYear_Os));
                                packXml.Add(DateBirthY);
                            }
                            else
                            {
                                packXml.Add(new XElement(xmlns_xs + "ДатаРождения", adw.Staff.DateBirth == null ? "" : adw.Staff.DateBirth.Value.ToString("yyyy-MM-dd")));
                            }
                            //Место рождения
                            var plBirth = new XElement(xmlns_xs + "МестоРождения", new XElement(xmlns_xs + "Тип", adw.Type_PlaceBirth));
                            if (!string.IsNullOrWhiteSpace(adw.Punkt))
                            {
                                plBirth.Add(new XElement(xmlns_xs + "Город", adw.Punkt.Trim()));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Distr))
                            {
                                plBirth.Add(new XElement(xmlns_xs + "Район", adw.Distr.Trim()));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Region))
                            {
                                plBirth.Add(new XElement(xmlns_xs + "Регион", adw.Region.Trim()));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Country))
                            {
                                plBirth.Add(new XElement(xmlns_xs + "Страна", adw.Country.Trim()));
                            }
                            packXml.Add(plBirth);
                            //Гражданство
                            var gra = new XElement(xmlns_xs + "Гражданство");
                            Countries country = db.Countries.FirstOrDefault(x => x.Name == adw.Citizenship);
                            if (country == null)
                            {
                                gra.Add(new XElement(xmlns_xs + "Тип", 3));
                            }
                            else
                            {
                                if (country.Code == "643")
                                {
                                    gra.Add(new XElement(xmlns_xs + "Тип", 1));
                                }
                                else
                                {
                                    gra.Add(new XElement(xmlns_xs + "Тип", 2),
                                    new XElement(xmlns_xs + "Государство",
                                              new XElement(xmlns_xs + "Наименование", country.Name),
                                              new XElement(xmlns_xs + "КодСтраны", country.Code)));
                                }
                            }
                            packXml.Add(gra);
                            //Адрес
                            var addr = new XElement(xmlns + "Адрес");
                            //адрес регистрации
                            if (!string.IsNullOrWhiteSpace(adw.Reg_Addr))
                            {
                                addr.Add(new XElement(xmlns_xs + "АдресРегистрации",
                                            new XElement(xmlns_xs + "Неструктурированный", adw.Reg_Index + "," + adw.Reg_Addr.Trim())));
                            }
                            //фактический адрес
                            if (!string.IsNullOrWhiteSpace(adw.Fakt_Addr))
                            {

                                addr.Add(new XElement(xmlns_xs + "АдресФактический",
                                              new XElement(xmlns_xs + "Неструктурированный", adw.Fakt_Index + "," + adw.Fakt_Addr.Trim())));
                            }
                            packXml.Add(addr);
                            //телефоны
                            if (!string.IsNullOrWhiteSpace(adw.Phone))
                            {
                                var phones = new XElement(xmlns_xs + "Телефоны");
                                string[] stringSeparators = adw.Phone.Split(',');
                                for (int i = 0; i < stringSeparators.Length; i++)
                                {
                                    var phone = stringSeparators[i];
                                    // Parts are not trimmed here, so "111, 222" gives a second
                                    // Телефон of " 222" with a leading space.
                                    phones.Add(new XElement(xmlns_xs + "Телефон", phone));
                                }
                                packXml.Add(phones);
                            }
                            //Документ
                            if (adw.Doc_Type_ID != null)
                            {
                                var doc = new XElement(xmlns + "УдостоверяющийДокумент",
                                    new XElement(xmlns_xs + "Тип", db.DocumentTypes.Any(x => x.ID == adw.Doc_Type_ID) ? db.DocumentTypes.Single(x => x.ID == adw.Doc_Type_ID).Code : ""));

                                if (!string.IsNullOrWhiteSpace(adw.Doc_Name))
                                {
                                    doc.Add(new XElement(xmlns_xs + "Наименование", adw.Doc_Name.Trim()));
                                }
                                if (!string.IsNullOrWhiteSpace(adw.Ser_Lat))
                                {
                                    doc.Add(new XElement(xmlns_xs + "Серия", adw.Ser_Lat + (string.IsNullOrWhiteSpace(adw.Ser_Rus) ? "" : "-" + adw.Ser_Rus)));
                                }
                                doc.Add(new XElement(xmlns_xs + "Номер", adw.Doc_Num),
                                       new XElement(xmlns_xs + "ДатаВыдачи", adw.Doc_Date == null ? "" : adw.Doc_Date.Value.ToString("yyyy-MM-dd")));
                                doc.Add(new XElement(xmlns_xs + "КемВыдан", adw.Doc_Kem_Vyd));
                                if (!string.IsNullOrWhiteSpace(adw.Doc_Kem_Vyd_Podr))
                                {
                                    doc.Add(new XElement(xmlns_xs + "КодПодразделения", adw.Doc_Kem_Vyd_Podr));
                                }

                                packXml.Add(doc);
                            }

                            packXml.Add(new XElement(xmlns + "ДатаЗаполнения", adw.DateFilling == null ? DateTime.Now.ToString("yyyy-MM-dd") : adw.DateFilling.Value.ToString("yyyy-MM-dd")));

                            //СлужебнаяИнформация
                            var info = new XElement(xmlns + "СлужебнаяИнформация");
                            var composer = new XElement(xmlns + "Составитель",
                                           new XElement(xmlns_xs + "РегНомер", Utils.ParseRegNum(ins.RegNum)),
                                           new XElement(xmlns_xs + "ИНН", ins.INN));
                            if (!string.IsNullOrWhiteSpace(ins.KPP))
                            {
                                composer.Add(new XElement(xmlns_xs + "КПП", ins.KPP));
                            }
                            composer.Add(new XElement(xmlns_xs + "НаименованиеКраткое", ins.TypePayer == 0 ? ins.NameShort : ins.LastName + " " + ins.FirstName + " " + ins.MiddleName));
                            info.Add(composer);
                            info.Add(new XElement(xmlns_af + "GUID", guid),
                                     new XElement(xmlns_af + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")));

                            xdoc.Element(xmlns + "ЭДПФР").Add(packXml);
                            xdoc.Element(xmlns + "ЭДПФР").Add(info);

                            //сохрание в XML
                            string path = Path.Combine(pathBrowser, nameDoc);
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                            UTF8Encoding utf8 = new UTF8Encoding(false);
                            var writer = new XmlTextWriter(path, utf8);
                            writer.Formatting = Formatting.Indented;
                            using (var fs = writer)
                            {
                                xdoc.Save(fs); //сохранение
                            }

                            if (!msgbox)
                            {
                                msgbox = true;
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", $"XML-файл успешно сохранен по пути {pathBrowser}!", "Ok");
                            }
                            pathBrowserXML = path;
                            ShowXMLVisible = true;
                            #endregion
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reports the failure of this record only, with the exception message. The
                        // remaining records are still processed.
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", $"При формировании и сохранении файла произошла ошибка.\r\nКод ошибки: " + ex.Message, "Ok");
                    }
                }
            }
            else
            {
                // Shown when the folder is blank. In that case no record is processed.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Необходимо указать каталог, куда будет сохранен файл!", "Ok");
            }
        }

        /// <summary>
        /// Opens the viewer on the last saved file. Before any export pathBrowserXML is null, and
        /// the button stays hidden until ShowXMLVisible turns true.
        /// </summary>
        public void ShowXML_Click()
        {
            _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML);
        }

        /// <summary>
        /// Lets the user pick the output folder. A cancelled dialog returns null or an empty
        /// string, and the previous path is kept.
        /// </summary>
        private async void pathBtn_Click()
        {
            var dialog = new OpenFolderDialog
            {
                Title = "Выберите папку"
            };
            string result = await dialog.ShowAsync(_mainWindow);
            if (!string.IsNullOrEmpty(result))
            {
                pathBrowser = result;
            }
        }

        #region Выбор сотрудников
        /// <summary>
        /// Bound to the drop-down's selected index. Each setter in this class raises
        /// PropertyChanged with its own name so the view refreshes.
        /// </summary>
        public int switchStaffListDDL_Ind
        {
            get => _switchStaffListDDL_Ind;
            set
            {
                _switchStaffListDDL_Ind = value;
                OnPropertyChanged("switchStaffListDDL_Ind");
            }
        }
        #endregion


        #region Показать XML
        public bool ShowXMLVisible
        {
            get => _ShowXMLVisible;
            set
            {
                _ShowXMLVisible = value;
                OnPropertyChanged("ShowXMLVisible");
            }
        }
        #endregion

        #region Путь к файлу
        public string pathBrowser
        {
            get => _pathBrowser;
            set
            {
                _pathBrowser = value;
                OnPropertyChanged("pathBrowser");
            }
        }
        #endregion
        #region КодТОПФР
        public string codeTOPFRTextBox
        {
            get => _codeTOPFRTextBox;
            set
            {
                _codeTOPFRTextBox = value;
                OnPropertyChanged("codeTOPFRTextBox");
            }
        }
        #endregion

        #region Запомнить настройки
        /// <summary>
        /// When true on the previous close, the saved folder replaces the default export path in
        /// Load.
        /// </summary>
        public bool remainChkbox
        {
            get => _remainChkbox;
            set
            {
                _remainChkbox = value;
                OnPropertyChanged("remainChkbox");
            }
        }
        #endregion
        #region Предметы
        public DropList switchStaffListDDL_Sel
        {
            get => _switchStaffListDDL_Sel;
            set
            {
                _switchStaffListDDL_Sel = value;
                OnPropertyChanged("switchStaffListDDL_Sel");
            }
        }
        private ObservableCollection<DropList> _switchStaffListDDL_Items = new();
        /// <summary>
        /// Filled by Load with the three scope items. Their order must match the indices 0..2 that
        /// startBtn_Click switches on.
        /// </summary>
        public ObservableCollection<DropList> switchStaffListDDL_Items
        {
            get => _switchStaffListDDL_Items;
            set
            {
                _switchStaffListDDL_Items = value;
                OnPropertyChanged("switchStaffListDDL_Items");
            }
        }
        #endregion
        #region Сохранение настроек перед закрытием

        /// <summary>
        /// Runs from the window's Closed event. Any exception is swallowed, so a failed save never
        /// disturbs the closing window.
        /// </summary>
        private void Save_Settings()
        {
            try
            {
                // Gives an unnamed window a fixed name, because saved parameters are stored and
                // later looked up in Load by window name.
                if (_mainWindow != null && string.IsNullOrEmpty(_mainWindow.Name))
                {
                    _mainWindow.Name = "CreateXmlPack_ADW1";
                }

                MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
                Props props = new Props();
                List<WindowData> windowData = new List<WindowData>();

                // ReadXml is called before the new values are set and written.
                props.ReadXml();

                // remainChkbox is written first so that Load sees it before pathBrowser and knows
                // whether to restore the folder.
                windowData.Add(new WindowData { control = "remainChkbox", value = remainChkbox ? "true" : "false" });
                windowData.Add(new WindowData { control = "pathBrowser", value = pathBrowser });
                // The code is saved as well, but Load always recomputes it from the insurer's
                // registration number.
                windowData.Add(new WindowData { control = "codeTOPFRTextBox", value = codeTOPFRTextBox });

                props.setFormParams(_mainWindow, windowData);

                // Writes the settings out. It comes after setFormParams so the new window values
                // are included.
                methodsNonStatic.writeSetting();
            }
            catch { }
        }
        #endregion
    }
}
