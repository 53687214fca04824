/*
 * Imports one SZV-ISH XML package into the database. It finds or creates the Insurer from the
 * Страхователь block and saves one FormsODV_1_2017 header built from the ОДВ-1 block. It then
 * turns every СЗВ-ИСХ element into a FormsSZV_ISH_2017 row with its Выплаты, ВыплатыДТ and
 * СтажевыйПериод children. Staff rows not yet stored for that insurer are inserted first, in
 * batches, so the record pass can find each one by its zero-padded SNILS and link it by ID. Both
 * passes share class state (db, doc, errList, the reference lists, cnt_records_imported, bw and
 * the option flags) and run inside one optional transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.EntityFrameworkCore;
using PU.Models;
using PU.Classes;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel
    {
        /// <summary>
        /// Returns true when the package is processed to the end, and false when it is cancelled or
        /// fails. Errors in single records are added to errList and do not change the result. An
        /// exception outside the per-record loop, such as a missing Страхователь, ОДВ-1 or
        /// ОтчетныйПериод element, is caught at the bottom, logged against row.name and makes the
        /// result false.
        /// </summary>
        private bool ImportXML_SZV_ISH(FileViewModel row)
        {
            string xmlpath = row.path;
            bool import = true;
            try
            {
                // The parsed document is kept in the shared doc field. Element lookups below pass
                // plain names with no namespace, so they match only elements that carry none once
                // StripNamespaces has run.
                doc = LoadXmlDocument(xmlpath);
                StripNamespaces(doc);
                XElement tmp = doc.Root;

                // With transactionCheckBox off the using variable is null, which C# allows, and
                // each SaveChanges below commits on its own. With it on, the transaction is
                // committed at the end or on cancellation. Leaving the block through an exception
                // disposes it without a commit, so the work is rolled back.
                using (var transaction = transactionCheckBox ? db.Database.BeginTransaction() : null)
                {
                    // First throws when no Страхователь element exists; the exception reaches the
                    // outer catch and fails the whole import.
                    tmp = doc.Descendants().First(x => x.Name.LocalName == "Страхователь");
                    var regnum = tmp.Element("РегНомер").Value;
                    // Every dash is removed before the number is compared with Insurer.RegNum,
                    // e.g. "087-001-000123" becomes "087001000123".
                    while (regnum.Contains("-"))
                    {
                        regnum = regnum.Remove(regnum.IndexOf('-'), 1);
                    }
                    var name = "";
                    var inn = "";
                    var kpp = "";
                    // typePayer is never read from the XML. A new insurer therefore gets 0, and
                    // with updateInsData set an existing insurer with any other value is reset to
                    // 0.
                    byte typePayer = 0;

                    // Missing Наименование, КПП or ИНН elements leave empty strings, which are
                    // then written to the insurer like any other value.
                    if (tmp.Element("Наименование") != null)
                    {
                        name = tmp.Element("Наименование").Value;
                    }
                    if (tmp.Element("КПП") != null)
                    {
                        kpp = tmp.Element("КПП").Value;
                    }
                    if (tmp.Element("ИНН") != null)
                    {
                        inn = tmp.Element("ИНН").Value;
                    }

                    Insurer ins = new Insurer();
                    // Insurers are matched by the cleaned registration number alone; if several
                    // rows share it, First takes the first one the query returns.
                    if (db.Insurer.Any(x => x.RegNum == regnum))
                    {
                        ins = db.Insurer.First(x => x.RegNum == regnum);
                        // With updateInsData off, an existing insurer is used as it is. With it
                        // on, each field is compared, and the row is saved only when at least one
                        // of them differs.
                        if (updateInsData)
                        {
                            var changed = false;
                            if (typePayer != ins.TypePayer)
                            {
                                ins.TypePayer = typePayer;
                                changed = true;
                            }
                            if (ins.NameShort != name)
                            {
                                ins.NameShort = name;
                                changed = true;
                            }
                            // Name is filled only when it is empty, while NameShort is always
                            // overwritten with the XML value, so a stored full name survives the
                            // import.
                            if (String.IsNullOrEmpty(ins.Name))
                            {
                                ins.Name = name;
                                changed = true;
                            }
                            if (ins.RegNum != regnum)
                            {
                                ins.RegNum = regnum;
                                changed = true;
                            }
                            if (ins.INN != inn)
                            {
                                ins.INN = inn;
                                changed = true;
                            }
                            if (ins.KPP != kpp)
                            {
                                ins.KPP = kpp;
                                changed = true;
                            }

                            if (changed)
                            {
                                db.Entry(ins).State = EntityState.Modified;
                                db.SaveChanges();
                            }
                        }
                    }
                    else
                    {
                        // A new insurer is saved at once so the database assigns the ID that
                        // forms.InsurerID and every new Staff row use below.
                        ins.TypePayer = typePayer;
                        ins.NameShort = name;
                        ins.Name = name;
                        ins.RegNum = regnum;
                        ins.INN = inn;
                        ins.KPP = kpp;
                        db.Insurer.Add(ins);
                        db.SaveChanges();
                    }

                    // ОДВ-1
                    XElement odv = doc.Descendants().First(x => x.Name.LocalName == "ОДВ-1");

                    // The ОДВ-1 header is built fully in memory, including its ОснованияДНП
                    // children. It is then saved with one SaveChanges so forms.ID exists before
                    // any FormsSZV_ISH_2017 row refers to it.
                    FormsODV_1_2017 forms = new FormsODV_1_2017();
                    forms.InsurerID = ins.ID;
                    // TryParse leaves 0 when Тип is not a number or lies outside 0–255; the if
                    // leaves 0 when Тип is absent.
                    byte type = 0;
                    if (odv.Element("Тип") != null)
                    {
                        byte.TryParse(odv.Element("Тип").Value.ToString(), out type);
                    }
                    forms.TypeInfo = type;
                    forms.TypeForm = 2; //таблица = 1, многостраничная = 2
                    // ОтчетныйПериод is required: if it is absent, tmp becomes null and the next
                    // line throws into the outer catch.
                    tmp = odv.Element("ОтчетныйПериод");
                    short year = 0;
                    if (tmp.Element("Год") != null)
                    {
                        short.TryParse(tmp.Element("Год").Value.ToString(), out year);
                    }
                    forms.Year = year;
                    byte code = 0;
                    if (tmp.Element("Код") != null)
                    {
                        byte.TryParse(tmp.Element("Код").Value.ToString(), out code);
                    }
                    forms.Code = code;
                    // A КоличествоЗЛ that is missing or cannot be parsed as long leaves StaffCount
                    // at 0.
                    long staffCount = 0;

                    if (odv.Element("КоличествоЗЛ") != null)
                    {
                        long.TryParse(odv.Element("КоличествоЗЛ").Value.ToString(), out staffCount);
                    }
                    forms.StaffCount = staffCount;

                    // Without Руководитель none of the Confirm* fields are assigned. With
                    // Руководитель but no ФИО, only ConfirmDolgn is set.
                    if (odv.Element("Руководитель") != null)
                    {
                        tmp = odv.Element("Руководитель");
                        if (tmp.Element("Должность") != null)
                        {
                            forms.ConfirmDolgn = tmp.Element("Должность").Value.ToString();
                        }
                        else { forms.ConfirmDolgn = ""; }
                        if (tmp.Element("ФИО") != null)
                        {
                            tmp = tmp.Element("ФИО");
                            if (tmp.Element("Фамилия") != null)
                            {
                                forms.ConfirmLastName = tmp.Element("Фамилия").Value.ToString();
                            }
                            else { forms.ConfirmLastName = ""; }
                            if (tmp.Element("Имя") != null)
                            {
                                forms.ConfirmFirstName = tmp.Element("Имя").Value.ToString();
                            }
                            else { forms.ConfirmFirstName = ""; }
                            if (tmp.Element("Отчество") != null)
                            {
                                forms.ConfirmMiddleName = tmp.Element("Отчество").Value.ToString();
                            }
                            else { forms.ConfirmMiddleName = ""; }
                        }
                    }
                    // Now is kept only when ДатаЗаполнения is absent. When the element is present
                    // but cannot be parsed, TryParse overwrites datetime with DateTime.MinValue.
                    DateTime datetime = System.DateTime.Now;
                    if (odv.Element("ДатаЗаполнения") != null)
                    {
                        DateTime.TryParse(odv.Element("ДатаЗаполнения").Value.ToString(), out datetime);
                    }
                    forms.DateFilling = datetime;
                    // Section-3 sums are read before the ОснованияДНП groups. Both steps only set
                    // separate fields on forms, so their order does not change the result.
                    readODV_1_Razd3(odv, forms);

                    // Each ОснованияДНП group adds one FormsODV_1_5_2017 per Основание child. The
                    // group's ВсегоШтат and ВсегоФакт are written to the header itself, so with
                    // several groups the last group's totals remain.
                    foreach (XElement node in odv.Descendants().Where(x => x.Name.LocalName == "ОснованияДНП"))
                    {
                        foreach (XElement node1 in node.Elements("Основание"))
                        {
                            FormsODV_1_5_2017 forms_1_5 = new FormsODV_1_5_2017();
                            if (node1.Element("Подразделение") != null)
                            {
                                // The four text fields are passed through checkStringLength with
                                // 200; an absent element gives an empty string rather than null.
                                forms_1_5.Department = checkStringLength(node1.Element("Подразделение").Value.ToString(), 200);
                            }
                            else
                            {
                                forms_1_5.Department = "";
                            }
                            if (node1.Element("ПрофессияДолжность") != null)
                            {
                                forms_1_5.Profession = checkStringLength(node1.Element("ПрофессияДолжность").Value.ToString(), 200);
                            }
                            else
                            {
                                forms_1_5.Profession = "";
                            }
                            if (node1.Element("Описание") != null)
                            {
                                forms_1_5.VidRabotFakt = checkStringLength(node1.Element("Описание").Value.ToString(), 200);
                            }
                            else
                            {
                                forms_1_5.VidRabotFakt = "";
                            }
                            if (node1.Element("Документы") != null)
                            {
                                forms_1_5.DocsName = checkStringLength(node1.Element("Документы").Value.ToString(), 200);
                            }
                            else
                            {
                                forms_1_5.DocsName = "";
                            }
                            // КоличествоШтат goes through Utils.strToDec, while КоличествоФакт is
                            // read directly. A missing КоличествоФакт throws outside the
                            // per-record handler and fails the whole import; a non-numeric one
                            // leaves 0.
                            forms_1_5.StaffCountShtat = Utils.strToDec(node1.Element("КоличествоШтат"));
                            long workAbsCountTotalHours = 0;
                            long.TryParse(node1.Element("КоличествоФакт").Value.ToString(), out workAbsCountTotalHours);
                            forms_1_5.StaffCountFakt = workAbsCountTotalHours;

                            // Each ОУТ child becomes one FormsODV_1_5_2017_OUT. Код is required
                            // and is trimmed before checkStringLength with 10. ПозицияСписка is
                            // optional and stays unset when absent.
                            foreach (XElement node2 in node1.Elements("ОУТ"))
                            {
                                FormsODV_1_5_2017_OUT forms_1_5_2017_OUT = new FormsODV_1_5_2017_OUT();
                                forms_1_5_2017_OUT.OsobUslTrudaCode = checkStringLength(node2.Element("Код").Value.ToString().Trim(), 10);
                                if (node2.Element("ПозицияСписка") != null)
                                {
                                    forms_1_5_2017_OUT.CodePosition = checkStringLength(node2.Element("ПозицияСписка").Value.ToString(), 20);
                                }
                                forms_1_5.FormsODV_1_5_2017_OUT.Add(forms_1_5_2017_OUT);
                            }
                            forms.FormsODV_1_5_2017.Add(forms_1_5);
                        }
                        forms.StaffCountOsobUslShtat = Utils.strToDec(node.Element("ВсегоШтат"));
                        long total_staff_workΕxperience = 0;
                        long.TryParse(node.Element("ВсегоФакт").Value.ToString(), out total_staff_workΕxperience);
                        forms.StaffCountOsobUslFakt = total_staff_workΕxperience;
                    }

                    // This save gives forms its ID, which each FormsSZV_ISH_2017 row stores in
                    // FormsODV_1_2017_ID.
                    db.FormsODV_1_2017.Add(forms);
                    db.SaveChanges();

                    // SZV-ISH
                    var xmlList = doc.Descendants().Where(x => x.Name.LocalName == "СЗВ-ИСХ").ToList();
                    // xmlListCount is the total passed to ReportRecordProgress. It counts every
                    // СЗВ-ИСХ element, including SNILS duplicates, because the record pass below
                    // walks the full list.
                    var xmlListCount = xmlList.Count;
                    var count = 0;

                    var staffRows = new List<staffContainer>();
                    // Keys are num exactly as ParseSNILS_XML returned it, before the PadLeft
                    // applied further down.
                    var insuranceNumSeen = new HashSet<string>();
                    foreach (XElement element in xmlList)
                    {
                        var lastName = element.Element("ФИО") != null ? ((element.Element("ФИО").Element("Фамилия") != null) ? element.Element("ФИО").Element("Фамилия").Value : "") : "";
                        var firstName = element.Element("ФИО") != null ? ((element.Element("ФИО").Element("Имя") != null) ? element.Element("ФИО").Element("Имя").Value : "") : "";
                        var middleName = element.Element("ФИО") != null ? ((element.Element("ФИО").Element("Отчество") != null) ? element.Element("ФИО").Element("Отчество").Value : "") : "";
                        // A missing СНИЛС element is parsed as an empty string, so one candidate
                        // with an empty number can still be collected here.
                        var parsedSnils = Utils.ParseSNILS_XML(element.Element("СНИЛС") != null ? element.Element("СНИЛС").Value.ToString() : "", true);

                        var staffCandidate = new staffContainer
                        {
                            insuranceNum = parsedSnils.num,
                            insID = ins.ID,
                            lastName = lastName,
                            firstName = firstName,
                            middleName = middleName,
                            contrNum = parsedSnils.contrNum,
                            dismissed = 0
                        };
                        // Дедуп внутри текущего пакета: если два сотрудника с одинаковым SNILS в одном XML — оставляем первого.
                        if (insuranceNumSeen.Add(staffCandidate.insuranceNum))
                        {
                            staffRows.Add(staffCandidate);
                        }
                    }

                    // Automatic change detection is turned off for the bulk Staff and form
                    // inserts. Add marks each entity as Added without needing detection, and
                    // detection is switched back on after the final flush.
                    db.ChangeTracker.AutoDetectChangesEnabled = false;

                    // Dolgn names are cached once as a name-to-ID map, so the СтажевыйПериод pass
                    // can link a position without one query per row. Dolgn rows created there are
                    // added to the same map.
                    var dolgnIdByName = ToFirstDictionary(
                        db.Dolgn.AsNoTracking().ToList(),
                        x => x.Name,
                        x => x.ID);

                    // SNILS сотрудников, уже заведённых под этим страхователем.
                    var existingSnilsSet = new HashSet<string>(
                        db.Staff.AsNoTracking()
                            .Where(x => x.InsurerID == ins.ID)
                            .Select(x => x.InsuranceNumber)
                            .ToList());

                    // Candidates whose zero-padded number is already stored under this insurer are
                    // dropped; for example, a parsed "1234567" is checked as "001234567". Only the
                    // rest are inserted.
                    staffRows = staffRows.Where(x => !existingSnilsSet.Contains(x.insuranceNum.PadLeft(9, '0'))).ToList();

                    var newStaffCounter = 0;
                    // Each remaining candidate becomes a Staff row with a 9-digit number, the
                    // insurer's ID and Dismissed 0. FlushAndDetach runs after every 200th row:
                    // with 450 new rows it runs at 200 and 400, and the call after the loop covers
                    // the last 50.
                    foreach (var staffRow in staffRows)
                    {
                        var staff = new Staff
                        {
                            InsuranceNumber = staffRow.insuranceNum.PadLeft(9, '0'),
                            InsurerID = staffRow.insID,
                            LastName = staffRow.lastName,
                            FirstName = staffRow.firstName,
                            MiddleName = staffRow.middleName,
                            ControlNumber = staffRow.contrNum,
                            Dismissed = staffRow.dismissed
                        };
                        db.Staff.Add(staff);
                        newStaffCounter++;
                        // Сохранение порциями по 200 записей.
                        if (newStaffCounter % 200 == 0)
                        {
                            FlushAndDetach(db, ins, forms);
                        }
                    }
                    // The trailing call is skipped when no new staff were found. When the count is
                    // an exact multiple of 200, it runs once more after the last in-loop call.
                    if (staffRows.Count > 0)
                    {
                        FlushAndDetach(db, ins, forms);
                    }

                    // После сохранения новых сотрудников заново читаем всех сотрудников этого страхователя.
                    var staffSnapshot = db.Staff
                        .AsNoTracking()
                        .Where(x => x.InsurerID == ins.ID)
                        .ToList();
                    // staffBySnils is keyed by the stored InsuranceNumber, so lookups below must
                    // pad the parsed number to 9 digits as the insert did. The snapshot is
                    // untracked, so changes made to these objects are not picked up by
                    // SaveChanges.
                    var staffBySnils = ToFirstDictionary(staffSnapshot, x => x.InsuranceNumber, x => x);

                    // Second pass over the full list, duplicates included: each element yields one
                    // FormsSZV_ISH_2017. Any exception inside a record is caught below and logged
                    // with that record's НомерВпачке, and the loop moves on to the next element.
                    foreach (var element in xmlList)
                    {
                        try
                        {
                            // Here СНИЛС is required, and it is parsed with false as the second
                            // argument, unlike the first pass. A missing element throws into the
                            // per-record catch.
                            var xmlSnils = Utils.ParseSNILS_XML(element.Element("СНИЛС").Value.ToString(), false);
                            // When no row matches, staff stays null and the record fails at its
                            // first use of a staff member; the per-record catch reports that
                            // failure.
                            staffBySnils.TryGetValue(xmlSnils.num.PadLeft(9, '0'), out Staff staff);

                            // With updateStaffData set, names from the XML replace stored ones.
                            // Фамилия and Имя must exist under ФИО or the record throws, while a
                            // missing Отчество keeps the stored middle name.
                            if (updateStaffData && (staff != null))
                            {
                                var changed = false;
                                if (staff.LastName != element.Element("ФИО").Element("Фамилия").Value.ToString())
                                {
                                    staff.LastName = element.Element("ФИО").Element("Фамилия").Value.ToString();
                                    changed = true;
                                }
                                if (staff.FirstName != element.Element("ФИО").Element("Имя").Value.ToString())
                                {
                                    staff.FirstName = element.Element("ФИО").Element("Имя").Value.ToString();
                                    changed = true;
                                }
                                if ((element.Element("ФИО").Element("Отчество") != null) &&
                                    staff.MiddleName != element.Element("ФИО").Element("Отчество").Value.ToString())
                                {
                                    staff.MiddleName = element.Element("ФИО").Element("Отчество").Value.ToString();
                                    changed = true;
                                }
                                if (changed)
                                {
                                    // Because the snapshot entity is not tracked, the change is
                                    // written with a direct UPDATE. EF Core sends the {0}..{3}
                                    // values as parameters, and null names are stored as empty
                                    // strings.
                                    db.Database.ExecuteSqlRaw(
                                        "UPDATE Staff SET [LastName] = {0}, [FirstName] = {1}, [MiddleName] = {2} WHERE [ID] = {3}",
                                        staff.LastName ?? "", staff.FirstName ?? "", staff.MiddleName ?? "", staff.ID);
                                }
                            }
                            // An empty SNILS is reported to errList but does not stop the record;
                            // processing continues with the same staff variable.
                            if (String.IsNullOrEmpty(xmlSnils.num))
                            {
                                errList.Add(new ErrList
                                {
                                    name = row.name,
                                    control = element.Element("НомерВпачке").Value.ToString(),
                                    type = staff.LastName + " " + staff.FirstName + " " + staff.MiddleName + ". " +
                                       "Ошибка при загрузке Индивидуальных сведений. " +
                                       "Не указан Страховой номер (СНИЛС) сотрудника." + "\r\n"
                                });
                            }

                            // The record-level Код and Год are parsed strictly with Parse, so a
                            // missing or non-numeric value throws and rejects only this record.
                            // These values can differ from the header's period.
                            byte typeInfo = byte.Parse(element.Element("ОтчетныйПериод").Element("Код").Value.ToString());
                            short year1 = short.Parse(element.Element("ОтчетныйПериод").Element("Год").Value.ToString());
                            // The row is linked by ID to the header, the insurer and the staff
                            // row. All three were saved earlier, which is why the header and staff
                            // inserts come before this loop.
                            var formsSzv = new FormsSZV_ISH_2017();
                            formsSzv.FormsODV_1_2017_ID = forms.ID;
                            formsSzv.InsurerID = ins.ID;
                            formsSzv.StaffID = staff.ID;
                            formsSzv.Year = year1;
                            formsSzv.Code = typeInfo;
                            formsSzv.Dismissed = false;
                            // Dismissed is true only when ДатаУвольнения exists and is non-empty;
                            // the date itself is not stored.
                            if ((element.Element("ДатаУвольнения") != null) && !String.IsNullOrEmpty(element.Element("ДатаУвольнения").Value.ToString()))
                            {
                                formsSzv.Dismissed = true;
                            }
                            // ContractType defaults to 0, and Реквизиты are read only when Договор
                            // is present. A Договор value that is not a byte leaves 0.
                            byte dogType = 0;
                            if (element.Element("Договор") != null)
                            {
                                byte.TryParse(element.Element("Договор").Value.ToString(), out dogType);
                                if (element.Element("Реквизиты") != null)
                                {
                                    if (element.Element("Реквизиты").Element("Номер") != null)
                                    {
                                        formsSzv.ContractNum = element.Element("Реквизиты").Element("Номер").Value.ToString();
                                    }
                                    if (element.Element("Реквизиты").Element("Дата") != null)
                                    {
                                        try
                                        {
                                            // A contract date that cannot be parsed is ignored and
                                            // leaves ContractDate unassigned instead of rejecting
                                            // the record.
                                            formsSzv.ContractDate = DateTime.Parse(element.Element("Реквизиты").Element("Дата").Value.ToString());
                                        }
                                        catch { }
                                    }
                                }
                            }
                            formsSzv.ContractType = dogType;
                            if (element.Element("КодДТ") != null)
                            { formsSzv.DopTarCode = element.Element("КодДТ").Value.ToString(); }
                            else { formsSzv.DopTarCode = ""; }
                            // Each record's DateFilling is the import time, not the header's
                            // ДатаЗаполнения.
                            formsSzv.DateFilling = DateTime.Now;

                            // Only the first Выплаты element is read. Each Период under it becomes
                            // one FormsSZV_ISH_4_2017, linked to a PlatCatList entry through its
                            // Категория code.
                            if (element.Descendants().Any(x => x.Name.LocalName == "Выплаты"))
                            {
                                foreach (XElement node1 in element.Descendants().First(x => x.Name.LocalName == "Выплаты").Descendants().Where(x => x.Name.LocalName == "Период"))
                                {
                                    var platCatList = node1.Descendants().First(x => x.Name.LocalName == "Категория").Value.ToString();
                                    // At the first Период whose Категория is empty or not in
                                    // PlatCatList, an error is logged and break ends the loop.
                                    // Periods added before it stay on formsSzv, later ones are
                                    // skipped, and the record itself is still saved.
                                    if (!PlatCatList.Any(x => x.Code == platCatList))
                                    {
                                        if (String.IsNullOrEmpty(platCatList))
                                        {
                                            errList.Add(new ErrList
                                            {
                                                name = row.name,
                                                control = "",
                                                type = staff.LastName + " " + staff.FirstName + " " + staff.MiddleName + ". " +
                                                    "Ошибка при загрузке данных Раздела 6.4. Не указан Код Категории Плательщика." + "\r\n"
                                            });
                                            break;
                                        }
                                        else
                                        {
                                            errList.Add(new ErrList
                                            {
                                                name = row.name,
                                                control = "",
                                                type = staff.LastName + " " + staff.FirstName + " " + staff.MiddleName + ". " +
                                                   "Ошибка при загрузке данных Раздела 6.4. Указан Код Категории Плательщика - \"" + platCatList + "\", который " +
                                                   "отсутствует в списке доступных категорий в справочнике." + "\r\n"
                                            });
                                            break;
                                        }
                                    }
                                    // The check above ends the loop for unknown codes, so this
                                    // lookup always finds an entry.
                                    var platCat = PlatCatList.FirstOrDefault(x => x.Code == platCatList);
                                    var platCat_Id = platCat.ID;
                                    var forms4 = new FormsSZV_ISH_4_2017();
                                    forms4.PlatCategoryID = platCat_Id;
                                    string Month = node1.Element("Месяц").Value != null ? node1.Element("Месяц").Value.ToString() : "";
                                    forms4.Month = 0;
                                    // Месяц is matched against MonthesList and stored 1-based: a
                                    // value found at index 0 gives 1, and one at index 4 gives 5.
                                    // A value not in the list leaves Month at 0.
                                    if (MonthesList.Any(x => x == Month))
                                    {
                                        byte m = (byte)MonthesList.IndexOf(Month);
                                        m++;
                                        forms4.Month = m;
                                    }
                                    // strToDec receives the XElement itself. The optional
                                    // НеПревышающие and Превышающие blocks fall back to explicit
                                    // zeros when absent.
                                    forms4.SumFeePFR = Utils.strToDec(node1.Element("СуммаВыплат"));

                                    if (node1.Element("НеПревышающие") != null)
                                    {
                                        XElement nepr = node1.Element("НеПревышающие");
                                        forms4.BaseALL = Utils.strToDec(nepr.Element("Всего"));
                                        forms4.BaseGPD = Utils.strToDec(nepr.Element("ПоГПД"));
                                    }
                                    else
                                    {
                                        forms4.BaseALL = 0;
                                        forms4.BaseGPD = 0;
                                    }

                                    if (node1.Element("Превышающие") != null)
                                    {
                                        XElement pr = node1.Element("Превышающие");
                                        forms4.SumPrevBaseALL = Utils.strToDec(pr.Element("Всего"));
                                        forms4.SumPrevBaseGPD = Utils.strToDec(pr.Element("ПоГПД"));
                                    }
                                    else
                                    {
                                        forms4.SumPrevBaseALL = 0;
                                        forms4.SumPrevBaseGPD = 0;
                                    }
                                    formsSzv.FormsSZV_ISH_4_2017.Add(forms4);
                                }
                            }

                            // Начисления sums are copied field by field; without the block, all
                            // seven fields are set to 0.
                            if (element.Element("Начисления") != null)
                            {
                                XElement node2 = element.Element("Начисления");
                                formsSzv.SumFeePFR_Insurer = Utils.strToDec(node2.Element("СВстрахователя"));
                                formsSzv.SumFeePFR_Staff = Utils.strToDec(node2.Element("СВизЗаработка"));
                                formsSzv.SumFeePFR_Tar = Utils.strToDec(node2.Element("СВпоТарифу"));
                                formsSzv.SumFeePFR_TarDop = Utils.strToDec(node2.Element("СВпоДопТарифу"));
                                formsSzv.SumFeePFR_Strah = Utils.strToDec(node2.Element("Страховая"));
                                formsSzv.SumFeePFR_Nakop = Utils.strToDec(node2.Element("Накопительная"));
                                formsSzv.SumFeePFR_Base = Utils.strToDec(node2.Element("СВпоТарифуНеПревышающие"));
                            }
                            else
                            {
                                formsSzv.SumFeePFR_Insurer = 0;
                                formsSzv.SumFeePFR_Staff = 0;
                                formsSzv.SumFeePFR_Tar = 0;
                                formsSzv.SumFeePFR_TarDop = 0;
                                formsSzv.SumFeePFR_Strah = 0;
                                formsSzv.SumFeePFR_Nakop = 0;
                                formsSzv.SumFeePFR_Base = 0;
                            }

                            // Уплата supplies the Страховая and Накопительная payment sums, or 0
                            // for both when the block is missing.
                            if (element.Element("Уплата") != null)
                            {
                                XElement node3 = element.Element("Уплата");
                                formsSzv.SumPayPFR_Strah = Utils.strToDec(node3.Element("Страховая"));
                                formsSzv.SumPayPFR_Nakop = Utils.strToDec(node3.Element("Накопительная"));
                            }
                            else
                            {
                                formsSzv.SumPayPFR_Nakop = 0;
                                formsSzv.SumPayPFR_Strah = 0;
                            }

                            // ВыплатыДТ is handled like Выплаты. Only its first element is read,
                            // each Период becomes one FormsSZV_ISH_7_2017 linked to
                            // SpecOcenkaUslTruda_list by КодСОУТ, and the loop breaks on the first
                            // empty or unknown code. The error texts logged here are the same ones
                            // used for Выплаты.
                            if (element.Descendants().Any(x => x.Name.LocalName == "ВыплатыДТ"))
                            {
                                foreach (XElement node1 in element.Descendants().First(x => x.Name.LocalName == "ВыплатыДТ").Descendants().Where(x => x.Name.LocalName == "Период"))
                                {
                                    // Every Период must contain КодСОУТ: First throws when it is
                                    // missing, which rejects the record.
                                    var КодСОУТ = node1.Descendants().First(x => x.Name.LocalName == "КодСОУТ").Value.ToString();
                                    if (!SpecOcenkaUslTruda_list.Any(x => x.Code == КодСОУТ))
                                    {
                                        if (String.IsNullOrEmpty(КодСОУТ))
                                        {
                                            errList.Add(new ErrList
                                            {
                                                name = row.name,
                                                control = "",
                                                type = staff.LastName + " " + staff.FirstName + " " + staff.MiddleName + ". " +
                                                   "Ошибка при загрузке данных Раздела 6.4. Не указан Код Категории Плательщика." + "\r\n"
                                            });
                                            break;
                                        }
                                        else
                                        {
                                            errList.Add(new ErrList
                                            {
                                                name = row.name,
                                                control = "",
                                                type = staff.LastName + " " + staff.FirstName + " " + staff.MiddleName + ". " +
                                                   "Ошибка при загрузке данных Раздела 6.4. Указан Код Категории Плательщика - \"" + КодСОУТ + "\", который " +
                                                   "отсутствует в списке доступных категорий в справочнике." + "\r\n"
                                            });
                                            break;
                                        }
                                    }
                                    var КодСОУТ1 = SpecOcenkaUslTruda_list.FirstOrDefault(x => x.Code == КодСОУТ);
                                    var SOUT_Id = КодСОУТ1.ID;
                                    var forms7 = new FormsSZV_ISH_7_2017();
                                    forms7.SpecOcenkaUslTrudaID = SOUT_Id;
                                    string Month = node1.Element("Месяц").Value != null ? node1.Element("Месяц").Value.ToString() : "";
                                    forms7.Month = 0;
                                    if (MonthesList.Any(x => x == Month))
                                    {
                                        byte m = (byte)MonthesList.IndexOf(Month);
                                        m++;
                                        forms7.Month = m;
                                    }
                                    // ДопТарифП1 and ДопТарифП2_18 go into s_1_0 and s_1_1 of the
                                    // row.
                                    forms7.s_1_0 = Utils.strToDec(node1.Element("ДопТарифП1"));
                                    forms7.s_1_1 = Utils.strToDec(node1.Element("ДопТарифП2_18"));
                                    formsSzv.FormsSZV_ISH_7_2017.Add(forms7);
                                }
                            }

                            // Each direct СтажевыйПериод child becomes a StajOsn numbered 1, 2, 3…
                            // in document order. С and По are parsed strictly, so a bad date
                            // rejects the whole record.
                            var staj_osn_parent = element.Elements("СтажевыйПериод");
                            var lgot_staj_num = 0;
                            foreach (XElement node1 in staj_osn_parent)
                            {
                                DateTime dataBegin = DateTime.Parse(node1.Element("Период").Element("С").Value.ToString());
                                DateTime dataEnd = DateTime.Parse(node1.Element("Период").Element("По").Value.ToString());

                                lgot_staj_num++;
                                var staj_osn = new StajOsn
                                {
                                    DateBegin = dataBegin,
                                    DateEnd = dataEnd,
                                    Number = lgot_staj_num
                                };

                                // ЛьготныйСтаж elements are searched at any depth under the period
                                // and numbered from 1 within it. Each one yields a StajLgot whose
                                // reference IDs are set only when a code is found.
                                var staj_lgot_all = node1.Descendants().Where(x => x.Name.LocalName == "ЛьготныйСтаж");
                                int staj_num = 0;
                                foreach (XElement nodeStazh in staj_lgot_all)
                                {
                                    // findstr is reused for every code below. Each lookup
                                    // upper-cases both sides, so "abc" in the XML matches "ABC" in
                                    // a list.
                                    string findstr = "";
                                    staj_num++;
                                    var staj_lgot = new StajLgot
                                    {
                                        Number = staj_num
                                    };

                                    XElement node_TR = nodeStazh.Element("ТУ");
                                    if (node_TR != null)
                                    {
                                        // Основание is required inside ТУ; without it the record
                                        // throws.
                                        findstr = node_TR.Element("Основание").Value.ToString().ToUpper();
                                        // TerrUslKoef is set only when the ТУ Основание code is
                                        // known. An unknown code leaves both TerrUslID and the
                                        // coefficient unassigned.
                                        if (TerrUsl_list.Any(x => x.Code.ToUpper() == findstr))
                                        {
                                            staj_lgot.TerrUslID = TerrUsl_list.FirstOrDefault(x => x.Code.ToUpper() == findstr).ID;
                                            if (node_TR.Element("Коэффициент") != null)
                                            {
                                                staj_lgot.TerrUslKoef = Utils.strToDec(node_TR.Element("Коэффициент"));
                                            }
                                            else
                                            {
                                                staj_lgot.TerrUslKoef = 0;
                                            }
                                        }
                                    }

                                    XElement node_OWT = nodeStazh.Element("ОУТ");
                                    if (node_OWT != null)
                                    {
                                        if (node_OWT.Element("Код") != null)
                                        {
                                            findstr = node_OWT.Element("Код").Value.ToString().ToUpper();
                                            if (OsobUslTruda_list.Any(x => x.Code.ToUpper() == findstr))
                                            {
                                                staj_lgot.OsobUslTrudaID = OsobUslTruda_list.FirstOrDefault(x => x.Code.ToUpper() == findstr).ID;
                                            }
                                        }

                                        // ПозицияСписка links to KodVred_2_list and, through that
                                        // entry's Name, to a Dolgn row. The Dolgn is first looked
                                        // up in the cached map.
                                        if (node_OWT.Element("ПозицияСписка") != null)
                                        {
                                            findstr = node_OWT.Element("ПозицияСписка").Value.ToString().ToUpper();
                                            if (KodVred_2_list.Any(x => x.Code.ToUpper() == findstr))
                                            {
                                                var kv2 = KodVred_2_list.FirstOrDefault(x => x.Code.ToUpper() == findstr);
                                                staj_lgot.KodVred_OsnID = kv2.ID;
                                                if (dolgnIdByName.TryGetValue(kv2.Name, out long cachedDolgnId))
                                                {
                                                    staj_lgot.DolgnID = cachedDolgnId;
                                                }
                                                else
                                                {
                                                    // A missing Dolgn is saved at once to obtain its ID
                                                    // and is then detached so the context stops tracking
                                                    // it. The map is updated so the next position with
                                                    // the same name reuses this row instead of creating
                                                    // a second one.
                                                    Dolgn tmpDolgn = new Dolgn { Name = kv2.Name };
                                                    db.Dolgn.Add(tmpDolgn);
                                                    db.SaveChanges();
                                                    db.Entry(tmpDolgn).State = EntityState.Detached;
                                                    dolgnIdByName[kv2.Name] = tmpDolgn.ID;
                                                    staj_lgot.DolgnID = tmpDolgn.ID;
                                                }
                                            }
                                        }
                                    }

                                    XElement node_IS = nodeStazh.Element("ИС");
                                    if (node_IS != null)
                                    {
                                        if (node_IS.Element("Основание") != null)
                                        {
                                            findstr = node_IS.Element("Основание").Value.ToString().ToUpper();
                                            if (IschislStrahStajOsn_list.Any(x => x.Code.ToUpper() == findstr))
                                            {
                                                staj_lgot.IschislStrahStajOsnID = IschislStrahStajOsn_list.FirstOrDefault(x => x.Code.ToUpper() == findstr).ID;
                                            }
                                        }
                                        // For ИС, ВыработкаВчасах supplies hours and minutes, and
                                        // ВыработкаКалендарная supplies months and days, in the
                                        // same two fields. When both are present, the calendar
                                        // values, read second, overwrite the hourly ones. Numbers
                                        // are parsed strictly, so a bad value rejects the record.
                                        if (node_IS.Element("ВыработкаВчасах") != null)
                                        {
                                            if (node_IS.Element("ВыработкаВчасах").Element("Часы") != null)
                                            {
                                                staj_lgot.Strah1Param = long.Parse(node_IS.Element("ВыработкаВчасах").Element("Часы").Value.ToString());
                                            }
                                            if (node_IS.Element("ВыработкаВчасах").Element("Минуты") != null)
                                            {
                                                staj_lgot.Strah2Param = long.Parse(node_IS.Element("ВыработкаВчасах").Element("Минуты").Value.ToString());
                                            }
                                        }
                                        if (node_IS.Element("ВыработкаКалендарная") != null)
                                        {
                                            if (node_IS.Element("ВыработкаКалендарная").Element("ВсеМесяцы") != null)
                                            {
                                                staj_lgot.Strah1Param = long.Parse(node_IS.Element("ВыработкаКалендарная").Element("ВсеМесяцы").Value.ToString());
                                            }
                                            if (node_IS.Element("ВыработкаКалендарная").Element("ВсеДни") != null)
                                            {
                                                staj_lgot.Strah2Param = long.Parse(node_IS.Element("ВыработкаКалендарная").Element("ВсеДни").Value.ToString());
                                            }
                                        }
                                    }

                                    // ДопСведенияИС is compared using the element's whole text
                                    // value.
                                    XElement node_dopIS = nodeStazh.Element("ДопСведенияИС");
                                    if (node_dopIS != null)
                                    {
                                        findstr = node_dopIS.Value.ToString().ToUpper();
                                        if (IschislStrahStajDop_list.Any(x => x.Code.ToUpper() == findstr))
                                        {
                                            staj_lgot.IschislStrahStajDopID = IschislStrahStajDop_list.FirstOrDefault(x => x.Code.ToUpper() == findstr).ID;
                                        }
                                    }

                                    // ВЛ follows the ИС pattern for UslDosrNazn1Param and
                                    // UslDosrNazn2Param, with the calendar values winning when
                                    // both blocks are present. ДоляСтавки goes into
                                    // UslDosrNazn3Param.
                                    XElement node_VL = nodeStazh.Element("ВЛ");
                                    if (node_VL != null)
                                    {
                                        if (node_VL.Element("Основание") != null)
                                        {
                                            findstr = node_VL.Element("Основание").Value.ToString().ToUpper();
                                            if (UslDosrNazn_list.Any(x => x.Code.ToUpper() == findstr))
                                            {
                                                staj_lgot.UslDosrNaznID = UslDosrNazn_list.FirstOrDefault(x => x.Code.ToUpper() == findstr).ID;
                                            }
                                        }
                                        if (node_VL.Element("ВыработкаВчасах") != null)
                                        {
                                            if (node_VL.Element("ВыработкаВчасах").Element("Часы") != null)
                                            {
                                                staj_lgot.UslDosrNazn1Param = long.Parse(node_VL.Element("ВыработкаВчасах").Element("Часы").Value.ToString());
                                            }
                                            if (node_VL.Element("ВыработкаВчасах").Element("Минуты") != null)
                                            {
                                                staj_lgot.UslDosrNazn2Param = long.Parse(node_VL.Element("ВыработкаВчасах").Element("Минуты").Value.ToString());
                                            }
                                        }
                                        if (node_VL.Element("ВыработкаКалендарная") != null)
                                        {
                                            if (node_VL.Element("ВыработкаКалендарная").Element("ВсеМесяцы") != null)
                                            {
                                                staj_lgot.UslDosrNazn1Param = long.Parse(node_VL.Element("ВыработкаКалендарная").Element("ВсеМесяцы").Value.ToString());
                                            }
                                            if (node_VL.Element("ВыработкаКалендарная").Element("ВсеДни") != null)
                                            {
                                                staj_lgot.UslDosrNazn2Param = long.Parse(node_VL.Element("ВыработкаКалендарная").Element("ВсеДни").Value.ToString());
                                            }
                                        }
                                        if (node_VL.Element("ДоляСтавки") != null)
                                        {
                                            staj_lgot.UslDosrNazn3Param = Utils.strToDec(node_VL.Element("ДоляСтавки"));
                                        }
                                    }
                                    // Every ЛьготныйСтаж is added even when none of its codes
                                    // matched; in that case only Number is set.
                                    staj_osn.StajLgot.Add(staj_lgot);
                                }
                                formsSzv.StajOsn.Add(staj_osn);
                            }

                            // The record is added together with its whole child graph.
                            // cnt_records_imported is a shared counter that this method never
                            // resets, so the batch boundaries below follow the running total
                            // rather than this file's count.
                            db.FormsSZV_ISH_2017.Add(formsSzv);
                            cnt_records_imported++;
                            // On cancellation the pending rows go to FlushAndDetach and any
                            // transaction is committed, so records handled so far are kept; the
                            // method then returns false.
                            if (bw.CancellationPending)
                            {
                                FlushAndDetach(db, ins, forms);
                                if (transaction != null) transaction.Commit();
                                return false;
                            }

                            // In transaction mode FlushAndDetach runs each time the running count
                            // reaches a multiple of 200, e.g. at 200 and 400. Without a
                            // transaction it runs after every record.
                            if (transactionCheckBox)
                            {
                                if (cnt_records_imported % 200 == 0)
                                {
                                    FlushAndDetach(db, ins, forms);
                                }
                            }
                            else
                            {
                                FlushAndDetach(db, ins, forms);
                            }
                        }
                        catch (Exception ex)
                        {
                            // This handler reads НомерВпачке directly from the element; the error
                            // is added and the loop continues.
                            errList.Add(new ErrList { name = row.name, control = element.Element("НомерВпачке").Value.ToString(), type = ex.Message + "\r\n" });
                        }

                        // count advances for every element, whether it failed or not, so progress
                        // reaches xmlListCount at the end.
                        count++;
                        ReportRecordProgress(count, xmlListCount, row);
                    }

                    // This last call covers records added since the last batch boundary, before
                    // the transaction is committed.
                    FlushAndDetach(db, ins, forms);
                    db.ChangeTracker.AutoDetectChangesEnabled = true;
                    if (transaction != null) transaction.Commit();
                }

                import = true;
            }
            catch (Exception ex)
            {
                // Exceptions from outside the per-record handler land here with an empty control
                // value. By this point, leaving the using block has already disposed any open
                // transaction without a commit.
                errList.Add(new ErrList { name = row.name, control = "", type = ex.Message + "\r\n" });
                import = false;
            }
            return import;
        }

        /// <summary>
        /// ODV-1 section 3 (Страховая, Накопительная, ТарифСВ) of the ОДВ-1 element into s_0_* .. s_2_*,
        /// used by the SZV-ISH and SZV-STAJ imports.
        /// </summary>
        private static void readODV_1_Razd3(XElement odv, FormsODV_1_2017 forms)
        {
            // tmpdec stays 0 and is used for every field of a missing block.
            decimal tmpdec = 0;

            // Each of Страховая, Накопительная and ТарифСВ maps ЗадолженностьНаНачало, Начислено,
            // Уплачено and ЗадолженностьНаКонец, in that order, to indexes 0–3 of its row.
            if (odv.Element("Страховая") != null)
            {
                XElement tmp = odv.Element("Страховая");
                forms.s_0_0 = Utils.strToDec(tmp.Element("ЗадолженностьНаНачало"));
                forms.s_0_1 = Utils.strToDec(tmp.Element("Начислено"));
                forms.s_0_2 = Utils.strToDec(tmp.Element("Уплачено"));
                forms.s_0_3 = Utils.strToDec(tmp.Element("ЗадолженностьНаКонец"));
            }
            else
            {
                forms.s_0_0 = tmpdec;
                forms.s_0_1 = tmpdec;
                forms.s_0_2 = tmpdec;
                forms.s_0_3 = tmpdec;
            }

            // Накопительная fills the s_1_* row; when it is absent, all four fields are 0.
            if (odv.Element("Накопительная") != null)
            {
                XElement tmp = odv.Element("Накопительная");
                forms.s_1_0 = Utils.strToDec(tmp.Element("ЗадолженностьНаНачало"));
                forms.s_1_1 = Utils.strToDec(tmp.Element("Начислено"));
                forms.s_1_2 = Utils.strToDec(tmp.Element("Уплачено"));
                forms.s_1_3 = Utils.strToDec(tmp.Element("ЗадолженностьНаКонец"));
            }
            else
            {
                forms.s_1_0 = tmpdec;
                forms.s_1_1 = tmpdec;
                forms.s_1_2 = tmpdec;
                forms.s_1_3 = tmpdec;
            }

            // ТарифСВ fills the s_2_* row the same way, with zeros when the block is missing.
            if (odv.Element("ТарифСВ") != null)
            {
                XElement tmp = odv.Element("ТарифСВ");
                forms.s_2_0 = Utils.strToDec(tmp.Element("ЗадолженностьНаНачало"));
                forms.s_2_1 = Utils.strToDec(tmp.Element("Начислено"));
                forms.s_2_2 = Utils.strToDec(tmp.Element("Уплачено"));
                forms.s_2_3 = Utils.strToDec(tmp.Element("ЗадолженностьНаКонец"));
            }
            else
            {
                forms.s_2_0 = tmpdec;
                forms.s_2_1 = tmpdec;
                forms.s_2_2 = tmpdec;
                forms.s_2_3 = tmpdec;
            }
        }
    }
}
