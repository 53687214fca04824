/*
 * Builds a DevExpress report whose bands and labels are obtained by name from a ReportInitializer
 * created over the report itself and a resource name ending in .repx, the XtraReports layout file
 * extension. The constructor runs InitializeComponent once; it makes one initializer and then
 * fills every field with a GetControl call keyed by a string equal to that field's name. No code
 * here sets label text, binds data or handles events. The class only keeps typed references to the
 * controls, so what each label shows is decided outside these members.
 */
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

#nullable disable

namespace PU.Views.FormsADW_2.Report
{
    /// <summary>
    /// Deriving from XtraReport lets an instance be used wherever DevExpress expects a report, and
    /// the instance itself is what InitializeComponent hands to the initializer.
    /// </summary>
    public class ADW2_Report : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Band fields are looked up before any label. Nothing here attaches labels to bands, so
        /// that nesting is not defined in this class.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        /// <summary>
        /// SubBand1 is kept as its own field, and its parent band is not recorded anywhere in this
        /// class.
        /// </summary>
        private DevExpress.XtraReports.UI.SubBand SubBand1;
        /// <summary>
        /// Every label field is typed XRLabel, including those whose names start with textBox, so
        /// code using textBox1, textBox12 or textBox63 works with the XRLabel API.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel textBox1;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label6;
        /// <summary>
        /// SNILS, MN, FN, LN and the other named labels are private and never written here, so
        /// filling them needs code inside this class.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel SNILS;
        private DevExpress.XtraReports.UI.XRLabel label7;
        private DevExpress.XtraReports.UI.XRLabel MN;
        private DevExpress.XtraReports.UI.XRLabel FN;
        private DevExpress.XtraReports.UI.XRLabel LN;
        private DevExpress.XtraReports.UI.XRLabel label8;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label12;
        private DevExpress.XtraReports.UI.XRLabel label13;
        private DevExpress.XtraReports.UI.XRLabel label14;
        private DevExpress.XtraReports.UI.XRLabel LNnew;
        private DevExpress.XtraReports.UI.XRLabel FNnew;
        private DevExpress.XtraReports.UI.XRLabel MNnew;
        private DevExpress.XtraReports.UI.XRLabel label15;
        private DevExpress.XtraReports.UI.XRLabel Sex;
        private DevExpress.XtraReports.UI.XRLabel label16;
        private DevExpress.XtraReports.UI.XRLabel label17;
        private DevExpress.XtraReports.UI.XRLabel label18;
        private DevExpress.XtraReports.UI.XRLabel label19;
        /// <summary>
        /// date_birth_d, date_birth_m and date_birth_y are three separate controls, so each must be
        /// set on its own. The same holds for the date_vyd, akt_date and dateFilling groups.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel date_birth_d;
        private DevExpress.XtraReports.UI.XRLabel date_birth_m;
        private DevExpress.XtraReports.UI.XRLabel label20;
        private DevExpress.XtraReports.UI.XRLabel date_birth_y;
        private DevExpress.XtraReports.UI.XRLabel label21;
        private DevExpress.XtraReports.UI.XRLabel label22;
        private DevExpress.XtraReports.UI.XRLabel country;
        private DevExpress.XtraReports.UI.XRLabel label23;
        private DevExpress.XtraReports.UI.XRLabel label24;
        private DevExpress.XtraReports.UI.XRLabel label25;
        private DevExpress.XtraReports.UI.XRLabel punkt;
        private DevExpress.XtraReports.UI.XRLabel distr;
        private DevExpress.XtraReports.UI.XRLabel region;
        private DevExpress.XtraReports.UI.XRLabel label26;
        private DevExpress.XtraReports.UI.XRLabel label27;
        private DevExpress.XtraReports.UI.XRLabel citizenship;
        private DevExpress.XtraReports.UI.XRLabel label28;
        private DevExpress.XtraReports.UI.XRLabel label29;
        private DevExpress.XtraReports.UI.XRLabel label30;
        private DevExpress.XtraReports.UI.XRLabel reg_index;
        private DevExpress.XtraReports.UI.XRLabel reg_addr;
        private DevExpress.XtraReports.UI.XRLabel fakt_addr;
        private DevExpress.XtraReports.UI.XRLabel label31;
        private DevExpress.XtraReports.UI.XRLabel label32;
        private DevExpress.XtraReports.UI.XRLabel fakt_index;
        private DevExpress.XtraReports.UI.XRLabel label33;
        private DevExpress.XtraReports.UI.XRLabel label34;
        private DevExpress.XtraReports.UI.XRLabel label35;
        private DevExpress.XtraReports.UI.XRLabel phone;
        private DevExpress.XtraReports.UI.XRLabel label36;
        private DevExpress.XtraReports.UI.XRLabel label37;
        private DevExpress.XtraReports.UI.XRLabel label38;
        private DevExpress.XtraReports.UI.XRLabel label39;
        private DevExpress.XtraReports.UI.XRLabel label40;
        private DevExpress.XtraReports.UI.XRLabel label41;
        private DevExpress.XtraReports.UI.XRLabel label42;
        private DevExpress.XtraReports.UI.XRLabel label43;
        private DevExpress.XtraReports.UI.XRLabel label44;
        private DevExpress.XtraReports.UI.XRLabel label45;
        private DevExpress.XtraReports.UI.XRLabel label46;
        private DevExpress.XtraReports.UI.XRLabel docname;
        private DevExpress.XtraReports.UI.XRLabel label47;
        private DevExpress.XtraReports.UI.XRLabel sernum;
        private DevExpress.XtraReports.UI.XRLabel label48;
        private DevExpress.XtraReports.UI.XRLabel label49;
        private DevExpress.XtraReports.UI.XRLabel date_vyd_d;
        private DevExpress.XtraReports.UI.XRLabel date_vyd_m;
        private DevExpress.XtraReports.UI.XRLabel label50;
        private DevExpress.XtraReports.UI.XRLabel date_vyd_y;
        private DevExpress.XtraReports.UI.XRLabel label51;
        private DevExpress.XtraReports.UI.XRLabel kem_vyd;
        private DevExpress.XtraReports.UI.XRLabel akt_num;
        private DevExpress.XtraReports.UI.XRLabel label52;
        private DevExpress.XtraReports.UI.XRLabel akt_date_y;
        private DevExpress.XtraReports.UI.XRLabel label53;
        private DevExpress.XtraReports.UI.XRLabel akt_date_m;
        private DevExpress.XtraReports.UI.XRLabel akt_date_d;
        private DevExpress.XtraReports.UI.XRLabel label54;
        private DevExpress.XtraReports.UI.XRLabel label55;
        private DevExpress.XtraReports.UI.XRLabel textBox12;
        private DevExpress.XtraReports.UI.XRLabel akt_org;
        private DevExpress.XtraReports.UI.XRLabel INN;
        private DevExpress.XtraReports.UI.XRLabel label56;
        private DevExpress.XtraReports.UI.XRLabel label57;
        private DevExpress.XtraReports.UI.XRLabel label58;
        private DevExpress.XtraReports.UI.XRLabel label59;
        private DevExpress.XtraReports.UI.XRLabel dateFilling_d;
        private DevExpress.XtraReports.UI.XRLabel dateFilling_m;
        private DevExpress.XtraReports.UI.XRLabel label62;
        private DevExpress.XtraReports.UI.XRLabel dateFilling_y;
        private DevExpress.XtraReports.UI.XRLabel label64;
        /// <summary>
        /// textBox63 is both the last field declared and the last one looked up. A new control
        /// needs a declaration here and a matching GetControl line.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel textBox63;
        
