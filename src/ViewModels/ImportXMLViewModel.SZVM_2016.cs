/*
 * Imports one SZV-M 2016 XML file into the database. It loads the document and finds or creates
 * the insurer by its registration number. It then finds, replaces, skips or merges the form for
 * that insurer, year, month and form type, as updateSZVM_DDL decides. Next it adds or updates
 * staff by SNILS and links every listed person to the form. All writes go through the shared db
 * context, inside one transaction when transactionCheckBox is set, and problems are appended to
 * errList under the file's name.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using MimeKit;
using PU.Models;
using PU.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using static PU.Classes.Utils;
using ReactiveUI;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        #region SZVM
        /// <summary>
        /// Returns true only when the file was processed to the end. It returns false when the form
        /// is skipped, when replacing the old form fails, when the user cancels or when any
        /// exception is caught. On cancel, the work saved so far is committed before returning.
        /// </summary>
        private bool ImportXML_SZVM_2016(FileViewModel row)
        {
            var file = row.path;
            bool result = true;
            try
            {
                doc = LoadXmlDocument(file);
                StripNamespaces(doc);
                // The Element calls below pass bare names, which match only elements with no
                // namespace, so namespaces must already be stripped at this point.
                XElement target = doc.Root;
                // With transactionCheckBox off, scope is null, each SaveChanges stands on its own,
                // and every Commit call checks for null. If an exception leaves this block before
                // Commit, disposing the transaction rolls back everything written inside it.
                using (var scope = transactionCheckBox ? db.Database.BeginTransaction() : null)
                {
                    #region СВЕДЕНИЯ О СТРАХОВАТЕЛЕ
                    // First throws when there is no Страхователь element, and so does a missing
                    // РегНомер below; the outer catch records either case as a file error.
                    target = doc.Descendants().First(x => x.Name.LocalName == "Страхователь");

                    string regnum = target.Element("РегНомер").Value;
                    // Every hyphen is removed, so a value such as "111-222-333333" is matched and
                    // stored as "111222333333".
                    while (regnum.Contains("-"))
                    {
                        regnum = regnum.Remove(regnum.IndexOf('-'), 1);
                    }
                    // Optional elements that are absent stay empty strings, and those empties
                    // still overwrite stored values on the update path.
                    string nameShort = "", INN = "", KPP = "";
                    // TypePayer is never read from the file and stays 0, so both the update and
                    // the insert paths write 0.
                    byte TypePayer = 0;

                    if (target.Element("НаименованиеКраткое") != null)
                    {
                        nameShort = target.Element("НаименованиеКраткое").Value;
                    }
                    if (target.Element("КПП") != null)
                    {
                        KPP = target.Element("КПП").Value;
                    }
                    if (target.Element("ИНН") != null)
                    {
                        INN = target.Element("ИНН").Value;
                    }

                    Insurer insurer = new Insurer();
                    if (db.Insurer.Any(x => x.RegNum == regnum))
                    {
                        insurer = db.Insurer.First(x => x.RegNum == regnum);
                        // Existing insurer data is changed only when updateInsData is set;
                        // otherwise the stored row is used as it is.
                        if (updateInsData)
                        {
                            bool isModify = false;
                            if (TypePayer != insurer.TypePayer)
                            {
                                insurer.TypePayer = TypePayer;
                                isModify = true;
                            }
                            if (insurer.NameShort != nameShort)
                            {
                                insurer.NameShort = nameShort;
                                isModify = true;
                            }
                            // Name is filled from the short name only when it is empty, so an
                            // existing full name is kept.
                            if (insurer.Name == null || insurer.Name == "")
                            {
                                insurer.Name = nameShort;
                                isModify = true;
                            }
                            if (insurer.RegNum != regnum)
                            {
                                insurer.RegNum = regnum;
                                isModify = true;
                            }
                            if (insurer.INN != INN)
                            {
                                insurer.INN = INN;
                                isModify = true;
                            }
                            if (insurer.KPP != KPP)
                            {
                                insurer.KPP = KPP;
                                isModify = true;
                            }
                            // The save happens only when some field actually changed, and it runs
                            // at once, inside the transaction if there is one.
                            if (isModify == true)
                            {
                                db.Entry(insurer).State = EntityState.Modified;
                                db.SaveChanges();
                            }
                        }
                    }
                    else
                    {
                        insurer.TypePayer = TypePayer;
                        insurer.NameShort = nameShort;
                        insurer.Name = nameShort;
                        insurer.RegNum = regnum;
                        insurer.INN = INN;
                        insurer.KPP = KPP;
                        // The new insurer is saved right away, so that its ID can be used by the
                        // form and staff queries that follow.
                        db.Insurer.Add(insurer);
                        db.SaveChanges();
                    }
                    #endregion

                    #region СВЕДЕНИЯ О ФОРМЕ СЗВ-М
                    // From here on, target is the СЗВ-М element, and СписокЗЛ and ДатаЗаполнения
                    // are read from it.
                    target = doc.Descendants().First(x => x.Name.LocalName == "СЗВ-М");
                    // The defaults apply only when an element is absent. TryParse writes 0 when it
                    // fails, so a present but unreadable ТипФормы or Месяц gives 0, not 1.
                    long TypeInfoID = 1;
                    if (target.Element("ТипФормы") != null)
                    {
                        long.TryParse(target.Element("ТипФормы").Value.ToString(), out TypeInfoID);
                    }
                    // ОтчетныйПериод is required, because a missing one makes target2 null and the
                    // next line throws.
                    var target2 = target.Element("ОтчетныйПериод");
                    byte MONTH = 1;
                    if (target2.Element("Месяц") != null)
                    {
                        byte.TryParse(target2.Element("Месяц").Value.ToString(), out MONTH);
                    }
                    short YEAR = 0;
                    if (target2.Element("КалендарныйГод") != null)
                    {
                        short.TryParse(target2.Element("КалендарныйГод").Value.ToString(), out YEAR);
                    }

                    FormsSZV_M_2016 formSZVM = new FormsSZV_M_2016();
                    // A form counts as a duplicate when insurer, year, month and form type all
                    // match.
                    if (db.FormsSZV_M_2016.Any(x => x.InsurerID == insurer.ID && x.YEAR == YEAR && x.MONTH == MONTH && x.TypeInfoID == TypeInfoID))
                    {
                        // Mode 0 replaces the existing form: the old row is deleted with raw SQL
                        // and a fresh form is built. Mode 1 skips the file, and mode 2 merges into
                        // the existing form.
                        if (updateSZVM_DDL == 0)
                        {
                            string cb_txt = db.FormsSZV_M_2016.First(x => x.InsurerID == insurer.ID && x.YEAR == YEAR && x.MONTH == MONTH && x.TypeInfoID == TypeInfoID).ID.ToString();
                            try
                            {
                                // The {0} placeholder is sent as a database parameter. The delete
                                // bypasses the change tracker and is not undone unless the
                                // surrounding transaction rolls back.
                                db.Database.ExecuteSqlRaw(@"DELETE FROM FormsSZV_M_2016 WHERE ([ID] = {0})", cb_txt);

                                formSZVM.InsurerID = insurer.ID;
                                formSZVM.YEAR = YEAR;
                                formSZVM.MONTH = MONTH;
                                formSZVM.TypeInfoID = TypeInfoID;
                                DateTime dateFilling = DateTime.Now;
                                // When parsing fails, TryParse sets dateFilling to
                                // DateTime.MinValue, not Now. A missing ДатаЗаполнения element
                                // throws here and is reported by the catch below.
                                DateTime.TryParse(target.Element("ДатаЗаполнения").Value.ToString(), out dateFilling);
                                formSZVM.DateFilling = dateFilling;
                                db.FormsSZV_M_2016.Add(formSZVM);
                            }
                            catch (Exception ex)
                            {
                                errList.Add(new Models.ErrList() { name = row.name, control = "", type = "При удалении Формы СЗВ-М 2016 произошла ошибка. Ошибка: " + ex.Message + "\r\n" });
                                // Returning here skips Commit, so with a transaction the delete
                                // and any insurer changes are rolled back when the scope is
                                // disposed.
                                return false;
                            }
                        }
                        else if (updateSZVM_DDL == 1)//игнорим файл
                        {
                            errList.Add(new Models.ErrList() { name = row.name, control = "", type = "Файл Формы СЗВ-М 2016 был пропущен, т.к. Форма с такими же параметрами уже есть в базе данных. Можно изменить настройки импорта формы, для перезаписи\r\n" });
                            return false;
                        }
                        else if (updateSZVM_DDL == 2)//объед.
                        {
                            // In merge mode, links already on the existing form stay, and only
                            // staff not yet linked are added further down.
                            formSZVM = db.FormsSZV_M_2016.First(x => x.InsurerID == insurer.ID && x.YEAR == YEAR && x.MONTH == MONTH && x.TypeInfoID == TypeInfoID);
                        }
                    }
                    else
                    {
                        formSZVM.InsurerID = insurer.ID;
                        formSZVM.YEAR = YEAR;
                        formSZVM.MONTH = MONTH;
                        formSZVM.TypeInfoID = TypeInfoID;
                        DateTime dateFilling = DateTime.Now;
                        DateTime.TryParse(target.Element("ДатаЗаполнения").Value.ToString(), out dateFilling);
                        formSZVM.DateFilling = dateFilling;
                        // Add only starts tracking the form. The row and its ID appear at the next
                        // save, and formSZVM.ID is read only after that.
                        db.FormsSZV_M_2016.Add(formSZVM);
                    }
                    #endregion

                    #region СВЕДЕНИЯ О ЗАСТРАХОВАННЫХ ЛИЦАХ
                    // j counts every ЗЛ element, including skipped ones, so the control value in
                    // an error is the record's 1-based position in the file.
                    int j = 0;
                    if (target.Element("СписокЗЛ") != null)
                    {
                        // Descendants finds ЗЛ elements at any depth under СписокЗЛ, not only its
                        // direct children.
                        var list = target.Element("СписокЗЛ").Descendants().Where(x => x.Name.LocalName == "ЗЛ").ToList();
                        int max = list.Count;
                        // With automatic change detection off, edits to tracked staff are seen
                        // only through the explicit DetectChanges calls before each save.
                        db.ChangeTracker.AutoDetectChangesEnabled = false;

                        // The insurer's existing staff are loaded once and keyed by
                        // InsuranceNumber, so each record is matched in memory instead of by a
                        // query.
                        var staffMap = ToFirstDictionary(db.Staff.Where(x => x.InsurerID == insurer.ID)
                    .ToList(), x => x.InsuranceNumber, x => x);

                        // Every accepted SNILS in the file goes into this set, which later decides
                        // which staff get linked to the form.
                        var xmlSnilsSet = new HashSet<string>();

                        foreach (var element in list)
                        {
                            j++;
                            string LastName = (element.Element("ФИО") != null ? (element.Element("ФИО").Element("Фамилия") != null ? element.Element("ФИО").Element("Фамилия").Value : "") : "");
                            string FirstName = (element.Element("ФИО") != null ? (element.Element("ФИО").Element("Имя") != null ? element.Element("ФИО").Element("Имя").Value : "") : "");
                            string MiddleName = (element.Element("ФИО") != null ? (element.Element("ФИО").Element("Отчество") != null ? element.Element("ФИО").Element("Отчество").Value : "") : "");

                            // A record with no SNILS, or an empty one, is reported and skipped: it
                            // is not counted, not saved and never linked.
                            if (element.Element("СНИЛС") == null || (element.Element("СНИЛС") != null && string.IsNullOrEmpty(element.Element("СНИЛС").Value)))
                            {
                                errList.Add(new Models.ErrList() { name = row.name, control = j.ToString(), type = LastName + " " + FirstName + " " + MiddleName + ". Ошибка при загрузке Индивидуальных сведений. Не указан Страховой номер (СНИЛС) сотрудника.\r\n" });
                                continue;
                            }

                            SNILSObject snils = Utils.ParseSNILS_XML(element.Element("СНИЛС").Value.ToString(), true);
                            // The number is left-padded to nine digits, so "12345678" becomes
                            // "012345678", the form used as the map key and the stored
                            // InsuranceNumber.
                            string snilsNum = snils.num.PadLeft(9, '0');

                            xmlSnilsSet.Add(snilsNum);

                            string staffINN = (element.Element("ИНН") != null ? (element.Element("ИНН").Value) : "");

                            if (staffMap.TryGetValue(snilsNum, out Staff staff))
                            {
                                // A matched person is changed only when updateStaffData is set and
                                // at least one compared field differs.
                                if (updateStaffData && (staff.LastName != LastName || staff.FirstName != FirstName || staff.MiddleName != MiddleName || staff.InsuranceNumber != snilsNum || staff.INN != staffINN))
                                {
                                    staff.InsuranceNumber = snilsNum;
                                    staff.ControlNumber = snils.contrNum;
                                    staff.INN = staffINN;
                                    staff.LastName = LastName;
                                    staff.FirstName = FirstName;
                                    staff.MiddleName = MiddleName;
                                    staff.Dismissed = (byte)staff.Dismissed;
                                    db.Entry(staff).State = EntityState.Modified;
                                }
                            }
                            else
                            {
                                staff = new Staff()
                                {
                                    InsurerID = insurer.ID,
                                    InsuranceNumber = snils.num.PadLeft(9, '0'),
                                    ControlNumber = snils.contrNum,
                                    INN = staffINN,
                                    LastName = LastName,
                                    FirstName = FirstName,
                                    MiddleName = MiddleName,
                                    Dismissed = (byte)0,
                                };
                                db.Staff.Add(staff);
                                // If the same SNILS appears again later in the file, it now
                                // matches this object and follows the update path instead of
                                // adding a second row.
                                staffMap[staff.InsuranceNumber] = staff; // чтобы не было повторного Add того же объекта
                            }

                            // On cancel, the staff processed so far are saved and committed before
                            // returning false, so part of the staff is kept but nothing is linked
                            // to the form.
                            if (bw.CancellationPending == true)
                            {
                                db.ChangeTracker.DetectChanges();
                                db.SaveChanges();
                                if (scope != null)
                                {
                                    scope.Commit();
                                }
                                return false;
                            }

                            // Pending changes are saved every 200 records (j = 200, 400, …), which
                            // keeps the number of unsaved tracked entities small.
                            if (j % 200 == 0)
                            {
                                db.ChangeTracker.DetectChanges();
                                db.SaveChanges();
                            }

                            cnt_records_imported++;
                            ReportRecordProgress(j, max, row);
                        }

                        // The link query that follows reads formSZVM.ID and the saved staff IDs,
                        // so remaining changes are flushed before it runs.
                        FlushAndDetach(db, insurer, formSZVM);

                        // These are the IDs of staff already linked to this form. The set is empty
                        // for a new form and stops duplicate links in merge mode.
                        var existStaffIDSet = new HashSet<long>(db.FormsSZV_M_2016_Staff
                            .AsNoTracking()
                            .Where(x => x.FormsSZV_M_2016_ID == formSZVM.ID)
                            .Select(x => x.StaffID)
                            .ToList());

                        // All of the insurer's staff are fetched and then filtered in memory to
                        // those whose SNILS was in the file and who are not yet linked. For
                        // example, if the file lists A and B and the form already links A, only B
                        // is added.
                        var delStaffDPSet = db.Staff
                            .AsNoTracking()
                            .Where(x => x.InsurerID == insurer.ID)
                            .Select(x => new { x.ID, x.InsuranceNumber })
                            .ToList()
                            .Where(x => xmlSnilsSet.Contains(x.InsuranceNumber) && !existStaffIDSet.Contains(x.ID))
                            .Select(x => x.ID)
                            .ToList();

                        // j is reset so that it counts links, for the 500-link flush and the
                        // cancel check.
                        j = 0;
                        foreach (var staffID in delStaffDPSet)
                        {
                            j++;
                            db.FormsSZV_M_2016_Staff.Add(new FormsSZV_M_2016_Staff()
                            {
                                FormsSZV_M_2016_ID = formSZVM.ID,
                                StaffID = staffID,
                            });

                            // A cancel here keeps and commits the links flushed so far, leaving
                            // the form only partly linked.
                            if (bw.CancellationPending)
                            {
                                FlushAndDetach(db, insurer, formSZVM);

                                if (scope != null)
                                {
                                    scope.Commit();
                                }
                                return false;
                            }
                            // Links are flushed in batches of 500 to limit the number of tracked
                            // entities.
                            if (j % 500 == 0)
                            {
                                FlushAndDetach(db, insurer, formSZVM);
                            }
                        }
                        FlushAndDetach(db, insurer, formSZVM);

                        // Automatic change detection comes back on only on this normal path.
                        db.ChangeTracker.AutoDetectChangesEnabled = true;
                    }
                    else
                    {
                        // Without СписокЗЛ, only the new form or replacement form is written, with
                        // no staff and no links.
                        db.SaveChanges();
                    }
                    #endregion

                    // Without a transaction there is nothing left to commit, because every step
                    // has already been saved.
                    if (scope != null)
                    {
                        scope.Commit();
                    }
                }
                result = true;

            }
            catch (Exception ex)
            {
                // Any exception is recorded with its message only. Since Commit was not reached, a
                // transaction has already rolled back by the time this runs.
                errList.Add(new Models.ErrList() { name = row.name, control = "", type = ex.Message + "\r\n" });
                result = false;
            }
            return result;
        }
        #endregion
    }
}
