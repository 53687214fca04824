namespace PU.Views.FormsRSW1_2014.Report {
    using DevExpress.XtraReports.UI;
    
    public class RSW2014_Re22 : DevExpress.XtraReports.UI.XtraReport {
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        
        private DevExpress.XtraReports.UI.XRLabel label13;
        
        private DevExpress.XtraReports.UI.XRTable table1;
        
        private DevExpress.XtraReports.UI.XRLabel label7;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow1;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow3;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow4;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow6;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow8;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow9;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow10;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow7;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell1;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell2;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell3;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell4;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell7;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell8;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell9;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell5;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell32;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell6;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell10;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell11;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell12;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell34;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell44;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell54;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell16;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell17;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell18;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell36;
        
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
        
        private DevExpress.XtraReports.UI.XRLabel label1;
        
        private DevExpress.XtraReports.UI.XRTable table2;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow2;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell13;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell14;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell15;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell20;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow5;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell22;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell25;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell28;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell33;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell35;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell42;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow11;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell43;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell45;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell52;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell53;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell55;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell61;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow12;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell62;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell63;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell65;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell66;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell67;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell68;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow13;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell69;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell70;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell71;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell72;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell73;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell74;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow14;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell75;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell76;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell77;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell78;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell79;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell80;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow15;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell81;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell82;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell83;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell84;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell85;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell86;
        
        private DevExpress.XtraReports.UI.XRTableRow tableRow16;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell87;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell88;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell89;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell90;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell91;
        
        private DevExpress.XtraReports.UI.XRTableCell tableCell92;
        
        private DevExpress.XtraReports.UI.XRLabel label14;
        
        private DevExpress.XtraReports.UI.XRLabel label15;
        
        public RSW2014_Re22() {
            this.InitializeComponent();
        }
        
        private void InitializeComponent() {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsRSW1_2014.Report.RSW2014_Re22.repx");
            this.topMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            this.detailBand1 = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            this.bottomMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            this.ReportHeader = initializer.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
            this.PageFooter = initializer.GetControl<DevExpress.XtraReports.UI.PageFooterBand>("PageFooter");
            this.label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
            this.table1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table1");
            this.label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
            this.tableRow1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow1");
            this.tableRow3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow3");
            this.tableRow4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow4");
            this.tableRow6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow6");
            this.tableRow8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow8");
            this.tableRow9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow9");
            this.tableRow10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow10");
            this.tableRow7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow7");
            this.tableCell1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell1");
            this.tableCell2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell2");
            this.tableCell3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell3");
            this.tableCell4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell4");
            this.tableCell7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell7");
            this.tableCell8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell8");
            this.tableCell9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell9");
            this.tableCell5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell5");
            this.tableCell32 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell32");
            this.tableCell6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell6");
            this.tableCell10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell10");
            this.tableCell11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell11");
            this.tableCell12 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell12");
            this.tableCell34 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell34");
            this.tableCell44 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell44");
            this.tableCell54 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell54");
            this.tableCell16 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell16");
            this.tableCell17 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell17");
            this.tableCell18 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell18");
            this.tableCell36 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell36");
            this.tableCell46 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell46");
            this.tableCell56 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell56");
            this.tableCell31 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell31");
            this.tableCell23 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell23");
            this.tableCell24 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell24");
            this.tableCell38 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell38");
            this.tableCell48 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell48");
            this.tableCell58 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell58");
            this.tableCell41 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell41");
            this.tableCell26 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell26");
            this.tableCell27 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell27");
            this.tableCell39 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell39");
            this.tableCell49 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell49");
            this.tableCell59 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell59");
            this.tableCell51 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell51");
            this.tableCell29 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
            this.tableCell30 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell30");
            this.tableCell40 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell40");
            this.tableCell50 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell50");
            this.tableCell60 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell60");
            this.tableCell19 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell19");
            this.tableCell21 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell21");
            this.tableCell37 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell37");
            this.tableCell47 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell47");
            this.tableCell57 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell57");
            this.tableCell64 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell64");
            this.label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
            this.label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
            this.label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
            this.label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            this.label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
            this.label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
            this.label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            this.label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
            this.label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            this.label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
            this.label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            this.table2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table2");
            this.tableRow2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow2");
            this.tableCell13 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell13");
            this.tableCell14 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell14");
            this.tableCell15 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell15");
            this.tableCell20 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell20");
            this.tableRow5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow5");
            this.tableCell22 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell22");
            this.tableCell25 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
            this.tableCell28 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell28");
            this.tableCell33 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell33");
            this.tableCell35 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell35");
            this.tableCell42 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell42");
            this.tableRow11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow11");
            this.tableCell43 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell43");
            this.tableCell45 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell45");
            this.tableCell52 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell52");
            this.tableCell53 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell53");
            this.tableCell55 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell55");
            this.tableCell61 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell61");
            this.tableRow12 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow12");
            this.tableCell62 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell62");
            this.tableCell63 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell63");
            this.tableCell65 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell65");
            this.tableCell66 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell66");
            this.tableCell67 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell67");
            this.tableCell68 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell68");
            this.tableRow13 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow13");
            this.tableCell69 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell69");
            this.tableCell70 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell70");
            this.tableCell71 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell71");
            this.tableCell72 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell72");
            this.tableCell73 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell73");
            this.tableCell74 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell74");
            this.tableRow14 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow14");
            this.tableCell75 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell75");
            this.tableCell76 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell76");
            this.tableCell77 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell77");
            this.tableCell78 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell78");
            this.tableCell79 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell79");
            this.tableCell80 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell80");
            this.tableRow15 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow15");
            this.tableCell81 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell81");
            this.tableCell82 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell82");
            this.tableCell83 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell83");
            this.tableCell84 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell84");
            this.tableCell85 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell85");
            this.tableCell86 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell86");
            this.tableRow16 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow16");
            this.tableCell87 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell87");
            this.tableCell88 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell88");
            this.tableCell89 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell89");
            this.tableCell90 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell90");
            this.tableCell91 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell91");
            this.tableCell92 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell92");
            this.label14 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
            this.label15 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label15");
        }
    }
}