        /// <summary>
        /// Every field stays null until InitializeComponent returns, so any logic added to this
        /// constructor must read fields only after the call.
        /// </summary>
        public ADW2_Report()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One initializer serves all lookups, and fields are assigned in declaration order. The
        /// keys are string literals, so renaming a field with a refactoring tool leaves its key
        /// unchanged. The key must still match the name the initializer resolves, and the generic
        /// type argument must match that control's actual type.
        /// </summary>
        private void InitializeComponent()
        {
            var initializer = new ReportInitializer(this, "PU.Views.FormsADW_2.Report.ADW2_Report.repx");

            topMarginBand1 = initializer.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            ReportHeader = initializer.GetControl<ReportHeaderBand>("ReportHeader");
            ReportFooter = initializer.GetControl<ReportFooterBand>("ReportFooter");
            SubBand1 = initializer.GetControl<SubBand>("SubBand1");
            label1 = initializer.GetControl<XRLabel>("label1");
            textBox1 = initializer.GetControl<XRLabel>("textBox1");
            label3 = initializer.GetControl<XRLabel>("label3");
            label2 = initializer.GetControl<XRLabel>("label2");
            label4 = initializer.GetControl<XRLabel>("label4");
            label5 = initializer.GetControl<XRLabel>("label5");
            label6 = initializer.GetControl<XRLabel>("label6");
            SNILS = initializer.GetControl<XRLabel>("SNILS");
            label7 = initializer.GetControl<XRLabel>("label7");
            MN = initializer.GetControl<XRLabel>("MN");
            FN = initializer.GetControl<XRLabel>("FN");
            LN = initializer.GetControl<XRLabel>("LN");
            label8 = initializer.GetControl<XRLabel>("label8");
            label9 = initializer.GetControl<XRLabel>("label9");
            label10 = initializer.GetControl<XRLabel>("label10");
            label11 = initializer.GetControl<XRLabel>("label11");
            label12 = initializer.GetControl<XRLabel>("label12");
            label13 = initializer.GetControl<XRLabel>("label13");
            label14 = initializer.GetControl<XRLabel>("label14");
            LNnew = initializer.GetControl<XRLabel>("LNnew");
            FNnew = initializer.GetControl<XRLabel>("FNnew");
            MNnew = initializer.GetControl<XRLabel>("MNnew");
            label15 = initializer.GetControl<XRLabel>("label15");
            Sex = initializer.GetControl<XRLabel>("Sex");
            label16 = initializer.GetControl<XRLabel>("label16");
            label17 = initializer.GetControl<XRLabel>("label17");
            label18 = initializer.GetControl<XRLabel>("label18");
            label19 = initializer.GetControl<XRLabel>("label19");
            date_birth_d = initializer.GetControl<XRLabel>("date_birth_d");
            date_birth_m = initializer.GetControl<XRLabel>("date_birth_m");
            label20 = initializer.GetControl<XRLabel>("label20");
            date_birth_y = initializer.GetControl<XRLabel>("date_birth_y");
            label21 = initializer.GetControl<XRLabel>("label21");
            label22 = initializer.GetControl<XRLabel>("label22");
            country = initializer.GetControl<XRLabel>("country");
            label23 = initializer.GetControl<XRLabel>("label23");
            label24 = initializer.GetControl<XRLabel>("label24");
            label25 = initializer.GetControl<XRLabel>("label25");
            punkt = initializer.GetControl<XRLabel>("punkt");
            distr = initializer.GetControl<XRLabel>("distr");
            region = initializer.GetControl<XRLabel>("region");
            label26 = initializer.GetControl<XRLabel>("label26");
            label27 = initializer.GetControl<XRLabel>("label27");
            citizenship = initializer.GetControl<XRLabel>("citizenship");
            label28 = initializer.GetControl<XRLabel>("label28");
            label29 = initializer.GetControl<XRLabel>("label29");
            label30 = initializer.GetControl<XRLabel>("label30");
            reg_index = initializer.GetControl<XRLabel>("reg_index");
            reg_addr = initializer.GetControl<XRLabel>("reg_addr");
            fakt_addr = initializer.GetControl<XRLabel>("fakt_addr");
            label31 = initializer.GetControl<XRLabel>("label31");
            label32 = initializer.GetControl<XRLabel>("label32");
            fakt_index = initializer.GetControl<XRLabel>("fakt_index");
            label33 = initializer.GetControl<XRLabel>("label33");
            label34 = initializer.GetControl<XRLabel>("label34");
            label35 = initializer.GetControl<XRLabel>("label35");
            phone = initializer.GetControl<XRLabel>("phone");
            label36 = initializer.GetControl<XRLabel>("label36");
            label37 = initializer.GetControl<XRLabel>("label37");
            label38 = initializer.GetControl<XRLabel>("label38");
            label39 = initializer.GetControl<XRLabel>("label39");
            label40 = initializer.GetControl<XRLabel>("label40");
            label41 = initializer.GetControl<XRLabel>("label41");
            label42 = initializer.GetControl<XRLabel>("label42");
            label43 = initializer.GetControl<XRLabel>("label43");
            label44 = initializer.GetControl<XRLabel>("label44");
            label45 = initializer.GetControl<XRLabel>("label45");
            label46 = initializer.GetControl<XRLabel>("label46");
            docname = initializer.GetControl<XRLabel>("docname");
            label47 = initializer.GetControl<XRLabel>("label47");
            sernum = initializer.GetControl<XRLabel>("sernum");
            label48 = initializer.GetControl<XRLabel>("label48");
            label49 = initializer.GetControl<XRLabel>("label49");
            date_vyd_d = initializer.GetControl<XRLabel>("date_vyd_d");
            date_vyd_m = initializer.GetControl<XRLabel>("date_vyd_m");
            label50 = initializer.GetControl<XRLabel>("label50");
            date_vyd_y = initializer.GetControl<XRLabel>("date_vyd_y");
            label51 = initializer.GetControl<XRLabel>("label51");
            kem_vyd = initializer.GetControl<XRLabel>("kem_vyd");
            akt_num = initializer.GetControl<XRLabel>("akt_num");
            label52 = initializer.GetControl<XRLabel>("label52");
            akt_date_y = initializer.GetControl<XRLabel>("akt_date_y");
            label53 = initializer.GetControl<XRLabel>("label53");
            akt_date_m = initializer.GetControl<XRLabel>("akt_date_m");
            akt_date_d = initializer.GetControl<XRLabel>("akt_date_d");
            label54 = initializer.GetControl<XRLabel>("label54");
            label55 = initializer.GetControl<XRLabel>("label55");
            textBox12 = initializer.GetControl<XRLabel>("textBox12");
            akt_org = initializer.GetControl<XRLabel>("akt_org");
            INN = initializer.GetControl<XRLabel>("INN");
            label56 = initializer.GetControl<XRLabel>("label56");
            label57 = initializer.GetControl<XRLabel>("label57");
            label58 = initializer.GetControl<XRLabel>("label58");
            label59 = initializer.GetControl<XRLabel>("label59");
            dateFilling_d = initializer.GetControl<XRLabel>("dateFilling_d");
            dateFilling_m = initializer.GetControl<XRLabel>("dateFilling_m");
            label62 = initializer.GetControl<XRLabel>("label62");
            dateFilling_y = initializer.GetControl<XRLabel>("dateFilling_y");
            label64 = initializer.GetControl<XRLabel>("label64");
            textBox63 = initializer.GetControl<XRLabel>("textBox63");
        }
    }
}
