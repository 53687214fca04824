/*
 * Builds a PDF for one FormsSZV_6 record and its Insurer by picking one of two report layouts,
 * filling their named controls with computed strings and growing a data table from a template row.
 * Build chooses the layout with IsSZV62. FillRe1 or FillRe2 then builds a map from control name to
 * a value-producing delegate, using BaseHeader and AddPeriodMarks, and passes it to
 * ReportAutoFiller.Fill. Afterwards they fill "table2" through FindDataRow, CloneRow and
 * SetRowCells. The finished report list is turned into bytes by the injected IReportRenderer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;
using PU.Views.FormsSZV_6_2010.Report;

namespace PU.Reporting
{
	public class SZV_6_ReportBuilder
	{
		/// <summary>
		/// Genitive month names indexed by Month - 1, so month 1 maps to index 0; BaseHeader uses
		/// them for the month of the filling date.
		/// </summary>
		private static readonly string[] MonthsGenitive = new string[12]
		{
			"января",
			"февраля",
			"марта",
			"апреля",
			"мая",
			"июня",
			"июля",
			"августа",
			"сентября",
			"октября",
			"ноября",
			"декабря"
		};

		/// <summary>
		/// Converts the finished report list into PDF bytes; the constructor rejects null, so Build
		/// can call it without checks.
		/// </summary>
		private readonly IReportRenderer _renderer;

		public SZV_6_ReportBuilder(IReportRenderer renderer)
		{
			_renderer = renderer ?? throw new ArgumentNullException("renderer");
		}

		/// <summary>
		/// Chooses the layout. It returns true when szv or StajOsn is null or empty, or when there
		/// is exactly one StajOsn entry with no StajLgot rows. It returns false for two or more
		/// entries, or for a single entry that carries StajLgot rows. Example: one StajOsn whose
		/// StajLgot holds 2 items gives false, so Build uses SZV_6_1_Re1.
		/// </summary>
		public static bool IsSZV62(FormsSZV_6 szv)
		{
			if (szv?.StajOsn == null || szv.StajOsn.Count == 0)
			{
				return true;
			}
			if (szv.StajOsn.Count == 1)
			{
				// Any over a one-element list, so this only tests that single entry's StajLgot.
				return !szv.StajOsn.Any((StajOsn c) => c.StajLgot != null && c.StajLgot.Any());
			}
			return false;
		}

		/// <summary>
		/// A null form yields an empty array, but a null insurer throws, because every header
		/// delegate reads ins. One 7pt style named "TableStyle" is added to the style sheet of
		/// whichever report is chosen, and the list always holds exactly one report.
		/// </summary>
		public byte[] Build(FormsSZV_6 szv, Insurer ins)
		{
			if (szv == null)
			{
				return Array.Empty<byte>();
			}
			if (ins == null)
			{
				throw new ArgumentNullException("ins");
			}
			// Parsed once here and captured by the "label13" delegate in BaseHeader.
			string regNum = Utils.ParseRegNum(ins.RegNum);
			List<XtraReport> report = new List<XtraReport>();
			XRControlStyle tableStyle = BuildTableStyle("TableStyle", 7f);
			if (IsSZV62(szv))
			{
				SZV_6_2_Re1 r = new SZV_6_2_Re1();
				r.StyleSheet.AddRange(new XRControlStyle[1] { tableStyle });
				// FillRe2 takes a list, but Build always passes a single form, so the registry
				// table gets one data row plus the totals row.
				FillRe2(r, new List<FormsSZV_6> { szv }, ins, regNum);
				report.Add(r);
			}
			else
			{
				SZV_6_1_Re1 r2 = new SZV_6_1_Re1();
				r2.StyleSheet.AddRange(new XRControlStyle[1] { tableStyle });
				FillRe1(r2, szv, ins, regNum);
				report.Add(r2);
			}
			return _renderer.RenderToPdf(report);
		}

		/// <summary>
		/// Returns the header entries shared by both layouts, keyed case-insensitively so callers
		/// may overwrite them with any casing. Day, month and year strings are computed now; the
		/// rest are read when the delegates run. DateTime.MinValue counts as "no date" and leaves
		/// all three blank. For example, a filling date of 7 March 2015 gives "07", the March name
		/// from MonthsGenitive and "2015". TypeInfoID 1, 2 or 3 puts "V" in exactly one of three
		/// boxes; any other value marks none.
		/// </summary>
		private static Dictionary<string, Func<string>> BaseHeader(FormsSZV_6 item, Insurer ins, string regNum)
		{
			DateTime dateFilling = item.DateFilling;
			string day = ((dateFilling == DateTime.MinValue) ? "" : dateFilling.Day.ToString("00", System.Globalization.CultureInfo.InvariantCulture));
			string month = ((dateFilling == DateTime.MinValue) ? "" : MonthsGenitive[dateFilling.Month - 1]);
			string year = ((dateFilling == DateTime.MinValue) ? "" : dateFilling.Year.ToString(System.Globalization.CultureInfo.InvariantCulture));
			return new Dictionary<string, Func<string>>(StringComparer.OrdinalIgnoreCase)
			{
				["label13"] = () => regNum,
				["label14"] = () => ins.NameShort ?? "",
				["label9"] = () => ins.INN ?? "",
				["label11"] = () => ins.KPP ?? "",
				["label22"] = () => ins.OKPO ?? "",
				["label18"] = () => day,
				["label19"] = () => month,
				["label20"] = () => year,
				["label41"] = () => (item.TypeInfoID == 1) ? "V" : "",
				["label43"] = () => (item.TypeInfoID == 2) ? "V" : "",
				["label45"] = () => (item.TypeInfoID == 3) ? "V" : ""
			};
		}

		/// <summary>
		/// Adds "V" marks for the reporting period. For year 2010, quarter 1 marks period2010Half,
		/// any other quarter marks period2010Year, and the other boxes and year labels are skipped.
		/// For other years, box idx is marked in both period2014 and period2014Alt, and the year is
		/// written into each year label that is given. Correction boxes are marked only when
		/// TypeInfoID &gt;= 2 and periodKorr is not null. A missing YearKorr falls back to Year for
		/// the index, and a missing QuarterKorr counts as 0. The correction year label shows
		/// YearKorr alone, blank when null.
		/// </summary>
		private static void AddPeriodMarks(Dictionary<string, Func<string>> computed, FormsSZV_6 item, string[] period2014, string year2014, string[] period2014Alt, string year2014Alt, string period2010Half, string period2010Year, string[] periodKorr, string periodKorrYear)
		{
			// Computed up front but only read in the non-2010 branch.
			int idx = PeriodBoxIndex(item.Year, item.Quarter);
			if (item.Year == 2010)
			{
				if (item.Quarter == 1)
				{
					computed[period2010Half] = () => "V";
				}
				else
				{
					computed[period2010Year] = () => "V";
				}
			}
			else
			{
				if (idx >= 0)
				{
					Mark(computed, period2014, idx);
					Mark(computed, period2014Alt, idx);
				}
				if (!string.IsNullOrEmpty(year2014))
				{
					computed[year2014] = () => item.Year.ToString();
				}
				if (!string.IsNullOrEmpty(year2014Alt))
				{
					computed[year2014Alt] = () => item.Year.ToString();
				}
			}
			if (item.TypeInfoID >= 2 && periodKorr != null)
			{
				int korrIdx = PeriodBoxIndex(item.YearKorr ?? item.Year, item.QuarterKorr ?? 0);
				if (korrIdx >= 0)
				{
					Mark(computed, periodKorr, korrIdx);
				}
				if (!string.IsNullOrEmpty(periodKorrYear))
				{
					computed[periodKorrYear] = () => item.YearKorr?.ToString() ?? "";
				}
			}
		}

		/// <summary>
		/// Quietly skips null arrays, out-of-range indexes and empty names, so callers may pass
		/// null or partly empty name arrays.
		/// </summary>
		private static void Mark(Dictionary<string, Func<string>> computed, string[] names, int idx)
		{
			if (names != null && idx >= 0 && idx < names.Length && !string.IsNullOrEmpty(names[idx]))
			{
				computed[names[idx]] = () => "V";
			}
		}

		/// <summary>
		/// Maps a year and quarter value to a box index from 0 to 3, or -1 when nothing matches.
		/// Before 2014, quarters 1 to 4 map to 0 to 3, and 0 also maps to 3. From 2014 the accepted
		/// values are 3, 6, 9 and 0, mapping to 0, 1, 2 and 3. Example: (2015, 6) gives 1, while
		/// (2015, 2) gives -1, so Mark writes nothing.
		/// </summary>
		private static int PeriodBoxIndex(int year, int quarter)
		{
			if (year < 2014)
			{
				return quarter switch
				{
					1 => 0,
					2 => 1,
					3 => 2,
					4 => 3,
					0 => 3,
					_ => -1,
				};
			}
			return quarter switch
			{
				3 => 0,
				6 => 1,
				9 => 2,
				0 => 3,
				_ => -1,
			};
		}

		/// <summary>
		/// Fills the layout with a work-history table. It adds the category and filling-date
		/// labels, and the signatory labels only when BossPrint is true. It adds period and
		/// correction marks without an alternate box set, plus a one-person summary in fixed cells.
		/// ReportAutoFiller.Fill runs on the finished map before table2 is expanded with the
		/// StajOsn rows.
		/// </summary>
		private void FillRe1(SZV_6_1_Re1 r, FormsSZV_6 item, Insurer ins, string regNum)
		{
			Dictionary<string, Func<string>> c = BaseHeader(item, ins, regNum);
			c["label69"] = () => item.PlatCategory?.Code ?? "";
			if (ins.BossPrint == true)
			{
				c["label63"] = () => ins.BossDolgn ?? "";
				c["label67"] = () => ins.BossFIO ?? "";
			}
			c["label61"] = () => (!(item.DateFilling == DateTime.MinValue)) ? item.DateFilling.ToShortDateString() : "";
			// Positional arguments are: 2014 boxes, year label, no alternate boxes or year, the
			// 2010 half and year labels, correction boxes and correction year label.
			AddPeriodMarks(c, item, new string[4] { "label49", "label51", "label53", "label48" }, "label34", null, null, "label39", "label37", new string[4] { "label26", "label28", "label30", "label32" }, "label70");
			string effFio = $"{item.Staff?.LastName} {item.Staff?.FirstName} {item.Staff?.MiddleName}".Trim();
			c["tableCell27"] = () => effFio;
			// Blank when there is no insurance number; a missing ControlNumber is passed as 0.
			c["tableCell28"] = () => (!string.IsNullOrEmpty(item.Staff?.InsuranceNumber)) ? Utils.ParseSNILS(item.Staff.InsuranceNumber, (short?)(short)(item.Staff.ControlNumber ?? 0)) : "";
			c["tableCell29"] = () => " ";
			// Null sums print through decToStr as zero, not as blank.
			c["tableCell30"] = () => Utils.decToStr((decimal?)(item.SumFeePFR_Strah ?? 0m));
			c["tableCell31"] = () => Utils.decToStr((decimal?)(item.SumPayPFR_Strah ?? 0m));
			c["tableCell32"] = () => Utils.decToStr((decimal?)(item.SumFeePFR_Nakop ?? 0m));
			c["tableCell33"] = () => Utils.decToStr((decimal?)(item.SumPayPFR_Nakop ?? 0m));
			ReportAutoFiller.Fill(r, new object[3] { item, ins, item.Staff }, null, c, false, false, false);
			if (r.FindControl("table2", true) is XRTable t)
			{
				FillStajTable(t, item.StajOsn?.ToList() ?? new List<StajOsn>());
			}
		}

		/// <summary>
		/// Fills the registry layout, taking header data from the first form, so part must not be
		/// empty (First throws). label59 shows how many forms are in part. Both period box sets are
		/// marked, but periodKorr is null, so this layout never gets correction marks.
		/// </summary>
		private void FillRe2(SZV_6_2_Re1 r, List<FormsSZV_6> part, Insurer ins, string regNum)
		{
			FormsSZV_6 t = part.First();
			Dictionary<string, Func<string>> c = BaseHeader(t, ins, regNum);
			c["label71"] = () => t.PlatCategory?.Code ?? "";
			c["label59"] = () => part.Count().ToString();
			c["label69"] = () => (!(t.DateFilling == DateTime.MinValue)) ? t.DateFilling.ToShortDateString() : "";
			if (ins.BossPrint == true)
			{
				c["label62"] = () => ins.BossDolgn ?? "";
				c["label66"] = () => ins.BossFIO ?? "";
			}
			AddPeriodMarks(c, t, new string[4] { "label27", "label29", "label31", "label72" }, "label33", new string[4] { "label49", "label51", "label53", "label48" }, "label34", "label39", "label57", null, null);
			ReportAutoFiller.Fill(r, new object[3] { t, ins, t.Staff }, null, c, false, false, false);
			if (r.FindControl("table2", true) is XRTable xrTable)
			{
				FillStaffTable(xrTable, part);
			}
		}

		/// <summary>
		/// Writes one row per form. The first form reuses the template row, and each later form
		/// gets a clone appended at the end. A totals row then sums the four amounts, counting
		/// nulls as 0. Example: three forms give rows numbered 1 to 3 plus the totals row.
		/// BeginInit and EndInit wrap all changes, and EndInit runs even if a row throws. A table
		/// with no rows is left unchanged.
		/// </summary>
		private static void FillStaffTable(XRTable table, List<FormsSZV_6> part)
		{
			XRTableRow template = FindDataRow(table, "tableRow11");
			if (template == null)
			{
				return;
			}
			table.BeginInit();
			try
			{
				int idx = 1;
				XRTableRow templateRow = template;
				foreach (FormsSZV_6 item in part)
				{
					if (idx > 1)
					{
						templateRow = CloneRow(template);
						table.Rows.Add(templateRow);
					}
					string fio = $"{item.Staff?.LastName} {item.Staff?.FirstName} {item.Staff?.MiddleName}".Trim();
					string snils = (!string.IsNullOrEmpty(item.Staff?.InsuranceNumber)) ? Utils.ParseSNILS(item.Staff.InsuranceNumber, (short?)(short)(item.Staff.ControlNumber ?? 0)) : " ";
					// Begin and end dates come only from the first StajOsn entry; a single space
					// is shown when the list is empty or the date is missing.
					string beg = ((item.StajOsn == null || !item.StajOsn.Any() || !item.StajOsn.First().DateBegin.HasValue) ? " " : item.StajOsn.First().DateBegin.Value.ToShortDateString());
					string end = ((item.StajOsn == null || !item.StajOsn.Any() || !item.StajOsn.First().DateEnd.HasValue) ? " " : item.StajOsn.First().DateEnd.Value.ToShortDateString());
					SetRowCells(templateRow, idx.ToString(), fio, snils, " ", Utils.decToStr((decimal?)(item.SumFeePFR_Strah ?? 0m)), Utils.decToStr((decimal?)(item.SumPayPFR_Strah ?? 0m)), Utils.decToStr((decimal?)(item.SumFeePFR_Nakop ?? 0m)), Utils.decToStr((decimal?)(item.SumPayPFR_Nakop ?? 0m)), beg, end);
					idx++;
				}
				// Cloned from the template, not the last data row, and appended after all data
				// rows.
				XRTableRow totalRow = CloneRow(template);
				SetRowCells(totalRow, "Всего по реестру", "", "", "", Utils.decToStr(part.Sum((FormsSZV_6 x) => x.SumFeePFR_Strah ?? 0m)), Utils.decToStr(part.Sum((FormsSZV_6 x) => x.SumPayPFR_Strah ?? 0m)), Utils.decToStr(part.Sum((FormsSZV_6 x) => x.SumFeePFR_Nakop ?? 0m)), Utils.decToStr(part.Sum((FormsSZV_6 x) => x.SumPayPFR_Nakop ?? 0m)), "", "");
				table.Rows.Add(totalRow);
			}
			finally
			{
				table.EndInit();
			}
		}

		/// <summary>
		/// Grows the work-history table. Entries are sorted by Number, with null as 0. Each entry
		/// produces one row per StajLgot, sorted the same way, or one row when it has none. The
		/// anchor row is used for the very first row and later rows are appended clones. Only the
		/// first row of each entry shows its number and dates. Example: entry A with 2 StajLgot
		/// items and entry B with none give 3 rows: A with its first item, A's second item alone,
		/// and B with blank StajLgot columns. An empty list leaves the anchor untouched.
		/// </summary>
		private static void FillStajTable(XRTable table, List<StajOsn> stajList)
		{
			XRTableRow anchor = FindDataRow(table, "tableRow11");
			if (anchor == null)
			{
				return;
			}
			List<StajOsn> sorted = stajList.OrderBy((StajOsn s) => s.Number ?? 0).ToList();
			if (sorted.Count == 0)
			{
				return;
			}
			table.BeginInit();
			try
			{
				bool usedAnchor = false;
				foreach (StajOsn staj in sorted)
				{
					List<StajLgot> rows = (staj.StajLgot ?? Enumerable.Empty<StajLgot>()).OrderBy((StajLgot x) => x.Number ?? 0).ToList();
					if (rows.Count == 0)
					{
						// Null placeholder so an entry without StajLgot items still gets one row;
						// FillStajRow leaves those columns blank.
						rows.Add(null);
					}
					for (int i = 0; i < rows.Count; i++)
					{
						XRTableRow target;
						if (!usedAnchor)
						{
							target = anchor;
							usedAnchor = true;
						}
						else
						{
							target = CloneRow(anchor);
							table.Rows.Add(target);
						}
						StajLgot lgot = rows[i];
						bool firstInBlock = i == 0;
						FillStajRow(target, firstInBlock ? staj : null, lgot);
					}
				}
			}
			finally
			{
				table.EndInit();
			}
		}

		/// <summary>
		/// Builds nine cell texts. In the "dd/MM/yyyy" format the '/' is the current culture's date
		/// separator. c3 joins the territory code and a non-zero coefficient with two spaces. c6 is
		/// "[p5][p6][p4]" only when at least one part has a value; missing numbers default to "0",
		/// and a missing code defaults to "  ", which trims to empty. Example: Strah1Param 12,
		/// Strah2Param null and no code give "[12][0][]". c8 is filled whenever UslDosrNazn is set,
		/// with the third parameter formatted by decToStr.
		/// </summary>
		private static void FillStajRow(XRTableRow row, StajOsn staj, StajLgot lgot)
		{
			string c0 = staj?.Number?.ToString() ?? "";
			string c1 = (staj?.DateBegin.HasValue ?? false) ? staj.DateBegin.Value.ToString("dd/MM/yyyy") : "";
			string c2 = (staj?.DateEnd.HasValue ?? false) ? staj.DateEnd.Value.ToString("dd/MM/yyyy") : "";
			string c3 = "";
			string c4 = "";
			string c5 = "";
			string c6 = "";
			string c7 = "";
			string c8 = "";
			if (lgot != null)
			{
				if (lgot.TerrUsl != null)
				{
					string koef = ((lgot.TerrUslKoef.HasValue && lgot.TerrUslKoef.Value != 0m) ? Utils.decToStr(lgot.TerrUslKoef.Value) : "");
					c3 = lgot.TerrUsl.Code + (string.IsNullOrEmpty(koef) ? "" : ("  " + koef));
				}
				c4 = lgot.OsobUslTruda?.Code ?? "";
				c5 = lgot.IschislStrahStajOsn?.Code ?? "";
				string p4 = lgot.IschislStrahStajDop?.Code ?? "  ";
				string p5 = (lgot.Strah1Param?.ToString()) ?? "0";
				string p6 = (lgot.Strah2Param?.ToString()) ?? "0";
				c6 = ((!string.IsNullOrEmpty(p4.Trim()) || p5 != "0" || p6 != "0") ? ("[" + p5 + "][" + p6 + "][" + p4.Trim() + "]") : "");
				if (lgot.UslDosrNazn != null)
				{
					c7 = lgot.UslDosrNazn.Code ?? "";
					string p7 = (lgot.UslDosrNazn1Param?.ToString()) ?? "0";
					string p8 = (lgot.UslDosrNazn2Param?.ToString()) ?? "0";
					string p9 = ((!lgot.UslDosrNazn3Param.HasValue) ? "0" : Utils.decToStr(lgot.UslDosrNazn3Param.Value));
					c8 = "[" + p7 + "][" + p8 + "][" + p9 + "]";
				}
			}
			SetRowCells(row, c0, c1, c2, c3, c4, c5, c6, c7, c8);
		}

		/// <summary>
		/// Returns the row whose Name matches case-insensitively, otherwise the last row. It
		/// returns null only when the table has no rows.
		/// </summary>
		private static XRTableRow FindDataRow(XRTable table, string preferredName)
		{
			for (int i = 0; i < table.Rows.Count; i++)
			{
				if (string.Equals(table.Rows[i].Name, preferredName, StringComparison.OrdinalIgnoreCase))
				{
					return table.Rows[i];
				}
			}
			if (table.Rows.Count <= 0)
			{
				return null;
			}
			return table.Rows[table.Rows.Count - 1];
		}

		/// <summary>
		/// Copies height, weight and each cell's layout properties, with empty text, into a new
		/// detached row; the caller must add it to the table.
		/// </summary>
		private static XRTableRow CloneRow(XRTableRow src)
		{
			XRTableRow row = new XRTableRow();
			row.HeightF = src.HeightF;
			row.Weight = src.Weight;
			foreach (XRTableCell cell in src.Cells)
			{
				row.Cells.Add(new XRTableCell
				{
					Weight = cell.Weight,
					Text = "",
					Borders = cell.Borders,
					BorderColor = cell.BorderColor,
					Font = cell.Font,
					TextAlignment = cell.TextAlignment,
					Padding = cell.Padding,
					Multiline = cell.Multiline,
					StyleName = cell.StyleName
				});
			}
			return row;
		}

		/// <summary>
		/// Writes values by position, stopping at the shorter of values and cells, so extra values
		/// are dropped and extra cells keep their text. Expression bindings are cleared first so
		/// they no longer produce the cell text, and any exception from Clear is swallowed. Null
		/// values become empty.
		/// </summary>
		private static void SetRowCells(XRTableRow row, params string[] values)
		{
			for (int i = 0; i < values.Length && i < row.Cells.Count; i++)
			{
				try
				{
					row.Cells[i].ExpressionBindings.Clear();
				}
				catch
				{
				}
				row.Cells[i].Text = values[i] ?? "";
			}
		}

		/// <summary>
		/// Black borders on all sides, Arial at the given size, centred text; Build passes size 7.
		/// </summary>
		private static XRControlStyle BuildTableStyle(string styleName, float fontSize)
		{
			return new XRControlStyle
			{
				Name = styleName,
				Borders = DevExpress.XtraPrinting.BorderSide.All,
				BorderColor = System.Drawing.Color.Black,
				Font = new System.Drawing.Font("Arial", fontSize),
				TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter
			};
		}
	}
}
