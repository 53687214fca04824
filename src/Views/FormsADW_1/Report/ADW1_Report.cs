/*
 * Builds a printable report whose bands and labels are defined in a separate layout resource
 * rather than in code. The constructor runs InitializeComponent, which creates a ReportInitializer
 * for this report and the layout's resource name. It then looks up each band and label in that
 * layout by its string name and stores it in a typed private field. The fields are assigned only
 * here, so positions, captions and formatting come from the layout, and the fields serve as typed
 * handles on its controls.
 */
namespace PU.Views.FormsADW_1.Report {
    /// <summary>
    /// Derives from XtraReport, so preview, printing and export come from the base class; this
    /// class adds no behaviour of its own beyond binding the fields.
    /// </summary>
    public class ADW1_Report : DevExpress.XtraReports.UI.XtraReport {
        /// <summary>
        /// The margin, detail, header and footer bands are fetched the same way as the labels. Each
        /// field name equals the string passed to GetControl, and the layout must hold a control
        /// under that exact name with a matching type.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel textBox1;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        /// <summary>
        /// Where SubBand1 sits and which band it belongs to is set in the layout resource, not in
        /// this class.
        /// </summary>
        private DevExpress.XtraReports.UI.SubBand SubBand1;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel label7;
        private DevExpress.XtraReports.UI.XRLabel label8;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel LN;
        private DevExpress.XtraReports.UI.XRLabel FN;
        private DevExpress.XtraReports.UI.XRLabel MN;
        private DevExpress.XtraReports.UI.XRLabel Sex;
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label12;
        private DevExpress.XtraReports.UI.XRLabel label13;
        /// <summary>
        /// Each date is spread over three labels whose names end in _d, _m and _y, so whatever
        /// fills them has to write day, month and year separately. The same split repeats for
        /// date_vyd, akt_date and dateFilling.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel date_birth_d;
        private DevExpress.XtraReports.UI.XRLabel date_birth_m;
        private DevExpress.XtraReports.UI.XRLabel label14;
        private DevExpress.XtraReports.UI.XRLabel date_birth_y;
        private DevExpress.XtraReports.UI.XRLabel label15;
        private DevExpress.XtraReports.UI.XRLabel label16;
        private DevExpress.XtraReports.UI.XRLabel label17;
        private DevExpress.XtraReports.UI.XRLabel label18;
        private DevExpress.XtraReports.UI.XRLabel label19;
        private DevExpress.XtraReports.UI.XRLabel label20;
        private DevExpress.XtraReports.UI.XRLabel punkt;
        private DevExpress.XtraReports.UI.XRLabel distr;
        private DevExpress.XtraReports.UI.XRLabel region;
        private DevExpress.XtraReports.UI.XRLabel country;
        private DevExpress.XtraReports.UI.XRLabel label21;
        private DevExpress.XtraReports.UI.XRLabel citizenship;
        private DevExpress.XtraReports.UI.XRLabel label22;
        private DevExpress.XtraReports.UI.XRLabel label23;
        private DevExpress.XtraReports.UI.XRLabel label24;
        /// <summary>
        /// The reg_ and fakt_ groups each pair an index label with an address label, so the two
        /// parts are set independently.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel reg_index;
        private DevExpress.XtraReports.UI.XRLabel reg_addr;
        private DevExpress.XtraReports.UI.XRLabel fakt_addr;
        private DevExpress.XtraReports.UI.XRLabel label25;
        private DevExpress.XtraReports.UI.XRLabel label26;
        private DevExpress.XtraReports.UI.XRLabel fakt_index;
        private DevExpress.XtraReports.UI.XRLabel label27;
        private DevExpress.XtraReports.UI.XRLabel label28;
        private DevExpress.XtraReports.UI.XRLabel label29;
        private DevExpress.XtraReports.UI.XRLabel phone;
        private DevExpress.XtraReports.UI.XRLabel label30;
        private DevExpress.XtraReports.UI.XRLabel label31;
        private DevExpress.XtraReports.UI.XRLabel label32;
        private DevExpress.XtraReports.UI.XRLabel label33;
        private DevExpress.XtraReports.UI.XRLabel label34;
        private DevExpress.XtraReports.UI.XRLabel label35;
        private DevExpress.XtraReports.UI.XRLabel label36;
        private DevExpress.XtraReports.UI.XRLabel label37;
        private DevExpress.XtraReports.UI.XRLabel label38;
        private DevExpress.XtraReports.UI.XRLabel label39;
        private DevExpress.XtraReports.UI.XRLabel label40;
        private DevExpress.XtraReports.UI.XRLabel docname;
        private DevExpress.XtraReports.UI.XRLabel label41;
        private DevExpress.XtraReports.UI.XRLabel sernum;
        private DevExpress.XtraReports.UI.XRLabel label42;
        private DevExpress.XtraReports.UI.XRLabel label43;
        private DevExpress.XtraReports.UI.XRLabel date_vyd_d;
        private DevExpress.XtraReports.UI.XRLabel date_vyd_m;
        private DevExpress.XtraReports.UI.XRLabel label44;
        private DevExpress.XtraReports.UI.XRLabel date_vyd_y;
        private DevExpress.XtraReports.UI.XRLabel label45;
        private DevExpress.XtraReports.UI.XRLabel kem_vyd;
        private DevExpress.XtraReports.UI.XRLabel akt_num;
        private DevExpress.XtraReports.UI.XRLabel label46;
        private DevExpress.XtraReports.UI.XRLabel label47;
        private DevExpress.XtraReports.UI.XRLabel akt_date_d;
        private DevExpress.XtraReports.UI.XRLabel akt_date_m;
        private DevExpress.XtraReports.UI.XRLabel label50;
        private DevExpress.XtraReports.UI.XRLabel akt_date_y;
        private DevExpress.XtraReports.UI.XRLabel label52;
        private DevExpress.XtraReports.UI.XRLabel textBox50;
        private DevExpress.XtraReports.UI.XRLabel akt_org;
        private DevExpress.XtraReports.UI.XRLabel INN;
        private DevExpress.XtraReports.UI.XRLabel label48;
        private DevExpress.XtraReports.UI.XRLabel label49;
        private DevExpress.XtraReports.UI.XRLabel label51;
        private DevExpress.XtraReports.UI.XRLabel dateFilling_y;
        private DevExpress.XtraReports.UI.XRLabel label54;
        private DevExpress.XtraReports.UI.XRLabel dateFilling_m;
        private DevExpress.XtraReports.UI.XRLabel dateFilling_d;
        private DevExpress.XtraReports.UI.XRLabel label57;
        private DevExpress.XtraReports.UI.XRLabel label58;
        private DevExpress.XtraReports.UI.XRLabel textBox36;

