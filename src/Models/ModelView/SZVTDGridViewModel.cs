/*
 * Builds one grid row from either a FormsSZV_TD_2020 or a FormsEFS_2023 form. It copies the ID,
 * filling date, staff count, signer post and signer name joined with spaces. Only the first kind
 * supplies Year and a formatted Month; the second leaves Year null and Month empty. A static
 * helper also lets callers classify a date against a fixed cutoff.
 */
using System;
using System.Linq;
using System.Globalization;
using System.ComponentModel;

namespace PU.Models.ModelView
{
    public class SZVTDGridViewModel
    {
        public SZVTDGridViewModel(FormsSZV_TD_2020 szv_td)
        {
            ID = szv_td.ID;
            Year = szv_td.Year;
            DateFilling = szv_td.DateFilling;
            // Month 3 becomes "03 - " plus the current culture's name for month 3; a null Month
            // gives "".
            Month = szv_td.Month.HasValue ? $"{szv_td.Month:00} - {DateTimeFormatInfo.CurrentInfo.GetMonthName(szv_td.Month.Value)}" : "";
            // LINQ Count walks the form's staff collection once here; later changes to that
            // collection do not update this stored number.
            Count = szv_td.FormsSZV_TD_2020_Staff.Count();
            HeadPost = szv_td.ConfirmDolgn;
            HeadFIO = szv_td.ConfirmLastName + ' ' + szv_td.ConfirmFirstName + ' ' + szv_td.ConfirmMiddleName;
        }

        public SZVTDGridViewModel(FormsEFS_2023 szv_td)
        {
            ID = szv_td.ID;
            // This form type supplies no year or month, so these cells show empty.
            Year = null;
            DateFilling = szv_td.DateFilling;
            Month = "";
            Count = szv_td.FormsSZV_TD_2020_Staff.Count();
            HeadPost = szv_td.ConfirmDolgn;
            HeadFIO = szv_td.ConfirmLastName + ' ' + szv_td.ConfirmFirstName + ' ' + szv_td.ConfirmMiddleName;
        }


        public long ID { get; set; }

        [DisplayName("Дата")]
        public DateTime DateFilling { get; set; }

        [DisplayName("Год")]
        public short? Year { get; set; }

        [DisplayName("Месяц")]
        public string Month { get; set; }

        [DisplayName("Тип")]
        public string TypeInfo { get; set; }

        [DisplayName("Кол-во сотрудников")]
        public int Count { get; set; }

        [DisplayName("Должность руководителя")]
        public string HeadPost { get; set; }

        [DisplayName("ФИО руководителя")]
        public string HeadFIO { get; set; }

        public static bool IsNew(DateTime dateTime)
        {
            // The comparison is inclusive and uses midnight of the cutoff day, so any time on that
            // day already counts as new.
            return dateTime >= new DateTime(2021, 07, 16);
        }

        public static bool IsEFS(DateTime dateTime)
        {
            return false;
        }
    }
}
