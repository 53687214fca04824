/*
 * Reads an ЕФС-1 file and writes its contents in dependency order. The insurer comes first, then
 * the form, then each insured person's staff record with the labour events and service periods
 * attached to it. The ДСВ sections come last and find their workers through the staff lookup built
 * earlier. Each insert is saved at once so later rows can use the generated IDs. When
 * transactionCheckBox is set, everything runs in one transaction committed at the end; any
 * exception is recorded in errList and makes the method return false.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using PU.Classes;
using PU.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel
    {
        /// <summary>
        /// Imports an ЕФС-1 file: the insurer, the form (FormsEFS_2023), every insured person (ЗЛ)
        /// of the file into the insurer's staff, the labour events of the СЗВ-ТД section, as
        /// ImportXML_SZVTD does for a separate СЗВ-ТД, the periods of the СЗВ-СТАЖ sections and the
        /// ДСВ section. A form of the same insurer and filling date
        /// is handled by updateEFSDDL: 0 replaces it, 1 leaves the file out, 2 adds to it.
        /// </summary>
        private bool ImportXML_EFS(FileViewModel row)
        {
            try
            {
                doc = LoadXmlDocument(row.path);
                StripNamespaces(doc);
                var efsE = doc.Descendants().First(x => x.Name.LocalName == "ЕФС-1");
                // Val returns an empty string when the parent or the child element is absent, so a
                // missing Руководитель or ФИО yields empty names instead of an exception. A
                // plain-string Element lookup matches only elements that are in no namespace.
                string Val(XElement e, string name) => e?.Element(name)?.Value ?? "";

                // With transactionCheckBox off, the transaction is null and the later Commit calls
                // are skipped through ?..
                using (IDbContextTransaction transaction = (transactionCheckBox ? db.Database.BeginTransaction() : null))
                {
                    var rukE = efsE.Descendants().FirstOrDefault(x => x.Name.LocalName == "Руководитель");
                    var insurer = ImportInsurerFromXML(efsE.Descendants().First(x => x.Name.LocalName == "Страхователь"), rukE);

                    // The filling date defaults to today when ДатаЗаполнения is absent or cannot
                    // be parsed; it is also the key used below to find an earlier form.
                    var efs = new FormsEFS_2023 { InsurerID = insurer.ID, DateFilling = DateTime.Now.Date };
                    var dateE = efsE.Descendants().FirstOrDefault(x => x.Name.LocalName == "ДатаЗаполнения");
                    if (dateE != null && DateTime.TryParse(dateE.Value, out DateTime df))
                        efs.DateFilling = df;
                    efs.ConfirmDolgn = Val(rukE, "Должность");
                    efs.ConfirmLastName = Val(rukE?.Element("ФИО"), "Фамилия");
                    efs.ConfirmFirstName = Val(rukE?.Element("ФИО"), "Имя");
                    efs.ConfirmMiddleName = Val(rukE?.Element("ФИО"), "Отчество");

                    // An earlier form matches on insurer and exact filling date. With updateEFSDDL
                    // 1 the method returns false before the form or any person is written. With 0
                    // the earlier form is deleted by ID and the new one is inserted. With 2 the
                    // earlier form is reused, so the file's Руководитель values are dropped and
                    // everything below attaches to it.
                    var exists = db.FormsEFS_2023.FirstOrDefault(x => x.InsurerID == efs.InsurerID && x.DateFilling == efs.DateFilling);
                    if (exists != null && updateEFSDDL == 1)
                        return false;
                    if (exists != null && updateEFSDDL == 0)
                        db.Database.ExecuteSqlRaw("DELETE FROM FormsEFS_2023 WHERE ([ID] = {0})", exists.ID);
                    if (exists != null && updateEFSDDL == 2)
                        efs = exists;
                    else
                    {
                        db.FormsEFS_2023.Add(efs);
                        db.SaveChanges();
                    }

                    // Staff: every ЗЛ with a SNILS; new ones are added, known ones updated when asked.
                    var staffByNum = db.Staff.Where(x => x.InsurerID == insurer.ID).ToList()
                        .GroupBy(x => x.InsuranceNumber).ToDictionary(g => g.Key ?? "", g => g.First());
                    // staffByNum keeps the first staff record for each insurance number, with a
                    // null number filed under the empty string, and it gains each person added
                    // below so the ДСВ section can find them. cntZL counts accepted persons and
                    // feeds the progress report. When a SNILS is missing, it also goes into the
                    // error's control field, which therefore holds the number accepted so far, not
                    // the element's position.
                    int cntZL = 0;
                    foreach (var zl in efsE.Descendants().Where(x => x.Name.LocalName == "ЗЛ"))
                    {
                        // A person without a СНИЛС is logged and skipped, so no staff record,
                        // events or periods are written for them.
                        if (string.IsNullOrEmpty(Val(zl, "СНИЛС")))
                        {
                            errList.Add(new ErrList { name = row.name, control = cntZL.ToString(), type = Val(zl.Element("ФИО"), "Фамилия") + ". Ошибка при загрузке сведений ЕФС-1. Не указан Страховой номер (СНИЛС) сотрудника.\r\n" });
                            continue;
                        }
                        var snils = Utils.ParseSNILS_XML(Val(zl, "СНИЛС"), true);
                        string last = Val(zl.Element("ФИО"), "Фамилия"), first = Val(zl.Element("ФИО"), "Имя"), middle = Val(zl.Element("ФИО"), "Отчество");
                        // An unparsable birth date is stored as null.
                        DateTime? birth = DateTime.TryParse(Val(zl, "ДатаРождения"), out DateTime db1) ? db1 : null;
                        // An unknown number creates a staff record, which is saved at once for its
                        // ID and added to the lookup, so a repeated ЗЛ for the same person reuses
                        // it. A known record changes only its name, and only when updateStaffData
                        // is set and a name part differs.
                        if (!staffByNum.TryGetValue(snils.num, out Staff staff))
                        {
                            staff = new Staff { InsurerID = insurer.ID, InsuranceNumber = snils.num, ControlNumber = snils.contrNum, LastName = last, FirstName = first, MiddleName = middle, DateBirth = birth, Dismissed = 0 };
                            db.Staff.Add(staff);
                            db.SaveChanges();
                            staffByNum[snils.num] = staff;
                        }
                        else if (updateStaffData && (staff.LastName != last || staff.FirstName != first || staff.MiddleName != middle))
                        {
                            staff.LastName = last; staff.FirstName = first; staff.MiddleName = middle;
                            db.SaveChanges();
                        }
                        cntZL++;

                        // Labour events of the СЗВ-ТД section: the ЗЛ stands inside СЗВ-ТД, or (as EFS_CreateXml
                        // writes it) holds its own СЗВ-ТД.
                        var events = zl.Descendants().Where(x => x.Name.LocalName == "Мероприятие").ToList();
                        // A FormsSZV_TD_2020_Staff row is written whenever at least one
                        // Мероприятие is found under a ЗЛ tied to СЗВ-ТД, even if every event is
                        // then skipped.
                        if (events.Count > 0 && (zl.Ancestors().Any(x => x.Name.LocalName == "СЗВ-ТД") || zl.Descendants().Any(x => x.Name.LocalName == "СЗВ-ТД")))
                        {
                            var tdStaff = new FormsSZV_TD_2020_Staff { FormsEFS_2023_ID = efs.ID, StaffID = staff.ID };
                            foreach (var ev in events)
                            {
                                // An event needs a parseable UUID, a Дата and a numeric Вид; one
                                // that fails any of these is skipped without an error entry.
                                if (!Guid.TryParse(Val(ev, "UUID"), out Guid uuid) || !DateTime.TryParse(Val(ev, "Дата"), out DateTime evDate) || !int.TryParse(Val(ev, "Вид"), out int kind))
                                    continue;
                                // Every imported event is stored as not annulled, and
                                // ЯвляетсяСовместителем defaults to "0".
                                var act = new FormsSZV_TD_2020_Staff_Events
                                {
                                    UUID = uuid,
                                    DateOfEvent = evDate,
                                    TypesOfEvents_ID = kind,
                                    Annuled = false,
                                    Svedenia = ev.Element("Сведения")?.Value,
                                    Dolgn = ev.Element("Должность")?.Value,
                                    Sovmestitel = ev.Element("ЯвляетсяСовместителем")?.Value ?? "0",
                                    Department = ev.Element("СтруктурноеПодразделение")?.Value,
                                    VydPoruchRaboty = ev.Element("ВидПР")?.Value,
                                    KodVypFunc = ev.Element("КодВФ")?.Value,
                                    KodVypFuncOKZ = ev.Element("КодВФпоОКЗ")?.Value,
                                    Prichina = ev.Element("Причина")?.Value,
                                    Statya = ev.Element("Статья")?.Value,
                                    Punkt = ev.Element("Пункт")?.Value,
                                };
                                // Only the first Основание of an event is kept, in the Osn…1
                                // fields.
                                var osn = ev.Elements("Основание").FirstOrDefault();
                                if (osn != null)
                                {
                                    act.OsnName1 = osn.Element("Наименование")?.Value;
                                    act.OsnDate1 = DateTime.TryParse(Val(osn, "Дата"), out DateTime od) ? od : null;
                                    act.OsnNum1 = osn.Element("Номер")?.Value;
                                    act.OsnSer1 = osn.Element("Серия")?.Value;
                                }
                                tdStaff.FormsSZV_TD_2020_Staff_Events.Add(act);
                            }
                            db.FormsSZV_TD_2020_Staff.Add(tdStaff);
                            db.SaveChanges();
                        }
                        // СЗВ-СТАЖ of the worker: the year, the type and the periods of service.
                        foreach (var stajE in zl.Elements().Where(x => x.Name.LocalName == "СЗВ-СТАЖ"))
                        {
                            // A missing or unparsable ОтчетныйПериод falls back to the
                            // filling-date year, Тип falls back to 0, and КоррОтмПериод to null.
                            var staj = new FormsSZV_STAJ_2023
                            {
                                FormsEFS_2023_ID = efs.ID,
                                StaffID = staff.ID,
                                Year = short.TryParse(Val(stajE, "ОтчетныйПериод"), out short sy) ? sy : (short)efs.DateFilling.Year,
                                Code = byte.TryParse(Val(stajE, "Тип"), out byte code) ? code : (byte)0,
                                YearKor = short.TryParse(Val(stajE, "КоррОтмПериод"), out short ky) ? ky : null,
                            };
                            // Periods are numbered from 1 over those whose С and По both parse:
                            // with three periods and an unparsable second one, the stored numbers
                            // are 1 and 2.
                            long n = 0;
                            foreach (var perE in stajE.Elements("СтажевыйПериод").Select(x => x.Element("Период")).Where(x => x != null))
                                if (DateTime.TryParse(Val(perE, "С"), out DateTime from) && DateTime.TryParse(Val(perE, "По"), out DateTime to))
                                    staj.FormsSZV_STAJ_2023_StajOsn.Add(new FormsSZV_STAJ_2023_StajOsn { Number = ++n, DateBegin = from, DateEnd = to });
                            db.FormsSZV_STAJ_2023.Add(staj);
                            db.SaveChanges();
                        }
                        ReportRecordProgress(cntZL, row.cntDoc, row);
                        // On cancellation, what has been written so far is committed and the
                        // method returns false; the ДСВ sections are not read.
                        if (bw.CancellationPending)
                        {
                            transaction?.Commit();
                            return false;
                        }
                    }
                    // ДСВ: the payment order and the contributions of each worker.
                    foreach (var dsvE in efsE.Descendants().Where(x => x.Name.LocalName == "ДСВ"))
                    {
                        // A missing ПлатежноеПоручение leaves the payment number empty and both
                        // payment dates at the filling date. An unparsable Год gives the
                        // filling-date year, and an unparsable НомерВГоду gives 0.
                        var payE = dsvE.Element("ПлатежноеПоручение");
                        var dsv = new FormsDSW_2023
                        {
                            FormsEFS_2023_ID = efs.ID,
                            YEAR = short.TryParse(Val(dsvE, "Год"), out short y) ? y : (short)efs.DateFilling.Year,
                            NUM = long.TryParse(Val(dsvE, "НомерВГоду"), out long num) ? num : 0,
                            NUMBERPAYMENT = Val(payE, "Номер"),
                            DATEPAYMENT = DateTime.TryParse(Val(payE, "Дата"), out DateTime dp) ? dp : efs.DateFilling,
                            DATEEXECUTPAYMENT = DateTime.TryParse(Val(payE, "ДатаИсполнения"), out DateTime de) ? de : efs.DateFilling,
                        };
                        // Only workers whose СНИЛС is already in staffByNum, including those added
                        // from the ЗЛ sections above, are linked; others are dropped without an
                        // error entry. Absent contribution elements stay null.
                        foreach (var zl in dsvE.Elements("ЗЛ"))
                            if (staffByNum.TryGetValue(Utils.ParseSNILS_XML(Val(zl, "СНИЛС"), true).num, out Staff st))
                                dsv.FormsDSW_2023_Staff.Add(new FormsDSW_2023_Staff
                                {
                                    StaffID = st.ID,
                                    SUMFEEPFR_EMPLOYERS = zl.Element("ВзносыРаботника") != null ? Utils.strToDec(zl.Element("ВзносыРаботника").Value) : null,
                                    SUMFEEPFR_PAYER = zl.Element("ВзносыРаботодателя") != null ? Utils.strToDec(zl.Element("ВзносыРаботодателя").Value) : null,
                                });
                        db.FormsDSW_2023.Add(dsv);
                        db.SaveChanges();
                    }
                    // Reached only when every section has been read; an exception leaves the using
                    // block without this Commit.
                    transaction?.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                // The exception message goes to errList under the file name, with an empty control
                // field.
                errList.Add(new ErrList { name = row.name, control = "", type = "Ошибка при загрузке ЕФС-1: " + ex.Message + "\r\n" });
                return false;
            }
        }
    }
}
