/*
 * Imports one XML file into the database through the EF Core context db, inside one optional
 * transaction. The file's СоставительПачки block creates or updates an Insurer, found by its
 * hyphen-free registration number. The РеестрДСВ block becomes a FormsDSW_3 record, and what
 * happens to an existing matching form depends on updateDSW3_DDL. The РЕЕСТР_ДСВ_РАБОТОДАТЕЛЬ
 * entries are then read twice: the first pass creates or updates Staff keyed by SNILS, and the
 * second adds contribution sums per staff member to FormsDSW_3_Staff rows. Problems are recorded
 * in errList with row.name, and the method returns false on failure, skip or cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using ReactiveUI;
using Avalonia.Controls;

using PU.Models;
using System.Xml.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        /// <summary>
        /// Returns true only when the whole file was processed; any exception thrown inside is
        /// caught below and turned into an errList entry and a false result.
        /// </summary>
        private bool ImportXML_DSW3(FileViewModel row)
        {
            string path = row.path;
            // Holds the result that is returned at the end.
            bool flag = true;
             
            try
            {
                // The loaded document is stored in doc, and every later lookup in this method
                // matches elements by LocalName or plain name on it.
                doc = LoadXmlDocument(path);
                StripNamespaces(doc);
                XElement form = doc.Root;
                // A transaction is opened only when transactionCheckBox is set; a null resource in
                // a using block is allowed. Without it, each SaveChanges below is committed on its
                // own. With it, leaving the block without Commit (exception, or the early returns
                // in the duplicate-form branch) disposes the uncommitted EF Core transaction,
                // which rolls back the insurer and form changes.
                using (IDbContextTransaction transaction = (transactionCheckBox) ?
                    db.Database.BeginTransaction() : null)
                {                    
                    // First throws if no СоставительПачки element exists, and the outer catch then
                    // reports the message.
                    form = form.Descendants().First(x => x.Name.LocalName == "СоставительПачки");
                    string inn = form.Element("НалоговыйНомер").Element("ИНН").Value;
                    string kpp = (form.Element("НалоговыйНомер").Element("КПП") != null) ?
                        form.Element("НалоговыйНомер").Element("КПП").Value.ToString() : "";
                    // A 12-character INN gives TypePayer 1, any other length gives 0. TypePayer
                    // decides below whether the name is kept whole or split into last, first and
                    // middle name.
                    byte tp = (inn.Count() == 12) ? (byte)1 : (byte)0;
                    string EGRIP = (form.Element("КодЕГРИП") != null) ?
                            form.Element("КодЕГРИП").Value.ToString() : "";
                    string EGRUL = (form.Element("КодЕГРЮЛ") != null) ?
                            form.Element("КодЕГРЮЛ").Value.ToString() : "";
                    string regnum = form.Element("РегистрационныйНомер").Value;
                    // Every hyphen is removed, so "087-001-000001" becomes "087001000001". This
                    // normalized value is both stored and used to look up the insurer.
                    while (regnum.Contains("-"))
                    {
                        regnum = regnum.Remove(regnum.IndexOf('-'), 1);
                    }
                    string name = (form.Element("НаименованиеОрганизации") != null) ?
                            form.Element("НаименованиеОрганизации").Value.ToString() : "";
                    string shortname = (form.Element("НаименованиеКраткое") != null) ?
                        form.Element("НаименованиеКраткое").Value.ToString() : "";
                    // An empty full name falls back to the short name, so the later checks against
                    // shortname only matter when both are empty.
                    if (name == "")
                    {
                        name = shortname;
                    }
                    Insurer Ins = new Insurer();
                    // Existing insurers are matched only by RegNum; INN and KPP may differ and are
                    // overwritten when updateInsData is set.
                    if (db.Insurer.Any(x => x.RegNum == regnum))
                    {
                        Ins = db.Insurer.First(x => x.RegNum == regnum);
                        if (updateInsData)
                        {
                            // Tracks whether any field actually changed, so the entity is saved
                            // only when needed.
                            bool toUpdate = false;
                            if (tp != Ins.TypePayer)
                            {
                                Ins.TypePayer = tp;
                                toUpdate = true;
                            }
                            if (tp == 0)
                            {
                                if (Ins.NameShort != shortname)
                                {
                                    Ins.NameShort = shortname;
                                    toUpdate = true;
                                }
                                if (Ins.Name != name)
                                {
                                    Ins.Name = name;
                                    toUpdate = true;
                                }
                            }
                            else
                            {
                                name = (!string.IsNullOrEmpty(name)) ? name : shortname;
                                // For TypePayer 1 the name is split on single spaces. For "X Y Z
                                // W" this gives LastName "X", FirstName "Y", and MiddleName "ZW",
                                // because words from the third on are joined with no separator.
                                string[] arr = name.Split(' ');
                                if (arr.Count() > 0)
                                {
                                    if (Ins.LastName != arr[0])
                                    {
                                        Ins.LastName = arr[0];
                                        toUpdate = true;
                                    }
                                    if (arr.Count() > 1 && Ins.FirstName != arr[1])
                                    {
                                        Ins.FirstName = arr[1];
                                        toUpdate = true;
                                    }
                                    if (arr.Count() > 2)
                                    {
                                        // MiddleName is reset before the words are appended, so a
                                        // repeated import does not keep adding to the old value.
                                        Ins.MiddleName = "";
                                        for (int i = 2; i < arr.Count(); i++)
                                        {
                                            Ins.MiddleName += arr[i];
                                        }
                                    }
                                }
                                if (Ins.NameShort != shortname)
                                {
                                    Ins.NameShort = shortname;
                                    toUpdate = true;
                                }
                            }
                            if (Ins.INN != inn)
                            {
                                Ins.INN = inn;
                                toUpdate = true;
                            }
                            if (Ins.KPP != kpp)
                            {
                                Ins.KPP = kpp;
                                toUpdate = true;
                            }
                            if (Ins.EGRIP != EGRIP)
                            {
                                Ins.EGRIP = EGRIP;
                                toUpdate = true;
                            }
                            if (Ins.EGRUL != EGRUL)
                            {
                                Ins.EGRUL = EGRUL;
                                toUpdate = true;
                            }
                            if (toUpdate)
                            {

                                // The entity is marked Modified and saved at once, so the insurer
                                // is stored before the form and staff rows that refer to it.
                                db.Entry(Ins).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                                db.SaveChanges();
                            }
                        }
                    }
                    else
                    {
                        // A new insurer is filled the same way as in the update branch and saved
                        // here, so that Ins.ID holds the generated key used for the form and staff
                        // below.
                        name = (!string.IsNullOrEmpty(name)) ? name : shortname;
                        Ins.TypePayer = tp;
                        if (tp == 0)
                        {
                            Ins.NameShort = shortname;
                            Ins.Name = name;
                        }
                        else
                        {
                            string[] arr = name.Split(' ');
                            if (arr.Count() > 0)
                            {
                                Ins.LastName = arr[0];
                                if (arr.Count() > 1)
                                    Ins.FirstName = arr[1];
                                if (arr.Count() > 2)
                                {
                                    for (int i = 2; i < arr.Count(); i++)
                                    {
                                        Ins.MiddleName += arr[i];
                                    }
                                }
                            }
                            Ins.NameShort = shortname;
                        }
                        Ins.RegNum = regnum;
                        Ins.INN = inn;
                        Ins.KPP = kpp;
                        Ins.EGRIP = EGRIP;
                        Ins.EGRUL = EGRUL;
                        db.Insurer.Add(Ins);
                        db.SaveChanges();
                    }
                    // Only the first РеестрДСВ element in the document is used; First throws if
                    // there is none.
                    XElement RDSV = doc.Descendants().First(x => x.Name.LocalName == "РеестрДСВ");
                    FormsDSW_3 DSW3 = new FormsDSW_3();
                    DateTime d = DateTime.Now;
                    // If parsing fails, DATEPAYMENT is left unset, and d is left at
                    // DateTime.MinValue by TryParse.
                    if (DateTime.TryParse(RDSV.Element("ПлатежноеПоручение").Element("ДатаПоручения").Value.ToString(), out d))
                        DSW3.DATEPAYMENT = d;
                    DSW3.NUMBERPAYMENT = (RDSV.Element("ПлатежноеПоручение").Element("НомерПоручения") != null) ?
                        RDSV.Element("ПлатежноеПоручение").Element("НомерПоручения").Value.ToString() : "";
                    if (DateTime.TryParse(RDSV.Element("ПлатежноеПоручение").Element("ДатаИсполненияПоручения").Value.ToString(), out d))
                        DSW3.DATEEXECUTPAYMENT = d;
                    // The 1900 start value is always overwritten by TryParse; on a parse failure
                    // YEAR keeps whatever the new form object holds.
                    short year = 1900;
                    if (short.TryParse(RDSV.Element("Год").Value.ToString(), out year))
                        DSW3.YEAR = year;
                    DSW3.InsurerID = Ins.ID;
                    // A form counts as already imported when insurer, year, both payment dates and
                    // the payment number all match. updateDSW3_DDL then chooses between 0
                    // (replace), 1 (skip) and 2 (merge into the existing form).
                    if (db.FormsDSW_3.Any(x => x.InsurerID == Ins.ID && x.YEAR == DSW3.YEAR && x.DATEEXECUTPAYMENT == DSW3.DATEEXECUTPAYMENT &&
                        x.DATEPAYMENT == DSW3.DATEPAYMENT && x.NUMBERPAYMENT == DSW3.NUMBERPAYMENT))
                    {
                        if (updateDSW3_DDL == 0)
                        {
                            string ids = db.FormsDSW_3.First(x => x.InsurerID == Ins.ID && x.YEAR == DSW3.YEAR && x.DATEEXECUTPAYMENT == DSW3.DATEEXECUTPAYMENT &&
                                x.DATEPAYMENT == DSW3.DATEPAYMENT && x.NUMBERPAYMENT == DSW3.NUMBERPAYMENT).ID.ToString();
                            try
                            {
                                // The existing form is deleted with raw SQL, and its ID is passed
                                // as a parameter to the {0} placeholder. The new DSW3 object is
                                // then added in its place and gets a new ID when it is saved.
                                db.Database.ExecuteSqlRaw("DELETE FROM FormsDSW_3 WHERE ([ID] = {0})", ids);
                                d = DateTime.Now;
                                // If ДатаСоставления cannot be parsed, TryParse sets d to
                                // DateTime.MinValue, not to the current time assigned just above.
                                // First throws if the element is missing.
                                DateTime.TryParse(doc.Descendants().First(x => x.Name.LocalName == "ДатаСоставления").Value.ToString(), out d);
                                DSW3.DateFilling = d;
                                db.FormsDSW_3.Add(DSW3);
                            }
                            catch (Exception exception)
                            {
                                errList.Add(new ErrList
                                {
                                    name = row.name,
                                    control = "",
                                    type = "При удалении Формы ДСВ-3 произошла ошибка. Ошибка: " + exception.Message + "\r\n"
                                });
                                // Returning here with an open transaction rolls back the insurer
                                // changes already saved.
                                return false;
                            }
                        }
                        else if (updateDSW3_DDL == 1)
                        {
                            // Skip mode reports the file as skipped and returns false, so the form
                            // and its staff sums stay as they are in the database.
                            errList.Add(new ErrList
                            {
                                name = row.name,
                                control = "",
                                type = "Файл Формы ДСВ-3 был пропущен, т.к. Форма с такими же параметрами уже есть в базе данных. Можно изменить " +
                                    "настройки импорта формы, " + "для перезаписи\r\n"
                            });
                            return false;
                        }
                        else if (updateDSW3_DDL == 2)
                        {
                            // Merge mode replaces DSW3 with the stored form. The second pass then
                            // adds this file's sums onto that form's existing staff rows.
                            DSW3 = db.FormsDSW_3.First(x => x.InsurerID == Ins.ID && x.YEAR == DSW3.YEAR && x.DATEEXECUTPAYMENT == DSW3.DATEEXECUTPAYMENT &&
                                x.DATEPAYMENT == DSW3.DATEPAYMENT && x.NUMBERPAYMENT == DSW3.NUMBERPAYMENT);
                        }
                    }
                    else
                    {
                        d = DateTime.Now;
                        DateTime.TryParse(doc.Descendants().First(x => x.Name.LocalName == "ДатаСоставления").Value.ToString(), out d);
                        DSW3.DateFilling = d;
                        db.FormsDSW_3.Add(DSW3);
                    }
                    // cnt is the position of the current worker element, counting from 1. It is
                    // used in error messages, for batching and for progress.
                    int cnt = 0;
                    // The worker list is built once and walked twice: first to ensure Staff rows
                    // exist, then to write sums once those rows have IDs.
                    List<XElement> workers = doc.Descendants().Where(x => x.Name.LocalName == "РЕЕСТР_ДСВ_РАБОТОДАТЕЛЬ").ToList();
                    int cnt_all = workers.Count;
                    // Отключение выявления изменений в объектах
                    db.ChangeTracker.AutoDetectChangesEnabled = false;
                    // Existing staff of this insurer are loaded once, with InsuranceNumber as the
                    // key selector, so later lookups need no database query.
                    Dictionary<string, Staff> staff_lst = ToFirstDictionary(db.Staff.Where(x => x.InsurerID == Ins.ID).ToList(), x => x.InsuranceNumber, x => x);
                    foreach (XElement worker in workers)
                    {
                        cnt++;
                        string fam = (worker.Element("ФИО") != null) ?
                            (worker.Element("ФИО").Element("Фамилия") != null) ?
                            worker.Element("ФИО").Element("Фамилия").Value : "" : "";
                        string nam = (worker.Element("ФИО") != null) ?
                            (worker.Element("ФИО").Element("Имя") != null) ?
                            worker.Element("ФИО").Element("Имя").Value : "" : "";
                        string otc = (worker.Element("ФИО") != null) ?
                            (worker.Element("ФИО").Element("Отчество") != null) ?
                            worker.Element("ФИО").Element("Отчество").Value : "" : "";
                        // A worker without a СтраховойНомер value is reported and skipped, and the
                        // second pass skips it the same way.
                        if (worker.Element("СтраховойНомер") == null ||
                            (worker.Element("СтраховойНомер") != null && string.IsNullOrEmpty(worker.Element("СтраховойНомер").Value)))
                        {
                            errList.Add(new ErrList
                            {
                                name = row.name,
                                control = cnt.ToString(),
                                type = fam + " " + nam + " " + otc + ". Ошибка при загрузке Индивидуальных сведений. " +
                                    "Не указан Страховой номер (СНИЛС) сотрудника.\r\n"
                            });
                        }
                        else
                        {
                            SNILSObject SNILS = Classes.Utils.ParseSNILS_XML(worker.Element("СтраховойНомер").Value.ToString(), true);
                            Staff stf;
                            // The SNILS number is left-padded with zeros to 9 characters, so
                            // "12345678" becomes "012345678". The same padded form is used for the
                            // key, the stored InsuranceNumber and the second-pass lookup.
                            if (staff_lst.TryGetValue(SNILS.num.PadLeft(9, '0'), out stf))
                            {
                                // Existing staff are changed only when updateStaffData is set and
                                // the name or number differs; otherwise the stored record is used
                                // as it is.
                                if (updateStaffData && (stf.LastName != fam ||
                                    stf.FirstName != nam || stf.MiddleName != otc || stf.InsuranceNumber != SNILS.num.PadLeft(9, '0')))
                                {
                                    stf.InsuranceNumber = SNILS.num.PadLeft(9, '0');
                                    stf.ControlNumber = SNILS.contrNum;
                                    stf.LastName = fam;
                                    stf.FirstName = nam;
                                    stf.MiddleName = otc;
                                    stf.Dismissed = (byte)stf.Dismissed;
                                    db.Entry(stf).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                                }
                            }
                            else
                            {
                                stf = new Staff
                                {
                                    InsurerID = Ins.ID,
                                    InsuranceNumber = SNILS.num.PadLeft(9, '0'),
                                    ControlNumber = SNILS.contrNum,
                                    LastName = fam,
                                    FirstName = nam,
                                    MiddleName = otc,
                                    Dismissed = 0
                                };
                                db.Staff.Add(stf);
                                // The new entity is added to the dictionary, so a repeated SNILS
                                // in the same file maps to this entity and does not create a
                                // second Staff row.
                                staff_lst[stf.InsuranceNumber] = stf;
                            }
                            // On cancellation, the work done so far is saved and committed, not
                            // rolled back, and the method returns false.
                            if (bw.CancellationPending == true)
                            {
                                db.ChangeTracker.DetectChanges();
                                db.SaveChanges();
                                if (transaction != null)
                                    transaction.Commit();
                                return false;
                            }
                            // Every 200 worker elements, pending changes are flushed in a batch.
                            // cnt also counts workers skipped for a missing SNILS.
                            if (cnt % 200 == 0)
                            {
                                db.ChangeTracker.DetectChanges();
                                db.SaveChanges();
                            }
                            // Progress is counted and reported only for workers that have a SNILS.
                            cnt_records_imported++;
                            ReportRecordProgress(cnt, cnt_all, row);
                        }
                    }
                    // This final save is required before the second pass: it assigns database IDs
                    // to the newly added Staff entities and to a newly added DSW3, both of which
                    // are read below.
                    db.ChangeTracker.DetectChanges();
                    db.SaveChanges();
                    // Existing staff rows of this form are keyed by StaffID. In merge mode they
                    // hold the earlier sums; a freshly added form normally has none.
                    Dictionary<long, FormsDSW_3_Staff> frm_lst = ToFirstDictionary(db.FormsDSW_3_Staff.Where(x => x.FormsDSW_3_ID == DSW3.ID).ToList(), x => x.StaffID, x => x);
                    cnt = 0;
                    foreach (XElement worker in workers)
                    {
                        cnt++;
                        if (worker.Element("СтраховойНомер") != null)
                        {
                            // The check repeats the first pass's condition, so exactly the workers
                            // who got a Staff entry are processed here.
                            if (worker.Element("СтраховойНомер") != null && !string.IsNullOrEmpty(worker.Element("СтраховойНомер").Value))
                            {
                                decimal vznW = Classes.Utils.strToDec(worker.Element("СуммаДСВРаботника"));
                                decimal vznR = Classes.Utils.strToDec(worker.Element("СуммаВзносовРаботодателя"));
                                SNILSObject SNILS = Classes.Utils.ParseSNILS_XML(worker.Element("СтраховойНомер").Value.ToString(), true);
                                // The indexer finds every worker registered in the first pass,
                                // because both passes parse and pad the SNILS the same way. A
                                // missing key would throw and be reported by the outer catch.
                                long ids = staff_lst[SNILS.num.PadLeft(9, '0')].ID;
                                FormsDSW_3_Staff oldstaff;
                                if (frm_lst.TryGetValue(ids, out oldstaff))
                                {
                                    oldstaff.SUMFEEPFR_EMPLOYERS = (oldstaff.SUMFEEPFR_EMPLOYERS != null ? (decimal)oldstaff.SUMFEEPFR_EMPLOYERS : 0) + vznW;
                                    oldstaff.SUMFEEPFR_PAYER = (oldstaff.SUMFEEPFR_PAYER != null ? (decimal)oldstaff.SUMFEEPFR_PAYER : 0) + vznR;
                                    db.Entry(oldstaff).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                                }
                                else
                                {
                                    FormsDSW_3_Staff newStaff = new FormsDSW_3_Staff
                                    {
                                        FormsDSW_3_ID = DSW3.ID,
                                        StaffID = ids,
                                        SUMFEEPFR_EMPLOYERS = vznW,
                                        SUMFEEPFR_PAYER = vznR
                                    };
                                    db.FormsDSW_3_Staff.Add(newStaff);
                                    frm_lst[ids] = newStaff;
                                }
                                // As in the first pass, cancellation commits the partial result
                                // and returns false.
                                if (bw.CancellationPending == true)
                                {
                                    db.ChangeTracker.DetectChanges();
                                    db.SaveChanges();
                                    if (transaction != null)
                                        transaction.Commit();
                                    return false;
                                }
                                if (cnt % 200 == 0)
                                {
                                    db.ChangeTracker.DetectChanges();
                                    db.SaveChanges();
                                }
                            }
                        }
                    }
                    // Saves the remaining rows and turns automatic change detection back on for
                    // later use of the shared context, then commits when a transaction was opened.
                    db.ChangeTracker.DetectChanges();
                    db.SaveChanges();
                    db.ChangeTracker.AutoDetectChangesEnabled = true;
                    if (transaction != null)
                        transaction.Commit();
                }
                flag = true;
            }
            catch (Exception e)
            {
                // Any exception from parsing, the lookups or the database ends up here. By this
                // point an open transaction has already been disposed without commit by the using
                // block.
                errList.Add(new ErrList
                {
                    name = row.name,
                    control = "",
                    type = e.Message + "\r\n"
                });
                flag = false;
            }
            return flag;
        }
    }
}
