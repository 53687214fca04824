/*
 * Builds the printed EFS report and converts staff records into table rows. EFS_Report creates the
 * report document, then fills its labels by name from the insurer in the ins field, from an
 * optional assignee insurer loaded from db by EFS_Data.AssigneeID, and from signer and
 * filling-date data in EFS_Data. ConvertStaff copies a Staff record into a staffTable. It then
 * adds converted SZV_TD, staj and ZP section entries taken from class lists filtered by the staff
 * ID. ConvertStaj flattens a staj record's periods and their benefit lines into numbered rows.
 */
using DevExpress.XtraReports.UI;
using PU.Models;
using System;
using System.ComponentModel;
using System.Linq;

namespace PU.ViewModels
{
    public partial class EFS_PrintViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Получение печатной формы с данными
        /// </summary>
        private XtraReport EFS_Report()
        {

            // The document is created before any label is filled. Each FindControl call searches
            // nested controls and is cast to XRLabel, so every named control must exist and be a
            // label, otherwise assigning Text throws.
            Views.FormsEFS.Report.EFS rep = new Views.FormsEFS.Report.EFS();
            rep.CreateDocument();

            ((XRLabel)rep.FindControl("regNum", true)).Text = regNum;
            ((XRLabel)rep.FindControl("inn", true)).Text = ins.INN != null ? ins.INN.ToString() : "";
            ((XRLabel)rep.FindControl("kpp", true)).Text = ins.KPP != null ? ins.KPP.ToString() : "";
            ((XRLabel)rep.FindControl("okfs", true)).Text = ins.OKFS != null ? ins.OKFS.ToString() : "";
            ((XRLabel)rep.FindControl("okogu", true)).Text = ins.OKOGU != null ? ins.OKOGU.ToString() : "";
            ((XRLabel)rep.FindControl("okpo", true)).Text = ins.OKPO != null ? ins.OKPO.ToString() : "";
            ((XRLabel)rep.FindControl("okwed", true)).Text = ins.OKWED != null ? ins.OKWED.ToString() : "";
            ((XRLabel)rep.FindControl("phone", true)).Text = ins.PhoneContact != null ? ins.PhoneContact.ToString() : "";
            ((XRLabel)rep.FindControl("label16", true)).Text = ins.Mail != null ? ins.Mail.ToString().ToUpper() : "";

            //Признак нужного типа
            string nameShort = "";
            // TypePayer 0 takes the name from NameShort, falling back to Name, and fills ogrn from
            // EGRUL with kks blank. Any other value builds the name from LastName, FirstName and
            // MiddleName, and fills ogrn from EGRIP and kks from CategoryIP.
            if (ins.TypePayer == 0)
            {
                if (!string.IsNullOrEmpty(ins.NameShort))
                {
                    nameShort = ins.NameShort;
                }
                else if (!string.IsNullOrEmpty(ins.Name))
                {
                    nameShort = ins.Name;
                }
                ((XRLabel)rep.FindControl("ogrn", true)).Text = ins.EGRUL != null ? ins.EGRUL.ToString() : "";
                ((XRLabel)rep.FindControl("kks", true)).Text = "";
            }
            else
            {
                // Null parts concatenate as empty strings, so a missing MiddleName leaves a
                // trailing space and the result is never null.
                nameShort = ins.LastName + " " + ins.FirstName + " " + ins.MiddleName;
                ((XRLabel)rep.FindControl("ogrn", true)).Text = ins.EGRIP != null ? ins.EGRIP.ToString() : ""; ;
                ((XRLabel)rep.FindControl("kks", true)).Text = ins.CategoryIP != null ? ins.CategoryIP.ToString() : ""; ;
            }

            // Names longer than 255 characters are cut to their first 255. For example, a
            // 300-character name loses its last 45 characters.
            if (!string.IsNullOrEmpty(nameShort) && nameShort.Length > 255)
            {
                nameShort = nameShort.Substring(0, 255);
            }

            ((XRLabel)rep.FindControl("nameShort", true)).Text = nameShort;


            //получение данных от правопреемника

            Insurer ins2 = db.Insurer.FirstOrDefault(x => x.ID == EFS_Data.AssigneeID);
            // When no insurer matches AssigneeID, the assignee labels are left as the report
            // template defines them.
            if (ins2 != null)
            {
                ((XRLabel)rep.FindControl("regNum2", true)).Text = Classes.Utils.ParseRegNum(ins2.RegNum);
                ((XRLabel)rep.FindControl("inn2", true)).Text = ins2.INN != null ? ins2.INN.ToString() : "";
                ((XRLabel)rep.FindControl("kpp2", true)).Text = ins2.KPP != null ? ins2.KPP.ToString() : "";
                ((XRLabel)rep.FindControl("okfs2", true)).Text = ins2.OKFS != null ? ins2.OKFS.ToString() : "";
                ((XRLabel)rep.FindControl("okogu2", true)).Text = ins2.OKOGU != null ? ins2.OKOGU.ToString() : "";
                ((XRLabel)rep.FindControl("okpo2", true)).Text = ins2.OKPO != null ? ins2.OKPO.ToString() : "";
                ((XRLabel)rep.FindControl("okwed2", true)).Text = ins2.OKWED != null ? ins2.OKWED.ToString() : "";

                // Resetting here keeps the first insurer's name from reaching label20 when the
                // assignee has TypePayer 0 and both of its name fields are empty.
                nameShort = "";
                //Признак нужного типа
                if (ins2.TypePayer == 0)
                {
                    if (!string.IsNullOrEmpty(ins2.NameShort))
                    {
                        nameShort = ins2.NameShort;
                    }
                    else if (!string.IsNullOrEmpty(ins2.Name))
                    {
                        nameShort = ins2.Name;
                    }
                    ((XRLabel)rep.FindControl("ogrn2", true)).Text = ins2.EGRUL != null ? ins2.EGRUL.ToString() : "";
                    ((XRLabel)rep.FindControl("kks2", true)).Text = "";
                }
                else
                {
                    nameShort = ins2.LastName + " " + ins2.FirstName + " " + ins2.MiddleName;
                    ((XRLabel)rep.FindControl("ogrn2", true)).Text = ins2.EGRIP != null ? ins2.EGRIP.ToString() : ""; ;
                    ((XRLabel)rep.FindControl("kks2", true)).Text = ins2.CategoryIP != null ? ins2.CategoryIP.ToString() : ""; ;
                }

                // The same 255-character limit is applied to the assignee name.
                if (!string.IsNullOrEmpty(nameShort) && nameShort.Length > 255)
                {
                    nameShort = nameShort.Substring(0, 255);
                }

                ((XRLabel)rep.FindControl("label20", true)).Text = nameShort;
            }



            ((XRLabel)rep.FindControl("Post", true)).Text = EFS_Data.ConfirmDolgn.ToUpper();
            ((XRLabel)rep.FindControl("FIO", true)).Text = EFS_Data.ConfirmLastName + " " + EFS_Data.ConfirmFirstName + " " + EFS_Data.ConfirmMiddleName;
            ((XRLabel)rep.FindControl("DateFillingDay", true)).Text = EFS_Data.DateFilling.Day.ToString();
            ((XRLabel)rep.FindControl("DateFillingMonth", true)).Text = EFS_Data.DateFilling.ToString("MMMM");
            ((XRLabel)rep.FindControl("DateFillingYear", true)).Text = EFS_Data.DateFilling.Year.ToString();
            ((XRLabel)rep.FindControl("textBox164", true)).Text = "";

            // The signer's position is upper-cased without a null check, so ConfirmDolgn must be
            // set. The month is written as a full month name in the current culture's format.
            return rep;
        }


