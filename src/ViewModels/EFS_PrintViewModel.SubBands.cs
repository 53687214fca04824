/*
 * Builds filled-in sub-bands for a DevExpress report, one method per record type. Each Insert
 * method gets a band from CopySubBand, using a section name (Razdel1 or Razdel123) and a sub-band
 * name. It writes the record's single-value fields into labels found by name, then appends one
 * table row for each item in the record's list. The new rows take their cell count and cell widths
 * from a template row already in the band's table, so the designed layout decides how many columns
 * get filled. SubBand4_Insert also reads SIOZP_LIST by staffId to decide whether correction labels
 * are shown or hidden, and every method returns the band to its caller.
 */
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraReports.UI;


namespace PU.ViewModels
{
    public partial class EFS_PrintViewModel : ViewModelBase, INotifyPropertyChanged
    {

        /// <summary>
        /// Fills SubBand1 of section Razdel1 with a staffTable record's identity fields and adds no
        /// table rows. Each lookup below must find a label with that name. For a missing or
        /// non-label control the as-cast yields null, and the Text assignment after it then throws.
        /// </summary>
        public SubBand SubBand1_Insert(staffTable item)
        {
            // Every control below is looked up in the band returned here, by the name given in the
            // band's designer.
            SubBand newBand = CopySubBand("Razdel1", "SubBand1");

            XRControl SNILS = newBand.FindControl("SNILS", true) as XRLabel;
            SNILS.Text = item.SNILS;

            XRControl inn = newBand.FindControl("inn", true) as XRLabel;
            inn.Text = item.inn;

            XRControl LastName = newBand.FindControl("LastName", true) as XRLabel;
            LastName.Text = item.LastName;

            XRControl FirstName = newBand.FindControl("FirstName", true) as XRLabel;
            FirstName.Text = item.FirstName;

            XRControl MiddleName = newBand.FindControl("MiddleName", true) as XRLabel;
            MiddleName.Text = item.MiddleName;

            XRControl dateBirth = newBand.FindControl("dateBirth", true) as XRLabel;
            dateBirth.Text = item.dateBirth;

            XRControl status = newBand.FindControl("status", true) as XRLabel;
            status.Text = item.status;

            XRControl country = newBand.FindControl("country", true) as XRLabel;
            country.Text = item.country;

            return newBand;
        }
        /// <summary>
        /// Fills SubBand2 of Razdel1 with a tdTable record: four label fields, then one row in
        /// table1 for each entry of itemTD.events. An empty events list leaves table1 with only its
        /// designed rows.
        /// </summary>
        public SubBand SubBand2_Insert(tdTable itemTD)
        {
            // Same section as SubBand1_Insert, but a different sub-band name, so the controls
            // found below belong to the SubBand2 layout.
            SubBand newBand = CopySubBand("Razdel1", "SubBand2");


            XRControl ZayavOProdoljDate = newBand.FindControl("ZayavOProdoljDate", true) as XRLabel;
            ZayavOProdoljDate.Text = itemTD.ZayavOProdoljDate;

            // The state text goes into the control named label56, not into a control named after
            // the field. Any change here must use the name the band's designer gave that label.
            XRControl ZayavOProdoljState = newBand.FindControl("label56", true) as XRLabel;
            ZayavOProdoljState.Text = itemTD.ZayavOProdoljState;

            XRControl ZayavOPredostDate = newBand.FindControl("ZayavOPredostDate", true) as XRLabel;
            ZayavOPredostDate.Text = itemTD.ZayavOPredostDate;

            XRControl ZayavOPredostState = newBand.FindControl("ZayavOPredostState", true) as XRLabel;
            ZayavOPredostState.Text = itemTD.ZayavOPredostState;

            // Each event becomes a new row appended after the rows already in the table, so the
            // events print in list order.
            foreach (var item in itemTD.events)
            {
                XRTable xRTable1 = newBand.FindControl("table1", true) as XRTable;
                XRTableRow xRTableRow1 = new XRTableRow();
                // The third row (index 2) is the template. Its cell count sets how many cells each
                // new row gets, and its cell widths are copied so the new columns line up under
                // the header. The table must have at least three rows, or this indexer throws.
                XRTableRow tempRow1 = xRTable1.Rows[2];
                for (int i = 0; i < tempRow1.Cells.Count; i++)
                {
                    XRTableCell cell1 = new XRTableCell();
                    // Cell index i takes col(i+1), so index 0 gets col1 and index 10 gets col11.
                    // If the template row has more than 11 cells, the extra cells are added with
                    // no text. If it has fewer, the later columns are not printed.
                    switch (i)
                    {
                        case 0: { cell1.Text = item.col1; break; };
                        case 1: { cell1.Text = item.col2; break; };
                        case 2: { cell1.Text = item.col3; break; };
                        case 3: { cell1.Text = item.col4; break; };
                        case 4: { cell1.Text = item.col5; break; };
                        case 5: { cell1.Text = item.col6; break; };
                        case 6: { cell1.Text = item.col7; break; };
                        case 7: { cell1.Text = item.col8; break; };
                        case 8: { cell1.Text = item.col9; break; };
                        case 9: { cell1.Text = item.col10; break; };
                        case 10: { cell1.Text = item.col11; break; };
                    }
                    // Cells get only left, right and bottom borders. For every appended row after
                    // the first, the line above it comes from the previous appended row's bottom
                    // border, so no line is drawn twice.
                    cell1.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
                    cell1.WidthF = tempRow1.Cells[i].WidthF;
                    cell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                    // Text is 6-point Arial, since the Font(string, float) constructor measures
                    // size in points. With Multiline set, a long value wraps inside the copied
                    // width instead of widening the cell.
                    cell1.Font = new Font("Arial", 6);
                    cell1.Multiline = true;
                    // CanShrink on each cell, and on the row below, lets a row with short text
                    // take less height than its designed height.
                    cell1.CanShrink = true;
                    xRTableRow1.Cells.Add(cell1);
                }
                xRTableRow1.CanShrink = true;
                // Rows.Add places the new row after every existing row, including the template
                // row, which stays in the table.
                xRTable1.Rows.Add(xRTableRow1);

            }
            return newBand;
        }
        /// <summary>
        /// Fills SubBand3 of Razdel1 with a stajTable record: six labels, then one row in table2
        /// for each entry of itemStaj.data. It uses the same template-row scheme as
        /// SubBand2_Insert.
        /// </summary>
        public SubBand SubBand3_Insert(stajTable itemStaj)
        {
            SubBand newBand = CopySubBand("Razdel1", "SubBand3");

            // The labels are found by designer names (label12, ZayavOProdoljState, label24,
            // label28, label30, label32) that differ from the field names. This mapping is the
            // only link between each record field and its place on the band.
            XRControl year = newBand.FindControl("label12", true) as XRLabel;
            year.Text = itemStaj.year;

            XRControl Ish = newBand.FindControl("ZayavOProdoljState", true) as XRLabel;
            Ish.Text = itemStaj.Ish;

            XRControl NP = newBand.FindControl("label24", true) as XRLabel;
            NP.Text = itemStaj.NP;

            XRControl Kor = newBand.FindControl("label28", true) as XRLabel;
            Kor.Text = itemStaj.Kor;

            XRControl Otm = newBand.FindControl("label30", true) as XRLabel;
            Otm.Text = itemStaj.Otm;

            XRControl yearKor = newBand.FindControl("label32", true) as XRLabel;
            yearKor.Text = itemStaj.yearKor;


            // An empty data list leaves table2 with only its designed rows.
            foreach (var item in itemStaj.data)
            {
                XRTable xRTable1 = newBand.FindControl("table2", true) as XRTable;
                XRTableRow xRTableRow1 = new XRTableRow();
                // The third row of table2 is again the template. Up to 12 cells are filled, with
                // index 11 taking col12.
                XRTableRow tempRow1 = xRTable1.Rows[2];
                for (int i = 0; i < tempRow1.Cells.Count; i++)
                {
                    XRTableCell cell1 = new XRTableCell();
                    switch (i)
                    {
                        case 0: { cell1.Text = item.col1; break; };
                        case 1: { cell1.Text = item.col2; break; };
                        case 2: { cell1.Text = item.col3; break; };
                        case 3: { cell1.Text = item.col4; break; };
                        case 4: { cell1.Text = item.col5; break; };
                        case 5: { cell1.Text = item.col6; break; };
                        case 6: { cell1.Text = item.col7; break; };
                        case 7: { cell1.Text = item.col8; break; };
                        case 8: { cell1.Text = item.col9; break; };
                        case 9: { cell1.Text = item.col10; break; };
                        case 10: { cell1.Text = item.col11; break; };
                        case 11: { cell1.Text = item.col12; break; };
                    }
                    cell1.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
                    cell1.WidthF = tempRow1.Cells[i].WidthF;
                    cell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                    cell1.Font = new Font("Arial", 6);
                    cell1.Multiline = true;
                    cell1.CanShrink = true;
                    xRTableRow1.Cells.Add(cell1);
                }
                xRTableRow1.CanShrink = true;
                xRTable1.Rows.Add(xRTableRow1);
            }
            return newBand;
        }
        /// <summary>
        /// Fills SubBand4 of Razdel1 with a szpgosTable record. staffId must be a valid index into
        /// SIOZP_LIST, whose FormsZP_Razd_1 entry decides whether the correction month and year are
        /// shown. Table3 rows cover up to 26 columns, and several of them join a list of values
        /// into one cell.
        /// </summary>
        public SubBand SubBand4_Insert(szpgosTable itemZP, int staffId)
        {
            SubBand newBand = CopySubBand("Razdel1", "SubBand4");

            XRControl month13 = newBand.FindControl("label37", true) as XRLabel;
            month13.Text = itemZP.month13;

            XRControl year13 = newBand.FindControl("label40", true) as XRLabel;
            year13.Text = itemZP.year13;

            XRControl Ish13 = newBand.FindControl("Ish13", true) as XRLabel;
            Ish13.Text = itemZP.Ish13;

            XRControl Kor13 = newBand.FindControl("Kor13", true) as XRLabel;
            Kor13.Text = itemZP.Kor13;

            XRControl Otm13 = newBand.FindControl("Otm13", true) as XRLabel;
            Otm13.Text = itemZP.Otm13;

            // The correction fields appear only when FormsZP_Razd_1.Type is 2 or 3 and Year_KO is
            // set. Example: Type 3 with a null Year_KO goes to the inner else and hides the same
            // five controls as any other Type, such as 1.
            if (SIOZP_LIST[staffId].FormsZP_Razd_1.Type == 3 || SIOZP_LIST[staffId].FormsZP_Razd_1.Type == 2)
            {
                if ((SIOZP_LIST[staffId].FormsZP_Razd_1.Year_KO != null))
                {
                    // Only in this branch do monthKor13 and yearKor13 get text; their Visible
                    // setting is left as designed.
                    XRControl monthKor13 = newBand.FindControl("monthKor13", true) as XRLabel;
                    monthKor13.Text = itemZP.monthKor13;

                    XRControl yearKor13 = newBand.FindControl("yearKor13", true) as XRLabel;
                    yearKor13.Text = itemZP.yearKor13;
                }
                else
                {
                    // Hides the two correction values together with label47, label42 and label45.
                    // This block matches the outer else, so both paths leave the band in the same
                    // state.
                    XRControl monthKor13 = newBand.FindControl("monthKor13", true) as XRLabel;
                    monthKor13.Visible = false;

                    XRControl yearKor13 = newBand.FindControl("yearKor13", true) as XRLabel;
                    yearKor13.Visible = false;

                    XRControl label47 = newBand.FindControl("label47", true) as XRLabel;
                    label47.Visible = false;

                    XRControl label42 = newBand.FindControl("label42", true) as XRLabel;
                    label42.Visible = false;

                    XRControl label45 = newBand.FindControl("label45", true) as XRLabel;
                    label45.Visible = false;

                }
            }
            else
            {
                XRControl monthKor13 = newBand.FindControl("monthKor13", true) as XRLabel;
                monthKor13.Visible = false;

                XRControl yearKor13 = newBand.FindControl("yearKor13", true) as XRLabel;
                yearKor13.Visible = false;

                XRControl label47 = newBand.FindControl("label47", true) as XRLabel;
                label47.Visible = false;

                XRControl label42 = newBand.FindControl("label42", true) as XRLabel;
                label42.Visible = false;

                XRControl label45 = newBand.FindControl("label45", true) as XRLabel;
                label45.Visible = false;
            }

            // These three labels are set in every case, after the visibility choice, and do not
            // depend on Type.
            XRControl kto = newBand.FindControl("label49", true) as XRLabel;
            kto.Text = itemZP.kto;

            XRControl tosp = newBand.FindControl("label51", true) as XRLabel;
            tosp.Text = itemZP.tosp;

            XRControl oid = newBand.FindControl("label53", true) as XRLabel;
            oid.Text = itemZP.oid;

            // One row for each entry of itemZP.data is appended to table3. Empty data leaves only
            // the designed rows.
            foreach (var item in itemZP.data)
            {
                XRTable xRTable1 = newBand.FindControl("table3", true) as XRTable;
                XRTableRow xRTableRow1 = new XRTableRow();
                // The template is table3's third row. Its cell count, not the switch, decides how
                // many cells each row gets.
                XRTableRow tempRow1 = xRTable1.Rows[2];
                for (int i = 0; i < tempRow1.Cells.Count; i++)
                {
                    XRTableCell cell1 = new XRTableCell();
                    switch (i)
                    {
                        case 0: { cell1.Text = item.col1; break; };
                        case 1: { cell1.Text = item.col2; break; };
                        case 2: { cell1.Text = item.col3; break; };
                        // Index 3 takes col4_1, which shifts the mapping. From index 4 onward the
                        // cell index equals the column number, so index 4 takes col4 and index 25
                        // takes col25.
                        case 3: { cell1.Text = item.col4_1; break; };
                        case 4: { cell1.Text = item.col4; break; };
                        case 5: { cell1.Text = item.col5; break; };
                        case 6: { cell1.Text = item.col6; break; };
                        case 7: { cell1.Text = item.col7; break; };
                        case 8:
                            {
                                // col8 is a list whose entries' str values are joined with "; "
                                // into one cell. An empty list prints "0", and a null str prints
                                // "0" in its place. Example: entries "12", null, "7" give "12; 0;
                                // 7".
                                if (item.col8.Count == 0)
                                {
                                    cell1.Text = "0";
                                }
                                else
                                {
                                    int cc8 = 0;
                                    foreach (var item8 in item.col8)
                                    {
                                        // The first entry sets the text, and each later entry
                                        // appends a separator before its value, so no leading or
                                        // trailing "; " appears.
                                        if (cc8 == 0)
                                        {
                                            if (item8.str != null)
                                            {
                                                cell1.Text = item8.str;
                                            }
                                            else { cell1.Text = "0"; }
                                        }

                                        if (cc8 > 0)
                                        {
                                            cell1.Text += "; ";

                                            if (item8.str != null)
                                            {
                                                cell1.Text += item8.str;
                                            }
                                            else { cell1.Text += "0"; }
                                        }
                                        cc8++;
                                    }
                                }
                                break;
                            }
                        case 9:
                            {
                                // col9 is joined the same way with "; ", and an empty list prints
                                // "0".
                                if (item.col9.Count == 0)
                                {
                                    cell1.Text = "0";
                                }
                                else
                                {
                                    int cc9 = 0;
                                    foreach (var item9 in item.col9)
                                    {
                                        if (cc9 == 0)
                                        {
                                            // Each entry is compared with the string "0" rather
                                            // than null, and both branches write "0" for a "0"
                                            // entry. So each str is written as it stands: entries
                                            // "3" and "0" give "3; 0".
                                            if (item9.str != "0")
                                            {
                                                cell1.Text = item9.str;
                                            }
                                            else { cell1.Text = "0"; }
                                        }

                                        if (cc9 > 0)
                                        {
                                            cell1.Text += "; ";


                                            if (item9.str != "0")
                                            {
                                                cell1.Text += item9.str;
                                            }
                                            else { cell1.Text += "0"; }

                                        }
                                        cc9++;
                                    }
                                }
                                break;
                            }
                        case 10: { cell1.Text = item.col10; break; };
                        case 11: { cell1.Text = item.col11; break; };
                        case 12: { cell1.Text = item.col12; break; };
                        case 13: { cell1.Text = item.col13; break; };
                        case 14: { cell1.Text = item.col14; break; };
                        case 15: { cell1.Text = item.col15; break; };
                        case 16: { cell1.Text = item.col16; break; };
                        case 17: { cell1.Text = item.col17; break; };
                        case 18: { cell1.Text = item.col18; break; };
                        case 19: { cell1.Text = item.col19; break; };
                        case 20: { cell1.Text = item.col20; break; };
                        case 21:
                            {
                                // col21 follows the col8 pattern: a "; " separator, with "0" for
                                // an empty list or a null str.
                                if (item.col21.Count == 0)
                                {
                                    cell1.Text = "0";
                                }
                                else
                                {
                                    int cc21 = 0;
                                    foreach (var item21 in item.col21)
                                    {
                                        if (cc21 == 0)
                                        {
                                            if (item21.str != null)
                                            {
                                                cell1.Text = item21.str;
                                            }
                                            else { cell1.Text = "0"; }
                                        }

                                        if (cc21 > 0)
                                        {
                                            cell1.Text += "; ";
                                            if (item21.str != null)
                                            {
                                                cell1.Text += item21.str;
                                            }
                                            else { cell1.Text += "0"; }
                                        }
                                        cc21++;
                                    }
                                }
                                break;
                            }
                        case 22:
                            {
                                // col22 follows the col9 pattern, comparing each str with "0". An
                                // empty list prints "0".
                                if (item.col22.Count == 0)
                                {
                                    cell1.Text = "0";
                                }
                                else
                                {
                                    int cc22 = 0;
                                    foreach (var item22 in item.col22)
                                    {
                                        if (cc22 == 0)
                                        {
                                            if (item22.str != "0")
                                            {
                                                cell1.Text = item22.str;
                                            }
                                            else { cell1.Text = "0"; }
                                        }

                                        if (cc22 > 0)
                                        {
                                            cell1.Text += "; ";


                                            if (item22.str != "0")
                                            {
                                                cell1.Text += item22.str;
                                            }
                                            else { cell1.Text += "0"; }
                                        }
                                        cc22++;
                                    }
                                }
                                break;
                            }
                        case 23:
                            {
                                // col23 follows the col8 pattern: a "; " separator, with "0" for
                                // an empty list or a null str.
                                if (item.col23.Count == 0)
                                {
                                    cell1.Text = "0";
                                }
                                else
                                {
                                    int cc23 = 0;
                                    foreach (var item23 in item.col23)
                                    {
                                        if (cc23 == 0)
                                        {
                                            if (item23.str != null)
                                            {
                                                cell1.Text = item23.str;
                                            }
                                            else { cell1.Text = "0"; }
                                        }

                                        if (cc23 > 0)
                                        {
                                            cell1.Text += "; ";
                                            if (item23.str != null)
                                            {
                                                cell1.Text += item23.str;
                                            }
                                            else { cell1.Text += "0"; }
                                        }
                                        cc23++;
                                    }
                                }
                                break;
                            }
                        case 24:
                            {
                                // col24 follows the col9 pattern, comparing each str with "0". An
                                // empty list prints "0".
                                if (item.col24.Count == 0)
                                {
                                    cell1.Text = "0";
                                }
                                else
                                {
                                    int cc24 = 0;
                                    foreach (var item24 in item.col24)
                                    {
                                        if (cc24 == 0)
                                        {
                                            if (item24.str != "0")
                                            {
                                                cell1.Text = item24.str;
                                            }
                                            else { cell1.Text = "0"; }
                                        }

                                        if (cc24 > 0)
                                        {
                                            cell1.Text += "; ";


                                            if (item24.str != "0")
                                            {
                                                cell1.Text += item24.str;
                                            }
                                            else { cell1.Text += "0"; }

                                        }
                                        cc24++;
                                    }
                                }

                                break;
                            }
                        // Index 25 is the last mapped column. A template row with more than 26
                        // cells adds empty cells after it.
                        case 25: { cell1.Text = item.col25; break; };

                    }
                    // The same cell styling as the other tables, so rows from every sub-band print
                    // alike.
                    cell1.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
                    cell1.WidthF = tempRow1.Cells[i].WidthF;
                    cell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                    cell1.Font = new Font("Arial", 6);
                    cell1.Multiline = true;
                    cell1.CanShrink = true;
                    xRTableRow1.Cells.Add(cell1);
                }
                xRTableRow1.CanShrink = true;
                xRTable1.Rows.Add(xRTableRow1);

            }




            return newBand;
        }

