/*
 * Wraps a DevExpress report whose bands and labels are defined in a .repx resource rather than
 * built in code. The constructor runs InitializeComponent, which opens that resource through a
 * ReportInitializer bound to this report. It then looks up the bands and labels by name and stores
 * them in the fields below. Code that needs to reach a specific band or label afterwards goes
 * through these fields.
 */
using DevExpress.XtraReports.UI;
using Avalonia.Markup.Xaml;


namespace PU.Views.FormsADW_3.Report
{
    public class ADW3_Report : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// The margin, detail, header, footer and sub bands come first, followed by the labels
        /// placed inside them.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        private DevExpress.XtraReports.UI.SubBand SubBand1;
        private DevExpress.XtraReports.UI.SubBand SubBand2;
        /// <summary>
        /// Labels are declared in the order of the lookups below; because each is found by its name
        /// string, reordering declarations or lookups changes nothing.
        /// </summary>
        private XRLabel label21;
        private XRLabel date_birth_y;
        private XRLabel label20;
        private XRLabel date_birth_m;
        private XRLabel date_birth_d;
        private XRLabel label19;
        private XRLabel label18;
        private XRLabel label17;
        private XRLabel label22;
        private XRLabel label34;
        private XRLabel label33;
        private XRLabel fakt_index;
        private XRLabel label32;
        private XRLabel label31;
        private XRLabel fakt_addr;
        private XRLabel reg_addr;
        private XRLabel reg_index;
        private XRLabel label30;
        private XRLabel label29;
        private XRLabel label28;
        private XRLabel citizenship;
        private XRLabel label27;
        private XRLabel label26;
        private XRLabel region;
        private XRLabel distr;
        private XRLabel punkt;
        private XRLabel label25;
        private XRLabel label24;
        private XRLabel label23;
        private XRLabel country;
        private XRLabel INN;
        private XRLabel akt_org;
        private XRLabel textBox12;
        private XRLabel label55;
        private XRLabel label54;
        private XRLabel akt_date_d;
        private XRLabel akt_date_m;
        private XRLabel label53;
        private XRLabel akt_date_y;
        private XRLabel label52;
        private XRLabel akt_num;
        private XRLabel kem_vyd;
        private XRLabel label51;
        private XRLabel date_vyd_y;
        private XRLabel label50;
        private XRLabel date_vyd_m;
        private XRLabel date_vyd_d;
        private XRLabel label49;
        private XRLabel label48;
        private XRLabel sernum;
        private XRLabel label47;
        private XRLabel docname;
        private XRLabel label46;
        private XRLabel label45;
        private XRLabel label44;
        private XRLabel label43;
        private XRLabel label42;
        private XRLabel label41;
        private XRLabel label40;
        private XRLabel label39;
        private XRLabel label38;
        private XRLabel label37;
        private XRLabel label36;
        private XRLabel phone;
        private XRLabel label35;
        private XRLabel label16;
        private XRLabel Sex;
        private XRLabel label15;
        private XRLabel label6;
        private XRLabel SNILS;
        private XRLabel label7;
        private XRLabel label10;
        private XRLabel label9;
        private XRLabel label8;
        private XRLabel LN;
        private XRLabel FN;
        private XRLabel MN;
        private XRLabel label1;
        private XRLabel label3;
        /// <summary>
        /// Despite its name, this field is typed XRLabel and is requested as XRLabel below, so its
        /// field type and the generic argument of its lookup must be changed together.
        /// </summary>
        private XRLabel textBox1;
        private XRLabel label2;
        private XRLabel label4;
        private XRLabel label5;
        private XRLabel label11;
        private XRLabel label12;
        private XRLabel label13;
        private XRLabel label14;
        private XRLabel label60;
        private XRLabel label61;
        private XRLabel label63;
        private XRLabel label65;
        private XRLabel label66;
        private XRLabel label67;
        private XRLabel label68;
        private XRLabel label56;
        private XRLabel label57;
        private XRLabel label58;
        private XRLabel label59;
        /// <summary>
        /// The filling date, like the birth, issue and act dates, uses separate day, month and year
        /// labels, each found by its own name.
        /// </summary>
        private XRLabel dateFilling_d;
        private XRLabel dateFilling_m;
        private XRLabel label62;
        private XRLabel dateFilling_y;
        private XRLabel label64;
        private XRLabel textBox63;

