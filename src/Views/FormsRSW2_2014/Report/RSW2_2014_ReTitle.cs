/*
 * Defines a DevExpress report class whose layout is not built in code but read from a layout
 * resource named after the class with a .repx extension. The constructor runs InitializeComponent,
 * which hands this report and that resource name to a ReportInitializer. It then makes one
 * GetControl call per field to fetch each band, panel and label by its string name. The fields
 * only hold references to those controls, so code that reads them must run after the constructor
 * has finished.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports;

namespace PU.Views.FormsRSW2_2014.Report {
    /// <summary>
    /// Everything the report prints comes from the loaded layout; this class adds no data binding,
    /// scripts or event handlers of its own, only typed handles to named controls.
    /// </summary>
    public class RSW2_2014_ReTitle : XtraReport {
        /// <summary>
        /// Band fields; each is assigned once in InitializeComponent from the control with the same
        /// name in the layout.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private PageHeaderBand PageHeader;
        private PageFooterBand PageFooter;
        /// <summary>
        /// Label and panel fields are declared in no numeric order; the order here and in
        /// InitializeComponent carries no meaning, since each lookup goes by name alone.
        /// </summary>
        private XRLabel label51;
        private XRLabel label2;
        private XRLabel label4;
        private XRLabel label5;
        private XRLabel label3;
        private XRLabel label6;
        private XRLabel label7;
        private XRLabel label8;
        private XRLabel label1;
        private XRLabel label9;
        private XRLabel label10;
        private XRLabel label11;
        private XRLabel label12;
        private XRLabel label14;
        private XRLabel label15;
        private XRLabel label16;
        private XRLabel label17;
        private XRLabel label18;
        private XRLabel label22;
        private XRLabel label21;
        private XRLabel label30;
        private XRLabel label29;
        private XRLabel label25;
        private XRLabel label26;
        private XRLabel label31;
        private XRLabel label32;
        private XRLabel label33;
        private XRPanel panel1;
        private XRLabel label46;
        private XRLabel label45;
        private XRLabel label44;
        private XRLabel label43;
        private XRLabel label42;
        private XRLabel label41;
        private XRLabel label39;
        private XRLabel label40;
        private XRLabel label38;
        private XRLabel label37;
        private XRLabel label36;
        private XRLabel label35;
        private XRLabel label34;
        private XRPanel panel2;
        private XRLabel label61;
        private XRLabel label60;
        private XRLabel label59;
        private XRLabel label58;
        private XRLabel label56;
        private XRLabel label57;
        private XRLabel label55;
        private XRLabel label54;
        private XRLabel label52;
        private XRLabel label53;
        private XRLabel label50;
        private XRLabel label48;
        private XRLabel label49;
        private XRLabel label47;
        private XRLabel label13;
        private XRLabel label62;
        private XRLabel label63;
        private XRLabel label64;
        private XRLabel label65;
        private XRLabel label66;
        private XRLabel label67;
        private XRLabel label68;
        private XRLabel label69;
        private XRLabel label70;
        private XRLabel label71;
        private XRLabel label19;
        private XRLabel label20;
        private XRLabel label72;
        private XRLabel label73;
        private XRLabel label74;
        private XRLabel label75;
        private XRLabel label77;
        private XRLabel label78;
        private XRLabel label79;
        private XRLabel label82;
        private XRLabel label83;
        private XRLabel label81;
        private XRLabel label23;
        private XRLabel label24;
        private XRLabel label76;
        private XRLabel label80;
        private XRLabel label84;
        private XRLabel label85;
        private XRLabel label86;
        private XRLabel label87;
        private XRLabel label88;
        private XRLabel label89;
        private XRLabel label90;
        private XRLabel label91;
        private XRLabel label92;
        private XRLabel label93;
        private XRLabel label27;
        private XRLabel label28;
        private XRLabel label94;
        private XRLabel label95;
        private XRLabel label96;
        private XRLabel label97;
        private XRLabel label98;
        private XRLabel label99;
        private XRLabel label100;
        /// <summary>
        /// InitializeComponent must run before anything touches the fields, or they stay null.
        /// </summary>
        public RSW2_2014_ReTitle() {
            InitializeComponent();
        }

        /// <summary>
        /// The string passed to each GetControl call, not the field name, is what must match a
        /// control in the layout; to add a control, declare a field and add one matching GetControl
        /// line.
        /// </summary>
        private void InitializeComponent() {
            ReportInitializer reportInitializer = new ReportInitializer((XtraReport)this, "PU.Views.FormsRSW2_2014.Report.RSW2_2014_ReTitle.repx");
            topMarginBand1 = reportInitializer.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = reportInitializer.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = reportInitializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            PageHeader = reportInitializer.GetControl<PageHeaderBand>("PageHeader");
            PageFooter = reportInitializer.GetControl<PageFooterBand>("PageFooter");
            label51 = reportInitializer.GetControl<XRLabel>("label51");
            label2 = reportInitializer.GetControl<XRLabel>("label2");
            label4 = reportInitializer.GetControl<XRLabel>("label4");
            label5 = reportInitializer.GetControl<XRLabel>("label5");
            label3 = reportInitializer.GetControl<XRLabel>("label3");
            label6 = reportInitializer.GetControl<XRLabel>("label6");
            label7 = reportInitializer.GetControl<XRLabel>("label7");
            label8 = reportInitializer.GetControl<XRLabel>("label8");
            label1 = reportInitializer.GetControl<XRLabel>("label1");
            label9 = reportInitializer.GetControl<XRLabel>("label9");
            label10 = reportInitializer.GetControl<XRLabel>("label10");
            label11 = reportInitializer.GetControl<XRLabel>("label11");
            label12 = reportInitializer.GetControl<XRLabel>("label12");
            label14 = reportInitializer.GetControl<XRLabel>("label14");
            label15 = reportInitializer.GetControl<XRLabel>("label15");
            label16 = reportInitializer.GetControl<XRLabel>("label16");
            label17 = reportInitializer.GetControl<XRLabel>("label17");
            label18 = reportInitializer.GetControl<XRLabel>("label18");
            label22 = reportInitializer.GetControl<XRLabel>("label22");
            label21 = reportInitializer.GetControl<XRLabel>("label21");
            label30 = reportInitializer.GetControl<XRLabel>("label30");
            label29 = reportInitializer.GetControl<XRLabel>("label29");
            label25 = reportInitializer.GetControl<XRLabel>("label25");
            label26 = reportInitializer.GetControl<XRLabel>("label26");
            label31 = reportInitializer.GetControl<XRLabel>("label31");
            label32 = reportInitializer.GetControl<XRLabel>("label32");
            label33 = reportInitializer.GetControl<XRLabel>("label33");
            panel1 = reportInitializer.GetControl<XRPanel>("panel1");
            label46 = reportInitializer.GetControl<XRLabel>("label46");
            label45 = reportInitializer.GetControl<XRLabel>("label45");
            label44 = reportInitializer.GetControl<XRLabel>("label44");
            label43 = reportInitializer.GetControl<XRLabel>("label43");
            label42 = reportInitializer.GetControl<XRLabel>("label42");
            label41 = reportInitializer.GetControl<XRLabel>("label41");
            label39 = reportInitializer.GetControl<XRLabel>("label39");
            label40 = reportInitializer.GetControl<XRLabel>("label40");
            label38 = reportInitializer.GetControl<XRLabel>("label38");
            label37 = reportInitializer.GetControl<XRLabel>("label37");
            label36 = reportInitializer.GetControl<XRLabel>("label36");
            label35 = reportInitializer.GetControl<XRLabel>("label35");
            label34 = reportInitializer.GetControl<XRLabel>("label34");
            panel2 = reportInitializer.GetControl<XRPanel>("panel2");
            label61 = reportInitializer.GetControl<XRLabel>("label61");
            label60 = reportInitializer.GetControl<XRLabel>("label60");
            label59 = reportInitializer.GetControl<XRLabel>("label59");
            label58 = reportInitializer.GetControl<XRLabel>("label58");
            label56 = reportInitializer.GetControl<XRLabel>("label56");
            label57 = reportInitializer.GetControl<XRLabel>("label57");
            label55 = reportInitializer.GetControl<XRLabel>("label55");
            label54 = reportInitializer.GetControl<XRLabel>("label54");
            label52 = reportInitializer.GetControl<XRLabel>("label52");
            label53 = reportInitializer.GetControl<XRLabel>("label53");
            label50 = reportInitializer.GetControl<XRLabel>("label50");
            label48 = reportInitializer.GetControl<XRLabel>("label48");
            label49 = reportInitializer.GetControl<XRLabel>("label49");
            label47 = reportInitializer.GetControl<XRLabel>("label47");
            label13 = reportInitializer.GetControl<XRLabel>("label13");
            label62 = reportInitializer.GetControl<XRLabel>("label62");
            label63 = reportInitializer.GetControl<XRLabel>("label63");
            label64 = reportInitializer.GetControl<XRLabel>("label64");
            label65 = reportInitializer.GetControl<XRLabel>("label65");
            label66 = reportInitializer.GetControl<XRLabel>("label66");
            label67 = reportInitializer.GetControl<XRLabel>("label67");
            label68 = reportInitializer.GetControl<XRLabel>("label68");
            label69 = reportInitializer.GetControl<XRLabel>("label69");
            label70 = reportInitializer.GetControl<XRLabel>("label70");
            label71 = reportInitializer.GetControl<XRLabel>("label71");
            label19 = reportInitializer.GetControl<XRLabel>("label19");
            label20 = reportInitializer.GetControl<XRLabel>("label20");
            label72 = reportInitializer.GetControl<XRLabel>("label72");
            label73 = reportInitializer.GetControl<XRLabel>("label73");
            label74 = reportInitializer.GetControl<XRLabel>("label74");
            label75 = reportInitializer.GetControl<XRLabel>("label75");
            label77 = reportInitializer.GetControl<XRLabel>("label77");
            label78 = reportInitializer.GetControl<XRLabel>("label78");
            label79 = reportInitializer.GetControl<XRLabel>("label79");
            label82 = reportInitializer.GetControl<XRLabel>("label82");
            label83 = reportInitializer.GetControl<XRLabel>("label83");
            label81 = reportInitializer.GetControl<XRLabel>("label81");
            label23 = reportInitializer.GetControl<XRLabel>("label23");
            label24 = reportInitializer.GetControl<XRLabel>("label24");
            label76 = reportInitializer.GetControl<XRLabel>("label76");
            label80 = reportInitializer.GetControl<XRLabel>("label80");
            label84 = reportInitializer.GetControl<XRLabel>("label84");
            label85 = reportInitializer.GetControl<XRLabel>("label85");
            label86 = reportInitializer.GetControl<XRLabel>("label86");
            label87 = reportInitializer.GetControl<XRLabel>("label87");
            label88 = reportInitializer.GetControl<XRLabel>("label88");
            label89 = reportInitializer.GetControl<XRLabel>("label89");
            label90 = reportInitializer.GetControl<XRLabel>("label90");
            label91 = reportInitializer.GetControl<XRLabel>("label91");
            label92 = reportInitializer.GetControl<XRLabel>("label92");
            label93 = reportInitializer.GetControl<XRLabel>("label93");
            label27 = reportInitializer.GetControl<XRLabel>("label27");
            label28 = reportInitializer.GetControl<XRLabel>("label28");
            label94 = reportInitializer.GetControl<XRLabel>("label94");
            label95 = reportInitializer.GetControl<XRLabel>("label95");
            label96 = reportInitializer.GetControl<XRLabel>("label96");
            label97 = reportInitializer.GetControl<XRLabel>("label97");
            label98 = reportInitializer.GetControl<XRLabel>("label98");
            label99 = reportInitializer.GetControl<XRLabel>("label99");
            label100 = reportInitializer.GetControl<XRLabel>("label100");
        }
    }
}
