/*
 * Assembles DevExpress reports for several form sections by adding filled copies of designer-made
 * sub-bands to the Detail band of each section's report class. Each EFSrazdel method hides the
 * template sub-bands, appends copies built by the *_Insert helpers, and only then calls
 * CreateDocument, so the rendered pages include every added band. CopySubBand supplies the copies:
 * it writes a fresh instance of the designed report to a .repx file and reloads it into a new
 * XtraReport, so the returned band belongs to that loaded report, not to the report being printed.
 * ConvertTD turns one stored staff record and its events into the tdTable model, with text already
 * formatted for printing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PU.Models;
using Avalonia.Controls;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Drawing;

using PU.Views.FormsEFS.Report;

namespace PU.ViewModels
{

    public partial class EFS_PrintViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns a copy of Razdel21's SubBand3 for the OSS_LIST entry at staffId, with the two
        /// count labels and one table row per FormsOSS_2023_RPO item filled in; when that list is
        /// empty, the copy comes back exactly as designed.
        /// </summary>
        public SubBand SubBand3_Razdel21_Insert(int staffId)
        {
            // The band comes from a reloaded layout, so rows added to its table below leave the
            // Razdel21 template itself unchanged.
            SubBand SubBand3 = CopySubBand("Razdel21", "SubBand3");

            if (OSS_LIST[staffId].FormsOSS_2023_RPO.Any())
            {
                // The count labels come from the first RPO item only; later items add only table
                // rows.
                var rpo = OSS_LIST[staffId].FormsOSS_2023_RPO.First();

                ((SubBand3.FindControl("rabAll", true) as XRLabel)).Text = rpo.CountAll.ToString();
                (SubBand3.FindControl("rabOss", true) as XRLabel).Text = rpo.CountMO.ToString();

                // Sequence number printed in column 1, starting at 1; with three items the new
                // rows read 1, 2, 3.
                int i = 1;

                foreach (FormsOSS_2023_RPO l in OSS_LIST[staffId].FormsOSS_2023_RPO)
                {
                    // The table and its row at index 4 are looked up again on every pass. table3
                    // must have at least five rows, and rows appended here land after them, so
                    // index 4 keeps pointing at the same template row.
                    XRTable table1 = (SubBand3.FindControl("table3", true) as XRTable);
                    XRTableRow xRTableRow = new XRTableRow();
                    XRTableRow xRTableRow3 = table1.Rows[4];
                    // One new cell is made per cell of the template row, so the new row has the
                    // same column count. Columns 0 to 10 get text, and any column past 10 would
                    // stay empty.
                    for (int j = 0; j < xRTableRow3.Cells.Count; j++)
                    {
                        XRTableCell xRTableCell = new XRTableCell();
                        // Column 0 always holds the same fixed caption. Columns 2 to 10 take the
                        // item's values in the order AllPlaces, OcenkaAll, Class1, Class2,
                        // Class31, Class32, Class33, Class34, Class4.
                        switch (j)
                        {
                            case 0:
                                xRTableCell.Text = "Проведение специальной оценки условий труда";
                                break;
                            case 1:
                                xRTableCell.Text = i.ToString();
                                break;
                            case 2:
                                xRTableCell.Text = l.AllPlaces.ToString();
                                break;
                            case 3:
                                xRTableCell.Text = l.OcenkaAll.ToString();
                                break;
                            case 4:
                                xRTableCell.Text = l.Class1.ToString();
                                break;
                            case 5:
                                xRTableCell.Text = l.Class2.ToString();
                                break;
                            case 6:
                                xRTableCell.Text = l.Class31.ToString();
                                break;
                            case 7:
                                xRTableCell.Text = l.Class32.ToString();
                                break;
                            case 8:
                                xRTableCell.Text = l.Class33.ToString();
                                break;
                            case 9:
                                xRTableCell.Text = l.Class34.ToString();
                                break;
                            case 10:
                                xRTableCell.Text = l.Class4.ToString();
                                break;

                        }
                        xRTableCell.Borders = (BorderSide.Left | BorderSide.Right | BorderSide.Bottom);
                        // Copying the template cell's width keeps each new column aligned under
                        // the designed header. The cell has no top border, so it joins the bottom
                        // border of the row above.
                        xRTableCell.WidthF = xRTableRow3.Cells[j].WidthF;
                        xRTableCell.TextAlignment = TextAlignment.MiddleCenter;
                        xRTableCell.Font = new Font("Arial", 6);
                        xRTableCell.Multiline = true;
                        xRTableCell.CanShrink = true;
                        xRTableRow.Cells.Add(xRTableCell);
                    }
                    xRTableRow.CanShrink = true;
                    // Appended at the end of the table, below the template rows and any rows added
                    // on earlier passes.
                    table1.Rows.Add(xRTableRow);
                    i++;
                }
            }

            // The caller still has to add the returned band to a report's Detail band, as
            // EFSrazdel21 does.
            return SubBand3;
        }

        /// <summary>
        /// Builds the Razdel1 report for a list of staffTable entries. For each entry it prints its
        /// SubBand1 block, then all its td blocks, then its staj blocks, then its zp blocks.
        /// </summary>
        public XtraReport EFSrazdel1(List<staffTable> STATS)
        {
            // The four designed sub-bands are hidden so that only the copies appended to the
            // Detail band print.
            var rep = new Razdel1();
            (rep.FindControl("SubBand1", true) as SubBand).Visible = false;
            (rep.FindControl("SubBand2", true) as SubBand).Visible = false;
            (rep.FindControl("SubBand3", true) as SubBand).Visible = false;
            (rep.FindControl("SubBand4", true) as SubBand).Visible = false;

            // Bands are added in list order, so one entry's blocks stay together before the next
            // entry's blocks begin.
            foreach (staffTable s in STATS)
            {
                var subBand1 = SubBand1_Insert(s);
                rep.Bands[BandKind.Detail].SubBands.Add(subBand1);


                if (s.td.Count > 0)
                {
                    foreach (tdTable s2 in s.td)
                    {
                        var subBand2 = SubBand2_Insert(s2);
                        rep.Bands[BandKind.Detail].SubBands.Add(subBand2);
                    }
                }

                if (s.staj.Count > 0)
                {
                    foreach (stajTable s2 in s.staj)
                    {
                        var subBand3 = SubBand3_Insert(s2);
                        rep.Bands[BandKind.Detail].SubBands.Add(subBand3);
                    }
                }

                if (s.zp.Count > 0)
                {
                    // Zero-based position of the zp item within this entry, passed to
                    // SubBand4_Insert; it restarts at 0 for each staffTable entry.
                    int i = 0;
                    foreach (szpgosTable s2 in s.zp)
                    {
                        var subBand4 = SubBand4_Insert(s2, i);
                        rep.Bands[BandKind.Detail].SubBands.Add(subBand4);
                        i++;
                    }
                }

            }

            // Pages are rendered only after every sub-band for every entry has been added.
            rep.CreateDocument();

            return rep;
        }

        /// <summary>
        /// Fills Razdel123 with one SubBand1 copy per dnp item, followed by one SubBand2 copy per
        /// dsw item. With both lists empty, the report holds only the hidden template bands.
        /// </summary>
        private XtraReport EFSrazdel123(List<dnpTable> dnp, List<dswTable> dsw)
        {
            var rep = new Razdel123();
            (rep.FindControl("SubBand1", true) as SubBand).Visible = false;
            (rep.FindControl("SubBand2", true) as SubBand).Visible = false;

            foreach (dnpTable s in dnp)
            {
                var subBand1 = SubBand1_Razdel123_Insert(s);
                rep.Bands[BandKind.Detail].SubBands.Add(subBand1);
            }

            foreach (dswTable s in dsw)
            {
                var subBand2 = SubBand2_Razdel123_Insert(s);
                rep.Bands[BandKind.Detail].SubBands.Add(subBand2);
            }

            rep.CreateDocument();
            return rep;
        }

        /// <summary>
        /// Razdel2 always gets exactly one added band, built for the staff entry at staffId.
        /// </summary>
        private XtraReport EFSrazdel2(int staffId)
        {
            var rep = new Razdel2();
            (rep.FindControl("SubBand1", true) as SubBand).Visible = false;
            var subBand1 = SubBand1_Razdel2_Insert(staffId);
            rep.Bands[BandKind.Detail].SubBands.Add(subBand1);
            rep.CreateDocument();

            return rep;
        }

        /// <summary>
        /// Razdel21 gets three added bands for the same staffId; only the first builder receives
        /// the main window.
        /// </summary>
        private XtraReport EFSrazdel21(int staffId, Avalonia.Controls.Window _mainwindow)
        {
            var rep = new PU.Views.FormsEFS.Report.Razdel21();

            (rep.FindControl("SubBand1", true) as SubBand).Visible = false;
            (rep.FindControl("SubBand2", true) as SubBand).Visible = false;
            (rep.FindControl("SubBand3", true) as SubBand).Visible = false;

            // The order of these three Add calls is the printed order of the blocks.
            var subBand1 = SubBand1_Razdel21_Insert(staffId, _mainwindow);
            rep.Bands[BandKind.Detail].SubBands.Add(subBand1);

            var subBand2 = SubBand2_Razdel21_Insert(staffId);
            rep.Bands[BandKind.Detail].SubBands.Add(subBand2);

            var subBand3 = SubBand3_Razdel21_Insert(staffId);
            rep.Bands[BandKind.Detail].SubBands.Add(subBand3);

            rep.CreateDocument();

            return rep;
        }


        //Конвертирование тд
        private tdTable ConvertTD(FormsSZV_TD_2020_Staff item)
        {
            // Absent dates become empty strings and present ones print as dd.MM.yyyy. A state of
            // exactly 2 prints "X"; any other value prints nothing.
            var res = new tdTable()
            {
                TD = item.ID,
                STAFFID = item.StaffID,
                ZayavOProdoljDate = item.ZayavOProdoljDate == null ? "" : item.ZayavOProdoljDate.Value.ToString("dd.MM.yyyy"),
                ZayavOProdoljState = item.ZayavOProdoljState == 2 ? "X" : "",
                ZayavOPredostDate = item.ZayavOPredostDate == null ? "" : item.ZayavOPredostDate.Value.ToString("dd.MM.yyyy"),
                ZayavOPredostState = item.ZayavOPredostState == 2 ? "X" : ""
            };



            //Event's
            tdTable t;
            // t refers to the same object as res, so events added through t end up in the returned
            // value.
            t = res;

            // Event number shown in col1, counting from 1 in the order of
            // item.FormsSZV_TD_2020_Staff_Events.
            int i = 1;
            foreach (FormsSZV_TD_2020_Staff_Events events in item.FormsSZV_TD_2020_Staff_Events)
            {
                string dopInfParagraph = "";

                bool isEgov = !string.IsNullOrEmpty(events.Statya) || !string.IsNullOrEmpty(events.Punkt);

                if (isEgov)
                {
                    dopInfParagraph = (!string.IsNullOrEmpty(events.Statya) ? "\r\nСтатья " + events.Statya.Trim() : "") +
                            (!string.IsNullOrEmpty(events.Punkt) ? "\r\nПункт " + events.Punkt.Trim() : "") + " Трудового кодекса Российской Федерации";
                }
                else
                {
                    if (!string.IsNullOrEmpty(events.OsnUvolName))
                        dopInfParagraph += events.OsnUvolName.Trim() + "\r\n";
                    if (!string.IsNullOrEmpty(events.OsnUvolStartya))
                        dopInfParagraph += "Статья " + events.OsnUvolStartya.Trim() + "\r\n";
                    if (!string.IsNullOrEmpty(events.OsnUvolChyast))
                        dopInfParagraph += "Часть " + events.OsnUvolChyast.Trim() + "\r\n";
                    if (!string.IsNullOrEmpty(events.OsnUvolPunkt))
                        dopInfParagraph += "Пункт " + events.OsnUvolPunkt.Trim() + "\r\n";
                    if (!string.IsNullOrEmpty(events.OsnUvolPodPunkt))
                        dopInfParagraph += "Подпункт " + events.OsnUvolPodPunkt.Trim() + "\r\n";
                    if (!string.IsNullOrEmpty(events.OsnUvolParagraph))
                        dopInfParagraph += "Абзац " + events.OsnUvolParagraph.Trim() + "\r\n";
                    if (!string.IsNullOrEmpty(dopInfParagraph))
                        dopInfParagraph = "\r\n" + dopInfParagraph;
                }

                // The first basis document always prints. The second is appended after a blank
                // line only when OsnName2 is non-empty.
                string rasp = events.OsnName1;
                string downRasp = !string.IsNullOrEmpty(events.OsnName2) ? "\r\n\r\n" + events.OsnName2 : "";

                string rasptData = events.OsnDate1 == null ? "" : events.OsnDate1.Value.ToShortDateString();
                // The second document's date and number are also gated on OsnName2 rather than on
                // their own values, so col8, col9 and col10 keep the same line layout. For
                // example, with OsnName2 empty, a set OsnDate2 is not printed.
                string downraspData = string.IsNullOrEmpty(events.OsnName2) ? "" : "\r\n\r\n" + (events.OsnDate2 == null ? "" : events.OsnDate2.Value.ToShortDateString());

                // The series is appended only if present; for example, number "12" with series "A"
                // gives "12 Серия: A".
                string downraspNum = (!string.IsNullOrEmpty(events.OsnNum1) ? events.OsnNum1.Trim() : "") +
                        (!string.IsNullOrEmpty(events.OsnSer1) ? " Серия: " + events.OsnSer1.Trim() : "");
                string downraspNum2 = !string.IsNullOrEmpty(events.OsnName2) ? "\r\n\r\n№ " + (events.OsnNum2 ?? "").Trim() +
                     (!string.IsNullOrEmpty(events.OsnSer2) ? " Серия: " + events.OsnSer2.Trim() : "") : "";

                // col2 casts DateOfEvent, so each event needs a date. For type 3, col3 adds
                // RegNum1 and RegNum2 after the type name. col6 prefers the DictionaryGPH code,
                // falls back to KodVypFunc, then appends KodVypFuncOKZ. col7 is filled only for
                // type 5; its format puts argument 7, Prichina, right after the reason code. When
                // PrichinaID has a value, the code from DictionaryReasonFired is used and
                // OsnUvolName is left out. col11 marks annulled events and adds the annulment date
                // when known.
                t.events.Add(new tdEventTable()
                {
                    col1 = i.ToString(),
                    col2 = ((System.DateTime)events.DateOfEvent).ToShortDateString(),
                    col3 = events.FormsSZV_TD_2020_TypesOfEvents.Name +  //Прием/Перевод/Сумм
                        (events.TypesOfEvents_ID == 3 ? ", " + events.RegNum1 + ", " + events.RegNum2 : ""),
                    col4 = events.NorthRegion,
                    col5 = events.TypesOfEvents_ID != 9 && events.TypesOfEvents_ID != 10 ? //Суммирование и Смена графика не заполняется
                            string.Format("{0}{1}{2}{3}\r{4}{5}{6}", events.Dolgn, //Должность(специальность, профессия), разряд, класс (категория) квалификации
                            string.IsNullOrEmpty(events.VydPoruchRaboty) ? "" : "\r\n" + events.VydPoruchRaboty, //Вид поручаемой работы
                            string.IsNullOrEmpty(events.Department) ? "" : "\r\n" + events.Department,//Название подразделения
                            string.IsNullOrEmpty(events.Svedenia) ? "" : "\r\n" + events.Svedenia,//Дополнительная информация
                            string.IsNullOrWhiteSpace(events.Sovmestitel) ? "" : events.Sovmestitel,//Совместительство
                            events.DateFrom == null ? "" : "\r\nС - " + events.DateFrom.Value.ToShortDateString(),
                            events.DateTo == null ? "" : "\r\nПО - " + events.DateTo.Value.ToShortDateString())
                        : "",
                    col6 =
                            (events.DictionaryGPH != null ? (events.DictionaryGPH.Code + ", ") : (!string.IsNullOrWhiteSpace(events.KodVypFunc) ? events.KodVypFunc + ", " : "")) +
                            events.KodVypFuncOKZ,
                    col7 =
                            events.TypesOfEvents_ID == 5 ?
                            string.Format("Причина: {0} {7} {1} {2} {3} {4} {5} {6}", events.PrichinaID.HasValue ? events.DictionaryReasonFired.Code : "",
                            events.PrichinaID.HasValue ? "" : events.OsnUvolName, events.OsnUvolStartya, events.OsnUvolChyast, events.OsnUvolPunkt, events.OsnUvolPodPunkt, events.OsnUvolParagraph,
                            events.Prichina)
                            : "",

                    col8 = rasp + downRasp,
                    col9 = rasptData + downraspData,
                    col10 = downraspNum + downraspNum2,
                    col11 = events.Annuled == true ? "Х" +
                        (events.AnnuleDate == null ? "" : "\r\n" + events.AnnuleDate.Value.ToShortDateString())
                        : ""
                });
                i++;
            }

            return t;
        }


        /// <summary>
        /// Returns a named sub-band from a fresh copy of one of four designed reports. It saves a
        /// new instance's layout to a .repx file under the application's base directory, then loads
        /// that file into a new XtraReport, so each call yields a band apart from any report
        /// already built. An unknown report name, or a sub-band name not listed for that report,
        /// returns null.
        /// </summary>
        private SubBand CopySubBand(string ReportName, string subName)
        {
            SubBand res = null;
            switch (ReportName)
            {
                case "Razdel1":
                    {
                        var temp = new Razdel1();

                        string filename = "";
                        // The path uses each platform's separator and is set only for Windows and
                        // Linux.
                        if (OperatingSystem.IsWindows())
                            filename = AppDomain.CurrentDomain.BaseDirectory + "Temp\\Reports\\TempFiles\\Razdel1.repx";
                        if (OperatingSystem.IsLinux())
                            filename = AppDomain.CurrentDomain.BaseDirectory + "Temp/Reports/TempFiles/Razdel1.repx";

                        // Each call overwrites the same file for this report, and the next step
                        // reads it straight back, so only the layout just saved is used.
                        temp.SaveLayoutToXml(filename);


                        var newRepFile = new XtraReport();
                        newRepFile.LoadLayoutFromXml(filename);

                        // Razdel1 offers SubBand1 to SubBand4, the four bands that EFSrazdel1
                        // hides and fills.
                        switch (subName)
                        {
                            case "SubBand1":
                                res = newRepFile.FindControl("SubBand1", true) as SubBand;
                                break;
                            case "SubBand2":
                                res = newRepFile.FindControl("SubBand2", true) as SubBand;
                                break;
                            case "SubBand3":
                                res = newRepFile.FindControl("SubBand3", true) as SubBand;
                                break;
                            case "SubBand4":
                                res = newRepFile.FindControl("SubBand4", true) as SubBand;
                                break;
                        }
                        
                        break;
                    }
                // Razdel123 offers only SubBand1 and SubBand2.
                case "Razdel123":
                    {
                        var temp = new Razdel123();

                        string filename = "";
                        if (OperatingSystem.IsWindows())
                            filename = AppDomain.CurrentDomain.BaseDirectory + "Temp\\Reports\\TempFiles\\Razdel123.repx";
                        if (OperatingSystem.IsLinux())
                            filename = AppDomain.CurrentDomain.BaseDirectory + "Temp/Reports/TempFiles/Razdel123.repx";

                        temp.SaveLayoutToXml(filename);


                        var newRepFile = new XtraReport();
                        newRepFile.LoadLayoutFromXml(filename);
                        switch (subName)
                        {
                            case "SubBand1":
                                res = newRepFile.FindControl("SubBand1", true) as SubBand;
                                break;
                            case "SubBand2":
                                res = newRepFile.FindControl("SubBand2", true) as SubBand;
                                break;
                        }

                        break;
                    }
                // Razdel2 offers only SubBand1.
                case "Razdel2":
                    {
                        var temp = new Razdel2();

                        string filename = "";
                        if (OperatingSystem.IsWindows())
                            filename = AppDomain.CurrentDomain.BaseDirectory + "Temp\\Reports\\TempFiles\\Razdel2.repx";
                        if (OperatingSystem.IsLinux())
                            filename = AppDomain.CurrentDomain.BaseDirectory + "Temp/Reports/TempFiles/Razdel2.repx";

                        temp.SaveLayoutToXml(filename);


                        var newRepFile = new XtraReport();
                        newRepFile.LoadLayoutFromXml(filename);
                        switch (subName)
                        {
                            case "SubBand1":
                                res = newRepFile.FindControl("SubBand1", true) as SubBand;
                                break;
                        }
                        break;
                    }
                // Razdel21 offers SubBand1 to SubBand3, matching the three bands added in
                // EFSrazdel21.
                case "Razdel21":
                    {
                        var temp = new Razdel21();

                        string filename = "";
                        if (OperatingSystem.IsWindows())
                            filename = AppDomain.CurrentDomain.BaseDirectory + "Temp\\Reports\\TempFiles\\Razdel21.repx";
                        if (OperatingSystem.IsLinux())
                            filename = AppDomain.CurrentDomain.BaseDirectory + "Temp/Reports/TempFiles/Razdel21.repx";

                        temp.SaveLayoutToXml(filename);

                        XtraReport newRepFile = new XtraReport();
                        newRepFile.LoadLayoutFromXml(filename);

                        switch (subName)
                        {
                            case "SubBand1":
                                res = newRepFile.FindControl("SubBand1", true) as SubBand;
                                break;
                            case "SubBand2":
                                res = newRepFile.FindControl("SubBand2", true) as SubBand;
                                break;
                            case "SubBand3":
                                res = newRepFile.FindControl("SubBand3", true) as SubBand;
                                break;
                        }

                        break;
                    }

            }

            // null when no case matched, so callers that use the result directly must pass a
            // report and band name listed above.
            return res;
        }
    }
}
