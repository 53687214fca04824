/*
 * Turns one saved RSW-2 form, its insurer and its section 2.2 and 2.3 rows into an XML document
 * plus a file name for the base pack writer. The form is reloaded by ID, so the file reflects what
 * is stored, not the object passed in. One element tree is built, with namespaces picked by
 * format. It is then wrapped in either a ФайлПФР pack (2014 format, no namespaces) or an ЭДПФР
 * document with declared prefixes and a service block.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PU.ViewModels.FormsRSW2_2014
{
    /// <summary>
    /// Writes one RSW-2 form into an XML file: for 2014 a ФайлПФР pack holding РСВ2_2014, for 2015
    /// (or when the 2014 format is not asked for) an ЭДПФР document holding РСВ-2 in the
    /// namespace http://пф.рф/ВС/РСВ-2/2015-01-01; the import recognises both.
    /// </summary>
    public class CreateXmlPack_RSW2_2014ViewModel : CreateXmlPackBaseViewModel
    {
        /// <summary>
        /// Used only for its ID in CreateDocument; the rest is read again from the database.
        /// </summary>
        private readonly FormsRSW2014_2_1 rswData;

        protected override string FormName => "РСВ-2";

        /// <summary>
        /// True only for 2014 forms, and the checkbox starts checked for them, so a 2014 form
        /// defaults to the 2014 format.
        /// </summary>
        public bool Format2014Visible { get; }
        private bool _format2014ChkBox;
        public bool format2014ChkBox { get => _format2014ChkBox; set { _format2014ChkBox = value; OnPropertyChanged(nameof(format2014ChkBox)); } }

        public CreateXmlPack_RSW2_2014ViewModel(Window mainWindow, FormsRSW2014_2_1 data) : base(mainWindow)
        {
            rswData = data;
            cntDocsLabel = (data?.CountConfirmDoc ?? 0).ToString();
            Format2014Visible = format2014ChkBox = data?.Year == 2014;
        }

        protected override (XDocument doc, string fileName) CreateDocument(int packNum)
        {
            using var db = new pu6Entities();
            // First throws if the form has been deleted since the list was read.
            var data = db.FormsRSW2014_2_1.First(x => x.ID == rswData.ID);
            var ins = db.Insurer.First(x => x.ID == data.InsurerID);
            var razd22 = db.FormsRSW2014_2_2.Where(x => x.FormsRSW2014_2_1D == data.ID).OrderBy(x => x.NumRec).ToList();
            var razd23 = db.FormsRSW2014_2_3.Where(x => x.FormsRSW2014_2_1D == data.ID).OrderBy(x => x.NumRec).ToList();
            string regNum = Utils.ParseRegNum(ins.RegNum);
            // Pack numbers are padded to five digits, e.g. 7 becomes "00007".
            string fileName = String.Format("PFR-700-Y-{0}-ORG-{1}-DCK-{2}-DPT-000000-DCK-00000.XML", data.Year, regNum, packNum.ToString().PadLeft(5, '0'));
            // The 2014 format needs both a 2014 form and the checkbox, so a stale checkbox value
            // cannot affect other years.
            bool f2014 = Format2014Visible && format2014ChkBox;

            // In the 2014 format every element is unqualified; otherwise the form and name
            // elements get separate namespaces.
            XNamespace ns = f2014 ? XNamespace.None : "http://пф.рф/ВС/РСВ-2/2015-01-01";
            XNamespace ut = f2014 ? XNamespace.None : "http://пф.рф/УТ/2014-01-01";
            XNamespace af = "http://пф.рф/АФ/2014-01-01";

            // The wrapper takes the form namespace and the name parts take n; a missing middle
            // name yields null, which LINQ to XML skips, so the element is left out.
            XElement fio(XNamespace n, string last, string first, string middle) => new XElement(ns + "ФИО",
                new XElement(n + "Фамилия", last ?? ""), new XElement(n + "Имя", first ?? ""),
                string.IsNullOrEmpty(middle) ? null : new XElement(n + "Отчество", middle));
            // Reads properties s_{code}_0 to s_{code}_3 by reflection into columns Графа3 to
            // Графа6; e.g. code 110 gives s_110_0 as Графа3 and s_110_3 as Графа6. A missing
            // property makes GetProperty return null and the call fail.
            XElement line(int code) => new XElement(ns + ("Строка" + code),
                Enumerable.Range(0, 4).Select(i => new XElement(ns + ("Графа" + (i + 3)), Sum((decimal?)typeof(FormsRSW2014_2_1).GetProperty($"s_{code}_{i}").GetValue(data)))));
            // Either date may be absent; its element is then omitted.
            XElement period(DateTime? b, DateTime? e) => new XElement(ns + "Период",
                b.HasValue ? new XElement(ns + "ДатаНачала", b.Value.ToString("dd.MM.yyyy")) : null,
                e.HasValue ? new XElement(ns + "ДатаОкончания", e.Value.ToString("dd.MM.yyyy")) : null);

            var rsw = new XElement(ns + (f2014 ? "РСВ2_2014" : "РСВ-2"),
                new XElement(ns + "РегНомерПФР", regNum),
                new XElement(ns + "НомерКорректировки", data.CorrectionNum.ToString().PadLeft(3, '0')),
                new XElement(ns + "КалендарныйГод", data.Year),
                data.WorkStop == 1 ? new XElement(ns + "ПрекращениеДеятельности", "Л") : null,
                fio(ut, ins.LastName, ins.FirstName, ins.MiddleName),
                new XElement(ns + "ИНН", ins.INN ?? ""),
                string.IsNullOrEmpty(ins.OKWED) ? null : new XElement(ns + "КодПоОКВЭД", ins.OKWED),
                string.IsNullOrEmpty(ins.PhoneContact) ? null : new XElement(ns + "Телефон", ins.PhoneContact),
                new XElement(ns + "КоличествоЧленовКФХ", data.CountEmployers ?? 0),
                new XElement(ns + "КоличествоСтраниц", (int)cntSheetsSpin),
                new XElement(ns + "КоличествоЛистовПриложения", data.CountConfirmDoc ?? 0),
                new XElement(ns + "ЛицоПодтверждающееСведения", data.ConfirmType),
                new XElement(ns + "Раздел1", new[] { 100, 110, 120, 130, 140, 150 }.Select(line)),
                new XElement(ns + "Раздел2_2", razd22.Select(r => new XElement(ns + "ЧленКФХ",
                    new XElement(ns + "НомерПП", r.NumRec ?? 0),
                    fio(ut, r.LastName, r.FirstName, r.MiddleName),
                    new XElement(ns + "СтраховойНомер", Utils.ParseSNILS(r.InsuranceNumber, r.ControlNumber)),
                    new XElement(ns + "Год", r.Year),
                    period(r.DateBegin, r.DateEnd),
                    new XElement(ns + "СуммаВзносовНаОПС", Sum(r.SumOPS)),
                    new XElement(ns + "СуммаВзносовНаОМС", Sum(r.SumOMS))))),
                razd23.Any() ? new XElement(ns + "Раздел2_3", razd23.Select(r => new XElement(ns + "ДоначисленныеВзносы",
                    new XElement(ns + "НомерПП", r.NumRec ?? 0),
                    new XElement(ns + "КодОснования", r.CodeBase ?? 0),
                    fio(ut, r.LastName, r.FirstName, r.MiddleName),
                    new XElement(ns + "СтраховойНомер", Utils.ParseSNILS(r.InsuranceNumber, r.ControlNumber)),
                    new XElement(ns + "Год", r.Year),
                    period(r.DateBegin, r.DateEnd),
                    new XElement(ns + "СуммаВзносовНаОПС", Sum(r.SumOPS_D)),
                    new XElement(ns + "НаСтраховуюЧасть", Sum(r.SumStrah_D)),
                    new XElement(ns + "НаНакопительнуюЧасть", Sum(r.SumNakop_D)),
                    new XElement(ns + "СуммаВзносовНаОМС", Sum(r.SumOMS_D))))) : null,
                new XElement(ns + "ДатаЗаполнения", (data.DateUnderwrite ?? DateTime.Today).ToString(f2014 ? "dd.MM.yyyy" : "yyyy-MM-dd")));

            XDocument doc;
            // The 2014 pack puts the form inside ПачкаВходящихДокументов, after a file header.
            if (f2014)
                doc = new XDocument(new XDeclaration("1.0", "windows-1251", null),
                    new XElement("ФайлПФР",
                        new XElement("ИмяФайла", fileName),
                        new XElement("ЗаголовокФайла",
                            new XElement("ВерсияФормата", "07.00"),
                            new XElement("ТипФайла", "ВНЕШНИЙ"),
                            new XElement("ПрограммаПодготовкиДанных", new XElement("НазваниеПрограммы", "ДОКУМЕНТЫ ПУ")),
                            new XElement("ИсточникДанных", "СТРАХОВАТЕЛЬ")),
                        new XElement("ПачкаВходящихДокументов",
                            new XElement("НомерПачки", new XElement("Основной", packNum.ToString().PadLeft(5, '0'))),
                            rsw)));
            else
                doc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                    new XElement(ns + "ЭДПФР",
                        new XAttribute(XNamespace.Xmlns + "УТ2", ut.NamespaceName),
                        new XAttribute(XNamespace.Xmlns + "АФ2", af.NamespaceName),
                        rsw,
                        new XElement(ns + "СлужебнаяИнформация",
                            new XElement(af + "GUID", Guid.NewGuid()),
                            new XElement(af + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")))));
            return (doc, fileName);
        }
    }
}
