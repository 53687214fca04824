/*
 * Connects a report class to the layout stored in an embedded template and keeps a typed field for
 * each band and label that the template holds. The constructor calls InitializeComponent, which
 * asks one ReportInitializer for every control by its template name. Code that fills or formats
 * the report then works through these fields.
 */
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsSZV_6_4_2013.Report
{
  /// <summary>
  /// SZV-6-4, first page: the employee, the period, the payments and the contributions.
  /// The layout is loaded from the embedded template SZV_6_4_Re1.repx. Controls are bound by name,
  /// so field names must match the template.
  /// </summary>
  public class SZV_6_4_Re1 : DevExpress.XtraReports.UI.XtraReport
  {
    private TopMarginBand topMarginBand1;
    private DetailBand detailBand1;
    private BottomMarginBand bottomMarginBand1;
    private XRLabel RegNum;
    private XRLabel periodYear;
    private XRLabel SNILS;
    private XRLabel periodKorrYear;
    private XRLabel RegNumKorr;
    private XRLabel PlatCat;
    private XRLabel Quarter;
    private XRLabel QuarterKorr;
    private XRLabel TypeContract;
    private XRLabel LastName;
    private XRLabel FirstName;
    private XRLabel MiddleName;
    private XRLabel Name;
    private XRLabel INN;
    private XRLabel KPP;
    /// <summary>
    /// The twelve s_ labels follow a row_column pattern from s_0_0 to s_3_2, which gives four rows
    /// of three.
    /// </summary>
    private XRLabel s_0_0;
    private XRLabel s_0_1;
    private XRLabel s_0_2;
    private XRLabel s_1_0;
    private XRLabel s_1_1;
    private XRLabel s_1_2;
    private XRLabel s_2_0;
    private XRLabel s_2_1;
    private XRLabel s_2_2;
    private XRLabel s_3_0;
    private XRLabel s_3_1;
    private XRLabel s_3_2;
    /// <summary>
    /// The d_ labels follow the same pattern with two columns, from d_0_0 to d_3_1.
    /// </summary>
    private XRLabel d_0_0;
    private XRLabel d_0_1;
    private XRLabel d_1_0;
    private XRLabel d_1_1;
    private XRLabel d_2_0;
    private XRLabel d_2_1;
    private XRLabel d_3_0;
    private XRLabel d_3_1;
    private XRLabel SumFeePFR_Strah;
    private XRLabel SumPayPFR_Strah;
    private XRLabel SumFeePFR_Nakop;
    private XRLabel SumPayPFR_Nakop;
    private XRLabel SumFeePFR_Strah_D;
    private XRLabel SumPayPFR_Strah_D;
    private XRLabel SumFeePFR_Nakop_D;
    private XRLabel SumPayPFR_Nakop_D;
    private XRLabel DateFilling;

    public SZV_6_4_Re1()
    {
      // Fields stay null until this call returns, so use controls only after it.
      InitializeComponent();
    }

    /// <summary>
    /// Each field is looked up by the string passed to GetControl, not by the field's own name. A
    /// field can be renamed as long as its string still equals the control name in the template.
    /// </summary>
    private void InitializeComponent()
    {
      var init = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsSZV_6_4_2013.Report.SZV_6_4_Re1.repx");
      this.topMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
      this.detailBand1 = init.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
      this.bottomMarginBand1 = init.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
      this.RegNum = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("RegNum");
      this.periodYear = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("periodYear");
      this.SNILS = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("SNILS");
      this.periodKorrYear = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("periodKorrYear");
      this.RegNumKorr = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("RegNumKorr");
      this.PlatCat = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("PlatCat");
      this.Quarter = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("Quarter");
      this.QuarterKorr = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("QuarterKorr");
      this.TypeContract = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("TypeContract");
      this.LastName = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("LastName");
      this.FirstName = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("FirstName");
      this.MiddleName = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("MiddleName");
      this.Name = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("Name");
      this.INN = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("INN");
      this.KPP = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("KPP");
      this.s_0_0 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_0_0");
      this.s_0_1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_0_1");
      this.s_0_2 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_0_2");
      this.s_1_0 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_1_0");
      this.s_1_1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_1_1");
      this.s_1_2 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_1_2");
      this.s_2_0 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_2_0");
      this.s_2_1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_2_1");
      this.s_2_2 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_2_2");
      this.s_3_0 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_3_0");
      this.s_3_1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_3_1");
      this.s_3_2 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("s_3_2");
      this.d_0_0 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("d_0_0");
      this.d_0_1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("d_0_1");
      this.d_1_0 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("d_1_0");
      this.d_1_1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("d_1_1");
      this.d_2_0 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("d_2_0");
      this.d_2_1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("d_2_1");
      this.d_3_0 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("d_3_0");
      this.d_3_1 = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("d_3_1");
      this.SumFeePFR_Strah = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("SumFeePFR_Strah");
      this.SumPayPFR_Strah = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("SumPayPFR_Strah");
      this.SumFeePFR_Nakop = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("SumFeePFR_Nakop");
      this.SumPayPFR_Nakop = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("SumPayPFR_Nakop");
      this.SumFeePFR_Strah_D = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("SumFeePFR_Strah_D");
      this.SumPayPFR_Strah_D = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("SumPayPFR_Strah_D");
      this.SumFeePFR_Nakop_D = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("SumFeePFR_Nakop_D");
      this.SumPayPFR_Nakop_D = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("SumPayPFR_Nakop_D");
      this.DateFilling = init.GetControl<DevExpress.XtraReports.UI.XRLabel>("DateFilling");
    }
  }
}
