/*
 * Builds the PDF of the РСВ-3 (2015) form by filling three designed report templates (title page,
 * Section 1 and, when there are rows, Section 3) and handing the list to the renderer. Build
 * resolves the Section 3 rows, formats the registration number and submission date once, and
 * passes them to each Fill method. Every Fill method writes text into named controls through
 * SetText/SetCtrl. The page count on the title page is written last, because only then is it known
 * whether Section 3 was added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;
using PU.Views.FormsRW3_2015.Report;

namespace PU.Reporting
{
    /// <summary>
    /// Строит PDF отчёта РСВ-3 (2015): титул + Раздел 1 + (при наличии) Раздел 3.
    ///
    /// Раздельные Report (ReTitle/Re1/Re3) заполняются по именам элементов через FindControl,
    /// итоговый PDF собирает IReportRenderer.
    /// </summary>
    public class RW3_2015_ReportBuilder
    {
        private readonly IReportRenderer _renderer;

        public RW3_2015_ReportBuilder(IReportRenderer renderer)
        {
            // A null renderer is rejected here, so Build can call it without a check.
            _renderer = renderer ?? throw new ArgumentNullException(nameof(renderer));
        }

        public byte[] Build(
            FormsRW3_2015 data,
            Insurer ins,
            List<FormsRW3_2015_Razd_3> razd3)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (ins == null) throw new ArgumentNullException(nameof(ins));

            // An explicitly passed list wins, even when it is empty; only a null argument falls
            // back to the form's own collection, and then to an empty list.
            List<FormsRW3_2015_Razd_3> razd3List = razd3 ?? data.FormsRW3_2015_Razd_3?.ToList() ?? new List<FormsRW3_2015_Razd_3>();

            var reports = new List<XtraReport>();
            string regNum = Utils.ParseRegNum(ins.RegNum);
            // With no underwrite date, today's date is printed, so the date fields are never left
            // blank.
            string dateUnwr = data.DateUnderwrite.HasValue ? data.DateUnderwrite.Value.ToShortDateString() : DateTime.Now.ToShortDateString();

            // Counts the templates added below: always 2 for title and Section 1, 3 when Section 3
            // rows exist.
            int page = 0;

            // === Титул ===
            var rTitle = new RW3_2015_ReTitle();
            FillTitle(rTitle, data, ins, regNum, dateUnderwrite: dateUnwr);
            reports.Add(rTitle);
            page++;

            // === Раздел 1 ===
            var re1 = new RW3_2015_Re1();
            FillRe1(re1, data, regNum, dateUnwr);
            reports.Add(re1);
            page++;

            // === Раздел 3 ===
            if (razd3List.Count > 0)
            {
                var re3 = new RW3_2015_Re3();
                FillRe3(re3, razd3List, regNum, dateUnwr);
                reports.Add(re3);
                page++;
            }

            // Заполняем Pages в титуле (после подсчёта)
            SetText(rTitle, page.ToString(), "label26");

            return _renderer.RenderToPdf(reports);
        }

        #region Title

        private void FillTitle(RW3_2015_ReTitle r,
            FormsRW3_2015 data, Insurer ins,
            string regNum, string dateUnderwrite)
        {
            // Дата подачи
            SetText(r, dateUnderwrite, "label59", "label43", "DateUnderwrite");

            // Рег. номер
            SetText(r, regNum, "label5");

            // Корректировка, квартал, год
            SetText(r, data.CorrectionNum.ToString().PadLeft(3, '0'), "label16");
            SetText(r, data.Quarter.ToString(), "label15");
            SetText(r, data.Year.ToString(), "label14");

            // Плательщик: организация (0) или физлицо
            if ((int?)ins.TypePayer == 0)
            {
                // An organisation (TypePayer 0) shows its name and KPP; a null TypePayer does not
                // equal 0 and falls into the person branch.
                SetText(r, ins.Name?.ToString() ?? ins.NameShort ?? "", "label17");
                SetText(r, ins.KPP ?? "", "label20");
            }
            else
            {
                // Joins the name parts with spaces and trims, so a missing middle name leaves no
                // trailing space.
                SetText(r, (ins.LastName + " " + ins.FirstName + " " + ins.MiddleName).Trim(), "label17");
                SetText(r, "", "label20");
            }

            SetText(r, ins.INN?.ToString() ?? "", "label29");
            SetText(r, ins.OKWED?.ToString() ?? "", "label22");
            SetText(r, ins.PhoneContact?.ToString() ?? "", "label23");

            // Код категории плательщика
            SetText(r, data.CodeTar.ToString(), "label27");

            // Кол-во листов подтверждения / документа представителя
            SetText(r,
                data.CountConfirmDoc == null ? "" : data.CountConfirmDoc.ToString(),
                "label56", "label32");

            // Подписант
            SetText(r, data.ConfirmType.ToString(), "label35");
            // Same join-and-trim as the payer's name, applied to the signer.
            SetText(r, (data.ConfirmLastName + " " + data.ConfirmFirstName + " " + data.ConfirmMiddleName).Trim(), "label37");
            SetText(r, data.ConfirmOrgName ?? "", "label39");

            // Документ подтверждения полномочий
            SetText(r, BuildConfirmDoc(data), "label46");
        }

        /// <summary>
        /// Opens a pu6Entities context for each call, only when a document type ID is set, and
        /// builds one line: type, series and number, then an optional "Выдан" part and an optional
        /// validity period.
        /// </summary>
        private string BuildConfirmDoc(FormsRW3_2015 data)
        {
            if (!data.ConfirmDocType_ID.HasValue) return "";

            using (var db = new pu6Entities())
            {
                var dt = db.DocumentTypes.FirstOrDefault(x => x.ID == data.ConfirmDocType_ID);
                // The code "ПРОЧЕЕ" means the user's free-text document name is printed instead of
                // the code; if the type row is not found, the free-text name is used as well.
                string typeName = (dt?.Code == "ПРОЧЕЕ") ? data.ConfirmDocName : (dt?.Code ?? data.ConfirmDocName);
                string doc = typeName + " " + (data.ConfirmDocSerLat ?? "") + "  № " + (data.ConfirmDocNum.ToString());

                // The "Выдан" part appears when either the issue date or the issuer is present; a
                // missing one prints as empty.
                if (data.ConfirmDocDate.HasValue || !string.IsNullOrEmpty(data.ConfirmDocKemVyd))
                {
                    doc += " Выдан: ";
                    if (data.ConfirmDocDate.HasValue) doc += data.ConfirmDocDate.Value.ToShortDateString();
                    doc += "  " + (data.ConfirmDocKemVyd ?? "");
                }
                // Example: only an end date gives "  Действует по <date>", with no "c" part.
                if (data.ConfirmDocDateBegin.HasValue || data.ConfirmDocDateEnd.HasValue)
                {
                    doc += "  Действует";
                    if (data.ConfirmDocDateBegin.HasValue)
                        doc += " c " + data.ConfirmDocDateBegin.Value.ToShortDateString();
                    if (data.ConfirmDocDateEnd.HasValue)
                        doc += " по " + data.ConfirmDocDateEnd.Value.ToShortDateString();
                }
                return doc;
            }
        }

        #endregion

        #region Re1

        /// <summary>
        /// Writes Section 1 values into fixed table cells by name; each decimal goes through Dec
        /// and each count through Int, so a null field prints as zero.
        /// </summary>
        private void FillRe1(RW3_2015_Re1 r,
            FormsRW3_2015 data, string regNum, string dateUnderwrite)
        {
            SetText(r, dateUnderwrite, "label11", "DateUnderwrite");
            SetText(r, regNum, "label3");

            // Раздел 1.1 (колонка 3 — тариф)
            Dec(r, "tableCell9", data.s_100_0);
            Dec(r, "tableCell12", data.s_110_0);
            Dec(r, "tableCell15", data.s_111_0);
            Dec(r, "tableCell18", data.s_112_0);
            Dec(r, "tableCell21", data.s_113_0);
            Dec(r, "tableCell24", data.s_114_0);
            Dec(r, "tableCell27", data.s_120_0);
            Dec(r, "tableCell30", data.s_130_0);
            Dec(r, "tableCell33", data.s_140_0);
            Dec(r, "tableCell36", data.s_141_0);
            Dec(r, "tableCell39", data.s_142_0);
            Dec(r, "tableCell42", data.s_143_0);
            Dec(r, "tableCell45", data.s_144_0);
            Dec(r, "tableCell48", data.s_150_0);

            // Раздел 1.2 (ОПС — расчётный период по месяцам)
            Dec(r, "tableCell71", data.s_200_0);
            Dec(r, "tableCell72", data.s_200_1);
            Dec(r, "tableCell90", data.s_200_2);
            Dec(r, "tableCell98", data.s_200_3);

            Dec(r, "tableCell68", data.s_210_0);
            Dec(r, "tableCell69", data.s_210_1);
            Dec(r, "tableCell91", data.s_210_2);
            Dec(r, "tableCell99", data.s_210_3);

            Dec(r, "tableCell65", data.s_220_0);
            Dec(r, "tableCell66", data.s_220_1);
            Dec(r, "tableCell92", data.s_220_2);
            Dec(r, "tableCell100", data.s_220_3);

            // The 230 line is written as whole numbers through Int rather than as money.
            Int(r, "tableCell62", data.s_230_0);
            Int(r, "tableCell63", data.s_230_1);
            Int(r, "tableCell93", data.s_230_2);
            Int(r, "tableCell101", data.s_230_3);
        }

        #endregion

        #region Razd3

        /// <summary>
        /// Rebuilds the Section 3 table: removes old data rows, adds one numbered row per item in
        /// list order, then a total row.
        /// </summary>
        private void FillRe3(RW3_2015_Re3 r,
            List<FormsRW3_2015_Razd_3> list, string regNum, string dateUnderwrite)
        {
            // Проброс даты подачи и рег. номера (тот же шаблон что в Re1, чтобы можно было использовать любой вариант)
            SetText(r, dateUnderwrite, "label11", "DateUnderwrite");
            SetText(r, regNum, "label3");

            var table = r.FindControl("table1", true) as XRTable;
            // Without a table named table1 the method stops after the header fields, leaving
            // Section 3 with no rows.
            if (table == null) return;

            // Удаляем строки данных, оставляем шапку/заголовок
            ReportHelpers.ClearDataRows(table, headerRowCount: 3);

            // Row numbers start at 1 and follow the list order.
            int n = 1;
            foreach (var item in list)
            {
                var row = ReportHelpers.AddEmptyRow(table, 5, 20f);
                ApplyTableStyle(row);
                row.Cells[0].Text = n.ToString();
                row.Cells[1].Text = item.CodeBase.HasValue ? item.CodeBase.Value.ToString() : "";
                row.Cells[2].Text = item.Year.HasValue ? item.Year.Value.ToString() : "";
                row.Cells[3].Text = item.Month.HasValue ? item.Month.Value.ToString() : "";
                // A missing sum prints as "0.00" in its row and contributes nothing to the total
                // below.
                row.Cells[4].Text = item.SumFee.HasValue ? Classes.Utils.decToStr(item.SumFee.Value) : "0.00";
                n++;
            }

            // Строка "Итого"
            var totalRow = ReportHelpers.AddEmptyRow(table, 5, 20f);
            ApplyTableStyle(totalRow);
            // Column 1 of the total row is left empty and columns 2 and 3 hold "X".
            totalRow.Cells[0].Text = "Итого сумма перерасчета:";
            totalRow.Cells[0].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            totalRow.Cells[2].Text = "X";
            totalRow.Cells[3].Text = "X";
            // Sums only rows that have a value; with no such rows Sum returns 0.
            totalRow.Cells[4].Text = Classes.Utils.decToStr(list.Where(x => x.SumFee.HasValue).Sum(x => x.SumFee.Value));
        }

        /// <summary>
        /// Styles rows added in code to match the template: full borders, 7 pt Arial, centered
        /// text; every cell gets its own Font instance.
        /// </summary>
        private static void ApplyTableStyle(XRTableRow row)
        {
            foreach (XRTableCell cell in row.Cells)
            {
                cell.Borders = DevExpress.XtraPrinting.BorderSide.All;
                cell.BorderWidth = 1;
                cell.Font = new Font("Arial", 7);
                cell.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            }
        }

        #endregion

        #region Ctrl helpers

        /// <summary>
        /// Null decimals become 0 before formatting, so the cell always shows a number.
        /// </summary>
        private static void Dec(XtraReport report, string cellName, decimal? v) => SetCtrl(report, cellName, Utils.decToStr(v ?? 0m));
        private static void Int(XtraReport report, string cellName, long? v) => SetCtrl(report, cellName, (v ?? 0).ToString());

        /// <summary>
        /// Tries the names in order and stops at the first one that resolves to a label or table
        /// cell; this lets one call serve templates that name the same field differently. If none
        /// match, nothing is written.
        /// </summary>
        private static void SetText(XtraReport report, string value, params string[] names)
        {
            foreach (var n in names)
            {
                if (SetCtrl(report, n, value)) return;
            }
        }

        /// <summary>
        /// Finds the control anywhere in the report tree; only labels and table cells are written,
        /// and any other type, or no match, returns false so SetText tries the next name.
        /// </summary>
        private static bool SetCtrl(XtraReport report, string name, string value)
        {
            var c = report.FindControl(name, true);
            if (c is XRLabel lbl)
            {
                // Expression bindings are cleared first so the assigned text is what stays on the
                // control; errors from clearing are ignored, and a null value is written as an
                // empty string.
                try { lbl.ExpressionBindings.Clear(); } catch { }
                lbl.Text = value ?? "";
                return true;
            }
            if (c is XRTableCell cell)
            {
                try { cell.ExpressionBindings.Clear(); } catch { }
                cell.Text = value ?? "";
                return true;
            }
            return false;
        }

        #endregion
    }
}
