/*
 * Defines a DevExpress report whose layout is kept in an embedded .repx resource, not built in
 * code. The constructor calls InitializeComponent, which opens that resource through a
 * ReportInitializer tied to this report. It then looks up each band, the table, its rows and
 * cells, and the labels by name and type, and stores each result in a private field. These fields
 * are the class's only state. They stay null until that lookup has run, so any code that uses them
 * must run after construction.
 */
namespace PU.Views.FormsRSW1_2014.Report {
    /// <summary>
    /// All rendering, printing and export behaviour comes from XtraReport. This subclass only adds
    /// named references into the layout it loads when it is constructed.
    /// </summary>
    public class RSW2014_Re21: DevExpress.XtraReports.UI.XtraReport {
        /// <summary>
        /// Five bands follow: the top and bottom margins, the detail band, a report header and a
        /// page footer. Each is fetched from the layout with a string equal to its field name,
        /// including the capitalised ReportHeader and PageFooter.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        /// <summary>
        /// This is the only table field. Its rows and cells are also fetched one by one below, so
        /// code can reach a single cell directly instead of walking table1's Rows and Cells
        /// collections.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable table1;
        /// <summary>
        /// label1 and label7 are declared apart from the other thirteen labels further down. All of
        /// them are fetched by the same rule: the lookup string equals the field name.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label1;
    
