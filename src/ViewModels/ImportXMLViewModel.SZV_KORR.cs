/*
 * Imports one SZV-KORR XML file into the database through the Entity Framework context `db`. It
 * finds or creates the insurer from the first "Страхователь" element and saves one FormsODV_1_2017
 * record with its payment and basis children. It then adds staff rows not yet stored for that
 * insurer, and writes one FormsSZV_KORR_2017 record per "СЗВ-КОРР" element with its monthly sums,
 * extra-tariff payments and service periods. The method shares class state: `db`, the option
 * flags, `errList`, the reference lists, the cancellation flag and `cnt_records_imported`. Order
 * matters: the insurer ID must exist before the ODV-1 form, the form ID before each correction
 * record, and the staff rows before the staff cache is read.
 */
using Avalonia.Controls;
using Avalonia.Controls.Converters;
using Avalonia.Layout;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using PU.Models;
using PU.Classes;
using SQLitePCL;
using Avalonia;
using Avalonia.Controls.Templates;
using System.Xml.Linq;
using System.Data.OleDb;
using System.Data;
using static PU.Classes.Utils;
using Microsoft.EntityFrameworkCore;
using Avalonia.Input.Platform;
using System.Reactive.Concurrency;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        /// <summary>
        /// Returns true when the file-level steps finish, even if some correction records were only
        /// logged to errList. Returns false when an exception escapes the per-record loop or when
        /// cancellation is noticed after a record.
        /// </summary>
        private bool ImportXML_SZV_KORR(FileViewModel row)
        {
            string path = row.path;
            bool success = true;
            try
            {
                // doc is a class field rather than a local, so the loaded document stays reachable
                // by other members after this call.
                doc = LoadXmlDocument(path);
                // The Element("...") lookups below pass plain names with no namespace, so they
                // only match once namespaces are stripped; the Descendants lookups compare
                // LocalName instead.
                StripNamespaces(doc);
                XElement root = doc.Root;
                // A transaction is opened only when the checkbox option is on; otherwise it is
                // null, which is why Commit is later called with ?. on it. With `using var` it is
                // disposed when the method exits, and an EF Core transaction disposed without
                // Commit is rolled back.
                using var transaction = (transactionCheckBox ? db.Database.BeginTransaction() : null);

                // First throws when no "Страхователь" element exists. The outer catch then logs
                // the message and the whole file fails before anything is written.
                root = doc.Descendants().First(x => x.Name.LocalName == "Страхователь");

                // РегНомер is required. All dashes are removed so numbers are stored and matched
                // without separators, e.g. "111-222-333333" becomes "111222333333".
                var regnum = root.Element("РегНомер").Value;
                while (regnum.Contains("-")) regnum = regnum.Remove(regnum.IndexOf('-'), 1);

                // The name, INN and KPP default to empty strings when their elements are absent,
                // and those empty values are then compared with or written to the insurer.
                var shortname = "";
                var inn = "";
                var kpp = "";
                if (root.Element("Наименование") != null) shortname = root.Element("Наименование").Value;
                if (root.Element("КПП") != null) kpp = root.Element("КПП").Value;
                if (root.Element("ИНН") != null) inn = root.Element("ИНН").Value;

                Insurer insurer = new();
                // Insurers are matched by the dash-free registration number only; INN and KPP play
                // no part in finding an existing row.
                if (db.Insurer.Any(x => x.RegNum == regnum))
                {
                    insurer = db.Insurer.First(x => x.RegNum == regnum);
                    // Existing insurer data is only overwritten when the update option is on;
                    // otherwise the stored row is used unchanged and only its ID matters below.
                    if (updateInsData)
                    {
                        var insdataupdated = false;
                        // TypePayer is forced to 0 both here and for new insurers; nothing in the
                        // file sets it.
                        var typepayer = (byte)0;
                        if (insurer.TypePayer != typepayer)
                        {
                            insurer.TypePayer = typepayer;
                            insdataupdated = true;
                        }
                        // NameShort is replaced even by an empty string when the file has no
                        // "Наименование" element.
                        if (insurer.NameShort != shortname)
                        {
                            insurer.NameShort = shortname;
                            insdataupdated = true;
                        }
                        // The full name is filled only when it is still empty, so a full name
                        // already stored is kept and never replaced by the short one.
                        if (string.IsNullOrEmpty(insurer.Name))
                        {
                            insurer.Name = shortname;
                            insdataupdated = true;
                        }
                        if (insurer.RegNum != regnum)
                        {
                            insurer.RegNum = regnum;
                            insdataupdated = true;
                        }
                        if (insurer.INN != inn)
                        {
                            insurer.INN = inn;
                            insdataupdated = true;
                        }
                        if (insurer.KPP != kpp)
                        {
                            insurer.KPP = kpp;
                            insdataupdated = true;
                        }
                        // SaveChanges runs only when at least one field differed, so an unchanged
                        // insurer causes no write.
                        if (insdataupdated)
                        {
                            db.Entry(insurer).State = EntityState.Modified;
                            db.SaveChanges();
                        }
                    }
                }
                else
                {
                    insurer.TypePayer = (byte)0;
                    insurer.NameShort = shortname;
                    insurer.Name = shortname;
                    insurer.RegNum = regnum;
                    insurer.INN = inn;
                    insurer.KPP = kpp;
                    // Saving the new insurer immediately assigns insurer.ID, which the ODV-1 form,
                    // the staff rows and every correction record use below.
                    db.Insurer.Add(insurer);
                    db.SaveChanges();
                }

                // The first "ОДВ-1" element anywhere in the document is used; First throws and
                // fails the file when there is none.
                root = doc.Descendants().First(x => x.Name.LocalName == "ОДВ-1");
                FormsODV_1_2017 formODV_1 = new();
                formODV_1.InsurerID = insurer.ID;
                var TypeInfo = (byte)0;
                // TryParse writes 0 to its out variable on failure, so an unparsable "Тип" yields
                // 0 just as a missing one does.
                if (root.Element("Тип") != null) byte.TryParse(root.Element("Тип").Value.ToString(), out TypeInfo);
                formODV_1.TypeInfo = TypeInfo;
                formODV_1.TypeForm = 3;
                // "ОтчетныйПериод" must exist under ОДВ-1: if it is absent, element is null and
                // the next Element call throws, failing the whole file.
                var element = root.Element("ОтчетныйПериод");
                var Year = (short)0;
                if (element.Element("Год") != null) short.TryParse(element.Element("Год").Value.ToString(), out Year);
                formODV_1.Year = Year;
                var Code = (byte)0;
                if (element.Element("Код") != null) byte.TryParse(element.Element("Код").Value.ToString(), out Code);
                formODV_1.Code = Code;
                var StaffCount = (long)0;
                if (root.Element("КоличествоЗЛ") != null) long.TryParse(root.Element("КоличествоЗЛ").Value.ToString(), out StaffCount);
                formODV_1.StaffCount = StaffCount;
                // When "Руководитель" is absent the Confirm* fields are not assigned at all. When
                // it is present but "ФИО" is not, only ConfirmDolgn is set.
                if (root.Element("Руководитель") != null)
                {
                    element = root.Element("Руководитель");
                    if (element.Element("Должность") != null) formODV_1.ConfirmDolgn = element.Element("Должность").Value.ToString(); else formODV_1.ConfirmDolgn = "";
                    if (element.Element("ФИО") != null)
                    {
                        // element is reassigned to the ФИО node, so the three name lookups that
                        // follow read children of ФИО, not of Руководитель.
                        element = element.Element("ФИО");
                        if (element.Element("Фамилия") != null) formODV_1.ConfirmLastName = element.Element("Фамилия").Value.ToString(); else formODV_1.ConfirmLastName = "";
                        if (element.Element("Имя") != null) formODV_1.ConfirmFirstName = element.Element("Имя").Value.ToString(); else formODV_1.ConfirmFirstName = "";
                        if (element.Element("Отчество") != null) formODV_1.ConfirmMiddleName = element.Element("Отчество").Value.ToString(); else formODV_1.ConfirmMiddleName = "";
                    }
                }
                // DateTime.Now survives only when the element is missing. A present but unparsable
                // date makes TryParse write DateTime.MinValue instead.
                DateTime DateFilling = DateTime.Now;
                if (root.Element("ДатаЗаполнения") != null) DateTime.TryParse(root.Element("ДатаЗаполнения").Value.ToString(), out DateFilling);
                formODV_1.DateFilling = DateFilling;
                // Each of the three optional sections fills four amounts in the same order. A
                // missing section sets all four to 0 rather than leaving them unassigned.
                if (root.Element("Страховая") != null)
                {
                    var xxx = root.Element("Страховая");
                    formODV_1.s_0_0 = strToDec(xxx.Element("ЗадолженностьНаНачало"));
                    formODV_1.s_0_1 = strToDec(xxx.Element("Начислено"));
                    formODV_1.s_0_2 = strToDec(xxx.Element("Уплачено"));
                    formODV_1.s_0_3 = strToDec(xxx.Element("ЗадолженностьНаКонец"));
                }
                else
                {
                    formODV_1.s_0_0 = 0;
                    formODV_1.s_0_1 = 0;
                    formODV_1.s_0_2 = 0;
                    formODV_1.s_0_3 = 0;
                }
                if (root.Element("Накопительная") != null)
                {
                    var xxx = root.Element("Накопительная");
                    formODV_1.s_1_0 = strToDec(xxx.Element("ЗадолженностьНаНачало"));
                    formODV_1.s_1_1 = strToDec(xxx.Element("Начислено"));
                    formODV_1.s_1_2 = strToDec(xxx.Element("Уплачено"));
                    formODV_1.s_1_3 = strToDec(xxx.Element("ЗадолженностьНаКонец"));
                }
                else
                {
                    formODV_1.s_1_0 = 0;
                    formODV_1.s_1_1 = 0;
                    formODV_1.s_1_2 = 0;
                    formODV_1.s_1_3 = 0;
                }
                if (root.Element("ТарифСВ") != null)
                {
                    var xxx = root.Element("ТарифСВ");
                    formODV_1.s_2_0 = strToDec(xxx.Element("ЗадолженностьНаНачало"));
                    formODV_1.s_2_1 = strToDec(xxx.Element("Начислено"));
                    formODV_1.s_2_2 = strToDec(xxx.Element("Уплачено"));
                    formODV_1.s_2_3 = strToDec(xxx.Element("ЗадолженностьНаКонец"));
                }
                else
                {
                    formODV_1.s_2_0 = 0;
                    formODV_1.s_2_1 = 0;
                    formODV_1.s_2_2 = 0;
                    formODV_1.s_2_3 = 0;
                }

                // Every "Уплата" descendant of ОДВ-1 becomes one FormsODV_1_4_2017 child attached
                // through the navigation collection, so it is saved together with the form.
                foreach (var uplataElem in root.Descendants().Where(x => x.Name.LocalName == "Уплата"))
                {
                    FormsODV_1_4_2017 uplata = new();
                    // Year is reset for each payment so that a payment without "Год" gets 0
                    // instead of the year of the previous payment or of the reporting period.
                    Year = 0;
                    if (uplataElem.Element("Год") != null) short.TryParse(uplataElem.Element("Год").Value.ToString(), out Year);
                    uplata.Year = Year;
                    uplata.OPS = strToDec(uplataElem.Element("Страховая"));
                    uplata.NAKOP = strToDec(uplataElem.Element("Накопительная"));
                    uplata.DopTar = strToDec(uplataElem.Element("ТарифСВ"));
                    formODV_1.FormsODV_1_4_2017.Add(uplata);
                }

                // num is not restarted per ОснованияДНП block, so bases are numbered across all
                // blocks; two blocks with 2 and 3 bases give numbers 1 to 5.
                short num = 0;
                foreach (var dnpBlock in root.Descendants().Where(x => x.Name.LocalName == "ОснованияДНП"))
                {
                    foreach (var basisElem in dnpBlock.Elements("Основание"))
                    {
                        FormsODV_1_5_2017 basis = new();
                        num++;
                        basis.Num = num;
                        // Each text field is passed through checkStringLength with 200 as its
                        // second argument; a missing element becomes an empty string instead.
                        if (basisElem.Element("Подразделение") != null) basis.Department = checkStringLength(basisElem.Element("Подразделение").Value.ToString(), 200); else basis.Department = "";
                        if (basisElem.Element("ПрофессияДолжность") != null) basis.Profession = checkStringLength(basisElem.Element("ПрофессияДолжность").Value.ToString(), 200); else basis.Profession = "";
                        if (basisElem.Element("Описание") != null) basis.VidRabotFakt = checkStringLength(basisElem.Element("Описание").Value.ToString(), 200); else basis.VidRabotFakt = "";
                        if (basisElem.Element("Документы") != null) basis.DocsName = checkStringLength(basisElem.Element("Документы").Value.ToString(), 200); else basis.DocsName = "";
                        basis.StaffCountShtat = strToDec(basisElem.Element("КоличествоШтат"));
                        var StaffCountFakt = (long)0;
                        // "КоличествоФакт" is required: a missing element throws, and since this
                        // is outside the per-record try, the whole file fails.
                        long.TryParse(basisElem.Element("КоличествоФакт").Value.ToString(), out StaffCountFakt);
                        basis.StaffCountFakt = StaffCountFakt;
                        foreach (var outElem in basisElem.Elements("ОУТ"))
                        {
                            FormsODV_1_5_2017_OUT basisOut = new();
                            // Inside each ОУТ element "Код" is required and trimmed before the
                            // length check; "ПозицияСписка" is optional and is left unset when
                            // absent.
                            basisOut.OsobUslTrudaCode = checkStringLength(outElem.Element("Код").Value.ToString().Trim(), 10);
                            if (outElem.Element("ПозицияСписка") != null) basisOut.CodePosition = checkStringLength(outElem.Element("ПозицияСписка").Value.ToString(), 20);
                            basis.FormsODV_1_5_2017_OUT.Add(basisOut);
                        }
                        formODV_1.FormsODV_1_5_2017.Add(basis);
                    }
                    // These totals are assigned once per block, so with several ОснованияДНП
                    // blocks the values from the last block remain. "ВсегоФакт" is required.
                    formODV_1.StaffCountOsobUslShtat = strToDec(dnpBlock.Element("ВсегоШтат"));
                    var StaffCountOsobUslFakt = (long)0;
                    long.TryParse(dnpBlock.Element("ВсегоФакт").Value.ToString(), out StaffCountOsobUslFakt);
                    formODV_1.StaffCountOsobUslFakt = StaffCountOsobUslFakt;
                }
                // Saving here assigns formODV_1.ID, which every correction record references
                // through FormsODV_1_2017_ID.
                db.FormsODV_1_2017.Add(formODV_1);
                db.SaveChanges();

                // The list is materialized because it is enumerated twice, once to collect staff
                // and once to build records. Its count l is the progress total and p the number of
                // records handled.
                var SVZ_KORRE = doc.Descendants().Where(x => x.Name.LocalName == "СЗВ-КОРР").ToList();
                int l = SVZ_KORRE.Count;
                int p = 0;


                List<staffContainer> newStaff = new List<staffContainer>();

                // The set removes duplicate SNILS numbers within the file, so a person with
                // several correction records is added once, using the names from their first
                // record.
                HashSet<string> processedStaffSnils = new HashSet<string>();
                foreach (var staff8 in SVZ_KORRE)
                {
                    var staff = staff8.Element("ЗЛ");
                    var lastName = (staff.Element("ФИО") != null ? (staff.Element("ФИО").Element("Фамилия") != null ? staff.Element("ФИО").Element("Фамилия").Value : "") : "");
                    var firstName = (staff.Element("ФИО") != null ? (staff.Element("ФИО").Element("Имя") != null ? staff.Element("ФИО").Element("Имя").Value : "") : "");
                    var middleName = (staff.Element("ФИО") != null ? (staff.Element("ФИО").Element("Отчество") != null ? staff.Element("ФИО").Element("Отчество").Value : "") : "");
                    // The SNILS text is parsed into a number part and a control number; a missing
                    // СНИЛС element is passed as an empty string.
                    var snilsObj = ParseSNILS_XML((staff.Element("СНИЛС") != null ? staff.Element("СНИЛС").Value.ToString() : ""), true);
                    staffContainer sc = new staffContainer()
                    {
                        insuranceNum = snilsObj.num,
                        insID = insurer.ID,
                        lastName = lastName,
                        firstName = firstName,
                        middleName = middleName,
                        contrNum = snilsObj.contrNum,
                        dismissed = 0
                    };
                    // HashSet.Add returns false for a number already seen, so only first
                    // occurrences reach newStaff.
                    if (processedStaffSnils.Add(sc.insuranceNum)) newStaff.Add(sc);
                }

                // Automatic change detection is off for the bulk inserts and the record loop, and
                // is turned back on only after the final flush below.
                db.ChangeTracker.AutoDetectChangesEnabled = false;

                // The position-name-to-ID map is loaded once without tracking and later extended
                // in place whenever a new Dolgn row is created, so each name is inserted at most
                // once per file.
                var dolgnCache = ToFirstDictionary(db.Dolgn.AsNoTracking().ToList(), x => x.Name, x => x.ID);
                // Only staff of this insurer are loaded. Numbers are compared in their 9-digit
                // zero-padded form, e.g. "12345678" is checked as "012345678", the same form used
                // when inserting below.
                var existingSnilsSet = new HashSet<string>(db.Staff.AsNoTracking().Where(x => x.InsurerID == insurer.ID).Select(x => x.InsuranceNumber).ToList());
                newStaff = newStaff.Where(x => !existingSnilsSet.Contains(x.insuranceNum.PadLeft(9, '0'))).ToList();

                // processed counts inserts for the batching: 450 new people are flushed after 200
                // and 400, then once more after the loop.
                int processed = 0;
                foreach (var staff in newStaff)
                {
                    Staff st = new Staff()
                    {
                        InsuranceNumber = staff.insuranceNum.PadLeft(9, '0'),
                        InsurerID = staff.insID,
                        LastName = staff.lastName,
                        FirstName = staff.firstName,
                        MiddleName = staff.middleName,
                        ControlNumber = staff.contrNum,
                        Dismissed = staff.dismissed
                    };
                    db.Staff.Add(st);
                    processed++;
                    // The same insurer and formODV_1 objects are passed to every flush, and their
                    // IDs are still read by the code that follows.
                    if (processed % 200 == 0) FlushAndDetach(db, insurer, formODV_1);
                }
                // The final flush covers the last partial batch and runs only when at least one
                // person was added.
                if (newStaff.Count > 0) FlushAndDetach(db, insurer, formODV_1);

                // The cache is read after the inserts so new staff have IDs. Because it is
                // untracked, name changes below are written with raw SQL rather than SaveChanges.
                var staffCache = ToFirstDictionary(db.Staff.AsNoTracking().Where(x => x.InsurerID == insurer.ID).ToList(), x => x.InsuranceNumber, x => x);

                foreach (var xxx in SVZ_KORRE)
                {
                    // Exceptions raised while building one correction record are caught per
                    // record, so one bad record is logged and the loop moves on to the next.
                    try
                    {
                        FormsSZV_KORR_2017 svzKorr = new();
                        svzKorr.FormsODV_1_2017_ID = formODV_1.ID;
                        svzKorr.InsurerID = insurer.ID;
                        // Unlike the optional fields, the reporting period code and year use
                        // Parse, so a missing or non-numeric value throws and skips this record.
                        byte CodeMonth = byte.Parse(xxx.Element("ОтчетныйПериод").Element("Код").Value.ToString());
                        short CodeYear = short.Parse(xxx.Element("ОтчетныйПериод").Element("Год").Value.ToString());
                        svzKorr.Year = CodeYear;
                        svzKorr.Code = CodeMonth;
                        var TypeInfo2 = (byte)0;
                        if (xxx.Element("Тип") != null) byte.TryParse(xxx.Element("Тип").Value.ToString(), out TypeInfo2);
                        svzKorr.TypeInfo = TypeInfo2;
                        var corrper = xxx.Element("КорректируемыйПериод");
                        // The same variables are reused for the corrected period and reset to 0
                        // first, so a missing code or year is stored as 0.
                        CodeMonth = 0;
                        CodeYear = 0;
                        if (corrper.Element("ОтчетныйПериод") != null)
                        {
                            if (corrper.Element("ОтчетныйПериод").Element("Код") != null) byte.TryParse(corrper.Element("ОтчетныйПериод").Element("Код").Value.ToString(), out CodeMonth);
                            if (corrper.Element("ОтчетныйПериод").Element("Год") != null) short.TryParse(corrper.Element("ОтчетныйПериод").Element("Год").Value.ToString(), out CodeYear);
                        }
                        svzKorr.CodeKorr = CodeMonth;
                        svzKorr.YearKorr = CodeYear;

                        // The corrected insurer's details are only copied onto the record; the
                        // Insurer table and the insurer variable from the header are not changed
                        // here.
                        root = corrper.Element("Страхователь");
                        regnum = root.Element("РегНомер").Value;
                        while (regnum.Contains("-")) regnum = regnum.Remove(regnum.IndexOf('-'), 1);
                        shortname = "";
                        inn = "";
                        kpp = "";
                        if (root.Element("Наименование") != null) shortname = root.Element("Наименование").Value;
                        if (root.Element("КПП") != null) kpp = root.Element("КПП").Value;
                        if (root.Element("ИНН") != null) inn = root.Element("ИНН").Value;

                        svzKorr.RegNumKorr = regnum;
                        svzKorr.INNKorr = inn;
                        svzKorr.KPPKorr = kpp;
                        svzKorr.ShortNameKorr = shortname;
                        svzKorr.Dismissed = false;
                        // Dismissed becomes true only when "ДатаУвольнения" exists and has a
                        // non-empty value; the date itself is not stored.
                        if (xxx.Element("ДатаУвольнения") != null && !string.IsNullOrEmpty(xxx.Element("ДатаУвольнения").Value.ToString())) svzKorr.Dismissed = true;

                        var staff2 = xxx.Element("ЗЛ");
                        // "СНИЛС" is required in this block; the lookup key is padded to 9 digits
                        // to match how staff numbers were inserted.
                        var snilsObj = ParseSNILS_XML(staff2.Element("СНИЛС").Value.ToString(), false);
                        staffCache.TryGetValue(snilsObj.num.PadLeft(9, '0'), out var staffMatch);
                        // Names are refreshed only when the staff-update option is on and the
                        // person was found in the cache.
                        if (updateStaffData && staffMatch is not null)
                        {
                            var rewrite = false;
                            // "Фамилия" and "Имя" must exist when updating, while "Отчество" is
                            // optional and is compared only when present, so a missing middle name
                            // never clears a stored one.
                            if (staffMatch.LastName != staff2.Element("ФИО").Element("Фамилия").Value.ToString()) { staffMatch.LastName = staff2.Element("ФИО").Element("Фамилия").Value.ToString(); rewrite = true; }
                            if (staffMatch.FirstName != staff2.Element("ФИО").Element("Имя").Value.ToString()) { staffMatch.FirstName = staff2.Element("ФИО").Element("Имя").Value.ToString(); rewrite = true; }
                            if ((staff2.Element("ФИО").Element("Отчество") != null) && (staffMatch.MiddleName != staff2.Element("ФИО").Element("Отчество").Value.ToString())) { staffMatch.MiddleName = staff2.Element("ФИО").Element("Отчество").Value.ToString(); rewrite = true; }
                            if (rewrite)
                            {
                                // The cached object is also changed in memory, so later records
                                // for the same person compare against the new names. EF Core sends
                                // the {0}..{3} placeholders as parameters, and null names are
                                // written as empty strings.
                                db.Database.ExecuteSqlRaw("UPDATE Staff SET [LastName] = {0}, [FirstName] = {1}, [MiddleName] = {2} WHERE [ID] = {3}",
                                    staffMatch.LastName ?? "", staffMatch.FirstName ?? "", staffMatch.MiddleName ?? "", staffMatch.ID);
                            }
                        }

                        // An empty SNILS number is logged with the record's "НомерВпачке" as the
                        // control value; the record is not skipped at this point.
                        if (string.IsNullOrEmpty(snilsObj.num))
                        {
                            errList.Add(new ErrList() { name = row.name, control = xxx.Element("НомерВпачке").Value.ToString(), type = staffMatch.LastName + " " + staffMatch.FirstName + " " + staffMatch.MiddleName + ". Ошибка при загрузке Индивидуальных сведений. Не указан Страховой номер (СНИЛС) сотрудника.\r\n" });
                        }

                        // staffMatch must be non-null here; otherwise the exception is caught
                        // below and the record is logged and skipped.
                        svzKorr.StaffID = staffMatch.ID;

                        if (xxx.Element("ДанныеЗЛ") != null)
                        {
                            var staff3 = xxx.Element("ДанныеЗЛ");
                            if (staff3.Element("Категория") != null)
                            {
                                var platCatList = (staff3.Element("Категория").Value != null ? staff3.Element("Категория").Value.ToString() : "");
                                // A category code that is empty or not found in PlatCatList logs
                                // an error and skips the whole record with continue.
                                if (!PlatCatList.Any(x => x.Code == platCatList))
                                {
                                    if (string.IsNullOrEmpty(platCatList))
                                    {
                                        errList.Add(new ErrList() { name = row.name, control = "", type = staffMatch.LastName + " " + staffMatch.FirstName + " " + staffMatch.MiddleName + ". Ошибка при загрузке данных. Не указан Код Категории Плательщика.\r\n" });
                                    }
                                    else
                                    {
                                        errList.Add(new ErrList() { name = row.name, control = "", type = staffMatch.LastName + " " + staffMatch.FirstName + " " + staffMatch.MiddleName + ". Ошибка при загрузке данных. Указан Код Категории Плательщика - \"" + platCatList + "\", который отсутствует в списке доступных категорий в справочнике.\r\n" });
                                    }
                                    // The progress update is repeated before continue because
                                    // continue bypasses the p++ and report at the end of the loop
                                    // body.
                                    p++;
                                    ReportRecordProgress(p, l, row);
                                    continue;
                                }
                                var platcat = PlatCatList.FirstOrDefault(x => x.Code == platCatList);
                                svzKorr.PlatCategoryID = platcat.ID;
                            }
                            byte TipTruda = 0;
                            // ContractType stays 0 when "Договор" is absent or not a number.
                            if (staff3.Element("Договор") != null)
                            {
                                if (staff3.Element("Договор") != null) byte.TryParse(staff3.Element("Договор").Value.ToString(), out TipTruda);
                                if (staff3.Element("Реквизиты") != null)
                                {
                                    if (staff3.Element("Реквизиты").Element("Номер") != null) svzKorr.ContractNum = staff3.Element("Реквизиты").Element("Номер").Value.ToString();
                                    if (staff3.Element("Реквизиты").Element("Дата") != null)
                                    {
                                        // An unparsable contract date is silently ignored and
                                        // ContractDate keeps its default value.
                                        try { svzKorr.ContractDate = DateTime.Parse(staff3.Element("Реквизиты").Element("Дата").Value.ToString()); } catch { }
                                    }
                                }
                            }
                            svzKorr.ContractType = TipTruda;
                            if (staff3.Element("КодДТ") != null) svzKorr.DopTarCode = staff3.Element("КодДТ").Value.ToString(); else svzKorr.DopTarCode = "";
                        }

                        // The filling date of each correction record is the import time, not a
                        // value read from the file.
                        svzKorr.DateFilling = DateTime.Now;

                        // Each "Суммы" element becomes one monthly row. "Месяц" must exist; the
                        // month number is its position in MonthesList plus one, so the first list
                        // entry gives 1, the third gives 3, and a name not in the list gives 0.
                        foreach (var sums in xxx.Descendants().Where(x => x.Name.LocalName == "Суммы"))
                        {
                            FormsSZV_KORR_4_2017 svz_STAJ_SV_KORR_4 = new();
                            string Month = (sums.Element("Месяц").Value != null ? sums.Element("Месяц").Value.ToString() : "");
                            svz_STAJ_SV_KORR_4.Month = 0;
                            if (MonthesList.Any(x => x == Month))
                            {
                                var mm = (byte)MonthesList.IndexOf(Month);
                                mm++;
                                svz_STAJ_SV_KORR_4.Month = mm;
                            }

                            // When "Выплаты" is absent, or one of its subsections is absent, the
                            // corresponding amounts are set to 0 explicitly.
                            if (sums.Element("Выплаты") != null)
                            {
                                var vpl = sums.Element("Выплаты");
                                svz_STAJ_SV_KORR_4.SumFeePFR = strToDec(vpl.Element("СуммаВыплат"));
                                if (vpl.Element("НеПревышающие") != null)
                                {
                                    var baseSums = vpl.Element("НеПревышающие");
                                    svz_STAJ_SV_KORR_4.BaseALL = strToDec(baseSums.Element("Всего"));
                                    svz_STAJ_SV_KORR_4.BaseGPD = strToDec(baseSums.Element("ПоГПД"));
                                }
                                else { svz_STAJ_SV_KORR_4.BaseALL = 0; svz_STAJ_SV_KORR_4.BaseGPD = 0; }
                                if (vpl.Element("Превышающие") != null)
                                {
                                    var baseSums = vpl.Element("Превышающие");
                                    svz_STAJ_SV_KORR_4.SumPrevBaseALL = strToDec(baseSums.Element("Всего"));
                                    svz_STAJ_SV_KORR_4.SumPrevBaseGPD = strToDec(baseSums.Element("ПоГПД"));
                                }
                                else { svz_STAJ_SV_KORR_4.SumPrevBaseALL = 0; svz_STAJ_SV_KORR_4.SumPrevBaseGPD = 0; }
                            }
                            else
                            {
                                svz_STAJ_SV_KORR_4.SumFeePFR = 0; svz_STAJ_SV_KORR_4.BaseALL = 0; svz_STAJ_SV_KORR_4.BaseGPD = 0; svz_STAJ_SV_KORR_4.SumPrevBaseALL = 0; svz_STAJ_SV_KORR_4.SumPrevBaseGPD = 0;
                            }
                            // A missing "ДоначисленоСВ" section sets all five extra-charge amounts
                            // to 0.
                            if (sums.Element("ДоначисленоСВ") != null)
                            {
                                var extraFee = sums.Element("ДоначисленоСВ");
                                svz_STAJ_SV_KORR_4.SumFeeBefore2001Insurer = strToDec(extraFee.Element("СВстрахователя"));
                                svz_STAJ_SV_KORR_4.SumFeeBefore2001Staff = strToDec(extraFee.Element("СВизЗаработка"));
                                svz_STAJ_SV_KORR_4.SumFeeAfter2001STRAH = strToDec(extraFee.Element("Страховая"));
                                svz_STAJ_SV_KORR_4.SumFeeAfter2001NAKOP = strToDec(extraFee.Element("Накопительная"));
                                svz_STAJ_SV_KORR_4.SumFeeTarSV = strToDec(extraFee.Element("СВпоТарифу"));
                            }
                            else
                            {
                                svz_STAJ_SV_KORR_4.SumFeeBefore2001Insurer = 0; svz_STAJ_SV_KORR_4.SumFeeBefore2001Staff = 0; svz_STAJ_SV_KORR_4.SumFeeAfter2001STRAH = 0; svz_STAJ_SV_KORR_4.SumFeeAfter2001NAKOP = 0; svz_STAJ_SV_KORR_4.SumFeeTarSV = 0;
                            }
                            // A missing "Уплата" section inside Суммы sets both paid amounts to 0.
                            if (sums.Element("Уплата") != null)
                            {
                                var paidElem = sums.Element("Уплата");
                                svz_STAJ_SV_KORR_4.SumPaySTRAH = strToDec(paidElem.Element("Страховая"));
                                svz_STAJ_SV_KORR_4.SumPayNAKOP = strToDec(paidElem.Element("Накопительная"));
                            }
                            else
                            {
                                svz_STAJ_SV_KORR_4.SumPaySTRAH = 0; svz_STAJ_SV_KORR_4.SumPayNAKOP = 0;
                            }
                            svzKorr.FormsSZV_KORR_4_2017.Add(svz_STAJ_SV_KORR_4);
                        }

                        // "КодСОУТ" must exist in each ВыплатыДТ element, or First throws and
                        // skips the record. A list entry matches when the file value contains its
                        // code, and the first such entry is used.
                        foreach (var dtPayments in xxx.Descendants().Where(x => x.Name.LocalName == "ВыплатыДТ"))
                        {
                            var КодСОУТ = dtPayments.Descendants().First(x => x.Name.LocalName == "КодСОУТ").Value.ToString();
                            // An unmatched code logs an error and break stops handling the
                            // remaining ВыплатыДТ of this record. Rows already added are kept and
                            // the record is still saved.
                            if (!SpecOcenkaUslTruda_list.Any(x => КодСОУТ.Contains(x.Code)))
                            {
                                if (string.IsNullOrEmpty(КодСОУТ))
                                {
                                    errList.Add(new ErrList() { name = row.name, control = "", type = staffMatch.LastName + " " + staffMatch.FirstName + " " + staffMatch.MiddleName + ". Ошибка при загрузке данных Раздела 6.4. Не указан Код Категории Плательщика.\r\n" });
                                    break;
                                }
                                else
                                {
                                    errList.Add(new ErrList() { name = row.name, control = "", type = staffMatch.LastName + " " + staffMatch.FirstName + " " + staffMatch.MiddleName + ". Ошибка при загрузке данных Раздела 6.4. Указан Код Категории Плательщика - \"" + dtPayments + "\", который отсутствует в списке доступных категорий в справочнике.\r\n" });
                                    break;
                                }
                            }

                            var SpecOcenka = SpecOcenkaUslTruda_list.FirstOrDefault(x => КодСОУТ.Contains(x.Code));
                            FormsSZV_KORR_5_2017 svz_STAJ_SV_KORR_5 = new() { SpecOcenkaUslTrudaID = SpecOcenka.ID };
                            // The month is converted exactly as for the Суммы rows: position in
                            // MonthesList plus one, or 0 when the name is unknown.
                            string Month = (dtPayments.Element("Месяц").Value != null ? dtPayments.Element("Месяц").Value.ToString() : "");
                            svz_STAJ_SV_KORR_5.Month = 0;
                            if (MonthesList.Any(x => x == Month))
                            {
                                var mm = (byte)MonthesList.IndexOf(Month);
                                mm++;
                                svz_STAJ_SV_KORR_5.Month = mm;
                            }
                            svz_STAJ_SV_KORR_5.s_0 = strToDec(dtPayments.Element("ДопТарифП1"));
                            svz_STAJ_SV_KORR_5.s_1 = strToDec(dtPayments.Element("ДопТарифП2_18"));

                            svzKorr.FormsSZV_KORR_5_2017.Add(svz_STAJ_SV_KORR_5);
                        }

                        // Service periods are numbered from 1 within each correction record, in
                        // document order.
                        int stajNum = 0;
                        foreach (var stajPer in xxx.Elements("СтажевыйПериод"))
                        {
                            // "С" and "По" are required and parsed with DateTime.Parse, so a
                            // missing or bad date skips the whole record.
                            var dateBegin = DateTime.Parse(stajPer.Element("Период").Element("С").Value.ToString());
                            var dateEnd = DateTime.Parse(stajPer.Element("Период").Element("По").Value.ToString());
                            stajNum++;
                            StajOsn stajOsn = new StajOsn()
                            {
                                DateBegin = dateBegin,
                                DateEnd = dateEnd,
                                Number = stajNum
                            };
                            // CodeBEZR is assigned only when "КатегорияЗЛ" is present; any value
                            // other than "БЕЗР" sets it false.
                            if (stajPer.Element("КатегорияЗЛ") != null)
                            {
                                if (stajPer.Element("КатегорияЗЛ").Value.ToString() == "БЕЗР") stajOsn.CodeBEZR = true;
                                else stajOsn.CodeBEZR = false;
                            }
                            // Preferential entries are numbered from 1 within each period.
                            var stajLg = stajPer.Descendants().Where(x => x.Name.LocalName == "ЛьготныйСтаж");
                            int num2 = 0;
                            foreach (var lgElem in stajLg)
                            {
                                string code;
                                num2++;
                                var lg = new StajLgot() { Number = num2 };
                                var TU = lgElem.Element("ТУ");
                                if (TU != null)
                                {
                                    // Codes are compared case-insensitively by upper-casing both
                                    // sides. A code not in the reference list leaves its ID unset
                                    // without any error, and the coefficient is read only for a
                                    // known code.
                                    code = TU.Element("Основание").Value.ToString().ToUpper();
                                    if (TerrUsl_list.Any(x => x.Code.ToUpper() == code))
                                    {
                                        lg.TerrUslID = TerrUsl_list.FirstOrDefault(x => x.Code.ToUpper() == code).ID;
                                        if (TU.Element("Коэффициент") != null) lg.TerrUslKoef = strToDec(TU.Element("Коэффициент"));
                                        else lg.TerrUslKoef = 0;
                                    }
                                }

                                var OUT = lgElem.Element("ОУТ");
                                if (OUT != null)
                                {
                                    if (OUT.Element("Код") != null)
                                    {
                                        code = OUT.Element("Код").Value.ToString().ToUpper();
                                        if (OsobUslTruda_list.Any(x => x.Code.ToUpper() == code))
                                        {
                                            lg.OsobUslTrudaID = OsobUslTruda_list.FirstOrDefault(x => x.Code.ToUpper() == code).ID;
                                        }
                                    }
                                    if (OUT.Element("ПозицияСписка") != null)
                                    {
                                        code = OUT.Element("ПозицияСписка").Value.ToString().ToUpper();
                                        // A known list position also sets the job position by that
                                        // entry's name. A name missing from the cache is inserted
                                        // and saved at once to obtain its ID, detached, and cached
                                        // for reuse by later entries.
                                        if (KodVred_2_list.Any(x => x.Code.ToUpper() == code))
                                        {
                                            var kodVred2 = KodVred_2_list.FirstOrDefault(x => x.Code.ToUpper() == code);
                                            lg.KodVred_OsnID = kodVred2.ID;
                                            if (dolgnCache.TryGetValue(kodVred2.Name, out var dolgnID))
                                            {
                                                lg.DolgnID = dolgnID;
                                            }
                                            else
                                            {
                                                var newDolgn = new Dolgn { Name = kodVred2.Name };
                                                db.Dolgn.Add(newDolgn);
                                                // This SaveChanges also writes any correction
                                                // records still pending from earlier iterations, not
                                                // just the new position.
                                                db.SaveChanges();
                                                db.Entry(newDolgn).State = EntityState.Detached;
                                                dolgnCache[kodVred2.Name] = newDolgn.ID;
                                                lg.DolgnID = newDolgn.ID;
                                            }
                                        }
                                    }
                                }

                                var IS = lgElem.Element("ИС");
                                if (IS != null)
                                {
                                    if (IS.Element("Основание") != null)
                                    {
                                        code = IS.Element("Основание").Value.ToString().ToUpper();
                                        if (IschislStrahStajOsn_list.Any(x => x.Code.ToUpper() == code))
                                        {
                                            lg.IschislStrahStajOsnID = IschislStrahStajOsn_list.FirstOrDefault(x => x.Code.ToUpper() == code).ID;
                                        }
                                    }
                                    if (IS.Element("ВыработкаВчасах") != null)
                                    {
                                        // Hours/minutes and months/days share Strah1Param and
                                        // Strah2Param; when both blocks are present the calendar
                                        // values overwrite the hour values. long.Parse throws on
                                        // non-numeric text, skipping the record.
                                        if (IS.Element("ВыработкаВчасах").Element("Часы") != null) lg.Strah1Param = long.Parse(IS.Element("ВыработкаВчасах").Element("Часы").Value.ToString());
                                        if (IS.Element("ВыработкаВчасах").Element("Минуты") != null) lg.Strah2Param = long.Parse(IS.Element("ВыработкаВчасах").Element("Минуты").Value.ToString());
                                    }
                                    if (IS.Element("ВыработкаКалендарная") != null)
                                    {
                                        if (IS.Element("ВыработкаКалендарная").Element("ВсеМесяцы") != null) lg.Strah1Param = long.Parse(IS.Element("ВыработкаКалендарная").Element("ВсеМесяцы").Value.ToString());
                                        if (IS.Element("ВыработкаКалендарная").Element("ВсеДни") != null) lg.Strah2Param = long.Parse(IS.Element("ВыработкаКалендарная").Element("ВсеДни").Value.ToString());
                                    }
                                }

                                // The whole text of "ДопСведенияИС" is used as the code,
                                // upper-cased like the others.
                                var ДопСведенияИС = lgElem.Element("ДопСведенияИС");
                                if (ДопСведенияИС != null)
                                {
                                    code = ДопСведенияИС.Value.ToString().ToUpper();
                                    if (IschislStrahStajDop_list.Any(x => x.Code.ToUpper() == code))
                                    {
                                        lg.IschislStrahStajDopID = IschislStrahStajDop_list.FirstOrDefault(x => x.Code.ToUpper() == code).ID;
                                    }
                                }

                                // The ВЛ block fills UslDosrNazn1Param and UslDosrNazn2Param the
                                // same way as the ИС block, calendar values overwriting hour
                                // values, plus an optional share of the rate in the third
                                // parameter.
                                var VL = lgElem.Element("ВЛ");
                                if (VL != null)
                                {
                                    if (VL.Element("Основание") != null)
                                    {
                                        code = VL.Element("Основание").Value.ToString().ToUpper();
                                        if (UslDosrNazn_list.Any(x => x.Code.ToUpper() == code))
                                        {
                                            lg.UslDosrNaznID = UslDosrNazn_list.FirstOrDefault(x => x.Code.ToUpper() == code).ID;
                                        }
                                    }
                                    if (VL.Element("ВыработкаВчасах") != null)
                                    {
                                        if (VL.Element("ВыработкаВчасах").Element("Часы") != null) lg.UslDosrNazn1Param = long.Parse(VL.Element("ВыработкаВчасах").Element("Часы").Value.ToString());
                                        if (VL.Element("ВыработкаВчасах").Element("Минуты") != null) lg.UslDosrNazn2Param = long.Parse(VL.Element("ВыработкаВчасах").Element("Минуты").Value.ToString());
                                    }
                                    if (VL.Element("ВыработкаКалендарная") != null)
                                    {
                                        if (VL.Element("ВыработкаКалендарная").Element("ВсеМесяцы") != null) lg.UslDosrNazn1Param = long.Parse(VL.Element("ВыработкаКалендарная").Element("ВсеМесяцы").Value.ToString());
                                        if (VL.Element("ВыработкаКалендарная").Element("ВсеДни") != null) lg.UslDosrNazn2Param = long.Parse(VL.Element("ВыработкаКалендарная").Element("ВсеДни").Value.ToString());
                                    }
                                    if (VL.Element("ДоляСтавки") != null)
                                    {
                                        lg.UslDosrNazn3Param = strToDec(VL.Element("ДоляСтавки"));
                                    }
                                }

                                stajOsn.StajLgot.Add(lg);
                            }
                            svzKorr.StajOsn.Add(stajOsn);
                        }

                        // The record and all its child rows are added together through navigation
                        // collections; cnt_records_imported counts added records.
                        db.FormsSZV_KORR_2017.Add(svzKorr);
                        cnt_records_imported++;
                        // On cancellation the pending records are flushed and the transaction
                        // committed, so records imported so far are kept, and the method returns
                        // false.
                        if (bw.CancellationPending)
                        {
                            FlushAndDetach(db, insurer, formODV_1);
                            transaction?.Commit();
                            return false;
                        }
                        // With a transaction, flushes happen every 200 records, e.g. 450 records
                        // flush at 200 and 400 and then at the final checkpoint. Without one, each
                        // record is flushed at once. The counter is a field not reset here, so the
                        // 200 boundaries follow its running total.
                        if (transactionCheckBox) { if (cnt_records_imported % 200 == 0) FlushAndDetach(db, insurer, formODV_1); }
                        else { FlushAndDetach(db, insurer, formODV_1); }
                    }
                    catch (Exception ex)
                    {
                        // The exception message is logged with the record's "НомерВпачке" as
                        // control, and the loop continues with the next record.
                        errList.Add(new ErrList() { name = row.name, control = xxx.Element("НомерВпачке").Value.ToString(), type = ex.Message + "\r\n" });
                    }

                    // Progress counts every record, including ones that failed and were logged, so
                    // p reaches l when the loop finishes.
                    p++;
                    ReportRecordProgress(p, l, row);
                }

                // End of transaction - final checkpoint
                FlushAndDetach(db, insurer, formODV_1);
                // Re-enable change tracking
                db.ChangeTracker.AutoDetectChangesEnabled = true;

                // The single commit happens only after the final flush, so with the option on all
                // records of the file become visible together.
                transaction?.Commit();
                success = true;
            }
            catch (Exception ex)
            {
                // Reaching this catch skips the commit, so an open transaction rolls back when
                // disposed. Without the transaction option, rows already saved stay in the
                // database.
                errList.Add(new ErrList() { name = row.name, control = "", type = ex.Message + "\r\n" });
                success = false;
            }
            return success;
        }
    }
}
