namespace PU.Views.FormsRSW1_2014.Report {
    using DevExpress.XtraReports.UI;
    
    public class RSW2014_Re31 : DevExpress.XtraReports.UI.XtraReport {
        private TopMarginBand topMarginBand1;
        
        private DetailBand detailBand1;
        
        private BottomMarginBand bottomMarginBand1;
        
        private ReportHeaderBand ReportHeader;
        
        private PageFooterBand PageFooter;
        
        private XRLabel label6;
        
        private XRLabel label1;
        
        private XRTable table2;
        
        private XRTable table1;
        
        private XRLabel label14;
        
        private XRLabel label13;
        
        private XRTableRow tableRow5;
        
        private XRTableRow tableRow11;
        
        private XRTableRow tableRow12;
        
        private XRTableRow tableRow13;
        
        private XRTableRow tableRow14;
        
        private XRTableRow tableRow15;
        
        private XRTableRow tableRow16;
        
        private XRTableRow tableRow17;
        
        private XRTableRow tableRow18;
        
        private XRTableCell tableCell28;
        
        private XRTableCell tableCell33;
        
        private XRTableCell tableCell35;
        
        private XRTableCell tableCell42;
        
        private XRTableCell tableCell43;
        
        private XRTableCell tableCell45;
        
        private XRTableCell tableCell52;
        
        private XRTableCell tableCell53;
        
        private XRTableCell tableCell55;
        
        private XRTableCell tableCell61;
        
        private XRTableCell tableCell62;
        
        private XRTableCell tableCell63;
        
        private XRTableCell tableCell65;
        
        private XRTableCell tableCell66;
        
        private XRTableCell tableCell67;
        
        private XRTableCell tableCell68;
        
        private XRTableCell tableCell69;
        
        private XRTableCell tableCell70;
        
        private XRTableCell tableCell71;
        
        private XRTableCell tableCell72;
        
        private XRTableCell tableCell73;
        
        private XRTableCell tableCell74;
        
        private XRTableCell tableCell75;
        
        private XRTableCell tableCell76;
        
        private XRTableCell tableCell77;
        
        private XRTableCell tableCell78;
        
        private XRTableCell tableCell79;
        
        private XRTableCell tableCell80;
        
        private XRTableCell tableCell81;
        
        private XRTableCell tableCell82;
        
        private XRTableCell tableCell83;
        
        private XRTableCell tableCell84;
        
        private XRTableCell tableCell85;
        
        private XRTableCell tableCell86;
        
        private XRTableCell tableCell87;
        
        private XRTableCell tableCell88;
        
        private XRTableCell tableCell89;
        
        private XRTableCell tableCell90;
        
        private XRTableCell tableCell91;
        
        private XRTableCell tableCell92;
        
        private XRTableCell tableCell93;
        
        private XRTableCell tableCell94;
        
        private XRTableCell tableCell95;
        
        private XRTableCell tableCell96;
        
        private XRTableCell tableCell97;
        
        private XRTableCell tableCell98;
        
        private XRTableCell tableCell99;
        
        private XRTableCell tableCell100;
        
        private XRTableCell tableCell101;
        
        private XRTableCell tableCell102;
        
        private XRTableCell tableCell103;
        
        private XRTableCell tableCell104;
        
        private XRTableRow tableRow1;
        
        private XRTableRow tableRow3;
        
        private XRTableRow tableRow4;
        
        private XRTableRow tableRow6;
        
        private XRTableRow tableRow8;
        
        private XRTableRow tableRow9;
        
        private XRTableCell tableCell1;
        
        private XRTableCell tableCell2;
        
        private XRTableCell tableCell3;
        
        private XRTableCell tableCell4;
        
        private XRTableCell tableCell7;
        
        private XRTableCell tableCell8;
        
        private XRTableCell tableCell9;
        
        private XRTableCell tableCell5;
        
        private XRTableCell tableCell32;
        
        private XRTableCell tableCell6;
        