        private DevExpress.XtraReports.UI.XRLabel label7;
        /// <summary>
        /// Row fields are not declared in numeric order; for example, tableRow7 comes after
        /// tableRow10. InitializeComponent assigns them in this same declaration order, so find a
        /// field by its name, not by its number.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow tableRow1;
        private DevExpress.XtraReports.UI.XRTableRow tableRow3;
        private DevExpress.XtraReports.UI.XRTableRow tableRow4;
        private DevExpress.XtraReports.UI.XRTableRow tableRow5;
        private DevExpress.XtraReports.UI.XRTableRow tableRow6;
        private DevExpress.XtraReports.UI.XRTableRow tableRow8;
        private DevExpress.XtraReports.UI.XRTableRow tableRow9;
        private DevExpress.XtraReports.UI.XRTableRow tableRow10;
        private DevExpress.XtraReports.UI.XRTableRow tableRow7;
        private DevExpress.XtraReports.UI.XRTableRow tableRow11;
        private DevExpress.XtraReports.UI.XRTableRow tableRow12;
        private DevExpress.XtraReports.UI.XRTableRow tableRow15;
        private DevExpress.XtraReports.UI.XRTableRow tableRow16;
        private DevExpress.XtraReports.UI.XRTableRow tableRow18;
        private DevExpress.XtraReports.UI.XRTableRow tableRow19;
        private DevExpress.XtraReports.UI.XRTableRow tableRow13;
        private DevExpress.XtraReports.UI.XRTableRow tableRow14;
        private DevExpress.XtraReports.UI.XRTableRow tableRow17;
        private DevExpress.XtraReports.UI.XRTableRow tableRow20;
        /// <summary>
        /// Cell numbers have gaps; for example, there is no tableCell42 or tableCell100. A cell
        /// that exists only in the layout has no field here. To reach it, add a declaration and a
        /// matching GetControl call with the same name and type.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCell1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell7;
        private DevExpress.XtraReports.UI.XRTableCell tableCell8;
        private DevExpress.XtraReports.UI.XRTableCell tableCell10;
        private DevExpress.XtraReports.UI.XRTableCell tableCell11;
        private DevExpress.XtraReports.UI.XRTableCell tableCell12;
        private DevExpress.XtraReports.UI.XRTableCell tableCell34;
        private DevExpress.XtraReports.UI.XRTableCell tableCell44;
        private DevExpress.XtraReports.UI.XRTableCell tableCell54;
        private DevExpress.XtraReports.UI.XRTableCell tableCell13;
        private DevExpress.XtraReports.UI.XRTableCell tableCell16;
        private DevExpress.XtraReports.UI.XRTableCell tableCell17;
        private DevExpress.XtraReports.UI.XRTableCell tableCell18;
        private DevExpress.XtraReports.UI.XRTableCell tableCell46;
        private DevExpress.XtraReports.UI.XRTableCell tableCell56;
        private DevExpress.XtraReports.UI.XRTableCell tableCell31;
        private DevExpress.XtraReports.UI.XRTableCell tableCell23;
        private DevExpress.XtraReports.UI.XRTableCell tableCell24;
        private DevExpress.XtraReports.UI.XRTableCell tableCell38;
        private DevExpress.XtraReports.UI.XRTableCell tableCell48;
        private DevExpress.XtraReports.UI.XRTableCell tableCell58;
        private DevExpress.XtraReports.UI.XRTableCell tableCell41;
        private DevExpress.XtraReports.UI.XRTableCell tableCell26;
        private DevExpress.XtraReports.UI.XRTableCell tableCell27;
        private DevExpress.XtraReports.UI.XRTableCell tableCell39;
        private DevExpress.XtraReports.UI.XRTableCell tableCell49;
        private DevExpress.XtraReports.UI.XRTableCell tableCell59;
        private DevExpress.XtraReports.UI.XRTableCell tableCell51;
        private DevExpress.XtraReports.UI.XRTableCell tableCell29;
        private DevExpress.XtraReports.UI.XRTableCell tableCell30;
        private DevExpress.XtraReports.UI.XRTableCell tableCell40;
        private DevExpress.XtraReports.UI.XRTableCell tableCell50;
        private DevExpress.XtraReports.UI.XRTableCell tableCell60;
        private DevExpress.XtraReports.UI.XRTableCell tableCell19;
        private DevExpress.XtraReports.UI.XRTableCell tableCell21;
        private DevExpress.XtraReports.UI.XRTableCell tableCell37;
        private DevExpress.XtraReports.UI.XRTableCell tableCell47;
        private DevExpress.XtraReports.UI.XRTableCell tableCell57;
        private DevExpress.XtraReports.UI.XRTableCell tableCell64;
        private DevExpress.XtraReports.UI.XRTableCell tableCell79;
        private DevExpress.XtraReports.UI.XRTableCell tableCell81;
        private DevExpress.XtraReports.UI.XRTableCell tableCell82;
        private DevExpress.XtraReports.UI.XRTableCell tableCell83;
        private DevExpress.XtraReports.UI.XRTableCell tableCell84;
        private DevExpress.XtraReports.UI.XRTableCell tableCell85;
        private DevExpress.XtraReports.UI.XRTableCell tableCell88;
        private DevExpress.XtraReports.UI.XRTableCell tableCell90;
        private DevExpress.XtraReports.UI.XRTableCell tableCell91;
        private DevExpress.XtraReports.UI.XRTableCell tableCell92;
        private DevExpress.XtraReports.UI.XRTableCell tableCell93;
        private DevExpress.XtraReports.UI.XRTableCell tableCell94;
        private DevExpress.XtraReports.UI.XRTableCell tableCell116;
        private DevExpress.XtraReports.UI.XRTableCell tableCell117;
        private DevExpress.XtraReports.UI.XRTableCell tableCell118;
        private DevExpress.XtraReports.UI.XRTableCell tableCell119;
        private DevExpress.XtraReports.UI.XRTableCell tableCell120;
        private DevExpress.XtraReports.UI.XRTableCell tableCell121;
        private DevExpress.XtraReports.UI.XRTableCell tableCell125;
        private DevExpress.XtraReports.UI.XRTableCell tableCell126;
        private DevExpress.XtraReports.UI.XRTableCell tableCell127;
        private DevExpress.XtraReports.UI.XRTableCell tableCell128;
        private DevExpress.XtraReports.UI.XRTableCell tableCell129;
        private DevExpress.XtraReports.UI.XRTableCell tableCell130;
        private DevExpress.XtraReports.UI.XRTableCell tableCell142;
        private DevExpress.XtraReports.UI.XRTableCell tableCell151;
        private DevExpress.XtraReports.UI.XRTableCell tableCell153;
        private DevExpress.XtraReports.UI.XRTableCell tableCell154;
        private DevExpress.XtraReports.UI.XRTableCell tableCell155;
        private DevExpress.XtraReports.UI.XRTableCell tableCell156;
        private DevExpress.XtraReports.UI.XRTableCell tableCell157;
        private DevExpress.XtraReports.UI.XRTableCell tableCell136;
        private DevExpress.XtraReports.UI.XRTableCell tableCell80;
        private DevExpress.XtraReports.UI.XRTableCell tableCell89;
        private DevExpress.XtraReports.UI.XRTableCell tableCell97;
        private DevExpress.XtraReports.UI.XRTableCell tableCell98;
        private DevExpress.XtraReports.UI.XRTableCell tableCell99;
        private DevExpress.XtraReports.UI.XRTableCell tableCell137;
        private DevExpress.XtraReports.UI.XRTableCell tableCell103;
        private DevExpress.XtraReports.UI.XRTableCell tableCell104;
        private DevExpress.XtraReports.UI.XRTableCell tableCell105;
        private DevExpress.XtraReports.UI.XRTableCell tableCell106;
        private DevExpress.XtraReports.UI.XRTableCell tableCell107;
        private DevExpress.XtraReports.UI.XRTableCell tableCell138;
        private DevExpress.XtraReports.UI.XRTableCell tableCell111;
        private DevExpress.XtraReports.UI.XRTableCell tableCell112;
        private DevExpress.XtraReports.UI.XRTableCell tableCell113;
        private DevExpress.XtraReports.UI.XRTableCell tableCell114;
        private DevExpress.XtraReports.UI.XRTableCell tableCell133;
        private DevExpress.XtraReports.UI.XRTableCell tableCell139;
        private DevExpress.XtraReports.UI.XRTableCell tableCell141;
        private DevExpress.XtraReports.UI.XRTableCell tableCell143;
        private DevExpress.XtraReports.UI.XRTableCell tableCell152;
        private DevExpress.XtraReports.UI.XRTableCell tableCell160;
        private DevExpress.XtraReports.UI.XRTableCell tableCell161;
        /// <summary>
        /// These are the remaining thirteen labels. Together with label1 and label7, all fifteen
        /// XRLabel fields are filled in InitializeComponent.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel label8;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label12;
        private DevExpress.XtraReports.UI.XRLabel label13;
        private DevExpress.XtraReports.UI.XRLabel label14;
        private DevExpress.XtraReports.UI.XRLabel label15;
        /// <summary>
        /// A second group of cells, declared after the labels. InitializeComponent fetches them at
        /// the same point and in the same order.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCell2;
        private DevExpress.XtraReports.UI.XRTableCell tableCell3;
        private DevExpress.XtraReports.UI.XRTableCell tableCell9;
        private DevExpress.XtraReports.UI.XRTableCell tableCell4;
        private DevExpress.XtraReports.UI.XRTableCell tableCell5;
        private DevExpress.XtraReports.UI.XRTableCell tableCell6;
        private DevExpress.XtraReports.UI.XRTableCell tableCell32;
        private DevExpress.XtraReports.UI.XRTableCell tableCell14;
        private DevExpress.XtraReports.UI.XRTableCell tableCell15;
        /// <summary>
        /// tableRow2 is declared among the cell fields, not with the other rows. Its lookup sits at
        /// the matching point in InitializeComponent, between tableCell15 and tableCell20.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow tableRow2;
        /// <summary>
        /// These cells close the list. Each one has a GetControl call in the same position at the
        /// end of InitializeComponent.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCell20;
        private DevExpress.XtraReports.UI.XRTableCell tableCell22;
        private DevExpress.XtraReports.UI.XRTableCell tableCell25;
        private DevExpress.XtraReports.UI.XRTableCell tableCell28;
        private DevExpress.XtraReports.UI.XRTableCell tableCell33;
        private DevExpress.XtraReports.UI.XRTableCell tableCell35;
        private DevExpress.XtraReports.UI.XRTableCell tableCell36;
    
