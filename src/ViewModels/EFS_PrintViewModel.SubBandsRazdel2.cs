/*
 * Builds two sections of a DevExpress report by copying sub-band templates through CopySubBand and
 * filling their named controls. The first method writes header labels from a dswTable item and
 * then grows the table "table2". It adds one row per data entry, then a totals row under the last
 * entry. The second method fills header labels and fixed table cells from the OSS_LIST entry
 * selected by staffId. Both methods depend on the copied sub-band holding controls with exactly
 * the names looked up here. Each returns the filled sub-band without attaching it to a report.
 */
using Avalonia.Controls;
using System.Reactive;
using PU.Models;
using System.Linq;
using System.Drawing;
using System.IO;
using ReactiveUI;
using System.Data.SQLite;
using Avalonia.Threading;
using PU.Views;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using System.Data.Common;
using System.Linq.Expressions;
using System.Linq.Dynamic.Core;
using System.Net.Mail;

using Path = System.IO.Path;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

namespace PU.ViewModels
{
    public partial class EFS_PrintViewModel : ViewModelBase
    {
        /// <summary>
        /// Fills a copy of the "SubBand2" template with the item's header fields, one table row per
        /// entry in item.data, a totals row and the closing label19 text. The summed column 3 and
        /// column 4 values appear only in that totals row.
        /// </summary>
        public SubBand SubBand2_Razdel123_Insert(dswTable item)
        {
            //Создаем раздел с основными элементами
            var subBand3 = CopySubBand("Razdel123", "SubBand2");
            //Заполняем поля [header]

            (subBand3.FindControl("label7", true) as XRLabel).Text = item.Number;
            (subBand3.FindControl("label6", true) as XRLabel).Text = item.DatePP;
            (subBand3.FindControl("label13", true) as XRLabel).Text = item.DateEx;
            (subBand3.FindControl("label15", true) as XRLabel).Text = item.Year;

            // These running sums are nullable, so one entry with a null col4 or col5 makes its
            // total null for the rest of the loop, and a null total prints as an empty cell. For
            // example, col4 values 10 and 5.5 give a printed total of 15.5.
            decimal? c_dohod_total = 0;
            decimal? c_rashod_total = 0;

            // When item.data is empty, no data rows and no totals row are added, and only the
            // header labels and label19 are filled.
            foreach (var dswdata in item.data)
            {
                //Добавляем строки в основной раздел таблицы
                var tb_main = (subBand3.FindControl("table2", true) as XRTable);
                // A new row is built for every entry and appended after the rows already in the
                // template table, so entries appear in the order of item.data.
                var row = new XRTableRow();
                // The table's second row serves as the layout pattern: its cell count sets how
                // many cells each new row gets, and its cell widths are copied. The table
                // therefore needs at least two rows, and the totals row below also needs at least
                // five cells here.
                var row_t = tb_main.Rows[1];
                for (int ii = 0; ii < row_t.Cells.Count; ii++)
                {
                    var cell = new XRTableCell();
                    // Only the first five cells receive text. Any further cells in the pattern row
                    // are added with empty text but keep the shared formatting.
                    switch (ii)
                    {
                        case 0:
                            cell.Text = dswdata.col1;
                            break;
                        case 1:
                            cell.Text=dswdata.col2;
                            break;
                        case 2:
                            cell.Text = dswdata.col3;
                            break;
                        case 3:
                            // Columns 3 and 4 are printed and also added into the running totals
                            // in the same step, so the printed figures and the totals come from
                            // the same values.
                            cell.Text = dswdata.col4.ToString();
                            c_dohod_total = c_dohod_total + dswdata.col4;
                            break;
                        case 4:
                            cell.Text = dswdata.col5.ToString();
                            c_rashod_total = c_rashod_total + dswdata.col5;
                            break;
                    }
                    // Every generated cell gets left, right and bottom borders but no top border,
                    // so it joins the bottom edge of the row above into one grid.
                    cell.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
                    // The width is copied per column so that generated cells line up with the
                    // template's header columns.
                    cell.WidthF = row_t.Cells[ii].WidthF;
                    cell.TextAlignment = TextAlignment.MiddleCenter;
                    cell.Font = new Font("Arial", 6f);
                    cell.Multiline = true;
                    cell.CanShrink = true;
                    row.Cells.Add(cell);
                }
                row.CanShrink = true;
                tb_main.Rows.Add(row);

                // This check runs after the current entry's cells were added and summed, so the
                // totals already include the last entry when the totals row is built.
                if (dswdata == item.data.Last())
                {
                    // The totals row is built cell by cell with the same five column widths as the
                    // pattern row, so it aligns with the data above.
                    var row_main2 = new XRTableRow();
                    //"ВСЕГО"

                    var cell0= new XRTableCell();
                    // Only this label cell uses a bold 8-point font. The other cells in the totals
                    // row keep the 6-point data font.
                    cell0.Text="ВСЕГО"; 
                    cell0.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
                    cell0.WidthF = row_t.Cells[0].WidthF;
                    cell0.TextAlignment = TextAlignment.MiddleCenter;
                    cell0.Font = new Font("Arial", 8f, FontStyle.Bold);
                    cell0.Multiline = true;
                    cell0.CanShrink = true;
                    row_main2.Cells.Add(cell0);

                    var cell1 = new XRTableCell();
                    // The two text columns have no sum, so they show a dash instead of a value.
                    cell1.Text = "-";
                    cell1.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
                    cell1.WidthF = row_t.Cells[1].WidthF;
                    cell1.TextAlignment = TextAlignment.MiddleCenter;
                    cell1.Font = new Font("Arial", 6f);
                    cell1.Multiline = true;
                    cell1.CanShrink = true;
                    row_main2.Cells.Add(cell1);

                    var cell2 = new XRTableCell();
                    cell2.Text = "-";
                    cell2.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
                    cell2.WidthF = row_t.Cells[2].WidthF;
                    cell2.TextAlignment = TextAlignment.MiddleCenter;
                    cell2.Font = new Font("Arial", 6f);
                    cell2.Multiline = true;
                    cell2.CanShrink = true;
                    row_main2.Cells.Add(cell2);

                    var cell3 = new XRTableCell();
                    // This shows the accumulated income column total, which is empty if any
                    // entry's col4 was null.
                    cell3.Text = c_dohod_total.ToString();
                    cell3.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
                    cell3.WidthF = row_t.Cells[3].WidthF;
                    cell3.TextAlignment = TextAlignment.MiddleCenter;
                    cell3.Font = new Font("Arial", 6f);
                    cell3.Multiline = true;
                    cell3.CanShrink = true;
                    row_main2.Cells.Add(cell3);

                    var cell4 = new XRTableCell();
                    // This shows the accumulated expense column total, which is empty if any
                    // entry's col5 was null.
                    cell4.Text = c_rashod_total.ToString();
                    cell4.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
                    cell4.WidthF = row_t.Cells[4].WidthF;
                    cell4.TextAlignment = TextAlignment.MiddleCenter;
                    cell4.Font = new Font("Arial", 6f);
                    cell4.Multiline = true;
                    cell4.CanShrink = true;
                    row_main2.Cells.Add(cell4);
                    row_main2.CanShrink = true;
                    tb_main.Rows.Add(row_main2);
                }
            }

            (subBand3.FindControl("label19", true) as XRLabel).Text = item.Final;

            // The caller gets the filled copy and is responsible for placing it in a report.
            return subBand3;
        }

