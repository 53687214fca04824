// Rows of the EFS-1 pack window's section grids (EFS_ListViewModel): one class per section,
// with the members the view model fills and the grids show. IsSelected is the row's check box.
namespace PU.Models
{
    /// <summary>Row of the insurance-periods (SZV-STAJ) grid.</summary>
    public class StajObject
    {
        public long ID { get; set; }
        public int RowNumber { get; set; }
        public string FIO { get; set; }
        public string SNILS { get; set; }
        public string INN { get; set; }
        public string Code { get; set; }
        public string Year { get; set; }
        public string YearKor { get; set; }
        public bool? IsSelected { get; set; }
    }

    /// <summary>Row of the SZP-GOS grid.</summary>
    public class ZPObject
    {
        public long ID { get; set; }
        public int RowNumber { get; set; }
        public string Type { get; set; }
        public string Year { get; set; }
        public string YearKor { get; set; }
        public string Month { get; set; }
        public string MonthKor { get; set; }
        public bool? IsSelected { get; set; }
    }

    /// <summary>Row of the DNP grid.</summary>
    public class DNPObject
    {
        public long ID { get; set; }
        public int RowNumber { get; set; }
        public string Code { get; set; }
        public string Year { get; set; }
        public string YearKor { get; set; }
        public string Shtat { get; set; }
        public string Fakt { get; set; }
        public bool? IsSelected { get; set; }
    }

    /// <summary>Row of the DSV grid (one payment order).</summary>
    public class DSW2023
    {
        public long ID { get; set; }
        public int RowNumber { get; set; }
        public string Year { get; set; }
        public string NumInYear { get; set; }
        public string Number { get; set; }
        public string DatePay { get; set; }
        public string DateEx { get; set; }
        public string Sum { get; set; }
        public bool? IsSelected { get; set; }
    }

    /// <summary>Row of the OSS grid.</summary>
    public class OSSObject
    {
        public long ID { get; set; }
        public int RowNumber { get; set; }
        public string Year { get; set; }
        public string Kvartal { get; set; }
        public string Korr { get; set; }
        public bool? IsSelected { get; set; }
    }
}
