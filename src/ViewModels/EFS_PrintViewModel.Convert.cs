/*
 * Converts EFS-1 form entities into plain print rows. Nested classes hold the text for each
 * printed section, and the Convert methods fill them from one form. The methods read navigation
 * properties directly, so the entities they receive must have their related rows available, and
 * ConvertDSW also queries db for its total. Values become strings here, with "X" marks for the
 * form type and running row numbers, and cells with several values are lists of singleTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using Avalonia.Threading;
using MimeKit;
using MailKit;
using MimeKit.Text;
using MailKit.Net.Pop3;
using System.ComponentModel;
using MailKit.Net.Smtp;
using System.Timers;
using Avalonia.Controls;
using System.Linq.Dynamic.Core;
using Microsoft.Win32;
using System.Drawing.Printing;
using PU.Models;
using PU.Classes;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace PU.ViewModels
{
    public partial class EFS_PrintViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds one block of service-period data for one employee, with its rows in data.
        /// </summary>
        public class stajTable
        {
            public long STAJ { get; set; }
            public long STAFFID { get; set; }
            public string year { get; set; }
            public string Ish { get; set; }
            public string NP { get; set; }
            public string NV { get; set; }
            public string Kor { get; set; }
            public string Otm { get; set; }
            public string yearKor { get; set; }
            /// <summary>
            /// Starts empty, so rows can be added without creating the list first.
            /// </summary>
            public List<stajDataTable> data { get; set; } = new List<stajDataTable>();
        }
        /// <summary>
        /// Column layers build up by inheritance: tdEventTable has col1–col11, this adds col12,
        /// oss2Table adds col13–col19, and oss1Table adds col20–col24.
        /// </summary>
        public class stajDataTable : tdEventTable
        {
            public string col12 { get; set; }
        }
        /// <summary>
        /// Holds one pay-report period for one employee: the header marks plus one row per pay
        /// record.
        /// </summary>
        public class szpgosTable
        {
            public long SZPGOS { get; set; }
            /// <summary>
            /// Every header value is text, with an empty string where a mark or correction field
            /// does not apply.
            /// </summary>
            public string year13 { get; set; }
            public string month13 { get; set; }
            public string Ish13 { get; set; }
            public string Kor13 { get; set; }
            public string Otm13 { get; set; }
            public string yearKor13 { get; set; }
            public string monthKor13 { get; set; }
            /// <summary>
            /// Insurer values repeated in each period header; tosp and oid are empty strings, not
            /// null, when unset.
            /// </summary>
            public string kto { get; set; }
            public string tosp { get; set; }
            public string oid { get; set; }
            public List<zpStaffTable> data { get; set; } = new List<zpStaffTable>();
        }
        public class zpStaffTable
        {
            public string col1 { get; set; }
            public string col2 { get; set; }
            public string col3 { get; set; }
            public string col4_1 { get; set; }
            public string col4 { get; set; }
            public string col5 { get; set; }
            public string col6 { get; set; }
            public string col7 { get; set; }
            /// <summary>
            /// Cells with several values per row are lists. ConvertSIOZP puts a single "0" entry
            /// into col8, col9, col21 and col22 when there is nothing to show, while col23 and
            /// col24 stay empty lists.
            /// </summary>
            public List<singleTable> col8 { get; set; }
            public List<singleTable> col9 { get; set; }
            public string col10 { get; set; }
            public string col11 { get; set; }
            public string col12 { get; set; }
            public string col13 { get; set; }
            public string col14 { get; set; }
            public string col15 { get; set; }
            public string col16 { get; set; }
            public string col17 { get; set; }
            public string col18 { get; set; }
            public string col19 { get; set; }
            public string col20 { get; set; }
            public List<singleTable> col21 { get; set; }
            public List<singleTable> col22 { get; set; }
            public List<singleTable> col23 { get; set; }
            public List<singleTable> col24 { get; set; }
            public string col25 { get; set; }
        }
        /// <summary>
        /// Holds one special-conditions job list form with its rows and the staff totals.
        /// </summary>
        public class dnpTable
        {
            public long DNP { get; set; }
            public string year { get; set; }
            public string Ish { get; set; }
            public string Kor { get; set; }
            public string Otm { get; set; }
            public string yearKor { get; set; }
            public string shtat { get; set; }
            public string fakt { get; set; }
            public List<dnpDataTable> data { get; set; } = new List<dnpDataTable>();
        }
        public class dnpDataTable
        {
            public string col1 { get; set; }
            public string col2 { get; set; }
            public string col3 { get; set; }
            public string col4 { get; set; }
            public string col5 { get; set; }
            public string col6 { get; set; }
            public string col7 { get; set; }
            public string col8 { get; set; }
            public string col9 { get; set; }
            /// <summary>
            /// Both lists are built from the same OUT rows in the same order, so entry n of each
            /// belongs to the same row.
            /// </summary>
            public List<singleTable> OsobUslTrudaCode { get; set; } = new List<singleTable>();
            public List<singleTable> CodePosition { get; set; } = new List<singleTable>();
        }
        public class oss1Table : oss2Table
        {
            public string col20 { get; set; }
            public string col21 { get; set; }
            public string col22 { get; set; }
            public string col23 { get; set; }
            public string col24 { get; set; }
        }
        public class oss2Table : stajDataTable
        {
            public string col13 { get; set; }
            public string col14 { get; set; }
            public string col15 { get; set; }
            public string col16 { get; set; }
            public string col17 { get; set; }
            public string col18 { get; set; }
            public string col19 { get; set; }
        }
        /// <summary>
        /// Holds one voluntary contribution payment, its per-employee rows, and Final, the total
        /// across all forms with the same payment details.
        /// </summary>
        public class dswTable
        {
            public long DSW { get; set; }
            public string Number { get; set; }
            /// <summary>
            /// Both dates are formatted with ToShortDateString, so their text follows the current
            /// culture.
            /// </summary>
            public string DatePP { get; set; }
            public string DateEx { get; set; }
            public string Year { get; set; }
            public string Final { get; set; }
            public List<dswDataTable> data { get; set; } = new List<dswDataTable>();
        }
        public class dswDataTable
        {
            public string col1 { get; set; }
            public string col2 { get; set; }
            public string col3 { get; set; }
            /// <summary>
            /// Sums are kept as nullable decimals, unlike the text cells, so a missing amount stays
            /// null.
            /// </summary>
            public decimal? col4 { get; set; }
            public decimal? col5 { get; set; }
        }
        /// <summary>
        /// Wraps one string so that a cell showing several values can be held as a list.
        /// </summary>
        public class singleTable
        {
            public string str { get; set; }
        }
        public class staffTable
        {
            public long STAFF { get; set; }
            public string LastName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string SNILS { get; set; }
            public string dateBirth { get; set; }
            public string inn { get; set; }
            public string status { get; set; }
            public string country { get; set; }
            /// <summary>
            /// One employee holds lists of labour events, service blocks and pay periods, all
            /// starting empty.
            /// </summary>
            public List<tdTable> td { get; set; } = new List<tdTable>();
            public List<stajTable> staj { get; set; } = new List<stajTable>();
            public List<szpgosTable> zp { get; set; } = new List<szpgosTable>();
        }
        public class tdEventTable
        {
            public string col1 { get; set; }
            public string col2 { get; set; }
            public string col3 { get; set; }
            public string col4 { get; set; }
            public string col5 { get; set; }
            public string col6 { get; set; }
            public string col7 { get; set; }
            public string col8 { get; set; }
            public string col9 { get; set; }
            public string col10 { get; set; }
            public string col11 { get; set; }
        }

        public class tdTable
        {
            public long TD { get; set; }
            public long STAFFID { get; set; }
            public string ZayavOProdoljDate { get; set; }
            public string ZayavOProdoljState { get; set; }
            public string ZayavOPredostDate { get; set; }
            public string ZayavOPredostState { get; set; }
            
            /// <summary>
            /// Event rows use the eleven-column layout that stajDataTable and the OSS tables
            /// extend.
            /// </summary>
            public List<tdEventTable> events { get; set; } = new List<tdEventTable>();
        }
        /// <summary>
        /// Builds the printed pay-period section for one employee from a period record. Insurer,
        /// department and dictionary navigations are read directly, so they must be loaded.
        /// </summary>
        private szpgosTable ConvertSIOZP(FormsZP_Razd_1 period, Staff staff)
        {
            // Type selects one of three X marks: 1 marks Ish13, 2 marks Kor13 and 3 marks Otm13,
            // and any other value leaves all three blank. month13 is the first two characters of
            // the months entry at index Month. monthKor13 is filled only for type 2 or 3 with
            // Year_KO set, and Month_KO is then cast to byte, so it must hold a value. yearKor13
            // is written for every type, and a null Year_KO gives an empty string.
            szpgosTable result = new szpgosTable()
            {
                SZPGOS = period.ID,
                year13 = period.Year.ToString(),
                month13 = months[period.Month].Substring(0, 2),
                Ish13 = period.Type == 1 ? "X" : "",
                Kor13 = period.Type == 2 ? "X" : "",
                Otm13 = period.Type == 3 ? "X" : "",
                yearKor13 = period.Year_KO.ToString(),
                monthKor13 = (period.Type == 3 || period.Type == 2) && period.Year_KO != null ? months[(byte)period.Month_KO].Substring(0, 2) : "",
                kto = period.FormsEFS_2023.Insurer.DictionaryOrgType.Code,
                tosp = string.IsNullOrEmpty(period.FormsEFS_2023.Insurer.TOSP) ? "" : period.FormsEFS_2023.Insurer.TOSP,
                oid = string.IsNullOrEmpty(period.FormsEFS_2023.Insurer.OID) ? "" : period.FormsEFS_2023.Insurer.OID
            };
            // Row numbers run on across every matching staff entry and every pay row beneath it,
            // so a second entry for the same employee continues at the next number instead of
            // restarting at 1.
            int orderCol1 = 1;
            // Only entries of the given employee are taken; an employee with none yields a header
            // with an empty data list.
            foreach (FormsZP_Razd_1_Staff razdStaff in period.FormsZP_Razd_1_Staff.Where(x => x.StaffID == staff.ID))
            {
                // Each pay row of the entry becomes one printed row.
                foreach (FormsZP_Razd_1_ZP zpRow in razdStaff.FormsZP_Razd_1_ZP)
                {
                    string strOid = string.IsNullOrEmpty(zpRow.Department.OID) ? "" : zpRow.Department.OID;
                    List<string> niz10col = new List<string>();
                    // Only the first rank record is read. Its present parts are joined with ";",
                    // so a rank with both codes gives "rank;code1;code2", and no parts give "".
                    if (zpRow.FormsZP_Razd_1_ZP_zvan.Any())
                    {
                        FormsZP_Razd_1_ZP_zvan zvanRow = zpRow.FormsZP_Razd_1_ZP_zvan.First();
                        if (!string.IsNullOrEmpty(zvanRow.Zvan))
                        {
                            niz10col.Add(zvanRow.Zvan);
                        }
                        // A code is read through its dictionary navigation only when the matching
                        // ID is set.
                        if (zvanRow.UchID != null)
                        {
                            niz10col.Add(zvanRow.DictionaryZvUch.Code);
                        }
                        if (zvanRow.PochID != null)
                        {
                            niz10col.Add(zvanRow.DictionaryZvPoch.Code);
                        }
                    }
                    // col2 and col3 are the period bounds of the entry in yyyy-MM-dd. col4_1 reads
                    // Exclude through the back reference from the pay row to its staff entry. col4
                    // joins department name and OID with ";", so a department without OID prints
                    // as "Name;". col14 is filled only when VredID is set, and col18 takes the
                    // Fixed value of the first payment only.
                    zpStaffTable zpStaff = new zpStaffTable()
                    {
                        col1 = orderCol1.ToString(),
                        col2 = razdStaff.Period_S.ToString("yyyy-MM-dd"),
                        col3 = razdStaff.Period_PO.ToString("yyyy-MM-dd"),
                        col4_1 = zpRow.FormsZP_Razd_1_Staff.Exclude == 1 ? "да" : "",
                        col4 = String.Join(";", zpRow.Department.Name, strOid),
                        col5 = zpRow.DictionaryPost.Code,
                        col6 = zpRow.DictionaryCategory.Code,
                        col7 = niz10col.Count() > 0 ? String.Join(";", niz10col) : "",
                        col8 = zpRow.FormsZP_Razd_1_ZP_souz.Any() ? zpRow.FormsZP_Razd_1_ZP_souz.Select(x => new singleTable() { str = x.Code }).ToList() : new List<singleTable>() { new singleTable() { str = "0" } },
                        col9 = zpRow.FormsZP_Razd_1_ZP_souz.Any() ? zpRow.FormsZP_Razd_1_ZP_souz.Select(x => new singleTable() { str = x.Num.ToString() }).ToList() : new List<singleTable>() { new singleTable() { str = "0" } },
                        col10 = zpRow.Deal_Type.ToString(),
                        col11 = zpRow.Deal_Time.ToString(),
                        col12 = zpRow.DictionaryKY.Code,
                        col13 = zpRow.Level.ToString(),
                        col14 = zpRow.VredID != null ? zpRow.SpecOcenkaUslTruda.Code : "",
                        col15 = zpRow.Attestat.ToString(),
                        col16 = Utils.decToStr(zpRow.StatEd),
                        col17 = zpRow.SysOplat.ToString(),
                        col18 = zpRow.FormsZP_Razd_1_ZP_vipl.Any() ? Utils.decToStr(zpRow.FormsZP_Razd_1_ZP_vipl.First().Fixed) : "",
                        col19 = Utils.decToStr(zpRow.RabNorm),
                        col20 = Utils.decToStr(zpRow.RabFakt),
                        col21 = zpRow.FormsZP_Razd_1_ZP_schr.Any() ? zpRow.FormsZP_Razd_1_ZP_schr.Select(x => new singleTable() { str = x.Code }).ToList() : new List<singleTable>() { new singleTable() { str = "0" } },
                        col22 = zpRow.FormsZP_Razd_1_ZP_schr.Any() ? zpRow.FormsZP_Razd_1_ZP_schr.Select(x => new singleTable() { str = x.Count.ToString(CultureInfo.InvariantCulture) }).ToList() : new List<singleTable>() { new singleTable() { str = "0" } },
                        col23 = zpRow.FormsZP_Razd_1_ZP_vipl.Select(x => new singleTable() { str = x.DictionaryViplati.Code }).ToList(),
                        col24 = zpRow.FormsZP_Razd_1_ZP_vipl.Select(x => new singleTable() { str = x.Sum.ToString(CultureInfo.InvariantCulture) }).ToList(),
                        col25 = zpRow.FormsZP_Razd_1_ZP_vipl.Select(x => x.Sum).Sum().ToString(CultureInfo.InvariantCulture)
                    };
                    // col8 and col9 list the code and number of each souz row in the same order.
                    // col23 and col24 do the same for payments, and col25 sums their Sum values,
                    // so a row with no payments gets two empty lists and "0".
                    result.data.Add(zpStaff);
                    // For two entries of the same employee with 2 and 3 pay rows, the rows are
                    // numbered 1 to 5.
                    orderCol1++;
                }
            }
            return result;
        }
        /// <summary>
        /// Builds the printed job list, numbering rows from 1 in the order the collection yields
        /// them.
        /// </summary>
        private dnpTable ConvertDNP(FormsDNP_2023 item)
        {
            // Code selects the X mark the same way as Type does in the pay section: 1 Ish, 2 Kor,
            // 3 Otm. yearKor is filled only for 2 or 3 with YearKor set.
            dnpTable result = new dnpTable() 
            { 
                DNP = item.ID,
                year = item.Year.ToString(),
                Ish = item.Code == 1 ? "X" : "",
                Kor = item.Code == 2 ? "X" : "",
                Otm = item.Code == 3 ? "X" : "",
                yearKor = (item.Code == 3 || item.Code == 2) && item.YearKor != null ? item.YearKor.ToString() : ""
            };
            int orderCol = 1;
            foreach (FormsDNP_2023_OSN dnpBasis in item.FormsDNP_2023_OSN)
            {
                // Each basis row becomes one printed row. The staff count by plan goes through
                // Utils.decToStr, while the actual count uses plain ToString. Each OUT row
                // contributes its condition code joined with UslDosrNazn by a space, so a missing
                // part leaves a stray space.
                result.data.Add(new dnpDataTable() 
                {
                    col1 = orderCol.ToString(),
                    col2 = dnpBasis.Department,
                    col3 = dnpBasis.Profession,
                    col4 = Utils.decToStr(dnpBasis.StaffCountShtat),
                    col5 = dnpBasis.StaffCountFakt.ToString(),
                    col6 = dnpBasis.VidRabotFakt,
                    col7 = dnpBasis.DocsName,
                    OsobUslTrudaCode = dnpBasis.FormsDNP_2023_OUT.Select(x => new singleTable() { str = string.Join(" ", x.OsobUslTrudaCode, x.UslDosrNazn) }).ToList(),
                    CodePosition = dnpBasis.FormsDNP_2023_OUT.Select(x => new singleTable() { str = x.CodePosition }).ToList()
                });
                orderCol++;
            }
            // Totals come from the form itself. They are not summed from the rows above, so they
            // can differ from the row figures.
            result.shtat = Utils.decToStr(item.StaffCountShtat);
            result.fakt = item.StaffCountFakt.ToString();
            return result;
        }
        /// <summary>
        /// Builds the printed payment and numbers its employees from 1. Final is the only value
        /// here that queries the database.
        /// </summary>
        private dswTable ConvertDSW(FormsDSW_2023 item)
        {
            // The query matches on payment details, not on ID. Every form sharing year, payment
            // number, payment date and execution date adds to Final, not only this one.
            dswTable result = new dswTable()
            {
                DSW = item.ID,
                Number = item.NUMBERPAYMENT,
                DatePP = item.DATEPAYMENT.ToShortDateString(),
                DateEx = item.DATEEXECUTPAYMENT.ToShortDateString(),
                Year = item.YEAR.ToString(),
                Final = Utils.decToStr(db.FormsDSW_2023_Staff.Where(x => x.FormsDSW_2023.YEAR == item.YEAR && x.FormsDSW_2023.NUMBERPAYMENT == item.NUMBERPAYMENT && x.FormsDSW_2023.DATEPAYMENT == item.DATEPAYMENT && x.FormsDSW_2023.DATEEXECUTPAYMENT == item.DATEEXECUTPAYMENT).AsEnumerable().Sum(x => (x.SUMFEEPFR_EMPLOYERS ?? 0) + (x.SUMFEEPFR_PAYER ?? 0)))
            };
            // Employees are numbered from 1 in the order FormsDSW_2023_Staff yields them.
            int orderCol1 = 1;
            foreach (FormsDSW_2023_Staff dswStaff in item.FormsDSW_2023_Staff)
            {
                // col2 joins last, first and middle names with spaces, so a missing middle name
                // leaves a trailing space. col4 and col5 keep a null sum as null, whereas Final
                // counts it as 0 after AsEnumerable moves the summing into memory. For example,
                // two forms with the same payment details, one with 100 and 50 and one with 30 and
                // no payer sum, give Final from 180.
                result.data.Add(new dswDataTable()
                {
                    col1 = orderCol1.ToString(),
                    col2 = string.Join(" ", dswStaff.Staff.LastName, dswStaff.Staff.FirstName, dswStaff.Staff.MiddleName),
                    col3 = Utils.ParseSNILS(dswStaff.Staff.InsuranceNumber),
                    col4 = dswStaff.SUMFEEPFR_EMPLOYERS ?? null,
                    col5 = dswStaff.SUMFEEPFR_PAYER ?? null
                });
                orderCol1++;
            }
            return result;
        }
    }
}
