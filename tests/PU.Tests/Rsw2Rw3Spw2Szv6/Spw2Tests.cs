/*
 * Covers SPW-2 forms, the service record for setting a pension, through the headless list and
 * editor. NewForm adds a form for 2014, quarter 3, with a composite date, contributions flag and
 * payer category, leaving saving to the caller. One test saves and reopens the form, adds a
 * service period and gives it special conditions directly in the database, then exports and reads
 * the cp1251 XML. The other saves the same form twice, the second time without a date, and expects
 * both refusals.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Avalonia.Headless.XUnit;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsSPW2_2014;
using Xunit;

namespace PU.Tests.Rsw2Rw3Spw2Szv6
{
    [Collection("PU database")]
    public class Spw2Tests
    {
        private static SPW2_EditViewModel NewForm(SPW2_List list, out SPW2_Edit edit)
        {
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.AddBtn);
            edit = Rsw2Rw3Spw2Szv6Db.Dialog<SPW2_Edit>(list);
            var evm = (SPW2_EditViewModel)edit.DataContext;
            evm.SelectedYear = evm.Years.First(x => x.Year == 2014);
            evm.SelectedQuarter = evm.Quarters.First(x => x.Kvartal == 3);
            evm.DateComposite = new DateTime(2014, 5, 1);
            evm.ExistsInsurOPS = true;
            Rsw2Rw3Spw2Szv6Db.Run(evm.SelectPlatCategoryCommand);
            // PickCategory handles the category dictionary that SelectPlatCategoryCommand opens
            // over the editor.
            Rsw2Rw3Spw2Szv6Db.PickCategory(edit);
            return evm;
        }

        [AvaloniaFact]
        public void FormIsSavedShownAgainAndWrittenToXml()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            var list = Rsw2Rw3Spw2Szv6Db.Menu<SPW2_List>("SPW2_List");
            // The freshly created database holds one employee, who appears as the only row of
            // Table1.
            Assert.Equal("Иванов Иван Иванович", list.vm.Table1.Single().FIO);
            var evm = NewForm(list, out _);
            Rsw2Rw3Spw2Szv6Db.Run(evm.SaveCommand);
            Assert.Single(list.vm.Table2);

            list = Rsw2Rw3Spw2Szv6Db.Menu<SPW2_List>("SPW2_List");
            var row = list.vm.Table2.Single();
            Assert.Equal("НР", row.PlatCategory);
            list.vm.Table2_Selected = row;
            list.vm.EditBtn2_Click();
            evm = (SPW2_EditViewModel)Rsw2Rw3Spw2Szv6Db.Dialog<SPW2_Edit>(list).DataContext;
            Assert.True(evm.ExistsInsurOPS);
            Assert.Equal(new DateTime(2014, 5, 1), evm.DateComposite);
            Rsw2Rw3Spw2Szv6Db.Run(list.vm.StajBtn);
            // A service period covering 1 Jul–30 Sep 2014 is added, creating the StajLgot row
            // edited next.
            Rsw2Rw3Spw2Szv6Db.AddPeriod(list, 1, new DateTime(2014, 7, 1), new DateTime(2014, 9, 30));
            using (var db = new pu6Entities())
            {
                var lg = db.StajLgot.Single();
                lg.TerrUsl = new TerrUsl { Code = "РКС", Name = "Районы Крайнего Севера" };
                (lg.TerrUslKoef, lg.Strah1Param, lg.Strah2Param) = (1.8m, 3, 0);
                db.SaveChanges();
            }

            Rsw2Rw3Spw2Szv6Db.Run(list.vm.CreateXML);
            var pack = Rsw2Rw3Spw2Szv6Db.Dialog<CreateXmlPack_SPW2_2014>(list);
            pack.vm.pathBrowser = Rsw2Rw3Spw2Szv6Db.Dir;
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");   // as the program runs (App)
            Rsw2Rw3Spw2Szv6Db.Run(pack.vm.SaveBtn);
            // The previous culture is restored at once, so later tests in the process keep their
            // own formatting.
            System.Globalization.CultureInfo.CurrentCulture = culture;
            Assert.StartsWith("Файл сохранен", Rsw2Rw3Spw2Szv6Db.Message(pack));
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // The file is read as cp1251 after registering the code-page provider, then parsed
            // from the text.
            var doc = XDocument.Parse(File.ReadAllText(pack.vm.pathBrowserXML, Encoding.GetEncoding(1251)));
            var sv = doc.Descendants("СВЕДЕНИЯ_О_СТРАХОВОМ_СТАЖЕ_ЗЛ_ДЛЯ_УСТАНОВЛЕНИЯ_ПЕНСИИ").Single();
            Assert.Equal("ИВАНОВ", sv.Element("ФИО").Element("Фамилия").Value);
            Assert.Equal("ДА", sv.Element("НачисленыСтраховыеВзносыОПС").Value);
            // The end date is written day-first with dots, as the ru-RU save produces it.
            Assert.Equal("30.09.2014", sv.Element("СтажевыйПериод").Element("ДатаКонцаПериода").Value);
            Assert.Equal("1", sv.Element("СтажевыйПериод").Element("КоличествоЛьготныхСоставляющих").Value);
            var osob = sv.Element("СтажевыйПериод").Element("ЛьготныйСтаж").Element("ОсобенностиУчета");
            Assert.Equal("1.80", osob.Element("ТерриториальныеУсловия").Element("Коэффициент").Value);
            Assert.Equal("3", osob.Element("ИсчисляемыйСтаж").Element("ВыработкаКалендарная").Element("ВсеМесяцы").Value);
        }

        [AvaloniaFact]
        public void SameFormTwiceOrWithoutDateIsRefused()
        {
            Rsw2Rw3Spw2Szv6Db.Create();
            var list = Rsw2Rw3Spw2Szv6Db.Menu<SPW2_List>("SPW2_List");
            Rsw2Rw3Spw2Szv6Db.Run(NewForm(list, out _).SaveCommand);

            var evm = NewForm(list, out var edit);
            // Clearing the date adds a second refusal on top of the duplicate of the form saved
            // above.
            evm.DateComposite = null;
            Rsw2Rw3Spw2Szv6Db.Run(evm.SaveCommand);
            string msgs = "";
            while (edit.OwnedWindows.OfType<PU.Views.MessageBox.MessageBoxFrm>().Any()) msgs += Rsw2Rw3Spw2Szv6Db.Message(edit) + "\n";
            Assert.Contains("Необходимо указать предполагаемую дату установления трудовой пенсии", msgs);
            Assert.Contains("Нарушение уникальности", msgs);
            // The editor stays open after the refusal, and storage still holds only the first
            // form.
            Assert.True(edit.IsVisible);
            using var db = new pu6Entities();
            Assert.Single(db.FormsSPW2);
        }
    }
}