        /// <summary>
        /// Fills SubBand1 of section Razdel123 with a dnpTable record: four labels, one table1 row
        /// for each entry of item.data, then the shtat and fakt labels. table1 is looked up in this
        /// band, which comes from a different section than the band SubBand2_Insert fills.
        /// </summary>
        public SubBand SubBand1_Razdel123_Insert(dnpTable item)
        {
            // Uses the section name Razdel123, while every other method here uses Razdel1.
            SubBand newBand = CopySubBand("Razdel123", "SubBand1");

            XRControl year = newBand.FindControl("label12", true) as XRLabel;
            year.Text = item.year;

            XRControl Ish = newBand.FindControl("ZayavOProdoljState", true) as XRLabel;
            Ish.Text = item.Ish;

            XRControl Kor = newBand.FindControl("label28", true) as XRLabel;
            Kor.Text = item.Kor;

            XRControl Otm = newBand.FindControl("label30", true) as XRLabel;
            Otm.Text = item.Otm;

            foreach (var itemData in item.data)
            {
                XRTable xRTable1 = newBand.FindControl("table1", true) as XRTable;
                XRTableRow xRTableRow1 = new XRTableRow();
                // Here the template is the second row (Rows[1]), so this table needs at least two
                // rows.
                XRTableRow tempRow1 = xRTable1.Rows[1];
                for (int i = 0; i < tempRow1.Cells.Count; i++)
                {
                    XRTableCell cell1 = new XRTableCell();
                    switch (i)
                    {
                        case 0: { cell1.Text = itemData.col1; break; };
                        case 1: { cell1.Text = itemData.col2; break; };
                        case 2: { cell1.Text = itemData.col3; break; };
                        case 3: { cell1.Text = itemData.col4; break; };
                        case 4: { cell1.Text = itemData.col5; break; };
                        case 5: { cell1.Text = itemData.col6; break; };
                        case 6: { cell1.Text = itemData.col7; break; };
                        case 7:
                            {
                                // OsobUslTrudaCode entries are joined with a single space, and an
                                // empty list leaves the cell blank instead of printing "0". A null
                                // str adds nothing, but its separator is still written, so "A",
                                // null, "B" gives "A  B" with two spaces.
                                if (itemData.OsobUslTrudaCode.Count == 0)
                                {
                                    cell1.Text = "";
                                }
                                else
                                {
                                    int cc7 = 0;
                                    foreach (var item7 in itemData.OsobUslTrudaCode)
                                    {
                                        if (cc7 == 0)
                                        {
                                            if (item7.str != null)
                                            {
                                                cell1.Text = item7.str;
                                            }
                                            else { cell1.Text = ""; }
                                        }

                                        if (cc7 > 0)
                                        {
                                            cell1.Text += " ";
                                            if (item7.str != null)
                                            {
                                                cell1.Text += item7.str;
                                            }
                                            else { cell1.Text += ""; }
                                        }
                                        cc7++;
                                    }
                                }
                                break;
                            }
                        case 8:
                            {
                                // CodePosition follows the same space-joined pattern as column 7,
                                // blank when the list is empty.
                                if (itemData.CodePosition.Count == 0)
                                {
                                    cell1.Text = "";
                                }
                                else
                                {
                                    int cc8 = 0;
                                    foreach (var item8 in itemData.CodePosition)
                                    {
                                        if (cc8 == 0)
                                        {
                                            if (item8.str != null)
                                            {
                                                cell1.Text = item8.str;
                                            }
                                            else { cell1.Text = ""; }
                                        }

                                        if (cc8 > 0)
                                        {
                                            cell1.Text += " ";
                                            if (item8.str != null)
                                            {
                                                cell1.Text += item8.str;
                                            }
                                            else { cell1.Text += ""; }
                                        }
                                        cc8++;
                                    }
                                }
                                break;
                            }
                    }
                    // Index 8 is the last mapped cell, so any template cells past it are added
                    // blank with this same styling.
                    cell1.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
                    cell1.WidthF = tempRow1.Cells[i].WidthF;
                    cell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                    cell1.Font = new Font("Arial", 6);
                    cell1.Multiline = true;
                    cell1.CanShrink = true;
                    xRTableRow1.Cells.Add(cell1);
                }
                xRTableRow1.CanShrink = true;
                xRTable1.Rows.Add(xRTableRow1);
            }

            // shtat and fakt go into label3 and label4 once per band, however many data rows were
            // added above.
            XRControl shtat = newBand.FindControl("label3", true) as XRLabel;
            shtat.Text = item.shtat;

            XRControl fakt = newBand.FindControl("label4", true) as XRLabel;
            fakt.Text = item.fakt;

            return newBand;
        }
    }

}
