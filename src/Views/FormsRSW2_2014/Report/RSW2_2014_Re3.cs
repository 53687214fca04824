/*
 * Defines a report type whose layout is not built in code but loaded from an embedded report
 * definition, after which each field is bound to a control found there by name. The constructor
 * calls InitializeComponent, which creates a ReportInitializer for this report and a resource
 * name, then fills every field through GetControl. The layout's bands, labels and tables, along
 * with their positions and data bindings, come from that definition. The fields only give code
 * typed access to the controls it contains.
 */
namespace PU.Views.FormsRSW2_2014.Report
{
    /// <summary>
    /// A report class whose fields hold the report's bands and controls. Code that handles report
    /// events or sets label text reaches the controls through these fields.
    /// </summary>
    public class RSW2_2014_Re3 : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Margin, detail, page header and page footer bands. Each one is read from the loaded
        /// layout by the exact string key passed to GetControl in InitializeComponent.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        /// <summary>
        /// The labels are named label4 to label12, with label1 and label2 declared further down.
        /// The numbers do not follow position on the page, so look up a label by its key in
        /// InitializeComponent before relying on it.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel label7;
        private DevExpress.XtraReports.UI.XRLabel label8;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label12;
        /// <summary>
        /// Two sub-bands, looked up by name the same way as the other bands.
        /// </summary>
        private DevExpress.XtraReports.UI.SubBand SubBand1;
        private DevExpress.XtraReports.UI.SubBand SubBand2;
        /// <summary>
        /// After table1 come its rows and cells, in the order tableRow1, tableRow3, tableRow4,
        /// tableRow2. The fields declared after each row are not numbered in sequence. Seven follow
        /// tableRow1 and nine follow tableRow3.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable table1;
        private DevExpress.XtraReports.UI.XRTableRow tableRow1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell2;
        private DevExpress.XtraReports.UI.XRTableCell tableCell10;
        private DevExpress.XtraReports.UI.XRTableCell tableCell24;
        private DevExpress.XtraReports.UI.XRTableCell tableCell13;
        private DevExpress.XtraReports.UI.XRTableCell tableCell3;
        private DevExpress.XtraReports.UI.XRTableCell tableCell18;
        private DevExpress.XtraReports.UI.XRTableRow tableRow3;
        private DevExpress.XtraReports.UI.XRTableCell tableCell7;
        private DevExpress.XtraReports.UI.XRTableCell tableCell8;
        private DevExpress.XtraReports.UI.XRTableCell tableCell11;
        private DevExpress.XtraReports.UI.XRTableCell tableCell14;
        private DevExpress.XtraReports.UI.XRTableCell tableCell26;
        private DevExpress.XtraReports.UI.XRTableCell tableCell16;
        private DevExpress.XtraReports.UI.XRTableCell tableCell6;
        private DevExpress.XtraReports.UI.XRTableCell tableCell17;
        private DevExpress.XtraReports.UI.XRTableCell tableCell31;
        private DevExpress.XtraReports.UI.XRTableRow tableRow4;
        private DevExpress.XtraReports.UI.XRTableCell tableCell19;
        private DevExpress.XtraReports.UI.XRTableCell tableCell20;
        private DevExpress.XtraReports.UI.XRTableCell tableCell21;
        private DevExpress.XtraReports.UI.XRTableCell tableCell22;
        private DevExpress.XtraReports.UI.XRTableCell tableCell23;
        private DevExpress.XtraReports.UI.XRTableCell tableCell27;
        private DevExpress.XtraReports.UI.XRTableCell tableCell28;
        private DevExpress.XtraReports.UI.XRTableCell tableCell29;
        private DevExpress.XtraReports.UI.XRTableCell tableCell30;
        private DevExpress.XtraReports.UI.XRTableCell tableCell32;
        /// <summary>
        /// tableRow2 is declared after tableRow4, and ten cell fields follow it, running from
        /// tableCell4 to tableCell36.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow tableRow2;
        private DevExpress.XtraReports.UI.XRTableCell tableCell4;
        private DevExpress.XtraReports.UI.XRTableCell tableCell5;
        private DevExpress.XtraReports.UI.XRTableCell tableCell12;
        private DevExpress.XtraReports.UI.XRTableCell tableCell15;
        private DevExpress.XtraReports.UI.XRTableCell tableCell25;
        private DevExpress.XtraReports.UI.XRTableCell tableCell9;
        private DevExpress.XtraReports.UI.XRTableCell tableCell33;
        private DevExpress.XtraReports.UI.XRTableCell tableCell34;
        private DevExpress.XtraReports.UI.XRTableCell tableCell35;
        private DevExpress.XtraReports.UI.XRTableCell tableCell36;
        private DevExpress.XtraReports.UI.XRLabel label1;
        /// <summary>
        /// The second table's rows run from tableRow5 to tableRow8. The number of cell fields after
        /// each row varies: seven after tableRow5 (37 to 43), nine after tableRow6, ten after
        /// tableRow7 and fourteen after tableRow8 (63 to 76).
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable table2;
        private DevExpress.XtraReports.UI.XRTableRow tableRow5;
        private DevExpress.XtraReports.UI.XRTableCell tableCell37;
        private DevExpress.XtraReports.UI.XRTableCell tableCell38;
        private DevExpress.XtraReports.UI.XRTableCell tableCell39;
        private DevExpress.XtraReports.UI.XRTableCell tableCell40;
        private DevExpress.XtraReports.UI.XRTableCell tableCell41;
        private DevExpress.XtraReports.UI.XRTableCell tableCell42;
        private DevExpress.XtraReports.UI.XRTableCell tableCell43;
        private DevExpress.XtraReports.UI.XRTableRow tableRow6;
        private DevExpress.XtraReports.UI.XRTableCell tableCell44;
        private DevExpress.XtraReports.UI.XRTableCell tableCell45;
        private DevExpress.XtraReports.UI.XRTableCell tableCell46;
        private DevExpress.XtraReports.UI.XRTableCell tableCell47;
        private DevExpress.XtraReports.UI.XRTableCell tableCell48;
        private DevExpress.XtraReports.UI.XRTableCell tableCell49;
        private DevExpress.XtraReports.UI.XRTableCell tableCell50;
        private DevExpress.XtraReports.UI.XRTableCell tableCell51;
        private DevExpress.XtraReports.UI.XRTableCell tableCell52;
        private DevExpress.XtraReports.UI.XRTableRow tableRow7;
        private DevExpress.XtraReports.UI.XRTableCell tableCell53;
        private DevExpress.XtraReports.UI.XRTableCell tableCell54;
        private DevExpress.XtraReports.UI.XRTableCell tableCell55;
        private DevExpress.XtraReports.UI.XRTableCell tableCell56;
        private DevExpress.XtraReports.UI.XRTableCell tableCell57;
        private DevExpress.XtraReports.UI.XRTableCell tableCell58;
        private DevExpress.XtraReports.UI.XRTableCell tableCell59;
        private DevExpress.XtraReports.UI.XRTableCell tableCell60;
        private DevExpress.XtraReports.UI.XRTableCell tableCell61;
        private DevExpress.XtraReports.UI.XRTableCell tableCell62;
        private DevExpress.XtraReports.UI.XRTableRow tableRow8;
        private DevExpress.XtraReports.UI.XRTableCell tableCell63;
        private DevExpress.XtraReports.UI.XRTableCell tableCell64;
        private DevExpress.XtraReports.UI.XRTableCell tableCell65;
        private DevExpress.XtraReports.UI.XRTableCell tableCell66;
        private DevExpress.XtraReports.UI.XRTableCell tableCell67;
        private DevExpress.XtraReports.UI.XRTableCell tableCell68;
        private DevExpress.XtraReports.UI.XRTableCell tableCell69;
        private DevExpress.XtraReports.UI.XRTableCell tableCell70;
        private DevExpress.XtraReports.UI.XRTableCell tableCell71;
        private DevExpress.XtraReports.UI.XRTableCell tableCell72;
        private DevExpress.XtraReports.UI.XRTableCell tableCell73;
        private DevExpress.XtraReports.UI.XRTableCell tableCell74;
        private DevExpress.XtraReports.UI.XRTableCell tableCell75;
        private DevExpress.XtraReports.UI.XRTableCell tableCell76;
        /// <summary>
        /// Declared last, though it is numbered before the other labels.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label2;
        
        
        /// <summary>
        /// Does no work beyond InitializeComponent, so every field is assigned by the time the
        /// constructor returns.
        /// </summary>
        public RSW2_2014_Re3()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// The resource name passed to ReportInitializer must match the embedded layout's
        /// namespace-qualified name. Each GetControl key must equal a control name in that layout,
        /// because the string, not the field name, decides which control is fetched. If you rename
        /// a field, leave its key unchanged. If you rename a control in the layout, update its key
        /// here. Once a layout control has a field, adding it to code means both a field
        /// declaration and a matching assignment line here.
        /// </summary>
        private void InitializeComponent()
        {
            var initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRSW2_2014.Report.RSW2_2014_Re3.repx");
            
            topMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            PageHeader = initializer.GetControl<DevExpress.XtraReports.UI.PageHeaderBand>("PageHeader");
            PageFooter = initializer.GetControl<DevExpress.XtraReports.UI.PageFooterBand>("PageFooter");
            label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
            label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
            label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
            label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
            label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
            label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
            SubBand1 = initializer.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand1");
            SubBand2 = initializer.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand2");
            table1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
            tableRow1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow1");
            tableCell1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell1");
            tableCell2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell2");
            tableCell10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell10");
            tableCell24 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell24");
            tableCell13 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell13");
            tableCell3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell3");
            tableCell18 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell18");
            tableRow3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow3");
            tableCell7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell7");
            tableCell8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell8");
            tableCell11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell11");
            tableCell14 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell14");
            tableCell26 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell26");
            tableCell16 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell16");
            tableCell6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell6");
            tableCell17 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell17");
            tableCell31 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell31");
            tableRow4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow4");
            tableCell19 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell19");
            tableCell20 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell20");
            tableCell21 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell21");
            tableCell22 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell22");
            tableCell23 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell23");
            tableCell27 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell27");
            tableCell28 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell28");
            tableCell29 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
            tableCell30 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell30");
            tableCell32 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell32");
            tableRow2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow2");
            tableCell4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell4");
            tableCell5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell5");
            tableCell12 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell12");
            tableCell15 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell15");
            tableCell25 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
            tableCell9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell9");
            tableCell33 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell33");
            tableCell34 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell34");
            tableCell35 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell35");
            tableCell36 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell36");
            label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            table2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table2");
            tableRow5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow5");
            tableCell37 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell37");
            tableCell38 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell38");
            tableCell39 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell39");
            tableCell40 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell40");
            tableCell41 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell41");
            tableCell42 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell42");
            tableCell43 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell43");
            tableRow6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow6");
            tableCell44 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell44");
            tableCell45 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell45");
            tableCell46 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell46");
            tableCell47 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell47");
            tableCell48 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell48");
            tableCell49 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell49");
            tableCell50 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell50");
            tableCell51 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell51");
            tableCell52 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell52");
            tableRow7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow7");
            tableCell53 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell53");
            tableCell54 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell54");
            tableCell55 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell55");
            tableCell56 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell56");
            tableCell57 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell57");
            tableCell58 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell58");
            tableCell59 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell59");
            tableCell60 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell60");
            tableCell61 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell61");
            tableCell62 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell62");
            tableRow8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow8");
            tableCell63 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell63");
            tableCell64 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell64");
            tableCell65 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell65");
            tableCell66 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell66");
            tableCell67 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell67");
            tableCell68 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell68");
            tableCell69 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell69");
            tableCell70 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell70");
            tableCell71 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell71");
            tableCell72 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell72");
            tableCell73 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell73");
            tableCell74 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell74");
            tableCell75 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell75");
            tableCell76 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell76");
            label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
        }
    }
}
