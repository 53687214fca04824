/*
 * Builds the ЭДПФР XML document for one RW-3 (2015) form and the name of the file it is saved
 * under. The constructor keeps the passed form only for its ID and the appendix count label.
 * CreateDocument takes a pack number and re-reads the form and its insurer through a fresh
 * context, so the file shows what is stored, not what is on screen. It fills РВ-3 with the title
 * fields, sections 1 and 2, section 3 when rows exist and the filling date, then adds a service
 * block with a new GUID and a timestamp.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using System;
using System.Linq;
using System.Xml.Linq;

namespace PU.ViewModels.FormsRW3_2015
{
    /// <summary>
    /// Writes one RW-3 (2015) form into an ЭДПФР file (namespace http://пф.рф/ВС/РВ-3/2015-01-01,
    /// the one the import checks it against).
    /// </summary>
    public class CreateXmlPack_RW3_2015ViewModel : CreateXmlPackBaseViewModel
    {
        /// <summary>
        /// Only its ID is read when the document is built; all the values come from the stored
        /// record.
        /// </summary>
        private readonly Models.FormsRW3_2015 rwData;

        protected override string FormName => "РВ-3 2015";

        public CreateXmlPack_RW3_2015ViewModel(Window mainWindow, Models.FormsRW3_2015 data) : base(mainWindow)
        {
            rwData = data;
            // A null form gives the label "0".
            cntDocsLabel = (data?.CountConfirmDoc ?? 0).ToString();
        }

        protected override (XDocument doc, string fileName) CreateDocument(int packNum)
        {
            using var db = new pu6Entities();
            // First throws when no stored form has this ID.
            var data = db.FormsRW3_2015.First(x => x.ID == rwData.ID);
            var ins = db.Insurer.First(x => x.ID == data.InsurerID);
            string regNum = Utils.ParseRegNum(ins.RegNum);
            Guid guid = Guid.NewGuid();
            // packNum is zero-padded to five digits: for year 2015 and pack 12 the name ends in
            // -DCK-00012-DPT-000000-DCK-00000.XML, with the parsed registration number after ORG-.
            string fileName = String.Format("PFR-700-Y-{0}-ORG-{1}-DCK-{2}-DPT-000000-DCK-00000.XML", data.Year, regNum, packNum.ToString().PadLeft(5, '0'));

            XNamespace ns = "http://пф.рф/ВС/РВ-3/2015-01-01";
            XNamespace ut = "http://пф.рф/УТ/2014-01-01";
            XNamespace af = "http://пф.рф/АФ/2014-01-01";

            // One value gives a single Сумма child, and several give Всего for the first and
            // Месяц1 to Месяц3 for the rest. So line("Строка200", a, b, c, d) yields Всего=a,
            // Месяц1=b, Месяц2=c, Месяц3=d, each passed through Sum.
            XElement line(string name, params decimal?[] values) =>
                new XElement(ns + name, values.Select((v, i) => new XElement(ns + (values.Length == 1 ? "Сумма" : i == 0 ? "Всего" : "Месяц" + i), Sum(v))));

            // Children are added in schema order. The conditional entries evaluate to null, which
            // XElement skips, so optional elements such as КПП or ПрекращениеДеятельности are left
            // out rather than written empty. The correction number is padded to three digits (1
            // becomes 001), and КПП is cut to its first nine characters. Строка230 writes its four
            // values directly, with 0 for null, instead of passing them through Sum.
            var rw3 = new XElement(ns + "РВ-3",
                new XElement(ns + "РегНомерПФР", regNum),
                new XElement(ns + "НомерКорректировки", data.CorrectionNum.ToString().PadLeft(3, '0')),
                new XElement(ns + "КодОтчетногоПериода", data.Quarter),
                new XElement(ns + "КалендарныйГод", data.Year),
                data.WorkStop == 1 ? new XElement(ns + "ПрекращениеДеятельности", "Л") : null,
                new XElement(ns + "НаименованиеОрганизации", InsurerName(ins)),
                new XElement(ns + "ИНН", ins.INN ?? ""),
                string.IsNullOrEmpty(ins.KPP) ? null : new XElement(ns + "КПП", ins.KPP.Length > 9 ? ins.KPP.Substring(0, 9) : ins.KPP),
                string.IsNullOrEmpty(ins.OKWED) ? null : new XElement(ns + "КодПоОКВЭД", ins.OKWED),
                string.IsNullOrEmpty(ins.PhoneContact) ? null : new XElement(ns + "Телефон", ins.PhoneContact),
                new XElement(ns + "КодТарифа", data.CodeTar),
                new XElement(ns + "КоличествоСтраниц", (int)cntSheetsSpin),
                new XElement(ns + "КоличествоЛистовПриложения", data.CountConfirmDoc ?? 0),
                new XElement(ns + "ЛицоПодтверждающееСведения", data.ConfirmType),
                new XElement(ns + "ФИОлицаПодтверждающегоСведения",
                    new XElement(ut + "Фамилия", data.ConfirmLastName ?? ""),
                    new XElement(ut + "Имя", data.ConfirmFirstName ?? ""),
                    string.IsNullOrEmpty(data.ConfirmMiddleName) ? null : new XElement(ut + "Отчество", data.ConfirmMiddleName)),
                string.IsNullOrEmpty(data.ConfirmOrgName) ? null : new XElement(ns + "НаименованиеОрганизацииПредставителя", data.ConfirmOrgName),
                new XElement(ns + "Раздел1",
                    line("Строка100", data.s_100_0), line("Строка110", data.s_110_0), line("Строка111", data.s_111_0),
                    line("Строка112", data.s_112_0), line("Строка113", data.s_113_0), line("Строка114", data.s_114_0),
                    line("Строка120", data.s_120_0), line("Строка130", data.s_130_0), line("Строка140", data.s_140_0),
                    line("Строка141", data.s_141_0), line("Строка142", data.s_142_0), line("Строка143", data.s_143_0),
                    line("Строка144", data.s_144_0), line("Строка150", data.s_150_0)),
                new XElement(ns + "Раздел2",
                    line("Строка200", data.s_200_0, data.s_200_1, data.s_200_2, data.s_200_3),
                    line("Строка210", data.s_210_0, data.s_210_1, data.s_210_2, data.s_210_3),
                    line("Строка220", data.s_220_0, data.s_220_1, data.s_220_2, data.s_220_3),
                    new XElement(ns + "Строка230",
                        new XElement(ns + "Всего", data.s_230_0 ?? 0), new XElement(ns + "Месяц1", data.s_230_1 ?? 0),
                        new XElement(ns + "Месяц2", data.s_230_2 ?? 0), new XElement(ns + "Месяц3", data.s_230_3 ?? 0))));

            // Раздел3 is added only when the form has rows; НомерПП numbers them from 1 in the
            // order the query returns them.
            var razd3 = db.FormsRW3_2015_Razd_3.Where(x => x.FormsRW3_2015_ID == data.ID).ToList();
            if (razd3.Any())
                rw3.Add(new XElement(ns + "Раздел3", razd3.Select((r, i) => new XElement(ns + "СуммаПерерасчета",
                    new XElement(ns + "НомерПП", i + 1),
                    new XElement(ns + "КодОснования", r.CodeBase ?? 0),
                    new XElement(ns + "Год", r.Year ?? 0),
                    new XElement(ns + "Месяц", r.Month ?? 0),
                    new XElement(ns + "СуммаВзносов", Sum(r.SumFee))))));
            // Added after Раздел3, so it is the last element of РВ-3; a missing underwrite date
            // falls back to today.
            rw3.Add(new XElement(ns + "ДатаЗаполнения", (data.DateUnderwrite ?? DateTime.Today).ToString("yyyy-MM-dd")));

            // The УТ2 and АФ2 prefix declarations on the root make the ut and af elements
            // serialize with those prefixes instead of generated ones. Every call gets a new GUID
            // and the local current time.
            var doc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                new XElement(ns + "ЭДПФР",
                    new XAttribute(XNamespace.Xmlns + "УТ2", ut.NamespaceName),
                    new XAttribute(XNamespace.Xmlns + "АФ2", af.NamespaceName),
                    rw3,
                    new XElement(ns + "СлужебнаяИнформация",
                        new XElement(af + "GUID", guid),
                        new XElement(af + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")))));
            return (doc, fileName);
        }
    }
}
