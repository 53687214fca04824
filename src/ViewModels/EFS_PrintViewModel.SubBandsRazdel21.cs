/*
 * Builds the two data tables of the "Razdel21" report section for one OSS_LIST entry, chosen by
 * staffId. SubBand1_Razdel21_Insert gets a sub-band from CopySubBand. It then checks the VED and
 * RPO lists, showing a message box and returning null if either check fails. Next it marks one of
 * t1..t3 by the OB type code, appends one row per VED entry to table1 and writes column totals
 * into fixed cells. SubBand2_Razdel21_Insert does the same for ISV entries in table2, with no
 * checks and no totals. Both take the column count and widths of new rows from row 4 of the
 * template table.
 */
#nullable enable
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Reactive;
using System.Security.Cryptography.X509Certificates;
using Avalonia.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using DevExpress.XtraReports.Serialization;
using DevExpress.XtraPrinting.BarCode;
using System.Xml.Serialization;

namespace PU.ViewModels;

public partial class EFS_PrintViewModel : ViewModelBase
{
    /// <summary>
    /// доп.дочерняя подчиненного "Razdel21"
    /// Вставка строк в таблицу 1
    /// </summary>
    public SubBand? SubBand1_Razdel21_Insert(int staffId, Window _mainwindow)
    {
        // Percentage base for the adjusted tariff in column 7: Tarif * (100 - Discount + Raise) /
        // 100.
        int fio = 100;
        // The sub-band is used with ! below, so CopySubBand must find "SubBand1" under "Razdel21".
        var sb = CopySubBand("Razdel21", "SubBand1");
        // This check runs only when VED entries exist, so an empty VED list passes it.
        if (OSS_LIST[staffId].FormsOSS_2023_VED.Any()) {
            // Rejects the list when every entry has SKE true, meaning no entry is the main VED
            // (SKE false).
            if (!OSS_LIST[staffId].FormsOSS_2023_VED.Any(x => x.SKE == false)) {
                
                _dialogService.ShowDialog_MessageBox(_mainwindow, "Внимание!",
                    "Для выгрузки ОСС (Раздел 2 формы ЕФС-1) при заполнении сведений об облагаемой базе требуется указать данные Основного ВЭД.",
                    "Ok");
                // A null result means the section is not produced, so callers must handle null.
                return null;
            }
        }


        // RPO entries are required whether or not VED entries exist.
        if (!OSS_LIST[staffId].FormsOSS_2023_RPO.Any()) {
            
            _dialogService.ShowDialog_MessageBox(_mainwindow, "Внимание!", "Для выгрузки ОСС (Раздел 2 формы ЕФС-1) отсутствуют сведения о результатах мед. осмотров!",
                "Ok");
            return null;
        }

        ((sb!.FindControl("t1", true) as XRLabel)!).Text = (OSS_LIST[staffId].FormsOSS_2023_VED.Any() && OSS_LIST[staffId].DictionaryOBType.Code == 1) ? "X":"";
        ((sb!.FindControl("t2", true) as XRLabel)!).Text = (OSS_LIST[staffId].FormsOSS_2023_VED.Any() && OSS_LIST[staffId].DictionaryOBType.Code == 2) ? "X":"";
        ((sb!.FindControl("t3", true) as XRLabel)!).Text = (OSS_LIST[staffId].FormsOSS_2023_VED.Any() && OSS_LIST[staffId].DictionaryOBType.Code == 3) ? "X":"";
        
        
        // Accumulators for the totals row. The numbering has gaps and does not match the cell
        // order: totalrow6 holds the IsThird sum and ends up in the last total cell, tableCell114.
        decimal totalrow1 = 0;
        decimal totalrow2 = 0;
        decimal totalrow4 = 0;
        decimal totalrow5 = 0;
        decimal totalrow6 = 0;
        decimal totalrow7 = 0;
        decimal totalrow9 = 0;
        decimal totalrow10 = 0;

        decimal totalrow12 = 0;
        decimal totalrow13 = 0;
        decimal totalrow15 = 0;
        decimal totalrow16 = 0;
        decimal totalrow18 = 0;

        decimal totalrow20 = 0;
        decimal totalrow21 = 0;
        decimal totalrow22 = 0;

        // Row counter starting at 1. It is shown only for SKE rows, but it also advances on the
        // main VED row, so an SKE row that follows a main row shows 2.
        int i = 1;
        foreach (var xxx in OSS_LIST[staffId].FormsOSS_2023_VED)
        {
            // table1 is looked up on every pass. Row 4 of the template serves only as the width
            // and column-count pattern for the new row.
            var  t = (XRTable)(sb.FindControl("table1", true) as XRTable)!;

            var rrr = new XRTableRow();
            var r = t.Rows[4];
            // Non-Inv amounts are read with .Value and must be non-null, or
            // InvalidOperationException is thrown. The Inv amounts treat null as 0.
            totalrow1 += xxx.FromStart!.Value;
            totalrow2 += (xxx.FromStartInv ?? 0);

            totalrow4 += xxx.OnStart!.Value;
            totalrow5 += (xxx.OnStartInv ?? 0); 

            totalrow7 += xxx.First!.Value;
            totalrow9 += (xxx.FirstInv ?? 0);

            totalrow10 += xxx.Second!.Value;
            totalrow12 += (xxx.SecondInv ?? 0);

            totalrow13 += xxx.Third!.Value;
            totalrow15 += (xxx.ThirdInv ?? 0);

            totalrow16 += xxx.IsFromStart!.Value;
            totalrow18 += (xxx.IsOnStart ?? 0);

            // Lifted addition yields null if any of IsFirst, IsSecond or IsThird is null, and then
            // .Value throws. All three must be set.
            totalrow20 += (xxx.IsFirst + xxx.IsSecond + xxx.IsThird)!.Value;
            totalrow21 += xxx.IsFirst!.Value;
            totalrow22 += xxx.IsSecond!.Value;
            totalrow6 += xxx.IsThird!.Value;

            // One new cell per template cell. Any index without a case below gets an empty cell.
            for (int ii = 0; ii < r.Cells.Count; ii++)
            {
                var c = new XRTableCell();
                switch (ii)
                {
                    case 0:
                        // The main VED row (SKE false) is labelled with text instead of a number.
                        // Only this row shows discount, raise and adjusted tariff; SKE rows show
                        // "x" in columns 5–7.
                        if (!xxx.SKE) {
                            c.Text = "основной ВЭД";
                        }
                        else {
                            c.Text = i.ToString();
                        }
                        break;
                    case 1:
                        c.Text = xxx.Name;
                        break;
                    case 2:
                        c.Text = xxx.OKWED;
                        break;
                    case 3:
                        c.Text = xxx.Department;
                        break;
                    case 4:
                        c.Text = Utils.decToStr(xxx.Tarif);
                        break;
                    case 5:
                        if (!xxx.SKE) {
                            // Discount prints only when positive and is formatted by plain
                            // interpolation, not decToStr.
                            c.Text = (xxx.Discount ?? 0) > 0 ? $"{xxx.Discount}" : "";
                        }
                        else {
                            c.Text = "x";
                        }
                        break;
                    case 6:
                        if (!xxx.SKE) {
                            c.Text = (xxx.Raise ?? 0) > 0 ? $"{xxx.Raise}" : "";
                        }
                        else {
                            c.Text = "x";
                        }
                        break;
                    case 7:
                        if (!xxx.SKE) {
                            // Example: Tarif 0.2, Discount 40, Raise 0 gives 0.2 * (100 - 40 + 0)
                            // / 100 = 0.12, formatted by decToStr3.
                            c.Text = Utils.decToStr3((xxx.Tarif * ((decimal)fio - (xxx.Discount ?? 0) + (xxx.Raise ?? 0))) / fio);
                        }
                        else {
                            c.Text = "x";
                        }
                        break;
                    case 8:
                        c.Text = Utils.decToStr(xxx.FromStart);
                        break;
                    case 9:
                        // Inv columns are blank when null or zero, while their base columns always
                        // go through decToStr.
                        c.Text = (xxx.FromStartInv ?? 0) > 0 ? $"{Utils.decToStr(xxx.FromStartInv)}" : "";
                        break;
                    case 10:
                        c.Text = Utils.decToStr(xxx.OnStart);
                        break;
                    case 11:
                        c.Text = (xxx.OnStartInv ?? 0) > 0 ? $"{Utils.decToStr(xxx.OnStartInv)}" : "";
                        break;
                    case 12:
                        c.Text = Utils.decToStr(xxx.First);
                        break;
                    case 13:
                        c.Text = (xxx.FirstInv ?? 0) > 0 ? $"{Utils.decToStr(xxx.FirstInv)}" : "";
                        break;
                    case 14:
                        c.Text = Utils.decToStr(xxx.Second);
                        break;
                    case 15:
                        c.Text = (xxx.SecondInv ?? 0) > 0 ? $"{Utils.decToStr(xxx.SecondInv)}" : "";
                        break;
                    case 16:
                        c.Text = Utils.decToStr(xxx.Third);
                        break;
                    case 17:
                        c.Text = (xxx.ThirdInv ?? 0) > 0 ? $"{Utils.decToStr(xxx.ThirdInv)}" : "";
                        break;
                    case 18:
                        c.Text = Utils.decToStr(xxx.IsFromStart);
                        break;
                    case 19:
                        c.Text = Utils.decToStr(xxx.IsOnStart);
                        break;
                    case 20:
                        c.Text = Utils.decToStr(xxx.IsFirst + xxx.IsSecond + xxx.IsThird);
                        break;
                    case 21:
                        c.Text = Utils.decToStr(xxx.IsFirst);
                        break;
                    case 22:
                        c.Text = Utils.decToStr(xxx.IsSecond);
                        break;
                    case 23:
                        c.Text = Utils.decToStr(xxx.IsThird);
                        break;
                }

                // No top border is set; each row relies on the bottom border of the row above it
                // to close the grid.
                c.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
                // Copying the template width keeps the new columns aligned with the header cells
                // above.
                c.WidthF = r.Cells[ii].WidthF;
                c.TextAlignment = TextAlignment.MiddleCenter;
                c.Font = new Font("Arial", 6); // размер текста
                ((XRLabel)c)!.Multiline = true;
                c.CanShrink = true;
                rrr.Cells.Add(c);
            }
            rrr.CanShrink = true;
            // New rows are appended after all existing template rows, so data appears below the
            // template rows.
            t.Rows.Add(rrr);
            i++;
        }

        ((sb.FindControl("tableCell99", true) as XRTableCell)!).Text = Utils.decToStr(totalrow1);
        ((sb.FindControl("tableCell100", true) as XRTableCell)!).Text = Utils.decToStr(totalrow2);
        ((sb.FindControl("tableCell101", true) as XRTableCell)!).Text = Utils.decToStr(totalrow4);
        ((sb.FindControl("tableCell102", true) as XRTableCell)!).Text = Utils.decToStr(totalrow5);
        ((sb.FindControl("tableCell103", true) as XRTableCell)!).Text = Utils.decToStr(totalrow7);
        ((sb.FindControl("tableCell104", true) as XRTableCell)!).Text = Utils.decToStr(totalrow9);
        ((sb.FindControl("tableCell105", true) as XRTableCell)!).Text = Utils.decToStr(totalrow10);
        ((sb.FindControl("tableCell106", true) as XRTableCell)!).Text = Utils.decToStr(totalrow12);
        ((sb.FindControl("tableCell107", true) as XRTableCell)!).Text = Utils.decToStr(totalrow13);
        ((sb.FindControl("tableCell108", true) as XRTableCell)!).Text = Utils.decToStr(totalrow15);
        ((sb.FindControl("tableCell109", true) as XRTableCell)!).Text = Utils.decToStr(totalrow16);
        ((sb.FindControl("tableCell110", true) as XRTableCell)!).Text = Utils.decToStr(totalrow18);
        ((sb.FindControl("tableCell111", true) as XRTableCell)!).Text = Utils.decToStr(totalrow20);
        ((sb.FindControl("tableCell112", true) as XRTableCell)!).Text = Utils.decToStr(totalrow21);
        ((sb.FindControl("tableCell113", true) as XRTableCell)!).Text = Utils.decToStr(totalrow22);
        ((sb.FindControl("tableCell114", true) as XRTableCell)!).Text = Utils.decToStr(totalrow6);

        // Returns the filled copy; the totals cells were set after the loop, so they cover every
        // VED entry.
        return sb;
    }

