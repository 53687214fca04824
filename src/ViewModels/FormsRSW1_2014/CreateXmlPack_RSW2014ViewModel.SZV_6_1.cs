/*
 * Builds the XML text of an SZV-6-1 pack for the insurer selected by Options.InsID, from the
 * xmlInfo item passed in. generateXML_SZV_6_1 first builds a file header and an inventory element.
 * The inventory holds the insurer, the pack number, the document count, the info type, the
 * category, the period and contribution totals over every form in the pack. It then appends one
 * record per StaffList entry, joining the Staff row and the FormsSZV_6 row that entry points to.
 * Work periods come from the stajOsn_list field, and stajLgot_list is reloaded for each person
 * before createStajElement builds that person's periods.
 */
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Xml.Linq;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class CreateXmlPack_RSW2014ViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
         private string generateXML_SZV_6_1(xmlInfo item)
        {
            // The insurer is read once and feeds both the inventory's compiler block and every
            // person record below.
            Insurer insurer = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);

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
                                new XElement("Версия", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(2))
                            ),
                        new XElement("ИсточникДанных", "СТРАХОВАТЕЛЬ")
                    ),new XElement("ПачкаВходящихДокументов",
                        new XAttribute("Окружение","В составе файла"),
                        new XAttribute("Стадия","До обработки")
                    )
            ));

            // The inventory is always item 1 in the pack, which is why each person record below is
            // numbered from its StaffList Num plus one.
            XElement pachka = new XElement("ВХОДЯЩАЯ_ОПИСЬ_ПО_СТРАХОВЫМ_ВЗНОСАМ",
                new XElement("НомерВпачке", 1),
                new XElement("ТипВходящейОписи", "ОПИСЬ ПАЧКИ")
            );

            XElement orgInfo = new XElement("СоставительПачки",
                new XElement("НалоговыйНомер",
                   new XElement("ИНН",(!string.IsNullOrEmpty(insurer.INN.ToString()) ? insurer.INN.ToString() : "")
                   )));
            // KPP is cut to at most 9 characters and omitted entirely when empty.
            if (!string.IsNullOrEmpty(insurer.KPP))
            {
                orgInfo.Element("НалоговыйНомер").Add(
                    new XElement("КПП", insurer.KPP.Substring(0, (insurer.KPP.Length > 9 ? 9 : insurer.KPP.Length))));
            }
            if (!string.IsNullOrEmpty(insurer.OrgLegalForm))
            {
                // The legal form is cut to 40 characters and upper-cased.
                orgInfo.Add(new XElement("Форма", insurer.OrgLegalForm.Substring(0, (insurer.OrgLegalForm.Length > 40 ? 40 : insurer.OrgLegalForm.Length)).ToUpper()));
            }

            // TypePayer 0 takes the organisation's names. Any other value builds the name from the
            // insurer's last, first and middle names, skipping empty parts.
            if (insurer.TypePayer == 0)
            {
                // The full name falls back to NameShort when Name is empty. Either way it is cut
                // to 100 characters, while the short name element below is cut to 50.
                if (!string.IsNullOrEmpty(insurer.Name))
                {
                    orgInfo.Add(new XElement("НаименованиеОрганизации", insurer.Name.Substring(0, (insurer.Name.Length > 100 ? 100 : insurer.Name.Length)).ToUpper()));
                }
                else
                    if (!string.IsNullOrEmpty(insurer.NameShort))
                    {
                        orgInfo.Add(new XElement("НаименованиеОрганизации", insurer.NameShort.Substring(0, (insurer.NameShort.Length > 100 ? 100 : insurer.NameShort.Length)).ToUpper()));
                    }
                if (!string.IsNullOrEmpty(insurer.NameShort))
                {
                    orgInfo.Add(new XElement("НаименованиеКраткое", insurer.NameShort.Substring(0, (insurer.NameShort.Length > 50 ? 50 : insurer.NameShort.Length)).ToUpper()));
                }
            }
            else
            {
                string fio = "";
                if (!string.IsNullOrEmpty(insurer.LastName))
                {
                    fio += insurer.LastName;
                }
                if (!string.IsNullOrEmpty(insurer.FirstName))
                {
                    fio += " " + insurer.FirstName;
                }
                if (!string.IsNullOrEmpty(insurer.MiddleName))
                {
                    fio += " " + insurer.MiddleName;
                }
                if (!string.IsNullOrEmpty(fio))
                {
                    // The same joined name fills both the full element (cut to 100) and the short
                    // element (cut to 50), so a 60-character name is written whole in the first
                    // and as its first 50 characters in the second.
                    orgInfo.Add(new XElement("НаименованиеОрганизации", fio.Substring(0, (fio.Length > 100 ? 100 : fio.Length)).ToUpper()));
                    orgInfo.Add(new XElement("НаименованиеКраткое", fio.Substring(0, (fio.Length > 50 ? 50 : fio.Length)).ToUpper()));
                }
            }
            orgInfo.Add(new XElement("РегистрационныйНомер", Utils.ParseRegNum(insurer.RegNum)));
            pachka.Add(orgInfo);

            // The pack number is zero-padded to five digits, so Num 42 becomes "00042".
            pachka.Add(new XElement("НомерПачки",
            new XElement("Основной", item.Num.Value.ToString().PadLeft(5, '0'))
            ));
            // The inventory declares a single document type. Its count is item.CountStaff, not the
            // number of StaffList entries.
            pachka.Add(
                new XElement("СоставДокументов",
                    new XElement("Количество", "1"),
                    new XElement("НаличиеДокументов",
                        new XElement("ТипДокумента", "СВЕДЕНИЯ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ"),
                        new XElement("Количество", item.CountStaff.Value.ToString()))
                    ));
            pachka.Add(
                new XElement("ДатаСоставления", item.DateCreate.Value.ToShortDateString())
            );

            // The info type is taken from the first StaffList entry only and applied to the whole
            // pack and to every record. A code other than the three listed leaves it empty, and
            // then correction periods are still written wherever YearKorr has a value.
            string typeInformation = "";
            switch (item.StaffList.First().InfoType)
            {
                case "ИСХД":
                    typeInformation = "ИСХОДНАЯ";
                    break;
                case "КОРР":
                    typeInformation = "КОРРЕКТИРУЮЩАЯ";
                    break;
                case "ОТМН":
                    typeInformation = "ОТМЕНЯЮЩАЯ";
                    break;
            }
            pachka.Add(
                new XElement("ТипСведений", typeInformation)
            );
            List<long> ll = item.StaffList.Select(x => x.StaffID.Value).ToList();
            // staff_list and fszv are IQueryable, so every First, FirstOrDefault, Sum and Select
            // on them below runs its own database query instead of reusing loaded rows.
            IQueryable<Staff> staff_list = db.Staff.Where(x => ll.Contains(x.ID));
            List<long> ll1 = item.StaffList.Select(x => x.FormsRSW_6_1_ID.Value).ToList();
            IQueryable<FormsSZV_6> fszv = db.FormsSZV_6.Include(x => x.Staff).Include(x=>x.StajOsn).ThenInclude(z=>z.StajLgot).Where(x => ll1.Contains(x.ID));
            // The category code in the inventory comes from whichever form the query returns
            // first. First throws if none of the referenced forms exist.
            var onlyFSZV_6 = fszv.First();
            pachka.Add(
                new XElement("КодКатегории", onlyFSZV_6.PlatCategory.Code)
            );
            pachka.Add(
                new XElement("ОтчетныйПериод", new object[]{
                     new XElement("Квартал", item.Quarter.Value),
                        new XElement("Год", item.Year.Value)
                    }
                    ));
            // The corrected period is written only for non-original info and needs QuarterKorr to
            // have a value whenever YearKorr does.
            if (item.YearKorr.HasValue && typeInformation != "ИСХОДНАЯ")
            {
                pachka.Add(
                new XElement("КорректируемыйОтчетныйПериод", new object[]{
                     new XElement("Квартал", item.QuarterKorr.Value),
                        new XElement("Год", item.YearKorr.Value)
                    }
                    ));
            }
            onlyFSZV_6 = null;
            // Pack totals sum only forms whose amount has a value, so a form with a null
            // contribution adds nothing rather than failing the sum.
            pachka.Add(
               new XElement("СуммаВзносовНаСтраховую",
                   new XElement("Начислено", Utils.decToStr(fszv.Where(x=>x.SumFeePFR_Strah.HasValue).Sum(x=>x.SumFeePFR_Strah.Value))),
                   new XElement("Уплачено", Utils.decToStr(fszv.Where(x => x.SumPayPFR_Strah.HasValue).Sum(x => x.SumPayPFR_Strah.Value)))
               )
            );
            pachka.Add(
                 new XElement("СуммаВзносовНаНакопительную",
                     new XElement("Начислено", Utils.decToStr(fszv.Where(x => x.SumFeePFR_Nakop.HasValue).Sum(x => x.SumFeePFR_Nakop.Value))),
                     new XElement("Уплачено", Utils.decToStr(fszv.Where(x => x.SumPayPFR_Nakop.HasValue).Sum(x => x.SumPayPFR_Nakop.Value)))
                 )
             );
            // The inventory is attached before any person record, keeping it first among the
            // pack's children.
            doc.Element("ФайлПФР").Element("ПачкаВходящихДокументов").Add(pachka);

            List<long> listFSZV_ID = fszv.Select(x => x.ID).ToList();
            // All base work periods for the pack's forms are loaded into stajOsn_list in one query
            // and then filtered in memory per person.
            stajOsn_list = db.StajOsn.Where(x => listFSZV_ID.Contains(x.FormsSZV_6_ID.Value)).ToList();
            foreach (StaffList staff in item.StaffList)
            {
                // Each entry is matched to its form by FormsRSW_6_1_ID and to its person by
                // StaffID. A missing Staff row makes by null, and the ControlNumber check below
                // then throws.
                FormsSZV_6 szv_6 = fszv.FirstOrDefault(x => x.ID == staff.FormsRSW_6_1_ID);
                Staff by = staff_list.FirstOrDefault(x => x.ID == staff.StaffID);
                string controlNum = "";
                if (by.ControlNumber.HasValue)
                {
                    controlNum = by.ControlNumber.HasValue ? by.ControlNumber.Value.ToString().PadLeft(2, '0') : "";
                }
                string nameShort = "";

                // A record's short name uses only NameShort for TypePayer 0, with no fallback to
                // Name. When it is empty, an empty element is still written.
                if (insurer.TypePayer == 0)
                {
                    if (!string.IsNullOrEmpty(insurer.NameShort))
                    {
                        nameShort = insurer.NameShort.Substring(0, (insurer.NameShort.Length > 50 ? 50 : insurer.NameShort.Length));
                    }
                }
                else
                {
                    string fio = "";
                    if (!string.IsNullOrEmpty(insurer.LastName))
                    {
                        fio += insurer.LastName;
                    }
                    if (!string.IsNullOrEmpty(insurer.FirstName))
                    {
                        fio += " " + insurer.FirstName;
                    }
                    if (!string.IsNullOrEmpty(insurer.MiddleName))
                    {
                        fio += " " + insurer.MiddleName;
                    }

                    if (!string.IsNullOrEmpty(fio))
                    {
                        nameShort = fio.Substring(0, (fio.Length > 50 ? 50 : fio.Length));
                    }
                }
                XElement NaimSokr = new XElement("НаименованиеКраткое", nameShort.ToUpper());
                XElement NalogovyNom = new XElement("НалоговыйНомер",
                         new XElement("ИНН", (!string.IsNullOrEmpty(insurer.INN.ToString()) ? insurer.INN.ToString() : "")
                        ));
                if (!string.IsNullOrEmpty(insurer.KPP))
                {
                    NalogovyNom.Add(
                        new XElement("КПП", insurer.KPP.Substring(0, (insurer.KPP.Length > 9 ? 9 : insurer.KPP.Length))));
                }
                // The record's period comes from the form's own Quarter and Year, not from the
                // pack-level values in item.
                XElement OtchetPeriod = new XElement("ОтчетныйПериод",
                    new XElement("Квартал", szv_6.Quarter),
                    new XElement("Год", szv_6.Year)
                    );
                XElement sved = new XElement("СВЕДЕНИЯ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ",
                            new XElement("НомерВпачке", staff.Num.Value+1),
                            new XElement("ВидФормы", "СЗВ-6-1"),
                            new XElement("ТипСведений", typeInformation),
                            new XElement("РегистрационныйНомер", Utils.ParseRegNum(insurer.RegNum)),
                            NaimSokr,
                            NalogovyNom,
                            new XElement("КодКатегории", szv_6.PlatCategory.Code),
                            OtchetPeriod

                            );
                // The record's corrected period follows the same rule as the pack's, but reads the
                // form's own YearKorr and QuarterKorr.
                if (szv_6.YearKorr.HasValue && typeInformation != "ИСХОДНАЯ")
                {
                    sved.Add(new XElement("КорректируемыйОтчетныйПериод", new object[]{
                     new XElement("Квартал", szv_6.QuarterKorr.Value),
                        new XElement("Год", szv_6.YearKorr.Value)
                    }
                    ));
                }
                // The insurance number must have at least nine characters. "123456789" with
                // control number 4 is written as "123-456-789 04". The last name must be non-null;
                // a missing first or middle name is written empty.
                sved.Add(new object[] {
                             new XElement("СтраховойНомер", !string.IsNullOrEmpty(by.InsuranceNumber)? by.InsuranceNumber.Substring(0, 3) + "-" + by.InsuranceNumber.Substring(3, 3) + "-" + by.InsuranceNumber.Substring(6, 3) + " " + controlNum: "" ),

                            new XElement("ФИО",
                                 new XElement("Фамилия", by.LastName.Substring(0, (by.LastName.Length > 40 ? 40 : by.LastName.Length)).ToUpper()),
                                new XElement("Имя", (by.FirstName ?? "").Substring(0, ((by.FirstName ?? "").Length > 40 ? 40 : (by.FirstName ?? "").Length)).ToUpper()),
                                new XElement("Отчество", (by.MiddleName ?? "").Substring(0,((by.MiddleName ?? "").Length > 40 ? 40 : (by.MiddleName ?? "").Length)).ToUpper()))
                                 });
                // Unlike the pack totals, a null amount on a single form is written explicitly as
                // "0.00".
                sved.Add( new object[]{
                             new XElement("СуммаВзносовНаСтраховую",
                                 new XElement("Начислено", (szv_6.SumFeePFR_Strah.HasValue? Utils.decToStr(szv_6.SumFeePFR_Strah.Value) : "0.00")),
                                new XElement("Уплачено", (szv_6.SumPayPFR_Strah.HasValue ? Utils.decToStr(szv_6.SumPayPFR_Strah.Value) : "0.00"))),
                             new XElement("СуммаВзносовНаНакопительную",
                                 new XElement("Начислено", (szv_6.SumFeePFR_Nakop.HasValue ? Utils.decToStr(szv_6.SumFeePFR_Nakop.Value) : "0.00")),
                                 new XElement("Уплачено", (szv_6.SumPayPFR_Nakop.HasValue ? Utils.decToStr(szv_6.SumPayPFR_Nakop.Value) : "0.00"))),
                            new XElement("ДатаЗаполнения", szv_6.DateFilling.ToShortDateString())
                     });
                // Periods are ordered by Number, so createStajElement receives ind values 1, 2, 3
                // in that order.
                List<StajOsn> stajOsn_list_tmp = stajOsn_list.Where(x=>x.FormsSZV_6_ID==szv_6.ID).OrderBy(x=>x.Number).ToList();
                List<long> stajosn_id_lst = stajOsn_list_tmp.Select(x => x.ID).ToList();
                // stajLgot_list is replaced for every person and holds only the preferential
                // periods under this person's base periods while their elements are built.
                stajLgot_list = db.StajLgot.Where(x => stajosn_id_lst.Contains(x.StajOsnID)).ToList();
                int ind = 0;
                foreach (StajOsn stjo in stajOsn_list_tmp)
                {
                    try
                    {
                        // ind is incremented before the element is built. A period that throws
                        // stops the whole pack.
                        ind++;
                        XElement innerRow2 = createStajElement(stjo, ind);
                        sved.Add(innerRow2);
                    }
                    catch
                    {
                        throw;
                    }
                }
                // Records are appended after the inventory in StaffList order.
                doc.Element("ФайлПФР").Element("ПачкаВходящихДокументов").Add(sved);
            }
            // The namespace step runs only after every element is attached, so it works on the
            // finished tree.
            Models.Methods.SetDefaultXmlNamespace(doc.Root, pfr);
            // XDocument.ToString renders the tree without its XDeclaration, so the returned text
            // does not carry the Windows-1251 declaration.
            return doc.ToString();
        }


    }
}