        public ADW3_Report()
        {
            // InitializeComponent must finish before any field is read, since every field stays
            // null until its lookup has run.
            InitializeComponent();
        }

        /// <summary>
        /// Each string passed to GetControl has to match the control name in the embedded resource,
        /// so renaming a control in the .repx also means editing its string here.
        /// </summary>
        private void InitializeComponent()
        {
            var xrd = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsADW_3.Report.ADW3_Report.repx");

            this.topMarginBand1 = xrd.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            this.detailBand1 = xrd.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            this.bottomMarginBand1 = xrd.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            this.ReportHeader = xrd.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
            this.ReportFooter = xrd.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>("ReportFooter");
            this.SubBand1 = xrd.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand1");
            this.SubBand2 = xrd.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand2");
            this.label21 = xrd.GetControl<XRLabel>("label21");
            this.date_birth_y = xrd.GetControl<XRLabel>("date_birth_y");
            this.label20 = xrd.GetControl<XRLabel>("label20");
            this.date_birth_m = xrd.GetControl<XRLabel>("date_birth_m");
            this.date_birth_d = xrd.GetControl<XRLabel>("date_birth_d");
            this.label19 = xrd.GetControl<XRLabel>("label19");
            this.label18 = xrd.GetControl<XRLabel>("label18");
            this.label17 = xrd.GetControl<XRLabel>("label17");
            this.label22 = xrd.GetControl<XRLabel>("label22");
            this.label34 = xrd.GetControl<XRLabel>("label34");
            this.label33 = xrd.GetControl<XRLabel>("label33");
            this.fakt_index = xrd.GetControl<XRLabel>("fakt_index");
            this.label32 = xrd.GetControl<XRLabel>("label32");
            this.label31 = xrd.GetControl<XRLabel>("label31");
            this.fakt_addr = xrd.GetControl<XRLabel>("fakt_addr");
            this.reg_addr = xrd.GetControl<XRLabel>("reg_addr");
            this.reg_index = xrd.GetControl<XRLabel>("reg_index");
            this.label30 = xrd.GetControl<XRLabel>("label30");
            this.label29 = xrd.GetControl<XRLabel>("label29");
            this.label28 = xrd.GetControl<XRLabel>("label28");
            this.citizenship = xrd.GetControl<XRLabel>("citizenship");
            this.label27 = xrd.GetControl<XRLabel>("label27");
            this.label26 = xrd.GetControl<XRLabel>("label26");
            this.region = xrd.GetControl<XRLabel>("region");
            this.distr = xrd.GetControl<XRLabel>("distr");
            this.punkt = xrd.GetControl<XRLabel>("punkt");
            this.label25 = xrd.GetControl<XRLabel>("label25");
            this.label24 = xrd.GetControl<XRLabel>("label24");
            this.label23 = xrd.GetControl<XRLabel>("label23");
            this.country = xrd.GetControl<XRLabel>("country");
            this.INN = xrd.GetControl<XRLabel>("INN");
            this.akt_org = xrd.GetControl<XRLabel>("akt_org");
            this.textBox12 = xrd.GetControl<XRLabel>("textBox12");
            this.label55 = xrd.GetControl<XRLabel>("label55");
            this.label54 = xrd.GetControl<XRLabel>("label54");
            this.akt_date_d = xrd.GetControl<XRLabel>("akt_date_d");
            this.akt_date_m = xrd.GetControl<XRLabel>("akt_date_m");
            this.label53 = xrd.GetControl<XRLabel>("label53");
            this.akt_date_y = xrd.GetControl<XRLabel>("akt_date_y");
            this.label52 = xrd.GetControl<XRLabel>("label52");
            this.akt_num = xrd.GetControl<XRLabel>("akt_num");
            this.kem_vyd = xrd.GetControl<XRLabel>("kem_vyd");
            this.label51 = xrd.GetControl<XRLabel>("label51");
            this.date_vyd_y = xrd.GetControl<XRLabel>("date_vyd_y");
            this.label50 = xrd.GetControl<XRLabel>("label50");
            this.date_vyd_m = xrd.GetControl<XRLabel>("date_vyd_m");
            this.date_vyd_d = xrd.GetControl<XRLabel>("date_vyd_d");
            this.label49 = xrd.GetControl<XRLabel>("label49");
            this.label48 = xrd.GetControl<XRLabel>("label48");
            this.sernum = xrd.GetControl<XRLabel>("sernum");
            this.label47 = xrd.GetControl<XRLabel>("label47");
            this.docname = xrd.GetControl<XRLabel>("docname");
            this.label46 = xrd.GetControl<XRLabel>("label46");
            this.label45 = xrd.GetControl<XRLabel>("label45");
            this.label44 = xrd.GetControl<XRLabel>("label44");
            this.label43 = xrd.GetControl<XRLabel>("label43");
            this.label42 = xrd.GetControl<XRLabel>("label42");
            this.label41 = xrd.GetControl<XRLabel>("label41");
            this.label40 = xrd.GetControl<XRLabel>("label40");
            this.label39 = xrd.GetControl<XRLabel>("label39");
            this.label38 = xrd.GetControl<XRLabel>("label38");
            this.label37 = xrd.GetControl<XRLabel>("label37");
            this.label36 = xrd.GetControl<XRLabel>("label36");
            this.phone = xrd.GetControl<XRLabel>("phone");
            this.label35 = xrd.GetControl<XRLabel>("label35");
            this.label16 = xrd.GetControl<XRLabel>("label16");
            this.Sex = xrd.GetControl<XRLabel>("Sex");
            this.label15 = xrd.GetControl<XRLabel>("label15");
            this.label6 = xrd.GetControl<XRLabel>("label6");
            this.SNILS = xrd.GetControl<XRLabel>("SNILS");
            this.label7 = xrd.GetControl<XRLabel>("label7");
            this.label10 = xrd.GetControl<XRLabel>("label10");
            this.label9 = xrd.GetControl<XRLabel>("label9");
            this.label8 = xrd.GetControl<XRLabel>("label8");
            this.LN = xrd.GetControl<XRLabel>("LN");
            this.FN = xrd.GetControl<XRLabel>("FN");
            this.MN = xrd.GetControl<XRLabel>("MN");
            this.label1 = xrd.GetControl<XRLabel>("label1");
            this.label3 = xrd.GetControl<XRLabel>("label3");
            this.textBox1 = xrd.GetControl<XRLabel>("textBox1");
            this.label2 = xrd.GetControl<XRLabel>("label2");
            this.label4 = xrd.GetControl<XRLabel>("label4");
            this.label5 = xrd.GetControl<XRLabel>("label5");
            this.label11 = xrd.GetControl<XRLabel>("label11");
            this.label12 = xrd.GetControl<XRLabel>("label12");
            this.label13 = xrd.GetControl<XRLabel>("label13");
            this.label14 = xrd.GetControl<XRLabel>("label14");
            this.label60 = xrd.GetControl<XRLabel>("label60");
            this.label61 = xrd.GetControl<XRLabel>("label61");
            this.label63 = xrd.GetControl<XRLabel>("label63");
            this.label65 = xrd.GetControl<XRLabel>("label65");
            this.label66 = xrd.GetControl<XRLabel>("label66");
            this.label67 = xrd.GetControl<XRLabel>("label67");
            this.label68 = xrd.GetControl<XRLabel>("label68");
            this.label56 = xrd.GetControl<XRLabel>("label56");
            this.label57 = xrd.GetControl<XRLabel>("label57");
            this.label58 = xrd.GetControl<XRLabel>("label58");
            this.label59 = xrd.GetControl<XRLabel>("label59");
            this.dateFilling_d = xrd.GetControl<XRLabel>("dateFilling_d");
            this.dateFilling_m = xrd.GetControl<XRLabel>("dateFilling_m");
            this.label62 = xrd.GetControl<XRLabel>("label62");
            this.dateFilling_y = xrd.GetControl<XRLabel>("dateFilling_y");
            this.label64 = xrd.GetControl<XRLabel>("label64");
            this.textBox63 = xrd.GetControl<XRLabel>("textBox63");

        }
    }
}
