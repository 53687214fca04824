/*
 * Builds a set of DevExpress report pages from a FormsRSW2014_1_1 form and its Insurer, fills
 * them, and hands the list to an IReportRenderer that returns PDF bytes. Build uses wp and
 * yearType to decide which pages to create. It adds the same two table styles to each page and
 * calls that page's Fill method. Every Fill method builds a dictionary of label names to value
 * lambdas, plus an alias map for Re1, and passes it with the source objects to
 * ReportAutoFiller.Fill. LogUnmatched is read on every Fill call, so it must be set before Build
 * runs.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using PU.Models;
using PU.Views.FormsRSW1_2014.Report;
using System.Drawing;

namespace PU.Reporting
{
    /// <summary>
    /// Универсальный построитель комплекта отчётов РСВ-2014 (и 2015).
    /// Заполнение полей выполняется через ReportAutoFiller.
    /// </summary>
    public class RSW2014_ReportBuilder
    {
        /// <summary>
        /// Set once in the constructor; Build passes its finished page list to it.
        /// </summary>
        private readonly IReportRenderer _renderer;
        /// <summary>
        /// Passed as logUnmatched to every ReportAutoFiller.Fill call below; defaults to false.
        /// </summary>
        public bool LogUnmatched { get; set; } = false;

        public RSW2014_ReportBuilder(IReportRenderer renderer)
        {
            // Rejects null at construction, so Build never has to check the renderer.
            _renderer = renderer ?? throw new ArgumentNullException(nameof(renderer));
        }
        /// <summary>
        /// Returns the renderer's PDF bytes. wp 0 or 2 yields the title, Re1, an Re21 variant,
        /// Re22, Re24 and Re25; wp 1 yields the title page only; any other wp passes an empty list
        /// to the renderer. yearType picks the Re21 class and the extra texts added in the Fill
        /// methods.
        /// </summary>
        public byte[] Build(
            FormsRSW2014_1_1 data,
            Insurer ins,
            short yearType,
            byte wp = 0)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (ins == null) throw new ArgumentNullException(nameof(ins));

            var reports = new List<XtraReport>();
            var regNum = Classes.Utils.ParseRegNum(ins.RegNum);
            // Formatted with the current culture's short date pattern; when DateUnderwrite is
            // null, today's date is used, so the printout changes from day to day.
            var dateUnderwrite = data.DateUnderwrite.HasValue
                ? data.DateUnderwrite.Value.ToShortDateString()
                : DateTime.Now.ToShortDateString();

            // Both styles are created once per Build, and the same two objects are added to each
            // page's StyleSheet: Arial at 7 and 5.5 points, black borders on all sides, centred
            // text.
            var tableStyle = BuildTableStyle("TableStyle", 7f);
            var tableStyleSmaller = BuildTableStyle("TableStyleSmaller", 5.5f);

            // === Титул ===
            if (wp == 0 || wp == 2)
            {
                var titleReport = new RSW2014_ReTitle();
                ApplyStyles(titleReport, tableStyle, tableStyleSmaller);
                FillTitle(titleReport, data, ins, yearType, regNum, dateUnderwrite);
                reports.Add(titleReport);

                var re1Report = new RSW2014_Re1();
                ApplyStyles(re1Report, tableStyle, tableStyleSmaller);
                FillRe1(re1Report, data, ins, yearType, regNum, dateUnderwrite);
                reports.Add(re1Report);

                // Re21
                if (yearType == 2014)
                {
                    var re21 = new RSW2014_Re21();
                    ApplyStyles(re21, tableStyle, tableStyleSmaller);
                    FillRe21(re21, data, yearType, dateUnderwrite);
                    reports.Add(re21);
                }
                else if (yearType == 2015)
                {
                    // The 2015 layout is a separate report class but shares FillRe21, which adds
                    // the 2015 footnote to it.
                    var re21_2015 = new RSW2014_Re21_2015();
                    ApplyStyles(re21_2015, tableStyle, tableStyleSmaller);
                    FillRe21(re21_2015, data, yearType, dateUnderwrite);
                    reports.Add(re21_2015);
                }

                var re22 = new RSW2014_Re22();
                ApplyStyles(re22, tableStyle, tableStyleSmaller);
                FillRe22(re22, data,  yearType, dateUnderwrite);
                reports.Add(re22);

                var re24 = new RSW2014_Re24();
                ApplyStyles(re24, tableStyle, tableStyleSmaller);
                FillRe24(re24, data, dateUnderwrite);
                reports.Add(re24);

                var re25 = new RSW2014_Re25();
                ApplyStyles(re25, tableStyle, tableStyleSmaller);
                FillRe25(re25, data, dateUnderwrite);
                reports.Add(re25);
            }

            // wp 1 repeats only the title-page step from the block above.
            if (wp == 1)
            {
                var titleReport = new RSW2014_ReTitle();
                ApplyStyles(titleReport, tableStyle, tableStyleSmaller);
                FillTitle(titleReport, data, ins, yearType, regNum, dateUnderwrite);
                reports.Add(titleReport);
            }
            // Pages reach the renderer in the order they were added to the list.
            return _renderer.RenderToPdf(reports);
        }

        // ==================== ЗАПОЛНЕНИЕ ОТЧЁТОВ ====================

        private void FillTitle(RSW2014_ReTitle r, FormsRSW2014_1_1 data, Insurer ins, short yearType, string regNum, string dateUnderwrite)
        {
            // Values are wrapped in lambdas, so each is computed only when invoked. CorrectionNum
            // is padded to three digits: 5 gives "005", while 1234 stays "1234" because PadLeft
            // never truncates. Name parts are joined with single spaces and only the ends are
            // trimmed, so a null middle part leaves a double space inside: "A", null, "C" gives "A
            // C".
            var dict = new Dictionary<string, Func<string>>
            {
                ["label11"] = () => regNum,
                ["label4"] = () => data.CorrectionNum.ToString().PadLeft(3, '0'),
                ["label5"] = () => data.Quarter.ToString(),
                ["label6"] = () => data.Year.ToString(),
                ["label16"] = () => data.CorrectionType.ToString(),
                ["label18"] = () => data.WorkStop.ToString(),
                ["label25"] = () => ins.INN ?? "",
                ["label27"] = () => ins.OKWED ?? "",
                ["label33"] = () => ins.PhoneContact ?? "",
                ["label40"] = () => data.CountEmployers?.ToString() ?? "",
                ["label35"] = () => data.CountAverageEmployers?.ToString() ?? "",
                ["label50"] = () => data.CountConfirmDoc?.ToString() ?? "",
                ["label54"] = () => data.ConfirmType.ToString(),
                ["label55"] = () => (data.ConfirmLastName + " " + data.ConfirmFirstName + " " + data.ConfirmMiddleName).Trim(),
                ["label56"] = () => data.ConfirmOrgName ?? "",
                ["label57"] = () => BuildConfirmDocName(data),
                ["DateUnderwrite"] = () => dateUnderwrite
            };

            // Assignments after the initializer replace entries with the same key, so label9 gets
            // header text for the given year. 2014 and 2012 share one text, and any other year
            // adds no label9 entry.
            if (yearType == 2015)
            {
                dict["label9"]  = () => "Приложение\r\nк Изменениям,\r\nкоторые вносятся в постановление\r\nПравления ПФР от 16.01.2014 № 2п,\r\nутвержденным постановлением\r\nПравления ПФР\r\nот 04.06.2015г.\r\n№ 194п";
                dict["label13"] = () => "Номер уточнения";
                dict["label14"] = () => "(000 - исходная форма, уточнение 001 и т.д.)";
                dict["label1"]  = () => "Причина уточнения";
            }
            else if (yearType == 2014 || yearType == 2012)
            {
                dict["label9"]  = () => "Приложение № 1\r\nк Постановлению Правлению ПФР\r\nот 16.01.2014 № 2п";
            }

            // TypePayer 0 takes the organisation name, falling back to NameShort and then to an
            // empty string, plus its KPP. Any other value prints the joined personal name and
            // forces label30 to empty.
            if (ins.TypePayer == 0)
            {
                dict["label23"] = () => ins.Name ?? ins.NameShort ?? "";
                dict["label30"] = () => ins.KPP ?? "";
            }
            else
            {
                dict["label23"] = () => (ins.LastName + " " + ins.FirstName + " " + ins.MiddleName).Trim();
                dict["label30"] = () => "";
            }

            // Both data and ins are offered as sources; no alias map is passed for the title page.
            ReportAutoFiller.Fill(r, new object[] { data, ins }, null, dict, autoPickup: true, fallbackByCaption: false, logUnmatched: LogUnmatched);
        }

        /// <summary>
        /// Only DateUnderwrite and label11 get fixed values here; the other labels are paired
        /// through the alias map below.
        /// </summary>
        private void FillRe1(RSW2014_Re1 r, FormsRSW2014_1_1 data, Insurer ins, short yearType, string regNum, string dateUnderwrite)
        {
            var dict = new Dictionary<string, Func<string>>
            {
                ["DateUnderwrite"] = () => dateUnderwrite,
                ["label11"] = () => regNum
            };

            // For 2015, six labels get replacement text; other years add no entries for these
            // labels.
            if (yearType == 2015)
            {
                dict["label31"] = () => "на финансирование страховой пенсии";
                dict["label32"] = () => "на финансирование накопительной пенсии";
                dict["label33"] = () => "занятых на видах работ, указанных в пункте 1 части 1 статьи 30 Федерального закона от 28 декабря 2013 года № 400-ФЗ \"О страховых пенсиях\"";
                dict["label34"] = () => "занятых на видах работ, указанных в пунктах 2 - 18 части 1 статьи 30 Федерального закона от 28 декабря 2013 года № 400-ФЗ \"О страховых пенсиях\"";
                dict["label72"] = () => "Сумма перерасчета страховых взносов за предыдущие отчетные (расчетные) периоды с начала расчетного периода";
                dict["label56"] = () => "*_Собрание законодательства Российской Федерации, 2013, № 52, ст. 6965; 2014, № 2.";
            }

            // The comparer ignores case, so "Label7" matches the "label7" key as well. Each key is
            // a label name and each value is the s_ name paired with it, grouped by table; for
            // example, label37 pairs with s_110_3.
            var aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["label7"]="s_100_0", ["label8"]="s_100_1", ["label10"]="s_100_2",
                ["label21"] = "s_100_3", ["label24"]="s_100_4", ["label26"]="s_100_5",

                ["label37"]="s_110_3", ["label38"]="s_110_4", ["label39"]="s_110_5",

                ["label42"]="s_111_0", ["label45"]="s_111_3", ["label46"]="s_111_4", ["label47"]="s_111_5",
                ["label50"]="s_112_0", ["label53"]="s_112_3", ["label54"]="s_112_4", ["label55"]="s_112_5",
                ["label58"]="s_113_0", ["label61"]="s_113_3", ["label62"]="s_113_4", ["label63"]="s_113_5",
                ["label66"]="s_114_0", ["label69"]="s_114_3", ["label70"]="s_114_4", ["label71"]="s_114_5",

                ["label74"]="s_120_0", ["label75"]="s_120_1", ["label76"]="s_120_2",
                ["label77"]="s_120_3", ["label78"]="s_120_4", ["label79"]="s_120_5",
                ["label82"]="s_121_0", ["label83"]="s_121_1",

                ["label90"]="s_130_0", ["label91"]="s_130_1", ["label92"]="s_130_2",
                ["label93"]="s_130_3", ["label94"]="s_130_4", ["label95"]="s_130_5",

                // Таблица 1.4
                ["label98"]="s_140_0", ["label99"]="s_140_1", ["label100"]="s_140_2",
                ["label101"]="s_140_3", ["label102"]="s_140_4", ["label103"]="s_140_5"
            };

            // Same call as for the title page, but with the alias map supplied.
            ReportAutoFiller.Fill(r, new object[] { data, ins }, aliasMap: aliases, dict, autoPickup: true, fallbackByCaption: false, logUnmatched: LogUnmatched);
        }
        
        /// <summary>
        /// Typed as XtraReport rather than a concrete class, so both the 2014 and 2015 Re21 layouts
        /// can be passed in.
        /// </summary>
        private void FillRe21(XtraReport r, FormsRSW2014_1_1 data, short yearType, string dateUnderwrite)
        {
            var dict = new Dictionary<string, Func<string>>
            {
                ["label2"] = () => "Стр.",
            };

            // Only 2015 gets the footnote text on label56.
            if (yearType == 2015)
            {
                dict["label56"] = () => " * Представляется плательщиками страховых взносов отдельно по каждому тарифу, применяемому в отношении выплат застрахованным лицам.";
            }

            // Only the form object is given as a source here, not the Insurer.
            ReportAutoFiller.Fill(r, new object[] { data }, null, dict, autoPickup: true, fallbackByCaption: false, logUnmatched: LogUnmatched);
        }

        private void FillRe22(XtraReport r, FormsRSW2014_1_1 data, short yearType, string dateUnderwrite)
        {
            var dict = new Dictionary<string, Func<string>>
            {
                ["label2"] = () => "Стр.",
            };

            // For 2015, label96 and label95 get the two footnote texts; other years add no entries
            // for them.
            if (yearType == 2015)
            {
                dict["label96"] = () => " * В отношении выплат и иных вознаграждений в пользу физических лиц, занятых на соответствующих видах работ, указанных в пункте 1 части 1 статьи 30 Федерального закона от 28 декабря 2013 года № 400-ФЗ \"О страховых пенсиях\".";
                dict["label95"] = () => " ** В отношении выплат и иных вознаграждений в пользу физических лиц, занятых на соответствующих видах работ, указанных в пунктах 2 - 18 части 1 статьи 30 Федерального закона от 28 декабря 2013 года № 400-ФЗ \"О страховых пенсиях\".";
            }

            ReportAutoFiller.Fill(r, new object[] { data }, null, dict, autoPickup: true, fallbackByCaption: false, logUnmatched: LogUnmatched);
        }

        private void FillRe24(XtraReport r, FormsRSW2014_1_1 data,  string dateUnderwrite)
        {
            var dict = new Dictionary<string, Func<string>>
            {
                ["label2"] = () => "Стр.",
            };

            ReportAutoFiller.Fill(r, new object[] { data }, null, dict, autoPickup: true, fallbackByCaption: false, logUnmatched: LogUnmatched);
        }

        private void FillRe25(XtraReport r, FormsRSW2014_1_1 data, string dateUnderwrite)
        {
            // On this page the "Стр." text goes to label3, not to label2 as on the other pages.
            var dict = new Dictionary<string, Func<string>>
            {
                ["label3"] = () => "Стр.",
            };

            ReportAutoFiller.Fill(r, new object[] { data }, null, dict, autoPickup: true, fallbackByCaption: false, logUnmatched: LogUnmatched);

            // Очистка ячеек таблицы persons (строки 1-10, столбцы 0-4)
            var table1 = r.FindControl("table1", true) as XRTable;
            // FindControl is called with true, so nested controls are searched as well; if no
            // table1 is found, the blanking step is skipped.
            if (table1 != null)
            {
                // Rows 1 to 10 and columns 0 to 4 are set to a single space, so row 0 is left as
                // is. Rows or cells beyond the table's size are skipped by SetCellContent. Because
                // this runs after Fill, it overwrites whatever Fill put in those cells.
                for (int rowIdx = 1; rowIdx <= 10; rowIdx++)
                {
                    for (int colIdx = 0; colIdx <= 4; colIdx++)
                    {
                        SetCellContent(table1, rowIdx, colIdx, " ");
                    }
                }
            }
        }

        // ==================== УТИЛИТЫ ====================
        /// <summary>
        /// Записывает текст в ячейку XRTable по индексу строки и столбца.
        /// </summary>
        public static void SetCellContent(XRTable table, int row, int col, string value)
        {
            if (table == null) return;
            // Does nothing when row is not below the row count, or col is not below that row's
            // cell count; a null value is written as an empty string.
            if (table.Rows.Count > row && table.Rows[row].Cells.Count > col)
            {
                table.Rows[row].Cells[col].Text = value ?? "";
            }
        }


        /// <summary>
        /// Appends the given styles to the report's StyleSheet; Build calls it right after creating
        /// each page and before filling it.
        /// </summary>
        private static void ApplyStyles(XtraReport report, params XRControlStyle[] styles)
        {
            report.StyleSheet.AddRange(styles);
        }

        /// <summary>
        /// Each call returns a new style object; Build calls this twice per run.
        /// </summary>
        private static XRControlStyle BuildTableStyle(string styleName, float fontSize)
        {
            var style = new XRControlStyle();
            style.Name = styleName;
            style.Borders = BorderSide.All;
            style.BorderColor = System.Drawing.Color.Black;
            style.Font = new System.Drawing.Font("Arial", fontSize);
            style.TextAlignment = TextAlignment.MiddleCenter;
            return style;
        }

        /// <summary>
        /// Returns an empty string when ConfirmDocType_ID is null. Otherwise it joins
        /// ConfirmDocName, ConfirmDocSerLat, ConfirmDocSerRus and "№ number". For example, name
        /// "X", series "I" and "AB", number 123 and no date or issuer give "X I AB № 123". A null
        /// number leaves a trailing "№" after trimming.
        /// </summary>
        private static string BuildConfirmDocName(FormsRSW2014_1_1 data)
        {
            string result = "";
            if (data.ConfirmDocType_ID != null)
            {
                result += data.ConfirmDocName ?? "";
                result += " " + data.ConfirmDocSerLat + " " + data.ConfirmDocSerRus + " № " + (data.ConfirmDocNum != null ? data.ConfirmDocNum.Value.ToString() : null);

                // The "Выдан:" part is added only when a date exists or the issuer text is
                // non-empty. The issuer follows after two spaces, so with only a date the trimmed
                // result ends with the date.
                if (data.ConfirmDocDate != null || !string.IsNullOrEmpty(data.ConfirmDocKemVyd))
                {
                    result += " Выдан: ";
                    if (data.ConfirmDocDate != null)
                    {
                        result += data.ConfirmDocDate.Value.ToShortDateString();
                    }
                    result += "  " + data.ConfirmDocKemVyd;
                }
            }

            // Trim removes the leading space left when ConfirmDocName is null and the trailing
            // spaces left by empty parts.
            return result.Trim();
        }
    }
}