        /// <summary>
        /// Public parameterless constructor. No field may be read before InitializeComponent
        /// returns, because until then every field is still null.
        /// </summary>
        public ADW1_Report() {
            // Must stay the first step, since it is the only place that assigns the band and label
            // fields.
            InitializeComponent();
        }

        /// <summary>
        /// The string passed to ReportInitializer must match the name under which the layout
        /// resource is stored, namespace included. Renaming this class, moving the file, or
        /// renaming a control in the layout does not update that string or the GetControl names, so
        /// they have to be kept in step by hand.
        /// </summary>
        private void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsADW_1.Report.ADW1_Report.repx");
            topMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            ReportHeader = initializer.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
            label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
            label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
            textBox1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("textBox1");
            label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
            label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            ReportFooter = initializer.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>("ReportFooter");
            SubBand1 = initializer.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand1");
            label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
            label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
            label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
            label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            LN = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("LN");
            FN = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("FN");
            MN = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("MN");
            Sex = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("Sex");
            label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
            label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
            label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
            date_birth_d = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("date_birth_d");
            date_birth_m = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("date_birth_m");
            label14 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
            date_birth_y = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("date_birth_y");
            label15 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label15");
            label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label16");
            label17 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label17");
            label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label18");
            label19 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label19");
            label20 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label20");
            punkt = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("punkt");
            distr = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("distr");
            region = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("region");
            country = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("country");
            label21 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label21");
            citizenship = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("citizenship");
            label22 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label22");
            label23 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label23");
            label24 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label24");
            reg_index = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("reg_index");
            reg_addr = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("reg_addr");
            fakt_addr = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("fakt_addr");
            label25 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label25");
            label26 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label26");
            fakt_index = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("fakt_index");
            label27 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label27");
            label28 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label28");
            label29 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label29");
            phone = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("phone");
            label30 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label30");
            label31 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label31");
            label32 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label32");
            label33 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label33");
            label34 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label34");
            label35 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label35");
            label36 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label36");
            label37 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label37");
            label38 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label38");
            label39 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label39");
            label40 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label40");
            docname = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("docname");
            label41 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label41");
            sernum = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("sernum");
            label42 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label42");
            label43 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label43");
            date_vyd_d = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("date_vyd_d");
            date_vyd_m = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("date_vyd_m");
            label44 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label44");
            date_vyd_y = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("date_vyd_y");
            label45 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label45");
            kem_vyd = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("kem_vyd");
            akt_num = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("akt_num");
            label46 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label46");
            label47 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label47");
            akt_date_d = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("akt_date_d");
            akt_date_m = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("akt_date_m");
            label50 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label50");
            akt_date_y = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("akt_date_y");
            label52 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label52");
            textBox50 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("textBox50");
            akt_org = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("akt_org");
            INN = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("INN");
            label48 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label48");
            label49 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label49");
            label51 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label51");
            dateFilling_y = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("dateFilling_y");
            label54 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label54");
            dateFilling_m = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("dateFilling_m");
            dateFilling_d = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("dateFilling_d");
            label57 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label57");
            label58 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label58");
            textBox36 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("textBox36");
        }
    }
}