        private XRTableCell tableCell10;
        
        private XRTableCell tableCell11;
        
        private XRTableCell tableCell12;
        
        private XRTableCell tableCell34;
        
        private XRTableCell tableCell44;
        
        private XRTableCell tableCell54;
        
        private XRTableCell tableCell16;
        
        private XRTableCell tableCell17;
        
        private XRTableCell tableCell18;
        
        private XRTableCell tableCell36;
        
        private XRTableCell tableCell46;
        
        private XRTableCell tableCell56;
        
        private XRTableCell tableCell31;
        
        private XRTableCell tableCell23;
        
        private XRTableCell tableCell24;
        
        private XRTableCell tableCell38;
        
        private XRTableCell tableCell48;
        
        private XRTableCell tableCell58;
        
        private XRTableCell tableCell41;
        
        private XRTableCell tableCell26;
        
        private XRTableCell tableCell27;
        
        private XRTableCell tableCell39;
        
        private XRTableCell tableCell49;
        
        private XRTableCell tableCell59;
        
        private XRLabel label4;
        
        private XRLabel label2;
        
        private XRLabel label3;
        
        private XRLabel label5;
        
        private XRLabel label15;
        
        private XRLabel label7;
        
        private XRLabel label8;
        
        private XRLabel label9;
        
        private XRLabel label10;
        
        private XRLabel label11;
        
        private XRLabel label12;
        
        public RSW2014_Re31() {
            InitializeComponent();
        }
        
