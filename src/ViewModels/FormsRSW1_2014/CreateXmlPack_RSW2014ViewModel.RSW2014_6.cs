/*
 * Builds one complete XML pack for section 6 of the RSW-1 2014 report and returns it as a string.
 * The method first builds a header element for the pack from the insurer record and the pack
 * totals. It then loads each linked detail record for the listed people in bulk and adds one
 * person element per staff entry, each carrying sections 6.4, 6.6, 6.7 and the insurance periods.
 * The detail lists and stajLgot_list are fields, so they are filled, narrowed per person and
 * emptied again inside this one call.
 */
using Avalonia.Data;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using PU.Views.FormsRSW1_2014;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Reactive;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Schema;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class CreateXmlPack_RSW2014ViewModel : ViewModelBase
    {
        /// <summary>
        /// Takes one pack description (file name, pack number, people, period and totals) and
        /// returns the pack as text. Building the person elements relies on rsw61List,
        /// StaffList_All_Ishod, PlatCatList, SpecOcenkaUslTruda_list and db being loaded already.
        /// </summary>
        private string generateXML_RSW2014_6(xmlInfo item)
        {
            // The namespace is not used while elements are built. It is applied to the whole tree
            // once, at the end.
            XNamespace ns = "http://schema.pfr.ru";

            // Skeleton of the file: declaration, file name, fixed header fields and an empty
            // incoming-documents container. The pack header and every person element are appended
            // to that container later.
            XDocument doc = new XDocument(new XDeclaration("1.0", "Windows-1251", "yes"),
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

            // Pack header element. Its own position number is fixed at 1, and its filled-in
            // sub-elements are added in the order the schema lists them.
            XElement ELpack = new XElement("СВЕДЕНИЯ_ПО_ПАЧКЕ_ДОКУМЕНТОВ_РАЗДЕЛА_6",
             new XElement("НомерВпачке", 1),
             new XElement("ТипВходящейОписи", "ОПИСЬ ПАЧКИ"));

            // The insurer is always the one selected in Options.InsID. The pack item does not
            // choose it.
            Insurer ins_ = db.Insurer.Where(x => x.ID == Classes.Options.InsID).FirstOrDefault();

            XElement pack = new XElement("СоставительПачки",
            new XElement("НалоговыйНомер",
            new XElement("ИНН", !string.IsNullOrEmpty(ins_.INN.ToString()) ? ins_.INN.ToString() : "")));

            // KPP is cut to at most 9 characters, so "123456789012" becomes "123456789". The
            // element is omitted when KPP is empty.
            if (!string.IsNullOrEmpty(ins_.KPP)) pack.Element("НалоговыйНомер").Add(new XElement("КПП", ins_.KPP.Substring(0, ins_.KPP.Length > 9 ? 9 : ins_.KPP.Length)));
            if (!string.IsNullOrEmpty(ins_.OrgLegalForm)) pack.Add(new XElement("Форма", ins_.OrgLegalForm.Substring(0, ins_.OrgLegalForm.Length > 40 ? 40 : ins_.OrgLegalForm.Length).ToUpper()));
            // TypePayer 0 takes the organisation names. Any other value builds the names from the
            // person's own name parts.
            if (ins_.TypePayer == 0)
            {
                // The full name is capped at 100 characters and upper-cased. When it is empty, the
                // short name stands in, so the element still appears if either name exists.
                if (!string.IsNullOrEmpty(ins_.Name)) pack.Add(new XElement("НаименованиеОрганизации", ins_.Name.Substring(0, ins_.Name.Length > 100 ? 100 : ins_.Name.Length).ToUpper()));
                else if (!string.IsNullOrEmpty(ins_.NameShort)) pack.Add(new XElement("НаименованиеОрганизации", ins_.NameShort.Substring(0, ins_.NameShort.Length > 100 ? 100 : ins_.NameShort.Length).ToUpper()));

                // The short name is capped at 50 characters. It is added independently of the
                // full-name branch above.
                if (!string.IsNullOrEmpty(ins_.NameShort)) pack.Add(new XElement("НаименованиеКраткое", ins_.NameShort.Substring(0, ins_.NameShort.Length > 50 ? 50 : ins_.NameShort.Length).ToUpper()));
            }
            else
            {
                // Joins the name parts with single spaces, skipping empty ones. For example,
                // "Ivanov", "Ivan" and an empty middle name give "Ivanov Ivan".
                string fio = "";
                if (!string.IsNullOrEmpty(ins_.LastName)) fio += ins_.LastName;
                if (!string.IsNullOrEmpty(ins_.FirstName)) fio += " " + ins_.FirstName;
                if (!string.IsNullOrEmpty(ins_.MiddleName)) fio += " " + ins_.MiddleName;
                if (!string.IsNullOrEmpty(fio))
                {
                    // The same joined name fills both elements: up to 100 characters for the full
                    // name and up to 50 for the short name.
                    pack.Add(new XElement("НаименованиеОрганизации", fio.Substring(0, fio.Length > 100 ? 100 : fio.Length).ToUpper()));
                    pack.Add(new XElement("НаименованиеКраткое", fio.Substring(0, fio.Length > 50 ? 50 : fio.Length).ToUpper()));
                }
            }

            // Utils.ParseRegNum formats the registration number. The same call is repeated for
            // each person element below.
            pack.Add(new XElement("РегистрационныйНомер", Utils.ParseRegNum(ins_.RegNum)));

            ELpack.Add(pack);

            // The pack number is left-padded to five digits, so 42 becomes "00042". Num must have
            // a value.
            ELpack.Add(new XElement("НомерПачки", new XElement("Основной", item.Num.Value.ToString().PadLeft(5, '0'))));
            // Declares exactly one document type. Its count is the number of staff given in the
            // item, not a count of the elements actually produced.
            ELpack.Add(new XElement("СоставДокументов",// Required="True">
                       new XElement("Количество", "1"),// Required="True">
                       new XElement("НаличиеДокументов",
                       new XElement("ТипДокумента", "СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ"),
                       new XElement("Количество", item.CountStaff.Value.ToString()))
                   ));
            // ToShortDateString follows the current culture's short date format.
            ELpack.Add(new XElement("ДатаСоставления", item.DateCreate.Value.ToShortDateString()));

            // The type of the first person in the list sets the type for the whole pack and for
            // every person element. An empty StaffList throws here, before any person is
            // processed.
            string infoType = "";
            // Only the three short codes are mapped. Any other code leaves infoType empty, and the
            // ТипСведений elements are then written empty.
            switch (item.StaffList.First().InfoType)
            {
                case "ИСХД":
                    infoType = "ИСХОДНАЯ";
                    break;
                case "КОРР":
                    infoType = "КОРРЕКТИРУЮЩАЯ";
                    break;
                case "ОТМН":
                    infoType = "ОТМЕНЯЮЩАЯ";
                    break;
            }
            ELpack.Add(new XElement("ТипСведений", infoType));

            // Quarter and Year must have values, or .Value throws.
            ELpack.Add(new XElement("ОтчетныйПериод",
            new XElement("Квартал", item.Quarter.Value),
            new XElement("Год", item.Year.Value)));
            // The corrected period is written only for corrective or cancelling packs that carry a
            // corrected year. QuarterKorr is then expected to have a value too.
            if (item.YearKorr.HasValue)
            {
                if (infoType != "ИСХОДНАЯ")
                {
                    ELpack.Add(new XElement("КорректируемыйОтчетныйПериод",
                    new XElement("Квартал", item.QuarterKorr.Value),
                    new XElement("Год", item.YearKorr.Value)));
                }
            }

            // Both totals come from the first rsw2014 entry only. An element is added only when
            // its value exists, and zero is written directly as "0.00".
            if (item.rsw2014.First().RSW_2_5_1_2.HasValue) ELpack.Add(new XElement("БазаДляНачисленияСтраховыхВзносовНеПревышающаяПредельную", item.rsw2014.First().RSW_2_5_1_2.Value != 0 ? Utils.decToStr(item.rsw2014.First().RSW_2_5_1_2.Value) : "0.00"));
            if (item.rsw2014.First().RSW_2_5_1_3.HasValue) ELpack.Add(new XElement("СтраховыхВзносовОПС", item.rsw2014.First().RSW_2_5_1_3.Value != 0 ? Utils.decToStr(item.rsw2014.First().RSW_2_5_1_3.Value) : "0.00"));

            // The pack header goes in first, so person elements added later in the loop follow it
            // as siblings in the same container.
            doc.Element("ФайлПФР").Element("ПачкаВходящихДокументов").Add(ELpack);

            // Each entry links a person (StaffID) to that person's 6.1 form (FormsRSW_6_1_ID).
            // Both IDs must have values.
            var staffLst = item.StaffList.ToList();//список сотрудников в пачке
            var staffIDs = staffLst.Select(x => x.StaffID.Value).ToList();
            var staff = StaffList_All_Ishod.Where(x => staffIDs.Contains(x.ID)).ToList();

            // From here on staffIDs holds 6.1 form IDs, not staff IDs. All the detail queries
            // below filter on those form IDs.
            staffIDs = staffLst.Select(x => x.FormsRSW_6_1_ID.Value).ToList();
            var rsw61s = rsw61List.Where(x => staffIDs.Contains(x.ID)).ToList();

            // Each detail table is read once for the whole pack. The loop then filters these
            // in-memory lists per person, so no query runs per person.
            stajOsn_list = db.StajOsn.Where(x => staffIDs.Contains(x.FormsRSW2014_1_Razd_6_1_ID.Value)).ToList();
            var stajOsnIDs = stajOsn_list.Select(x => x.ID).ToList();
            // Preferential records are fetched for every insurance period in the pack. The ID list
            // is cleared as soon as it has been used.
            var stajLgot = db.StajLgot.Where(x => stajOsnIDs.Contains(x.StajOsnID)).ToList(); stajOsnIDs.Clear();

            razd64_list = db.FormsRSW2014_1_Razd_6_4.Where(x => staffIDs.Contains(x.FormsRSW2014_1_Razd_6_1_ID.Value)).ToList();
            razd66_list = db.FormsRSW2014_1_Razd_6_6.Where(x => staffIDs.Contains(x.FormsRSW2014_1_Razd_6_1_ID)).ToList();
            razd67_list = db.FormsRSW2014_1_Razd_6_7.Where(x => staffIDs.Contains(x.FormsRSW2014_1_Razd_6_1_ID)).ToList();

            foreach (var currStaff in staffLst)
            {
                // rsw61 is looked up by this entry's form ID. A missing form leaves it null, and
                // the first member access on it below throws.
                var rsw61 = rsw61s.FirstOrDefault(x => x.ID == currStaff.FormsRSW_6_1_ID);
                // First throws when the person is not in StaffList_All_Ishod. No try block covers
                // this, so the whole method stops.
                var staff_ = staff.First(x => x.ID == currStaff.StaffID);
                string ControlNumber = "";
                // The control number is padded to two digits, so 5 becomes "05". It stays empty
                // when it has no value.
                if (staff_.ControlNumber.HasValue) ControlNumber = !staff_.ControlNumber.HasValue ? "" : staff_.ControlNumber.Value.ToString().PadLeft(2, '0');

                // One element per person. The insurance number is split 3-3-3 and the control
                // number is added after a space, so "112233445" with control 5 gives "112-233-445
                // 05". The number needs at least nine characters. The last name must not be null,
                // while null first or middle names become empty strings. Each name part is capped
                // at 40 characters and upper-cased.
                var el = new XElement("СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ",
                       new XElement("НомерВпачке", currStaff.Num.Value + 1),// Required="True">
                       new XElement("ТипСведений", infoType),// Required="True">
                       new XElement("РегистрационныйНомер", Utils.ParseRegNum(ins_.RegNum)),// Required="True">
                       new XElement("СтраховойНомер", !string.IsNullOrEmpty(staff_.InsuranceNumber) ? staff_.InsuranceNumber.Substring(0, 3) + "-" +
                                                                                                        staff_.InsuranceNumber.Substring(3, 3) + "-" +
                                                                                                        staff_.InsuranceNumber.Substring(6, 3) + " " +
                                                                                                        ControlNumber : ""),// Required="True" >
                       new XElement("ФИО",
                       new XElement("Фамилия", staff_.LastName.Substring(0, staff_.LastName.Length > 40 ? 40 : staff_.LastName.Length).ToUpper()),// Required="True">
                       new XElement("Имя", (staff_.FirstName ?? "").Substring(0, (staff_.FirstName ?? "").Length > 40 ? 40 : (staff_.FirstName ?? "").Length).ToUpper()),// Required="True">
                       new XElement("Отчество", (staff_.MiddleName ?? "").Substring(0, (staff_.MiddleName ?? "").Length > 40 ? 40 : (staff_.MiddleName ?? "").Length).ToUpper())))// Required="True">
                           ;
                // The dismissal marker is written only when yearType is 2015 and Dismissed equals
                // 1.
                if (yearType == 2015)
                {
                    if (staff_.Dismissed.HasValue)
                    {
                        if (staff_.Dismissed.Value == 1) el.Add(new XElement("СведенияОбУвольнении", "УВОЛЕН"));// Required="True">
                    }
                }
                el.Add(new XElement("ОтчетныйПериод",// Required="True">
                       new XElement("Квартал", rsw61.Quarter),// ="True">
                       new XElement("Год", rsw61.Year)));// ="True">
                                                         //Месяц
                int numMonth_period = 0;
                // Turns the quarter code into the first month of that quarter: 3 gives 1, 6 gives
                // 4, 9 gives 7 and 0 gives 10. Any other code leaves 0, and the monthly rows then
                // get months 0, 1 and 2.
                switch (rsw61.Quarter)
                {
                    case 0:
                        numMonth_period = 10;
                        break;
                    case 3:
                        numMonth_period = 1;
                        break;
                    case 6:
                        numMonth_period = 4;
                        break;
                    case 9:
                        numMonth_period = 7;
                        break;
                }
                // For a corrective or cancelling person with a corrected year, the corrected
                // quarter replaces the first month. The monthly rows then carry the months of the
                // corrected period.
                if (rsw61.YearKorr != null)
                {
                    if (infoType != "ИСХОДНАЯ")
                    {
                        el.Add(new XElement("КорректируемыйОтчетныйПериод",
                        new XElement("Квартал", rsw61.QuarterKorr.Value),
                        new XElement("Год", rsw61.YearKorr.Value)));
                        switch (rsw61.QuarterKorr)
                        {
                            case 0:
                                numMonth_period = 10;
                                break;
                            case 3:
                                numMonth_period = 1;
                                break;
                            case 6:
                                numMonth_period = 4;
                                break;
                            case 9:
                                numMonth_period = 7;
                                break;
                        }
                    }
                }
                // Added only when the person's form has its own corrected registration number.
                if (!string.IsNullOrEmpty(rsw61.RegNumKorr)) el.Add(new XElement("РегистрационныйНомерКорректируемогоПериода", Utils.ParseRegNum(rsw61.RegNumKorr)));
                // The section 6.4 rows for this person, one per payer category, kept in list
                // order.
                var razd64 = razd64_list.Where(x => x.FormsRSW2014_1_Razd_6_1_ID == rsw61.ID).ToList();
                // numOperation numbers the rows from 1 within this section. numPlat counts
                // categories from 0 and becomes the middle digit of the row code.
                int numOperation = 1;
                int numPlat = 0;
                // Any exception ends section 6.4 for this person without a message. Rows already
                // added stay, and processing goes on with the next section.
                try
                {
                    foreach (var currRazd64 in razd64)
                    {
                        // First throws when the category ID is not in PlatCatList, which ends this
                        // section through the catch.
                        string platCatCode = PlatCatList.First(x => x.ID == currRazd64.PlatCategoryID).Code;
                        XElement itog = new XElement("СведенияОсуммеВыплатИвознагражденийВпользуЗЛ");
                        // The total row's code is "4" + category index + "0", so the first
                        // category gives 400 and the second gives 410.
                        itog.Add(new XElement("НомерСтроки", numOperation),// Required="True">
                                 new XElement("ТипСтроки", "ИТОГ"),// Required="True">
                                 new XElement("КодСтроки", "4" + numPlat + "0"),// Required="True">
                                 new XElement("КодКатегории", platCatCode) // minOccurs="0">
                                 );
                        // The four amounts are written only when the condition finds a positive
                        // value. Otherwise the total row carries just its number, type, code and
                        // category.
                        if ((currRazd64.s_0_0.HasValue && currRazd64.s_0_0.Value > 0) ||
                            (currRazd64.s_0_1.HasValue && currRazd64.s_0_1.Value > 0) ||
                            (currRazd64.s_0_1.HasValue && currRazd64.s_0_1.Value > 0) ||
                            (currRazd64.s_0_1.HasValue && currRazd64.s_0_1.Value > 0))
                        {
                            itog.Add(new XElement("СуммаВыплатИныхВознаграждений", currRazd64.s_0_0.HasValue ? Utils.decToStr(currRazd64.s_0_0.Value) : "0.00"),// Required="True">
                                     new XElement("НеПревышающиеВсего", currRazd64.s_0_1.HasValue ? Utils.decToStr(currRazd64.s_0_1.Value) : "0.00"),// Required="True">
                                     new XElement("НеПревышающиеПоДоговорам", currRazd64.s_0_2.HasValue ? Utils.decToStr(currRazd64.s_0_2.Value) : "0.00"),// Required="True">
                                     new XElement("ПревышающиеПредельную", currRazd64.s_0_3.HasValue ? Utils.decToStr(currRazd64.s_0_3.Value) : "0.00"));// Required="True">
                        }
                        el.Add(itog);

                        numOperation++;
                        // Handles the three months of the period. Properties s_1_x, s_2_x and
                        // s_3_x hold months one to three, and columns 0 to 3 match the four amount
                        // elements. They are read by name through reflection.
                        for (int i = 1; i <= 3; i++)
                        {
                            string prefix = "s_" + i + "_";
                            // A month row is written only when at least one of its four values is
                            // non-null and non-zero, so empty months take no row number.
                            if ((currRazd64.GetType().GetProperty(prefix + "0").GetValue(currRazd64) != null && decimal.Parse(currRazd64.GetType().GetProperty(prefix + "0").GetValue(currRazd64).ToString()) != 0) ||
                                (currRazd64.GetType().GetProperty(prefix + "1").GetValue(currRazd64) != null && decimal.Parse(currRazd64.GetType().GetProperty(prefix + "1").GetValue(currRazd64).ToString()) != 0) ||
                                (currRazd64.GetType().GetProperty(prefix + "2").GetValue(currRazd64) != null && decimal.Parse(currRazd64.GetType().GetProperty(prefix + "2").GetValue(currRazd64).ToString()) != 0) ||
                                (currRazd64.GetType().GetProperty(prefix + "3").GetValue(currRazd64) != null && decimal.Parse(currRazd64.GetType().GetProperty(prefix + "3").GetValue(currRazd64).ToString()) != 0)
                                )
                            {
                                // Month rows get codes 401, 402 and 403 for the first category.
                                // The month number is the first month plus i-1, so quarter 6 gives
                                // months 4, 5 and 6.
                                itog = new XElement("СведенияОсуммеВыплатИвознагражденийВпользуЗЛ");
                                itog.Add(new XElement("НомерСтроки", numOperation),// Required="True">
                                         new XElement("ТипСтроки", "МЕСЦ"),// Required="True">
                                         new XElement("Месяц", numMonth_period + i - 1),//maxOccurs="5"
                                         new XElement("КодСтроки", "4" + numPlat + i),// Required="True">
                                         new XElement("КодКатегории", platCatCode), // minOccurs="0">
                                         new XElement("СуммаВыплатИныхВознаграждений", currRazd64.GetType().GetProperty(prefix + "0").GetValue(currRazd64) != null ? Utils.decToStr(decimal.Parse(currRazd64.GetType().GetProperty(prefix + "0").GetValue(currRazd64).ToString())) : "0.00"),// Required="True">
                                         new XElement("НеПревышающиеВсего", currRazd64.GetType().GetProperty(prefix + "1").GetValue(currRazd64) != null ? Utils.decToStr(decimal.Parse(currRazd64.GetType().GetProperty(prefix + "1").GetValue(currRazd64).ToString())) : "0.00"),// Required="True">
                                         new XElement("НеПревышающиеПоДоговорам", currRazd64.GetType().GetProperty(prefix + "2").GetValue(currRazd64) != null ? Utils.decToStr(decimal.Parse(currRazd64.GetType().GetProperty(prefix + "2").GetValue(currRazd64).ToString())) : "0.00"),// Required="True">
                                         new XElement("ПревышающиеПредельную", currRazd64.GetType().GetProperty(prefix + "3").GetValue(currRazd64) != null ? Utils.decToStr(decimal.Parse(currRazd64.GetType().GetProperty(prefix + "3").GetValue(currRazd64).ToString())) : "0.00"));// Required="True">
                                el.Add(itog);
                                numOperation++;
                            }
                        }
                        // Row numbers keep running across categories. Only the code's middle digit
                        // restarts for each category.
                        numPlat++;
                    }
                }
                catch
                { }
                // The pension contribution total is always written, as "0.00" when it is missing.
                el.Add(new XElement("СуммаВзносовНаОПС", rsw61.SumFeePFR.HasValue ? Utils.decToStr(rsw61.SumFeePFR.Value) : "0.00"));
                var razd66 = razd66_list.Where(x => x.FormsRSW2014_1_Razd_6_1_ID == rsw61.ID).ToList();
                try
                {
                    // Section 6.6 rows are grouped by year in ascending order, then sorted by
                    // quarter within each year.
                    if (razd66.Count() > 0)
                    {
                        var yrs = razd66.Select(x => x.AccountPeriodYear).Distinct().OrderBy(x => x.Value);
                        // The sort key maps a null quarter to 0 and quarter 0 to 12. Quarters 0, 3
                        // and 6 therefore sort as 3, 6, 0, so quarter 0 comes last in its year.
                        var rrs66 = razd66.Select(x => new razd66Period
                        {
                            ID = x.ID,
                            Y = x.AccountPeriodYear ?? 0,
                            Q = x.AccountPeriodQuarter == null ? (byte)0 : x.AccountPeriodQuarter == 0 ? (byte)12 : x.AccountPeriodQuarter.Value
                        }).ToList();
                        // Pre-incremented, so the first correction row is numbered 1.
                        numOperation = 0;
                        // Running sums of the three additional-contribution amounts, with missing
                        // values counted as zero. They feed the closing total row.
                        decimal[] s = new decimal[3];
                        foreach (var year66 in yrs)
                        {
                            foreach (var itemID in rrs66.Where(x => x.Y == year66).OrderBy(x => x.Q))
                            {
                                var rzd66 = razd66.FirstOrDefault(x => x.ID == itemID.ID);
                                numOperation++;
                                XElement itog = new XElement("СведенияОкорректировках",// Required="True">
                                new XElement("НомерСтроки", numOperation), // Required="True">
                                new XElement("ТипСтроки", "МЕСЦ"),// Required="True">
                                new XElement("Квартал", rzd66.AccountPeriodQuarter.HasValue ? rzd66.AccountPeriodQuarter.Value.ToString() : ""),
                                new XElement("Год", rzd66.AccountPeriodYear.HasValue ? rzd66.AccountPeriodYear.Value.ToString() : ""),
                                new XElement("СуммаДоначисленныхВзносовОПС", rzd66.SumFeePFR_D.HasValue ? Utils.decToStr(rzd66.SumFeePFR_D.Value) : "0.00"), //Required
                                new XElement("СуммаДоначисленныхВзносовНаСтраховую", rzd66.SumFeePFR_StrahD.HasValue ? Utils.decToStr(rzd66.SumFeePFR_StrahD.Value) : "0.00"),
                                new XElement("СуммаДоначисленныхВзносовНаНакопительную", rzd66.SumFeePFR_NakopD.HasValue ? Utils.decToStr(rzd66.SumFeePFR_NakopD.Value) : "0.00")
                                                );
                                s[0] = s[0] + (rzd66.SumFeePFR_D.HasValue ? rzd66.SumFeePFR_D.Value : 0);
                                s[1] = s[1] + (rzd66.SumFeePFR_StrahD.HasValue ? rzd66.SumFeePFR_StrahD.Value : 0);
                                s[2] = s[2] + (rzd66.SumFeePFR_NakopD.HasValue ? rzd66.SumFeePFR_NakopD.Value : 0);

                                el.Add(itog);
                            }
                        }
                        // The total row follows all correction rows and takes the next number.
                        // Three corrections give a total row numbered 4.
                        numOperation++;
                        XElement itog_ = new XElement("СведенияОкорректировках",// Required="True">
                                new XElement("НомерСтроки", numOperation), // Required="True">
                                new XElement("ТипСтроки", "ИТОГ"),// Required="True">
                                new XElement("СуммаДоначисленныхВзносовОПС", Utils.decToStr(s[0])), //Required
                                new XElement("СуммаДоначисленныхВзносовНаСтраховую", Utils.decToStr(s[1])),
                                new XElement("СуммаДоначисленныхВзносовНаНакопительную", Utils.decToStr(s[2]))
                                                );

                        el.Add(itog_);
                    }
                }
                catch
                { }
                // Section 6.7 restarts both counters. Row codes start at 700 for the first record,
                // and month rows are 701 to 703.
                var razd67 = razd67_list.Where(x => x.FormsRSW2014_1_Razd_6_1_ID == rsw61.ID).ToList();
                numOperation = 1;
                numPlat = 0;
                try
                {
                    // Only records with a positive value in either total column produce rows.
                    foreach (var rsw67 in razd67.Where(x => (x.s_0_0.HasValue && x.s_0_0.Value > 0) || (x.s_0_1.HasValue && x.s_0_1.Value > 0)))
                    {
                        // Without a special assessment ID the code element is written empty. An ID
                        // that is not in the list makes First throw, which ends this section
                        // through the catch.
                        string code = rsw67.SpecOcenkaUslTrudaID != null ? SpecOcenkaUslTruda_list.First(x => x.ID == rsw67.SpecOcenkaUslTrudaID).Code : "";
                        XElement itog = new XElement("СведенияОсуммеВыплатИвознагражденийПоДопТарифу");
                        itog.Add(new XElement("НомерСтроки", numOperation),// Required="True">
                                 new XElement("ТипСтроки", "ИТОГ"),// Required="True">
                                 new XElement("КодСтроки", "7" + numPlat + "0"),// Required="True">
                                 new XElement("КодСпециальнойОценкиУсловийТруда", code), // minOccurs="0">
                                 new XElement("СуммаВыплатПоДопТарифу27-1", rsw67.s_0_0.HasValue ? Utils.decToStr(rsw67.s_0_0.Value) : "0.00"),
                                 new XElement("СуммаВыплатПоДопТарифу27-2-18", rsw67.s_0_1.HasValue ? Utils.decToStr(rsw67.s_0_1.Value) : "0.00")
                                 );
                        el.Add(itog);

                        numOperation++;
                        // Same monthly pattern as section 6.4, but with only two columns per
                        // month, s_i_0 and s_i_1.
                        for (int i = 1; i <= 3; i++)
                        {
                            string prefix = "s_" + i + "_";
                            if ((rsw67.GetType().GetProperty(prefix + "0").GetValue(rsw67) != null && decimal.Parse(rsw67.GetType().GetProperty(prefix + "0").GetValue(rsw67).ToString()) != 0) ||
                                (rsw67.GetType().GetProperty(prefix + "1").GetValue(rsw67) != null && decimal.Parse(rsw67.GetType().GetProperty(prefix + "1").GetValue(rsw67).ToString()) != 0))
                            {
                                itog = new XElement("СведенияОсуммеВыплатИвознагражденийПоДопТарифу");
                                itog.Add(new XElement("НомерСтроки", numOperation),// Required="True">
                                         new XElement("ТипСтроки", "МЕСЦ"),// Required="True">
                                         new XElement("Месяц", numMonth_period + i - 1),//maxOccurs="5"
                                         new XElement("КодСтроки", "7" + numPlat + i),// Required="True">
                                         new XElement("КодСпециальнойОценкиУсловийТруда", code), // minOccurs="0">
                                         new XElement("СуммаВыплатПоДопТарифу27-1", rsw67.GetType().GetProperty(prefix + "0").GetValue(rsw67) != null ? Utils.decToStr(decimal.Parse(rsw67.GetType().GetProperty(prefix + "0").GetValue(rsw67).ToString())) : "0.00"),
                                         new XElement("СуммаВыплатПоДопТарифу27-2-18", rsw67.GetType().GetProperty(prefix + "1").GetValue(rsw67) != null ? Utils.decToStr(decimal.Parse(rsw67.GetType().GetProperty(prefix + "1").GetValue(rsw67).ToString())) : "0.00"));
                                el.Add(itog);
                                numOperation++;
                            }
                        }
                        numPlat++;
                    }
                }
                catch
                { }

                // Insurance periods are ordered by their Number, which must have a value.
                var staj = stajOsn_list.Where(x => x.FormsRSW2014_1_Razd_6_1_ID == rsw61.ID).OrderBy(x => x.Number.Value).ToList();
                var staj_ = staj.Select(x => x.ID).ToList();
                // Narrows the shared preferential list to this person's periods just before their
                // period elements are built.
                stajLgot_list = stajLgot.Where(x => staj_.Contains(x.StajOsnID)).ToList();

                numOperation = 0;
                foreach (var currStaj in staj)
                {
                    try
                    {
                        // The number is incremented before the element is built. A period whose
                        // construction throws stops the whole pack.
                        numOperation++;
                        XElement nodeElement = createStajElement(currStaj, numOperation);
                        el.Add(nodeElement);
                    }
                    catch
                    { throw; }
                };
                // The filling date closes the person element, after all sections and periods.
                el.Add(new XElement("ДатаЗаполнения", rsw61.DateFilling.ToShortDateString()));
                // Each finished person element is appended to the container after the pack header
                // and after the people before it.
                doc.Element("ФайлПФР").Element("ПачкаВходящихДокументов").Add(el);
            }

            // Applies ns to the root once the tree is complete.
            PU.Models.Methods.SetDefaultXmlNamespace(doc.Root, ns);

            // The string is captured before the shared lists are emptied.
            string str = doc.ToString();
            // Empties the local lists and the shared fields, so the next pack starts with no
            // detail records left over. The razd lists get new empty lists instead of being
            // cleared.
            staffLst.Clear(); staffIDs = new List<long>();
            staff.Clear();
            rsw61s.Clear(); staffIDs = new List<long>();
            stajOsn_list.Clear(); stajLgot.Clear();
            razd64_list = new List<FormsRSW2014_1_Razd_6_4>();
            razd66_list = new List<FormsRSW2014_1_Razd_6_6>();
            razd67_list = new List<FormsRSW2014_1_Razd_6_7>();
            return str;
        }
    }
}