    /// <summary>
    /// доп.дочерняя подчиненного "Razdel21"
    /// Вставка строк в таблицу 2
    /// </summary>
    public SubBand SubBand2_Razdel21_Insert(int staffId)
    {
        // Same percentage base as table 1, used for the adjusted tariff in column 18.
        int fio = 100;
        // No validation here: an empty ISV list returns the sub-band with no added rows.
        var sb = CopySubBand("Razdel21", "SubBand2");

        int i = 1;
        foreach (var xxx in OSS_LIST[staffId].FormsOSS_2023_ISV)
        {
            // table2 row 4 plays the same pattern role as in table 1.
            var t = (XRTable)(sb.FindControl("table2", true) as XRTable)!;

            var rrr = new XRTableRow();
            var r = t.Rows[4];

            for (int ii = 0; ii < r.Cells.Count; ii++)
            {
                var c = new XRTableCell();
                switch (ii)
                {
                    case 0:
                        // Unlike table 1, every row is numbered sequentially from 1 with no
                        // main-row label.
                        c.Text = i.ToString();
                        break;
                    case 1:
                        c.Text = xxx.RegNum;
                        break;
                    case 2:
                        c.Text = xxx.INN;
                        break;
                    case 3:
                        c.Text = xxx.KPP;
                        break;
                    case 4:
                        c.Text = xxx.OKWED;
                        break;
                    case 5:
                        // Worker counts are written by interpolation without decToStr formatting.
                        c.Text = $"{xxx.RabAll}";
                        break;
                    case 6:
                        c.Text = $"{xxx.RabInv}";
                        break;
                    case 7:
                        // The base worker columns always print; the paired Inv columns below are
                        // blank when null or zero.
                        c.Text = Utils.decToStr(xxx.FromStartRab);
                       break;
                    case 8:
                        c.Text = (xxx.FromStartInv ?? 0) > 0 ? $"{Utils.decToStr(xxx.FromStartInv)}" : "";
                        break;
                    case 9:
                        c.Text = Utils.decToStr(xxx.FirstRab);
                        break;
                    case 10:
                        c.Text = (xxx.FirstInv ?? 0) > 0 ? $"{Utils.decToStr(xxx.FirstInv)}" : "";
                        break;
                    case 11:
                        c.Text = Utils.decToStr(xxx.SecondRab);
                        break;
                    case 12:
                        c.Text = (xxx.SecondInv ?? 0) > 0 ? $"{Utils.decToStr(xxx.SecondInv)}" : "";
                        break;
                    case 13:
                        c.Text = Utils.decToStr(xxx.ThirdRab);
                        break;
                    case 14:
                        c.Text = (xxx.ThirdInv ?? 0) > 0 ? $"{Utils.decToStr(xxx.ThirdInv)}" : "";
                        break;
                    case 15:
                        c.Text = Utils.decToStr(xxx.Tarif);
                        break;
                    case 16:
                        // Discount and raise print only when positive and go through decToStr,
                        // unlike table 1, which interpolates the raw value.
                        c.Text = (xxx.Discount ?? 0) > 0 ? $"{Utils.decToStr(xxx.Discount)}" : "";
                        break;
                    case 17:
                        c.Text = (xxx.Raise ?? 0) > 0 ? $"{Utils.decToStr(xxx.Raise)}" : "";
                        break;
                    case 18:
                        // Same formula as table 1. Example: Tarif 1.5, Discount 0, Raise 20 gives
                        // 1.5 * 120 / 100 = 1.8.
                        c.Text = Utils.decToStr3((xxx.Tarif * ((decimal)fio - (xxx.Discount ?? 0) + (xxx.Raise ?? 0))) / fio);
                        break;
                }

                // Border, width, alignment and font settings match table 1 so both tables render
                // alike.
                c.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
                c.WidthF = r.Cells[ii].WidthF;
                c.TextAlignment = TextAlignment.MiddleCenter;
                c.Font = new Font("Arial", 6); // размер текста
                ((XRLabel)c)!.Multiline = true;
                c.CanShrink = true; 
                rrr.Cells.Add(c);
            }
            rrr.CanShrink = true;
            // Rows go after the template rows; this table gets no totals.
            t.Rows.Add(rrr);
            i++;
        }

        return sb;
    }
}