        /// <summary>
        /// SNILS is formatted by ParseSNILS with the control number defaulting to 0 when absent.
        /// The birth date uses the current culture's short date format. Status and country codes
        /// are read from related records only when their IDs are set; otherwise they are empty.
        /// </summary>
        private staffTable ConvertStaff(Staff staff)
        {
            staffTable item = new staffTable
            {
                STAFF = staff.ID,
                LastName = staff.LastName,
                FirstName = staff.FirstName,
                MiddleName = staff.MiddleName,
                SNILS = !string.IsNullOrEmpty(staff.InsuranceNumber) ? Classes.Utils.ParseSNILS(staff.InsuranceNumber.ToString(), staff.ControlNumber != null ? staff.ControlNumber.Value : (short)0) : "",
                dateBirth = staff.DateBirth != null ? ((DateTime)staff.DateBirth).ToShortDateString() : "",
                inn = !string.IsNullOrEmpty(staff.INN) ? staff.INN : "",
                status = staff.DictionaryStatusZLID != null ? staff.DictionaryStatusZL.Code : "",
                country = staff.CountriesID != null ? staff.Countries.Code : ""
            };

            // Only entries whose StaffID equals this staff member's ID are converted and added, in
            // list order.
            foreach (FormsSZV_TD_2020_Staff szvTD in SZV_TD_2020_List.Where(x => x.StaffID == staff.ID))
            {
                item.td.Add(ConvertTD(szvTD));
            }

            foreach (FormsSZV_STAJ_2023 stajItem in STAJ_LIST.Where(x => x.StaffID == staff.ID))
            {
                item.staj.Add(ConvertStaj(stajItem));
            }

            // Each ZP entry of this staff member is mapped to its parent FormsZP_Razd_1. Distinct
            // then converts a section referenced by several entries only once, under that type's
            // default equality.
            foreach (FormsZP_Razd_1 SIOZP in SIOZP_LIST.Where(x => x.StaffID == staff.ID).Select(x => x.FormsZP_Razd_1).Distinct())
            {
                item.zp.Add(ConvertSIOZP(SIOZP, staff));
            }

            return item;
        }