        /// <summary>
        /// Fills a copy of the "SubBand1" template from OSS_LIST[staffId]. The header labels
        /// receive the number, quarter code, year and four counts. Likvid and RSLgot print "X" only
        /// when they equal true, and otherwise print an empty string. The table cells receive five
        /// groups of five amounts (from start, on start, first, second, third) for the other,
        /// neobl, baza, inv and StrVz figures, each formatted with decToStr. The tariff, discount
        /// and raise go into single cells. tableCell71 gets the adjusted tariff RSTarif × (100 −
        /// RSDiscount + RSRaise) / 100 formatted with decToStr3. For example, a tariff of 0.2 with
        /// discount 10 and raise 0 gives 0.2 × 90 / 100 = 0.18.
        /// </summary>
        public SubBand SubBand1_Razdel2_Insert(int staffId)
        {
            //Создаем раздел с основными элементами
            var subBand2 = CopySubBand("Razdel2", "SubBand1");

            //Заполняем поля [header]
            (subBand2.FindControl("inn", true) as XRLabel).Text = OSS_LIST[staffId].KorNum;
            (subBand2.FindControl("label3", true) as XRLabel).Text = OSS_LIST[staffId].DictionaryKvartal.Code;
            (subBand2.FindControl("label5", true) as XRLabel).Text = OSS_LIST[staffId].Year.ToString();
            (subBand2.FindControl("label9", true) as XRLabel).Text = OSS_LIST[staffId].Likvid == true ? "X" : "";
            (subBand2.FindControl("label11", true) as XRLabel).Text = OSS_LIST[staffId].RSLgot == true ? "X" : "";
            (subBand2.FindControl("label17", true) as XRLabel).Text = OSS_LIST[staffId].CountSr.ToString();
            (subBand2.FindControl("label18", true) as XRLabel).Text = OSS_LIST[staffId].CountOSS.ToString();
            (subBand2.FindControl("label19", true) as XRLabel).Text = OSS_LIST[staffId].CountInv.ToString();
            (subBand2.FindControl("label20", true) as XRLabel).Text = OSS_LIST[staffId].CountOpas.ToString();

            (subBand2.FindControl("tableCell22", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSOtherFromStart);
            (subBand2.FindControl("tableCell23", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSOtherOnStart);
            (subBand2.FindControl("tableCell24", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSOtherFirst);
            (subBand2.FindControl("tableCell25", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSOtherSecond);
            (subBand2.FindControl("tableCell26", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSOtherThird);

            (subBand2.FindControl("tableCell29", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSNeoblFromStart);
            (subBand2.FindControl("tableCell30", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSNeoblOnStart);
            (subBand2.FindControl("tableCell31", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSNeoblFirst);
            (subBand2.FindControl("tableCell32", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSNeoblSecond);
            (subBand2.FindControl("tableCell33", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSNeoblThird);

            (subBand2.FindControl("tableCell36", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSBazaFromStart);
            (subBand2.FindControl("tableCell37", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSBazaOnStart);
            (subBand2.FindControl("tableCell38", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSBazaFirst);
            (subBand2.FindControl("tableCell39", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSBazaSecond);
            (subBand2.FindControl("tableCell40", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSBazaThird);

            (subBand2.FindControl("tableCell43", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSInvFromStart);
            (subBand2.FindControl("tableCell44", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSInvOnStart);
            (subBand2.FindControl("tableCell45", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSInvFirst);
            (subBand2.FindControl("tableCell46", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSInvSecond);
            (subBand2.FindControl("tableCell47", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSInvThird);

            (subBand2.FindControl("tableCell50", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSTarif);
            (subBand2.FindControl("tableCell57", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSDiscount);
            (subBand2.FindControl("tableCell64", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSRaise);
            (subBand2.FindControl("tableCell71", true) as XRTableCell).Text = Classes.Utils.decToStr3(OSS_LIST[staffId].RSTarif * (100 - OSS_LIST[staffId].RSDiscount + OSS_LIST[staffId].RSRaise) / 100);

            (subBand2.FindControl("tableCell78", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSStrVzFromStart);
            (subBand2.FindControl("tableCell79", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSStrVzOnStart);
            (subBand2.FindControl("tableCell80", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSStrVzFirst);
            (subBand2.FindControl("tableCell81", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSStrVzSecond);
            (subBand2.FindControl("tableCell82", true) as XRTableCell).Text = Classes.Utils.decToStr(OSS_LIST[staffId].RSStrVzThird);

            // Like the other method, this returns the copy unattached, so the caller decides where
            // the section goes.
            return subBand2;
        }

    }
}
