/*
 * Builds the text of one XML pack for the SZV-6-2 form from the insurer record, the staff rows and
 * their saved SZV-6 forms with service periods. The file header is created first. A pack
 * description then summarizes the insurer, the document count, the reporting period and the
 * contribution totals over all forms. Each staff member then gets an information document with
 * personal data, amounts and numbered main service periods, in the order of the StaffList. The
 * fields stajOsn_list and stajLgot_list are filled before each call to createStajElement, and the
 * default namespace is applied only once the whole tree is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class CreateXmlPack_RSW2014ViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Expects item.StaffList to be non-empty, with every StaffID and FormsRSW_6_1_ID set and
        /// matching existing rows, because the code dereferences these lookups directly.
        /// </summary>
        private string generateXML_SZV_6_2(xmlInfo item)
        {
            // Elements are created without a namespace; this one is applied to the whole tree by
            // SetDefaultXmlNamespace at the end.
            XNamespace pfr = "http://schema.pfr.ru";
            XDocument doc = new XDocument(
                new XDeclaration("1.0", "Windows-1251", "yes"),
                new XElement("ФайлПФР",
                    new XElement("ИмяФайла", item.FileName),
                    new XElement("ЗаголовокФайла",
                    new XElement("ВерсияФормата", "07.00"),
                    new XElement("ТипФайла", "ВНЕШНИЙ"),
                    new XElement("ПрограммаПодготовкиДанных",
                    new XElement("НазваниеПрограммы", "ДОКУМЕНТЫ ПУ"),
                    new XElement("Версия", Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(2))),
                    new XElement("ИсточникДанных", "СТРАХОВАТЕЛЬ")),
                    new XElement("ПачкаВходящихДокументов",
                    new XAttribute("Окружение", "В составе файла"),
                    new XAttribute("Стадия", "До обработки"))));
            //Опись пачки
            XElement x_descriotion = new XElement("ВХОДЯЩАЯ_ОПИСЬ_ПО_СТРАХОВЫМ_ВЗНОСАМ",
                                new XElement("НомерВпачке", 1),
                                new XElement("ТипВходящейОписи", "ОПИСЬ ПАЧКИ"));
            // The insurer selected in Options must exist; every later use of ins reads its members
            // without a null check.
            Insurer ins = db.Insurer.Where(x => x.ID == Options.InsID).FirstOrDefault();
            XElement x_posl = new XElement("СоставительПачки",
                                        new XElement("НалоговыйНомер",
                                            new XElement("ИНН", !string.IsNullOrEmpty(ins.INN.ToString()) ? ins.INN.ToString() : "")));

            // The KPP element is written only when a KPP is present and is cut to 9 characters.
            if (!string.IsNullOrEmpty(ins.KPP))
            {
                x_posl.Element("НалоговыйНомер").Add(new XElement("КПП", ins.KPP.Substring(0, ins.KPP.Length > 9 ? 9 : ins.KPP.Length)));
            }

            // The legal form is cut to 40 characters and upper-cased, so "ooo" becomes "OOO".
            if (!string.IsNullOrEmpty(ins.OrgLegalForm))
            {
                x_posl.Add(new XElement("Форма", ins.OrgLegalForm.Substring(0, ins.OrgLegalForm.Length > 40 ? 40 : ins.OrgLegalForm.Length).ToUpper()));
            }

            // A TypePayer of null or 0 is treated as an organization and uses its names; any other
            // value builds a person's name from its parts.
            if ((ins.TypePayer ?? 0) == 0)
            {
                if (!string.IsNullOrEmpty(ins.Name))
                {
                    // The full name is preferred, falling back to the short name, and both are
                    // limited to 100 characters.
                    x_posl.Add(new XElement("НаименованиеОрганизации", ins.Name.Substring(0, ins.Name.Length > 100 ? 100 : ins.Name.Length).ToUpper()));
                }
                else if (!string.IsNullOrEmpty(ins.NameShort))
                {
                    x_posl.Add(new XElement("НаименованиеОрганизации", ins.NameShort.Substring(0, ins.NameShort.Length > 100 ? 100 : ins.NameShort.Length).ToUpper()));
                }
                if (!string.IsNullOrEmpty(ins.NameShort))
                {
                    x_posl.Add(new XElement("НаименованиеКраткое", ins.NameShort.Substring(0, ins.NameShort.Length > 50 ? 50 : ins.NameShort.Length).ToUpper()));
                }
            }
            else
            {
                // The name parts are joined with spaces, so last name "Ivanov", first name "Ivan"
                // and no middle name give "Ivanov Ivan".
                string t = "";
                if (!string.IsNullOrEmpty(ins.LastName))
                    t += ins.LastName;
                if (!string.IsNullOrEmpty(ins.FirstName))
                    t += " " + ins.FirstName;
                if (!string.IsNullOrEmpty(ins.MiddleName))
                    t += " " + ins.MiddleName;
                if (!string.IsNullOrEmpty(t))
                {
                    x_posl.Add(new XElement("НаименованиеОрганизации", t.Substring(0, t.Length > 100 ? 100 : t.Length).ToUpper()));
                    // The same joined name is used for both elements, cut to 100 and to 50
                    // characters.
                    x_posl.Add(new XElement("НаименованиеКраткое", t.Substring(0, t.Length > 50 ? 50 : t.Length).ToUpper()));
                }
            }

            // The description and each staff document both get the registration number from the
            // same ParseRegNum call.
            x_posl.Add(new XElement("РегистрационныйНомер", Utils.ParseRegNum(ins.RegNum)));
            x_descriotion.Add(x_posl);

            // The pack number is padded to five digits, so 42 is written as "00042".
            x_descriotion.Add(new XElement("НомерПачки",
                                        new XElement("Основной", item.Num.Value.ToString().PadLeft(5, '0'))));

            x_descriotion.Add(new XElement("СоставДокументов",
                                        new XElement("Количество", "1"),
                                        new XElement("НаличиеДокументов",
                                                    new XElement("ТипДокумента", "СВЕДЕНИЯ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ"),
                                                    new XElement("Количество", item.CountStaff.Value.ToString()))));

            // ToShortDateString follows the current culture, so the date format depends on the
            // machine's settings.
            x_descriotion.Add(new XElement("ДатаСоставления", item.DateCreate.Value.ToShortDateString()));


            string type = "";
            // The info type of the first staff row stands for the whole pack; an unknown code
            // leaves the type empty.
            switch (item.StaffList.First().InfoType)
            {
                case "ИСХД":
                    type = "ИСХОДНАЯ";
                    break;
                case "КОРР":
                    type = "КОРРЕКТИРУЮЩАЯ";
                    break;
                case "ОТМН":
                    type = "ОТМЕНЯЮЩАЯ";
                    break;
            }

            x_descriotion.Add(new XElement("ТипСведений", type));

            //формируем список работников
            List<long> src = item.StaffList.Select(x => x.StaffID.Value).ToList();
            // This stays a deferred query, so each staff lookup below sends a new database query.
            IQueryable<Staff> staffs = db.Staff.Where(x => src.Contains(x.ID));

            //получаем список форм
            List<long> ids = item.StaffList.Select(x => x.FormsRSW_6_1_ID.Value).ToList();
            // The forms come with their staff and their main periods plus preferential periods;
            // the query is run again for the first form, for each total, for the id list and for
            // each staff member.
            IQueryable<FormsSZV_6> query = db.FormsSZV_6.Include(x => x.Staff)
                                                         .Include(x => x.StajOsn)
                                                         .ThenInclude(z => z.StajLgot)
                                                         .Where(x => ids.Contains(x.ID));

            // The first form supplies the category and the correction period for the description;
            // First throws if none of the ids match.
            FormsSZV_6 szv_6 = query.First();
            x_descriotion.Add(new XElement("КодКатегории", szv_6.PlatCategory.Code));
            x_descriotion.Add(new XElement("ОтчетныйПериод",
                                        new XElement("Квартал", item.Quarter.Value),
                                        new XElement("Год", item.Year.Value)));
            // A correction period is written only for corrective or cancelling packs that have a
            // correction year.
            if (item.YearKorr.HasValue && type != "ИСХОДНАЯ")
            {
                x_descriotion.Add(new XElement("КорректируемыйОтчетныйПериод",
                                    new XElement("Квартал", item.QuarterKorr.Value),
                                    new XElement("Год", item.YearKorr.Value)));
            }
            szv_6 = null;


            // Totals cover every form in the pack, and rows with a null amount are left out of the
            // sum.
            x_descriotion.Add(new XElement("СуммаВзносовНаСтраховую",
                                           new XElement("Начислено", Utils.decToStr(query.Where(x => x.SumFeePFR_Strah.HasValue).Sum(x => x.SumFeePFR_Strah.Value))),
                                           new XElement("Уплачено", Utils.decToStr(query.Where(x => x.SumPayPFR_Strah.HasValue).Sum(x => x.SumPayPFR_Strah.Value)))));

            x_descriotion.Add(new XElement("СуммаВзносовНаНакопительную",
                                          new XElement("Начислено", Utils.decToStr(query.Where(x => x.SumFeePFR_Nakop.HasValue).Sum(x => x.SumFeePFR_Nakop.Value))),
                                          new XElement("Уплачено", Utils.decToStr(query.Where(x => x.SumPayPFR_Nakop.HasValue).Sum(x => x.SumPayPFR_Nakop.Value)))));

            //добавляем в документ
            doc.Element("ФайлПФР")
               .Element("ПачкаВходящихДокументов")
               .Add(x_descriotion);

            //наполняем основным стажем
            List<long> fs_ids = query.Select(x => x.ID).ToList();
            // Main periods for all forms are loaded at once and later filtered in memory per form.
            stajOsn_list = db.StajOsn
                            .Where(x => fs_ids.Contains(x.FormsSZV_6_ID.Value))
                            .ToList();


            //наполняем коллекцию работниками
            foreach (StaffList staff in item.StaffList)
            {
                // The form and staff row are found by the ids in this StaffList entry and must
                // exist, since both are dereferenced below.
                FormsSZV_6 fsz = query.Where(x => x.ID == staff.FormsRSW_6_1_ID).FirstOrDefault();
                Staff s = staffs.Where(x => x.ID == staff.StaffID).FirstOrDefault();

                string contrNum = "";
                if (s.ControlNumber.HasValue)
                {
                    // The control number is padded to two digits, so 5 becomes "05".
                    contrNum = s.ControlNumber == null ? "" : s.ControlNumber.Value.ToString().PadLeft(2, '0');
                }

                // Unlike the description, an organization here uses only the short name with no
                // fallback to the full name, and the result is at most 50 characters.
                string s_name = "";
                if ((ins.TypePayer ?? 0) == 0)
                {
                    if (!string.IsNullOrEmpty(ins.NameShort))
                    {
                        s_name = ins.NameShort.Substring(0, ins.NameShort.Length > 50 ? 50 : ins.NameShort.Length);
                    }
                }
                else
                {
                    string t = "";
                    if (!string.IsNullOrEmpty(ins.LastName))
                        t += ins.LastName;
                    if (!string.IsNullOrEmpty(ins.FirstName))
                        t += " " + ins.FirstName;
                    if (!string.IsNullOrEmpty(ins.MiddleName))
                        t += " " + ins.MiddleName;
                    if (!string.IsNullOrEmpty(t))
                    {
                        s_name = t.Substring(0, t.Length > 50 ? 50 : t.Length);
                    }
                }
                XElement nk = new XElement("НаименованиеКраткое", s_name.ToUpper());
                XElement h_nn = new XElement("НалоговыйНомер", new XElement("ИНН", !string.IsNullOrEmpty(ins.INN.ToString()) ? ins.INN.ToString() : ""));
                if (!string.IsNullOrEmpty(ins.KPP))
                {
                    h_nn.Add(new XElement("КПП", ins.KPP.Substring(0, ins.KPP.Length > 9 ? 9 : ins.KPP.Length)));
                }

                // Each staff document takes its reporting period from its own form, not from the
                // pack settings.
                XElement op = new XElement("ОтчетныйПериод",
                                    new XElement("Квартал", fsz.Quarter),
                                    new XElement("Год", fsz.Year));

                // Position 1 in the pack belongs to the description, so the staff number is
                // shifted by one and Num 1 becomes 2.
                XElement doc2 = new XElement("СВЕДЕНИЯ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ",
                                new XElement("НомерВпачке", staff.Num.Value + 1),
                                new XElement("ВидФормы", "СЗВ-6-2"),
                                new XElement("ТипСведений", type),
                                new XElement("РегистрационныйНомер", Utils.ParseRegNum(ins.RegNum)),
                                nk,
                                h_nn,
                                new XElement("КодКатегории", fsz.PlatCategory.Code),
                                op);

                // The correction period comes from this form's own fields, while the type is still
                // the pack-wide one.
                if (fsz.YearKorr.HasValue && type != "ИСХОДНАЯ")
                {
                    doc2.Add(new XElement("КорректируемыйОтчетныйПериод",
                                        new XElement("Квартал", fsz.QuarterKorr.Value),
                                        new XElement("Год", fsz.YearKorr.Value)));
                }

                // The insurance number needs at least 9 characters and is written as "XXX-XXX-XXX
                // CC". For example, "123456789" with control number 5 becomes "123-456-789 05".
                // The last name below must be non-null; a missing first or middle name is written empty.
                doc2.Add(new XElement("СтраховойНомер",
                                     !string.IsNullOrEmpty(s.InsuranceNumber) ? s.InsuranceNumber.Substring(0, 3) + "-" + s.InsuranceNumber.Substring(3, 3) + "-" + s.InsuranceNumber.Substring(6, 3) + " " + contrNum : ""),
                         new XElement("ФИО",
                                    new XElement("Фамилия", s.LastName.Substring(0, s.LastName.Length > 40 ? 40 : s.LastName.Length).ToUpper()),
                                    new XElement("Имя", (s.FirstName ?? "").Substring(0, (s.FirstName ?? "").Length > 40 ? 40 : (s.FirstName ?? "").Length).ToUpper()),
                                    new XElement("Отчество", (s.MiddleName ?? "").Substring(0, (s.MiddleName ?? "").Length > 40 ? 40 : (s.MiddleName ?? "").Length).ToUpper())));

                // A missing amount is written as the literal "0.00" rather than going through
                // decToStr.
                doc2.Add(new XElement("СуммаВзносовНаСтраховую",
                                    new XElement("Начислено", fsz.SumFeePFR_Strah.HasValue ? Utils.decToStr(fsz.SumFeePFR_Strah.Value) : "0.00"),
                                    new XElement("Уплачено", fsz.SumPayPFR_Strah.HasValue ? Utils.decToStr(fsz.SumPayPFR_Strah.Value) : "0.00")),
                          new XElement("СуммаВзносовНаНакопительную",
                                       new XElement("Начислено", fsz.SumFeePFR_Nakop.HasValue ? Utils.decToStr(fsz.SumFeePFR_Nakop.Value) : "0.00"),
                                       new XElement("Уплачено", fsz.SumPayPFR_Nakop.HasValue ? Utils.decToStr(fsz.SumPayPFR_Nakop.Value) : "0.00")),
                          new XElement("ДатаЗаполнения", fsz.DateFilling.ToShortDateString()));

                // Periods are numbered by their Number field, which must be set for every period
                // of the form.
                List<StajOsn> os = stajOsn_list
                        .Where(x => x.FormsSZV_6_ID == fsz.ID)
                        .OrderBy(x => x.Number.Value)
                        .ToList();

                //получим льготный стаж
                List<long> so_ids = os.Select(x => x.ID).ToList();
                // Replaced for each staff member so that it holds only the preferential periods
                // belonging to this person's main periods.
                stajLgot_list = db.StajLgot.Where(x => so_ids.Contains(x.StajOsnID)).ToList();

                // n counts from 1 and advances before the element is built. A period that throws
                // stops the whole pack.
                int n = 0;
                foreach (StajOsn jo in os)
                {
                    try
                    {
                        n++;
                        XElement x_jo = createStajElement(jo, n);
                        doc2.Add(x_jo);
                    }
                    catch
                    {
                        throw;
                    }
                }

                // Staff documents are appended after the description, keeping the order of
                // item.StaffList.
                doc.Element("ФайлПФР").Element("ПачкаВходящихДокументов").Add(doc2);
            }

            // The namespace is applied only after every element has been added, so it covers the
            // whole tree.
            Models.Methods.SetDefaultXmlNamespace(doc.Root, pfr);
            // Returns the XML text of the finished pack to the caller.
            return doc.ToString();
        }
    }
}