        /// <summary>
        /// Codes 1 to 5 each mark exactly one of the five columns with "X", and any other code
        /// leaves all five blank. The correction year is filled only for codes 3 and 4 when YearKor
        /// has a value.
        /// </summary>
        private stajTable ConvertStaj(FormsSZV_STAJ_2023 item)
        {
            stajTable findItem = new stajTable
            {
                STAJ = item.ID,
                STAFFID = item.StaffID,
                year = item.Year.ToString(),
                Ish = item.Code == 1 ? "X" : "",
                NP = item.Code == 2 ? "X" : "",
                Kor = item.Code == 3 ? "X" : "",
                Otm = item.Code == 4 ? "X" : "",
                NV = item.Code == 5 ? "X" : "",
                yearKor = (item.Code == 3 || item.Code == 4) && item.YearKor != null ? item.YearKor.ToString() : ""
            };

            // The row counter runs across all periods without restarting. For example, periods
            // with two benefit lines and with none give rows 1, 2 and 3.
            int i = 1;
            // Periods are ordered by Number, while benefit lines within a period keep their
            // collection order.
            foreach (FormsSZV_STAJ_2023_StajOsn stajOsnLine in item.FormsSZV_STAJ_2023_StajOsn.OrderBy(x => x.Number))
            {
                foreach (FormsSZV_STAJ_2023_StajLgot stajLgotLine in stajOsnLine.FormsSZV_STAJ_2023_StajLgot)
                {
                    //ПД
                    string prizn = stajLgotLine.Osn1Param != null ? stajLgotLine.Osn1Param.ToString() + " " : "";
                    // Each present parameter is followed by a space before the code is appended.
                    // With both parameters and a code the result reads "p1 p2 code". Without a
                    // code it ends with a trailing space.
                    if(stajLgotLine.Osn2Param != null)
                    {
                        prizn += stajLgotLine.Osn2Param.ToString() + " ";
                    }

                    //Выдаим код если есть
                    if (stajLgotLine.IschislStrahStajDopID != null)
                    {
                        // The code is appended only when IschislStrahStajDopID is set, since the
                        // related record is read without a null check.
                        prizn +=  stajLgotLine.IschislStrahStajDop.Code;
                    }


                    //УДН
                    string nazn = string.Format("{0},{1},{2}",
                        stajLgotLine.UslDosrNazn1Param != null ? stajLgotLine.UslDosrNazn1Param.ToString() : "",
                        stajLgotLine.UslDosrNazn2Param != null ? stajLgotLine.UslDosrNazn2Param.ToString() : "",
                        stajLgotLine.UslDosrNaznStavka > 0 ? Classes.Utils.decToStr(stajLgotLine.UslDosrNaznStavka) : ""
                    );


                    // col4 shows the territory code, adding the rate when it is positive, and col5
                    // shows the coefficient only when a territory is set and the coefficient is
                    // positive. col8 joins the OsobUslTruda code with the KodVred_2 code when
                    // KodVred_OsnID is set. col10 always contains two commas, so with nothing set
                    // it reads ",,".
                    findItem.data.Add(new stajDataTable
                    {
                        col1 = i.ToString(),
                        col2 = stajOsnLine.DateBegin.ToString("dd.MM.yyyy"),
                        col3 = stajOsnLine.DateEnd.ToString("dd.MM.yyyy"),
                        col4 = stajLgotLine.TerrUslID != null ? stajLgotLine.TerrUslStavka > 0 ? stajLgotLine.TerrUsl.Code + " " + Classes.Utils.decToStr(stajLgotLine.TerrUslStavka) : stajLgotLine.TerrUsl.Code : "",
                        col5 = stajLgotLine.TerrUslID != null ? stajLgotLine.TerrUslKoef > 0 ? Classes.Utils.decToStr(stajLgotLine.TerrUslKoef) : "" : "",
                        col6 = stajLgotLine.IschislStrahStajOsnID != null ? stajLgotLine.IschislStrahStajOsn.Code : "",
                        col7 = prizn,
                        col8 = stajLgotLine.OsobUslTrudaID != null ? stajLgotLine.KodVred_OsnID != null ? stajLgotLine.OsobUslTruda.Code + " " + stajLgotLine.KodVred_2.Code : stajLgotLine.OsobUslTruda.Code : stajLgotLine.KodVred_OsnID != null ? stajLgotLine.KodVred_2.Code : "",
                        col9 = stajLgotLine.UslDosrNaznID != null ? stajLgotLine.UslDosrNazn.Code : "",
                        col10 = nazn,
                        col11 = stajLgotLine.WorkplaceNumber,
                        col12 = stajLgotLine.SpecOcenkaUslTrudaID != null ? stajLgotLine.SpecOcenkaUslTruda.Code : "",
                    });
                    // The counter advances once per emitted row, so the numbering has no gaps.
                    i++;
                }
                //Если нет льгот
                if (!stajOsnLine.FormsSZV_STAJ_2023_StajLgot.Any())
                {
                    // A period without benefit lines still gets one row, holding only its number
                    // and dates, so no period is missing from the table.
                    findItem.data.Add(new stajDataTable
                    {
                        col1 = i.ToString(),
                        col2 = stajOsnLine.DateBegin.ToString("dd.MM.yyyy"),
                        col3 = stajOsnLine.DateEnd.ToString("dd.MM.yyyy"),
                        col4 = "",
                        col5 = "",
                        col6 = "",
                        col7 = "",
                        col8 = "",
                        col9 = "",
                        col10 = "",
                        col11 = "",
                        col12 = "",
                    });
                    // The counter advances here too, so the next period continues the numbering.
                    i++;
                }
            }


            // The rows come out in period order, with each period's benefit-line rows kept
            // together.
            return findItem;
        }

    }
}