        private void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRSW1_2014.Report.RSW2014_Re31.repx");
            this.topMarginBand1 = initializer.GetControl<TopMarginBand>("topMarginBand1");
            this.detailBand1 = initializer.GetControl<DetailBand>("detailBand1");
            this.bottomMarginBand1 = initializer.GetControl<BottomMarginBand>("bottomMarginBand1");
            this.ReportHeader = initializer.GetControl<ReportHeaderBand>("ReportHeader");
            this.PageFooter = initializer.GetControl<PageFooterBand>("PageFooter");
            this.label6 = initializer.GetControl<XRLabel>("label6");
            this.label1 = initializer.GetControl<XRLabel>("label1");
            this.table2 = initializer.GetControl<XRTable>("table2");
            this.table1 = initializer.GetControl<XRTable>("table1");
            this.label14 = initializer.GetControl<XRLabel>("label14");
            this.label13 = initializer.GetControl<XRLabel>("label13");
            this.tableRow5 = initializer.GetControl<XRTableRow>("tableRow5");
            this.tableRow11 = initializer.GetControl<XRTableRow>("tableRow11");
            this.tableRow12 = initializer.GetControl<XRTableRow>("tableRow12");
            this.tableRow13 = initializer.GetControl<XRTableRow>("tableRow13");
            this.tableRow14 = initializer.GetControl<XRTableRow>("tableRow14");
            this.tableRow15 = initializer.GetControl<XRTableRow>("tableRow15");
            this.tableRow16 = initializer.GetControl<XRTableRow>("tableRow16");
            this.tableRow17 = initializer.GetControl<XRTableRow>("tableRow17");
            this.tableRow18 = initializer.GetControl<XRTableRow>("tableRow18");
            this.tableCell28 = initializer.GetControl<XRTableCell>("tableCell28");
            this.tableCell33 = initializer.GetControl<XRTableCell>("tableCell33");
            this.tableCell35 = initializer.GetControl<XRTableCell>("tableCell35");
            this.tableCell42 = initializer.GetControl<XRTableCell>("tableCell42");
            this.tableCell43 = initializer.GetControl<XRTableCell>("tableCell43");
            this.tableCell45 = initializer.GetControl<XRTableCell>("tableCell45");
            this.tableCell52 = initializer.GetControl<XRTableCell>("tableCell52");
            this.tableCell53 = initializer.GetControl<XRTableCell>("tableCell53");
            this.tableCell55 = initializer.GetControl<XRTableCell>("tableCell55");
            this.tableCell61 = initializer.GetControl<XRTableCell>("tableCell61");
            this.tableCell62 = initializer.GetControl<XRTableCell>("tableCell62");
            this.tableCell63 = initializer.GetControl<XRTableCell>("tableCell63");
            this.tableCell65 = initializer.GetControl<XRTableCell>("tableCell65");
            this.tableCell66 = initializer.GetControl<XRTableCell>("tableCell66");
            this.tableCell67 = initializer.GetControl<XRTableCell>("tableCell67");
            this.tableCell68 = initializer.GetControl<XRTableCell>("tableCell68");
            this.tableCell69 = initializer.GetControl<XRTableCell>("tableCell69");
            this.tableCell70 = initializer.GetControl<XRTableCell>("tableCell70");
            this.tableCell71 = initializer.GetControl<XRTableCell>("tableCell71");
            this.tableCell72 = initializer.GetControl<XRTableCell>("tableCell72");
            this.tableCell73 = initializer.GetControl<XRTableCell>("tableCell73");
            this.tableCell74 = initializer.GetControl<XRTableCell>("tableCell74");
            this.tableCell75 = initializer.GetControl<XRTableCell>("tableCell75");
            this.tableCell76 = initializer.GetControl<XRTableCell>("tableCell76");
            this.tableCell77 = initializer.GetControl<XRTableCell>("tableCell77");
            this.tableCell78 = initializer.GetControl<XRTableCell>("tableCell78");
            this.tableCell79 = initializer.GetControl<XRTableCell>("tableCell79");
            this.tableCell80 = initializer.GetControl<XRTableCell>("tableCell80");
            this.tableCell81 = initializer.GetControl<XRTableCell>("tableCell81");
            this.tableCell82 = initializer.GetControl<XRTableCell>("tableCell82");
            this.tableCell83 = initializer.GetControl<XRTableCell>("tableCell83");
            this.tableCell84 = initializer.GetControl<XRTableCell>("tableCell84");
            this.tableCell85 = initializer.GetControl<XRTableCell>("tableCell85");
            this.tableCell86 = initializer.GetControl<XRTableCell>("tableCell86");
            this.tableCell87 = initializer.GetControl<XRTableCell>("tableCell87");
            this.tableCell88 = initializer.GetControl<XRTableCell>("tableCell88");
            this.tableCell89 = initializer.GetControl<XRTableCell>("tableCell89");
            this.tableCell90 = initializer.GetControl<XRTableCell>("tableCell90");
            this.tableCell91 = initializer.GetControl<XRTableCell>("tableCell91");
            this.tableCell92 = initializer.GetControl<XRTableCell>("tableCell92");
            this.tableCell93 = initializer.GetControl<XRTableCell>("tableCell93");
            this.tableCell94 = initializer.GetControl<XRTableCell>("tableCell94");
            this.tableCell95 = initializer.GetControl<XRTableCell>("tableCell95");
            this.tableCell96 = initializer.GetControl<XRTableCell>("tableCell96");
            this.tableCell97 = initializer.GetControl<XRTableCell>("tableCell97");
            this.tableCell98 = initializer.GetControl<XRTableCell>("tableCell98");
            this.tableCell99 = initializer.GetControl<XRTableCell>("tableCell99");
            this.tableCell100 = initializer.GetControl<XRTableCell>("tableCell100");
            this.tableCell101 = initializer.GetControl<XRTableCell>("tableCell101");
            this.tableCell102 = initializer.GetControl<XRTableCell>("tableCell102");
            this.tableCell103 = initializer.GetControl<XRTableCell>("tableCell103");
            this.tableCell104 = initializer.GetControl<XRTableCell>("tableCell104");
            this.tableRow1 = initializer.GetControl<XRTableRow>("tableRow1");
            this.tableRow3 = initializer.GetControl<XRTableRow>("tableRow3");
            this.tableRow4 = initializer.GetControl<XRTableRow>("tableRow4");
            this.tableRow6 = initializer.GetControl<XRTableRow>("tableRow6");
            this.tableRow8 = initializer.GetControl<XRTableRow>("tableRow8");
            this.tableRow9 = initializer.GetControl<XRTableRow>("tableRow9");
            this.tableCell1 = initializer.GetControl<XRTableCell>("tableCell1");
            this.tableCell2 = initializer.GetControl<XRTableCell>("tableCell2");
            this.tableCell3 = initializer.GetControl<XRTableCell>("tableCell3");
            this.tableCell4 = initializer.GetControl<XRTableCell>("tableCell4");
            this.tableCell7 = initializer.GetControl<XRTableCell>("tableCell7");
            this.tableCell8 = initializer.GetControl<XRTableCell>("tableCell8");
            this.tableCell9 = initializer.GetControl<XRTableCell>("tableCell9");
            this.tableCell5 = initializer.GetControl<XRTableCell>("tableCell5");
            this.tableCell32 = initializer.GetControl<XRTableCell>("tableCell32");
            this.tableCell6 = initializer.GetControl<XRTableCell>("tableCell6");
            this.tableCell10 = initializer.GetControl<XRTableCell>("tableCell10");
            this.tableCell11 = initializer.GetControl<XRTableCell>("tableCell11");
            this.tableCell12 = initializer.GetControl<XRTableCell>("tableCell12");
            this.tableCell34 = initializer.GetControl<XRTableCell>("tableCell34");
            this.tableCell44 = initializer.GetControl<XRTableCell>("tableCell44");
            this.tableCell54 = initializer.GetControl<XRTableCell>("tableCell54");
            this.tableCell16 = initializer.GetControl<XRTableCell>("tableCell16");
            this.tableCell17 = initializer.GetControl<XRTableCell>("tableCell17");
            this.tableCell18 = initializer.GetControl<XRTableCell>("tableCell18");
            this.tableCell36 = initializer.GetControl<XRTableCell>("tableCell36");
            this.tableCell46 = initializer.GetControl<XRTableCell>("tableCell46");
            this.tableCell56 = initializer.GetControl<XRTableCell>("tableCell56");
            this.tableCell31 = initializer.GetControl<XRTableCell>("tableCell31");
            this.tableCell23 = initializer.GetControl<XRTableCell>("tableCell23");
            this.tableCell24 = initializer.GetControl<XRTableCell>("tableCell24");
            this.tableCell38 = initializer.GetControl<XRTableCell>("tableCell38");
            this.tableCell48 = initializer.GetControl<XRTableCell>("tableCell48");
            this.tableCell58 = initializer.GetControl<XRTableCell>("tableCell58");
            this.tableCell41 = initializer.GetControl<XRTableCell>("tableCell41");
            this.tableCell26 = initializer.GetControl<XRTableCell>("tableCell26");
            this.tableCell27 = initializer.GetControl<XRTableCell>("tableCell27");
            this.tableCell39 = initializer.GetControl<XRTableCell>("tableCell39");
            this.tableCell49 = initializer.GetControl<XRTableCell>("tableCell49");
            this.tableCell59 = initializer.GetControl<XRTableCell>("tableCell59");
            this.label4 = initializer.GetControl<XRLabel>("label4");
            this.label2 = initializer.GetControl<XRLabel>("label2");
            this.label3 = initializer.GetControl<XRLabel>("label3");
            this.label5 = initializer.GetControl<XRLabel>("label5");
            this.label15 = initializer.GetControl<XRLabel>("label15");
            this.label7 = initializer.GetControl<XRLabel>("label7");
            this.label8 = initializer.GetControl<XRLabel>("label8");
            this.label9 = initializer.GetControl<XRLabel>("label9");
            this.label10 = initializer.GetControl<XRLabel>("label10");
            this.label11 = initializer.GetControl<XRLabel>("label11");
            this.label12 = initializer.GetControl<XRLabel>("label12");
        }
    }
}
