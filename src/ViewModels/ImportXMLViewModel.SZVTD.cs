/*
 * Imports one XML report of staff employment events into the database. It loads the file, strips
 * namespaces, resolves the insurer (and an optional second employer), then finds, replaces or
 * creates a header row keyed by insurer, year, month and filling date. Every "ЗЛ" person element
 * is parsed by SNILS. The code splits these people into existing staff, which are updated only
 * when updateStaffData is set, and new staff, which are inserted. Each person then gets a link row
 * to the header with application data and regular and annulled event rows. The fields
 * updateSZVTD_DDL, transactionCheckBox and bw steer duplicate handling, transactional batching and
 * cancellation, and problems are reported through errList.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage;
using MimeKit;
using MailKit.Net.Smtp;
using MailKit.Security;
using PU.Classes;
using PU.Models;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Xml.Linq;
using PU.Views;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        // Импорт СЗВ-ТД
        private bool ImportXML_SZVTD(FileViewModel row)
        {
            // row.path is the file to read; row.name labels every errList entry this method adds.
            string filename = row.path;
            bool ret = true;
            try
            {
                // doc is a shared field. The Element("...") lookups below use bare local names,
                // and in LINQ to XML those only match elements that have no namespace.
                doc = LoadXmlDocument(filename);
                StripNamespaces(doc);

                XElement root = doc.Root;
                // When transactionCheckBox is off, the variable is null, which a using block
                // accepts. When it is on, leaving the block without Commit (an early return or an
                // exception) disposes the transaction, and EF Core then rolls back everything
                // written inside it.
                using (IDbContextTransaction transaction = (transactionCheckBox ? db.Database.BeginTransaction() : null))
                {
                    // If the file has no "СЗВ-ТД" element, rcont is null. The first rcont.Element
                    // call then throws, and the outer catch turns that into an errList entry and a
                    // false result.
                    var rcont = doc.Descendants().FirstOrDefault(x => x.Name.LocalName == "СЗВ-ТД");
                    FormsSZV_TD_2020 szvtd = new FormsSZV_TD_2020();

                    //Страхователь
                    var insE = doc.Descendants().First(x => x.Name.LocalName == "Работодатель");
                    // insE was found with First, so a file without a Работодатель element has
                    // already thrown by this point. The Руководитель element is passed along with
                    // the employer element.
                    var insurer = ImportInsurerFromXML(insE, rcont.Element("Руководитель"));
                    // The insurer ID ties the header to the insurer and also scopes every Staff
                    // query further down.
                    szvtd.InsurerID = insurer.ID;
                    //Работодатель
                    var nrE = doc.Descendants().FirstOrDefault(x => x.Name.LocalName == "РаботодательЗаКоторого");
                    // The second employer is optional. Without it, AssigneeID keeps its default
                    // value.
                    if (nrE != null)
                    {
                        Insurer rab = ImportInsurerFromXML(nrE, null);
                        szvtd.AssigneeID = rab.ID;
                    }

                    var perE = rcont.Element("ОтчетныйПериод");
                    if (perE != null)
                    {
                        // Both values start at 0 and stay 0 when the element is missing or fails
                        // to parse. For example, "2024" gives 2024, while "300" does not fit a
                        // byte and so leaves the month at 0.
                        short perY = 0;
                        byte perM = 0;
                        if (perE.Element("КалендарныйГод") != null)
                        {
                            // The TryParse result is ignored. On failure, the out argument is set
                            // to 0, so Year becomes 0.
                            var rezY = short.TryParse(perE.Element("КалендарныйГод").Value.ToString(), out perY);
                        }
                        szvtd.Year = perY;
                        if (perE.Element("Месяц") != null)
                        {
                            var rezM = byte.TryParse(perE.Element("Месяц").Value.ToString(), out perM);
                        }
                        szvtd.Month = perM;
                    }
                    long cntZL = 0;
                    if (rcont.Element("КоличествоЗЛ") != null)
                    {
                        var r31 = long.TryParse(rcont.Element("КоличествоЗЛ").Value.ToString(), out cntZL);
                    }

                    //Руководитель
                    if (rcont.Element("Руководитель") != null)
                    {
                        var rukE = rcont.Element("Руководитель");
                        // A missing Должность becomes an empty string, and so does each missing
                        // name part below.
                        szvtd.ConfirmDolgn = rukE.Element("Должность") != null ? rukE.Element("Должность").Value.ToString() : "";
                        if (rukE.Element("ФИО") != null)
                        {
                            var rukFio = rukE.Element("ФИО");
                            szvtd.ConfirmLastName = rukFio.Element("Фамилия") != null ? rukFio.Element("Фамилия").Value.ToString() : "";
                            szvtd.ConfirmFirstName = rukFio.Element("Имя") != null ? rukFio.Element("Имя").Value.ToString() : "";
                            szvtd.ConfirmMiddleName = rukFio.Element("Отчество") != null ? rukFio.Element("Отчество").Value.ToString() : "";
                        }
                    }

                    // Now is only the fallback for a missing element. If the element is present
                    // but unparseable, TryParse sets repDate to DateTime.MinValue, so DateFilling
                    // becomes 0001-01-01 rather than the current time.
                    DateTime repDate = DateTime.Now;
                    if (rcont.Element("ДатаЗаполнения") != null)
                    {
                        var r32 = DateTime.TryParse(rcont.Element("ДатаЗаполнения").Value.ToString(), out repDate);
                    }
                    // DateFilling is part of the duplicate key below, so it has to be set before
                    // that check.
                    szvtd.DateFilling = repDate;

                    // This becomes true only when a matching header exists and the mode is not 0,
                    // because mode 0 deletes the match instead.
                    bool szvtd_exists = false;

                    long szvtd_id = 0;
                    // A header counts as a duplicate when insurer, year, month and filling date
                    // all match exactly, including the time part of DateFilling.
                    if (db.FormsSZV_TD_2020.Any(x => x.InsurerID == szvtd.InsurerID && x.Year == szvtd.Year && x.Month == szvtd.Month && x.DateFilling == szvtd.DateFilling))
                    {
                        // The same query is run again here to get the ID of the first match.
                        szvtd_id = db.FormsSZV_TD_2020.FirstOrDefault(x => x.InsurerID == szvtd.InsurerID && x.Year == szvtd.Year && x.Month == szvtd.Month && x.DateFilling == szvtd.DateFilling).ID;
                        if (updateSZVTD_DDL == 0)
                        {
                            // Mode 0 replaces the report. ExecuteSqlRaw passes {0} as a database
                            // parameter. Because szvtd_exists stays false, a fresh header is added
                            // just below and szvtd_id is overwritten with its new ID.
                            db.Database.ExecuteSqlRaw("DELETE FROM FormsSZV_TD_2020 WHERE ([ID] = {0})", szvtd_id);
                        }
                        else
                        {
                            // Modes other than 0 keep the existing header, and the branches below
                            // decide what to do with it.
                            szvtd_exists = true;
                        }
                    }
                    if (szvtd_exists)
                    {
                        if (updateSZVTD_DDL == 2)
                        {
                            // Mode 2 appends to the existing header, so its ID is re-read to be
                            // sure later link rows attach to it.
                            var ru1 = db.FormsSZV_TD_2020.FirstOrDefault(x => x.InsurerID == szvtd.InsurerID && x.Year == szvtd.Year && x.Month == szvtd.Month && x.DateFilling == szvtd.DateFilling);
                            szvtd_id = ru1.ID;
                        }
                        if (updateSZVTD_DDL == 1)
                        {
                            // Mode 1 refuses to import into an existing report. It returns without
                            // an errList entry and without committing, so under a transaction any
                            // writes made so far are rolled back when the transaction is disposed.
                            return (false);
                        }
                    }
                    else
                    {
                        // SaveChanges runs immediately because the database-generated header ID is
                        // needed as the foreign key of every link row.
                        db.FormsSZV_TD_2020.Add(szvtd);
                        db.SaveChanges();
                        szvtd_id = szvtd.ID;
                    }

                    // Список застрахованных
                    int cntcomproc = 0;
                    // Person elements are collected at any depth under the report element. The
                    // same list is walked twice: once to gather staff data, and once to build link
                    // rows.
                    List<XElement> staffproc = rcont.Descendants().Where(x => x.Name.LocalName == "ЗЛ").ToList();
                    // The total number of person elements is the denominator for progress reports.
                    int mcnt1 = staffproc.Count;
                    // These three collections are keyed by the normalised SNILS number: ordered
                    // unique people, a seen-set, and the control number of each person.
                    List<staffImpCont> imp_staff_data = new List<staffImpCont>();
                    HashSet<string> imp_staff_snils = new HashSet<string>();
                    Dictionary<string, SNILSObject> imp_snils_cont = new Dictionary<string, SNILSObject>();
                    foreach (var row1 in staffproc)
                    {
                        // Each name part falls back to an empty string when either ФИО or the part
                        // itself is missing.
                        string st_last_name = (row1.Element("ФИО") != null) ? (row1.Element("ФИО").Element("Фамилия") != null ? row1.Element("ФИО").Element("Фамилия").Value : "") : "";
                        string st_first_name = (row1.Element("ФИО") != null) ? (row1.Element("ФИО").Element("Имя") != null ? row1.Element("ФИО").Element("Имя").Value : "") : "";
                        string st_middle_name = (row1.Element("ФИО") != null) ? (row1.Element("ФИО").Element("Отчество") != null ? row1.Element("ФИО").Element("Отчество").Value : "") : "";
                        DateTime? st_date_birth = null;
                        DateTime st_d1;
                        // Birth date is optional. It stays null when the element is absent or
                        // cannot be parsed.
                        if (row1.Element("ДатаРождения") != null && DateTime.TryParse(row1.Element("ДатаРождения").Value.ToString(), out st_d1))
                        {
                            st_date_birth = st_d1;
                        }
                        // A person without a SNILS, or with an empty one, is reported and skipped.
                        // The control field gets cntcomproc, which this loop does not advance, so
                        // it reads 0 here.
                        if (row1.Element("СНИЛС") == null || (row1.Element("СНИЛС") != null && string.IsNullOrEmpty(row1.Element("СНИЛС").Value)))
                        {
                            errList.Add(new ErrList { name = row.name, control = cntcomproc.ToString(), type = st_last_name + " " + st_first_name + " " + st_middle_name + ". Ошибка при загрузке Индивидуальных сведений. Не указан Страховой номер (СНИЛС) сотрудника.\r\n" });
                        }
                        else
                        {
                            // ParseSNILS_XML returns an object whose num is the key used
                            // everywhere below and whose contrNum becomes the staff control
                            // number.
                            var SNILS1 = Utils.ParseSNILS_XML(row1.Element("СНИЛС").Value.ToString(), true);
                            // HashSet.Add returns false for a repeat, so only the first element
                            // with a given SNILS supplies the names and birth date. For example,
                            // two ЗЛ with the same number but different surnames keep the first
                            // surname.
                            if (imp_staff_snils.Add(SNILS1.num))
                            {
                                imp_staff_data.Add(new staffImpCont
                                {
                                    num = SNILS1.num,
                                    LastName = st_last_name,
                                    FirstName = st_first_name,
                                    MiddleName = st_middle_name,
                                    DateBirth = st_date_birth
                                });
                                // This is filled together with imp_staff_data, so every entry of
                                // that list has a control number here.
                                imp_snils_cont[SNILS1.num] = new SNILSObject { contrNum = SNILS1.contrNum, num = SNILS1.num };
                            }
                        }
                    }
                    // Automatic change detection is switched off for the bulk work. That is why
                    // modified entities are flagged by hand below. It is switched back on at the
                    // end of the normal path.
                    db.ChangeTracker.AutoDetectChangesEnabled = false;
                    // This is the set of SNILS numbers already on this insurer's staff list, read
                    // without tracking because it is only used for membership tests.
                    var this_snils = new HashSet<string>(db.Staff.Where(x => x.InsurerID == insurer.ID).AsNoTracking().Select(x => x.InsuranceNumber).ToList());
                    Dictionary<string, staffImpCont> staffExistsByNum = new Dictionary<string, staffImpCont>();
                    List<staffImpCont> staffCreateList = new List<staffImpCont>();
                    // Each unique imported person lands in exactly one of two places: the
                    // existing-staff map or the create list.
                    foreach (var impStaff in imp_staff_data)
                    {
                        if (this_snils.Contains(impStaff.num))
                        {
                            staffExistsByNum[impStaff.num] = impStaff;   // строка из файла
                        }
                        else
                        {
                            staffCreateList.Add(impStaff);
                        }
                    }
                    // Сперва проверим кого нужно обновить только если включено обновление данных в справочнике 'Сотрудники'
                    // Внесение изменеий по существующим сотрудникам страхователя
                    if (updateStaffData && staffExistsByNum.Count > 0)
                    {
                        // All of the insurer's staff are loaded and then filtered in memory by
                        // SNILS. These entities are tracked, unlike the earlier query, so edits to
                        // them can be saved.
                        var staffExists = db.Staff.Where(x => x.InsurerID == insurer.ID).ToList().Where(x => staffExistsByNum.ContainsKey(x.InsuranceNumber)).ToList();
                        // The counter is reused here to count changed rows for batching.
                        cntcomproc = 0;
                        foreach (var staffItem in staffExists)
                        {
                            // The key is guaranteed to exist because staffExists was filtered on
                            // staffExistsByNum.
                            var tI = staffExistsByNum[staffItem.InsuranceNumber];
                            bool changed = false;
                            // Check and update differing properties:
                            if (staffItem.LastName != tI.LastName) { staffItem.LastName = tI.LastName; changed = true; }
                            // A name part that is empty in the file overwrites a stored non-empty
                            // value.
                            if (staffItem.FirstName != tI.FirstName) { staffItem.FirstName = tI.FirstName; changed = true; }
                            if (staffItem.MiddleName != tI.MiddleName) { staffItem.MiddleName = tI.MiddleName; changed = true; }
                            // Дата рождения в SZV — опциональна. Обновляем только если в файле она была.
                            if (tI.DateBirth.HasValue && staffItem.DateBirth != tI.DateBirth) { staffItem.DateBirth = tI.DateBirth; changed = true; }

                            if (changed)
                            {
                                // With auto-detect off, setting the state to Modified by hand is
                                // what makes SaveChanges write this row.
                                db.Entry(staffItem).State = EntityState.Modified;
                                cntcomproc += 1;
                                // Changed rows are saved every 200. For example, 450 changes save
                                // at 200 and 400, and the last 50 are left to the FlushAndDetach
                                // call after the loop.
                                if (cntcomproc % 200 == 0) db.SaveChanges();
                            }
                        }
                        // This runs even when nothing changed, so tracked entities from this step
                        // are handled before inserts begin.
                        FlushAndDetach(db, insurer);
                    }

                    // Добавление нового сотруднка
                    cntcomproc = 0;

                    foreach (staffImpCont sti in staffCreateList)
                    {
                        // The new staff row takes its key data from the file. Its control number
                        // comes from imp_snils_cont, and it is marked as not dismissed.
                        var nStaff = new Staff
                        {
                            InsurerID = insurer.ID,
                            InsuranceNumber = sti.num,
                            ControlNumber = imp_snils_cont[sti.num].contrNum,
                            LastName = sti.LastName,
                            FirstName = sti.FirstName,
                            MiddleName = sti.MiddleName,
                            DateBirth = sti.DateBirth,
                            Dismissed = 0,
                        };

                        db.Staff.Add(nStaff);
                        cntcomproc += 1;
                        // Inserts are flushed in batches of 200 new rows, and the final partial
                        // batch is flushed after the loop.
                        if (cntcomproc % 200 == 0)
                            FlushAndDetach(db, insurer);
                    }
                    FlushAndDetach(db, insurer);

                    cntcomproc = 0;
                    // These are the staff IDs already linked to the current header. The set is
                    // empty for a newly created header, and in mode 2 it holds the people already
                    // reported.
                    var repstf = new HashSet<long>(db.FormsSZV_TD_2020_Staff.Where(x=>x.FormsSZV_TD_2020_ID == szvtd_id).AsNoTracking().Select(x=>x.StaffID).ToList());
                    // This query runs after the staff inserts were flushed, so newly added people
                    // have database IDs in the mapping.
                    var this_snils_staff = db.Staff.Where(x => x.InsurerID == insurer.ID).AsNoTracking();
                    // The mapping goes from SNILS number to staff ID for this insurer and is used
                    // to resolve each person element.
                    var staffByInsurerMapping = ToFirstDictionary(this_snils_staff.Select(x => new { snils = x.InsuranceNumber, x.ID }).ToList(), x => x.snils, x => x.ID);
                    // This loop walks the raw element list, not the de-duplicated one. Two ЗЛ
                    // elements with the same SNILS therefore produce two link rows.
                    foreach (XElement rp1 in staffproc)
                    {
                        // The counter is incremented for every element, including the ones skipped
                        // just below, so it tracks the position in the file for progress and
                        // batching.
                        cntcomproc += 1;
                        // People without a SNILS were already reported in the first pass, so here
                        // they are skipped silently.
                        if (rp1.Element("СНИЛС") == null || string.IsNullOrEmpty(rp1.Element("СНИЛС").Value)) continue;
                        var SNILS3 = Utils.ParseSNILS_XML(rp1.Element("СНИЛС").Value.ToString(), true);
                        // If a SNILS has no staff row, the indexer throws KeyNotFoundException,
                        // and the outer catch ends the import of the whole file.
                        var id_staff = staffByInsurerMapping[SNILS3.num];
                        // This is the link row between the header and one person. It is built in
                        // every mode but only added when it is not being merged into an existing
                        // link.
                        var szv_staff = new FormsSZV_TD_2020_Staff
                        {
                            FormsSZV_TD_2020_ID = szvtd_id,
                            StaffID = id_staff
                        };

                        // Both application blocks are optional. Each carries a date (left unset if
                        // unparseable) and a status byte.
                        if (rp1.Element("Заявления") != null)
                        {
                            if (rp1.Element("Заявления").Element("ЗаявлениеОПродолжении") != null)
                            {
                                var zop = rp1.Element("Заявления").Element("ЗаявлениеОПродолжении");
                                DateTime zopd;
                                if (zop.Element("Дата") != null && DateTime.TryParse(zop.Element("Дата").Value.ToString(), out zopd))
                                {
                                    szv_staff.ZayavOProdoljDate = zopd;
                                }
                                if (zop.Element("СтатусЗаявленияОПродолжении") != null)
                                {
                                    byte zops = 0;
                                    // On a failed parse the status becomes 0, because TryParse
                                    // zeroes the out value.
                                    byte.TryParse(zop.Element("СтатусЗаявленияОПродолжении").Value.ToString(), out zops);
                                    szv_staff.ZayavOProdoljState = zops;
                                }
                            }
                            if (rp1.Element("Заявления").Element("ЗаявлениеОПредоставлении") != null)
                            {
                                var zop = rp1.Element("Заявления").Element("ЗаявлениеОПредоставлении");
                                DateTime zopd;
                                if (zop.Element("Дата") != null && DateTime.TryParse(zop.Element("Дата").Value.ToString(), out zopd))
                                {
                                    szv_staff.ZayavOPredostDate = zopd;
                                }
                                if (zop.Element("СтатусЗаявленияОПредоставлении") != null)
                                {
                                    byte zops = 0;
                                    byte.TryParse(zop.Element("СтатусЗаявленияОПредоставлении").Value.ToString(), out zops);
                                    szv_staff.ZayavOPredostState = zops;
                                }
                            }
                        }
                        // True when this person is already linked to the header, which can only
                        // happen when an existing header is being reused.
                        bool existSZVTD = repstf.Contains(id_staff);
                        // A person is processed unless they are already linked and the mode is 1.
                        if (!existSZVTD || (updateSZVTD_DDL != 1))
                        {
                            if (rp1.Element("ТрудоваяДеятельность") != null)
                            {
                                List<FormsSZV_TD_2020_Staff_Events> setCol = new List<FormsSZV_TD_2020_Staff_Events>();
                                // Events are searched at any depth under ТрудоваяДеятельность and
                                // collected into setCol before they are attached to a link row.
                                foreach (XElement eventElem in rp1.Element("ТрудоваяДеятельность").Descendants().Where(x => x.Name.LocalName == "Мероприятие"))
                                {
                                    // Each event is parsed in its own try block. An event that
                                    // throws is dropped without an errList entry, and the
                                    // remaining events and people carry on.
                                    try
                                    {
                                        // UUID, Дата and Вид are required. A missing element gives
                                        // a null reference and a bad value gives a format error,
                                        // and either one drops the event.
                                        FormsSZV_TD_2020_Staff_Events act = new FormsSZV_TD_2020_Staff_Events
                                        {
                                            UUID = Guid.Parse(eventElem.Element("UUID").Value.ToString()),
                                            DateOfEvent = DateTime.Parse(eventElem.Element("Дата").Value.ToString()),
                                            TypesOfEvents_ID = Int32.Parse(eventElem.Element("Вид").Value.ToString()),
                                            Annuled = false
                                        };
                                        if (eventElem.Element("РаботаКС") != null)
                                        {
                                            act.NorthRegion = eventElem.Element("РаботаКС").Value;
                                        }
                                        if (eventElem.Element("Сведения") != null)
                                        {
                                            act.Svedenia = eventElem.Element("Сведения").Value;
                                        }
                                        if (eventElem.Element("Должность") != null)
                                        {
                                            act.Dolgn = eventElem.Element("Должность").Value;
                                        }
                                        // Sovmestitel defaults to the string "0" when the element
                                        // is absent.
                                        act.Sovmestitel = eventElem.Element("ЯвляетсяСовместителем") != null ? eventElem.Element("ЯвляетсяСовместителем").Value : "0";
                                        if (eventElem.Element("СтруктурноеПодразделение") != null)
                                        {
                                            act.Department = eventElem.Element("СтруктурноеПодразделение").Value;
                                        }
                                        if (eventElem.Element("ВидПР") != null)
                                        {
                                            act.VydPoruchRaboty = eventElem.Element("ВидПР").Value;
                                        }
                                        if (eventElem.Element("КодВФ") != null)
                                        {
                                            act.KodVypFunc = eventElem.Element("КодВФ").Value;
                                        }
                                        if (eventElem.Element("КодВФпоОКЗ") != null)
                                        {
                                            act.KodVypFuncOKZ = eventElem.Element("КодВФпоОКЗ").Value;
                                        }
                                        // Статья/Пункт take precedence. The structured
                                        // ОснованиеУвольнения block is read only when neither of
                                        // those elements is present, so an event never fills both
                                        // sets of fields.
                                        if ((eventElem.Element("Статья") != null) || (eventElem.Element("Пункт") != null))
                                        {
                                            // A missing part of the pair becomes an empty string.
                                            // A present part is passed through
                                            // Utils.checkStrLength with a limit of 50.
                                            act.Statya = eventElem.Element("Статья") != null ? Utils.checkStrLength(eventElem.Element("Статья").Value, 50) : "";
                                            act.Punkt = eventElem.Element("Пункт") != null ? Utils.checkStrLength(eventElem.Element("Пункт").Value, 50) : "";
                                        }
                                        else if (eventElem.Element("ОснованиеУвольнения") != null) //ОснованиеУвольнения
                                        {
                                            act.OsnUvolName = eventElem.Element("ОснованиеУвольнения").Element("НормативныйДокумент") != null ? eventElem.Element("ОснованиеУвольнения").Element("НормативныйДокумент").Value : "";
                                            act.OsnUvolStartya = eventElem.Element("ОснованиеУвольнения").Element("Статья") != null ? Utils.checkStrLength(eventElem.Element("ОснованиеУвольнения").Element("Статья").Value, 50) : "";
                                            act.OsnUvolChyast = eventElem.Element("ОснованиеУвольнения").Element("Часть") != null ? Utils.checkStrLength(eventElem.Element("ОснованиеУвольнения").Element("Часть").Value, 50) : "";
                                            act.OsnUvolPunkt = eventElem.Element("ОснованиеУвольнения").Element("Пункт") != null ? Utils.checkStrLength(eventElem.Element("ОснованиеУвольнения").Element("Пункт").Value, 50) : "";
                                            act.OsnUvolPodPunkt = eventElem.Element("ОснованиеУвольнения").Element("Подпункт") != null ? Utils.checkStrLength(eventElem.Element("ОснованиеУвольнения").Element("Подпункт").Value, 50) : "";
                                            act.OsnUvolParagraph = eventElem.Element("ОснованиеУвольнения").Element("Абзац") != null ? Utils.checkStrLength(eventElem.Element("ОснованиеУвольнения").Element("Абзац").Value, 50) : "";
                                        }
                                        if (eventElem.Element("Причина") != null)
                                        {
                                            act.Prichina = eventElem.Element("Причина").Value;
                                        }
                                        DateTime dateFrom;
                                        // The period dates are optional and stay unset when they
                                        // are absent or unparseable.
                                        if (eventElem.Element("ДатаС") != null && DateTime.TryParse(eventElem.Element("ДатаС").Value.ToString(), out dateFrom))
                                        {
                                            act.DateFrom = dateFrom;
                                        }
                                        DateTime dateTo;
                                        if (eventElem.Element("ДатаПо") != null && DateTime.TryParse(eventElem.Element("ДатаПо").Value.ToString(), out dateTo))
                                        {
                                            act.DateTo = dateTo;
                                        }
                                        // Only the first two Основание children are stored, in
                                        // slots 1 and 2. With three of them, the third is read by
                                        // the loop but ignored because cOsn is 3.
                                        var cOsn = 1;
                                        foreach (XElement xo in eventElem.Elements("Основание"))
                                        {
                                            if (cOsn == 1)
                                            {
                                                if (xo.Element("Наименование") != null)
                                                {
                                                    act.OsnName1 = xo.Element("Наименование").Value;
                                                }
                                                DateTime dateosn1;
                                                if (xo.Element("Дата") != null && DateTime.TryParse(xo.Element("Дата").Value.ToString(), out dateosn1))
                                                {
                                                    act.OsnDate1 = dateosn1;
                                                }
                                                if (xo.Element("Номер") != null)
                                                {
                                                    act.OsnNum1 = xo.Element("Номер").Value;
                                                }
                                                if (xo.Element("Серия") != null)
                                                {
                                                    act.OsnSer1 = xo.Element("Серия").Value;
                                                }
                                            }
                                            else if (cOsn == 2)
                                            {
                                                if (xo.Element("Наименование") != null)
                                                {
                                                    act.OsnName2 = xo.Element("Наименование").Value;
                                                }
                                                DateTime dateosn2;
                                                if (xo.Element("Дата") != null && DateTime.TryParse(xo.Element("Дата").Value.ToString(), out dateosn2))
                                                {
                                                    act.OsnDate2 = dateosn2;
                                                }
                                                if (xo.Element("Номер") != null)
                                                {
                                                    act.OsnNum2 = xo.Element("Номер").Value;
                                                }
                                                if (xo.Element("Серия") != null)
                                                {
                                                    act.OsnSer2 = xo.Element("Серия").Value;
                                                }
                                            }
                                            cOsn += 1;
                                        }
                                        setCol.Add(act);
                                    }
                                    catch
                                    {

                                    }
                                }
                                // Аннулируемые сведения о трудовой деятельности
                                foreach (XElement annulledEventElem in rp1.Element("ТрудоваяДеятельность").Descendants().Where(x => x.Name.LocalName == "МероприятиеОтменяемое"))
                                {
                                    // Annulled events need UUID, ДатаМероприятия, ДатаОтмены and
                                    // Вид. They are stored with Annuled set to true and only the
                                    // part-time flag as an extra field. Parse failures drop the
                                    // event silently, just as for regular events.
                                    try
                                    {
                                        FormsSZV_TD_2020_Staff_Events act = new FormsSZV_TD_2020_Staff_Events
                                        {
                                            UUID = Guid.Parse(annulledEventElem.Element("UUID").Value.ToString()),
                                            DateOfEvent = DateTime.Parse(annulledEventElem.Element("ДатаМероприятия").Value.ToString()),
                                            AnnuleDate = DateTime.Parse(annulledEventElem.Element("ДатаОтмены").Value.ToString()),
                                            TypesOfEvents_ID = Int32.Parse(annulledEventElem.Element("Вид").Value.ToString()),
                                            Annuled = true
                                        };
                                        act.Sovmestitel = annulledEventElem.Element("ЯвляетсяСовместителем") != null ? annulledEventElem.Element("ЯвляетсяСовместителем").Value : "0";
                                        setCol.Add(act);
                                    }
                                    catch
                                    {

                                    }
                                }
                                // When mode 2 reuses an existing link, the new events are attached
                                // to that stored row instead of to the fresh link row.
                                if (existSZVTD && (updateSZVTD_DDL == 2))
                                {
                                    // The stored link is fetched with tracking so it can be
                                    // modified.
                                    FormsSZV_TD_2020_Staff upd1 = db.FormsSZV_TD_2020_Staff.FirstOrDefault(x => (x.FormsSZV_TD_2020_ID == szv_staff.FormsSZV_TD_2020_ID) && (x.StaffID == szv_staff.StaffID));
                                    bool insideUpdated = false;
                                    foreach (FormsSZV_TD_2020_Staff_Events cks in setCol)
                                    {
                                        // New events are added to the navigation collection of the
                                        // tracked link row.
                                        upd1.FormsSZV_TD_2020_Staff_Events.Add(cks);
                                        insideUpdated = true;
                                    }
                                    if (insideUpdated)
                                    {
                                        // The row is marked Modified only when at least one event
                                        // was appended.
                                        db.Entry(upd1).State = EntityState.Modified;
                                    }
                                }
                                else
                                {
                                    // For a new link, the events hang off its navigation
                                    // collection, and adding the link row below brings them into
                                    // the context with it.
                                    foreach (FormsSZV_TD_2020_Staff_Events cks in setCol)
                                    {
                                        szv_staff.FormsSZV_TD_2020_Staff_Events.Add(cks);
                                    }
                                }
                            }
                            // A new link row is added unless this person's events were merged into
                            // the existing link row.
                            if (!(existSZVTD && (updateSZVTD_DDL == 2)))
                            {
                                db.FormsSZV_TD_2020_Staff.Add(szv_staff);
                            }
                            // On cancellation, the work done so far is flushed and committed, so a
                            // cancelled import keeps the people processed before it. The method
                            // then returns false.
                            if (bw.CancellationPending)
                            {
                                FlushAndDetach(db, insurer);
                                if (transaction != null)
                                {
                                    transaction.Commit();
                                }
                                return (false);
                            }
                            // Inside a transaction, flushes happen whenever the element counter
                            // hits a multiple of 200, which counts skipped elements too. Without a
                            // transaction, each person is flushed at once.
                            if (transactionCheckBox)
                            {
                                if (cntcomproc % 200 == 0)
                                {
                                    FlushAndDetach(db, insurer);
                                }
                            }
                            else
                            {
                                FlushAndDetach(db, insurer);
                            }
                            // This shared counter grows once per processed person, across all
                            // imported files.
                            cnt_records_imported += 1;
                            // Progress is reported as the position among all person elements of
                            // this file.
                            ReportRecordProgress(cntcomproc, mcnt1, row);
                        }
                    }

                    // This flushes whatever remains after the last batch boundary.
                    FlushAndDetach(db, insurer);

                    // Change detection is restored only on this successful path.
                    db.ChangeTracker.AutoDetectChangesEnabled = true;

                    if (transaction != null)
                    {
                        // Commit makes the whole file's import permanent. Without a transaction,
                        // the rows were already saved by the flushes.
                        transaction.Commit();
                    }
                }
                ret = true;
            }
            catch (Exception exp)
            {
                // Any exception inside the using block has already disposed the transaction
                // uncommitted, which rolls it back. The file is then reported with the exception
                // message and the method returns false.
                errList.Add(new ErrList { name = row.name, control = "", type = $"{exp.Message}\r\n" });
                ret = false;
            }
            // True for a completed import, false for an error. Cancellation and mode-1 duplicates
            // return false earlier.
            return ret;
        }

    }
}
