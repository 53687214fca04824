namespace PU.ViewModels.FormsRSW1_2014
{
    // Rows of the RSW-1 2014 form window's section grids (RSW2014_EditViewModel): the values
    // already formatted for display, ID is the section row's key.

    /// <summary>Row of the section 2.1 grid.</summary>
    public class Table2_1Class
    {
        public long ID { get; set; }
        public string TariffCode { get; set; }
        public string OPSLessBase { get; set; }
        public string OPSMoreBase { get; set; }
        public string OMS { get; set; }
    }

    /// <summary>Row of the section 2.4 grid.</summary>
    public class Table2_4Class
    {
        public long ID { get; set; }
        public string CodeBase { get; set; }
        public string FilledBase { get; set; }
        public string O4 { get; set; }
        public string B34 { get; set; }
        public string B33 { get; set; }
        public string B32 { get; set; }
        public string B31 { get; set; }
    }

    /// <summary>Row of the section 3.4 grid.</summary>
    public class Table3_4Class
    {
        public long ID { get; set; }
        public string NumOrd { get; set; }
        public string OKWED { get; set; }
        public string NameOKWED { get; set; }
        public string Income { get; set; }
        public string RateIncome { get; set; }
    }

    /// <summary>Row of the section 4 grid.</summary>
    public class Table4Class
    {
        public long ID { get; set; }
        public string NumOrd { get; set; }
        public string CodeBase { get; set; }
        public string Period { get; set; }
        public string Strah2014 { get; set; }
        public string Strah2013 { get; set; }
        public string Nakop2013 { get; set; }
        public string Dop1 { get; set; }
        public string Dop2 { get; set; }
        public string Dop21 { get; set; }
        public string OMS { get; set; }
    }

    /// <summary>Row of the section 5 grid.</summary>
    public class Table5Class
    {
        public long ID { get; set; }
        public string NumOrd { get; set; }
        public string Insurance { get; set; }
        public string SumPay { get; set; }
        public string SumPay_0 { get; set; }
        public string SumPay_1 { get; set; }
        public string SumPay_2 { get; set; }
    }

    /// <summary>Row of the section 6 grid (one staff member's 6.1 record).</summary>
    public class Table6Class
    {
        public long ID { get; set; }
        public string FIO { get; set; }
        public string SNILS { get; set; }
        public string TabelNumber { get; set; }
        public string Sex { get; set; }
        public string Dismissed { get; set; }
        public string DateBirth { get; set; }
        public string TypeInfo { get; set; }
        public string Year { get; set; }
        public string KorrPeriod { get; set; }
        public string SumOPS { get; set; }
    }
}
