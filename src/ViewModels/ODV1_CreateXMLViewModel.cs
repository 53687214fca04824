/*
 * Builds the XML pack for one ODV-1 form and saves it to a chosen folder. The constructor stores
 * the form, the current record ID and the checked IDs, picks the default scope from them, and
 * prefills the display fields and the six-character code from the insurer's registration number.
 * startBtn_Click checks the code, the scope and the folder (asking for a folder if none is set),
 * then calls CreateXML. CreateXML reloads the form with its child rows and picks, loads and sorts
 * the individual records through RecordIDs, LoadRecords and SortRecords. It then turns each record
 * into XML with Record and the Staj, Contract and Payment helpers, appends the ОДВ-1 block and the
 * service information, and writes the file. Every query goes through the single db context held by
 * the instance.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace PU.ViewModels
{
    /// <summary>
    /// Writes the pack of an ODV-1 2017 form: the ОДВ-1 inventory with the individual records of
    /// the form's type (СЗВ-СТАЖ, СЗВ-ИСХ or СЗВ-КОРР; type 4 is the inventory alone) for all,
    /// the current or the checked records, into one XML file in the insurer's export folder. The
    /// element names are the ones ImportXML reads back.
    /// </summary>
    public class ODV1_CreateXMLViewModel : ViewModelBase
    {
        private IDialogService _dialogService = new DialogService();
        private Window _mainWindow;
        /// <summary>
        /// One context serves the whole window; the constructor, CreateXML, RecordIDs and
        /// LoadRecords all query through it.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        /// <summary>
        /// The form row passed in. The constructor reads its display fields from it, while
        /// CreateXML uses only its ID and reloads the full row with its child tables.
        /// </summary>
        private FormsODV_1_2017 odv1Data;
        /// <summary>
        /// ID of the record that is current in the list window; 0 means there is none, and scope 1
        /// then fails the check in startBtn_Click.
        /// </summary>
        private long currentStaffId;
        /// <summary>
        /// IDs of the checked records; may be null, which the scope default and the start check
        /// both allow for.
        /// </summary>
        private List<long> staffList_temp;
        /// <summary>
        /// Target folder, prefilled from the insurer's export path and replaced by the folder
        /// picker when it is empty at start.
        /// </summary>
        public string pathBrowser { get; set; }
        /// <summary>
        /// Path of the last file written. It stays null until CreateXML succeeds, so viewPacks does
        /// nothing before then.
        /// </summary>
        public string pathBrowserXML { get; set; }

        public ReactiveCommand<Unit, Unit> startBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }
        public ReactiveCommand<Unit, Unit> viewPacks { get; }
        public Action CloseAction { get; set; }

        /// <summary>
        /// Indexed by month minus one through Month, so month 1 gives the first entry.
        /// </summary>
        private static readonly string[] Monthes = { "Янв", "Фев", "Мрт", "Апр", "Май", "Июн", "Июл", "Авг", "Сен", "Окт", "Нбр", "Дек" };

        public ODV1_CreateXMLViewModel(Window mainWindow, FormsODV_1_2017 odv1Data, long currentStaffId, List<long> staffList_temp)
        {
            try
            {
                _mainWindow = mainWindow;
                this.odv1Data = odv1Data;
                this.currentStaffId = currentStaffId;
                this.staffList_temp = staffList_temp;
                startBtn = ReactiveCommand.Create(startBtn_Click);
                closeBtn = ReactiveCommand.Create(() => CloseAction());
                // The viewer opens only after a pack has been written in this window.
                viewPacks = ReactiveCommand.Create(() => { if (pathBrowserXML != null) _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML); });
                // Default scope: a non-empty checked list gives 2, otherwise a nonzero current ID
                // gives 1, otherwise 0 for all records. For example, checked IDs [5, 7] with
                // current ID 3 give 2.
                switchStaffListDDL = staffList_temp != null && staffList_temp.Any() ? 2 : (currentStaffId != 0 ? 1 : 0);
                // The signing date defaults to today; CreateXML falls back to the form's
                // DateFilling only when the user clears this field.
                DateUnderwriteMaskedEditBox = DateTime.Today;
                // Left null when no insurer folders are set; startBtn_Click then asks for a
                // folder.
                pathBrowser = Options.CurrentInsurerFolders?.exportPath;
                // With no form, the scope, date and folder defaults above still apply, and the
                // display fields stay null.
                if (odv1Data == null) return;
                Code = odv1Data.Code.ToString();
                Year = odv1Data.Year.ToString();
                // Maps TypeInfo 0, 1 and 2 to a name; any value past the array makes
                // ElementAtOrDefault return null, and the ?? turns that into an empty string.
                TypeInfo = odv1Data.TypeInfo == null ? "" : new[] { "Исходная", "Корректирующая", "Отменяющая" }.ElementAtOrDefault(odv1Data.TypeInfo.Value) ?? "";
                // Slot 0 is empty, so TypeForm values 1 to 4 index directly; for example, 3 gives
                // СЗВ-КОРР.
                TypeForm = odv1Data.TypeForm == null ? "" : new[] { "", "СЗВ-СТАЖ", "СЗВ-ИСХ", "СЗВ-КОРР", "ОДВ1" }.ElementAtOrDefault(odv1Data.TypeForm.Value) ?? "";
                Insurer ins = db.Insurer.FirstOrDefault(x => x.ID == odv1Data.InsurerID);
                string reg = (ins?.RegNum ?? "").Replace("-", "");
                // Dashes are removed and the first six characters become the code. For example,
                // "087-001-012345" becomes "087001012345", which gives "087001"; a number shorter
                // than six characters gives an empty code, which startBtn_Click rejects.
                codeTOPFRTextBox = reg.Length >= 6 ? reg.Substring(0, 6) : "";
            }
            catch (Exception ex)
            {
                // The error is logged with the class and method name and is not rethrown, so the
                // window still opens with whatever was set before the failure.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// The checks run in order, and each failure shows a message and returns before any file is
        /// written.
        /// </summary>
        private async void startBtn_Click()
        {
            // Only the trimmed length is checked, so " 087001 " passes.
            if ((codeTOPFRTextBox ?? "").Trim().Length != 6)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Код ТО ПФР должен состоять из 6 цифр!", "Ok", null);
                return;
            }
            // && binds tighter than ||, so this rejects two cases: scope 2 with no checked IDs,
            // and scope 1 with no current record. Scope 0 always passes.
            if (switchStaffListDDL == 2 && (staffList_temp == null || !staffList_temp.Any()) || switchStaffListDDL == 1 && currentStaffId == 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Пустой список сотрудников для формирования! Необходимо выбрать сотрудников!", "Ok", null);
                return;
            }
            if (string.IsNullOrWhiteSpace(pathBrowser))
            {
                // Cancelling the picker leaves the folder empty, which gives the message below.
                pathBrowser = await new OpenFolderDialog { Title = "Выберите папку" }.ShowAsync(_mainWindow);
                if (string.IsNullOrWhiteSpace(pathBrowser))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Необходимо указать каталог, куда будет сохранен файл!", "Ok", null);
                    return;
                }
            }
            try
            {
                // Any exception from CreateXML, including its own "no records" error, becomes the
                // error message; pathBrowserXML changes only on success.
                pathBrowserXML = CreateXML();
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", $"XML-файл успешно сохранен по пути {pathBrowser}!", "Ok", null);
            }
            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "При формировании и сохранении файла произошла ошибка.\r\nКод ошибки: " + ex.Message, "Ok", null);
            }
        }

        /// <summary>
        /// Writes the file and returns its path.
        /// </summary>
        public string CreateXML()
        {
            // Reloads the form by ID together with its payment rows and its rows of special
            // conditions with their codes, since the ОДВ-1 block writes all of them; First throws
            // if the row no longer exists.
            FormsODV_1_2017 odv = db.FormsODV_1_2017.Include(x => x.FormsODV_1_4_2017)
                .Include(x => x.FormsODV_1_5_2017).ThenInclude(x => x.FormsODV_1_5_2017_OUT).First(x => x.ID == odv1Data.ID);
            Insurer ins = db.Insurer.First(x => x.ID == odv.InsurerID);
            string regNum = Utils.ParseRegNum(ins.RegNum);
            // When the parsed current number has ten characters, the old registration number is
            // parsed and used instead.
            if (regNum.Length == 10) regNum = Utils.ParseRegNum(ins.RegNumOld);
            // A null form type is treated as 1.
            byte typeForm = odv.TypeForm ?? 1;
            // Types 1 and 4, and any other value, take the СЗВ-СТАЖ name, which also picks the
            // namespace; type 4 still writes no records.
            string formName = typeForm == 2 ? "СЗВ-ИСХ" : typeForm == 3 ? "СЗВ-КОРР" : "СЗВ-СТАЖ";
            XNamespace ns = "http://пф.рф/ВС/" + formName + "/2017-01-09";
            XNamespace ut = "http://пф.рф/УТ/2017-01-09";
            XNamespace af = "http://пф.рф/АФ";
            // The same GUID goes into the service information and into the file name.
            Guid guid = Guid.NewGuid();

            XElement root = new XElement(ns + "ЭДПФР", new XAttribute(XNamespace.Xmlns + "УТ", ut.NamespaceName), new XAttribute(XNamespace.Xmlns + "АФ", af.NamespaceName));
            // A template that is copied at each place it is used, through new XElement(insurer) or
            // by Add cloning an element that already has a parent, so it can appear in many
            // records.
            XElement insurer = new XElement(ns + "Страхователь", new XElement(ut + "РегНомер", regNum), new XElement(ut + "ИНН", ins.INN ?? ""), new XElement(ut + "КПП", ins.KPP ?? ""), new XElement(ut + "Наименование", ins.NameShort ?? ins.Name ?? ""));
            XElement period = new XElement(ns + "ОтчетныйПериод", new XElement(ns + "Код", odv.Code), new XElement(ns + "Год", odv.Year));

            // Numbers the records from 1 and becomes КоличествоЗЛ of the ОДВ-1 block, except for
            // type 4, which writes the stored StaffCount.
            int count = 0;
            if (typeForm >= 1 && typeForm <= 3)
            {
                List<long> ids = RecordIDs(odv.ID, typeForm);
                // An empty selection throws before anything is written, so no file is created.
                if (ids.Count == 0) throw new InvalidOperationException("В форме нет выбранных записей " + formName + ".");
                List<object> recs = SortRecords(LoadRecords(typeForm, ids)).ToList();
                // СЗВ-СТАЖ is one list of ЗЛ under a common header; СЗВ-ИСХ and СЗВ-КОРР are one
                // element per person.
                XElement list = null;
                // Only СЗВ-СТАЖ records match. The header's type, year and two fee totals come
                // from the first record after sorting, and the period code is written as 0.
                if (recs.FirstOrDefault() is FormsSZV_STAJ_2017 first)
                {
                    list = new XElement(ns + "СЗВ-СТАЖ", new XElement(ns + "Тип", first.TypeInfo ?? 0), new XElement(insurer),
                        new XElement(ns + "ОтчетныйПериод", new XElement(ns + "Код", 0), new XElement(ns + "Год", first.Year)),
                        new XElement(ns + "СВ", new XElement(ns + "НачисленыНаОПС", first.OPSFeeNach), new XElement(ns + "НачисленыПоДТ", first.DopTarFeeNach)));
                    root.Add(list);
                }
                foreach (object rec in recs)
                {
                    // The counter is raised before Record is called, so the first record gets
                    // number 1.
                    count++;
                    (list ?? root).Add(Record(ns, ut, formName, rec, count, insurer, period));
                }
            }

            // ОДВ-1
            XElement odvEl = new XElement(ns + "ОДВ-1", new XElement(ns + "Тип", odv.TypeInfo ?? 0), new XElement(insurer), new XElement(period),
                new XElement(ns + "КоличествоЗЛ", typeForm == 4 ? odv.StaffCount ?? 0 : count),
                new XElement(ns + "Руководитель", new XElement(ns + "Должность", odv.ConfirmDolgn ?? ""),
                    new XElement(ns + "ФИО", new XElement(ut + "Фамилия", odv.ConfirmLastName ?? ""), new XElement(ut + "Имя", odv.ConfirmFirstName ?? ""), new XElement(ut + "Отчество", odv.ConfirmMiddleName ?? ""))),
                new XElement(ns + "ДатаЗаполнения", (DateUnderwriteMaskedEditBox ?? odv.DateFilling).ToString("yyyy-MM-dd")));
            // Column names of the three sum rows written below, in the order of the s_k_0 to s_k_3
            // fields.
            string[] sums = { "ЗадолженностьНаНачало", "Начислено", "Уплачено", "ЗадолженностьНаКонец" };
            // s[k][i] is row k, column i; for example, s[1][2] is s_1_2, which is written as
            // Уплачено under Накопительная.
            decimal?[][] s = { new[] { odv.s_0_0, odv.s_0_1, odv.s_0_2, odv.s_0_3 }, new[] { odv.s_1_0, odv.s_1_1, odv.s_1_2, odv.s_1_3 }, new[] { odv.s_2_0, odv.s_2_1, odv.s_2_2, odv.s_2_3 } };
            string[] kinds = { "Страховая", "Накопительная", "ТарифСВ" };
            for (int k = 0; k < 3; k++)
                odvEl.Add(new XElement(ns + kinds[k], sums.Select((n, i) => new XElement(ns + n, Sum(s[k][i])))));
            // One Уплата element per payment row, in the order of the loaded collection.
            foreach (FormsODV_1_4_2017 u in odv.FormsODV_1_4_2017)
                odvEl.Add(new XElement(ns + "Уплата", new XElement(ns + "Год", u.Year), new XElement(ns + "Страховая", Sum(u.OPS)), new XElement(ns + "Накопительная", Sum(u.NAKOP)), new XElement(ns + "ТарифСВ", Sum(u.DopTar))));
            // The block is written only when there are rows, and its two totals follow all the
            // Основание elements.
            if (odv.FormsODV_1_5_2017.Any())
            {
                XElement dnp = new XElement(ns + "ОснованияДНП");
                foreach (FormsODV_1_5_2017 r in odv.FormsODV_1_5_2017)
                    dnp.Add(new XElement(ns + "Основание", new XElement(ns + "Подразделение", r.Department ?? ""), new XElement(ns + "ПрофессияДолжность", r.Profession ?? ""),
                        new XElement(ns + "Описание", r.VidRabotFakt ?? ""), new XElement(ns + "Документы", r.DocsName ?? ""),
                        new XElement(ns + "КоличествоШтат", r.StaffCountShtat ?? 0), new XElement(ns + "КоличествоФакт", r.StaffCountFakt ?? 0),
                        r.FormsODV_1_5_2017_OUT.Select(o => new XElement(ns + "ОУТ", new XElement(ns + "Код", o.OsobUslTrudaCode ?? ""), new XElement(ns + "ПозицияСписка", o.CodePosition ?? "")))));
                dnp.Add(new XElement(ns + "ВсегоШтат", odv.StaffCountOsobUslShtat ?? 0), new XElement(ns + "ВсегоФакт", odv.StaffCountOsobUslFakt ?? 0));
                odvEl.Add(dnp);
            }
            root.Add(odvEl);
            // Goes last, after the ОДВ-1 block; the time carries its UTC offset.
            root.Add(new XElement(ns + "СлужебнаяИнформация", new XElement(af + "GUID", guid), new XElement(af + "ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"))));

            // The file name is built from the registration number, the trimmed code, today's date
            // and the GUID. startBtn_Click has already checked that the trimmed code has six
            // characters.
            string fileName = $"ПФР_{regNum}_{codeTOPFRTextBox.Trim()}_ОДВ-1_{DateTime.Now:yyyyMMdd}_{guid}.XML";
            string path = Path.Combine(pathBrowser, fileName);
            // UTF8Encoding(false) writes no byte order mark, while the declaration still names
            // UTF-8.
            using (XmlTextWriter writer = new XmlTextWriter(path, new UTF8Encoding(false)) { Formatting = Formatting.Indented })
            {
                new XDocument(new XDeclaration("1.0", "UTF-8", null), root).Save(writer);
            }
            return path;
        }

        /// <summary>
        /// Writes null as zero with two decimals, using the invariant culture so the separator is
        /// always a dot: 1234.5 gives "1234.50", and null gives "0.00".
        /// </summary>
        private static string Sum(decimal? d) => (d ?? 0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// The IDs of the form's records to write: all of them, the current one, or the checked
        /// ones. IDs the list window kept from another form are not the form's and drop out.
        /// </summary>
        private List<long> RecordIDs(long odvId, byte typeForm)
        {
            List<long> all;
            switch (typeForm)
            {
                // Only IDs from the table of the form's type are gathered, so the filters below
                // can never select a record of another type.
                case 2: all = db.FormsSZV_ISH_2017.Where(x => x.FormsODV_1_2017_ID == odvId).Select(x => x.ID).ToList(); break;
                case 3: all = db.FormsSZV_KORR_2017.Where(x => x.FormsODV_1_2017_ID == odvId).Select(x => x.ID).ToList(); break;
                default: all = db.FormsSZV_STAJ_2017.Where(x => x.FormsODV_1_2017_ID == odvId).Select(x => x.ID).ToList(); break;
            }
            // Keeps at most the current ID; if that record belongs to another form the result is
            // empty, and CreateXML throws.
            if (switchStaffListDDL == 1) return all.Where(x => x == currentStaffId).ToList();
            // The intersection keeps database order; sorting happens later in SortRecords.
            if (switchStaffListDDL == 2) return all.Where(x => staffList_temp.Contains(x)).ToList();
            return all;
        }

        /// <summary>
        /// Eagerly loads the person, the monthly rows, the special-evaluation codes and the service
        /// periods with their privilege rows, all of which Record and Staj read. The results are
        /// returned as objects so one list can hold any of the three types.
        /// </summary>
        private List<object> LoadRecords(byte typeForm, List<long> ids)
        {
            switch (typeForm)
            {
                case 2:
                    return db.FormsSZV_ISH_2017.Include(x => x.Staff).Include(x => x.FormsSZV_ISH_4_2017)
                        .Include(x => x.FormsSZV_ISH_7_2017).ThenInclude(x => x.SpecOcenkaUslTruda).Include(x => x.StajOsn).ThenInclude(x => x.StajLgot)
                        .Where(x => ids.Contains(x.ID)).ToList<object>();
                case 3:
                    return db.FormsSZV_KORR_2017.Include(x => x.Staff).Include(x => x.FormsSZV_KORR_4_2017)
                        .Include(x => x.FormsSZV_KORR_5_2017).ThenInclude(x => x.SpecOcenkaUslTruda).Include(x => x.StajOsn).ThenInclude(x => x.StajLgot)
                        .Where(x => ids.Contains(x.ID)).ToList<object>();
                default:
                    return db.FormsSZV_STAJ_2017.Include(x => x.Staff).Include(x => x.FormsSZV_STAJ_4_2017).Include(x => x.StajOsn).ThenInclude(x => x.StajLgot)
                        .Where(x => ids.Contains(x.ID)).ToList<object>();
            }
        }

        /// <summary>
        /// The records come as plain objects of three entity types, so Staff is read by reflection;
        /// each of the three types has that property loaded by LoadRecords.
        /// </summary>
        private static Staff StaffOf(object rec) => (Staff)rec.GetType().GetProperty("Staff").GetValue(rec);

        /// <summary>
        /// Sorting choice 0 orders the records by full name, 1 by insurance number.
        /// </summary>
        private IEnumerable<object> SortRecords(List<object> recs)
        {
            if (sortingDDL == 1) return recs.OrderBy(r => StaffOf(r).InsuranceNumber);
            // ThenBy breaks ties, so two people with the same last name are ordered by first name
            // and then by middle name.
            return recs.OrderBy(r => StaffOf(r).LastName).ThenBy(r => StaffOf(r).FirstName).ThenBy(r => StaffOf(r).MiddleName);
        }

        /// <summary>
        /// For a СЗВ-СТАЖ record, this returns the ЗЛ element, which goes into the shared list. For
        /// СЗВ-ИСХ and СЗВ-КОРР it returns a separate form element carrying its own copy of the
        /// insurer.
        /// </summary>
        private XElement Record(XNamespace ns, XNamespace ut, string formName, object rec, int num, XElement insurer, XElement period)
        {
            Staff st = StaffOf(rec);
            // Names are trimmed and upper-cased, and the СНИЛС is built from the insurance and
            // control numbers.
            XElement zl = new XElement(ns + "ЗЛ", new XElement(ns + "НомерП", num),
                new XElement(ns + "ФИО", new XElement(ut + "Фамилия", (st.LastName ?? "").Trim().ToUpper()), new XElement(ut + "Имя", (st.FirstName ?? "").Trim().ToUpper()), new XElement(ut + "Отчество", (st.MiddleName ?? "").Trim().ToUpper())),
                new XElement(ns + "СНИЛС", Utils.ParseSNILS(st.InsuranceNumber, st.ControlNumber)));
            XElement el = new XElement(ns + formName, new XElement(ns + "НомерВпачке", num), new XElement(insurer));
            ICollection<StajOsn> staj;
            switch (rec)
            {
                case FormsSZV_STAJ_2017 sz:
                    // A person of the СЗВ-СТАЖ list: dismissal, periods of service and payments
                    // are under its ЗЛ.
                    if (sz.Dismissed) zl.Add(DismissDate(ns, sz.StajOsn));
                    // Service periods are written in order of their line Number, whatever order
                    // they were loaded in.
                    foreach (StajOsn osn in sz.StajOsn.OrderBy(x => x.Number))
                        zl.Add(Staj(ns, osn));
                    foreach (FormsSZV_STAJ_4_2017 u in sz.FormsSZV_STAJ_4_2017)
                        zl.Add(new XElement(ns + "Уплата", new XElement(ns + "Период", new XElement(ns + "С", u.DNPO_DateFrom?.ToString("yyyy-MM-dd")), new XElement(ns + "По", u.DNPO_DateTo?.ToString("yyyy-MM-dd"))), new XElement(ns + "Уплачено", u.DNPO_Fee == true ? 1 : 0)));
                    return zl;
                case FormsSZV_ISH_2017 ish:
                    // The ФИО and СНИЛС taken from zl already have a parent, so Add copies them
                    // into el and zl itself is not used for this type.
                    el.Add(new XElement(ns + "ОтчетныйПериод", new XElement(ns + "Код", ish.Code), new XElement(ns + "Год", ish.Year)), zl.Element(ns + "ФИО"), zl.Element(ns + "СНИЛС"));
                    // Dismissed is compared with true here because this type allows null; the
                    // other two types test it directly.
                    if (ish.Dismissed == true) el.Add(DismissDate(ns, ish.StajOsn));
                    el.Add(Contract(ns, ish.ContractType, ish.ContractNum, ish.ContractDate, ish.DopTarCode));
                    // One payment period per monthly row, carrying the code of its payer category.
                    el.Add(new XElement(ns + "Выплаты", ish.FormsSZV_ISH_4_2017.Select(p => Payment(ns, p.Month, p.PlatCategory?.Code, p.SumFeePFR, p.BaseALL, p.BaseGPD, p.SumPrevBaseALL, p.SumPrevBaseGPD))));
                    el.Add(new XElement(ns + "Начисления", new XElement(ns + "СВстрахователя", Sum(ish.SumFeePFR_Insurer)), new XElement(ns + "СВизЗаработка", Sum(ish.SumFeePFR_Staff)),
                        new XElement(ns + "СВпоТарифу", Sum(ish.SumFeePFR_Tar)), new XElement(ns + "СВпоДопТарифу", Sum(ish.SumFeePFR_TarDop)), new XElement(ns + "Страховая", Sum(ish.SumFeePFR_Strah)),
                        new XElement(ns + "Накопительная", Sum(ish.SumFeePFR_Nakop)), new XElement(ns + "СВпоТарифуНеПревышающие", Sum(ish.SumFeePFR_Base))));
                    el.Add(new XElement(ns + "Уплата", new XElement(ns + "Страховая", Sum(ish.SumPayPFR_Strah)), new XElement(ns + "Накопительная", Sum(ish.SumPayPFR_Nakop))));
                    el.Add(new XElement(ns + "ВыплатыДТ", ish.FormsSZV_ISH_7_2017.Select(p => new XElement(ns + "Период", new XElement(ns + "Месяц", Month(p.Month)),
                        new XElement(ns + "КодСОУТ", p.SpecOcenkaUslTruda?.Code ?? ""), new XElement(ns + "ДопТарифП1", Sum(p.s_1_0)), new XElement(ns + "ДопТарифП2_18", Sum(p.s_1_1))))));
                    staj = ish.StajOsn;
                    break;
                case FormsSZV_KORR_2017 korr:
                    XElement korrPeriod = new XElement(ns + "КорректируемыйПериод", new XElement(ns + "ОтчетныйПериод", new XElement(ns + "Код", korr.CodeKorr), new XElement(ns + "Год", korr.YearKorr)),
                        new XElement(ns + "Страхователь", new XElement(ut + "РегНомер", korr.RegNumKorr ?? ""), new XElement(ut + "ИНН", korr.INNKorr ?? ""), new XElement(ut + "КПП", korr.KPPKorr ?? ""), new XElement(ut + "Наименование", korr.ShortNameKorr ?? "")));
                    // Unlike СЗВ-ИСХ, the whole ЗЛ element, including its sequence number, goes
                    // into the corrective form.
                    el.Add(new XElement(ns + "ОтчетныйПериод", new XElement(ns + "Код", korr.Code), new XElement(ns + "Год", korr.Year)), new XElement(ns + "Тип", korr.TypeInfo ?? 0), korrPeriod, zl);
                    if (korr.Dismissed) el.Add(DismissDate(ns, korr.StajOsn));
                    el.Add(new XElement(ns + "ДанныеЗЛ", new XElement(ns + "Категория", korr.PlatCategory?.Code ?? ""), Contract(ns, korr.ContractType, korr.ContractNum, korr.ContractDate, korr.DopTarCode)));
                    el.Add(korr.FormsSZV_KORR_4_2017.Select(p => new XElement(ns + "Суммы", new XElement(ns + "Месяц", Month(p.Month)),
                        new XElement(ns + "Выплаты", new XElement(ns + "СуммаВыплат", Sum(p.SumFeePFR)), new XElement(ns + "НеПревышающие", new XElement(ns + "Всего", Sum(p.BaseALL)), new XElement(ns + "ПоГПД", Sum(p.BaseGPD))),
                            new XElement(ns + "Превышающие", new XElement(ns + "Всего", Sum(p.SumPrevBaseALL)), new XElement(ns + "ПоГПД", Sum(p.SumPrevBaseGPD)))),
                        new XElement(ns + "ДоначисленоСВ", new XElement(ns + "СВстрахователя", Sum(p.SumFeeBefore2001Insurer)), new XElement(ns + "СВизЗаработка", Sum(p.SumFeeBefore2001Staff)),
                            new XElement(ns + "Страховая", Sum(p.SumFeeAfter2001STRAH)), new XElement(ns + "Накопительная", Sum(p.SumFeeAfter2001NAKOP)), new XElement(ns + "СВпоТарифу", Sum(p.SumFeeTarSV))),
                        new XElement(ns + "Уплата", new XElement(ns + "Страховая", Sum(p.SumPaySTRAH)), new XElement(ns + "Накопительная", Sum(p.SumPayNAKOP))))));
                    el.Add(korr.FormsSZV_KORR_5_2017.Select(p => new XElement(ns + "ВыплатыДТ", new XElement(ns + "Месяц", Month(p.Month)),
                        new XElement(ns + "КодСОУТ", p.SpecOcenkaUslTruda?.Code ?? ""), new XElement(ns + "ДопТарифП1", Sum(p.s_0)), new XElement(ns + "ДопТарифП2_18", Sum(p.s_1)))));
                    staj = korr.StajOsn;
                    break;
                default:
                    return el;
            }
            // For СЗВ-ИСХ and СЗВ-КОРР, the service periods come after all other content.
            foreach (StajOsn osn in staj.OrderBy(x => x.Number))
                el.Add(Staj(ns, osn));
            return el;
        }

        /// <summary>
        /// A null or out-of-range month makes the comparison false and gives an empty string; for
        /// example, 3 gives "Мрт".
        /// </summary>
        private static string Month(byte? m) => m >= 1 && m <= 12 ? Monthes[m.Value - 1] : "";

        /// <summary>
        /// Uses the latest non-null end date among the periods; if no period has one,
        /// DefaultIfEmpty supplies today.
        /// </summary>
        private static XElement DismissDate(XNamespace ns, IEnumerable<StajOsn> staj) =>
            new XElement(ns + "ДатаУвольнения", staj.Where(x => x.DateEnd != null).Select(x => x.DateEnd).DefaultIfEmpty(DateTime.Today).Max()?.ToString("yyyy-MM-dd"));

        /// <summary>
        /// Returned as a list so a single Add places every element. Договор is always present, with
        /// a null type written as 0; Реквизиты appears only when a number or a date exists, and
        /// КодДТ only when its code is non-empty.
        /// </summary>
        private static List<XElement> Contract(XNamespace ns, byte? type, string num, DateTime? date, string dopTarCode)
        {
            List<XElement> els = new List<XElement> { new XElement(ns + "Договор", type ?? 0) };
            if (!string.IsNullOrEmpty(num) || date != null)
                els.Add(new XElement(ns + "Реквизиты", new XElement(ns + "Номер", num ?? ""), new XElement(ns + "Дата", date?.ToString("yyyy-MM-dd"))));
            if (!string.IsNullOrEmpty(dopTarCode)) els.Add(new XElement(ns + "КодДТ", dopTarCode));
            return els;
        }

        /// <summary>
        /// Any extra elements passed through more are appended after Превышающие; the call above
        /// passes none.
        /// </summary>
        private static XElement Payment(XNamespace ns, byte? month, string category, decimal? sum, decimal? baseAll, decimal? baseGpd, decimal? prevAll, decimal? prevGpd, params XElement[] more) =>
            new XElement(ns + "Период", new XElement(ns + "Месяц", Month(month)), new XElement(ns + "Категория", category ?? ""), new XElement(ns + "СуммаВыплат", Sum(sum)),
                new XElement(ns + "НеПревышающие", new XElement(ns + "Всего", Sum(baseAll)), new XElement(ns + "ПоГПД", Sum(baseGpd))),
                new XElement(ns + "Превышающие", new XElement(ns + "Всего", Sum(prevAll)), new XElement(ns + "ПоГПД", Sum(prevGpd))), more);

        /// <summary>
        /// One period of service with its special conditions, by the codes of the dictionaries.
        /// </summary>
        private static XElement Staj(XNamespace ns, StajOsn osn)
        {
            XElement el = new XElement(ns + "СтажевыйПериод", new XElement(ns + "НомерСтроки", osn.Number),
                new XElement(ns + "Период", new XElement(ns + "С", osn.DateBegin?.ToString("yyyy-MM-dd")), new XElement(ns + "По", osn.DateEnd?.ToString("yyyy-MM-dd"))));
            // BEZR is written as a category element only when CodeBEZR is true; null and false
            // both omit it.
            if (osn.CodeBEZR == true) el.Add(new XElement(ns + "КатегорияЗЛ", "БЕЗР"));
            foreach (StajLgot lg in osn.StajLgot.OrderBy(x => x.Number))
            {
                XElement l = new XElement(ns + "ЛьготныйСтаж", new XElement(ns + "НомерСтроки", lg.Number));
                // LINQ to XML skips null content, so the coefficient element appears only when a
                // coefficient is set.
                if (lg.TerrUsl != null) l.Add(new XElement(ns + "ТУ", new XElement(ns + "Основание", lg.TerrUsl.Code), lg.TerrUslKoef == null ? null : new XElement(ns + "Коэффициент", Sum(lg.TerrUslKoef))));
                // The list position comes from KodVred_2 if it is set, otherwise from KodVred_3,
                // and it is omitted when both are null.
                if (lg.OsobUslTruda != null)
                    l.Add(new XElement(ns + "ОУТ", new XElement(ns + "Код", lg.OsobUslTruda.Code), lg.KodVred_2 != null ? new XElement(ns + "ПозицияСписка", lg.KodVred_2.Code) : lg.KodVred_3 != null ? new XElement(ns + "ПозицияСписка", lg.KodVred_3.Code) : null));
                // The calendar block is written only when Strah1Param is set, with a missing day
                // count written as 0.
                if (lg.IschislStrahStajOsn != null)
                    l.Add(new XElement(ns + "ИС", new XElement(ns + "Основание", lg.IschislStrahStajOsn.Code),
                        lg.Strah1Param == null ? null : new XElement(ns + "ВыработкаКалендарная", new XElement(ns + "ВсеМесяцы", lg.Strah1Param), new XElement(ns + "ВсеДни", lg.Strah2Param ?? 0))));
                if (lg.IschislStrahStajDop != null) l.Add(new XElement(ns + "ДопСведенияИС", lg.IschislStrahStajDop.Code));
                // Hours and minutes follow the same rule: written only when the hour value is set,
                // with missing minutes written as 0.
                if (lg.UslDosrNazn != null)
                    l.Add(new XElement(ns + "ВЛ", new XElement(ns + "Основание", lg.UslDosrNazn.Code),
                        lg.UslDosrNazn1Param == null ? null : new XElement(ns + "ВыработкаВчасах", new XElement(ns + "Часы", lg.UslDosrNazn1Param), new XElement(ns + "Минуты", lg.UslDosrNazn2Param ?? 0))));
                el.Add(l);
            }
            return el;
        }

        #region Properties
        /// <summary>
        /// Each item's index equals the switchStaffListDDL value it selects: 0 for all records, 1
        /// for the current one, 2 for the checked ones.
        /// </summary>
        public List<string> switchStaffList { get; } = new List<string> { "По всем записям", "По текущей записи", "По выделенным записям" };
        /// <summary>
        /// Each item's index equals the sortingDDL value that SortRecords tests.
        /// </summary>
        public List<string> sortingDDLItems { get; } = new List<string> { "По ФИО", "По страховому номеру" };

        /// <summary>
        /// The setters raise OnPropertyChanged so the bound controls follow changes made in code,
        /// such as the default scope set in the constructor.
        /// </summary>
        private int _switchStaffListDDL, _sortingDDL;
        public int switchStaffListDDL { get => _switchStaffListDDL; set { _switchStaffListDDL = value; OnPropertyChanged(nameof(switchStaffListDDL)); } }
        public int sortingDDL { get => _sortingDDL; set { _sortingDDL = value; OnPropertyChanged(nameof(sortingDDL)); } }
        private DateTime? _DateUnderwriteMaskedEditBox;
        public DateTime? DateUnderwriteMaskedEditBox { get => _DateUnderwriteMaskedEditBox; set { _DateUnderwriteMaskedEditBox = value; OnPropertyChanged(nameof(DateUnderwriteMaskedEditBox)); } }
        private string _codeTOPFRTextBox;
        public string codeTOPFRTextBox { get => _codeTOPFRTextBox; set { _codeTOPFRTextBox = value; OnPropertyChanged(nameof(codeTOPFRTextBox)); } }
        /// <summary>
        /// These four display strings are set only by the constructor and stay null when no form is
        /// given.
        /// </summary>
        public string Code { get; set; }
        public string Year { get; set; }
        public string TypeInfo { get; set; }
        public string TypeForm { get; set; }
        #endregion
    }
}
