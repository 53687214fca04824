#pragma warning disable 1591

namespace PU.Views.FormsEFS.Report {
    using DevExpress.XtraReports.UI;
    
    /// <summary>
    /// Inherits rendering, data binding and export from XtraReport; the class adds only the named
    /// field references and the constructor that fills them, so layout changes belong in the .repx
    /// resource, not in this code.
    /// </summary>
    public class Razdel1 : DevExpress.XtraReports.UI.XtraReport {
        /// <summary>
        /// Margin and detail bands are fetched like any other control; their heights, contents and
        /// printing are defined in the layout resource, not here.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        /// <summary>
        /// In XtraReports a report header band prints once at the start of the document and a
        /// report footer band once at the end, however many detail records there are.
        /// </summary>
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        /// <summary>
        /// SubBand fields are looked up by name only; which parent band each one extends, and its
        /// place among that band's sub-bands, is set in the layout resource and cannot be seen in
        /// this code.
        /// </summary>
        private DevExpress.XtraReports.UI.SubBand SubBand1;
        private DevExpress.XtraReports.UI.SubBand SubBand2;
        private DevExpress.XtraReports.UI.SubBand SubBand3;
        private DevExpress.XtraReports.UI.SubBand SubBand4;
        /// <summary>
        /// Each label field has the same name as its control in the layout, and that name is also
        /// the string key passed to GetControl. Renaming only the field leaves the lookup
        /// unchanged. Renaming the control in the layout requires changing the matching string
        /// literal in InitializeComponent.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label2;
        /// <summary>
        /// Labels such as SNILS, inn, LastName, FirstName, MiddleName, country, status and
        /// dateBirth have descriptive layout names, unlike the numbered labelN controls around
        /// them. The same text serves as both field name and lookup key.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel SNILS;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel inn;
        private DevExpress.XtraReports.UI.XRLabel label13;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel LastName;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel FirstName;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel MiddleName;
        private DevExpress.XtraReports.UI.XRLabel country;
        private DevExpress.XtraReports.UI.XRLabel status;
        private DevExpress.XtraReports.UI.XRLabel label18;
        private DevExpress.XtraReports.UI.XRLabel label7;
        private DevExpress.XtraReports.UI.XRLabel label15;
        private DevExpress.XtraReports.UI.XRLabel dateBirth;
        private DevExpress.XtraReports.UI.XRLabel label19;
        private DevExpress.XtraReports.UI.XRLabel label22;
        private DevExpress.XtraReports.UI.XRLabel label20;
        private DevExpress.XtraReports.UI.XRLabel label8;
        /// <summary>
        /// ZayavOProdoljDate, ZayavOPredostDate, ZayavOPredostState and ZayavOProdoljState are
        /// plain XRLabel controls; no text, format or binding for them is set anywhere in this
        /// class.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel ZayavOProdoljDate;
        private DevExpress.XtraReports.UI.XRLabel label56;
        /// <summary>
        /// table1 is fetched separately from its rows and cells. The parent-child structure (which
        /// row belongs to which table, which cell to which row) exists only in the layout, so each
        /// field here is a direct reference into that tree.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable table1;
        private DevExpress.XtraReports.UI.XRLabel ZayavOPredostDate;
        private DevExpress.XtraReports.UI.XRLabel label23;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel ZayavOPredostState;
        private DevExpress.XtraReports.UI.XRLabel label21;
        /// <summary>
        /// Rows are declared as tableRow1, tableRow3, tableRow2; the order of declaration and
        /// assignment carries no meaning, because each lookup uses only its own name.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow tableRow1;
        private DevExpress.XtraReports.UI.XRTableRow tableRow3;
        private DevExpress.XtraReports.UI.XRTableRow tableRow2;
        /// <summary>
        /// Cell numbers are neither consecutive nor sorted, so a cell's number cannot be relied on
        /// to give its row or column; check the layout to locate a cell before editing it through
        /// its field.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCell22;
        private DevExpress.XtraReports.UI.XRTableCell tableCell9;
        private DevExpress.XtraReports.UI.XRTableCell tableCell25;
        private DevExpress.XtraReports.UI.XRTableCell tableCell6;
        private DevExpress.XtraReports.UI.XRTableCell tableCell19;
        private DevExpress.XtraReports.UI.XRTableCell tableCell3;
        private DevExpress.XtraReports.UI.XRTableCell tableCell1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell34;
        private DevExpress.XtraReports.UI.XRTableCell tableCell27;
        private DevExpress.XtraReports.UI.XRTableCell tableCell23;
        private DevExpress.XtraReports.UI.XRTableCell tableCell10;
        private DevExpress.XtraReports.UI.XRTableCell tableCell26;
        private DevExpress.XtraReports.UI.XRTableCell tableCell7;
        private DevExpress.XtraReports.UI.XRTableCell tableCell20;
        private DevExpress.XtraReports.UI.XRTableCell tableCell4;
        private DevExpress.XtraReports.UI.XRTableCell tableCell2;
        private DevExpress.XtraReports.UI.XRTableCell tableCell35;
        private DevExpress.XtraReports.UI.XRTableCell tableCell33;
        private DevExpress.XtraReports.UI.XRTableCell tableCell31;
        private DevExpress.XtraReports.UI.XRTableCell tableCell28;
        private DevExpress.XtraReports.UI.XRTableCell tableCell24;
        private DevExpress.XtraReports.UI.XRTableCell tableCell11;
        private DevExpress.XtraReports.UI.XRTableCell tableCell8;
        private DevExpress.XtraReports.UI.XRTableCell tableCell5;
        private DevExpress.XtraReports.UI.XRTableCell tableCell12;
        private DevExpress.XtraReports.UI.XRTableCell tableCell13;
        private DevExpress.XtraReports.UI.XRTableCell tableCell14;
        private DevExpress.XtraReports.UI.XRTableCell tableCell15;
        private DevExpress.XtraReports.UI.XRTableCell tableCell21;
        private DevExpress.XtraReports.UI.XRTableCell tableCell16;
        private DevExpress.XtraReports.UI.XRTableCell tableCell17;
        /// <summary>
        /// label10 through label14 and the other numbered labels are only assigned as references
        /// here; no text, binding or visibility is set on them in this class.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel label12;
        private DevExpress.XtraReports.UI.XRLabel label14;
        private DevExpress.XtraReports.UI.XRLabel ZayavOProdoljState;
        private DevExpress.XtraReports.UI.XRLabel label29;
        private DevExpress.XtraReports.UI.XRLabel label34;
        private DevExpress.XtraReports.UI.XRLabel label16;
        private DevExpress.XtraReports.UI.XRLabel label17;
        private DevExpress.XtraReports.UI.XRLabel label31;
        private DevExpress.XtraReports.UI.XRLabel label25;
        /// <summary>
        /// table2 and its rows tableRow5, tableRow6 and tableRow7 follow the same pattern as
        /// table1: each piece is a separate named lookup, and the tree linking them is defined only
        /// in the layout resource.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable table2;
        private DevExpress.XtraReports.UI.XRLabel label24;
        private DevExpress.XtraReports.UI.XRLabel label28;
        private DevExpress.XtraReports.UI.XRLabel label30;
        private DevExpress.XtraReports.UI.XRLabel label33;
        private DevExpress.XtraReports.UI.XRLabel label32;
        private DevExpress.XtraReports.UI.XRTableRow tableRow5;
        private DevExpress.XtraReports.UI.XRTableRow tableRow6;
        private DevExpress.XtraReports.UI.XRTableRow tableRow7;
        /// <summary>
        /// This class only assigns these cell fields. Reading or changing a cell's properties
        /// through its field works only after the constructor has returned.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell tableCell43;
        private DevExpress.XtraReports.UI.XRTableCell tableCell44;
        private DevExpress.XtraReports.UI.XRTableCell tableCell45;
        private DevExpress.XtraReports.UI.XRTableCell tableCell63;
        private DevExpress.XtraReports.UI.XRTableCell tableCell67;
        private DevExpress.XtraReports.UI.XRTableCell tableCell79;
        private DevExpress.XtraReports.UI.XRTableCell tableCell46;
        private DevExpress.XtraReports.UI.XRTableCell tableCell47;
        private DevExpress.XtraReports.UI.XRTableCell tableCell48;
        private DevExpress.XtraReports.UI.XRTableCell tableCell50;
        private DevExpress.XtraReports.UI.XRTableCell tableCell60;
        private DevExpress.XtraReports.UI.XRTableCell tableCell64;
        private DevExpress.XtraReports.UI.XRTableCell tableCell68;
        private DevExpress.XtraReports.UI.XRTableCell tableCell72;
        private DevExpress.XtraReports.UI.XRTableCell tableCell76;
        private DevExpress.XtraReports.UI.XRTableCell tableCell80;
        private DevExpress.XtraReports.UI.XRTableCell tableCell84;
        private DevExpress.XtraReports.UI.XRTableCell tableCell88;
        private DevExpress.XtraReports.UI.XRTableCell tableCell51;
        private DevExpress.XtraReports.UI.XRTableCell tableCell52;
        private DevExpress.XtraReports.UI.XRTableCell tableCell53;
        private DevExpress.XtraReports.UI.XRTableCell tableCell54;
        private DevExpress.XtraReports.UI.XRTableCell tableCell61;
        private DevExpress.XtraReports.UI.XRTableCell tableCell65;
        private DevExpress.XtraReports.UI.XRTableCell tableCell69;
        private DevExpress.XtraReports.UI.XRTableCell tableCell73;
        private DevExpress.XtraReports.UI.XRTableCell tableCell77;
        private DevExpress.XtraReports.UI.XRTableCell tableCell81;
        private DevExpress.XtraReports.UI.XRTableCell tableCell85;
        private DevExpress.XtraReports.UI.XRTableCell tableCell89;
        private DevExpress.XtraReports.UI.XRLabel label35;
        private DevExpress.XtraReports.UI.XRLabel label40;
        private DevExpress.XtraReports.UI.XRLabel label38;
        private DevExpress.XtraReports.UI.XRLabel label37;
        private DevExpress.XtraReports.UI.XRLabel label39;
        private DevExpress.XtraReports.UI.XRLabel label36;
        private DevExpress.XtraReports.UI.XRLabel label41;
        private DevExpress.XtraReports.UI.XRLabel label44;
        private DevExpress.XtraReports.UI.XRLabel label43;
        /// <summary>
        /// Ish13, Kor13 and Otm13, followed by monthKor13 and yearKor13, are labels whose layout
        /// names are used as they stand. Like every field, they are null until InitializeComponent
        /// assigns them.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel Ish13;
        private DevExpress.XtraReports.UI.XRLabel label46;
        private DevExpress.XtraReports.UI.XRLabel Kor13;
        private DevExpress.XtraReports.UI.XRLabel label48;
        private DevExpress.XtraReports.UI.XRLabel Otm13;
        private DevExpress.XtraReports.UI.XRLabel label42;
        private DevExpress.XtraReports.UI.XRLabel monthKor13;
        private DevExpress.XtraReports.UI.XRLabel label47;
        private DevExpress.XtraReports.UI.XRLabel yearKor13;
        private DevExpress.XtraReports.UI.XRLabel label45;
        private DevExpress.XtraReports.UI.XRLabel label49;
        private DevExpress.XtraReports.UI.XRLabel label51;
        private DevExpress.XtraReports.UI.XRLabel label50;
        private DevExpress.XtraReports.UI.XRLabel label52;
        private DevExpress.XtraReports.UI.XRLabel label55;
        private DevExpress.XtraReports.UI.XRLabel label53;
        private DevExpress.XtraReports.UI.XRLabel label54;
        /// <summary>
        /// table3 with rows tableRow9, tableRow10 and tableRow11 is the third table. It has far
        /// more cell fields than table1 or table2, and their numbers, running up to tableCell185,
        /// again give no reliable position.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable table3;
        private DevExpress.XtraReports.UI.XRTableRow tableRow9;
        private DevExpress.XtraReports.UI.XRTableRow tableRow10;
        private DevExpress.XtraReports.UI.XRTableRow tableRow11;
        private DevExpress.XtraReports.UI.XRTableCell tableCell49;
        private DevExpress.XtraReports.UI.XRTableCell tableCell59;
        private DevExpress.XtraReports.UI.XRTableCell tableCell71;
        private DevExpress.XtraReports.UI.XRTableCell tableCell100;
        private DevExpress.XtraReports.UI.XRTableCell tableCell104;
        private DevExpress.XtraReports.UI.XRTableCell tableCell108;
        private DevExpress.XtraReports.UI.XRTableCell tableCell112;
        private DevExpress.XtraReports.UI.XRTableCell tableCell116;
        private DevExpress.XtraReports.UI.XRTableCell tableCell127;
        private DevExpress.XtraReports.UI.XRTableCell tableCell131;
        private DevExpress.XtraReports.UI.XRTableCell tableCell135;
        private DevExpress.XtraReports.UI.XRTableCell tableCell139;
        private DevExpress.XtraReports.UI.XRTableCell tableCell143;
        private DevExpress.XtraReports.UI.XRTableCell tableCell147;
        private DevExpress.XtraReports.UI.XRTableCell tableCell151;
        private DevExpress.XtraReports.UI.XRTableCell tableCell155;
        private DevExpress.XtraReports.UI.XRTableCell tableCell159;
        private DevExpress.XtraReports.UI.XRTableCell tableCell167;
        private DevExpress.XtraReports.UI.XRTableCell tableCell175;
        private DevExpress.XtraReports.UI.XRTableCell tableCell75;
        private DevExpress.XtraReports.UI.XRTableCell tableCell83;
        private DevExpress.XtraReports.UI.XRTableCell tableCell87;
        private DevExpress.XtraReports.UI.XRTableCell tableCell97;
        private DevExpress.XtraReports.UI.XRTableCell tableCell101;
        private DevExpress.XtraReports.UI.XRTableCell tableCell105;
        private DevExpress.XtraReports.UI.XRTableCell tableCell109;
        private DevExpress.XtraReports.UI.XRTableCell tableCell113;
        private DevExpress.XtraReports.UI.XRTableCell tableCell117;
        private DevExpress.XtraReports.UI.XRTableCell tableCell121;
        private DevExpress.XtraReports.UI.XRTableCell tableCell124;
        private DevExpress.XtraReports.UI.XRTableCell tableCell128;
        private DevExpress.XtraReports.UI.XRTableCell tableCell132;
        private DevExpress.XtraReports.UI.XRTableCell tableCell136;
        private DevExpress.XtraReports.UI.XRTableCell tableCell140;
        private DevExpress.XtraReports.UI.XRTableCell tableCell144;
        private DevExpress.XtraReports.UI.XRTableCell tableCell148;
        private DevExpress.XtraReports.UI.XRTableCell tableCell152;
        private DevExpress.XtraReports.UI.XRTableCell tableCell156;
        private DevExpress.XtraReports.UI.XRTableCell tableCell160;
        private DevExpress.XtraReports.UI.XRTableCell tableCell164;
        private DevExpress.XtraReports.UI.XRTableCell tableCell168;
        private DevExpress.XtraReports.UI.XRTableCell tableCell172;
        private DevExpress.XtraReports.UI.XRTableCell tableCell176;
        private DevExpress.XtraReports.UI.XRTableCell tableCell180;
        private DevExpress.XtraReports.UI.XRTableCell tableCell184;
        private DevExpress.XtraReports.UI.XRTableCell tableCell91;
        private DevExpress.XtraReports.UI.XRTableCell tableCell92;
        private DevExpress.XtraReports.UI.XRTableCell tableCell93;
        private DevExpress.XtraReports.UI.XRTableCell tableCell98;
        private DevExpress.XtraReports.UI.XRTableCell tableCell102;
        private DevExpress.XtraReports.UI.XRTableCell tableCell106;
        private DevExpress.XtraReports.UI.XRTableCell tableCell110;
        private DevExpress.XtraReports.UI.XRTableCell tableCell114;
        private DevExpress.XtraReports.UI.XRTableCell tableCell118;
        private DevExpress.XtraReports.UI.XRTableCell tableCell122;
        private DevExpress.XtraReports.UI.XRTableCell tableCell125;
        private DevExpress.XtraReports.UI.XRTableCell tableCell129;
        private DevExpress.XtraReports.UI.XRTableCell tableCell133;
        private DevExpress.XtraReports.UI.XRTableCell tableCell137;
        private DevExpress.XtraReports.UI.XRTableCell tableCell141;
        private DevExpress.XtraReports.UI.XRTableCell tableCell145;
        private DevExpress.XtraReports.UI.XRTableCell tableCell149;
        private DevExpress.XtraReports.UI.XRTableCell tableCell153;
        private DevExpress.XtraReports.UI.XRTableCell tableCell157;
        private DevExpress.XtraReports.UI.XRTableCell tableCell161;
        private DevExpress.XtraReports.UI.XRTableCell tableCell165;
        private DevExpress.XtraReports.UI.XRTableCell tableCell169;
        private DevExpress.XtraReports.UI.XRTableCell tableCell173;
        private DevExpress.XtraReports.UI.XRTableCell tableCell177;
        private DevExpress.XtraReports.UI.XRTableCell tableCell181;
        private DevExpress.XtraReports.UI.XRTableCell tableCell185;
        /// <summary>
        /// label1 is declared after all three tables but is an ordinary label lookup; its place in
        /// this list has no bearing on its place on the printed page, which comes from the layout.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel label1;
        /// <summary>
        /// TableStyle is an XRControlStyle, not a control, so it is fetched with GetStyle from the
        /// report's styles instead of GetControl. Controls in the layout that name this style take
        /// their settings from it.
        /// </summary>
        private DevExpress.XtraReports.UI.XRControlStyle TableStyle;
        /// <summary>
        /// The public parameterless constructor is the only entry point in this class; it returns a
        /// report with every field already bound to its control in the layout.
        /// </summary>
        public Razdel1() {
            // Without this call no ReportInitializer would be created and every field would stay
            // null, so any code using a field would throw NullReferenceException.
            InitializeComponent();
        }
        /// <summary>
        /// The string passed to ReportInitializer must equal the manifest name of the embedded
        /// .repx resource. It is a literal, so moving or renaming the class, namespace or file does
        /// not update it. Each GetControl&lt;T&gt; call names one control and the type expected for
        /// it.
        /// </summary>
        private void InitializeComponent() {
            var initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsEFS.Report.Razdel1.repx");
            topMarginBand1 = initializer.GetControl<TopMarginBand>("topMarginBand1");
            detailBand1 = initializer.GetControl<DetailBand>("detailBand1");
            bottomMarginBand1 = initializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            ReportHeader = initializer.GetControl<ReportHeaderBand>("ReportHeader");
            ReportFooter = initializer.GetControl<ReportFooterBand>("ReportFooter");
            SubBand1 = initializer.GetControl<SubBand>("SubBand1");
            SubBand2 = initializer.GetControl<SubBand>("SubBand2");
            SubBand3 = initializer.GetControl<SubBand>("SubBand3");
            SubBand4 = initializer.GetControl<SubBand>("SubBand4");
            label2 = initializer.GetControl<XRLabel>("label2");
            SNILS = initializer.GetControl<XRLabel>("SNILS");
            label3 = initializer.GetControl<XRLabel>("label3");
            inn = initializer.GetControl<XRLabel>("inn");
            label13 = initializer.GetControl<XRLabel>("label13");
            label4 = initializer.GetControl<XRLabel>("label4");
            LastName = initializer.GetControl<XRLabel>("LastName");
            label5 = initializer.GetControl<XRLabel>("label5");
            FirstName = initializer.GetControl<XRLabel>("FirstName");
            label6 = initializer.GetControl<XRLabel>("label6");
            MiddleName = initializer.GetControl<XRLabel>("MiddleName");
            country = initializer.GetControl<XRLabel>("country");
            status = initializer.GetControl<XRLabel>("status");
            label18 = initializer.GetControl<XRLabel>("label18");
            label7 = initializer.GetControl<XRLabel>("label7");
            label15 = initializer.GetControl<XRLabel>("label15");
            dateBirth = initializer.GetControl<XRLabel>("dateBirth");
            label19 = initializer.GetControl<XRLabel>("label19");
            label22 = initializer.GetControl<XRLabel>("label22");
            label20 = initializer.GetControl<XRLabel>("label20");
            label8 = initializer.GetControl<XRLabel>("label8");
            ZayavOProdoljDate = initializer.GetControl<XRLabel>("ZayavOProdoljDate");
            label56 = initializer.GetControl<XRLabel>("label56");
            table1 = initializer.GetControl<XRTable>("table1");
            ZayavOPredostDate = initializer.GetControl<XRLabel>("ZayavOPredostDate");
            label23 = initializer.GetControl<XRLabel>("label23");
            label9 = initializer.GetControl<XRLabel>("label9");
            ZayavOPredostState = initializer.GetControl<XRLabel>("ZayavOPredostState");
            label21 = initializer.GetControl<XRLabel>("label21");
            tableRow1 = initializer.GetControl<XRTableRow>("tableRow1");
            tableRow3 = initializer.GetControl<XRTableRow>("tableRow3");
            tableRow2 = initializer.GetControl<XRTableRow>("tableRow2");
            tableCell22 = initializer.GetControl<XRTableCell>("tableCell22");
            tableCell9 = initializer.GetControl<XRTableCell>("tableCell9");
            tableCell25 = initializer.GetControl<XRTableCell>("tableCell25");
            tableCell6 = initializer.GetControl<XRTableCell>("tableCell6");
            tableCell19 = initializer.GetControl<XRTableCell>("tableCell19");
            tableCell3 = initializer.GetControl<XRTableCell>("tableCell3");
            tableCell1 = initializer.GetControl<XRTableCell>("tableCell1");
            tableCell34 = initializer.GetControl<XRTableCell>("tableCell34");
            tableCell27 = initializer.GetControl<XRTableCell>("tableCell27");
            tableCell23 = initializer.GetControl<XRTableCell>("tableCell23");
            tableCell10 = initializer.GetControl<XRTableCell>("tableCell10");
            tableCell26 = initializer.GetControl<XRTableCell>("tableCell26");
            tableCell7 = initializer.GetControl<XRTableCell>("tableCell7");
            tableCell20 = initializer.GetControl<XRTableCell>("tableCell20");
            tableCell4 = initializer.GetControl<XRTableCell>("tableCell4");
            tableCell2 = initializer.GetControl<XRTableCell>("tableCell2");
            tableCell35 = initializer.GetControl<XRTableCell>("tableCell35");
            tableCell33 = initializer.GetControl<XRTableCell>("tableCell33");
            tableCell31 = initializer.GetControl<XRTableCell>("tableCell31");
            tableCell28 = initializer.GetControl<XRTableCell>("tableCell28");
            tableCell24 = initializer.GetControl<XRTableCell>("tableCell24");
            tableCell11 = initializer.GetControl<XRTableCell>("tableCell11");
            tableCell8 = initializer.GetControl<XRTableCell>("tableCell8");
            tableCell5 = initializer.GetControl<XRTableCell>("tableCell5");
            tableCell12 = initializer.GetControl<XRTableCell>("tableCell12");
            tableCell13 = initializer.GetControl<XRTableCell>("tableCell13");
            tableCell14 = initializer.GetControl<XRTableCell>("tableCell14");
            tableCell15 = initializer.GetControl<XRTableCell>("tableCell15");
            tableCell21 = initializer.GetControl<XRTableCell>("tableCell21");
            tableCell16 = initializer.GetControl<XRTableCell>("tableCell16");
            tableCell17 = initializer.GetControl<XRTableCell>("tableCell17");
            label10 = initializer.GetControl<XRLabel>("label10");
            label11 = initializer.GetControl<XRLabel>("label11");
            label12 = initializer.GetControl<XRLabel>("label12");
            label14 = initializer.GetControl<XRLabel>("label14");
            ZayavOProdoljState = initializer.GetControl<XRLabel>("ZayavOProdoljState");
            label29 = initializer.GetControl<XRLabel>("label29");
            label34 = initializer.GetControl<XRLabel>("label34");
            label16 = initializer.GetControl<XRLabel>("label16");
            label17 = initializer.GetControl<XRLabel>("label17");
            label31 = initializer.GetControl<XRLabel>("label31");
            label25 = initializer.GetControl<XRLabel>("label25");
            table2 = initializer.GetControl<XRTable>("table2");
            label24 = initializer.GetControl<XRLabel>("label24");
            label28 = initializer.GetControl<XRLabel>("label28");
            label30 = initializer.GetControl<XRLabel>("label30");
            label33 = initializer.GetControl<XRLabel>("label33");
            label32 = initializer.GetControl<XRLabel>("label32");
            tableRow5 = initializer.GetControl<XRTableRow>("tableRow5");
            tableRow6 = initializer.GetControl<XRTableRow>("tableRow6");
            tableRow7 = initializer.GetControl<XRTableRow>("tableRow7");
            tableCell43 = initializer.GetControl<XRTableCell>("tableCell43");
            tableCell44 = initializer.GetControl<XRTableCell>("tableCell44");
            tableCell45 = initializer.GetControl<XRTableCell>("tableCell45");
            tableCell63 = initializer.GetControl<XRTableCell>("tableCell63");
            tableCell67 = initializer.GetControl<XRTableCell>("tableCell67");
            tableCell79 = initializer.GetControl<XRTableCell>("tableCell79");
            tableCell46 = initializer.GetControl<XRTableCell>("tableCell46");
            tableCell47 = initializer.GetControl<XRTableCell>("tableCell47");
            tableCell48 = initializer.GetControl<XRTableCell>("tableCell48");
            tableCell50 = initializer.GetControl<XRTableCell>("tableCell50");
            tableCell60 = initializer.GetControl<XRTableCell>("tableCell60");
            tableCell64 = initializer.GetControl<XRTableCell>("tableCell64");
            tableCell68 = initializer.GetControl<XRTableCell>("tableCell68");
            tableCell72 = initializer.GetControl<XRTableCell>("tableCell72");
            tableCell76 = initializer.GetControl<XRTableCell>("tableCell76");
            tableCell80 = initializer.GetControl<XRTableCell>("tableCell80");
            tableCell84 = initializer.GetControl<XRTableCell>("tableCell84");
            tableCell88 = initializer.GetControl<XRTableCell>("tableCell88");
            tableCell51 = initializer.GetControl<XRTableCell>("tableCell51");
            tableCell52 = initializer.GetControl<XRTableCell>("tableCell52");
            tableCell53 = initializer.GetControl<XRTableCell>("tableCell53");
            tableCell54 = initializer.GetControl<XRTableCell>("tableCell54");
            tableCell61 = initializer.GetControl<XRTableCell>("tableCell61");
            tableCell65 = initializer.GetControl<XRTableCell>("tableCell65");
            tableCell69 = initializer.GetControl<XRTableCell>("tableCell69");
            tableCell73 = initializer.GetControl<XRTableCell>("tableCell73");
            tableCell77 = initializer.GetControl<XRTableCell>("tableCell77");
            tableCell81 = initializer.GetControl<XRTableCell>("tableCell81");
            tableCell85 = initializer.GetControl<XRTableCell>("tableCell85");
            tableCell89 = initializer.GetControl<XRTableCell>("tableCell89");
            label35 = initializer.GetControl<XRLabel>("label35");
            label40 = initializer.GetControl<XRLabel>("label40");
            label38 = initializer.GetControl<XRLabel>("label38");
            label37 = initializer.GetControl<XRLabel>("label37");
            label39 = initializer.GetControl<XRLabel>("label39");
            label36 = initializer.GetControl<XRLabel>("label36");
            label41 = initializer.GetControl<XRLabel>("label41");
            label44 = initializer.GetControl<XRLabel>("label44");
            label43 = initializer.GetControl<XRLabel>("label43");
            Ish13 = initializer.GetControl<XRLabel>("Ish13");
            label46 = initializer.GetControl<XRLabel>("label46");
            Kor13 = initializer.GetControl<XRLabel>("Kor13");
            label48 = initializer.GetControl<XRLabel>("label48");
            Otm13 = initializer.GetControl<XRLabel>("Otm13");
            label42 = initializer.GetControl<XRLabel>("label42");
            monthKor13 = initializer.GetControl<XRLabel>("monthKor13");
            label47 = initializer.GetControl<XRLabel>("label47");
            yearKor13 = initializer.GetControl<XRLabel>("yearKor13");
            label45 = initializer.GetControl<XRLabel>("label45");
            label49 = initializer.GetControl<XRLabel>("label49");
            label51 = initializer.GetControl<XRLabel>("label51");
            label50 = initializer.GetControl<XRLabel>("label50");
            label52 = initializer.GetControl<XRLabel>("label52");
            label55 = initializer.GetControl<XRLabel>("label55");
            label53 = initializer.GetControl<XRLabel>("label53");
            label54 = initializer.GetControl<XRLabel>("label54");
            table3 = initializer.GetControl<XRTable>("table3");
            tableRow9 = initializer.GetControl<XRTableRow>("tableRow9");
            tableRow10 = initializer.GetControl<XRTableRow>("tableRow10");
            tableRow11 = initializer.GetControl<XRTableRow>("tableRow11");
            tableCell49 = initializer.GetControl<XRTableCell>("tableCell49");
            tableCell59 = initializer.GetControl<XRTableCell>("tableCell59");
            tableCell71 = initializer.GetControl<XRTableCell>("tableCell71");
            tableCell100 = initializer.GetControl<XRTableCell>("tableCell100");
            tableCell104 = initializer.GetControl<XRTableCell>("tableCell104");
            tableCell108 = initializer.GetControl<XRTableCell>("tableCell108");
            tableCell112 = initializer.GetControl<XRTableCell>("tableCell112");
            tableCell116 = initializer.GetControl<XRTableCell>("tableCell116");
            tableCell127 = initializer.GetControl<XRTableCell>("tableCell127");
            tableCell131 = initializer.GetControl<XRTableCell>("tableCell131");
            tableCell135 = initializer.GetControl<XRTableCell>("tableCell135");
            tableCell139 = initializer.GetControl<XRTableCell>("tableCell139");
            tableCell143 = initializer.GetControl<XRTableCell>("tableCell143");
            tableCell147 = initializer.GetControl<XRTableCell>("tableCell147");
            tableCell151 = initializer.GetControl<XRTableCell>("tableCell151");
            tableCell155 = initializer.GetControl<XRTableCell>("tableCell155");
            tableCell159 = initializer.GetControl<XRTableCell>("tableCell159");
            tableCell167 = initializer.GetControl<XRTableCell>("tableCell167");
            tableCell175 = initializer.GetControl<XRTableCell>("tableCell175");
            tableCell75 = initializer.GetControl<XRTableCell>("tableCell75");
            tableCell83 = initializer.GetControl<XRTableCell>("tableCell83");
            tableCell87 = initializer.GetControl<XRTableCell>("tableCell87");
            tableCell97 = initializer.GetControl<XRTableCell>("tableCell97");
            tableCell101 = initializer.GetControl<XRTableCell>("tableCell101");
            tableCell105 = initializer.GetControl<XRTableCell>("tableCell105");
            tableCell109 = initializer.GetControl<XRTableCell>("tableCell109");
            tableCell113 = initializer.GetControl<XRTableCell>("tableCell113");
            tableCell117 = initializer.GetControl<XRTableCell>("tableCell117");
            tableCell121 = initializer.GetControl<XRTableCell>("tableCell121");
            tableCell124 = initializer.GetControl<XRTableCell>("tableCell124");
            tableCell128 = initializer.GetControl<XRTableCell>("tableCell128");
            tableCell132 = initializer.GetControl<XRTableCell>("tableCell132");
            tableCell136 = initializer.GetControl<XRTableCell>("tableCell136");
            tableCell140 = initializer.GetControl<XRTableCell>("tableCell140");
            tableCell144 = initializer.GetControl<XRTableCell>("tableCell144");
            tableCell148 = initializer.GetControl<XRTableCell>("tableCell148");
            tableCell152 = initializer.GetControl<XRTableCell>("tableCell152");
            tableCell156 = initializer.GetControl<XRTableCell>("tableCell156");
            tableCell160 = initializer.GetControl<XRTableCell>("tableCell160");
            tableCell164 = initializer.GetControl<XRTableCell>("tableCell164");
            tableCell168 = initializer.GetControl<XRTableCell>("tableCell168");
            tableCell172 = initializer.GetControl<XRTableCell>("tableCell172");
            tableCell176 = initializer.GetControl<XRTableCell>("tableCell176");
            tableCell180 = initializer.GetControl<XRTableCell>("tableCell180");
            tableCell184 = initializer.GetControl<XRTableCell>("tableCell184");
            tableCell91 = initializer.GetControl<XRTableCell>("tableCell91");
            tableCell92 = initializer.GetControl<XRTableCell>("tableCell92");
            tableCell93 = initializer.GetControl<XRTableCell>("tableCell93");
            tableCell98 = initializer.GetControl<XRTableCell>("tableCell98");
            tableCell102 = initializer.GetControl<XRTableCell>("tableCell102");
            tableCell106 = initializer.GetControl<XRTableCell>("tableCell106");
            tableCell110 = initializer.GetControl<XRTableCell>("tableCell110");
            tableCell114 = initializer.GetControl<XRTableCell>("tableCell114");
            tableCell118 = initializer.GetControl<XRTableCell>("tableCell118");
            tableCell122 = initializer.GetControl<XRTableCell>("tableCell122");
            tableCell125 = initializer.GetControl<XRTableCell>("tableCell125");
            tableCell129 = initializer.GetControl<XRTableCell>("tableCell129");
            tableCell133 = initializer.GetControl<XRTableCell>("tableCell133");
            tableCell137 = initializer.GetControl<XRTableCell>("tableCell137");
            tableCell141 = initializer.GetControl<XRTableCell>("tableCell141");
            tableCell145 = initializer.GetControl<XRTableCell>("tableCell145");
            tableCell149 = initializer.GetControl<XRTableCell>("tableCell149");
            tableCell153 = initializer.GetControl<XRTableCell>("tableCell153");
            tableCell157 = initializer.GetControl<XRTableCell>("tableCell157");
            tableCell161 = initializer.GetControl<XRTableCell>("tableCell161");
            tableCell165 = initializer.GetControl<XRTableCell>("tableCell165");
            tableCell169 = initializer.GetControl<XRTableCell>("tableCell169");
            tableCell173 = initializer.GetControl<XRTableCell>("tableCell173");
            tableCell177 = initializer.GetControl<XRTableCell>("tableCell177");
            tableCell181 = initializer.GetControl<XRTableCell>("tableCell181");
            tableCell185 = initializer.GetControl<XRTableCell>("tableCell185");
            label1 = initializer.GetControl<XRLabel>("label1");
            TableStyle = initializer.GetStyle("TableStyle");
        }
    }
}
#pragma warning restore 1591
