/*
 * Builds a DevExpress report whose layout comes from a named .repx resource rather than from code.
 * The constructor runs InitializeComponent, which creates a ReportInitializer for that resource
 * and assigns each band, panel, label and style to a field by looking it up under a string name.
 * The fields are only set there, and nothing in this class writes values into the labels.
 */
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using PU.Models;


namespace PU.Views.FormsEFS.Report
{
    /// <summary>
    /// The report passes itself and its resource name to ReportInitializer before any field lookup
    /// happens.
    /// </summary>
    public class EFS : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// The fields below are filled in InitializeComponent from the layout entry with the same
        /// name. Renaming an entry in the .repx therefore also means changing its string literal
        /// there.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private ReportHeaderBand ReportHeader;
        private ReportFooterBand ReportFooter;
        private XRPanel panel15;
        private XRPanel panel12;
        private XRPanel panel13;
        private XRPanel panel14;
        private XRPanel panel11;
        private XRPanel panel10;
        private XRPanel panel9;
        private XRPanel panel8;
        private XRPanel panel7;
        private XRPanel panel6;
        private XRPanel panel5;
        private XRPanel panel4;
        private XRPanel panel3;
        private XRPanel panel2;
        private XRLabel nameShort;
        private XRPanel panel1;
        private XRLabel label4;
        private XRLabel kks2;
        private XRLabel label24;
        private XRLabel label37;
        private XRLabel kpp2;
        private XRLabel label23;
        private XRLabel inn2;
        private XRLabel okpo2;
        private XRLabel label27;
        private XRLabel okogu2;
        private XRLabel label29;
        private XRLabel okfs2;
        private XRLabel label31;
        private XRLabel ogrn2;
        private XRLabel label34;
        private XRLabel label32;
        private XRLabel okwed2;
        private XRLabel label21;
        private XRLabel label20;
        private XRLabel regNum2;
        private XRLabel label19;
        private XRLabel label18;
        private XRLabel label16;
        private XRLabel label15;
        private XRLabel phone;
        private XRLabel label12;
        private XRLabel kks;
        private XRLabel label14;
        private XRLabel label17;
        private XRLabel ogrn;
        private XRLabel label13;
        private XRLabel okwed;
        private XRLabel okpo;
        private XRLabel label11;
        private XRLabel okogu;
        private XRLabel label10;
        private XRLabel okfs;
        private XRLabel label9;
        private XRLabel kpp;
        private XRLabel label8;
        private XRLabel inn;
        private XRLabel label7;
        private XRLabel label6;
        private XRLabel regNum;
        private XRLabel label5;
        private XRLabel label1;
        private XRLabel label3;
        private XRLabel label2;
        private XRLabel label36;
        private XRLabel label35;
        private XRLabel label30;
        private XRLabel DateFillingYear;
        private XRLabel DateFillingMonth;
        private XRLabel DateFillingDay;
        private XRLabel label26;
        private XRLabel label25;
        private XRLabel label33;
        private XRLabel FIO;
        private XRLabel label28;
        private XRLabel textBox164;
        private XRLabel label22;
        private XRLabel Post;
        /// <summary>
        /// Named styles are fetched through GetStyle instead of GetControl.
        /// </summary>
        private XRControlStyle Style1;
        private XRControlStyle Arial_10;

        public EFS()
        {
            // This call must run before any field is read, because every field stays null until
            // the lookups in InitializeComponent assign it.
            InitializeComponent();
        }

