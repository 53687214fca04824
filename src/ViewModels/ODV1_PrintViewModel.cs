/*
 * Builds a PDF from report templates and opens it in the PDF viewer. It prints either the ODV-1
 * form in ODV1_Data or every record of the list chosen by TypeForm. Reports lazily yields one
 * filled template per form, using the Set, AddRow and SetInsurer helpers, which look up controls
 * by name. createReport renders each template and joins the pages into one book, exports it to
 * pathpdf and shows the result. Set haveODV, TypeForm and the data properties before calling
 * createReport.
 */
using Avalonia.Controls;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views.FormsODV1.Report;
using PU.Views.FormsSZV_KORR.Report;
using PU.Views.FormsSZV_STAJ.Report;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// Prints an ODV-1 2017 form (haveODV) or SZV-STAJ (TypeForm 1), SZV-ISH (2) or SZV-KORR (3)
    /// records to a PDF and shows it. SZV-ISH has no template of its own and is printed on the
    /// SZV-KORR one, which holds the same employee and contract data.
    /// </summary>
    public class ODV1_PrintViewModel : ViewModelBase
    {
        private IDialogService _dialogService = new DialogService();
        private Window _mainWindow;
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();

        public bool haveODV { get; set; }
        public int TypeForm { get; set; }
        public FormsODV_1_2017 ODV1_Data { get; set; }
        public List<FormsSZV_STAJ_2017> SZV_STAJ_List { get; set; } = new List<FormsSZV_STAJ_2017>();
        public List<FormsSZV_ISH_2017> SZV_ISH_List { get; set; } = new List<FormsSZV_ISH_2017>();
        public List<FormsSZV_KORR_2017> SZV_KORR_List { get; set; } = new List<FormsSZV_KORR_2017>();
        /// <summary>
        /// The PDF written by the last createReport.
        /// </summary>
        public string pathpdf { get; set; }

        public ODV1_PrintViewModel(Window window)
        {
            _mainWindow = window;
        }

        public async void createReport()
        {
            try
            {
                // The insurer comes from the ODV form when one is printed and has an InsurerID,
                // otherwise from the current Options.InsID.
                long insId = haveODV ? ODV1_Data.InsurerID ?? Options.InsID : Options.InsID;
                // A missing insurer gives an empty card, so its fields print blank instead of
                // failing.
                Insurer ins = db.Insurer.FirstOrDefault(x => x.ID == insId) ?? new Insurer();
                string regNum = Utils.ParseRegNum(ins.RegNum ?? "");
                string name = haveODV ? "ОДВ-1" : TypeForm == 3 ? "СЗВ-КОРР" : TypeForm == 2 ? "СЗВ-ИСХ" : "СЗВ-СТАЖ";
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "Report");
                Directory.CreateDirectory(dir);
                // The file name depends only on the form name and registration number, so printing
                // again for the same insurer overwrites the earlier file.
                pathpdf = Path.Combine(dir, name + "_" + regNum + ".pdf");

                using (XtraReport Book = new XtraReport())
                {
                    // Reports is an iterator, so its database queries run here, one template at a
                    // time, while the context is still in use.
                    foreach (XtraReport rep in Reports(ins, regNum))
                    {
                        rep.CreateDocument();
                        // Each template is rendered on its own and its pages are appended, so
                        // several records end up in one PDF.
                        Book.Pages.AddRange(rep.Pages);
                    }
                    await Book.ExportToPdfAsync(pathpdf, options: null);
                }
                _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pathpdf);
            }
            catch (Exception ex)
            {
                // Any failure, including in the export after the await, is only logged, and no
                // viewer opens.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private static void Set(XtraReport rep, string control, object text)
        {
            // Controls that are missing or are not labels are skipped silently; null becomes an
            // empty text.
            if (rep.FindControl(control, true) is XRLabel label) label.Text = text?.ToString() ?? "";
        }

        /// <summary>
        /// Null prints as 0.00. For example, 1234.5 prints as 1234.50, with the decimal separator
        /// of the current culture.
        /// </summary>
        private static string Sum(decimal? d) => (d ?? 0).ToString("0.00");

        /// <summary>
        /// Appends one row of texts to a table of the template.
        /// </summary>
        private static void AddRow(XtraReport rep, string table, params string[] texts)
        {
            // A template without this table gets no rows. The cells follow the order of texts, and
            // their count is not checked against the table's columns.
            if (!(rep.FindControl(table, true) is XRTable t)) return;
            XRTableRow row = new XRTableRow();
            foreach (string text in texts) row.Cells.Add(new XRTableCell { Text = text ?? "" });
            t.Rows.Add(row);
        }

        private static void SetInsurer(XtraReport rep, Insurer ins, string regNum, string suffix)
        {
            // The ODV-1 template names these controls without a suffix, while the SZV templates
            // use the suffix "2".
            Set(rep, "RegNum" + suffix, regNum);
            Set(rep, "INN" + suffix, ins.INN);
            Set(rep, "KPP" + suffix, ins.KPP);
            Set(rep, "nameShort", ins.NameShort ?? ins.Name);
        }

        private static void SetConfirm(XtraReport rep, FormsODV_1_2017 odv, DateTime date)
        {
            // With no linked form, the signer block is blank. Trim removes only the outer spaces,
            // so a missing middle name leaves no trailing space.
            Set(rep, "ConfirmFIO", odv == null ? "" : string.Join(" ", odv.ConfirmLastName, odv.ConfirmFirstName, odv.ConfirmMiddleName).Trim());
            Set(rep, "ConfirmDolgn", odv?.ConfirmDolgn);
            Set(rep, "DateFilling", date.ToString("dd.MM.yyyy"));
        }

        /// <summary>
        /// Returns null when no form matches, including a null id, and SetConfirm then leaves the
        /// signer blank.
        /// </summary>
        private FormsODV_1_2017 OdvOf(long? id) => db.FormsODV_1_2017.FirstOrDefault(x => x.ID == id);

        private static void AddStaj(XtraReport rep, IEnumerable<StajOsn> staj)
        {
            // Each base period is printed as a row, followed by its privilege rows, whose first
            // three cells are blank so that they sit under it.
            foreach (StajOsn osn in staj.OrderBy(x => x.Number))
            {
                AddRow(rep, "table3", osn.Number?.ToString(), osn.DateBegin?.ToString("dd.MM.yyyy"), osn.DateEnd?.ToString("dd.MM.yyyy"), osn.CodeBEZR == true ? "БЕЗР" : "");
                // The harmful-work code prefers KodVred_2 and falls back to KodVred_3.
                foreach (StajLgot lg in osn.StajLgot.OrderBy(x => x.Number))
                    AddRow(rep, "table3", "", "", "", lg.TerrUsl?.Code, lg.OsobUslTruda?.Code, lg.KodVred_2?.Code ?? lg.KodVred_3?.Code, lg.IschislStrahStajOsn?.Code, lg.UslDosrNazn?.Code);
            }
        }

        private IEnumerable<XtraReport> Reports(Insurer ins, string regNum)
        {
            // The ODV branch yields a single report and ends with yield break, so the TypeForm
            // switch never runs for it.
            if (haveODV)
            {
                FormsODV1_Rep rep = new FormsODV1_Rep();
                FormsODV_1_2017 odv = ODV1_Data;
                SetInsurer(rep, ins, regNum, "");
                Set(rep, "Code", odv.Code);
                Set(rep, "Year", odv.Year);
                // TypeInfo 0, 1 and 2 mark exactly one of the three boxes; any other value marks
                // none.
                Set(rep, "ishCheckBox", odv.TypeInfo == 0 ? "X" : "");
                Set(rep, "korrCheckBox", odv.TypeInfo == 1 ? "X" : "");
                Set(rep, "otmCheckBox", odv.TypeInfo == 2 ? "X" : "");
                decimal?[] s = { odv.s_0_0, odv.s_0_1, odv.s_0_2, odv.s_0_3, odv.s_1_0, odv.s_1_1, odv.s_1_2, odv.s_1_3, odv.s_2_0, odv.s_2_1, odv.s_2_2, odv.s_2_3 };
                // Maps the flat index to the cell name by row and column. For example, i = 6 fills
                // s_1_2 with odv.s_1_2.
                for (int i = 0; i < s.Length; i++)
                    if (rep.FindControl($"s_{i / 4}_{i % 4}", true) is XRTableCell cell) cell.Text = Sum(s[i]);
                // These three counts of SZV forms that point to this ODV form run as database
                // queries when the array is built.
                foreach (var (cellName, count) in new[] { ("StaffCnt_SZVStaj", db.FormsSZV_STAJ_2017.Count(x => x.FormsODV_1_2017_ID == odv.ID)),
                    ("StaffCnt_SZVIsh", db.FormsSZV_ISH_2017.Count(x => x.FormsODV_1_2017_ID == odv.ID)), ("StaffCnt_SZVKorr", db.FormsSZV_KORR_2017.Count(x => x.FormsODV_1_2017_ID == odv.ID)) })
                    if (rep.FindControl(cellName, true) is XRTableCell cell) cell.Text = count.ToString();
                Set(rep, "StaffCountOsobUslShtat", odv.StaffCountOsobUslShtat ?? 0);
                Set(rep, "StaffCountOsobUslFakt", odv.StaffCountOsobUslFakt ?? 0);
                foreach (FormsODV_1_4_2017 u in odv.FormsODV_1_4_2017)
                    AddRow(rep, "table3", u.Year.ToString(), Sum(u.OPS), Sum(u.NAKOP), Sum(u.DopTar));
                // Each row's OUT entries print in one cell as "code position" pairs joined by
                // commas, each pair trimmed when a part is missing.
                foreach (FormsODV_1_5_2017 r in odv.FormsODV_1_5_2017)
                    AddRow(rep, "table4", r.Num.ToString(), r.Department, r.Profession, r.VidRabotFakt, r.DocsName, (r.StaffCountShtat ?? 0).ToString(), (r.StaffCountFakt ?? 0).ToString(),
                        string.Join(", ", r.FormsODV_1_5_2017_OUT.Select(o => (o.OsobUslTrudaCode + " " + o.CodePosition).Trim())));
                SetConfirm(rep, odv, odv.DateFilling);
                yield return rep;
                yield break;
            }
            // A TypeForm other than 1, 2 or 3 yields no templates.
            switch (TypeForm)
            {
                case 1:
                    foreach (FormsSZV_STAJ_2017 sz in SZV_STAJ_List)
                    {
                        SZV_STAJ_Rep rep = new SZV_STAJ_Rep();
                        SetInsurer(rep, ins, regNum, "2");
                        Set(rep, "Year", sz.Year);
                        Set(rep, "ishCheckBox", sz.TypeInfo == 0 ? "X" : "");
                        Set(rep, "dopCheckBox", sz.TypeInfo == 1 ? "X" : "");
                        Set(rep, "naznCheckBox", sz.TypeInfo == 2 ? "X" : "");
                        // Any value other than 1, including null, marks the "No" box.
                        Set(rep, "OPSFeeNachYes", sz.OPSFeeNach == 1 ? "X" : "");
                        Set(rep, "OPSFeeNachNo", sz.OPSFeeNach == 1 ? "" : "X");
                        Set(rep, "DopTarFeeNachYes", sz.DopTarFeeNach == 1 ? "X" : "");
                        Set(rep, "DopTarFeeNachNo", sz.DopTarFeeNach == 1 ? "" : "X");
                        // Each SZV-STAJ record is one person, so table1 gets a single row numbered
                        // 1.
                        AddRow(rep, "table1", "1", string.Join(" ", sz.Staff.LastName, sz.Staff.FirstName, sz.Staff.MiddleName), Utils.ParseSNILS(sz.Staff.InsuranceNumber, sz.Staff.ControlNumber));
                        AddStaj(rep, sz.StajOsn);
                        SetConfirm(rep, OdvOf(sz.FormsODV_1_2017_ID), sz.DateFilling);
                        yield return rep;
                    }
                    break;
                case 2:
                    foreach (FormsSZV_ISH_2017 ish in SZV_ISH_List)
                    {
                        SZV_KORR_Rep rep = new SZV_KORR_Rep();
                        // The type label is fixed as SZV-ISH, and the payer category printed in
                        // the header is taken from the first section 4 row, or left blank if there
                        // is none.
                        SetKorrPerson(rep, ins, regNum, ish.Staff, ish.Year, ish.Code, "СЗВ-ИСХ", ish.ContractType, ish.ContractNum, ish.ContractDate, ish.DopTarCode, ish.FormsSZV_ISH_4_2017.FirstOrDefault()?.PlatCategory?.Code);
                        foreach (FormsSZV_ISH_4_2017 p in ish.FormsSZV_ISH_4_2017)
                            AddRow(rep, "table4", p.Month?.ToString(), p.PlatCategory?.Code, Sum(p.SumFeePFR), Sum(p.BaseALL), Sum(p.BaseGPD), Sum(p.SumPrevBaseALL), Sum(p.SumPrevBaseGPD));
                        AddStaj(rep, ish.StajOsn);
                        SetConfirm(rep, OdvOf(ish.FormsODV_1_2017_ID), ish.DateFilling);
                        yield return rep;
                    }
                    break;
                case 3:
                    foreach (FormsSZV_KORR_2017 korr in SZV_KORR_List)
                    {
                        SZV_KORR_Rep rep = new SZV_KORR_Rep();
                        // TypeInfo 0 to 2 picks the label, and a null TypeInfo counts as 0. An
                        // out-of-range value gives null, which prints as blank.
                        SetKorrPerson(rep, ins, regNum, korr.Staff, korr.Year, korr.Code, new[] { "Корректирующая", "Отменяющая", "Особая" }.ElementAtOrDefault(korr.TypeInfo ?? 0),
                            korr.ContractType, korr.ContractNum, korr.ContractDate, korr.DopTarCode, korr.PlatCategory?.Code);
                        // These are the details of the record being corrected, printed next to the
                        // new ones.
                        Set(rep, "YearKorr", korr.YearKorr);
                        Set(rep, "CodeKorr", korr.CodeKorr);
                        Set(rep, "RegNumKorr", korr.RegNumKorr);
                        Set(rep, "INNKorr", korr.INNKorr);
                        Set(rep, "KPPKorr", korr.KPPKorr);
                        foreach (FormsSZV_KORR_4_2017 p in korr.FormsSZV_KORR_4_2017)
                            AddRow(rep, "table4", p.Month?.ToString(), Sum(p.SumFeePFR), Sum(p.BaseALL), Sum(p.BaseGPD), Sum(p.SumPrevBaseALL), Sum(p.SumPrevBaseGPD),
                                Sum(p.SumFeeAfter2001STRAH), Sum(p.SumFeeAfter2001NAKOP), Sum(p.SumPaySTRAH), Sum(p.SumPayNAKOP), Sum(p.SumFeeTarSV));
                        foreach (FormsSZV_KORR_5_2017 p in korr.FormsSZV_KORR_5_2017)
                            AddRow(rep, "table5", p.Month?.ToString(), Sum(p.s_0), Sum(p.s_1));
                        AddStaj(rep, korr.StajOsn);
                        SetConfirm(rep, OdvOf(korr.FormsODV_1_2017_ID), korr.DateFilling);
                        yield return rep;
                    }
                    break;
            }
        }

        private void SetKorrPerson(XtraReport rep, Insurer ins, string regNum, Staff st, short year, byte code, string typeInfo, byte? contractType, string contractNum, DateTime? contractDate, string dopTarCode, string platCategory)
        {
            SetInsurer(rep, ins, regNum, "2");
            Set(rep, "Year", year);
            Set(rep, "Code", code);
            Set(rep, "TypeInfo", typeInfo);
            // Pairs of control name and value. The loop steps by two and fills only table cells,
            // so a name that is absent from the template is skipped.
            string[] cells = { "LastName", st.LastName, "FirstName", st.FirstName, "MiddleName", st.MiddleName, "SNILS", Utils.ParseSNILS(st.InsuranceNumber, st.ControlNumber),
                "ContractType", contractType == 1 ? "Трудовой" : contractType == 2 ? "ГПД" : "", "ContractNum", contractNum, "ContractDate", contractDate?.ToString("dd.MM.yyyy"),
                "DopTarCode", dopTarCode, "PlatCategory", platCategory };
            for (int i = 0; i < cells.Length; i += 2)
                if (rep.FindControl(cells[i], true) is XRTableCell cell) cell.Text = cells[i + 1] ?? "";
        }
    }
}
