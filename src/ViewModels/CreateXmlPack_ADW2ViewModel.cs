/*
 * A view model for a window that writes one XML file per saved ADW-2 form, for chosen staff of the
 * current insurer. The constructor wires three commands and calls Load, which fills the
 * staff-scope dropdown, restores saved window settings and derives the six-character office code
 * from the insurer's registration number. startBtn_Click checks the inputs and picks the staff IDs
 * from the dropdown index. It loads the matching FormsADW_2 rows with their Staff and builds an
 * XDocument for each, in one of two namespace layouts chosen by Options.ecpcheck. It then saves
 * each file into pathBrowser and records the last path for ShowXML_Click. Save_Settings runs when
 * the window closes and stores the checkbox, folder and code so Load can restore them next time.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Layout;
using PU.Classes;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using PU.Views;
using Avalonia.Data.Converters;
using System.Collections.ObjectModel;
using System.Reactive;
using Avalonia.Controls.Primitives;
using System.Text;
using System.ComponentModel;
using Avalonia.Input.Raw;
using Window = Avalonia.Controls.Window;
using System.Xml;
using System.Xml.Linq;

namespace PU.ViewModels
{
    /// <summary>
    /// Binds to an Avalonia window through INotifyPropertyChanged. It keeps one database context,
    /// the loaded insurer and the current form list for its whole life, so every click reuses them.
    /// </summary>
    public class CreateXmlPack_ADW2ViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// StaffId 0 means no current record and staffList null means no selection; startBtn_Click
        /// rejects the matching dropdown choices in those cases. The Closed handler is attached
        /// only after Load returns, so if Load throws, the catch logs it and settings are never
        /// saved on close.
        /// </summary>
        public CreateXmlPack_ADW2ViewModel(Window mainWindow, long StaffId = 0, List<long> staffList = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                // The three commands are built before Load, so the bound buttons exist even when
                // Load fails part way.
                startBtn = ReactiveCommand.Create(startBtn_Click);
                pathBtn = ReactiveCommand.Create(pathBtn_Click);
                ShowXML = ReactiveCommand.Create(ShowXML_Click);

                currentStaffId = StaffId;
                staffList_temp = staffList;

                // Load must run after _mainWindow is set, because it looks up saved settings by
                // the window's Name.
                Load();

                if (_mainWindow != null)
                {
                    // The settings are written only once, when the window closes, not on each
                    // edit.
                    _mainWindow.Closed += (s, e) => Save_Settings();
                }
            }
            catch (Exception ex)
            {
                // Logs the type and method name with the message; the window still opens with
                // whatever state was set before the failure.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Fills the dropdown, restores saved settings and loads the insurer. It throws when no
        /// insurer has Options.InsID, or when the registration number has fewer than six characters
        /// once its hyphens are removed.
        /// </summary>
        void Load()
        {
            // The IDs 1 to 3 are not used for the choice. startBtn_Click reads the selected index
            // instead, so 0 means all staff, 1 the current record and 2 the selected records.
            switchStaffListDDL_Items.Add(new DropList() { ID = 1, Drop = "По всем записям" });
            switchStaffListDDL_Items.Add(new DropList() { ID = 2, Drop = "По текущей записи" });
            switchStaffListDDL_Items.Add(new DropList() { ID = 3, Drop = "По выделенным записям" });

            // The default folder comes from the insurer's export folder and is kept unless a saved
            // path is restored below.
            pathBrowser = Options.CurrentInsurerFolders.exportPath;

            // Saved settings are keyed by the window's Name, which Save_Settings sets to
            // "CreateXmlPack_ADW2" if it is empty.
            if (Options.formParams.Any(x => x.name == _mainWindow.Name))
            {
                var data = Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Name);

                try
                {
                    // The order of entries matters. pathBrowser is applied only if remainChkbox
                    // was already read as true, and Save_Settings writes remainChkbox first. The
                    // saved codeTOPFRTextBox entry has no case here, so the code is always
                    // rederived below.
                    foreach (var child in data.windowData)
                    {
                        switch (child.control)
                        {
                            case "remainChkbox":
                                // Only the exact string "true" turns the box on; any other value,
                                // including "True", leaves it off.
                                remainChkbox = (child.value == "true") ? true : false;
                                break;
                            case "pathBrowser":
                                if (remainChkbox == true) pathBrowser = child.value;
                                break;
                        }
                    }
                }
                catch
                {

                }
            }

            // First throws if there is no match; the constructor's catch then logs it.
            this.ins = db.Insurer.First(x => x.ID == Options.InsID);

            // Takes the first six characters once the hyphens are removed, so a registration
            // number "123-456-789012" gives "123456".
            codeTOPFRTextBox = ins.RegNum.Replace("-", "").Substring(0, 6);
        }

        /// <summary>
        /// Each chosen ADW-2 form becomes its own file. An error in one form shows a message and
        /// the loop goes on to the next form, so the earlier files stay on disk.
        /// </summary>
        private async void startBtn_Click()
        {
            // Only the trimmed length is checked, so any six characters, not just digits, pass,
            // and the trimmed value goes into the file name.
            if (codeTOPFRTextBox.Trim().Length != 6)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Код ТО СФР должен состоять из 6 цифр!", "Ok");
                return;
            }

            // Rejects "selected records" when the list is null or empty, and "current record" when
            // currentStaffId is 0. "All records" is not checked here and is caught below if no
            // forms are found.
            if (switchStaffListDDL_Ind == 2 && (staffList_temp == null || (staffList_temp != null && !staffList_temp.Any())) ||
                (switchStaffListDDL_Ind == 1 && currentStaffId == 0))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Пустой список сотрудников для формирования! Необходимо выбрать сотрудников!", "Ok");
                return;
            }

            List<long> staffList = new List<long>();

            switch (switchStaffListDDL_Ind)
            {
                case 0:
                    // With index 0, every staff ID of the current insurer is taken. An index
                    // outside 0 to 2 leaves the list empty, and the check below then reports no
                    // forms.
                    staffList = db.Staff.Where(x => x.InsurerID == Options.InsID).Select(x => x.ID).ToList();
                    break;
                case 1:
                    staffList.Add(currentStaffId);
                    break;
                case 2:
                    // The caller's list is used by reference, not copied.
                    staffList = staffList_temp;
                    break;
            }

            // Forms with a null StaffID are skipped because the Contains test needs StaffID.Value.
            // Include loads Staff, which is used below for the SNILS and the current name.
            if (db.FormsADW_2.Any(x => x.StaffID != null && staffList.Contains(x.StaffID.Value)))
            {
                // ADW2List is replaced on each run, so it holds only this run's forms.
                ADW2List = db.FormsADW_2.Where(x => x.StaffID != null && staffList.Contains(x.StaffID.Value)).Include(x => x.Staff).ToList();
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Пустой список сотрудников для формирования! Нет заполненных анкет АДВ-2.", "Ok");
                return;
            }

            // Only null stops the export here; any other folder string goes on to Path.Combine.
            if (pathBrowser != null)
            {
                foreach (var adw in ADW2List)
                {
                    try
                    {
                        // Options.ecpcheck picks the layout: the branch below uses the 2023-01-10
                        // namespaces, the ЭДСФР root and the СФР file prefix, and the else branch
                        // uses the older set.
                        if (Options.ecpcheck)
                        {
                            // The same GUID goes into the file name and into the service section,
                            // so the file and its content can be matched.
                            Guid id = Guid.NewGuid();
                            // With code "123456" the name is СФР_123456_АДВ-2_ followed by today's
                            // date as yyyyMMdd, then "_", the GUID and ".XML".
                            string filename = $"СФР_{codeTOPFRTextBox.Trim()}_АДВ-2_{DateTime.Now.ToString("yyyyMMdd")}_{id}.XML";
                            XNamespace ns = "http://пф.рф/АДВ-2/2023-01-10";
                            XNamespace nsUT = "http://пф.рф/УТ/2023-01-10";
                            XNamespace nsAF = "http://пф.рф/АФ/2023-01-10";
                            XNamespace nsSig = "http://iis.ecp.ru/SignInfo/2023-01-10";
                            XNamespace nsDs = "http://www.w3.org/2000/09/xmldsig#";
                            XNamespace nsXsi = "http://www.w3.org/2001/XMLSchema-instance";

                            // The xmlns attributes on the root make the writer use the prefixes
                            // УТ6, АФ6, sig, ns1 and xsi for those namespaces, instead of ones it
                            // would generate itself.
                            XDocument doc = new XDocument(
                                new XDeclaration("1.0", "UTF-8", null),
                                new XElement(ns + "ЭДСФР",
                                    new XAttribute(XNamespace.Xmlns + "УТ6", nsUT.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "АФ6", nsAF.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "sig", nsSig.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "ns1", nsDs.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "xsi", nsXsi.NamespaceName)
                                )
                            );
                            XElement XmlAdw = new XElement(ns + "АДВ-2");
                            // The identity-document values are copied into locals so that the
                            // ADW-1 fallback further down can replace them without changing the
                            // tracked ADW-2 entity.
                            var Doc_Type_ID = adw.Doc_Type_ID;
                            var Doc_Name = adw.Doc_Name;
                            var Ser_Lat = adw.Ser_Lat;
                            var Ser_Rus = adw.Ser_Rus;
                            var Doc_Num = adw.Doc_Num;
                            var Doc_Date = adw.Doc_Date;
                            var Doc_Kem_Vyd = adw.Doc_Kem_Vyd;
                            var Doc_Kem_Vyd_Podr = adw.Doc_Kem_Vyd_Podr;

                            // The SNILS and the first ФИО come from the Staff record, meaning the
                            // person as currently stored. The form's own names go further down,
                            // under changed data.
                            if (!string.IsNullOrWhiteSpace(adw.Staff.InsuranceNumber))
                            {
                                // Utils.ParseSNILS combines the insurance number with the control
                                // number for the output.
                                XmlAdw.Add(new XElement(nsUT + "СНИЛС", Utils.ParseSNILS(adw.Staff.InsuranceNumber, adw.Staff.ControlNumber)));
                            }

                            XElement XmlPersonFIO = new XElement(nsUT + "ФИО");

                            if (!string.IsNullOrWhiteSpace(adw.Staff.LastName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Фамилия", adw.Staff.LastName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.FirstName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Имя", adw.Staff.FirstName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.MiddleName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Отчество", adw.Staff.MiddleName));
                            }

                            // This ФИО is always added, even when all three names are blank and it
                            // has no children.
                            XmlAdw.Add(XmlPersonFIO);

                            XElement XmlChangedData = new XElement(ns + "ИзменившиесяДанные");
                            XElement XmlData = new XElement(ns + "Данные");

                            //Анкетные данные
                            XmlPersonFIO = new XElement(nsUT + "ФИО");

                            if (!string.IsNullOrWhiteSpace(adw.LastName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Фамилия", adw.LastName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.FirstName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Имя", adw.FirstName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.MiddleName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Отчество", adw.MiddleName));
                            }

                            if (XmlPersonFIO.HasElements) XmlData.Add(XmlPersonFIO);
                            // Sex 0 writes "М" and any other non-null value writes "Ж"; null
                            // writes nothing.
                            if (adw.Sex != null) XmlData.Add(new XElement(nsUT + "Пол", (int)adw.Sex == 0 ? "М" : "Ж"));

                            // Type_DateBirth 1 selects the special partial date. Day and month are
                            // written only inside 1–31 and 1–12, so a day of 0 is dropped, but the
                            // year is always written, as an empty element when it is null.
                            if (adw.Type_DateBirth != null && (int)adw.Type_DateBirth == 1)
                            {
                                XElement XmlDateBirth = new XElement(nsUT + "ДатаРожденияОсобая");

                                if (adw.DateBirthDay_Os != null && (int)adw.DateBirthDay_Os <= 31 && (int)adw.DateBirthDay_Os > 0) XmlDateBirth.Add(new XElement(nsUT + "День", adw.DateBirthDay_Os));
                                if (adw.DateBirthMonth_Os != null && (int)adw.DateBirthMonth_Os <= 12 && (int)adw.DateBirthMonth_Os > 0) XmlDateBirth.Add(new XElement(nsUT + "Месяц", adw.DateBirthMonth_Os));
                                XmlDateBirth.Add(new XElement(nsUT + "Год", adw.DateBirthYear_Os));

                                XmlData.Add(XmlDateBirth);
                            }
                            else if (adw.DateBirth != null) XmlData.Add(new XElement(nsUT + "ДатаРождения", ((DateTime)adw.DateBirth).ToString("yyyy-MM-dd")));

                            XElement XmlPlaceB = new XElement(nsUT + "МестоРождения");

                            // The place type is written only when it is positive. Each text part
                            // is trimmed, and the whole element is left out if no part is filled.
                            if (adw.Type_PlaceBirth != null && (int)adw.Type_PlaceBirth > 0) XmlPlaceB.Add(new XElement(nsUT + "Тип", adw.Type_PlaceBirth));
                            if (!string.IsNullOrWhiteSpace(adw.Punkt)) XmlPlaceB.Add(new XElement(nsUT + "Город", adw.Punkt.Trim()));
                            if (!string.IsNullOrWhiteSpace(adw.Distr)) XmlPlaceB.Add(new XElement(nsUT + "Район", adw.Distr.Trim()));
                            if (!string.IsNullOrWhiteSpace(adw.Region)) XmlPlaceB.Add(new XElement(nsUT + "Регион", adw.Region.Trim()));
                            if (!string.IsNullOrWhiteSpace(adw.Country)) XmlPlaceB.Add(new XElement(nsUT + "Страна", adw.Country.Trim()));

                            if (XmlPlaceB.HasElements) XmlData.Add(XmlPlaceB);

                            if (!string.IsNullOrWhiteSpace(adw.Reg_Addr))
                            {
                                // The postcode and the trimmed address are joined with a comma, so
                                // "101000" and " ул. Мира 1 " give "101000,ул. Мира 1". A null
                                // postcode leaves a leading comma.
                                XmlData.Add(new XElement(nsUT + "АдресРегистрации", new XElement(nsUT + "Неструктурированный", adw.Reg_Index + "," + adw.Reg_Addr.Trim())));
                            }

                            if (!string.IsNullOrWhiteSpace(adw.Fakt_Addr))
                            {
                                XmlData.Add(new XElement(nsUT + "АдресФактический", new XElement(nsUT + "Неструктурированный", adw.Fakt_Index + "," + adw.Fakt_Addr.Trim())));
                            }

                            var citiz = new XElement(nsUT + "Гражданство");
                            // The citizenship text must equal a Countries.Name exactly. With no
                            // match, the Гражданство element is left out entirely.
                            var country = db.Countries.FirstOrDefault(x => x.Name == adw.Citizenship);

                            if (country != null)
                            {
                                // Code "643" writes only Тип 1; any other code writes Тип 2 plus
                                // the country's name and code.
                                if (country.Code == "643") citiz.Add(new XElement(nsUT + "Тип", 1));
                                else
                                    citiz.Add(new XElement(nsUT + "Тип", 2),
                                        new XElement(nsUT + "Государство",
                                            new XElement(nsUT + "Наименование", country.Name),
                                            new XElement(nsUT + "КодСтраны", country.Code)
                                        )
                                    );

                                XmlData.Add(citiz);
                            }

                            if (!string.IsNullOrWhiteSpace(adw.Phone))
                            {
                                var telephone = new XElement(nsUT + "Телефоны");

                                // Splits on commas without trimming, so "111, 222" yields "111"
                                // and " 222", and an empty piece still becomes an empty Телефон.
                                var phone = adw.Phone.Split(',');

                                for (int i = 0; i < phone.Length; i++)
                                {
                                    var ph = phone[i];
                                    telephone.Add(new XElement(nsUT + "Телефон", ph));
                                }

                                XmlData.Add(telephone);
                            }

                            if (!string.IsNullOrWhiteSpace(adw.INN)) XmlData.Add(new XElement(ns + "ИНН", adw.INN));

                            // This runs before the ADW-1 fallback, so the flag reflects only the
                            // ADW-2 form's own document fields. A document taken from ADW-1 alone
                            // does not set it.
                            if (Doc_Type_ID != null || !string.IsNullOrWhiteSpace(Doc_Name) || !string.IsNullOrWhiteSpace(Ser_Lat) || !string.IsNullOrWhiteSpace(adw.Ser_Rus) || !string.IsNullOrWhiteSpace(adw.Doc_Num) || !string.IsNullOrWhiteSpace(adw.Doc_Kem_Vyd) || !string.IsNullOrWhiteSpace(Doc_Kem_Vyd_Podr) || adw.Doc_Date != null)
                                XmlData.Add(new XElement(ns + "ПризнакИзмененияУдостоверяющегоДокумента", "ИЗМЕНЕНО"));

                            // The civil-record flag is set by any of number, office or date, even
                            // though the АктоваяЗапись element below needs the number.
                            if (!string.IsNullOrWhiteSpace(adw.Akt_Num) || !string.IsNullOrWhiteSpace(adw.Akt_Org) || adw.Akt_Date != null)
                                XmlData.Add(new XElement(ns + "ПризнакИзмененияАктовойЗаписи", "ИЗМЕНЕНО"));

                            // Данные is added only when it has children, but ИзменившиесяДанные
                            // itself is always added, possibly empty.
                            if (XmlData.HasElements) XmlChangedData.Add(XmlData);

                            XElement XmlCancel = new XElement(ns + "Отмены");

                            // Each non-blank cancel field, whatever its text, adds a fixed
                            // "ОТМЕНЕНО" flag in this order.
                            if (!string.IsNullOrWhiteSpace(adw.LastNameCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыФамилии", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.FirstNameCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыИмени", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.MiddleNameCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыОтчества", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.PlaceBirthCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыМестаРождения", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.AktCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыАктовойЗаписи", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.INNCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыИНН", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.RegAddressCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыАдресаРегистрации", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.FaktAddressCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыАдресаФактического", "ОТМЕНЕНО"));

                            if (XmlCancel.HasElements) XmlChangedData.Add(XmlCancel);

                            XmlAdw.Add(XmlChangedData);

                            //Если не заполнено поле удостовер, то подставляем из анкеты АДВ-1
                            if (Doc_Type_ID == null)
                            {
                                // Takes the ADW-1 form with the latest DateFilling for the same
                                // staff member, and replaces all eight values even where they are
                                // null.
                                var newdoc = db.FormsADW_1.Where(a => a.StaffID == adw.StaffID).OrderByDescending(a => a.DateFilling).FirstOrDefault();

                                if (newdoc != null)
                                {
                                    Doc_Type_ID = newdoc.Doc_Type_ID;
                                    Doc_Name = newdoc.Doc_Name;
                                    Ser_Lat = newdoc.Ser_Lat;
                                    Ser_Rus = newdoc.Ser_Rus;
                                    Doc_Num = newdoc.Doc_Num;
                                    Doc_Date = newdoc.Doc_Date;
                                    Doc_Kem_Vyd = newdoc.Doc_Kem_Vyd;
                                    Doc_Kem_Vyd_Podr = newdoc.Doc_Kem_Vyd_Podr;
                                }
                            }

                            if (Doc_Type_ID != null)
                            {
                                // Writes the DocumentTypes code for the type ID, or an empty Тип
                                // when the ID is not in that table.
                                XElement XmlIdent = new XElement(ns + "УдостоверяющийДокумент", new XElement(nsUT + "Тип", db.DocumentTypes.Any(x => x.ID == Doc_Type_ID) ? db.DocumentTypes.Single(x => x.ID == Doc_Type_ID).Code : ""));

                                if (!string.IsNullOrWhiteSpace(Doc_Name))
                                {
                                    XmlIdent.Add(new XElement(nsUT + "Наименование", Doc_Name.Trim()));
                                }
                                if (!string.IsNullOrWhiteSpace(Ser_Lat))
                                {
                                    // The Latin series and the Russian series are joined with a
                                    // hyphen, so "IV" and "АБ" give "IV-АБ". A Russian series with
                                    // no Latin part is not written at all.
                                    XmlIdent.Add(new XElement(nsUT + "Серия", Ser_Lat + (string.IsNullOrWhiteSpace(Ser_Rus) ? "" : ("-" + Ser_Rus))));
                                }

                                // Номер, ДатаВыдачи and КемВыдан are always written, as empty
                                // elements when their values are missing.
                                XmlIdent.Add(new XElement(nsUT + "Номер", Doc_Num));
                                XmlIdent.Add(new XElement(nsUT + "ДатаВыдачи", Doc_Date == null ? "" : ((DateTime)Doc_Date).ToString("yyyy-MM-dd")));
                                XmlIdent.Add(new XElement(nsUT + "КемВыдан", Doc_Kem_Vyd));
                                if (!string.IsNullOrWhiteSpace(Doc_Kem_Vyd_Podr))
                                {
                                    XmlIdent.Add(new XElement(nsUT + "КодПодразделения", Doc_Kem_Vyd_Podr));
                                }

                                XmlAdw.Add(XmlIdent);
                            }

                            // The civil-record block needs a record number. Its date may be empty
                            // and its office name may be empty.
                            if (!string.IsNullOrWhiteSpace(adw.Akt_Num))
                            {
                                var XmlAkt = new XElement(ns + "АктоваяЗапись",
                                    new XElement(ns + "РеквизитыДокумента",
                                        new XElement(nsUT + "Дата", adw.Akt_Date == null ? "" : ((DateTime)adw.Akt_Date).ToString("yyyy-MM-dd")),
                                        new XElement(nsUT + "Номер", adw.Akt_Num)
                                        ),
                                    new XElement(nsUT + "Наименование", adw.Akt_Org)
                                );

                                if (!string.IsNullOrWhiteSpace(adw.Akt_Code))
                                {
                                    // The registry-office code is written only in this branch; the
                                    // else branch leaves it out.
                                    XmlAkt.Add(new XElement(ns + "КодЗАГС", adw.Akt_Code));
                                }

                                XmlAdw.Add(XmlAkt);
                            }

                            // A missing fill date falls back to today's date.
                            XmlAdw.Add(new XElement(ns + "ДатаЗаполнения", (adw.DateFilling == null ? DateTime.Now : (DateTime)adw.DateFilling).ToString("yyyy-MM-dd")));

                            //Служебный раздел
                            XElement ServInfo = new XElement(ns + "СлужебнаяИнформация");

                            // The author block comes from the insurer loaded in Load, so every
                            // file in a run has the same author.
                            var XmlSostavitel = new XElement(ns + "Составитель",
                                new XElement(nsUT + "РегНомер", Utils.ParseRegNum(ins.RegNum)),
                                new XElement(nsUT + "ИНН", ins.INN)
                            );

                            if (!string.IsNullOrWhiteSpace(ins.KPP))
                            {
                                XmlSostavitel.Add(new XElement(nsUT + "КПП", ins.KPP));
                            }
                            // TypePayer 0 uses the short organisation name. Any other value joins
                            // last, first and middle name with spaces, leaving extra spaces where
                            // a part is missing.
                            XmlSostavitel.Add(new XElement(nsUT + "НаименованиеКраткое", ins.TypePayer == 0 ? ins.NameShort : ins.LastName + " " + ins.FirstName + " " + ins.MiddleName));

                            ServInfo.Add(XmlSostavitel);
                            ServInfo.Add(new XElement(nsAF + "GUID", id));
                            // The "zzz" format adds the local UTC offset, such as "+03:00".
                            ServInfo.Add(new XElement(nsAF + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")));


                            // Children are written in the order added, so the form comes before
                            // the service section.
                            doc.Element(ns + "ЭДСФР").Add(XmlAdw);
                            doc.Element(ns + "ЭДСФР").Add(ServInfo);

                            var pathsave = System.IO.Path.Combine(pathBrowser, filename);

                            // An existing file is deleted first; with a fresh GUID in every name
                            // this matters only on a collision.
                            if (System.IO.File.Exists(pathsave))
                            {
                                System.IO.File.Delete(pathsave);
                            }

                            // UTF8Encoding(false) writes no byte-order mark, and indented output
                            // puts each element on its own line.
                            using (XmlTextWriter writer = new XmlTextWriter(pathsave, new UTF8Encoding(false)) { Formatting = Formatting.Indented })
                            {
                                doc.Save(writer);
                            }

                            // Only the last saved path is kept, so ShowXML opens the last file
                            // written in the run.
                            pathBrowserXML = pathsave;
                            ShowXMLVisible = true;
                            // A confirmation is shown for every file, so ten forms give ten
                            // messages.
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "XML-файл успешно сохранен по пути " + pathBrowser + "!", "Ok");
                            // continue skips the shared lines after the if/else, which would
                            // otherwise set the flag and show the same message a second time.
                            continue;
                        }
                        else
                        {

                            // Builds the same structure with the older namespace dates, the ЭДПФР
                            // root, the ПФР file prefix and the УТ3 and АФ4 prefixes. This layout
                            // declares no signature namespaces and writes no registry-office code.
                            Guid id = Guid.NewGuid();
                            // With code "123456" the name is ПФР_123456_АДВ-2_ followed by today's
                            // date as yyyyMMdd, then "_", the GUID and ".XML".
                            string filename = $"ПФР_{codeTOPFRTextBox.Trim()}_АДВ-2_{DateTime.Now.ToString("yyyyMMdd")}_{id}.XML";
                            XNamespace ns = "http://пф.рф/АДВ-2/2022-02-23";
                            XNamespace nsUT = "http://пф.рф/УТ/2022-07-14";
                            XNamespace nsAF = "http://пф.рф/АФ/2017-08-21";
                            XNamespace nsXsi = "http://www.w3.org/2001/XMLSchema-instance";

                            XDocument doc = new XDocument(
                                new XDeclaration("1.0", "UTF-8", null),
                                new XElement(ns + "ЭДПФР",
                                    new XAttribute(XNamespace.Xmlns + "УТ3", nsUT.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "АФ4", nsAF.NamespaceName),
                                    new XAttribute(XNamespace.Xmlns + "xsi", nsXsi.NamespaceName)
                                )
                            );
                            XElement XmlAdw = new XElement(ns + "АДВ-2");
                            // These are copied into locals for the same reason as in the first
                            // branch: the ADW-1 fallback below may replace them.
                            var Doc_Type_ID = adw.Doc_Type_ID;
                            var Doc_Name = adw.Doc_Name;
                            var Ser_Lat = adw.Ser_Lat;
                            var Ser_Rus = adw.Ser_Rus;
                            var Doc_Num = adw.Doc_Num;
                            var Doc_Date = adw.Doc_Date;
                            var Doc_Kem_Vyd = adw.Doc_Kem_Vyd;
                            var Doc_Kem_Vyd_Podr = adw.Doc_Kem_Vyd_Podr;

                            // As in the first branch, the SNILS and the first ФИО come from the
                            // Staff record.
                            if (!string.IsNullOrWhiteSpace(adw.Staff.InsuranceNumber))
                            {
                                XmlAdw.Add(new XElement(nsUT + "СНИЛС", Utils.ParseSNILS(adw.Staff.InsuranceNumber, adw.Staff.ControlNumber)));
                            }

                            XElement XmlPersonFIO = new XElement(nsUT + "ФИО");

                            if (!string.IsNullOrWhiteSpace(adw.Staff.LastName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Фамилия", adw.Staff.LastName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.FirstName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Имя", adw.Staff.FirstName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.Staff.MiddleName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Отчество", adw.Staff.MiddleName));
                            }

                            // This ФИО is always added, even when all three names are blank.
                            XmlAdw.Add(XmlPersonFIO);

                            XElement XmlChangedData = new XElement(ns + "ИзменившиесяДанные");
                            XElement XmlData = new XElement(ns + "Данные");

                            //Анкетные данные
                            XmlPersonFIO = new XElement(nsUT + "ФИО");

                            if (!string.IsNullOrWhiteSpace(adw.LastName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Фамилия", adw.LastName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.FirstName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Имя", adw.FirstName));
                            }
                            if (!string.IsNullOrWhiteSpace(adw.MiddleName))
                            {
                                XmlPersonFIO.Add(new XElement(nsUT + "Отчество", adw.MiddleName));
                            }

                            if (XmlPersonFIO.HasElements) XmlData.Add(XmlPersonFIO);
                            // Sex 0 writes "М" and any other non-null value writes "Ж".
                            if (adw.Sex != null) XmlData.Add(new XElement(nsUT + "Пол", (int)adw.Sex == 0 ? "М" : "Ж"));

                            // Type 1 writes the partial date: day and month only when inside 1–31
                            // and 1–12, and the year always.
                            if (adw.Type_DateBirth != null && (int)adw.Type_DateBirth == 1)
                            {
                                XElement XmlDateBirth = new XElement(nsUT + "ДатаРожденияОсобая");

                                if (adw.DateBirthDay_Os != null && (int)adw.DateBirthDay_Os <= 31 && (int)adw.DateBirthDay_Os > 0) XmlDateBirth.Add(new XElement(nsUT + "День", adw.DateBirthDay_Os));
                                if (adw.DateBirthMonth_Os != null && (int)adw.DateBirthMonth_Os <= 12 && (int)adw.DateBirthMonth_Os > 0) XmlDateBirth.Add(new XElement(nsUT + "Месяц", adw.DateBirthMonth_Os));
                                XmlDateBirth.Add(new XElement(nsUT + "Год", adw.DateBirthYear_Os));

                                XmlData.Add(XmlDateBirth);
                            }
                            else if (adw.DateBirth != null) XmlData.Add(new XElement(nsUT + "ДатаРождения", ((DateTime)adw.DateBirth).ToString("yyyy-MM-dd")));

                            XElement XmlPlaceB = new XElement(nsUT + "МестоРождения");

                            // Each place part is trimmed, and the element is left out when no part
                            // is filled.
                            if (adw.Type_PlaceBirth != null && (int)adw.Type_PlaceBirth > 0) XmlPlaceB.Add(new XElement(nsUT + "Тип", adw.Type_PlaceBirth));
                            if (!string.IsNullOrWhiteSpace(adw.Punkt)) XmlPlaceB.Add(new XElement(nsUT + "Город", adw.Punkt.Trim()));
                            if (!string.IsNullOrWhiteSpace(adw.Distr)) XmlPlaceB.Add(new XElement(nsUT + "Район", adw.Distr.Trim()));
                            if (!string.IsNullOrWhiteSpace(adw.Region)) XmlPlaceB.Add(new XElement(nsUT + "Регион", adw.Region.Trim()));
                            if (!string.IsNullOrWhiteSpace(adw.Country)) XmlPlaceB.Add(new XElement(nsUT + "Страна", adw.Country.Trim()));

                            if (XmlPlaceB.HasElements) XmlData.Add(XmlPlaceB);

                            if (!string.IsNullOrWhiteSpace(adw.Reg_Addr))
                            {
                                // The postcode and the trimmed address are joined with a comma, as
                                // in the first branch.
                                XmlData.Add(new XElement(nsUT + "АдресРегистрации", new XElement(nsUT + "Неструктурированный", adw.Reg_Index + "," + adw.Reg_Addr.Trim())));
                            }

                            if (!string.IsNullOrWhiteSpace(adw.Fakt_Addr))
                            {
                                XmlData.Add(new XElement(nsUT + "АдресФактический", new XElement(nsUT + "Неструктурированный", adw.Fakt_Index + "," + adw.Fakt_Addr.Trim())));
                            }

                            var citiz = new XElement(nsUT + "Гражданство");
                            // An exact name match is needed; with no match, citizenship is left
                            // out.
                            var country = db.Countries.FirstOrDefault(x => x.Name == adw.Citizenship);

                            if (country != null)
                            {
                                // Code "643" writes Тип 1 only; any other code adds the country's
                                // name and code with Тип 2.
                                if (country.Code == "643") citiz.Add(new XElement(nsUT + "Тип", 1));
                                else
                                    citiz.Add(new XElement(nsUT + "Тип", 2),
                                        new XElement(nsUT + "Государство",
                                            new XElement(nsUT + "Наименование", country.Name),
                                            new XElement(nsUT + "КодСтраны", country.Code)
                                        )
                                    );

                                XmlData.Add(citiz);
                            }

                            if (!string.IsNullOrWhiteSpace(adw.Phone))
                            {
                                var telephone = new XElement(nsUT + "Телефоны");

                                // Split on commas without trimming, so spaces after the commas
                                // stay in the numbers.
                                var phone = adw.Phone.Split(',');

                                for (int i = 0; i < phone.Length; i++)
                                {
                                    var ph = phone[i];
                                    telephone.Add(new XElement(nsUT + "Телефон", ph));
                                }

                                XmlData.Add(telephone);
                            }

                            if (!string.IsNullOrWhiteSpace(adw.INN)) XmlData.Add(new XElement(ns + "ИНН", adw.INN));

                            // Evaluated before the ADW-1 fallback, so only the form's own document
                            // fields set this flag.
                            if (Doc_Type_ID != null || !string.IsNullOrWhiteSpace(Doc_Name) || !string.IsNullOrWhiteSpace(Ser_Lat) || !string.IsNullOrWhiteSpace(adw.Ser_Rus) || !string.IsNullOrWhiteSpace(adw.Doc_Num) || !string.IsNullOrWhiteSpace(adw.Doc_Kem_Vyd) || !string.IsNullOrWhiteSpace(Doc_Kem_Vyd_Podr) || adw.Doc_Date != null)
                                XmlData.Add(new XElement(ns + "ПризнакИзмененияУдостоверяющегоДокумента", "ИЗМЕНЕНО"));

                            if (!string.IsNullOrWhiteSpace(adw.Akt_Num) || !string.IsNullOrWhiteSpace(adw.Akt_Org) || adw.Akt_Date != null)
                                XmlData.Add(new XElement(ns + "ПризнакИзмененияАктовойЗаписи", "ИЗМЕНЕНО"));

                            // Данные is added only when filled, while ИзменившиесяДанные is always
                            // added.
                            if (XmlData.HasElements) XmlChangedData.Add(XmlData);

                            XElement XmlCancel = new XElement(ns + "Отмены");

                            // Each non-blank cancel field adds its fixed flag.
                            if (!string.IsNullOrWhiteSpace(adw.LastNameCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыФамилии", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.FirstNameCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыИмени", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.MiddleNameCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыОтчества", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.PlaceBirthCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыМестаРождения", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.AktCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыАктовойЗаписи", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.INNCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыИНН", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.RegAddressCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыАдресаРегистрации", "ОТМЕНЕНО"));
                            if (!string.IsNullOrWhiteSpace(adw.FaktAddressCancel)) XmlCancel.Add(new XElement(ns + "ПризнакОтменыАдресаФактического", "ОТМЕНЕНО"));

                            if (XmlCancel.HasElements) XmlChangedData.Add(XmlCancel);

                            XmlAdw.Add(XmlChangedData);

                            //Если не заполнено поле удостовер, то подставляем из анкеты АДВ-1
                            if (Doc_Type_ID == null)
                            {
                                // The latest ADW-1 form by fill date supplies all eight document
                                // values when the ADW-2 form has no document type.
                                var newdoc = db.FormsADW_1.Where(a => a.StaffID == adw.StaffID).OrderByDescending(a => a.DateFilling).FirstOrDefault();

                                if (newdoc != null)
                                {
                                    Doc_Type_ID = newdoc.Doc_Type_ID;
                                    Doc_Name = newdoc.Doc_Name;
                                    Ser_Lat = newdoc.Ser_Lat;
                                    Ser_Rus = newdoc.Ser_Rus;
                                    Doc_Num = newdoc.Doc_Num;
                                    Doc_Date = newdoc.Doc_Date;
                                    Doc_Kem_Vyd = newdoc.Doc_Kem_Vyd;
                                    Doc_Kem_Vyd_Podr = newdoc.Doc_Kem_Vyd_Podr;
                                }
                            }

                            if (Doc_Type_ID != null)
                            {
                                // An unknown type ID gives an empty Тип.
                                XElement XmlIdent = new XElement(ns + "УдостоверяющийДокумент", new XElement(nsUT + "Тип", db.DocumentTypes.Any(x => x.ID == Doc_Type_ID) ? db.DocumentTypes.Single(x => x.ID == Doc_Type_ID).Code : ""));

                                if (!string.IsNullOrWhiteSpace(Doc_Name))
                                {
                                    XmlIdent.Add(new XElement(nsUT + "Наименование", Doc_Name.Trim()));
                                }
                                if (!string.IsNullOrWhiteSpace(Ser_Lat))
                                {
                                    // For example "IV" and "АБ" give "IV-АБ"; with no Latin
                                    // series, nothing is written.
                                    XmlIdent.Add(new XElement(nsUT + "Серия", Ser_Lat + (string.IsNullOrWhiteSpace(Ser_Rus) ? "" : ("-" + Ser_Rus))));
                                }

                                XmlIdent.Add(new XElement(nsUT + "Номер", Doc_Num));
                                XmlIdent.Add(new XElement(nsUT + "ДатаВыдачи", Doc_Date == null ? "" : ((DateTime)Doc_Date).ToString("yyyy-MM-dd")));
                                XmlIdent.Add(new XElement(nsUT + "КемВыдан", Doc_Kem_Vyd));
                                if (!string.IsNullOrWhiteSpace(Doc_Kem_Vyd_Podr))
                                {
                                    XmlIdent.Add(new XElement(nsUT + "КодПодразделения", Doc_Kem_Vyd_Podr));
                                }

                                XmlAdw.Add(XmlIdent);
                            }

                            // This branch writes the civil-record block without КодЗАГС.
                            if (!string.IsNullOrWhiteSpace(adw.Akt_Num))
                            {
                                var XmlAkt = new XElement(ns + "АктоваяЗапись",
                                    new XElement(ns + "РеквизитыДокумента",
                                        new XElement(nsUT + "Дата", adw.Akt_Date == null ? "" : ((DateTime)adw.Akt_Date).ToString("yyyy-MM-dd")),
                                        new XElement(nsUT + "Номер", adw.Akt_Num)
                                        ),
                                    new XElement(nsUT + "Наименование", adw.Akt_Org)
                                );

                                XmlAdw.Add(XmlAkt);
                            }

                            // A missing fill date falls back to today.
                            XmlAdw.Add(new XElement(ns + "ДатаЗаполнения", (adw.DateFilling == null ? DateTime.Now : (DateTime)adw.DateFilling).ToString("yyyy-MM-dd")));

                            //Служебный раздел
                            XElement ServInfo = new XElement(ns + "СлужебнаяИнформация");

                            var XmlSostavitel = new XElement(ns + "Составитель",
                                new XElement(nsUT + "РегНомер", Utils.ParseRegNum(ins.RegNum)),
                                new XElement(nsUT + "ИНН", ins.INN)
                            );

                            if (!string.IsNullOrWhiteSpace(ins.KPP))
                            {
                                XmlSostavitel.Add(new XElement(nsUT + "КПП", ins.KPP));
                            }
                            // TypePayer 0 writes the short name; any other value writes the
                            // person's three names joined with spaces.
                            XmlSostavitel.Add(new XElement(nsUT + "НаименованиеКраткое", ins.TypePayer == 0 ? ins.NameShort : ins.LastName + " " + ins.FirstName + " " + ins.MiddleName));

                            ServInfo.Add(XmlSostavitel);
                            ServInfo.Add(new XElement(nsAF + "GUID", id));
                            // The timestamp includes the local UTC offset.
                            ServInfo.Add(new XElement(nsAF + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")));


                            doc.Element(ns + "ЭДПФР").Add(XmlAdw);
                            doc.Element(ns + "ЭДПФР").Add(ServInfo);

                            var pathsave = System.IO.Path.Combine(pathBrowser, filename);

                            // Any existing file with this name is removed before writing.
                            if (System.IO.File.Exists(pathsave))
                            {
                                System.IO.File.Delete(pathsave);
                            }

                            // Written as UTF-8 without a byte-order mark, with indentation.
                            using (XmlTextWriter writer = new XmlTextWriter(pathsave, new UTF8Encoding(false)) { Formatting = Formatting.Indented })
                            {
                                doc.Save(writer);
                            }

                            pathBrowserXML = pathsave;
                        }
                            // Only this branch reaches these two lines, because the first branch
                            // ends with continue. The message repeats for each file.
                            ShowXMLVisible = true;
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "XML-файл успешно сохранен по пути " + pathBrowser + "!", "Ok");
                    }
                    catch (Exception ex)
                    {
                        // Shows the exception message and goes on with the next form. A file whose
                        // write failed part way may be left on disk.
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", @"При формировании и сохранении файла произошла ошибка." + "\r\nКод ошибки: " + ex.Message, "Ok");
                    }
                   
                }
                
            }
            else
            {
                // Nothing is written and no form is touched when no folder is set.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Необходимо указать каталог, куда будет сохранен файл!", "Ok");
            }
        }

        /// <summary>
        /// Opens the viewer on pathBrowserXML, the last file saved; the button is shown only after
        /// a save sets ShowXMLVisible.
        /// </summary>
        public void ShowXML_Click()
        {
             _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML);
        }

        /// <summary>
        /// Lets the user pick the output folder. A cancelled dialog returns null or an empty
        /// string, which keeps the previous folder.
        /// </summary>
        private async void pathBtn_Click()
        {
            OpenFolderDialog sfd = new OpenFolderDialog()
            {
                Title = "Выберите папку"
            };

            var result = await sfd.ShowAsync(_mainWindow);

            if (!string.IsNullOrEmpty(result))
            {
                pathBrowser = result;
            }
        }

        /// <summary>
        /// 0 means no current record; the "current record" choice is rejected in that case.
        /// </summary>
        public long currentStaffId;

        /// <summary>
        /// Holds the path of the most recent file written, for ShowXML_Click.
        /// </summary>
        public string pathBrowserXML { get; set; }

        /// <summary>
        /// Filled by each export with the matching forms and their Staff rows.
        /// </summary>
        private List<FormsADW_2> ADW2List = new List<FormsADW_2>();

        /// <summary>
        /// The dropdown's selected index, read by startBtn_Click: 0 means all staff of the insurer,
        /// 1 the current record and 2 the selected records.
        /// </summary>
        public int switchStaffListDDL_Ind
        {
            get { return _switchStaffListDDL_Ind; }
            set
            {
                _switchStaffListDDL_Ind = value;
                OnPropertyChanged("switchStaffListDDL_Ind");
            }
        }

        /// <summary>
        /// The IDs passed in as the selection, used as is for the "selected records" choice.
        /// </summary>
        public List<long> staffList_temp { get; set; }

        /// <summary>
        /// The output folder. Load sets it from the insurer's export folder, or from saved settings
        /// when remainChkbox was saved as true.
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
        /// The six-character office code placed in the file names. It is derived in Load and
        /// checked for length before each export.
        /// </summary>
        public string codeTOPFRTextBox
        {
            get { return _codeTOPFRTextBox; }
            set
            {
                _codeTOPFRTextBox = value;
                OnPropertyChanged("codeTOPFRTextBox");
            }
        }

        /// <summary>
        /// Stays false until a file has been saved, so the viewer button is hidden until then.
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

        /// <summary>
        /// Controls whether Load restores the saved folder; it is stored as "true" or "false".
        /// </summary>
        public bool remainChkbox
        {
            get { return _remainChkbox; }
            set
            {
                _remainChkbox = value;
                OnPropertyChanged("remainChkbox");
            }
        }
        /// <summary>
        /// Bound to the dropdown selection but not read by the export, which uses
        /// switchStaffListDDL_Ind.
        /// </summary>
        public DropList switchStaffListDDL_Sel
        {
            get { return _switchStaffListDDL_Sel; }
            set
            {
                _switchStaffListDDL_Sel = value;
                OnPropertyChanged("switchStaffListDDL_Sel");
            }
        }
        public ObservableCollection<DropList> switchStaffListDDL_Items
        {
            get { return _switchStaffListDDL_Items; }
            set
            {
                _switchStaffListDDL_Items = value;
                OnPropertyChanged("switchStaffListDDL_Items");
            }
        }

        public ReactiveCommand<Unit, Unit> startBtn { get; }
        public ReactiveCommand<Unit, Unit> pathBtn { get; }
        public ReactiveCommand<Unit, Unit> ShowXML { get; }

        /// <summary>
        /// Stores three values under the window's name. Any exception is swallowed, so a failure
        /// loses the settings without a message.
        /// </summary>
        private void Save_Settings()
        {
            try
            {
                // Gives an unnamed window a fixed name, so that Load can find these settings again
                // next time.
                if (_mainWindow != null && String.IsNullOrEmpty(_mainWindow.Name)) _mainWindow.Name = "CreateXmlPack_ADW2";

                MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
                Props props = new Props();

                List<WindowData> MainWindowFormParam = new List<WindowData>();

                // The existing settings are read first, so setFormParams merges into them instead
                // of starting from nothing.
                props.ReadXml();

                // remainChkbox must come before pathBrowser, because Load applies the path only
                // after it has read the checkbox as true.
                MainWindowFormParam.Add(new WindowData()
                {
                    control = "remainChkbox",
                    value = remainChkbox == true ? "true" : "false"
                });

                MainWindowFormParam.Add(new WindowData()
                {
                    control = "pathBrowser",
                    value = pathBrowser
                }); 
                
                // The code is saved, but Load has no case for it and always rederives it.
                MainWindowFormParam.Add(new WindowData()
                {
                    control = "codeTOPFRTextBox",
                    value = codeTOPFRTextBox
                });

                props.setFormParams(_mainWindow, MainWindowFormParam);
                // Writes the merged settings to storage.
                methodsNonStatic.writeSetting();
            }
            catch
            {
            }
        }

        public Action CloseAction { get; set; }

        private Window _mainWindow;
        private int _switchStaffListDDL_Ind;
        private string _pathBrowser;
        private string _codeTOPFRTextBox;
        private bool _ShowXMLVisible;
        private bool _remainChkbox;
        private DropList _switchStaffListDDL_Sel;
        private ObservableCollection<DropList> _switchStaffListDDL_Items = new ObservableCollection<DropList>();
        /// <summary>
        /// One context serves every export in the window's life, and the forms it loads stay
        /// tracked by it.
        /// </summary>
        private Models.pu6Entities db = new Models.pu6Entities();
        private IDialogService _dialogService;
        /// <summary>
        /// Set in Load and used for the author block of every file.
        /// </summary>
        private Insurer ins;
        private Logging log = new Logging();

        /// <summary>
        /// One dropdown entry. ToString returns Drop, so the combo box shows the text and not the
        /// type name.
        /// </summary>
        public class DropList
        {
            public long ID { get; set; }
            public string Drop { get; set; }

            public override string ToString()
            {
                return Drop;
            }
        }
    }
}
