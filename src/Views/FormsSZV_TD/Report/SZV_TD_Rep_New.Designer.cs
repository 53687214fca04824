using System.ComponentModel;

namespace PU.Views.FormsSZV_TD.Report
{
    public class SZV_TD_Rep_New : DevExpress.XtraReports.UI.XtraReport
    {
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.DetailBand detailBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        private DevExpress.XtraReports.UI.SubBand SubBand1;
        private DevExpress.XtraReports.UI.XRLabel label16;
        private DevExpress.XtraReports.UI.XRLabel INNChild;
        private DevExpress.XtraReports.UI.XRLabel KPPChild;
        private DevExpress.XtraReports.UI.XRLabel label29;
        private DevExpress.XtraReports.UI.XRLabel label30;
        private DevExpress.XtraReports.UI.XRLabel nameShortChild;
        private DevExpress.XtraReports.UI.XRLabel regNumChild;
        private DevExpress.XtraReports.UI.XRLabel label33;
        private DevExpress.XtraReports.UI.XRLabel label34;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRLabel label14;
        private DevExpress.XtraReports.UI.XRLabel regNum;
        private DevExpress.XtraReports.UI.XRLabel nameShort;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label11;
        private DevExpress.XtraReports.UI.XRLabel KPP;
        private DevExpress.XtraReports.UI.XRLabel INN;
        private DevExpress.XtraReports.UI.XRLabel label8;
        private DevExpress.XtraReports.UI.XRLabel label21;
        private DevExpress.XtraReports.UI.XRLabel middleName;
        private DevExpress.XtraReports.UI.XRLabel dateBirth;
        private DevExpress.XtraReports.UI.XRLabel label18;
        private DevExpress.XtraReports.UI.XRLabel label17;
        private DevExpress.XtraReports.UI.XRLabel firstName;
        private DevExpress.XtraReports.UI.XRLabel lastName;
        private DevExpress.XtraReports.UI.XRLabel label13;
        private DevExpress.XtraReports.UI.XRLabel label12;
        private DevExpress.XtraReports.UI.XRLabel label25;
        private DevExpress.XtraReports.UI.XRLabel ZayavOProdoljDate;
        private DevExpress.XtraReports.UI.XRLabel SNILS;
        private DevExpress.XtraReports.UI.XRLabel label22;
        private DevExpress.XtraReports.UI.XRLabel ZayavOProdoljState;
        private DevExpress.XtraReports.UI.XRLabel label7;
        private DevExpress.XtraReports.UI.XRLabel label9;
        private DevExpress.XtraReports.UI.XRLabel label20;
        private DevExpress.XtraReports.UI.XRLabel label19;
        private DevExpress.XtraReports.UI.XRLabel ZayavOPredostState;
        private DevExpress.XtraReports.UI.XRLabel ZayavOPredostDate;
        private DevExpress.XtraReports.UI.XRLabel label10;
        private DevExpress.XtraReports.UI.XRTable table4;
        private DevExpress.XtraReports.UI.XRTableRow tableRow10;
        private DevExpress.XtraReports.UI.XRTableRow tableRow11;
        private DevExpress.XtraReports.UI.XRTableRow tableRow1;
        private DevExpress.XtraReports.UI.XRTableRow tableRow2;
        private DevExpress.XtraReports.UI.XRTableCell tableCell29;
        private DevExpress.XtraReports.UI.XRTableCell tableCell34;
        private DevExpress.XtraReports.UI.XRTableCell tableCell1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell38;
        private DevExpress.XtraReports.UI.XRTableCell tableCell39;
        private DevExpress.XtraReports.UI.XRTableCell tableCell41;
        private DevExpress.XtraReports.UI.XRTableCell tableCell23;
        private DevExpress.XtraReports.UI.XRTableCell tableCell42;
        private DevExpress.XtraReports.UI.XRTableCell tableCell47;
        private DevExpress.XtraReports.UI.XRTableCell tableCell2;
        private DevExpress.XtraReports.UI.XRTableCell tableCell3;
        private DevExpress.XtraReports.UI.XRTableCell tableCell4;
        private DevExpress.XtraReports.UI.XRTableCell tableCell5;
        private DevExpress.XtraReports.UI.XRTableCell tableCell24;
        private DevExpress.XtraReports.UI.XRTableCell tableCell6;
        private DevExpress.XtraReports.UI.XRTableCell tableCell7;
        private DevExpress.XtraReports.UI.XRTableCell tableCell8;
        private DevExpress.XtraReports.UI.XRTableCell tableCell9;
        private DevExpress.XtraReports.UI.XRTableCell tableCell10;
        private DevExpress.XtraReports.UI.XRTableCell tableCell11;
        private DevExpress.XtraReports.UI.XRTableCell tableCell12;
        private DevExpress.XtraReports.UI.XRTableCell tableCell13;
        private DevExpress.XtraReports.UI.XRTableCell tableCell14;
        private DevExpress.XtraReports.UI.XRTableCell tableCell15;
        private DevExpress.XtraReports.UI.XRTableCell tableCell25;
        private DevExpress.XtraReports.UI.XRTableCell tableCell16;
        private DevExpress.XtraReports.UI.XRTableCell tableCell17;
        private DevExpress.XtraReports.UI.XRTableCell tableCell18;
        private DevExpress.XtraReports.UI.XRTableCell tableCell19;
        private DevExpress.XtraReports.UI.XRTableCell tableCell20;
        private DevExpress.XtraReports.UI.XRTableCell tableCell21;
        private DevExpress.XtraReports.UI.XRTableCell tableCell22;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel label15;
        private DevExpress.XtraReports.UI.XRLabel label23;
        private DevExpress.XtraReports.UI.XRLabel ConfirmFIO;
        private DevExpress.XtraReports.UI.XRLabel textBox55;
        private DevExpress.XtraReports.UI.XRLabel label28;
        private DevExpress.XtraReports.UI.XRLabel DateFilling;
        private DevExpress.XtraReports.UI.XRLabel label27;
        private DevExpress.XtraReports.UI.XRLabel ConfirmDolgn;
        private DevExpress.XtraReports.UI.XRLabel label36;

