/*
 * Writes the EFS-1 XML file for one pack. btnSave_Click checks the target folder and the row lists
 * ticked in the pack window, loads the chosen records with their child rows, groups the SZV-TD,
 * SZV-STAJ and salary rows by employee, and stops when an employee lacks a required field. The
 * document is assembled from the get...Element helpers, each turning one record into its element;
 * the shared namespaces are passed in so that every element uses the prefixes declared on the
 * root. The file is written as indented UTF-8 without a byte-order mark, its path is kept in
 * pathBrowserXML and the settings are saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Models.ModelView;
using PU.Services;
using Path = System.IO.Path;

namespace PU.ViewModels
{
    public partial class EFS_CreateXmlViewModel : ViewModelBase
    {
        /// <summary>
        /// Writes the EFS-1 file of pack <see cref="id"/> to pathBrowser: the insurer, then one ЗЛ
        /// per employee of the rows ticked in the pack window (Transport.TransportDictID: td_ids,
        /// staj_ids, zp_ids), each with its СЗВ-ТД, СЗВ-СТАЖ and СЗПГос, then the ticked ДНП, ДСВ
        /// and ОСС records, the head and the filling date. Names follow the ЕФС-1 branch of the
        /// SZV-TD writer; ДНП, ДСВ and ОСС carry the fields their windows keep.
        /// </summary>
        public async Task btnSave_Click()
        {
            try
            {
                // The folder must already exist; no file is written and the folder is not created
                // when it is missing.
                if (string.IsNullOrEmpty(pathBrowser) || !Directory.Exists(pathBrowser))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо указать путь для сохранения файла!", "Ok");
                    return;
                }
                // A missing key gives an empty list, so the Count sum and the Contains filters
                // below never meet null.
                List<long> ids(string key) => Transport.TransportDictID.TryGetValue(key, out var l) ? l : new List<long>();
                // The selections are stored in the view model's fields before they are used here.
                td_ids = ids("td_ids"); staj_ids = ids("staj_ids"); zp_ids = ids("zp_ids");
                dnp_ids = ids("dnp_ids"); dsv_ids = ids("dsv_ids"); oss_ids = ids("oss_ids");
                // When nothing is ticked the method stops before running any query.
                if (td_ids.Count + staj_ids.Count + zp_ids.Count + dnp_ids.Count + dsv_ids.Count + oss_ids.Count == 0)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не отмечено ни одной записи для выгрузки!", "Ok");
                    return;
                }

                // First throws for an unknown pack id; the catch logs it and shows the message.
                // The insurer's org type and the assignee are loaded with the pack.
                EFS = db.FormsEFS_2023.Include(x => x.Insurer).ThenInclude(x => x.DictionaryOrgType).Include(x => x.Assignee).First(x => x.ID == id);
                // The events and their types are loaded with each row because getTDElement writes
                // the event type's Code.
                var tds = db.FormsSZV_TD_2020_Staff.Include(x => x.Staff)
                    .Include(x => x.FormsSZV_TD_2020_Staff_Events).ThenInclude(x => x.FormsSZV_TD_2020_TypesOfEvents)
                    .Where(x => td_ids.Contains(x.ID)).ToList();
                var stajs = db.FormsSZV_STAJ_2023.Include(x => x.Staff).Include(x => x.FormsSZV_STAJ_2023_StajOsn).ThenInclude(x => x.FormsSZV_STAJ_2023_StajLgot)
                    .Where(x => staj_ids.Contains(x.ID)).ToList();
                // siozp flattens the staff rows of every chosen period into one list.
                var periods = db.FormsZP_Razd_1.Include(x => x.FormsZP_Razd_1_Staff).ThenInclude(x => x.Staff).Where(x => zp_ids.Contains(x.ID)).ToList();
                siozp = periods.SelectMany(x => x.FormsZP_Razd_1_Staff).ToList();

                // Employees come from all three sources, with null Staff skipped and duplicates
                // merged by ID, then sorted by full name. An employee with one SZV-TD row and two
                // SZV-STAJ rows appears once.
                var staffList = tds.Select(x => x.Staff).Concat(stajs.Select(x => x.Staff)).Concat(siozp.Select(x => x.Staff))
                    .Where(x => x != null).GroupBy(x => x.ID).Select(x => x.First())
                    .OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ThenBy(x => x.MiddleName).ToList();

                // A missing status or citizenship stops the save, while a missing birth date only
                // asks, below.
                if (staffList.Any(x => x.DictionaryStatusZLID == null))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Есть сотрудники, для которых не указано обязательное поле 'Статус застрахованного лица'!", "Ok");
                    return;
                }
                if (staffList.Any(x => x.CountriesID == null))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Есть сотрудники, для которых не указано обязательное поле 'Гражданство'!", "Ok");
                    return;
                }
                // The question is asked only when some birth date is missing; a false result from
                // ConfirmContinueBirthDateAsync stops without writing.
                if (staffList.Any(x => x.DateBirth == null) && !await ConfirmContinueBirthDateAsync())
                    return;

                // Each namespace gets its prefix once on the root element, so elements built in
                // the helpers share those prefixes.
                XNamespace pfr = "http://пф.рф/ЕФС-1/2022-09-22";
                XNamespace УТ2 = "http://пф.рф/УТ/2023-01-10";
                XNamespace ЕФС = "http://пф.рф/ВС/ЕФС/2022-09-22";
                XNamespace ВС2 = "http://пф.рф/ВС/типы/2017-10-23";
                XNamespace АФ = "http://пф.рф/АФ/2023-01-10";
                XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";

                var insurer = EFS.Insurer;
                string regnum = Utils.ParseRegNum(insurer.RegNum);
                // The number chosen here goes both into the file name and into the Страхователь
                // element.
                if (regnum.Length == 10) regnum = Utils.ParseRegNum(insurer.RegNumOld);
                // The same GUID names the file and fills the GUID element of the service block,
                // which ties the two together.
                var uuidFile = Guid.NewGuid();
                // With the check box set, the territorial office code follows the reg. number in
                // the file name, as in the other writers: СФР_РегНомер_КодТОПФР_ЕФС-1_дата_GUID.XML.
                string fileName = string.Format("{0}_{1}{2}_ЕФС-1_{3}_{4}.XML", Options.ecpcheck ? "СФР" : "ПФР", regnum,
                    useCodCheckBox && !string.IsNullOrWhiteSpace(codeTOPFRTextBox) ? "_" + codeTOPFRTextBox.Trim() : "", DateTime.Now.ToString("yyyyMMdd"), uuidFile);

                // The insurer is the first child; the assignee, when present, follows it and comes
                // before the СЗВ list.
                XElement report = new XElement(pfr + "ЕФС-1", getInsurerElement(pfr + "Страхователь", insurer, regnum, УТ2, ЕФС));
                if (EFS.Assignee != null)
                    report.Add(getInsurerElement(pfr + "СтраховательЗаКоторого", EFS.Assignee, Utils.ParseRegNum(EFS.Assignee.RegNum), УТ2, ЕФС));

                // Collects one ЗЛ per employee of staffList.
                XElement list = new XElement(pfr + "СЗВ");
                // Each ЗЛ holds that employee's SZV-TD, SZV-STAJ and СЗПГос elements, in that
                // order and only for that employee's records.
                foreach (var staff in staffList)
                {
                    XElement zl = getStaffElement(staff, pfr, УТ2);
                    foreach (var td in tds.Where(x => x.StaffID == staff.ID))
                        zl.Add(getTDElement(td, pfr, ЕФС));
                    foreach (var staj in stajs.Where(x => x.StaffID == staff.ID))
                        zl.Add(getStajElement(staj, pfr, УТ2, ЕФС, ВС2));
                    // A period counts for an employee when any of its staff rows belongs to that
                    // employee; the whole period is passed together with the employee.
                    foreach (var period in periods.Where(x => x.FormsZP_Razd_1_Staff.Any(s => s.StaffID == staff.ID)))
                        zl.Add(getSZPGOSElement(period, staff, pfr, УТ2, ЕФС, ВС2));
                    list.Add(zl);
                }
                // When only ДНП, ДСВ or ОСС rows are ticked, the list is empty and is left out.
                if (list.HasElements) report.Add(list);
                // These records are loaded only here, after the employee checks have passed.
                foreach (var dnp in db.FormsDNP_2023.Include(x => x.FormsDNP_2023_OSN).ThenInclude(x => x.FormsDNP_2023_OUT).Where(x => dnp_ids.Contains(x.ID)).ToList())
                    report.Add(getDNPElement(dnp, pfr, ЕФС));
                foreach (var dsv in db.FormsDSW_2023.Include(x => x.FormsDSW_2023_Staff).Where(x => dsv_ids.Contains(x.ID)).ToList())
                    report.Add(getDSVElement(dsv, pfr, УТ2));
                foreach (var oss in db.FormsOSS_2023.Include(x => x.DictionaryKvartal).Include(x => x.DictionaryOBType).Include(x => x.FormsOSS_2023_VED).Include(x => x.FormsOSS_2023_ISV).Include(x => x.FormsOSS_2023_RPO).Where(x => oss_ids.Contains(x.ID)).ToList())
                    report.Add(getOSSElement(oss, pfr));

                // Name parts are added only when they are not blank, and an empty Руководитель is
                // left out entirely.
                XElement boss = new XElement(pfr + "Руководитель");
                XElement bossName = new XElement(УТ2 + "ФИО");
                if (!string.IsNullOrWhiteSpace(EFS.ConfirmLastName)) bossName.Add(new XElement(УТ2 + "Фамилия", EFS.ConfirmLastName.Trim()));
                if (!string.IsNullOrWhiteSpace(EFS.ConfirmFirstName)) bossName.Add(new XElement(УТ2 + "Имя", EFS.ConfirmFirstName.Trim()));
                if (!string.IsNullOrWhiteSpace(EFS.ConfirmMiddleName)) bossName.Add(new XElement(УТ2 + "Отчество", EFS.ConfirmMiddleName.Trim()));
                if (bossName.HasElements) boss.Add(bossName);
                if (!string.IsNullOrWhiteSpace(EFS.ConfirmDolgn)) boss.Add(new XElement(УТ2 + "Должность", EFS.ConfirmDolgn.Trim()));
                if (boss.HasElements) report.Add(boss);
                // The filling date is written as yyyy-MM-dd.
                report.Add(new XElement(pfr + "ДатаЗаполнения", EFS.DateFilling.ToString("yyyy-MM-dd")));

                // The root name follows Options.ecpcheck in the same way as the file-name prefix.
                // ДатаВремя carries the local offset through zzz, for example +03:00.
                XDocument doc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                    new XElement(pfr + (Options.ecpcheck ? "ЭДСФР" : "ЭДПФР"),
                        new XAttribute(XNamespace.Xmlns + "УТ2", УТ2.NamespaceName),
                        new XAttribute(XNamespace.Xmlns + "ЕФС", ЕФС.NamespaceName),
                        new XAttribute(XNamespace.Xmlns + "ВС2", ВС2.NamespaceName),
                        new XAttribute(XNamespace.Xmlns + "АФ", АФ.NamespaceName),
                        new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName),
                        report,
                        new XElement(pfr + "СлужебнаяИнформация",
                            new XElement(АФ + "GUID", uuidFile),
                            new XElement(АФ + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")),
                            new XElement(АФ + "ПрограммаПодготовки", "Документы ПУ v" + Assembly.GetExecutingAssembly().GetName().Version))));

                string newPath = Path.Combine(pathBrowser, fileName);
                // A fresh GUID in the name makes a clash unlikely; an existing file with that name
                // is deleted before writing.
                if (File.Exists(newPath)) File.Delete(newPath);
                // UTF8Encoding(false) writes no byte-order mark; the XML declaration states UTF-8.
                using (var writer = new System.Xml.XmlTextWriter(newPath, new System.Text.UTF8Encoding(false)))
                {
                    writer.Formatting = System.Xml.Formatting.Indented;
                    doc.Save(writer);
                }
                // The written path is kept and the settings are saved so the file can be shown
                // afterwards; ShowXMLVisible reveals that option.
                pathBrowserXML = newPath;
                Save_Settings();
                ShowXMLVisible = true;
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "XML-файл успешно сохранен по указанному пути! ", "Ok");
            }
            catch (Exception ex)
            {
                log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod().Name}_{ex.Message}");
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При формировании XML-файла произошла ошибка: " + ex.Message, "Ok");
            }
        }

        /// <summary>ДНП (section 2): the year, type and totals with the bases and their work codes, as the pack window and the printed section show them.</summary>
        private XElement getDNPElement(FormsDNP_2023 dnp, XNamespace pfr, XNamespace ЕФС)
        {
            // The period and the type come first, followed by the optional correction year, the
            // bases and finally the totals.
            XElement el = new XElement(pfr + "ДНП",
                new XElement(pfr + "ОтчетныйПериод", dnp.Year),
                new XElement(pfr + "Тип", dnp.Code));
            if (dnp.YearKor != null) el.Add(new XElement(pfr + "КоррОтмПериод", dnp.YearKor));
            foreach (var osn in dnp.FormsDNP_2023_OSN)
            {
                // Text fields are trimmed; a null value gives an empty element rather than leaving
                // it out.
                XElement o = new XElement(pfr + "Основание",
                    new XElement(pfr + "СтруктурноеПодразделение", osn.Department?.Trim()),
                    new XElement(pfr + "Профессия", osn.Profession?.Trim()),
                    new XElement(pfr + "КоличествоШтат", Utils.decToStr(osn.StaffCountShtat)),
                    new XElement(pfr + "КоличествоФакт", osn.StaffCountFakt),
                    new XElement(pfr + "ХарактерРабот", osn.VidRabotFakt?.Trim()),
                    new XElement(pfr + "Документы", osn.DocsName?.Trim()));
                foreach (var o2 in osn.FormsDNP_2023_OUT)
                {
                    // Only filled codes are added to ОУТ; when all three are empty the ОУТ is
                    // written empty.
                    XElement code = new XElement(ЕФС + "ОУТ");
                    if (!string.IsNullOrEmpty(o2.OsobUslTrudaCode)) code.Add(new XElement(ЕФС + "Код", o2.OsobUslTrudaCode));
                    if (!string.IsNullOrEmpty(o2.CodePosition)) code.Add(new XElement(ЕФС + "ПозицияСписка", o2.CodePosition));
                    if (!string.IsNullOrEmpty(o2.UslDosrNazn)) code.Add(new XElement(ЕФС + "ВЛ", o2.UslDosrNazn));
                    o.Add(code);
                }
                el.Add(o);
            }
            // Headcount totals come after all the bases.
            el.Add(new XElement(pfr + "ВсегоШтат", Utils.decToStr(dnp.StaffCountShtat)), new XElement(pfr + "ВсегоФакт", dnp.StaffCountFakt));
            return el;
        }

        /// <summary>ДСВ (section 3): one payment order with the contributions of each employee.</summary>
        private XElement getDSVElement(FormsDSW_2023 dsv, XNamespace pfr, XNamespace УТ2)
        {
            // Both payment dates are written as yyyy-MM-dd inside ПлатежноеПоручение.
            XElement el = new XElement(pfr + "ДСВ",
                new XElement(pfr + "Год", dsv.YEAR),
                new XElement(pfr + "НомерВГоду", dsv.NUM),
                new XElement(pfr + "ПлатежноеПоручение",
                    new XElement(pfr + "Номер", dsv.NUMBERPAYMENT),
                    new XElement(pfr + "Дата", dsv.DATEPAYMENT.ToString("yyyy-MM-dd")),
                    new XElement(pfr + "ДатаИсполнения", dsv.DATEEXECUTPAYMENT.ToString("yyyy-MM-dd"))));
            // Find returns a Staff the context already tracks, such as one loaded by the earlier
            // queries, without querying again.
            foreach (var st in dsv.FormsDSW_2023_Staff)
            {
                // Staff is not mapped on this row; it is looked up by StaffID, as the print does.
                st.Staff ??= db.Staff.Find(st.StaffID);
                // A blank middle name gives null content, which XElement skips, so Отчество is
                // left out.
                XElement zl = new XElement(pfr + "ЗЛ",
                    new XElement(УТ2 + "СНИЛС", Utils.ParseSNILS(st.Staff.InsuranceNumber, st.Staff.ControlNumber)),
                    new XElement(УТ2 + "ФИО",
                        new XElement(УТ2 + "Фамилия", st.Staff.LastName?.Trim()),
                        new XElement(УТ2 + "Имя", st.Staff.FirstName?.Trim()),
                        string.IsNullOrWhiteSpace(st.Staff.MiddleName) ? null : new XElement(УТ2 + "Отчество", st.Staff.MiddleName.Trim())));
                // A null sum leaves out its element, while a zero sum is written.
                if (st.SUMFEEPFR_EMPLOYERS != null) zl.Add(new XElement(pfr + "ВзносыРаботника", Utils.decToStr(st.SUMFEEPFR_EMPLOYERS)));
                if (st.SUMFEEPFR_PAYER != null) zl.Add(new XElement(pfr + "ВзносыРаботодателя", Utils.decToStr(st.SUMFEEPFR_PAYER)));
                el.Add(zl);
            }
            return el;
        }

        /// <summary>ОСС (sections 4 and 5): the totals by period, the base by kind of activity, separate units and examinations, as EFS_OSS_Edit keeps them.</summary>
        private XElement getOSSElement(FormsOSS_2023 oss, XNamespace pfr)
        {
            // The row helper turns every null into 0 and always writes the five period values in
            // the same order, so row("База", 100, null, …) writes 0 for ЗаПоследниеТриМесяца.
            XElement row(string name, decimal? fromStart, decimal? onStart, decimal? first, decimal? second, decimal? third) =>
                new XElement(pfr + name,
                    new XElement(pfr + "СНачалаГода", Utils.decToStr(fromStart ?? 0)),
                    new XElement(pfr + "ЗаПоследниеТриМесяца", Utils.decToStr(onStart ?? 0)),
                    new XElement(pfr + "Месяц1", Utils.decToStr(first ?? 0)),
                    new XElement(pfr + "Месяц2", Utils.decToStr(second ?? 0)),
                    new XElement(pfr + "Месяц3", Utils.decToStr(third ?? 0)));
            // Booleans are written as 1 or 0. An unloaded dictionary entry gives an empty Код or
            // ТипБазы element.
            XElement el = new XElement(pfr + "ОСС",
                new XElement(pfr + "НомерКорректировки", oss.KorNum),
                new XElement(pfr + "ОтчетныйПериод", new XElement(pfr + "Код", oss.DictionaryKvartal?.Code), new XElement(pfr + "Год", oss.Year)),
                new XElement(pfr + "ПрекращениеДеятельности", oss.Likvid ? 1 : 0),
                new XElement(pfr + "СреднесписочнаяЧисленность", oss.CountSr),
                new XElement(pfr + "ЧисленностьЗастрахованных", oss.CountOSS),
                new XElement(pfr + "ЧисленностьИнвалидов", oss.CountInv ?? 0),
                new XElement(pfr + "ЧисленностьВредныеОпасные", oss.CountOpas ?? 0),
                new XElement(pfr + "ТипБазы", oss.DictionaryOBType?.Code),
                row("СуммыВыплат", oss.RSOtherFromStart, oss.RSOtherOnStart, oss.RSOtherFirst, oss.RSOtherSecond, oss.RSOtherThird),
                row("НеОблагаемые", oss.RSNeoblFromStart, oss.RSNeoblOnStart, oss.RSNeoblFirst, oss.RSNeoblSecond, oss.RSNeoblThird),
                row("База", oss.RSBazaFromStart, oss.RSBazaOnStart, oss.RSBazaFirst, oss.RSBazaSecond, oss.RSBazaThird),
                row("ВыплатыИнвалидам", oss.RSInvFromStart, oss.RSInvOnStart, oss.RSInvFirst, oss.RSInvSecond, oss.RSInvThird),
                new XElement(pfr + "Тариф", Utils.decToStr(oss.RSTarif)),
                new XElement(pfr + "Скидка", Utils.decToStr(oss.RSDiscount)),
                new XElement(pfr + "Надбавка", Utils.decToStr(oss.RSRaise)),
                row("Исчислено", oss.RSStrVzFromStart, oss.RSStrVzOnStart, oss.RSStrVzFirst, oss.RSStrVzSecond, oss.RSStrVzThird));
            // One ВЭД per activity row, each with its base, its payments to disabled people and
            // its computed amounts.
            foreach (var ved in oss.FormsOSS_2023_VED)
                el.Add(new XElement(pfr + "ВЭД",
                    new XElement(pfr + "КодОКВЭД", ved.OKWED), new XElement(pfr + "Наименование", ved.Name),
                    new XElement(pfr + "СтруктурноеПодразделение", ved.Department), new XElement(pfr + "СКЭ", ved.SKE ? 1 : 0),
                    new XElement(pfr + "Тариф", Utils.decToStr(ved.Tarif)),
                    row("База", ved.FromStart, ved.OnStart, ved.First, ved.Second, ved.Third),
                    row("ВыплатыИнвалидам", ved.FromStartInv, ved.OnStartInv, ved.FirstInv, ved.SecondInv, ved.ThirdInv),
                    row("Исчислено", ved.IsFromStart, ved.IsOnStart, ved.IsFirst, ved.IsSecond, ved.IsThird)));
            // ИСВ rows pass null for the last-three-months value, so that element is always 0
            // there.
            foreach (var isv in oss.FormsOSS_2023_ISV)
                el.Add(new XElement(pfr + "ИСВ",
                    new XElement(pfr + "РегНомер", isv.RegNum), new XElement(pfr + "ИНН", isv.INN), new XElement(pfr + "КПП", isv.KPP),
                    new XElement(pfr + "КодОКВЭД", isv.OKWED), new XElement(pfr + "Работников", isv.RabAll ?? 0), new XElement(pfr + "Инвалидов", isv.RabInv ?? 0),
                    new XElement(pfr + "Тариф", Utils.decToStr(isv.Tarif ?? 0)),
                    new XElement(pfr + "Скидка", Utils.decToStr(isv.Discount)), new XElement(pfr + "Надбавка", Utils.decToStr(isv.Raise)),
                    row("База", isv.FromStartRab, null, isv.FirstRab, isv.SecondRab, isv.ThirdRab),
                    row("ВыплатыИнвалидам", isv.FromStartInv, null, isv.FirstInv, isv.SecondInv, isv.ThirdInv)));
            // Every count in an РПО row writes 0 when it is null.
            foreach (var rpo in oss.FormsOSS_2023_RPO)
                el.Add(new XElement(pfr + "РПО",
                    new XElement(pfr + "ВсегоРаботников", rpo.CountAll ?? 0), new XElement(pfr + "ПодлежатМО", rpo.CountMO ?? 0),
                    new XElement(pfr + "РабочихМест", rpo.AllPlaces ?? 0), new XElement(pfr + "ПрошлиСОУТ", rpo.OcenkaAll ?? 0),
                    new XElement(pfr + "Класс1", rpo.Class1 ?? 0), new XElement(pfr + "Класс2", rpo.Class2 ?? 0),
                    new XElement(pfr + "Класс31", rpo.Class31 ?? 0), new XElement(pfr + "Класс32", rpo.Class32 ?? 0),
                    new XElement(pfr + "Класс33", rpo.Class33 ?? 0), new XElement(pfr + "Класс34", rpo.Class34 ?? 0),
                    new XElement(pfr + "Класс4", rpo.Class4 ?? 0)));
            return el;
        }

        /// <summary>Страхователь / СтраховательЗаКоторого as the SZV-TD writer gives them for ЕФС-1.</summary>
        private XElement getInsurerElement(XName name, Insurer insurer, string regnum, XNamespace УТ2, XNamespace ЕФС)
        {
            // The name is chosen as in the printed forms; TypePayer 0 uses the short name or falls
            // back to the full name.
            string empName = insurer.TypePayer == 0
                ? (!string.IsNullOrEmpty(insurer.NameShort) ? insurer.NameShort : insurer.Name ?? "")
                : insurer.LastName + " " + insurer.FirstName + " " + insurer.MiddleName;
            // The name is cut to 255 characters before trimming, so a 300-character name keeps its
            // first 255 characters and may end up shorter after Trim.
            if (empName.Length > 255) empName = empName.Substring(0, 255);
            XElement el = new XElement(name,
                new XElement(ЕФС + "РегНомер", regnum),
                new XElement(ЕФС + "Наименование", empName.Trim()),
                new XElement(УТ2 + "ИНН", insurer.INN ?? ""));
            // The КПП is limited to its first 9 characters.
            if (!string.IsNullOrEmpty(insurer.KPP)) el.Add(new XElement(УТ2 + "КПП", insurer.KPP.Substring(0, Math.Min(9, insurer.KPP.Length))));
            if (!string.IsNullOrEmpty(insurer.OKFS)) el.Add(new XElement(ЕФС + "ОКФС", insurer.OKFS));
            if (!string.IsNullOrEmpty(insurer.OKOGU)) el.Add(new XElement(ЕФС + "ОКОГУ", insurer.OKOGU));
            if (!string.IsNullOrEmpty(insurer.OKPO)) el.Add(new XElement(ЕФС + "ОКПО", insurer.OKPO));
            if (!string.IsNullOrEmpty(insurer.OKWED)) el.Add(new XElement(УТ2 + "КодПоОКВЭД", insurer.OKWED));
            // The ОГРН takes precedence, and the ОГРНИП is written only when the ОГРН is empty.
            if (!string.IsNullOrEmpty(insurer.EGRUL)) el.Add(new XElement(ЕФС + "ОГРН", insurer.EGRUL));
            else if (!string.IsNullOrEmpty(insurer.EGRIP)) el.Add(new XElement(ЕФС + "ОГРНИП", insurer.EGRIP));
            // Only digits are kept, so "(123) 45-67" becomes "1234567".
            if (!string.IsNullOrEmpty(insurer.PhoneContact)) el.Add(new XElement(УТ2 + "Телефон", new string(insurer.PhoneContact.Where(char.IsDigit).ToArray())));
            if (!string.IsNullOrEmpty(insurer.Mail)) el.Add(new XElement(УТ2 + "АдресЭлПочты", insurer.Mail));
            return el;
        }

        /// <summary>Subsection 1.1 of one employee: statements and labour events, as in the SZV-TD writer's ЕФС-1 branch.</summary>
        private XElement getTDElement(FormsSZV_TD_2020_Staff emp, XNamespace pfr, XNamespace ЕФС)
        {
            // Builds СЗВ-ТД from the statements block and the ТД events block; either block is
            // left out when it is empty.
            XElement szv = new XElement(pfr + "СЗВ-ТД");
            XElement zayavs = new XElement(pfr + "Заявления");
            // A null or 0 status is written as 1, and any other value is written as stored.
            if (emp.ZayavOProdoljDate != null)
                zayavs.Add(new XElement(pfr + "ЗаявлениеОПродолжении",
                    new XElement(pfr + "Дата", emp.ZayavOProdoljDate.Value.ToString("yyyy-MM-dd")),
                    new XElement(pfr + "СтатусЗаявленияОПродолжении", emp.ZayavOProdoljState is null or 0 ? 1 : emp.ZayavOProdoljState)));
            if (emp.ZayavOPredostDate != null)
                zayavs.Add(new XElement(pfr + "ЗаявлениеОПредоставлении",
                    new XElement(pfr + "Дата", emp.ZayavOPredostDate.Value.ToString("yyyy-MM-dd")),
                    new XElement(pfr + "СтатусЗаявленияОПредоставлении", emp.ZayavOPredostState is null or 0 ? 1 : emp.ZayavOPredostState)));
            if (zayavs.HasElements) szv.Add(zayavs);

            XElement td = new XElement(pfr + "ТД");
            // Events are written in date order.
            foreach (var ev in emp.FormsSZV_TD_2020_Staff_Events.OrderBy(x => x.DateOfEvent))
            {
                // An annulled event becomes a МероприятиеОтменяемое with its own small tag set and
                // nothing else; a null AnnuleDate gives an empty ДатаОтмены.
                if (ev.Annuled == true)
                {
                    XElement an = new XElement(ЕФС + "МероприятиеОтменяемое",
                        new XElement(ЕФС + "UUID", ev.UUID),
                        new XElement(ЕФС + "ДатаМероприятия", ev.DateOfEvent.ToString("yyyy-MM-dd")),
                        new XElement(ЕФС + "ДатаОтмены", ev.AnnuleDate?.ToString("yyyy-MM-dd") ?? ""),
                        new XElement(ЕФС + "Вид", ev.FormsSZV_TD_2020_TypesOfEvents.Code));
                    if (!string.IsNullOrEmpty(ev.NorthRegion)) an.Add(new XElement(ЕФС + "РаботаКС", ev.NorthRegion.Trim()));
                    an.Add(new XElement(ЕФС + "ЯвляетсяСовместителем", ev.Sovmestitel));
                    td.Add(an);
                    continue;
                }
                XElement e = new XElement(pfr + "Мероприятие",
                    new XElement(ЕФС + "UUID", ev.UUID),
                    new XElement(ЕФС + "Дата", ev.DateOfEvent.ToString("yyyy-MM-dd")),
                    new XElement(ЕФС + "Вид", ev.FormsSZV_TD_2020_TypesOfEvents.Code));
                // The add helper skips null or empty values and trims the rest.
                void add(string tag, string value) { if (!string.IsNullOrEmpty(value)) e.Add(new XElement(ЕФС + tag, value.Trim())); }
                add("РаботаКС", ev.NorthRegion);
                add("Сведения", ev.Svedenia);
                add("Должность", ev.Dolgn);
                // ЯвляетсяСовместителем is always written, even when the optional fields around it
                // are skipped.
                e.Add(new XElement(ЕФС + "ЯвляетсяСовместителем", ev.Sovmestitel));
                add("ВидПР", ev.VydPoruchRaboty);
                add("СтруктурноеПодразделение", ev.Department);
                add("КодВФ", ev.KodVypFunc);
                add("КодВФпоОКЗ", ev.KodVypFuncOKZ);
                // A dismissal basis is written only when both the reason ID and the loaded reason
                // are present.
                if (ev.PrichinaID != null && ev.DictionaryReasonFired != null)
                {
                    XElement osn = new XElement(ЕФС + "ОснованиеУвольнения", new XElement(ЕФС + "КодПричиныУвольнения", ev.DictionaryReasonFired.Code));
                    void addOsn(string tag, string value) { if (!string.IsNullOrEmpty(value)) osn.Add(new XElement(ЕФС + tag, value.Trim())); }
                    // The detailed fields are used when any of the five is filled. Абзац alone
                    // does not count and is written only alongside them; otherwise Statya and
                    // Punkt are used.
                    if (!string.IsNullOrEmpty(ev.OsnUvolName) || !string.IsNullOrEmpty(ev.OsnUvolStartya) || !string.IsNullOrEmpty(ev.OsnUvolChyast) || !string.IsNullOrEmpty(ev.OsnUvolPunkt) || !string.IsNullOrEmpty(ev.OsnUvolPodPunkt))
                    {
                        addOsn("НормативныйДокумент", ev.OsnUvolName);
                        addOsn("Статья", ev.OsnUvolStartya);
                        addOsn("Часть", ev.OsnUvolChyast);
                        addOsn("Пункт", ev.OsnUvolPunkt);
                        addOsn("Подпункт", ev.OsnUvolPodPunkt);
                        addOsn("Абзац", ev.OsnUvolParagraph);
                    }
                    else
                    {
                        addOsn("Статья", ev.Statya);
                        addOsn("Пункт", ev.Punkt);
                    }
                    e.Add(osn);
                }
                add("Причина", ev.Prichina);
                if (ev.DateFrom != null) e.Add(new XElement(ЕФС + "ДатаС", ev.DateFrom.Value.ToString("yyyy-MM-dd")));
                if (ev.DateTo != null) e.Add(new XElement(ЕФС + "ДатаПо", ev.DateTo.Value.ToString("yyyy-MM-dd")));
                // Two document slots are checked, and a slot with an empty name is skipped. A null
                // date gives an empty Дата, and Серия appears only when it is filled.
                foreach (var (name, date, ser, num) in new[] { (ev.OsnName1, ev.OsnDate1, ev.OsnSer1, ev.OsnNum1), (ev.OsnName2, ev.OsnDate2, ev.OsnSer2, ev.OsnNum2) })
                {
                    if (string.IsNullOrEmpty(name)) continue;
                    e.Add(new XElement(ЕФС + "Основание",
                        new XElement(ЕФС + "Наименование", name.Trim()),
                        new XElement(ЕФС + "Дата", date?.ToString("yyyy-MM-dd") ?? ""),
                        !string.IsNullOrEmpty(ser) ? new XElement(ЕФС + "Серия", ser.Trim()) : null,
                        new XElement(ЕФС + "Номер", num?.Trim() ?? "")));
                }
                td.Add(e);
            }
            // An empty ТД is dropped, but СЗВ-ТД is still returned even when it has no children.
            if (td.HasElements) szv.Add(td);
            return szv;
        }
    }
}
