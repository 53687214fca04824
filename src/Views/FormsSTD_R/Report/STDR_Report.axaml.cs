/*
 * Defines a DevExpress XtraReport whose layout is loaded from the .repx resource named in
 * InitializeComponent rather than built in code. The constructor calls InitializeComponent, which
 * creates a ReportInitializer bound to this report and resource, then fetches each band, label,
 * table, row and cell by name into a typed field. Code that edits controls should run after
 * construction.
 */
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
namespace PU.Views.FormsSTD_R.Report
{
    public class STD_R_Report : XtraReport
    {
        /// <summary>
        /// Band fields are assigned only by InitializeComponent, so they stay null until the
        /// constructor has called it.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private SubBand SubBand1;
        /// <summary>
        /// Labels are declared and fetched in an order that does not follow their numeric suffixes,
        /// so find them by name, not by position.
        /// </summary>
        private XRLabel label29;
        private XRLabel label24;
        private XRLabel label18;
        private XRLabel label28;
        private XRLabel label27;
        private XRLabel label26;
        private XRLabel label25;
        private XRLabel label11;
        private XRLabel label23;
        private XRLabel label22;
        private XRLabel label21;
        private XRLabel label20;
        private XRLabel label19;
        private XRLabel label3;
        private XRLabel label2;
        private XRLabel label4;
        private XRLabel label1;
        private XRLabel label5;
        private XRLabel label6;
        private XRLabel label7;
        private XRLabel label8;
        private XRLabel label9;
        private XRLabel label10;
        private XRLabel label12;
        private XRLabel label13;
        private XRLabel label14;
        private XRLabel label16;
        private XRLabel label15;
        private XRLabel label17;
        private XRLabel label30;
        private XRLabel label39;
        private XRLabel label38;
        private XRLabel label37;
        private XRLabel label35;
        private XRLabel label36;
        private XRLabel label33;
        private XRLabel label34;
        private XRLabel label31;
        private XRLabel label32;
        /// <summary>
        /// Table, row and cell references. Which cell sits in which row is set by the layout
        /// resource, since this code only stores references.
        /// </summary>
        private XRTableCell tableCell23;
        private XRTableCell tableCell22;
        private XRTableCell tableCell21;
        private XRTableCell tableCell18;
        private XRTableCell tableCell17;
        private XRTableCell tableCell16;
        private XRTableCell tableCell15;
        private XRTableCell tableCell20;
        private XRTableCell tableCell19;
        private XRTableCell tableCell14;
        private XRTableRow tableRow4;
        private XRTableCell tableCell13;
        private XRTableCell tableCell34;
        private XRTableCell tableCell33;
        private XRTableCell tableCell30;
        private XRTableCell tableCell32;
        private XRTableCell tableCell31;
        private XRTableCell tableCell12;
        private XRTableCell tableCell11;
        private XRTableCell tableCell10;
        private XRTableCell tableCell9;
        private XRTableRow tableRow3;
        private XRTableCell tableCell6;
        private XRTableCell tableCell29;
        private XRTableCell tableCell5;
        private XRTableCell tableCell7;
        private XRTableCell tableCell8;
        private XRTableCell tableCell4;
        private XRTableRow tableRow2;
        private XRTableCell tableCell3;
        private XRTableCell tableCell2;
        private XRTableCell tableCell1;
        private XRTableRow tableRow1;
        private XRTable table1;
        private SubBand SubBand2;
        private XRTableRow tableRow5;
        private XRTableCell tableCell24;
        private XRTableCell tableCell25;
        private XRTableCell tableCell26;
        private XRTableCell tableCell27;
        private XRTableCell tableCell28;
        private XRTableCell tableCell35;
        private XRTableCell tableCell36;
        private XRTableCell tableCell37;
        private XRTableCell tableCell38;
        private XRTableCell tableCell39;

