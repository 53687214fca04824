/*
 * Imports one SZV-DSO XML file into the database. It parses the header (report type, correction
 * year, year, employer, optional assignee employer, signer, filling date), decides how to treat a
 * stored form with the same key, and then creates or reuses the form row. People listed in the
 * file are matched by SNILS against the insurer's Staff rows: new ones are inserted, and when
 * updateStaffData is set, names of existing ones are refreshed. Each person then becomes a
 * FormsSZV_DSO_Staff row with monthly sums and ДСОЛ/ДСОУ periods. Validation problems go to
 * errList and usually skip only the offending item, while an exception aborts the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        /// <summary>
        /// Returns false on an exception, on user cancellation, or when updateDSODDL is 1 and a
        /// matching form already exists, and true otherwise. Errors appended to errList along the
        /// way do not by themselves make the result false.
        /// </summary>
        private bool ImportXML_DSO(FileViewModel row)
        {
            string file = row.path;
            bool result = true;
            try
            {
                // doc is a class field, so the loaded document stays reachable by other members of
                // the class. Namespaces are stripped so that the plain names used in every Element
                // and Descendants lookup below match, because XName comparison includes the
                // namespace.
                doc = LoadXmlDocument(file);
                // Удаляем пространство имен
                StripNamespaces(doc);

                XElement el;
                int counter = 0;
                DateTime date;
                int number = 0;
                // Takes the first СЗВ-ДСО element anywhere in the document, so a wrapping root is
                // tolerated; all header and staff data are read relative to it.
                XElement dso = doc.Descendants().FirstOrDefault(x => x.Name == "СЗВ-ДСО");

                // These are the defaults used when the header is incomplete: type ИСХД, and the
                // year before the current one. For example, an import run in year Y gets Year Y-1
                // unless Год parses.
                PU.Models.FormsSZV_DSO form = new PU.Models.FormsSZV_DSO() { Type = "ИСХД" };
                form.Year = (short)(DateTime.Now.Year - 1);

                // Only these four report types are accepted. A ТипСведений value outside the list
                // keeps the default ИСХД and logs no error, while a missing or blank value is
                // logged.
                string[] arr = new string[] { "ИСХД", "КОРР", "ОТМН", "ПЕНС" };
                if (dso.Element("ТипСведений") == null || string.IsNullOrWhiteSpace(dso.Element("ТипСведений").Value))
                {
                    errList.Add(new PU.Models.ErrList() { name = row.name, control = "", type = "Отсутствует ТипСведений.\r\n" });
                }
                else if (arr.Contains(dso.Element("ТипСведений").Value))
                {
                    form.Type = dso.Element("ТипСведений").Value;
                    // Only corrective and cancelling reports carry the period they refer to. The
                    // conditions short-circuit, so int.TryParse runs only on a present, non-blank
                    // value; on failure an error is logged and YearKor gets a fixed fallback
                    // value.
                    if (form.Type == "КОРР" || form.Type == "ОТМН")
                    {
                        if (dso.Element("КоррОтмПериод") == null || string.IsNullOrWhiteSpace(dso.Element("КоррОтмПериод").Value) || !int.TryParse(dso.Element("КоррОтмПериод").Value, out number))
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = "", type = "КоррОтмПериод отсутствует или принимает некорректное значение.\r\n" });
                            form.YearKor = (short)2023;
                        }
                        else
                        {
                            form.YearKor = (short)number;
                        }
                    }
                }

                // number is a scratch variable reused for every integer parse in the method; here
                // it receives the reporting year, which is cast to short.
                if (dso.Element("Год") == null || string.IsNullOrWhiteSpace(dso.Element("Год").Value) || !int.TryParse(dso.Element("Год").Value, out number))
                {
                    errList.Add(new PU.Models.ErrList() { name = row.name, control = "", type = "Год отсутствует или принимает некорректное значение.\r\n" });
                }
                else
                {
                    form.Year = (short)number;
                }

                // The employer element and the Руководитель element go to ImportInsurerFromXML.
                // The returned Insurer supplies InsurerID, and that object is also used later for
                // all Staff queries and flushes.
                XElement elInsurer = dso.Element("Работодатель");
                PU.Models.Insurer insurer = ImportInsurerFromXML(elInsurer, dso.Element("Руководитель"));
                form.InsurerID = insurer.ID;

                // The assignee employer is optional. When it is absent, AssigneeID stays unset,
                // and that unset value still takes part in the duplicate lookup below.
                XElement elAssignee = dso.Element("РаботодательЗаКоторого");
                if (elAssignee != null)
                {
                    PU.Models.Insurer insurerAssignee = ImportInsurerFromXML(elAssignee, null);
                    form.AssigneeID = insurerAssignee.ID;
                }

                // Each signer field falls back to an empty string when its element is missing. The
                // three name fields are assigned only when ФИО exists. el is reused, first for
                // Руководитель and then for its ФИО child.
                if (dso.Element("Руководитель") != null)
                {
                    el = dso.Element("Руководитель");
                    if (el.Element("Должность") != null)
                        form.ConfirmDolgn = el.Element("Должность").Value.ToString();
                    else
                        form.ConfirmDolgn = "";

                    if (el.Element("ФИО") != null)
                    {
                        el = el.Element("ФИО");
                        if (el.Element("Фамилия") != null)
                            form.ConfirmLastName = el.Element("Фамилия").Value.ToString();
                        else
                            form.ConfirmLastName = "";
                        if (el.Element("Имя") != null)
                            form.ConfirmFirstName = el.Element("Имя").Value.ToString();
                        else
                            form.ConfirmFirstName = "";
                        if (el.Element("Отчество") != null)
                            form.ConfirmMiddleName = el.Element("Отчество").Value.ToString();
                        else
                            form.ConfirmMiddleName = "";
                    }
                }

                // DateFilling defaults to the moment of import when ДатаЗаполнения is absent, so
                // repeated imports of such a file get different filling dates and do not match
                // each other as duplicates.
                DateTime dateFilling = DateTime.Now;
                if (dso.Element("ДатаЗаполнения") != null)
                {
                    DateTime.TryParse(dso.Element("ДатаЗаполнения").Value.ToString(), out dateFilling);
                }
                form.DateFilling = dateFilling;

                // Если документ уже существует в базе - удаляем его или оставляем
                bool exists = false;
                long formID = 0;
                // A stored form counts as the same report when InsurerID, AssigneeID, DateFilling
                // and Type all match. updateDSODDL then picks the action: 0 deletes the old form
                // and imports anew, 1 skips the file, and 2 keeps the old form and adds the staff
                // rows to it.
                if (db.FormsSZV_DSO.Any(x => x.InsurerID == form.InsurerID && x.AssigneeID == form.AssigneeID && x.DateFilling == form.DateFilling && x.Type == form.Type))
                {
                    formID = db.FormsSZV_DSO.First(x => x.InsurerID == form.InsurerID && x.AssigneeID == form.AssigneeID && x.DateFilling == form.DateFilling && x.Type == form.Type).ID;
                    if (updateDSODDL == 0)
                    {
                        // The progress text shows a 1-based file number, and Math.Max keeps the
                        // total at least 1.
                        SetProgressUI(0, true, true, $"Файл {_currentFileIndex + 1} из {Math.Max(1, _totalFilesCount)}: удаление старой формы СЗВ-ДСО...", true);
                        // After deleting through Methods.DeleteDSO, the context is disposed and
                        // replaced. The insurer is then reloaded from the new context, so later
                        // Staff queries and FlushAndDetach calls use an entity read by the current
                        // context.
                        PU.Models.Methods.DeleteDSO(formID);
                        db.Dispose();
                        db = new pu6Entities();
                        insurer = db.Insurer.FirstOrDefault(x => x.ID == form.InsurerID);
                    }
                    else
                    {
                        exists = true;
                    }
                }

                // When transactionCheckBox is off, the using statement holds null, which C#
                // allows, and the later transaction?.Commit calls do nothing. If an exception
                // escapes before commit, disposing the transaction rolls back what was saved
                // inside it.
                using (var transaction = transactionCheckBox ? db.Database.BeginTransaction() : null)
                {
                    if (exists)
                    {
                        if (updateDSODDL == 2)
                        {
                            // In mode 2 the existing form's ID becomes the parent of the staff
                            // rows imported now. Mode 1 returns before anything is written.
                            formID = db.FormsSZV_DSO.FirstOrDefault(x => x.InsurerID == form.InsurerID && x.AssigneeID == form.AssigneeID && x.DateFilling == form.DateFilling && x.Type == form.Type).ID;
                        }
                        if (updateDSODDL == 1)
                            return false;
                    }
                    else
                    {
                        // The new form is saved at once so that its database-generated ID is
                        // available as the foreign key for every FormsSZV_DSO_Staff row.
                        db.FormsSZV_DSO.Add(form);
                        db.SaveChanges();
                        formID = form.ID;
                    }

                    // This is the first pass over the ЗЛ elements. It collects one entry per
                    // distinct SNILS number, keeping the name from its first occurrence, and keeps
                    // the control number in snilsContrNum for creating Staff rows.
                    List<staffImpCont> staffXML = new List<staffImpCont>();
                    HashSet<string> snilsIDs = new HashSet<string>();
                    Dictionary<string, SNILSObject> snilsContrNum = new Dictionary<string, SNILSObject>();
                    List<XElement> staffElements = dso.Elements("ЗЛ").ToList();
                    if (staffElements.Count == 0)
                    {
                        // An empty ЗЛ list is logged, but the form row already saved or reused
                        // stays in place without staff rows.
                        errList.Add(new PU.Models.ErrList() { name = row.name, control = "", type = "Отсутствует блок сведений о застрахованном лице.\r\n" });
                    }

                    foreach (XElement rowE in staffElements)
                    {
                        // A missing ФИО or name part becomes an empty string, which is safe to put
                        // into messages and to compare with stored names.
                        string lastName = rowE.Element("ФИО") != null ? (rowE.Element("ФИО").Element("Фамилия") != null ? rowE.Element("ФИО").Element("Фамилия").Value : "") : "";
                        string firstName = rowE.Element("ФИО") != null ? (rowE.Element("ФИО").Element("Имя") != null ? rowE.Element("ФИО").Element("Имя").Value : "") : "";
                        string middleName = rowE.Element("ФИО") != null ? (rowE.Element("ФИО").Element("Отчество") != null ? rowE.Element("ФИО").Element("Отчество").Value : "") : "";

                        // A ЗЛ without ФИО or without SNILS is logged and left out of staffXML, so
                        // no Staff row is created or renamed for it.
                        if (rowE.Element("ФИО") == null)
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = "", type = "Ошибка при загрузке Индивидуальных сведений. Отсутствует ФИО сотрудника.\r\n" });
                        }
                        else if (rowE.Element("СНИЛС") == null || string.IsNullOrEmpty(rowE.Element("СНИЛС").Value))
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = "", type = $"{lastName} {firstName} {middleName}. Ошибка при загрузке Индивидуальных сведений. Не указан Страховой номер (СНИЛС) сотрудника.\r\n" });
                        }
                        else
                        {
                            SNILSObject snils = Utils.ParseSNILS_XML(rowE.Element("СНИЛС").Value.ToString(), true);
                            // HashSet.Add returns false for a SNILS already seen, so a person
                            // listed twice is created or updated only once. The second pass below
                            // still walks every ЗЛ element.
                            if (snilsIDs.Add(snils.num))
                            {
                                staffXML.Add(new staffImpCont() { num = snils.num, LastName = lastName, FirstName = firstName, MiddleName = middleName });
                                snilsContrNum[snils.num] = new SNILSObject() { contrNum = snils.contrNum, num = snils.num };
                            }
                        }
                    }

                    // Automatic change detection is switched off for the bulk work. That is why
                    // changed Staff entities are marked Modified explicitly below. It is switched
                    // back on only after the last flush.
                    db.ChangeTracker.AutoDetectChangesEnabled = false;
                    // This loads the insurer's existing SNILS numbers, untracked, into a set and
                    // uses it to split the file's people. Example: the file has SNILS A and B and
                    // the database has A, so A goes to staffExistsByNum and B goes to staffNew.
                    var HashSnils = new HashSet<string>(db.Staff.AsNoTracking().Where(x => x.InsurerID == insurer.ID).Select(x => x.InsuranceNumber).ToList());
                    Dictionary<string, staffImpCont> staffExistsByNum = new Dictionary<string, staffImpCont>();
                    var staffNew = new List<staffImpCont>();
                    foreach (staffImpCont kv in staffXML)
                    {
                        if (HashSnils.Contains(kv.num))
                            staffExistsByNum[kv.num] = kv;
                        else
                            staffNew.Add(kv);
                    }

                    // обновляем ФИО существующих сотрудников
                    if (updateStaffData && staffExistsByNum.Count > 0)
                    {
                        // All Staff rows of the insurer are loaded and then filtered in memory
                        // against the dictionary. Each name part is compared on its own, and only
                        // changed rows are marked; every 200th changed row triggers SaveChanges to
                        // keep batches small.
                        List<PU.Models.Staff> staffExists = db.Staff.Where(x => x.InsurerID == insurer.ID).ToList().Where(x => staffExistsByNum.ContainsKey(x.InsuranceNumber)).ToList();
                        counter = 0;
                        foreach (PU.Models.Staff staff in staffExists)
                        {
                            staffImpCont kv = staffExistsByNum[staff.InsuranceNumber];
                            bool changed = false;
                            if (staff.LastName != kv.LastName)
                            {
                                staff.LastName = kv.LastName;
                                changed = true;
                            }
                            if (staff.FirstName != kv.FirstName)
                            {
                                staff.FirstName = kv.FirstName;
                                changed = true;
                            }
                            if (staff.MiddleName != kv.MiddleName)
                            {
                                staff.MiddleName = kv.MiddleName;
                                changed = true;
                            }
                            if (changed)
                            {
                                db.Entry(staff).State = EntityState.Modified;
                                counter++;
                                if (counter % 200 == 0)
                                    db.SaveChanges();
                            }
                        }
                        // Pending name updates are flushed through FlushAndDetach, with the
                        // insurer passed along.
                        FlushAndDetach(db, new object[] { insurer });
                    }

                    counter = 0;
                    // New Staff rows take the control number parsed from the file and start with
                    // Dismissed 0. Inserts are flushed every 200 rows and once more after the
                    // loop, so all of them are in the database before the SNILS-to-ID lookup that
                    // follows.
                    foreach (staffImpCont kv in staffNew)
                    {
                        SNILSObject snils = snilsContrNum[kv.num];
                        db.Staff.Add(new PU.Models.Staff()
                        {
                            InsurerID = insurer.ID,
                            InsuranceNumber = kv.num,
                            ControlNumber = snils.contrNum,
                            LastName = kv.LastName,
                            FirstName = kv.FirstName,
                            MiddleName = kv.MiddleName,
                            Dismissed = 0
                        });
                        counter++;
                        if (counter % 200 == 0)
                            FlushAndDetach(db, new object[] { insurer });
                    }
                    FlushAndDetach(db, new object[] { insurer });

                    counter = 0;
                    // In the second pass, SNILS numbers are mapped to Staff IDs read from the
                    // database, which now includes the rows just inserted. A ЗЛ without SNILS, or
                    // whose SNILS has no Staff row, is skipped without a new message; these cases
                    // were logged in the first pass.
                    var staffRows = db.Staff.AsNoTracking().Where(x => x.InsurerID == insurer.ID);
                    var cnt = ToFirstDictionary(staffRows.Select(x => new { snils = x.InsuranceNumber, ID = x.ID }).ToList(), x => x.snils, x => x.ID);

                    foreach (XElement XE in staffElements)
                    {
                        if (XE.Element("СНИЛС") == null || string.IsNullOrEmpty(XE.Element("СНИЛС").Value))
                            continue;
                        SNILSObject SObj = Utils.ParseSNILS_XML(XE.Element("СНИЛС").Value.ToString(), true);
                        if (!cnt.ContainsKey(SObj.num))
                            continue;
                        long _staffID = cnt[SObj.num];
                        // All twelve monthly sums start at zero, so months not present in the file
                        // are stored as zero.
                        PU.Models.FormsSZV_DSO_Staff FS = new PU.Models.FormsSZV_DSO_Staff()
                        {
                            FormsSZV_DSO_ID = formID,
                            StaffID = _staffID,
                            Sum1 = 0, Sum2 = 0, Sum3 = 0, Sum4 = 0, Sum5 = 0, Sum6 = 0,
                            Sum7 = 0, Sum8 = 0, Sum9 = 0, Sum10 = 0, Sum11 = 0, Sum12 = 0
                        };
                        // codeDSO stays empty unless КодДСО holds one of the two allowed values.
                        // An empty code turns off the code-specific period checks below.
                        string codeDSO = "";
                        string fio = XE.Element("ФИО")?.ToString();
                        XElement earnings = XE.Element("СведенияОЗаработке");

                        // A missing earnings block, no ЗаМесяц children, or more than twelve of
                        // them skips this person entirely, and no FormsSZV_DSO_Staff row is added.
                        // counter advances only for added rows, so control in these messages is
                        // the number of rows added so far.
                        if (earnings == null)
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Отсутствуют СведенияОЗаработке.\r\n" });
                            continue;
                        }
                        if (!earnings.Elements("ЗаМесяц").Any())
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Отсутствуют дочерние элементы 'ЗаМесяц' блока СведенияОЗаработке.\r\n" });
                            continue;
                        }
                        if (earnings.Elements("ЗаМесяц").Count() > 12)
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Превышено максимальное количество дочерних элементов 'ЗаМесяц' блока СведенияОЗаработке.\r\n" });
                            continue;
                        }

                        // суммы по месяцам
                        foreach (XElement month in earnings.Elements("ЗаМесяц"))
                        {
                            // Each month must parse to a value from 1 to 12. That value picks the
                            // property by name through reflection; for example, Месяц 3 writes
                            // Sum3. A month given twice keeps the later amount, and a rejected
                            // month leaves its sum at zero.
                            if (month.Element("Месяц") == null || string.IsNullOrWhiteSpace(month.Element("Месяц").Value) || !int.TryParse(month.Element("Месяц").Value, out number) || number < 1 || number > 12)
                            {
                                errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - СведенияОЗаработке->ЗаМесяц->Месяц отсутствует или принимает некорректное значение.\r\n" });
                            }
                            else if (month.Element("Сумма") == null || string.IsNullOrWhiteSpace(month.Element("Сумма").Value))
                            {
                                errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - СведенияОЗаработке->ЗаМесяц->Сумма отсутствует.\r\n" });
                            }
                            else
                            {
                                FS.GetType().GetProperty("Sum" + number.ToString()).SetValue(FS, Utils.strToDec(month.Element("Сумма")), null);
                            }
                        }

                        // Итого is only checked for presence; it is not compared with the monthly
                        // sums.
                        if (earnings.Element("Итого") == null || string.IsNullOrWhiteSpace(earnings.Element("Итого").Value))
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - СведенияОЗаработке->Итого отсутствует.\r\n" });
                        }

                        if (XE.Element("КодДСО") == null || string.IsNullOrWhiteSpace(XE.Element("КодДСО").Value))
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Отсутствует КодДСО.\r\n" });
                        }
                        else if (XE.Element("КодДСО").Value != "ДСОЛ" && XE.Element("КодДСО").Value != "ДСОУ")
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - КодДСО должен принимать одно из значений 'ДСОЛ' или 'ДСОУ'.\r\n" });
                        }
                        else
                        {
                            codeDSO = XE.Element("КодДСО").Value;
                        }

                        XElement periods = XE.Element("ПериодыДСО");
                        if (periods == null)
                        {
                            errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Отсутствует ПериодыДСО.\r\n" });
                        }
                        else
                        {
                            // These checks test whether the period kinds fit the code. Having both
                            // kinds is one error; otherwise ДСОЛ requires ДСОЛ periods and no ДСОУ
                            // ones, and the reverse for ДСОУ. The checks only log, and both loops
                            // below still import whatever periods are present.
                            bool hasDsol = periods.Elements("ДСОЛ").Any();
                            bool hasDsoy = periods.Elements("ДСОУ").Any();
                            if (hasDsol && hasDsoy)
                            {
                                errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - В одном документе может быть только один из периодов - ДСОЛ или ДСОУ.\r\n" });
                            }
                            else if (codeDSO == "ДСОЛ" && (!hasDsol || hasDsoy))
                            {
                                errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Если КодДСО = \"ДСОЛ\" должны присутствовать периоды ДСОЛ, а периоды ДСОУ должны отсутствовать.\r\n" });
                            }
                            else if (codeDSO == "ДСОУ" && (!hasDsoy || hasDsol))
                            {
                                errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Если КодДСО = \"ДСОУ\" должны присутствовать периоды ДСОУ, а периоды ДСОЛ должны отсутствовать.\r\n" });
                            }

                            // периоды ДСОЛ
                            foreach (XElement dsol in periods.Elements("ДСОЛ"))
                            {
                                // Each ДСОЛ period is ПодпунктА (PP 1) or ПодпунктБ (PP 2). A
                                // missing or unparsable date, flight-time element, hours or
                                // minutes logs an error and drops only this period via continue.
                                PU.Models.FormsSZV_DSO_Dsol period = new PU.Models.FormsSZV_DSO_Dsol() { Hours = 0, Minutes = 0 };
                                XElement item = null;
                                if (dsol.Element("ПодпунктА") != null)
                                {
                                    period.PP = 1;
                                    item = dsol.Element("ПодпунктА");
                                }
                                else if (dsol.Element("ПодпунктБ") != null)
                                {
                                    period.PP = 2;
                                    item = dsol.Element("ПодпунктБ");
                                }
                                else
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Отсутствует дочерний элемент ДСОЛ. Возможные значения - ПодпунктА или ПодпунктБ.\r\n" });
                                    continue;
                                }

                                if (item.Element("Период") == null)
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - ДСОЛ->ПодпунктА/ПодпунктБ->Период отсутствует.\r\n" });
                                    continue;
                                }
                                if (item.Element("Период").Element("С") == null || string.IsNullOrWhiteSpace(item.Element("Период").Element("С").Value) || !DateTime.TryParse(item.Element("Период").Element("С").Value, out date))
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Дата ДСОЛ->ПодпунктА/ПодпунктБ->Период->С некорректная или отсутствует.\r\n" });
                                    continue;
                                }
                                period.DateFrom = date;
                                if (item.Element("Период").Element("По") == null || string.IsNullOrWhiteSpace(item.Element("Период").Element("По").Value) || !DateTime.TryParse(item.Element("Период").Element("По").Value, out date))
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Дата ДСОЛ->ПодпунктА/ПодпунктБ->Период->По некорректная или отсутствует.\r\n" });
                                    continue;
                                }
                                period.DateTo = date;
                                if (item.Element("Налет") == null)
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - ДСОЛ->ПодпунктА/ПодпунктБ->Налет отсутствует.\r\n" });
                                    continue;
                                }
                                if (item.Element("Налет").Element("Часы") == null || string.IsNullOrWhiteSpace(item.Element("Налет").Element("Часы").Value) || !int.TryParse(item.Element("Налет").Element("Часы").Value, out number))
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Значение ДСОЛ->ПодпунктА/ПодпунктБ->Налет->Часы некорректное или отсутствует.\r\n" });
                                    continue;
                                }
                                // Hours above 8760 are logged but, unlike the other faults, do not
                                // skip the period; the value is still stored, cast to short.
                                if (number > 8760)
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Значение ДСОЛ->ПодпунктА/ПодпунктБ->Налет->Часы превышает верхнее допустимое значение 8760.\r\n" });
                                }
                                period.Hours = (short)number;
                                // Minutes must parse and be at most 59 before being stored as a
                                // byte.
                                if (item.Element("Налет").Element("Минуты") == null || string.IsNullOrWhiteSpace(item.Element("Налет").Element("Минуты").Value) || !int.TryParse(item.Element("Налет").Element("Минуты").Value, out number) || number > 59)
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Значение ДСОЛ->ПодпунктА/ПодпунктБ->Налет->Минуты некорректное или отсутствует.\r\n" });
                                    continue;
                                }
                                period.Minutes = (byte)number;
                                FS.FormsSZV_DSO_Dsol.Add(period);
                            }

                            // периоды ДСОУ
                            foreach (XElement dsoy in periods.Elements("ДСОУ"))
                            {
                                // The ДСОУ kind maps Ведущая to PP 1, Неведущая to PP 2 and
                                // ПоСписку to PP 3. Its dates sit directly under that child, not
                                // inside a Период element as in ДСОЛ.
                                PU.Models.FormsSZV_DSO_Dsoy period = new PU.Models.FormsSZV_DSO_Dsoy();
                                XElement item = null;
                                if (dsoy.Element("Ведущая") != null)
                                {
                                    period.PP = 1;
                                    item = dsoy.Element("Ведущая");
                                }
                                else if (dsoy.Element("Неведущая") != null)
                                {
                                    period.PP = 2;
                                    item = dsoy.Element("Неведущая");
                                }
                                else if (dsoy.Element("ПоСписку") != null)
                                {
                                    period.PP = 3;
                                    item = dsoy.Element("ПоСписку");
                                }
                                else
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Отсутствует дочерний элемент ДСОУ. Возможные значения - Ведущая, Неведущая или ПоСписку.\r\n" });
                                    continue;
                                }

                                if (item.Element("С") == null || string.IsNullOrWhiteSpace(item.Element("С").Value) || !DateTime.TryParse(item.Element("С").Value, out date))
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Дата ДСОУ->Ведущая/Неведущая/ПоСписку->С некорректная или отсутствует.\r\n" });
                                    continue;
                                }
                                period.DateFrom = date;
                                if (item.Element("По") == null || string.IsNullOrWhiteSpace(item.Element("По").Value) || !DateTime.TryParse(item.Element("По").Value, out date))
                                {
                                    errList.Add(new PU.Models.ErrList() { name = row.name, control = counter.ToString(), type = fio + " - Дата ДСОУ->Ведущая/Неведущая/ПоСписку->По некорректная или отсутствует.\r\n" });
                                    continue;
                                }
                                period.DateTo = date;
                                FS.FormsSZV_DSO_Dsoy.Add(period);
                            }
                        }

                        // The staff row is added even when the КодДСО, Итого or period checks
                        // logged errors; only the earnings checks above skip it.
                        db.FormsSZV_DSO_Staff.Add(FS);
                        counter++;
                        // On cancellation, the work done so far is flushed and committed rather
                        // than rolled back, and the method returns false.
                        if (bw.CancellationPending)
                        {
                            FlushAndDetach(db, new object[] { insurer });
                            transaction?.Commit();
                            return false;
                        }
                        // Inside a transaction, records are flushed in batches of 200. Without
                        // one, each record is flushed at once, so every record is written
                        // separately.
                        if (transactionCheckBox)
                        {
                            if (counter % 200 == 0)
                                FlushAndDetach(db, new object[] { insurer });
                        }
                        else
                        {
                            FlushAndDetach(db, new object[] { insurer });
                        }
                        // Progress is reported against the total number of ЗЛ elements, including
                        // people that were skipped.
                        ReportRecordProgress(counter, staffElements.Count, row);
                    }

                    // A final flush saves the last partial batch. Change detection is then
                    // restored and the transaction, if any, is committed.
                    FlushAndDetach(db, new object[] { insurer });
                    db.ChangeTracker.AutoDetectChangesEnabled = true;
                    transaction?.Commit();
                }
                // This counts processed files, not staff records.
                cnt_records_imported++;
                result = true;
            }
            catch (System.Exception vm)
            {
                // Any exception ends this file: its message is logged under the file name and the
                // method returns false. The transaction, if one was opened, is disposed without
                // being committed.
                errList.Add(new PU.Models.ErrList() { name = row.name, control = "", type = vm.Message + "\r\n" });
                result = false;
            }
            return result;
        }
    }
}
