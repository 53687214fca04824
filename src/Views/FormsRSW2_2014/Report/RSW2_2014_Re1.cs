/*
 * Defines a report whose layout comes from a .repx resource named after the class, with the C#
 * side only giving code access to its controls. The constructor calls InitializeComponent, which
 * builds one ReportInitializer for this report and that resource name, then fills each private
 * field through GetControl with the field's own name as the key. The fields cover the margin,
 * detail, page header and page footer bands, a table with ten rows and their cells, and a set of
 * labels.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

namespace PU.Views.FormsRSW2_2014.Report
{
    public partial class RSW2_2014_Re1 : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Each band and control field is assigned only once, in InitializeComponent, from the
        /// layout control whose name string matches the field name; nothing else in the class
        /// writes to them.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private PageHeaderBand PageHeader;
        private PageFooterBand PageFooter;
        private XRLabel label7;
        private XRTable table1;
        private XRLabel label1;
        private XRTableRow tableRow1;
        private XRTableRow tableRow2;
        private XRTableRow tableRow3;
        private XRTableRow tableRow4;
        private XRTableRow tableRow5;
        private XRTableRow tableRow6;
        private XRTableRow tableRow7;
        private XRTableRow tableRow8;
        private XRTableRow tableRow9;
        private XRTableRow tableRow10;
        private XRTableCell tableCell1;
        private XRTableCell tableCell2;
        private XRTableCell tableCell3;
        /// <summary>
        /// Declaration order of the cell fields plays no part in the binding: lookups go by name,
        /// so tableCell51 sitting between tableCell3 and tableCell4 changes nothing.
        /// </summary>
        private XRTableCell tableCell51;
        private XRTableCell tableCell4;
        private XRTableCell tableCell5;
        private XRTableCell tableCell6;
        private XRTableCell tableCell32;
        private XRTableCell tableCell52;
        private XRTableCell tableCell7;
        private XRTableCell tableCell8;
        private XRTableCell tableCell9;
        private XRTableCell tableCell33;
        private XRTableCell tableCell43;
        private XRTableCell tableCell53;
        private XRTableCell tableCell10;
        private XRTableCell tableCell11;
        private XRTableCell tableCell12;
        private XRTableCell tableCell34;
        private XRTableCell tableCell44;
        private XRTableCell tableCell54;
        private XRTableCell tableCell13;
        private XRTableCell tableCell14;
        private XRTableCell tableCell15;
        private XRTableCell tableCell35;
        private XRTableCell tableCell45;
        private XRTableCell tableCell55;
        private XRTableCell tableCell16;
        private XRTableCell tableCell17;
        private XRTableCell tableCell18;
        private XRTableCell tableCell36;
        private XRTableCell tableCell46;
        private XRTableCell tableCell56;
        private XRTableCell tableCell19;
        private XRTableCell tableCell20;
        private XRTableCell tableCell21;
        private XRTableCell tableCell37;
        private XRTableCell tableCell47;
        private XRTableCell tableCell57;
        private XRTableCell tableCell22;
        private XRTableCell tableCell23;
        private XRTableCell tableCell24;
        private XRTableCell tableCell38;
        private XRTableCell tableCell48;
        private XRTableCell tableCell58;
        private XRTableCell tableCell25;
        private XRTableCell tableCell26;
        private XRTableCell tableCell27;
        private XRTableCell tableCell39;
        private XRTableCell tableCell49;
        private XRTableCell tableCell59;
        private XRTableCell tableCell28;
        private XRTableCell tableCell29;
        private XRTableCell tableCell30;
        private XRTableCell tableCell40;
        private XRTableCell tableCell50;
        private XRTableCell tableCell60;
        private XRLabel label2;
        private XRLabel label3;
        private XRLabel label4;
        private XRLabel label5;
        private XRLabel label8;
        private XRLabel label11;
        private XRLabel label9;
        private XRLabel label12;
        private XRLabel label10;

        /// <summary>
        /// Until InitializeComponent returns, every field keeps its default null value, so any code
        /// touching them must run after this call.
        /// </summary>
        public RSW2_2014_Re1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The lines share only the initializer and depend on no earlier assignment, so their order
        /// is free. Each string must match the control name in the layout exactly, and renaming a
        /// control there without updating its string here leaves that field unmatched.
        /// </summary>
        private void InitializeComponent()
        {
            ReportInitializer initializer = new ReportInitializer(this, "PU.Views.FormsRSW2_2014.Report.RSW2_2014_Re1.repx");
            topMarginBand1 = initializer.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            PageHeader = initializer.GetControl<PageHeaderBand>("PageHeader");
            PageFooter = initializer.GetControl<PageFooterBand>("PageFooter");
            label7 = initializer.GetControl<XRLabel>("label7");
            table1 = initializer.GetControl<XRTable>("table1");
            label1 = initializer.GetControl<XRLabel>("label1");
            tableRow1 = initializer.GetControl<XRTableRow>("tableRow1");
            tableRow2 = initializer.GetControl<XRTableRow>("tableRow2");
            tableRow3 = initializer.GetControl<XRTableRow>("tableRow3");
            tableRow4 = initializer.GetControl<XRTableRow>("tableRow4");
            tableRow5 = initializer.GetControl<XRTableRow>("tableRow5");
            tableRow6 = initializer.GetControl<XRTableRow>("tableRow6");
            tableRow7 = initializer.GetControl<XRTableRow>("tableRow7");
            tableRow8 = initializer.GetControl<XRTableRow>("tableRow8");
            tableRow9 = initializer.GetControl<XRTableRow>("tableRow9");
            tableRow10 = initializer.GetControl<XRTableRow>("tableRow10");
            tableCell1 = initializer.GetControl<XRTableCell>("tableCell1");
            tableCell2 = initializer.GetControl<XRTableCell>("tableCell2");
            tableCell3 = initializer.GetControl<XRTableCell>("tableCell3");
            tableCell51 = initializer.GetControl<XRTableCell>("tableCell51");
            tableCell4 = initializer.GetControl<XRTableCell>("tableCell4");
            tableCell5 = initializer.GetControl<XRTableCell>("tableCell5");
            tableCell6 = initializer.GetControl<XRTableCell>("tableCell6");
            tableCell32 = initializer.GetControl<XRTableCell>("tableCell32");
            tableCell52 = initializer.GetControl<XRTableCell>("tableCell52");
            tableCell7 = initializer.GetControl<XRTableCell>("tableCell7");
            tableCell8 = initializer.GetControl<XRTableCell>("tableCell8");
            tableCell9 = initializer.GetControl<XRTableCell>("tableCell9");
            tableCell33 = initializer.GetControl<XRTableCell>("tableCell33");
            tableCell43 = initializer.GetControl<XRTableCell>("tableCell43");
            tableCell53 = initializer.GetControl<XRTableCell>("tableCell53");
            tableCell10 = initializer.GetControl<XRTableCell>("tableCell10");
            tableCell11 = initializer.GetControl<XRTableCell>("tableCell11");
            tableCell12 = initializer.GetControl<XRTableCell>("tableCell12");
            tableCell34 = initializer.GetControl<XRTableCell>("tableCell34");
            tableCell44 = initializer.GetControl<XRTableCell>("tableCell44");
            tableCell54 = initializer.GetControl<XRTableCell>("tableCell54");
            tableCell13 = initializer.GetControl<XRTableCell>("tableCell13");
            tableCell14 = initializer.GetControl<XRTableCell>("tableCell14");
            tableCell15 = initializer.GetControl<XRTableCell>("tableCell15");
            tableCell35 = initializer.GetControl<XRTableCell>("tableCell35");
            tableCell45 = initializer.GetControl<XRTableCell>("tableCell45");
            tableCell55 = initializer.GetControl<XRTableCell>("tableCell55");
            tableCell16 = initializer.GetControl<XRTableCell>("tableCell16");
            tableCell17 = initializer.GetControl<XRTableCell>("tableCell17");
            tableCell18 = initializer.GetControl<XRTableCell>("tableCell18");
            tableCell36 = initializer.GetControl<XRTableCell>("tableCell36");
            tableCell46 = initializer.GetControl<XRTableCell>("tableCell46");
            tableCell56 = initializer.GetControl<XRTableCell>("tableCell56");
            tableCell19 = initializer.GetControl<XRTableCell>("tableCell19");
            tableCell20 = initializer.GetControl<XRTableCell>("tableCell20");
            tableCell21 = initializer.GetControl<XRTableCell>("tableCell21");
            tableCell37 = initializer.GetControl<XRTableCell>("tableCell37");
            tableCell47 = initializer.GetControl<XRTableCell>("tableCell47");
            tableCell57 = initializer.GetControl<XRTableCell>("tableCell57");
            tableCell22 = initializer.GetControl<XRTableCell>("tableCell22");
            tableCell23 = initializer.GetControl<XRTableCell>("tableCell23");
            tableCell24 = initializer.GetControl<XRTableCell>("tableCell24");
            tableCell38 = initializer.GetControl<XRTableCell>("tableCell38");
            tableCell48 = initializer.GetControl<XRTableCell>("tableCell48");
            tableCell58 = initializer.GetControl<XRTableCell>("tableCell58");
            tableCell25 = initializer.GetControl<XRTableCell>("tableCell25");
            tableCell26 = initializer.GetControl<XRTableCell>("tableCell26");
            tableCell27 = initializer.GetControl<XRTableCell>("tableCell27");
            tableCell39 = initializer.GetControl<XRTableCell>("tableCell39");
            tableCell49 = initializer.GetControl<XRTableCell>("tableCell49");
            tableCell59 = initializer.GetControl<XRTableCell>("tableCell59");
            tableCell28 = initializer.GetControl<XRTableCell>("tableCell28");
            tableCell29 = initializer.GetControl<XRTableCell>("tableCell29");
            tableCell30 = initializer.GetControl<XRTableCell>("tableCell30");
            tableCell40 = initializer.GetControl<XRTableCell>("tableCell40");
            tableCell50 = initializer.GetControl<XRTableCell>("tableCell50");
            tableCell60 = initializer.GetControl<XRTableCell>("tableCell60");
            label2 = initializer.GetControl<XRLabel>("label2");
            label3 = initializer.GetControl<XRLabel>("label3");
            label4 = initializer.GetControl<XRLabel>("label4");
            label5 = initializer.GetControl<XRLabel>("label5");
            label8 = initializer.GetControl<XRLabel>("label8");
            label11 = initializer.GetControl<XRLabel>("label11");
            label9 = initializer.GetControl<XRLabel>("label9");
            label12 = initializer.GetControl<XRLabel>("label12");
            label10 = initializer.GetControl<XRLabel>("label10");
        }
    }
}