        /// <summary>
        /// Runs InitializeComponent first so that every field is set before any caller uses the
        /// controls.
        /// </summary>
        public STD_R_Report()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each GetControl call passes its field's own name, with the generic type matching the
        /// field's declared type. Keep both in step when a control is renamed or retyped in the
        /// layout.
        /// </summary>
        private void InitializeComponent()
        {
            var initializer = new ReportInitializer(this, "PU.Views.FormsSTD_R.Report.STD_R_Report.repx");
            topMarginBand1 = initializer.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            SubBand1 = initializer.GetControl<SubBand>("SubBand1");
            label29 = initializer.GetControl<XRLabel>("label29");
            label24 = initializer.GetControl<XRLabel>("label24");
            label18 = initializer.GetControl<XRLabel>("label18");
            label28 = initializer.GetControl<XRLabel>("label28");
            label27 = initializer.GetControl<XRLabel>("label27");
            label26 = initializer.GetControl<XRLabel>("label26");
            label25 = initializer.GetControl<XRLabel>("label25");
            label11 = initializer.GetControl<XRLabel>("label11");
            label23 = initializer.GetControl<XRLabel>("label23");
            label22 = initializer.GetControl<XRLabel>("label22");
            label21 = initializer.GetControl<XRLabel>("label21");
            label20 = initializer.GetControl<XRLabel>("label20");
            label19 = initializer.GetControl<XRLabel>("label19");
            label3 = initializer.GetControl<XRLabel>("label3");
            label2 = initializer.GetControl<XRLabel>("label2");
            label4 = initializer.GetControl<XRLabel>("label4");
            label1 = initializer.GetControl<XRLabel>("label1");
            label5 = initializer.GetControl<XRLabel>("label5");
            label6 = initializer.GetControl<XRLabel>("label6");
            label7 = initializer.GetControl<XRLabel>("label7");
            label8 = initializer.GetControl<XRLabel>("label8");
            label9 = initializer.GetControl<XRLabel>("label9");
            label10 = initializer.GetControl<XRLabel>("label10");
            label12 = initializer.GetControl<XRLabel>("label12");
            label13 = initializer.GetControl<XRLabel>("label13");
            label14 = initializer.GetControl<XRLabel>("label14");
            label16 = initializer.GetControl<XRLabel>("label16");
            label15 = initializer.GetControl<XRLabel>("label15");
            label17 = initializer.GetControl<XRLabel>("label17");
            label30 = initializer.GetControl<XRLabel>("label30");
            label39 = initializer.GetControl<XRLabel>("label39");
            label38 = initializer.GetControl<XRLabel>("label38");
            label37 = initializer.GetControl<XRLabel>("label37");
            label35 = initializer.GetControl<XRLabel>("label35");
            label36 = initializer.GetControl<XRLabel>("label36");
            label33 = initializer.GetControl<XRLabel>("label33");
            label34 = initializer.GetControl<XRLabel>("label34");
            label31 = initializer.GetControl<XRLabel>("label31");
            label32 = initializer.GetControl<XRLabel>("label32");
            tableCell23 = initializer.GetControl<XRTableCell>("tableCell23");
            tableCell22 = initializer.GetControl<XRTableCell>("tableCell22");
            tableCell21 = initializer.GetControl<XRTableCell>("tableCell21");
            tableCell18 = initializer.GetControl<XRTableCell>("tableCell18");
            tableCell17 = initializer.GetControl<XRTableCell>("tableCell17");
            tableCell16 = initializer.GetControl<XRTableCell>("tableCell16");
            tableCell15 = initializer.GetControl<XRTableCell>("tableCell15");
            tableCell20 = initializer.GetControl<XRTableCell>("tableCell20");
            tableCell19 = initializer.GetControl<XRTableCell>("tableCell19");
            tableCell14 = initializer.GetControl<XRTableCell>("tableCell14");
            tableRow4 = initializer.GetControl<XRTableRow>("tableRow4");
            tableCell13 = initializer.GetControl<XRTableCell>("tableCell13");
            tableCell34 = initializer.GetControl<XRTableCell>("tableCell34");
            tableCell33 = initializer.GetControl<XRTableCell>("tableCell33");
            tableCell30 = initializer.GetControl<XRTableCell>("tableCell30");
            tableCell32 = initializer.GetControl<XRTableCell>("tableCell32");
            tableCell31 = initializer.GetControl<XRTableCell>("tableCell31");
            tableCell12 = initializer.GetControl<XRTableCell>("tableCell12");
            tableCell11 = initializer.GetControl<XRTableCell>("tableCell11");
            tableCell10 = initializer.GetControl<XRTableCell>("tableCell10");
            tableCell9 = initializer.GetControl<XRTableCell>("tableCell9");
            tableRow3 = initializer.GetControl<XRTableRow>("tableRow3");
            tableCell6 = initializer.GetControl<XRTableCell>("tableCell6");
            tableCell29 = initializer.GetControl<XRTableCell>("tableCell29");
            tableCell5 = initializer.GetControl<XRTableCell>("tableCell5");
            tableCell7 = initializer.GetControl<XRTableCell>("tableCell7");
            tableCell8 = initializer.GetControl<XRTableCell>("tableCell8");
            tableCell4 = initializer.GetControl<XRTableCell>("tableCell4");
            tableRow2 = initializer.GetControl<XRTableRow>("tableRow2");
            tableCell3 = initializer.GetControl<XRTableCell>("tableCell3");
            tableCell2 = initializer.GetControl<XRTableCell>("tableCell2");
            tableCell1 = initializer.GetControl<XRTableCell>("tableCell1");
            tableRow1 = initializer.GetControl<XRTableRow>("tableRow1");
            table1 = initializer.GetControl<XRTable>("table1");
            SubBand2 = initializer.GetControl<SubBand>("SubBand2");
            tableRow5 = initializer.GetControl<XRTableRow>("tableRow5");
            tableCell24 = initializer.GetControl<XRTableCell>("tableCell24");
            tableCell25 = initializer.GetControl<XRTableCell>("tableCell25");
            tableCell26 = initializer.GetControl<XRTableCell>("tableCell26");
            tableCell27 = initializer.GetControl<XRTableCell>("tableCell27");
            tableCell28 = initializer.GetControl<XRTableCell>("tableCell28");
            tableCell35 = initializer.GetControl<XRTableCell>("tableCell35");
            tableCell36 = initializer.GetControl<XRTableCell>("tableCell36");
            tableCell37 = initializer.GetControl<XRTableCell>("tableCell37");
            tableCell38 = initializer.GetControl<XRTableCell>("tableCell38");
            tableCell39 = initializer.GetControl<XRTableCell>("tableCell39");
        }
    }
}