        /// <summary>
        /// Public parameterless constructor. The lookup runs for every new instance and fills that
        /// instance's own fields.
        /// </summary>
        public RSW2014_Re21() {
            // This must stay the first step. Until it returns, every control field still holds its
            // default null, and using one would throw a NullReferenceException.
            InitializeComponent();
        }
    
        /// <summary>
        /// Creates one ReportInitializer from this report and the resource name, then assigns each
        /// field from GetControl&lt;T&gt;(name). T is the field's declared type and name is the
        /// field's own name; for example, tableRow2 gets GetControl&lt;XRTableRow&gt;("tableRow2").
        /// The resource name is a literal string made of the namespace, the class name and .repx,
        /// so it does not follow a rename of the class or namespace. Renaming a control in the
        /// layout means changing the lookup string to match, and changing the control's type means
        /// changing both the field type and T.
        /// </summary>
        private void InitializeComponent() {
            var resources = new DevExpress.XtraReports.ReportInitializer(this,  "PU.Views.FormsRSW1_2014.Report.RSW2014_Re21.repx" );
            topMarginBand1 = resources.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            detailBand1 = resources.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            bottomMarginBand1 = resources.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            ReportHeader = resources.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
            PageFooter = resources.GetControl<DevExpress.XtraReports.UI.PageFooterBand>("PageFooter");
            table1 = resources.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
            label1 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            label7 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
            tableRow1 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow1");
            tableRow3 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow3");
            tableRow4 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow4");
            tableRow5 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow5");
            tableRow6 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow6");
            tableRow8 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow8");
            tableRow9 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow9");
            tableRow10 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow10");
            tableRow7 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow7");
            tableRow11 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow11");
            tableRow12 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow12");
            tableRow15 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow15");
            tableRow16 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow16");
            tableRow18 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow18");
            tableRow19 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow19");
            tableRow13 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow13");
            tableRow14 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow14");
            tableRow17 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow17");
            tableRow20 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow20");
            tableCell1 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell1");
            tableCell7 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell7");
            tableCell8 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell8");
            tableCell10 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell10");
            tableCell11 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell11");
            tableCell12 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell12");
            tableCell34 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell34");
            tableCell44 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell44");
            tableCell54 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell54");
            tableCell13 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell13");
            tableCell16 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell16");
            tableCell17 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell17");
            tableCell18 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell18");
            tableCell46 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell46");
            tableCell56 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell56");
            tableCell31 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell31");
            tableCell23 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell23");
            tableCell24 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell24");
            tableCell38 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell38");
            tableCell48 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell48");
            tableCell58 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell58");
            tableCell41 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell41");
            tableCell26 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell26");
            tableCell27 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell27");
            tableCell39 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell39");
            tableCell49 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell49");
            tableCell59 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell59");
            tableCell51 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell51");
            tableCell29 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
            tableCell30 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell30");
            tableCell40 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell40");
            tableCell50 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell50");
            tableCell60 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell60");
            tableCell19 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell19");
            tableCell21 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell21");
            tableCell37 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell37");
            tableCell47 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell47");
            tableCell57 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell57");
            tableCell64 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell64");
            tableCell79 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell79");
            tableCell81 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell81");
            tableCell82 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell82");
            tableCell83 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell83");
            tableCell84 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell84");
            tableCell85 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell85");
            tableCell88 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell88");
            tableCell90 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell90");
            tableCell91 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell91");
            tableCell92 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell92");
            tableCell93 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell93");
            tableCell94 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell94");
            tableCell116 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell116");
            tableCell117 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell117");
            tableCell118 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell118");
            tableCell119 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell119");
            tableCell120 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell120");
            tableCell121 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell121");
            tableCell125 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell125");
            tableCell126 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell126");
            tableCell127 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell127");
            tableCell128 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell128");
            tableCell129 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell129");
            tableCell130 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell130");
            tableCell142 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell142");
            tableCell151 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell151");
            tableCell153 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell153");
            tableCell154 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell154");
            tableCell155 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell155");
            tableCell156 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell156");
            tableCell157 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell157");
            tableCell136 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell136");
            tableCell80 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell80");
            tableCell89 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell89");
            tableCell97 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell97");
            tableCell98 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell98");
            tableCell99 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell99");
            tableCell137 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell137");
            tableCell103 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell103");
            tableCell104 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell104");
            tableCell105 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell105");
            tableCell106 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell106");
            tableCell107 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell107");
            tableCell138 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell138");
            tableCell111 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell111");
            tableCell112 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell112");
            tableCell113 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell113");
            tableCell114 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell114");
            tableCell133 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell133");
            tableCell139 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell139");
            tableCell141 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell141");
            tableCell143 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell143");
            tableCell152 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell152");
            tableCell160 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell160");
            tableCell161 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell161");
            label4 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
            label2 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
            label3 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
            label5 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            label6 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
            label8 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
            label9 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            label10 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
            label11 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            label12 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
            label13 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
            label14 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
            label15 = resources.GetControl<DevExpress.XtraReports.UI.XRLabel>("label15");
            tableCell2 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell2");
            tableCell3 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell3");
            tableCell9 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell9");
            tableCell4 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell4");
            tableCell5 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell5");
            tableCell6 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell6");
            tableCell32 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell32");
            tableCell14 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell14");
            tableCell15 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell15");
            tableRow2 = resources.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow2");
            tableCell20 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell20");
            tableCell22 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell22");
            tableCell25 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
            tableCell28 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell28");
            tableCell33 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell33");
            tableCell35 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell35");
            tableCell36 = resources.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell36");
        }

    }
}
