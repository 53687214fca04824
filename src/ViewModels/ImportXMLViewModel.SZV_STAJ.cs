/*
 * Imports one SZV-STAJ XML file that carries an ODV-1 summary. It reads the insurer from
 * Страхователь, then builds one ODV-1 form together with its ОснованияДНП entries, then creates or
 * updates a staff row for each distinct СНИЛС under ЗЛ, and last writes one SZV-STAJ record per
 * person with its periods, preferential periods and pay-fee lines. The insurer, the ODV-1 form ID
 * and the staff IDs are each saved before the next stage begins, because every later stage keys
 * its rows on them. The instance flags updateInsData, updateODV_1_DDL, updateStaffData,
 * updatePayFeeSZV_STAJ and updateStajSZV_STAJ decide whether existing rows are overwritten, merged
 * or skipped. Batches go through FlushAndDetach, optionally inside one database transaction.
 */
using PU.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;

using System.IO;
using System.IO.IsolatedStorage;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.EntityFrameworkCore;
using System.Xml.Linq;
using PU.Classes;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        #region Загрузка СЗВ-Стаж с ODV-1
        /// <summary>
        /// Returns true when the file was processed to the end. It returns false when an ODV-1
        /// duplicate is found in skip mode, when the background worker is cancelled, or when any
        /// exception is caught, and only the exception case adds an errList entry.
        /// </summary>
        private bool ImportXML_SZV_STAJ(FileViewModel row)
        {
            string file_path = row.path;
            bool res = true;
            try
            {
                // The XML is loaded into the shared doc field and its namespaces are stripped.
                // Later lookups mix LocalName checks with plain Element("...") calls, and the
                // plain calls only find elements that have no namespace.
                doc = LoadXmlDocument(file_path);
                StripNamespaces(doc);
                XElement parent = doc.Root;

                // When transactionCheckBox is off, tr is null and every SaveChanges commits on its
                // own. When it is on, disposing tr without Commit, as on the early return for an
                // existing ODV-1, rolls back everything written so far, including the insurer.
                using (var tr = transactionCheckBox ? db.Database.BeginTransaction() : null)
                {
                    // First throws if the file has no Страхователь element, and the outer catch
                    // then records the message as an import error.
                    parent = doc.Descendants().First(x => x.Name.LocalName == "Страхователь");
                    // Every hyphen is removed so that the registration number matches how it is
                    // stored, for example "087-123-456" becomes "087123456". A missing РегНомер
                    // throws here.
                    string regnum = parent.Element("РегНомер").Value;
                    while (regnum.Contains("-")) regnum = regnum.Remove(regnum.IndexOf('-'), 1);
                    string insurName = "";
                    string insurINN = "";
                    string insurKPP = "";
                    // TypePayer is never read from the XML and stays 0. In update mode, an
                    // existing insurer with any other TypePayer is therefore reset to 0.
                    byte TypePayer = 0;
                    if (parent.Element("Наименование") != null)
                    {
                        insurName = parent.Element("Наименование").Value;
                    }
                    if (parent.Element("КПП") != null)
                    {
                        insurKPP = parent.Element("КПП").Value;
                    }
                    if (parent.Element("ИНН") != null)
                    {
                        insurINN = parent.Element("ИНН").Value;
                    }
                    Insurer insurer = new Insurer();
                    // The insurer is matched only by the hyphen-free registration number. Two
                    // queries are made, Any and then First, so a match is loaded fresh from the
                    // database.
                    if (db.Insurer.Any(x => x.RegNum == regnum))
                    {
                        insurer = db.Insurer.First(x => x.RegNum == regnum);
                        if (updateInsData)
                        {
                            bool updateInsurer = false;
                            if (TypePayer != insurer.TypePayer)
                            {
                                insurer.TypePayer = TypePayer;
                                updateInsurer = true;
                            }
                            // NameShort is overwritten even when Наименование is absent, which
                            // makes it an empty string. Name, by contrast, is filled only when it
                            // is empty, so a full name that is already stored is kept.
                            if (insurer.NameShort != insurName)
                            {
                                insurer.NameShort = insurName;
                                updateInsurer = true;
                            }
                            if (string.IsNullOrEmpty(insurer.Name))
                            {
                                insurer.Name = insurName;
                                updateInsurer = true;
                            }
                            if (insurer.RegNum != regnum)
                            {
                                insurer.RegNum = regnum;
                                updateInsurer = true;
                            }
                            if (insurer.INN != insurINN)
                            {
                                insurer.INN = insurINN;
                                updateInsurer = true;
                            }
                            if (insurer.KPP != insurKPP)
                            {
                                insurer.KPP = insurKPP;
                                updateInsurer = true;
                            }
                            if (updateInsurer)
                            {
                                // The entity is marked Modified explicitly and saved at once, so
                                // insurer.ID is settled before the ODV-1 form refers to it.
                                db.Entry(insurer).State = EntityState.Modified;
                                db.SaveChanges();
                            }
                        }
                    }
                    else
                    {
                        // A new insurer is saved immediately so that the database assigns
                        // insurer.ID, which the form and staff rows below need.
                        insurer.TypePayer = TypePayer;
                        insurer.NameShort = insurName;
                        insurer.Name = insurName;
                        insurer.RegNum = regnum;
                        insurer.INN = insurINN;
                        insurer.KPP = insurKPP;
                        db.Insurer.Add(insurer);
                        db.SaveChanges();
                    }
                    // Only the first ОДВ-1 element in the document is imported, and First throws
                    // if there is none.
                    XElement doc_odv = doc.Descendants().First(x => x.Name.LocalName == "ОДВ-1");
                    FormsODV_1_2017 form_odv_1 = new FormsODV_1_2017();
                    form_odv_1.InsurerID = insurer.ID;
                    // A missing or unparsable Тип leaves TypeInfo at 0, because TryParse writes 0
                    // to its out argument on failure. TypeForm is fixed at 1 and Code at 0.
                    // Together with InsurerID and Year, these make up the key used for duplicate
                    // detection below.
                    byte TypeForm = 0;
                    if (doc_odv.Element("Тип") != null)
                    {
                        byte.TryParse(doc_odv.Element("Тип").Value.ToString(), out TypeForm);
                    }
                    form_odv_1.TypeInfo = TypeForm;
                    form_odv_1.TypeForm = 1;
                    form_odv_1.Code = 0;
                    // The code assumes ОтчетныйПериод is present. If it is missing, parent becomes
                    // null and the next line throws.
                    parent = doc_odv.Element("ОтчетныйПериод");
                    short pay_year = 0;
                    if (parent.Element("Год") != null)
                    {
                        short.TryParse(parent.Element("Год").Value.ToString(), out pay_year);
                    }
                    form_odv_1.Year = pay_year;
                    // A missing or non-numeric КоличествоЗЛ stores a staff count of 0.
                    long cntString = 0;

                    if (doc_odv.Element("КоличествоЗЛ") != null)
                    {
                        long.TryParse(doc_odv.Element("КоличествоЗЛ").Value.ToString(), out cntString);
                    }
                    
                    form_odv_1.StaffCount = cntString;
                    // Without a Руководитель element, none of the Confirm* fields are assigned.
                    // When Руководитель exists but a part of the name is missing, that part is set
                    // to an empty string.
                    if (doc_odv.Element("Руководитель") != null)
                    {
                        parent = doc_odv.Element("Руководитель");
                        if (parent.Element("Должность") != null)
                        {
                            form_odv_1.ConfirmDolgn = parent.Element("Должность").Value.ToString();
                        }
                        else
                        {
                            form_odv_1.ConfirmDolgn = "";
                        }
                        if (parent.Element("ФИО") != null)
                        {
                            parent = parent.Element("ФИО");
                            if (parent.Element("Фамилия") != null)
                            {
                                form_odv_1.ConfirmLastName = parent.Element("Фамилия").Value.ToString();
                            }
                            else
                            {
                                form_odv_1.ConfirmLastName = "";
                            }
                            if (parent.Element("Имя") != null)
                            {
                                form_odv_1.ConfirmFirstName = parent.Element("Имя").Value.ToString();
                            }
                            else
                            {
                                form_odv_1.ConfirmFirstName = "";
                            }
                            if (parent.Element("Отчество") != null)
                            {
                                form_odv_1.ConfirmMiddleName = parent.Element("Отчество").Value.ToString();
                            }
                            else
                            {
                                form_odv_1.ConfirmMiddleName = "";
                            }
                        }
                    }
                    // DateFilling starts as the current time. If ДатаЗаполнения is present but
                    // cannot be parsed, TryParse replaces it with DateTime.MinValue instead of
                    // keeping Now. The same value is later copied into every SZV-STAJ record.
                    DateTime DateFilling = DateTime.Now;
                    if (doc_odv.Element("ДатаЗаполнения") != null)
                    {
                        DateTime.TryParse(doc_odv.Element("ДатаЗаполнения").Value.ToString(), out DateFilling);
                    }
                    form_odv_1.DateFilling = DateFilling;
                    // readODV_1_Razd3 receives the ОДВ-1 element and the form before it is saved,
                    // so whatever it attaches is stored together with the form.
                    readODV_1_Razd3(doc_odv, form_odv_1);
                    // num is declared outside both loops, so the numbering continues across
                    // groups. With two ОснованияДНП groups of 2 and 1 entries, the Num values are
                    // 1, 2 and then 3.
                    short num = 0;

                    // Descendants finds ОснованияДНП at any depth under ОДВ-1. Each Основание
                    // becomes one section-5 row with its ОУТ child rows.
                    foreach (var gf in doc_odv.Descendants().Where(x => x.Name.LocalName == "ОснованияДНП"))
                    {
                        foreach (var ky in gf.Elements("Основание"))
                        {
                            var fotp1_5 = new FormsODV_1_5_2017();
                            num++;
                            fotp1_5.Num = num;
                            if (ky.Element("Подразделение") != null)
                            {
                                // Each of the four text fields goes through checkStringLength with
                                // a limit of 200, and a missing element gives an empty string.
                                fotp1_5.Department = checkStringLength(ky.Element("Подразделение").Value.ToString(), 200);
                            }
                            else
                            {
                                fotp1_5.Department = "";
                            }
                            if (ky.Element("ПрофессияДолжность") != null)
                            {
                                fotp1_5.Profession = checkStringLength(ky.Element("ПрофессияДолжность").Value.ToString(), 200);
                            }
                            else
                            {
                                fotp1_5.Profession = "";
                            }
                            if (ky.Element("Описание") != null)
                            {
                                fotp1_5.VidRabotFakt = checkStringLength(ky.Element("Описание").Value.ToString(), 200);
                            }
                            else
                            {
                                fotp1_5.VidRabotFakt = "";
                            }
                            if (ky.Element("Документы") != null)
                            {
                                fotp1_5.DocsName = checkStringLength(ky.Element("Документы").Value.ToString(), 200);
                            }
                            else
                            {
                                fotp1_5.DocsName = "";
                            }
                            fotp1_5.StaffCountShtat = Utils.strToDec(ky.Element("КоличествоШтат"));
                            long Cntstr = 0;
                            // КоличествоФакт is read without a null check. A missing element
                            // throws, and the whole file is reported as failed. Non-numeric text
                            // stores 0.
                            long.TryParse(ky.Element("КоличествоФакт").Value.ToString(), out Cntstr);
                            fotp1_5.StaffCountFakt = Cntstr;
                            // ОУТ/Код is required in the same way, while ПозицияСписка is optional
                            // and stays unset when it is missing.
                            foreach (var ot in ky.Elements("ОУТ"))
                            {
                                var foutp1_5_out = new FormsODV_1_5_2017_OUT();
                                foutp1_5_out.OsobUslTrudaCode = checkStringLength(ot.Element("Код").Value.ToString().Trim(), 10);
                                if (ot.Element("ПозицияСписка") != null)
                                {
                                    foutp1_5_out.CodePosition = checkStringLength(ot.Element("ПозицияСписка").Value.ToString(), 20);
                                }
                                fotp1_5.FormsODV_1_5_2017_OUT.Add(foutp1_5_out);
                            }
                            form_odv_1.FormsODV_1_5_2017.Add(fotp1_5);
                        }
                        // The totals are assigned, not added, once per group. With several
                        // ОснованияДНП groups, only the last group's ВсегоШтат and ВсегоФакт
                        // remain on the form.
                        form_odv_1.StaffCountOsobUslShtat = Utils.strToDec(gf.Element("ВсегоШтат"));
                        long ValTEMP = 0;
                        long.TryParse(gf.Element("ВсегоФакт").Value.ToString(), out ValTEMP);
                        form_odv_1.StaffCountOsobUslFakt = ValTEMP;
                    }
                    bool is_exists = false;
                    long odv_id = 0;
                    // An existing ODV-1 counts as the same form when InsurerID, TypeForm,
                    // TypeInfo, Year and Code all match. The (int?) casts are there so the byte
                    // columns compare against the form's values inside the query.
                    if (db.FormsODV_1_2017.Any(x => x.InsurerID == form_odv_1.InsurerID && (int?)x.TypeForm == form_odv_1.TypeForm && (int?)x.TypeInfo == form_odv_1.TypeInfo && x.Year == form_odv_1.Year && x.Code == form_odv_1.Code))
                    {
                        odv_id = db.FormsODV_1_2017.FirstOrDefault(x => x.InsurerID == form_odv_1.InsurerID && (int?)x.TypeForm == form_odv_1.TypeForm && (int?)x.TypeInfo == form_odv_1.TypeInfo && x.Year == form_odv_1.Year && x.Code == form_odv_1.Code).ID;
                        // updateODV_1_DDL 0 means replace. The old form row is deleted with raw
                        // SQL, and a new one is inserted below. Any other value keeps the old row
                        // and sets is_exists.
                        if (updateODV_1_DDL == 0)
                        {
                            db.Database.ExecuteSqlRaw(string.Format("DELETE FROM FormsODV_1_2017 WHERE ([ID] = {0})", odv_id));
                        }
                        else
                        {
                            is_exists = true;
                        }
                    }

                    if (is_exists)
                    {
                        // Mode 2 merges the new section-5 rows and totals into the existing form
                        // instead of inserting a second one.
                        if (updateODV_1_DDL == 2)
                        {
                            var exOdv = db.FormsODV_1_2017.FirstOrDefault(x => x.InsurerID == form_odv_1.InsurerID && (int?)x.TypeForm == form_odv_1.TypeForm && (int?)x.TypeInfo == form_odv_1.TypeInfo && x.Year == form_odv_1.Year && x.Code == form_odv_1.Code);
                            // The new rows are numbered after the existing ones. With 3 stored
                            // rows and 2 new ones, the new rows get Num 4 and 5.
                            var statCounter = (short)exOdv.FormsODV_1_5_2017.Count();
                            try
                            {
                                foreach (var i in form_odv_1.FormsODV_1_5_2017)
                                {
                                    statCounter++;
                                    // Fresh entities are created from the parsed rows. A null
                                    // StaffCountFakt or StaffCountShtat becomes 1 in the merged
                                    // row.
                                    FormsODV_1_5_2017 item = new FormsODV_1_5_2017()
                                    {
                                        Department = i.Department,
                                        DocsName = i.DocsName,
                                        Num = statCounter,
                                        Profession = i.Profession,
                                        StaffCountFakt = i.StaffCountFakt ?? 1,
                                        StaffCountShtat = i.StaffCountShtat ?? 1,
                                        VidRabotFakt = i.VidRabotFakt
                                    };
                                    // ToList takes a snapshot of the parsed ОУТ rows before they
                                    // are attached to the new merged row.
                                    foreach (var o in i.FormsODV_1_5_2017_OUT.ToList())
                                    {
                                        item.FormsODV_1_5_2017_OUT.Add(o);
                                    }
                                    exOdv.FormsODV_1_5_2017.Add(item);
                                }
                                // StaffCount adds 0 when the new value is null, but the two
                                // special-condition totals add 1 when their new values are null.
                                // For example, an existing fact total of 5 with a null new value
                                // becomes 6.
                                exOdv.StaffCount = exOdv.StaffCount + (form_odv_1.StaffCount ?? 0);
                                exOdv.StaffCountOsobUslFakt = exOdv.StaffCountOsobUslFakt + (form_odv_1.StaffCountOsobUslFakt ?? 1);
                                exOdv.StaffCountOsobUslShtat = exOdv.StaffCountOsobUslShtat + (form_odv_1.StaffCountOsobUslShtat ?? 1);
                                db.Entry(exOdv).State = EntityState.Modified;
                                db.SaveChanges();
                            }
                            catch (Exception)
                            {
                                throw;

                            }
                            // odv_id now points at the surviving form, so the SZV-STAJ records
                            // below attach to it.
                            odv_id = exOdv.ID;
                        }

                        // Mode 1 skips the whole file when the ODV-1 already exists, and nothing
                        // further is read. A mode value other than 0, 1 or 2 falls through with
                        // odv_id set to the existing form, and no merge takes place.
                        if (updateODV_1_DDL == 1)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // The new form is saved together with its section-5 and ОУТ children, and
                        // its generated ID becomes odv_id.
                        db.FormsODV_1_2017.Add(form_odv_1);
                        db.SaveChanges();
                        odv_id = form_odv_1.ID;
                    }

                    // First throws if there is no СЗВ-СТАЖ element. From here on, parent refers to
                    // that element.
                    parent = doc.Descendants().First(x => x.Name.LocalName == "СЗВ-СТАЖ");
                    byte typeSt = 0;
                    if (parent.Element("Тип") != null)
                    {
                        byte.TryParse(parent.Element("Тип").Value.ToString(), out typeSt);
                    }

                    var doc_info = parent.Element("ОтчетныйПериод");
                    // The reporting year is read again, this time from the SZV-STAJ part, and the
                    // employee records use this value rather than the ODV-1 year.
                    pay_year = 0;
                    if (doc_info.Element("Год") != null)
                    {
                        short.TryParse(doc_info.Element("Год").Value.ToString(), out pay_year);
                    }
                    // Both contribution flags default to 0 when СВ or its child is missing, or
                    // when the text does not parse as a byte.
                    byte OPSFeeNach = 0;
                    byte DopTarFeeNach = 0;
                    if (parent.Element("СВ") != null)
                    {
                        if (parent.Element("СВ").Element("НачисленыНаОПС") != null)
                        {
                            byte.TryParse(parent.Element("СВ").Element("НачисленыНаОПС").Value.ToString(), out OPSFeeNach);
                        }
                        if (parent.Element("СВ").Element("НачисленыПоДТ") != null)
                        {
                            byte.TryParse(parent.Element("СВ").Element("НачисленыПоДТ").Value.ToString(), out DopTarFeeNach);
                        }

                    }
                    
                    int i1 = 0;
                    // Every ЗЛ element at any depth under СЗВ-СТАЖ is treated as one employee
                    // entry, and cnt_records is the total used for progress reporting.
                    var settingStaffName = "ЗЛ";
                    var myStaffList = parent.Descendants()
                        .Where(x => (string)x.Name.LocalName == settingStaffName)
                        .ToList();
                    int cnt_records = myStaffList.Count;

                    // This first pass only collects people. The hash set keeps the first
                    // occurrence of each СНИЛС, so a person listed twice is created once and takes
                    // the names from their first entry.
                    var myStaff1 = new List<staffImpCont>();
                    var staffExistsBySnils1 = new HashSet<string>();
                    var staffSnils1 = new Dictionary<string, SNILSObject>();
                    foreach (var myStf in myStaffList)
                    {
                        string l_name = myStf.Element("ФИО") != null
                            ? myStf.Element("ФИО").Element("Фамилия") != null ? myStf.Element("ФИО").Element("Фамилия").Value : ""
                            : "";
                        string f_name = myStf.Element("ФИО") != null
                            ? myStf.Element("ФИО").Element("Имя") != null ? myStf.Element("ФИО").Element("Имя").Value : ""
                            : "";
                        string m_name = myStf.Element("ФИО") != null
                            ? myStf.Element("ФИО").Element("Отчество") != null ? myStf.Element("ФИО").Element("Отчество").Value : ""
                            : "";
                        // An entry with no СНИЛС, or an empty one, is reported in errList and not
                        // imported. The second pass skips the same entries.
                        if (myStf.Element("СНИЛС") == null || (myStf.Element("СНИЛС") != null && string.IsNullOrEmpty(myStf.Element("СНИЛС").Value)))
                        {
                            errList.Add(new ErrList
                            {
                                name = row.name,
                                control = i1.ToString(),
                                type = l_name + " " + f_name + " " + m_name + ". Ошибка при загрузке Индивидуальных сведений. Не указан Страховой номер (СНИЛС) сотрудника.\r\n"
                            });
                        }
                        else
                        {
                            // ParseSNILS_XML splits the text into num and contrNum. num is the key
                            // that every later lookup against Staff.InsuranceNumber uses.
                            var sc = Classes.Utils.ParseSNILS_XML(myStf.Element("СНИЛС").Value.ToString(), true);
                            if (staffExistsBySnils1.Add(sc.num))
                            {
                                myStaff1.Add(new staffImpCont
                                {
                                    num = sc.num,
                                    LastName = l_name,
                                    FirstName = f_name,
                                    MiddleName = m_name
                                });
                                staffSnils1[sc.num] = new SNILSObject { contrNum = sc.contrNum, num = sc.num };
                            }
                        }
                    }

                    // From here on, EF does not detect property changes by itself, which is why
                    // each changed entity is marked Modified explicitly. The setting is switched
                    // back on only after the final flush.
                    db.ChangeTracker.AutoDetectChangesEnabled = false;
                    // The position names are cached as name to ID, so the preferential-period loop
                    // can resolve a position without querying the database each time. Positions
                    // created during the import are added to this cache.
                    var DolgnList = ToFirstDictionary(db.Dolgn.AsNoTracking().ToList(), x => x.Name, x => x.ID);
                    // These are the insurance numbers of all staff already stored for this
                    // insurer. They split the file's people into those to update and those to
                    // insert.
                    var staffExistsByNum1 = new HashSet<string>(
                        db.Staff.AsNoTracking().Where(x => x.InsurerID == insurer.ID).Select(x => x.InsuranceNumber).ToList());

                    var staffExistsByNum = new Dictionary<string, staffImpCont>();

                    var myStaffList1 = new List<staffImpCont>();
                    foreach (var stf in myStaff1)
                    {
                        if (staffExistsByNum1.Contains(stf.num))
                        {
                            staffExistsByNum[stf.num] = stf;
                        }
                        else
                        {
                            myStaffList1.Add(stf);
                        }
                    }

                    // Names are rewritten only when updateStaffData is on. The comparison is field
                    // by field, so an unchanged person is not marked Modified.
                    if (updateStaffData && staffExistsByNum.Count > 0)
                    {
                        // All staff of the insurer are loaded and then filtered in memory. This
                        // loads tracked entities, unlike the AsNoTracking queries around it.
                        var existingStaff = db.Staff
                            .Where(x => x.InsurerID == insurer.ID)
                            .ToList()
                            .Where(x => staffExistsByNum.ContainsKey(x.InsuranceNumber))
                            .ToList();

                        var updateCounter = 0;
                        foreach (var staffItem in existingStaff)
                        {
                            var sync = staffExistsByNum[staffItem.InsuranceNumber];
                            var needsUpdate = false;

                            if (staffItem.LastName != sync.LastName) { staffItem.LastName = sync.LastName; needsUpdate = true; }
                            if (staffItem.FirstName != sync.FirstName) { staffItem.FirstName = sync.FirstName; needsUpdate = true; }
                            if (staffItem.MiddleName != sync.MiddleName) { staffItem.MiddleName = sync.MiddleName; needsUpdate = true; }

                            if (needsUpdate)
                            {
                                db.Entry(staffItem).State = EntityState.Modified;
                                updateCounter++;
                                // Changes are saved every 200 modified people to keep the batches
                                // small, and the call after the loop writes the remainder.
                                if (updateCounter % 200 == 0) db.SaveChanges();
                            }
                        }
                        FlushAndDetach(db, new object[] { insurer });
                    }

                    var tmp = 0;
                    foreach (var myS in myStaffList1)
                    {
                        db.Staff.Add(new Staff
                        {
                            InsurerID = insurer.ID,
                            InsuranceNumber = myS.num,
                            ControlNumber = staffSnils1[myS.num].contrNum,
                            LastName = myS.LastName,
                            FirstName = myS.FirstName,
                            MiddleName = myS.MiddleName,
                            Dismissed = 0
                        });
                        tmp++;
                        // New staff are flushed every 200 inserts, and once more after the loop.
                        // After that point, every СНИЛС in the file has a stored ID that the
                        // lookup below can return.
                        if (tmp % 200 == 0) FlushAndDetach(db, new object[] { insurer });
                    }
                    FlushAndDetach(db, new object[] { insurer });

                    i1 = 0;
                    // These are the SZV-STAJ keys already stored under this ODV-1 form. The set is
                    // built once, so it does not include records added during this run.
                    var existingStajRecords = db.FormsSZV_STAJ_2017.AsNoTracking()
                        .Where(x => x.FormsODV_1_2017_ID == odv_id)
                        .Select(x => ValueTuple.Create(x.TypeInfo, x.Code, x.Year, x.StaffID))
                        .ToList();
                    var existingStajSet = new System.Collections.Generic.HashSet<(byte? TypeInfo, byte Code, short Year, long StaffID)>(
                        existingStajRecords);

                    // The staff list is re-read after the inserts so that newly created people
                    // resolve to their generated IDs.
                    var staffLookupData = db.Staff.AsNoTracking()
                        .Where(x => x.InsurerID == insurer.ID)
                        .Select(x => new { x.InsuranceNumber, x.ID })
                        .ToList();
                    var existingStaffByNum = ToFirstDictionary(staffLookupData, x => x.InsuranceNumber, x => x.ID);

                    // The Уплата periods are shared by the whole file and parsed once. An entry
                    // whose dates are missing or cannot be parsed is dropped silently by the empty
                    // catch.
                    var payFeeItems = new List<ValueTuple<DateTime, DateTime, bool>>();
                    foreach (XElement pFee in parent.Descendants().Where(x => (string)x.Name.LocalName == "Уплата"))
                    {
                        try
                        {
                            payFeeItems.Add(new ValueTuple<DateTime, DateTime, bool>(
                                DateTime.Parse(pFee.Element("Период").Element("С").Value.ToString()),
                                DateTime.Parse(pFee.Element("Период").Element("По").Value.ToString()),
                                pFee.Element("Уплачено") != null ? pFee.Element("Уплачено").Value.ToString() == "1" : false));
                        }
                        catch { }
                    }

                    // The second pass walks the original ЗЛ list, duplicates included. i1 counts
                    // every entry, skipped ones too, and feeds both the batching and the progress
                    // report.
                    foreach (var myStaff in myStaffList)
                    {
                        i1++;
                        if (myStaff.Element("СНИЛС") == null || string.IsNullOrEmpty(myStaff.Element("СНИЛС").Value))
                        {
                            continue;
                        }
                        var myStaffys = Classes.Utils.ParseSNILS_XML(myStaff.Element("СНИЛС").Value.ToString(), true);
                        // The indexer throws if the number is not in the dictionary. The loops
                        // above make sure every valid СНИЛС from this file has been stored by this
                        // point.
                        long staffID = existingStaffByNum[myStaffys.num];
                        // Code is fixed at 0. DateComposit is the import time, while DateFilling
                        // comes from the ODV-1 part.
                        var formSzvStaj = new FormsSZV_STAJ_2017
                        {
                            FormsODV_1_2017_ID = odv_id,
                            InsurerID = insurer.ID,
                            TypeInfo = typeSt,
                            Code = 0,
                            Year = pay_year,
                            StaffID = staffID,
                            OPSFeeNach = OPSFeeNach,
                            DopTarFeeNach = DopTarFeeNach,
                            DateComposit = DateTime.Now,
                            DateFilling = DateFilling
                        };

                        // The lookup key matches the tuple used to build existingStajSet:
                        // TypeInfo, Code, Year and StaffID, all within the current form.
                        bool dbStajExists = existingStajSet.Contains(ValueTuple.Create(formSzvStaj.TypeInfo, formSzvStaj.Code, formSzvStaj.Year, staffID));
                        // In mode 1, a person who already has a record under this form is skipped
                        // entirely and does not appear in the progress count. In every other mode
                        // the entry is built, and it is either merged or inserted further down.
                        if (!dbStajExists || updateODV_1_DDL != 1)
                        {
                            // New pay-fee entities are created for each person, so that no entity
                            // instance is attached to two parent records.
                            List<FormsSZV_STAJ_4_2017> sz_payfee = new List<FormsSZV_STAJ_4_2017>(payFeeItems.Count);
                            foreach (var (from, to, fee) in payFeeItems)
                            {
                                sz_payfee.Add(new FormsSZV_STAJ_4_2017
                                {
                                    DNPO_DateFrom = from,
                                    DNPO_DateTo = to,
                                    DNPO_Fee = fee
                                });
                            }
                            foreach (var sz_pfee in sz_payfee)
                            {
                                formSzvStaj.FormsSZV_STAJ_4_2017.Add(sz_pfee);
                            }
                            // A person counts as dismissed only when ДатаУвольнения is present and
                            // not empty. The date itself is not stored.
                            formSzvStaj.Dismissed = false;
                            if (myStaff.Element("ДатаУвольнения") != null)
                            {
                                if (!string.IsNullOrEmpty(myStaff.Element("ДатаУвольнения").Value.ToString()))
                                {
                                    formSzvStaj.Dismissed = true;
                                }
                            }
                            // Each СтажевыйПериод becomes a StajOsn numbered from 1 within this
                            // person. Period/С and Period/По are required, and DateTime.Parse
                            // throws on text it cannot read, which fails the whole file.
                            var items = myStaff.Elements("СтажевыйПериод");
                            int j = 0;

                            var stajOsnItems = new List<StajOsn>();
                            foreach (var item in items)
                            {
                                var date1 = DateTime.Parse(item.Element("Период").Element("С").Value.ToString());
                                var date2 = DateTime.Parse(item.Element("Период").Element("По").Value.ToString());



                                j++;
                                StajOsn stajOsnItem = new StajOsn()
                                {
                                    DateBegin = date1,
                                    DateEnd = date2,
                                    Number = j
                                };
                                // CodeBEZR is set only when КатегорияЗЛ exists. When it exists,
                                // the flag is true only for the exact value БЕЗР.
                                if (item.Element("КатегорияЗЛ") != null)
                                {
                                    if (item.Element("КатегорияЗЛ").Value != null && item.Element("КатегорияЗЛ").Value.ToString() == "БЕЗР")
                                    {
                                        stajOsnItem.CodeBEZR = true;
                                    }
                                    else
                                    {
                                        stajOsnItem.CodeBEZR = false;
                                    }
                                }
                                // Every ЛьготныйСтаж under the period, at any depth, becomes a
                                // StajLgot numbered from 1 within that period.
                                var lgot = item.Descendants().Where(x => (string)x.Name.LocalName == "ЛьготныйСтаж");
                                int l1 = 0;

                                foreach (var item1 in lgot)
                                {
                                    string temp = "";
                                    l1++;
                                    StajLgot stajLgotItem = new StajLgot()
                                    {
                                        Number = l1
                                    };
                                    // Each code lookup below compares both sides in upper case. A
                                    // code that is not found in its reference list leaves the
                                    // matching ID unset, and no error is recorded.
                                    XElement more = item1.Element("ТУ");
                                    if (more != null)
                                    {
                                        temp = more.Element("Основание").Value.ToString().ToUpper();
                                        // A territorial coefficient is stored only when the ТУ
                                        // code is recognised. If the code matches but Коэффициент
                                        // is missing, the coefficient is 0.
                                        if (TerrUsl_list.Any(x => x.Code.ToUpper() == temp))
                                        {
                                            stajLgotItem.TerrUslID = TerrUsl_list.FirstOrDefault(x => x.Code.ToUpper() == temp).ID;
                                            if (more.Element("Коэффициент") != null)
                                            {
                                                stajLgotItem.TerrUslKoef = Utils.strToDec(more.Element("Коэффициент"));
                                            }
                                            else
                                            {
                                                stajLgotItem.TerrUslKoef = 0m;
                                            }
                                        }
                                    }
                                    XElement lv = item1.Element("ОУТ");
                                    if (lv != null)
                                    {
                                        if (lv.Element("Код") != null)
                                        {
                                            temp = lv.Element("Код").Value.ToString().ToUpper();
                                            if (OsobUslTruda_list.Any(x => x.Code.ToUpper() == temp))
                                            {
                                                stajLgotItem.OsobUslTrudaID = OsobUslTruda_list.FirstOrDefault(x => x.Code.ToUpper() == temp).ID;
                                            }
                                        }
                                        if (lv.Element("ПозицияСписка") != null)
                                        {
                                            temp = lv.Element("ПозицияСписка").Value.ToString().ToUpper();
                                            // A recognised list position also sets the position
                                            // reference. The position name from that entry is
                                            // looked up in the cached Dolgn dictionary.
                                            if (KodVred_2_list.Any(x => x.Code.ToUpper() == temp))
                                            {
                                                var posSpis = KodVred_2_list.FirstOrDefault(x => x.Code.ToUpper() == temp);
                                                stajLgotItem.KodVred_OsnID = posSpis.ID;
                                                // Поиск или создание должности из кэша
                                                if (DolgnList.TryGetValue(posSpis.Name, out var dolgnId))
                                                {
                                                    stajLgotItem.DolgnID = dolgnId;
                                                }
                                                else
                                                {
                                                    // An unknown position name is inserted and saved
                                                    // straight away to get its ID. It is then detached,
                                                    // so that later flushes do not handle it again, and
                                                    // cached, so that the next person with the same
                                                    // position reuses it.
                                                    var dolgn = new Dolgn { Name = posSpis.Name };
                                                    db.Dolgn.Add(dolgn);
                                                    db.SaveChanges();
                                                    db.Entry(dolgn).State = EntityState.Detached;
                                                    DolgnList[posSpis.Name] = dolgn.ID;
                                                    stajLgotItem.DolgnID = dolgn.ID;
                                                }
                                            }                                           
                                        }                                        
                                    }
                                    var strahUsl = item1.Element("ИС");
                                    if (strahUsl != null)
                                    {
                                        if (strahUsl.Element("Основание") != null)
                                        {
                                            temp = strahUsl.Element("Основание").Value.ToString().ToUpper();
                                            if (IschislStrahStajOsn_list.Any(x => x.Code.ToUpper() == temp))
                                            {
                                                stajLgotItem.IschislStrahStajOsnID = IschislStrahStajOsn_list.FirstOrDefault(x => x.Code.ToUpper() == temp).ID;
                                            }
                                        }
                                        // Hours and calendar amounts write to the same two fields.
                                        // When both blocks are present, the calendar values win
                                        // because they are read second. long.Parse throws on text
                                        // that is not numeric.
                                        if (strahUsl.Element("ВыработкаВчасах") != null)
                                        {
                                            if (strahUsl.Element("ВыработкаВчасах").Element("Часы") != null)
                                            {
                                                stajLgotItem.Strah1Param = long.Parse(strahUsl.Element("ВыработкаВчасах").Element("Часы").Value.ToString());
                                            }
                                            if (strahUsl.Element("ВыработкаВчасах").Element("Минуты") != null)
                                            {
                                                stajLgotItem.Strah2Param = long.Parse(strahUsl.Element("ВыработкаВчасах").Element("Минуты").Value.ToString());
                                            }
                                        }
                                        if (strahUsl.Element("ВыработкаКалендарная") != null)
                                        {
                                            if (strahUsl.Element("ВыработкаКалендарная").Element("ВсеМесяцы") != null)
                                            {
                                                stajLgotItem.Strah1Param = long.Parse(strahUsl.Element("ВыработкаКалендарная").Element("ВсеМесяцы").Value.ToString());
                                            }
                                            if (strahUsl.Element("ВыработкаКалендарная").Element("ВсеДни") != null)
                                            {
                                                stajLgotItem.Strah2Param = long.Parse(strahUsl.Element("ВыработкаКалендарная").Element("ВсеДни").Value.ToString());
                                            }
                                        }
                                    }
                                    // The whole text of ДопСведенияИС, upper-cased, is used as the
                                    // code for the lookup.
                                    var strahUslDop = item1.Element("ДопСведенияИС");
                                    if (strahUslDop != null)
                                    {
                                        temp = strahUslDop.Value.ToString().ToUpper();
                                        if (IschislStrahStajDop_list.Any(x => x.Code.ToUpper() == temp))
                                        {
                                            stajLgotItem.IschislStrahStajDopID = IschislStrahStajDop_list.FirstOrDefault(x => x.Code.ToUpper() == temp).ID;
                                        }
                                    }
                                    // The ВЛ block follows the same pattern as ИС: calendar values
                                    // override hours if both are present, and ДоляСтавки goes
                                    // through Utils.strToDec.
                                    var izm = item1.Element("ВЛ");
                                    if (izm != null)
                                    {
                                        if (izm.Element("Основание") != null)
                                        {
                                            temp = izm.Element("Основание").Value.ToString().ToUpper();
                                            if (UslDosrNazn_list.Any(x => x.Code.ToUpper() == temp))
                                            {

                                                stajLgotItem.UslDosrNaznID = UslDosrNazn_list.FirstOrDefault(x => x.Code.ToUpper() == temp).ID;
                                            }
                                        }
                                        if (izm.Element("ВыработкаВчасах") != null)
                                        {
                                            if (izm.Element("ВыработкаВчасах").Element("Часы") != null)
                                            {
                                                stajLgotItem.UslDosrNazn1Param = long.Parse(izm.Element("ВыработкаВчасах").Element("Часы").Value.ToString());
                                            }
                                            if (izm.Element("ВыработкаВчасах").Element("Минуты") != null)
                                            {
                                                stajLgotItem.UslDosrNazn2Param = long.Parse(izm.Element("ВыработкаВчасах").Element("Минуты").Value.ToString());
                                            }
                                        }
                                        if (izm.Element("ВыработкаКалендарная") != null)
                                        {
                                            if (izm.Element("ВыработкаКалендарная").Element("ВсеМесяцы") != null)
                                            {
                                                stajLgotItem.UslDosrNazn1Param = long.Parse(izm.Element("ВыработкаКалендарная").Element("ВсеМесяцы").Value.ToString());
                                            }
                                            if (izm.Element("ВыработкаКалендарная").Element("ВсеДни") != null)
                                            {
                                                stajLgotItem.UslDosrNazn2Param = long.Parse(izm.Element("ВыработкаКалендарная").Element("ВсеДни").Value.ToString());
                                            }
                                        }
                                        if (izm.Element("ДоляСтавки") != null)
                                        {
                                            stajLgotItem.UslDosrNazn3Param = Utils.strToDec(izm.Element("ДоляСтавки"));
                                        }
                                    }
                                    stajOsnItem.StajLgot.Add(stajLgotItem);
                                }
                                stajOsnItems.Add(stajOsnItem);
                            }

                            // Only when a stored record exists and the mode is 2 is anything
                            // merged. The freshly built formSzvStaj is then discarded, and only
                            // its children are attached to the stored record.
                            if (dbStajExists && updateODV_1_DDL == 2)
                            {
                                // The stored record is loaded tracked, so the new children can be
                                // added to its collections and saved on the next flush.
                                var sZvStaj = db.FormsSZV_STAJ_2017
                                    .FirstOrDefault(x => x.FormsODV_1_2017_ID == formSzvStaj.FormsODV_1_2017_ID && (int?)x.TypeInfo == formSzvStaj.TypeInfo && x.Code == formSzvStaj.Code && x.Year == formSzvStaj.Year && x.StaffID == formSzvStaj.StaffID);
                                bool dbUpdate = false;
                                // The merge appends to the stored record. Its existing pay-fee
                                // lines and periods are kept, and the new ones are added after
                                // them.
                                if (updatePayFeeSZV_STAJ)
                                {
                                    foreach (var sz_pfee in sz_payfee)
                                    {
                                        sZvStaj.FormsSZV_STAJ_4_2017.Add(sz_pfee);
                                        dbUpdate = true;
                                    }
                                }
                                if (updateStajSZV_STAJ)
                                {
                                    foreach (var stajOsnItem in stajOsnItems)
                                    {
                                        sZvStaj.StajOsn.Add(stajOsnItem);
                                        dbUpdate = true;
                                    }
                                }
                                // With automatic change detection off, the parent is marked
                                // Modified explicitly, and only when something was added.
                                if (dbUpdate) db.Entry(sZvStaj).State = EntityState.Modified;
                            }
                            else
                            {
                                // The new record is inserted with all its periods. The pay-fee
                                // lines were already attached when the record was built.
                                foreach (var stajOsnItem in stajOsnItems)
                                {
                                    formSzvStaj.StajOsn.Add(stajOsnItem);
                                }
                                db.FormsSZV_STAJ_2017.Add(formSzvStaj);
                            }
                            // On cancellation, the work done so far is flushed and the
                            // transaction, if any, is committed. A cancelled import therefore
                            // keeps the records written before the stop, and the method reports
                            // false.
                            if (bw.CancellationPending)
                            {
                                FlushAndDetach(db, new object[] { insurer });
                                if (tr != null)
                                {
                                    tr.Commit();
                                }
                                return false;
                            }

                            // Inside a transaction, a flush happens when i1 reaches a multiple of
                            // 200. Without one, every record is flushed on its own, so an
                            // exception later on does not undo records that were already written.
                            if (transactionCheckBox)
                            {
                                if (i1 % 200 == 0)
                                {
                                    FlushAndDetach(db, new object[] { insurer });
                                }
                            }
                            else
                            {
                                FlushAndDetach(db, new object[] { insurer });
                            }
                            // Only records that were actually inserted or merged are counted. The
                            // progress report uses i1 against the total number of ЗЛ entries.
                            cnt_records_imported++;
                            ReportRecordProgress(i1, cnt_records, row);
                        }
                    }
                    // The final flush writes whatever is left over after the last 200-record
                    // batch.
                    FlushAndDetach(db, new object[] { insurer });
                    db.ChangeTracker.AutoDetectChangesEnabled = true;
                    // The commit happens only after every stage has succeeded. An exception skips
                    // it, and disposing the transaction then rolls back all the work done on this
                    // file.
                    if (tr != null)
                    {
                        tr.Commit();
                    }
                }
                res = true;
            }
            catch (Exception e)
            {
                // Every failure, whether from missing elements, parse errors or database errors,
                // is turned into one errList entry for the file, and the method reports false.
                errList.Add(new ErrList { name = row.name, control = "", type = e.Message + "\r\n" });
                res = false;
            }

            return res;
        }
        #endregion
    }
}
