/*
 * Builds the SPW-2 document for CreateXmlPackBaseViewModel to save. CreateDocument loads the
 * insurer and its SPW-2 forms with their staff, category, info type and service periods. It
 * narrows them by the chosen scope and orders them by surname and year. It then builds an
 * inventory element followed by one element per form, wraps them in the file header, and names the
 * file from the latest year, the registration number and the pack number. The document declares
 * windows-1251, which the base class uses when writing.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PU.ViewModels
{
    /// <summary>
    /// Writes the SPW-2 forms of the current employee, of the employees selected in the list, or of
    /// all the insurer's employees into one ФайлПФР pack, one
    /// СВЕДЕНИЯ_О_СТРАХОВОМ_СТАЖЕ_ЗЛ_ДЛЯ_УСТАНОВЛЕНИЯ_ПЕНСИИ per form with its service periods.
    /// </summary>
    public class CreateXmlPack_SPW2_2014ViewModel : CreateXmlPackBaseViewModel
    {
        /// <summary>
        /// Employee that the first scope choice filters by.
        /// </summary>
        private readonly long currentStaffId;
        /// <summary>
        /// Employees for the second scope choice; the value may be null, and then no forms are
        /// selected.
        /// </summary>
        private readonly List<long> staffList_temp;

        protected override string FormName => "СПВ-2";

        public List<string> StaffChoice { get; } = new List<string> { "Текущий сотрудник", "Выделенные сотрудники", "Все сотрудники" };
        private int _StaffChoiceIndex;
        public int StaffChoiceIndex { get => _StaffChoiceIndex; set { _StaffChoiceIndex = value; OnPropertyChanged(nameof(StaffChoiceIndex)); } }

        public CreateXmlPack_SPW2_2014ViewModel(Window mainWindow, long currentStaffId = 0, List<long> staffList = null) : base(mainWindow)
        {
            this.currentStaffId = currentStaffId;
            staffList_temp = staffList;
            // More than one selected employee starts on the second choice; otherwise the window
            // starts on the current employee.
            StaffChoiceIndex = staffList != null && staffList.Count > 1 ? 1 : 0;
        }

        /// <summary>The window keeps its folder and office code when it closes.</summary>
        public void SavePackNumOnClose() => SaveSettings();

        protected override (XDocument doc, string fileName) CreateDocument(int packNum)
        {
            using var db = new pu6Entities();
            // First throws when the insurer Options.InsID isn't found; SaveBtn_Click catches the
            // exception and shows its message.
            var ins = db.Insurer.First(x => x.ID == Options.InsID);
            // A form counts when it or its employee belongs to the insurer. AsNoTracking reads the
            // rows without change tracking, since nothing is saved back.
            var forms = db.FormsSPW2.AsNoTracking().Include(x => x.Staff).Include(x => x.TypeInfo).Include(x => x.PlatCategory)
                .Include(x => x.StajOsn).Where(x => x.InsurerID == ins.ID || x.Staff.InsurerID == ins.ID);
            // Index 0 is the current employee and 1 the selected list; any other index keeps all
            // of the insurer's forms.
            forms = StaffChoiceIndex switch
            {
                0 => forms.Where(x => x.StaffID == currentStaffId),
                1 => forms.Where(x => staffList_temp != null && staffList_temp.Contains(x.StaffID)),
                _ => forms,
            };
            var list = forms.OrderBy(x => x.Staff.LastName).ThenBy(x => x.Year).ToList();
            // With nothing to write, this exception reaches SaveBtn_Click, so no file is made and
            // the pack number stays as it was.
            if (!list.Any()) throw new InvalidOperationException("Нет форм СПВ-2 для записи.");
            // Built with the IDs of every service period in the pack and used only to write each
            // period's element, ordered by Number, with a missing Number passed as 0.
            var stajWriter = new FormsRSW1_2014.CreateXmlPack_RSW2014ViewModel(list.SelectMany(x => x.StajOsn).Select(x => x.ID).ToList());

            string regNum = Utils.ParseRegNum(ins.RegNum);
            // Example: forms for two different years put the later year into the file name.
            short year = list.Max(x => x.Year);
            // The pack number is padded to five digits, so 7 becomes 00007, both here and in
            // НомерПачки.
            string fileName = String.Format("PFR-700-Y-{0}-ORG-{1}-DCK-{2}-DPT-000000-DCK-00000.XML", year, regNum, packNum.ToString().PadLeft(5, '0'));
            string date = DateTime.Today.ToString("dd.MM.yyyy");
            // Organisations use the short name and then the full name; other payers use
            // InsurerName. A null result becomes empty.
            string nameShort = (ins.TypePayer == 0 ? ins.NameShort ?? ins.Name : InsurerName(ins)) ?? "";

            // Null content, such as an empty КПП, is skipped by XElement, so the element is left
            // out rather than written empty.
            var pack = new XElement("ПачкаВходящихДокументов",
                new XElement("ВХОДЯЩАЯ_ОПИСЬ",
                    new XElement("НомерВпачке", 1),
                    new XElement("ТипВходящейОписи", "ОПИСЬ ПАЧКИ"),
                    new XElement("СоставительПачки",
                        new XElement("НалоговыйНомер", new XElement("ИНН", ins.INN ?? ""), string.IsNullOrEmpty(ins.KPP) ? null : new XElement("КПП", ins.KPP)),
                        new XElement("НаименованиеКраткое", nameShort.ToUpper()),
                        new XElement("РегистрационныйНомер", regNum)),
                    new XElement("НомерПачки", new XElement("Основной", packNum.ToString().PadLeft(5, '0'))),
                    new XElement("СоставДокументов",
                        new XElement("Количество", 1),
                        new XElement("НаличиеДокументов",
                            new XElement("ТипДокумента", "СВЕДЕНИЯ_О_СТРАХОВОМ_СТАЖЕ_ЗЛ_ДЛЯ_УСТАНОВЛЕНИЯ_ПЕНСИИ"),
                            new XElement("Количество", list.Count))),
                    new XElement("ДатаСоставления", date)));
            // The inventory is number 1 in the pack, so ++num numbers the forms from 2: three
            // forms get 2, 3 and 4.
            int num = 1;
            foreach (var f in list)
            {
                // A form without an info type is written as ИСХОДНАЯ.
                string infoType = f.TypeInfo?.Name?.ToUpper() ?? "ИСХОДНАЯ";
                pack.Add(new XElement("СВЕДЕНИЯ_О_СТРАХОВОМ_СТАЖЕ_ЗЛ_ДЛЯ_УСТАНОВЛЕНИЯ_ПЕНСИИ",
                    new XElement("НомерВпачке", ++num),
                    new XElement("ТипСведений", infoType),
                    new XElement("РегистрационныйНомер", regNum),
                    new XElement("НаименованиеКраткое", nameShort.ToUpper()),
                    new XElement("КодКатегории", f.PlatCategory?.Code ?? ""),
                    new XElement("ОтчетныйПериод", new XElement("Квартал", f.Quarter), new XElement("Год", f.Year)),
                    f.YearKorr.HasValue ? new XElement("КорректируемыйОтчетныйПериод", new XElement("Квартал", f.QuarterKorr ?? 0), new XElement("Год", f.YearKorr)) : null,
                    new XElement("СтраховойНомер", Utils.ParseSNILS(f.Staff.InsuranceNumber, (short?)f.Staff.ControlNumber)),
                    new XElement("ФИО",
                        new XElement("Фамилия", (f.Staff.LastName ?? "").ToUpper()),
                        new XElement("Имя", (f.Staff.FirstName ?? "").ToUpper()),
                        string.IsNullOrEmpty(f.Staff.MiddleName) ? null : new XElement("Отчество", f.Staff.MiddleName.ToUpper())),
                    new XElement("НачисленыСтраховыеВзносыОПС", f.ExistsInsurOPS == 1 ? "ДА" : "НЕТ"),
                    new XElement("УплаченыДополнительныеСтраховыеВзносы", f.ExistsInsurDop == 1 ? "ДА" : "НЕТ"),
                    f.StajOsn.OrderBy(x => x.Number).Select(o => stajWriter.createStajElement(o, (int)(o.Number ?? 0))),
                    new XElement("ДатаЗаполнения", f.DateFilling.ToString("dd.MM.yyyy"))));
            }
            // The encoding declared here is the one SaveBtn_Click uses to write the file.
            var doc = new XDocument(new XDeclaration("1.0", "windows-1251", null),
                new XElement("ФайлПФР",
                    new XElement("ИмяФайла", fileName),
                    new XElement("ЗаголовокФайла",
                        new XElement("ВерсияФормата", "07.00"),
                        new XElement("ТипФайла", "ВНЕШНИЙ"),
                        new XElement("ПрограммаПодготовкиДанных", new XElement("НазваниеПрограммы", "ДОКУМЕНТЫ ПУ")),
                        new XElement("ИсточникДанных", "СТРАХОВАТЕЛЬ")),
                    pack));
            return (doc, fileName);
        }
    }
}
