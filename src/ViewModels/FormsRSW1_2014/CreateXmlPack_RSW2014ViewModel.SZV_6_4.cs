/*
 * Builds an XML pack for the employer selected by Classes.Options.InsID and returns it as text.
 * generateXML_SZV_6_4 first creates the document skeleton. It then adds a pack inventory whose
 * totals are summed over every form row listed in item.StaffList. After that it adds one person
 * record per StaffList entry, filled from that entry's form row, its Staff row and its work-period
 * rows through createStajElement. All rows are read through the shared db context, and the period
 * rows are left in the stajOsn_list and stajLgot_list fields. The default namespace is applied
 * only once every element is in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using System.Data.Common;
using System.Data.SQLite;
using System.ComponentModel;
using Avalonia.Threading;
using System.Xml.Linq;
using DynamicData;
using System.Reflection;
using MimeKit;
using PU.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;
using Microsoft.Data.Sqlite;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class CreateXmlPack_RSW2014ViewModel: ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Expects item.StaffList to be non-empty and item.Num, CountStaff, DateCreate, Quarter and
        /// Year to have values, because the code calls First() and .Value on them. The first
        /// StaffList entry decides the information type. The first form row supplies the category
        /// and contract type of the inventory.
        /// </summary>
        private string generateXML_SZV_6_4(xmlInfo item)
        {
            // The insurer row is the one whose ID equals the configured Classes.Options.InsID.
            // Every employer field in the inventory and in each person record comes from this row.
            var insurer = db.Insurer.FirstOrDefault(x => x.ID == Classes.Options.InsID);

            // Elements below are created without a namespace; this value is applied to the whole
            // tree at the end.
            XNamespace ns = "http://schema.pfr.ru";
            XDocument _xml = new XDocument(
                    new XDeclaration("1.0", "Windows-1251", "yes"),
                    new XElement("ФайлПФР",
                        new XElement("ИмяФайла", item.FileName),
                        new XElement("ЗаголовокФайла",
                            new XElement("ВерсияФормата", "07.00"),
                            new XElement("ТипФайла", "ВНЕШНИЙ"),
                            new XElement("ПрограммаПодготовкиДанных",
                                new XElement("НазваниеПрограммы", "ДОКУМЕНТЫ ПУ"),
                                new XElement("Версия", Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(2))
                                ),
                            new XElement("ИсточникДанных", "СТРАХОВАТЕЛЬ")
                            ),
                        new XElement("ПачкаВходящихДокументов",
                            new XAttribute("Окружение", "В составе файла"),
                            new XAttribute("Стадия", "До обработки")
                            )
                        )
                    );
            // The inventory is always number 1 inside the pack; person records are numbered from
            // staf.Num + 1.
            var parc = new XElement("ВХОДЯЩАЯ_ОПИСЬ_ПО_СУММАМ_ВЫПЛАТ_И_ПО_СТРАХОВЫМ_ВЗНОСАМ",
                new XElement("НомерВпачке", 1),
                new XElement("ТипВходящейОписи", "ОПИСЬ ПАЧКИ")
                );
            // The employer block always writes ИНН, as empty text when INN.ToString gives an empty
            // string. Optional codes are added only when filled, each cut to a maximum length.
            XElement sostav = new XElement("СоставительПачки",
                new XElement("НалоговыйНомер",
                    new XElement("ИНН", !string.IsNullOrEmpty(insurer.INN.ToString()) ? insurer.INN.ToString() : "")
                    )
                );
            if (!string.IsNullOrEmpty(insurer.KPP))
            {
                // КПП goes inside НалоговыйНомер after ИНН and is truncated to 9 characters, so a
                // 12-character value keeps its first 9.
                sostav.Element("НалоговыйНомер").Add(
                    new XElement("КПП", insurer.KPP.Substring(0, insurer.KPP.Length > 9 ? 9 : insurer.KPP.Length))
                    );
            }
            // EGRIP and EGRUL are each capped at 15 characters, and both are written when both are
            // filled.
            if (!string.IsNullOrEmpty(insurer.EGRIP))
            {
                sostav.Add(
                        new XElement("КодЕГРИП", insurer.EGRIP.Substring(0, insurer.EGRIP.Length > 15 ? 15 : insurer.EGRIP.Length))
                    );
            }
            if (!string.IsNullOrEmpty(insurer.EGRUL))
            {
                sostav.Add(
                        new XElement("КодЕГРЮЛ", insurer.EGRUL.Substring(0, insurer.EGRUL.Length > 15 ? 15 : insurer.EGRUL.Length))
                    );
            }
            // The legal form is capped at 40 characters and uppercased.
            if (!string.IsNullOrEmpty(insurer.OrgLegalForm))
            {
                sostav.Add(
                        new XElement("Форма", insurer.OrgLegalForm.Substring(0, insurer.OrgLegalForm.Length > 40 ? 40 : insurer.OrgLegalForm.Length).ToUpper())
                    );
            }
            
            // TypePayer 0 takes the organisation-name path. Any other value builds the name from
            // the insurer's last, first and middle names.
            if (insurer.TypePayer == 0)
            {
                // The full name falls back to NameShort when Name is empty. NameShort is then also
                // written as НаименованиеКраткое, so the same text can appear in both elements.
                if (!string.IsNullOrEmpty(insurer.Name))
                {
                    sostav.Add(
                        new XElement("НаименованиеОрганизации", insurer.Name.Substring(0, insurer.Name.Length > 100 ? 100 : insurer.Name.Length).ToUpper())
                        );
                }
                else if (!string.IsNullOrEmpty(insurer.NameShort))
                {
                    sostav.Add(
                    new XElement("НаименованиеОрганизации", insurer.NameShort.Substring(0, insurer.NameShort.Length > 100 ? 100 : insurer.NameShort.Length).ToUpper())
                    );
                }
                if (!string.IsNullOrEmpty(insurer.NameShort))
                {
                    sostav.Add(
                        new XElement("НаименованиеКраткое", insurer.NameShort.Substring(0, insurer.NameShort.Length > 50 ? 50 : insurer.NameShort.Length).ToUpper())
                        );
                }
            }
            else
            {
                // Present parts are joined with single spaces: LastName L and FirstName F give "L
                // F".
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
                // The same text is used as the full name cut at 100 characters and as the short
                // name cut at 50.
                if (!string.IsNullOrEmpty(fio))
                {
                    sostav.Add(
                        new XElement("НаименованиеОрганизации", fio.Substring(0, fio.Length > 100 ? 100 : fio.Length).ToUpper())
                        );
                    sostav.Add(
                        new XElement("НаименованиеКраткое", fio.Substring(0, fio.Length > 50 ? 50 : fio.Length).ToUpper())
                        );
                }
            }
            // The registration number is formatted by Classes.Utils.ParseRegNum; each person
            // record repeats the same call.
            sostav.Add(
                new XElement("РегистрационныйНомер", Classes.Utils.ParseRegNum(insurer.RegNum))
                );
            parc.Add(sostav);
            // The pack number is zero-padded to five digits: Num 42 becomes 00042.
            parc.Add(
                new XElement("НомерПачки", new XElement("Основной", item.Num.Value.ToString().PadLeft(5, '0')))
                );
            // Declares one document type whose count is item.CountStaff, not a count of StaffList
            // entries made here.
            parc.Add(
                new XElement("СоставДокументов",
                    new XElement("Количество", "1"),
                    new XElement("НаличиеДокументов",
                        new XElement("ТипДокумента", "СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ"),
                        new XElement("Количество", item.CountStaff.Value.ToString())
                        )
                    )
                );
            // ToShortDateString follows the current culture's short date pattern.
            parc.Add(
                new XElement("ДатаСоставления", item.DateCreate.Value.ToShortDateString())
                );
            // The pack's information type comes from the first StaffList entry only, and any code
            // other than the three below leaves it empty. The same value is written into every
            // person record. It also decides whether corrected periods are emitted.
            string tippasch = "";
            string tiptmp = item.StaffList.First().InfoType;
            switch (tiptmp)
            {
                case "ИСХД":
                    tippasch = "ИСХОДНАЯ";
                    break;
                case "КОРР":
                    tippasch = "КОРРЕКТИРУЮЩАЯ";
                    break;
                case "ОТМН":
                    tippasch = "ОТМЕНЯЮЩАЯ";
                    break;
            }
            parc.Add(
                new XElement("ТипСведений", tippasch)
                );


            // staff is a deferred query, so each FirstOrDefault on it inside the loop runs against
            // db again.
            var stafflist = item.StaffList.Select(x => x.StaffID.Value).ToList();
            var staff = db.Staff.Where(x => stafflist.Contains(x.ID));

            // Form rows are matched by each entry's FormsRSW_6_1_ID, loading Staff and the StajOsn
            // collection with its StajLgot. This query is also deferred. It runs again for First,
            // for each Sum, for the ID list and for each per-person lookup.
            var staffidlist = item.StaffList.Select(x => x.FormsRSW_6_1_ID.Value).ToList();
            var formsrsw1 = db.FormsSZV_6_4
                .Include(x => x.Staff)
                .Include(x => x.StajOsn)
                .ThenInclude(z => z.StajLgot)
                .Where(x => staffidlist.Contains(x.ID));
            // The first form row supplies the category code and the contract type for the whole
            // pack.
            var fsn = formsrsw1.First();
            parc.Add(
                new XElement("КодКатегории", fsn.PlatCategory.Code.ToUpper())
                );

            // Collects the months of the reporting quarter from the configured period whose
            // Kvartal and Year match item. A period from April to June yields 4, 5, 6, and no
            // match leaves the list empty.
            List<int> kvartalmonth = new List<int>();
            var rp = Classes.Options.RaschetPeriodInternal.FirstOrDefault(x => x.Kvartal == item.Quarter && x.Year == item.Year);
            if (rp != null)
            {
                for (int i = rp.DateBegin.Month; i <= rp.DateEnd.Month; i++)
                {
                    kvartalmonth.Add(i);
                }
            }

            parc.Add(
                    new XElement("ОтчетныйПериод",
                        new XElement[]
                        {
                            new XElement("Квартал", item.Quarter.Value),
                            new XElement("Год", item.Year.Value)
                        }
                        )
                        );
            // For non-initial packs with a corrected year, the months are rebuilt from the
            // 2010–2013 period table instead. The corrected period is added after the reporting
            // one.
            if (item.YearKorr.HasValue && tippasch!= "ИСХОДНАЯ")
            {
                kvartalmonth = new List<int>();
                rp = Classes.Options.RaschetPeriodInternal2010_2013.FirstOrDefault(x => x.Kvartal == item.QuarterKorr && x.Year == item.YearKorr);
                if (rp != null)
                {
                    for (int i = rp.DateBegin.Month; i <= rp.DateEnd.Month; i++)
                    {
                        kvartalmonth.Add(i);
                    }
                }
                parc.Add(
                    new XElement("КорректируемыйОтчетныйПериод",
                        new XElement[]
                        {
                            new XElement("Квартал", item.QuarterKorr.Value),
                            new XElement("Год", item.YearKorr.Value)
                        }
                        )
                        );
            }

            // TypeContract 1 is written as a labour contract; every other value is written as a
            // civil-law contract.
            byte tp = fsn.TypeContract;
            parc.Add(
                new XElement("ТипДоговора", tp == 1 ? "ТРУДОВОЙ" : "ГРАЖДАНСКО-ПРАВОВОЙ")
                );
            fsn = null;
            // Inventory totals add up the quarter totals s_0_0, s_0_1 and s_0_2 over all selected
            // form rows.
            parc.Add(
                new XElement("СуммаВыплатИвознагражденийВпользуЗЛ",
                new XElement("ТипСтроки", "ИТОГ"),
                new XElement("СуммаВыплатВсего", Classes.Utils.decToStr(formsrsw1.Sum(x => x.s_0_0.Value))),
                new XElement("СуммаВыплатНачисленыСтраховыеВзносыНеПревышающие", Classes.Utils.decToStr(formsrsw1.Sum(x => x.s_0_1.Value))),
                new XElement("СуммаВыплатНачисленыСтраховыеВзносыПревышающие", Classes.Utils.decToStr(formsrsw1.Sum(x => x.s_0_2.Value)))
                )
                );

            // Fees charged and paid for the insurance part, summed over the same rows.
            parc.Add(
                new XElement("СуммаВзносовНаСтраховую",
                    new XElement("Начислено", Classes.Utils.decToStr(formsrsw1.Sum(x => x.SumFeePFR_Strah.Value))),
                    new XElement("Уплачено", Classes.Utils.decToStr(formsrsw1.Sum(x => x.SumPayPFR_Strah.Value)))
                )
                );
            // Fees charged and paid for the funded part, summed over the same rows.
            parc.Add(
                new XElement("СуммаВзносовНаНакопительную",
                    new XElement("Начислено", Classes.Utils.decToStr(formsrsw1.Sum(x => x.SumFeePFR_Nakop.Value))),
                    new XElement("Уплачено", Classes.Utils.decToStr(formsrsw1.Sum(x => x.SumPayPFR_Nakop.Value)))
                )
                );

            // The inventory is added before any person record, so it is the first child of the
            // pack element.
            _xml.Element("ФайлПФР").Element("ПачкаВходящихДокументов").Add(parc);

            var formslist = formsrsw1.Select(x => x.ID).ToList();

            // Base work-period rows of all selected forms are loaded once into the stajOsn_list
            // field and filtered per person below.
            stajOsn_list = db.StajOsn.Where(x => formslist.Contains(x.FormsSZV_6_4_ID.Value)).ToList();

            // Each entry becomes one person record, appended in StaffList order.
            foreach (var staf in item.StaffList)
            {
                // s is the form row and s1 the Staff row for this entry, both looked up by ID in
                // the queries above.
                var s = formsrsw1.FirstOrDefault(x => x.ID == staf.FormsRSW_6_1_ID);
                var s1 = staff.FirstOrDefault(x => x.ID == staf.StaffID);
                
                string kp = "";

                // The control number is padded to two digits, so 7 becomes 07. Without a control
                // number kp stays empty.
                if (s1.ControlNumber != null)
                {
                    kp = s1.ControlNumber == null ? "" : s1.ControlNumber.Value.ToString().PadLeft(2, '0');
                }


                // The short employer name for the person record is capped at 50 characters.
                // Organisations use NameShort with no fallback to Name, so a missing NameShort
                // gives an empty name. Other payers use the joined personal names.
                string sname = "";
                if (insurer.TypePayer == 0)
                {
                    sname = (!string.IsNullOrEmpty(insurer.NameShort)) ? insurer.NameShort.Substring(0, insurer.NameShort.Length > 50 ? 50 : insurer.NameShort.Length) : "";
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
                    sname = (!string.IsNullOrEmpty(fio)) ? fio.Substring(0, fio.Length > 50 ? 50 : fio.Length) : "";
                }

                // Short name and tax number are rebuilt for every person, with the same length
                // rules as the inventory.
                XElement name = new XElement("НаименованиеКраткое", sname.ToUpper());
                XElement inn = new XElement("НалоговыйНомер",
                new XElement("ИНН", !string.IsNullOrEmpty(insurer.INN.ToString()) ? insurer.INN.ToString() : "")
                    );
                if (!string.IsNullOrEmpty(insurer.KPP))
                {
                    inn.Add(
                        new XElement("КПП", insurer.KPP.Substring(0, insurer.KPP.Length > 9 ? 9 : insurer.KPP.Length))
                        );
                }
                // The reporting period here comes from the form row, not from item.
                XElement period = new XElement("ОтчетныйПериод",
                            new XElement[]
                            {
                            new XElement("Квартал", s.Quarter),
                            new XElement("Год", s.Year)
                            }
                            );

                // Child elements appear in the order of the Add calls, so any new element must be
                // added at the position the format expects.
                var sn = new XElement("СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ",
                    new XElement("НомерВпачке", staf.Num.Value + 1),
                    new XElement("ТипСведений", tippasch),
                    new XElement("РегистрационныйНомер", Classes.Utils.ParseRegNum(insurer.RegNum)),
                    name,
                    inn,
                    new XElement("КодКатегории", s.PlatCategory.Code.ToUpper()),
                    period
                    );

                // Same rule as the inventory, but tested on the form row's own corrected year and
                // quarter.
                if (s.YearKorr.HasValue && tippasch != "ИСХОДНАЯ")
                {
                    sn.Add(
                        new XElement("КорректируемыйОтчетныйПериод",
                            new XElement[]
                            {
                                new XElement("Квартал", s.QuarterKorr.Value),
                                new XElement("Год", s.YearKorr.Value)
                            }
                            )
                            );
                }
                // The corrected period's registration number is added only when the form row holds
                // one.
                if (!string.IsNullOrEmpty(s.RegNumKorr))
                {
                    sn.Add(
                        new XElement("РегистрационныйНомерКорректируемогоПериода", Classes.Utils.ParseRegNum(s.RegNumKorr))
                        );
                }
                
                // The insurance number is split into three groups of three plus the control
                // number: 12345678901 with kp 07 gives 123-456-789 07. It therefore needs at least
                // nine characters. LastName is required. Null first or middle names become empty
                // elements. Each name part is capped at 40 characters and uppercased.
                sn.Add(
                    new XElement[]
                    {
                        new XElement("СтраховойНомер", !string.IsNullOrEmpty(s1.InsuranceNumber) ? s1.InsuranceNumber.Substring(0, 3) + "-" + s1.InsuranceNumber.Substring(3, 3) + "-" + s1.InsuranceNumber.Substring(6, 3) + " " + kp : ""),
                        new XElement("ФИО",
                            new XElement("Фамилия", s1.LastName.Substring(0, s1.LastName.Length > 40 ? 40 : s1.LastName.Length).ToUpper()),
                            new XElement("Имя", (s1.FirstName ?? "").Substring(0, (s1.FirstName ?? "").Length > 40 ? 40 : (s1.FirstName ?? "").Length).ToUpper()),
                            new XElement("Отчество", (s1.MiddleName ?? "").Substring(0, (s1.MiddleName ?? "").Length > 40 ? 40 : (s1.MiddleName ?? "").Length).ToUpper())
                            )
                    }
                    );
                sn.Add(
                    new XElement("ТипДоговора", s.TypeContract == 1 ? "ТРУДОВОЙ" : "ГРАЖДАНСКО-ПРАВОВОЙ")
                    );

                XElement prov = new XElement("СуммаВыплатИвознагражденийВпользуЗЛ");
                // Fewer than three months, from no matching period or a shorter one, falls back to
                // months 1, 2, 3. This keeps kvartalmonth[i-1] valid for i up to 3.
                if (kvartalmonth.Count() < 3) { kvartalmonth = new List<int>() { 1, 2, 3 }; }
                // Writes one monthly row per quarter month, reading properties by reflection: i =
                // 2 reads s_2_0, s_2_1 and s_2_2. A null value is written as 0.00. Otherwise the
                // value's text is parsed back to decimal and formatted by decToStr.
                for (int i = 1; i <= 3; i++)
                {
                    string sn0_0 = "s_" + i.ToString() + "_0";
                    string sn0_1 = "s_" + i.ToString() + "_1";
                    string sn0_2 = "s_" + i.ToString() + "_2";
                    prov = new XElement("СуммаВыплатИвознагражденийВпользуЗЛ");
                    prov.Add(
                        new XElement("ТипСтроки", "МЕСЦ"),
                        new XElement("Месяц", kvartalmonth[i-1]),
                        new XElement("СуммаВыплатВсего", s.GetType().GetProperty(sn0_0).GetValue(s) != null ? Classes.Utils.decToStr((decimal?)decimal.Parse(s.GetType().GetProperty(sn0_0).GetValue(s).ToString())) : "0.00"),
                        new XElement("СуммаВыплатНачисленыСтраховыеВзносыНеПревышающие", s.GetType().GetProperty(sn0_1).GetValue(s) != null ? Classes.Utils.decToStr((decimal?)decimal.Parse(s.GetType().GetProperty(sn0_1).GetValue(s).ToString())) : "0.00"),
                        new XElement("СуммаВыплатНачисленыСтраховыеВзносыПревышающие", s.GetType().GetProperty(sn0_2).GetValue(s) != null ? Classes.Utils.decToStr((decimal?)decimal.Parse(s.GetType().GetProperty(sn0_2).GetValue(s).ToString())) : "0.00")
                        );
                    sn.Add(prov);
                }

                // The quarter total row follows the three monthly rows and uses s_0_0, s_0_1 and
                // s_0_2.
                prov = new XElement("СуммаВыплатИвознагражденийВпользуЗЛ");
                prov.Add(
                new XElement[]
                {
                    new XElement("ТипСтроки", "ИТОГ"),
                    new XElement("СуммаВыплатВсего", s.s_0_0 != null ? Classes.Utils.decToStr(s.s_0_0.Value) : "0.00"),
                    new XElement("СуммаВыплатНачисленыСтраховыеВзносыНеПревышающие", s.s_0_1 != null ? Classes.Utils.decToStr(s.s_0_1.Value) : "0.00"),
                    new XElement("СуммаВыплатНачисленыСтраховыеВзносыПревышающие", s.s_0_2 != null ? Classes.Utils.decToStr(s.s_0_2.Value) : "0.00")
                }
                );
                sn.Add(prov);

                // && binds tighter than ||, so the additional-tariff block is written when either
                // d_0_0 or d_0_1 is non-null and non-zero.
                if (s.d_0_0 != null && s.d_0_0 != 0 || s.d_0_1 != null && s.d_0_1 != 0)
                {
                    XElement doptariff = new XElement("СуммаВыплатИвознагражденийПоДопТарифу");
                    // Same reflection pattern with two columns, e.g. i = 3 reads d_3_0 and d_3_1,
                    // using the same months as above.
                    for (int i = 1; i <= 3;i++)
                    {
                        string sd0_0 = "d_" + i.ToString() + "_0";
                        string sd0_1 = "d_" + i.ToString() + "_1";
                        doptariff = new XElement("СуммаВыплатИвознагражденийПоДопТарифу");
                        doptariff.Add(
                            new XElement("ТипСтроки", "МЕСЦ"),
                            new XElement("Месяц", kvartalmonth[i-1]),
                            new XElement("СуммаВыплатПоДопТарифу27-1", s.GetType().GetProperty(sd0_0).GetValue(s) != null ? Classes.Utils.decToStr((decimal?)decimal.Parse(s.GetType().GetProperty(sd0_0).GetValue(s).ToString())) : "0.00"),
                            new XElement("СуммаВыплатПоДопТарифу27-2-18", s.GetType().GetProperty(sd0_1).GetValue(s) != null ? Classes.Utils.decToStr((decimal?)decimal.Parse(s.GetType().GetProperty(sd0_1).GetValue(s).ToString())) : "0.00")
                        );
                        sn.Add(doptariff);
                    }
                    // The tariff total row follows its monthly rows, with null totals written as
                    // 0.00.
                    doptariff = new XElement("СуммаВыплатИвознагражденийПоДопТарифу");
                    doptariff.Add(
                    new XElement[]
                    {
                        new XElement("ТипСтроки", "ИТОГ"),
                        new XElement("СуммаВыплатПоДопТарифу27-1", s.d_0_0 != null ? Classes.Utils.decToStr(s.d_0_0.Value) : "0.00"),
                        new XElement("СуммаВыплатПоДопТарифу27-2-18", s.d_0_1 != null ? Classes.Utils.decToStr(s.d_0_1.Value) : "0.00")
                    }
                    );
                    sn.Add(doptariff);
                }
                // Per-person fees for both parts, with null amounts written as 0.00.
                sn.Add(
                    new XElement("СуммаВзносовНаСтраховую",
                        new XElement("Начислено", s.SumFeePFR_Strah != null ? Classes.Utils.decToStr(s.SumFeePFR_Strah.Value) : "0.00"),
                        new XElement("Уплачено", s.SumPayPFR_Strah != null ? Classes.Utils.decToStr(s.SumPayPFR_Strah.Value) : "0.00")
                        ),
                    new XElement("СуммаВзносовНаНакопительную",
                        new XElement("Начислено", s.SumFeePFR_Nakop != null ? Classes.Utils.decToStr(s.SumFeePFR_Nakop.Value) : "0.00"),
                        new XElement("Уплачено", s.SumPayPFR_Nakop != null ? Classes.Utils.decToStr(s.SumPayPFR_Nakop.Value) : "0.00")
                        )
                    );


                // Picks this form's work-period rows, ordered by Number. Their IDs select the
                // StajLgot rows, which replace the stajLgot_list field for each person in turn.
                var stotmp = stajOsn_list.Where(x => x.FormsSZV_6_4_ID == s.ID).OrderBy(x => x.Number.Value).ToList();
                var stolist = stotmp.Select(x => x.ID).ToList();
                stajLgot_list = db.StajLgot.Where(x => stolist.Contains(x.StajOsnID)).ToList();
                // couns numbers the period elements from 1 in Number order and is passed with each
                // row to createStajElement.
                int couns = 0;
                foreach (var sto in stotmp)
                {
                    try
                    {
                        couns++;
                        var ssr = createStajElement(sto, couns);
                        sn.Add(ssr);
                    }
                    catch
                    {
                        throw;
                    }
                }

                // The fill date closes the person record, which is then appended after the earlier
                // records in the pack.
                sn.Add(new XElement("ДатаЗаполнения", s.DateFilling.ToShortDateString()));
                _xml.Element("ФайлПФР").Element("ПачкаВходящихДокументов").Add(sn);
            }

            // The namespace is set on the finished tree, after all elements have been added.
            Models.Methods.SetDefaultXmlNamespace(_xml.Root, ns);
            // The returned text does not contain the XML declaration, because XDocument.ToString
            // leaves it out.
            return _xml.ToString();
        }
    }
}