        public SZV_TD_Rep_New()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraReports.ReportInitializer initializer = new DevExpress.XtraReports.ReportInitializer(this, "PU.Views.FormsSZV_TD.Report.SZV_TD_Rep_New.repx");
            this.topMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.TopMarginBand>("topMarginBand1");
            this.detailBand1 = initializer.GetControl<DevExpress.XtraReports.UI.DetailBand>("detailBand1");
            this.bottomMarginBand1 = initializer.GetControl<DevExpress.XtraReports.UI.BottomMarginBand>("bottomMarginBand1");
            this.ReportHeader = initializer.GetControl<DevExpress.XtraReports.UI.ReportHeaderBand>("ReportHeader");
            this.ReportFooter = initializer.GetControl<DevExpress.XtraReports.UI.ReportFooterBand>("ReportFooter");
            this.SubBand1 = initializer.GetControl<DevExpress.XtraReports.UI.SubBand>("SubBand1");
            this.label16 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label16");
            this.INNChild = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("INNChild");
            this.KPPChild = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("KPPChild");
            this.label29 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label29");
            this.label30 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label30");
            this.nameShortChild = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("nameShortChild");
            this.regNumChild = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("regNumChild");
            this.label33 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label33");
            this.label34 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label34");
            this.label6 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label6");
            this.label14 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label14");
            this.regNum = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("regNum");
            this.nameShort = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("nameShort");
            this.label5 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label5");
            this.label11 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label11");
            this.KPP = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("KPP");
            this.INN = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("INN");
            this.label8 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label8");
            this.label21 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label21");
            this.middleName = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("middleName");
            this.dateBirth = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("dateBirth");
            this.label18 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label18");
            this.label17 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label17");
            this.firstName = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("firstName");
            this.lastName = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("lastName");
            this.label13 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label13");
            this.label12 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label12");
            this.label25 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label25");
            this.ZayavOProdoljDate = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("ZayavOProdoljDate");
            this.SNILS = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("SNILS");
            this.label22 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label22");
            this.ZayavOProdoljState = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("ZayavOProdoljState");
            this.label7 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label7");
            this.label9 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label9");
            this.label20 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label20");
            this.label19 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label19");
            this.ZayavOPredostState = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("ZayavOPredostState");
            this.ZayavOPredostDate = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("ZayavOPredostDate");
            this.label10 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label10");
            this.table4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTable>("table4");
            this.tableRow10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow10");
            this.tableRow11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow11");
            this.tableRow1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow1");
            this.tableRow2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableRow>("tableRow2");
            this.tableCell29 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell29");
            this.tableCell34 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell34");
            this.tableCell1 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell1");
            this.tableCell38 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell38");
            this.tableCell39 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell39");
            this.tableCell41 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell41");
            this.tableCell23 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell23");
            this.tableCell42 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell42");
            this.tableCell47 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell47");
            this.tableCell2 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell2");
            this.tableCell3 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell3");
            this.tableCell4 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell4");
            this.tableCell5 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell5");
            this.tableCell24 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell24");
            this.tableCell6 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell6");
            this.tableCell7 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell7");
            this.tableCell8 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell8");
            this.tableCell9 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell9");
            this.tableCell10 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell10");
            this.tableCell11 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell11");
            this.tableCell12 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell12");
            this.tableCell13 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell13");
            this.tableCell14 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell14");
            this.tableCell15 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell15");
            this.tableCell25 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell25");
            this.tableCell16 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell16");
            this.tableCell17 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell17");
            this.tableCell18 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell18");
            this.tableCell19 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell19");
            this.tableCell20 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell20");
            this.tableCell21 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell21");
            this.tableCell22 = initializer.GetControl<DevExpress.XtraReports.UI.XRTableCell>("tableCell22");
            this.label4 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label4");
            this.label1 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label1");
            this.label2 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label2");
            this.label3 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label3");
            this.label15 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label15");
            this.label23 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label23");
            this.ConfirmFIO = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("ConfirmFIO");
            this.textBox55 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("textBox55");
            this.label28 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label28");
            this.DateFilling = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("DateFilling");
            this.label27 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label27");
            this.ConfirmDolgn = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("ConfirmDolgn");
            this.label36 = initializer.GetControl<DevExpress.XtraReports.UI.XRLabel>("label36");
        }
        #endregion
    }
}