        /// <summary>
        /// The resource string has to match the layout's resource path. Each GetControl call states
        /// its type, so the type argument must agree with the kind of control stored under that
        /// name.
        /// </summary>
        private void InitializeComponent()
        {
            var initializer = new ReportInitializer(this, "PU.Views.FormsEFS.Report.EFS.repx");

            topMarginBand1 = initializer.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            ReportHeader = initializer.GetControl<ReportHeaderBand>("ReportHeader");
            ReportFooter = initializer.GetControl<ReportFooterBand>("ReportFooter");

            panel15 = initializer.GetControl<XRPanel>("panel15");
            panel12 = initializer.GetControl<XRPanel>("panel12");
            panel13 = initializer.GetControl<XRPanel>("panel13");
            panel14 = initializer.GetControl<XRPanel>("panel14");
            panel11 = initializer.GetControl<XRPanel>("panel11");
            panel10 = initializer.GetControl<XRPanel>("panel10");
            panel9 = initializer.GetControl<XRPanel>("panel9");
            panel8 = initializer.GetControl<XRPanel>("panel8");
            panel7 = initializer.GetControl<XRPanel>("panel7");
            panel6 = initializer.GetControl<XRPanel>("panel6");
            panel5 = initializer.GetControl<XRPanel>("panel5");
            panel4 = initializer.GetControl<XRPanel>("panel4");
            panel3 = initializer.GetControl<XRPanel>("panel3");
            panel2 = initializer.GetControl<XRPanel>("panel2");
            nameShort = initializer.GetControl<XRLabel>("nameShort");
            panel1 = initializer.GetControl<XRPanel>("panel1");

            label4 = initializer.GetControl<XRLabel>("label4");
            kks2 = initializer.GetControl<XRLabel>("kks2");
            label24 = initializer.GetControl<XRLabel>("label24");
            label37 = initializer.GetControl<XRLabel>("label37");
            kpp2 = initializer.GetControl<XRLabel>("kpp2");
            label23 = initializer.GetControl<XRLabel>("label23");
            inn2 = initializer.GetControl<XRLabel>("inn2");
            okpo2 = initializer.GetControl<XRLabel>("okpo2");
            label27 = initializer.GetControl<XRLabel>("label27");
            okogu2 = initializer.GetControl<XRLabel>("okogu2");
            label29 = initializer.GetControl<XRLabel>("label29");
            okfs2 = initializer.GetControl<XRLabel>("okfs2");
            label31 = initializer.GetControl<XRLabel>("label31");
            ogrn2 = initializer.GetControl<XRLabel>("ogrn2");
            label34 = initializer.GetControl<XRLabel>("label34");
            label32 = initializer.GetControl<XRLabel>("label32");
            okwed2 = initializer.GetControl<XRLabel>("okwed2");
            label21 = initializer.GetControl<XRLabel>("label21");
            label20 = initializer.GetControl<XRLabel>("label20");
            regNum2 = initializer.GetControl<XRLabel>("regNum2");
            label19 = initializer.GetControl<XRLabel>("label19");
            label18 = initializer.GetControl<XRLabel>("label18");
            label16 = initializer.GetControl<XRLabel>("label16");
            label15 = initializer.GetControl<XRLabel>("label15");
            phone = initializer.GetControl<XRLabel>("phone");
            label12 = initializer.GetControl<XRLabel>("label12");
            kks = initializer.GetControl<XRLabel>("kks");
            label14 = initializer.GetControl<XRLabel>("label14");
            label17 = initializer.GetControl<XRLabel>("label17");
            ogrn = initializer.GetControl<XRLabel>("ogrn");
            label13 = initializer.GetControl<XRLabel>("label13");
            okwed = initializer.GetControl<XRLabel>("okwed");
            okpo = initializer.GetControl<XRLabel>("okpo");
            label11 = initializer.GetControl<XRLabel>("label11");
            okogu = initializer.GetControl<XRLabel>("okogu");
            label10 = initializer.GetControl<XRLabel>("label10");
            okfs = initializer.GetControl<XRLabel>("okfs");
            label9 = initializer.GetControl<XRLabel>("label9");
            kpp = initializer.GetControl<XRLabel>("kpp");
            label8 = initializer.GetControl<XRLabel>("label8");
            inn = initializer.GetControl<XRLabel>("inn");
            label7 = initializer.GetControl<XRLabel>("label7");
            label6 = initializer.GetControl<XRLabel>("label6");
            regNum = initializer.GetControl<XRLabel>("regNum");
            label5 = initializer.GetControl<XRLabel>("label5");
            label1 = initializer.GetControl<XRLabel>("label1");
            label3 = initializer.GetControl<XRLabel>("label3");
            label2 = initializer.GetControl<XRLabel>("label2");
            label36 = initializer.GetControl<XRLabel>("label36");
            label35 = initializer.GetControl<XRLabel>("label35");
            label30 = initializer.GetControl<XRLabel>("label30");
            DateFillingYear = initializer.GetControl<XRLabel>("DateFillingYear");
            DateFillingMonth = initializer.GetControl<XRLabel>("DateFillingMonth");
            DateFillingDay = initializer.GetControl<XRLabel>("DateFillingDay");
            label26 = initializer.GetControl<XRLabel>("label26");
            label25 = initializer.GetControl<XRLabel>("label25");
            label33 = initializer.GetControl<XRLabel>("label33");
            FIO = initializer.GetControl<XRLabel>("FIO");
            label28 = initializer.GetControl<XRLabel>("label28");
            textBox164 = initializer.GetControl<XRLabel>("textBox164");
            label22 = initializer.GetControl<XRLabel>("label22");
            Post = initializer.GetControl<XRLabel>("Post");

            Style1 = initializer.GetStyle("Style1");
            Arial_10 = initializer.GetStyle("Arial_10");
        }
    }
}
