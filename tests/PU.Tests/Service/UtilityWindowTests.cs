using System;
using System.IO;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.ViewModels.Service;
using Xunit;

namespace PU.Tests.Service
{
    [Collection("Service windows")]
    public class UtilityWindowTests
    {
        private const string Efs1 = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ЭДПФР xmlns=""http://пф.рф/ЕФС-1/2022-09-22"">
  <ЕФС-1>
    <Страхователь><РегНомер>087-123-456789</РегНомер><Наименование>ООО Ромашка</Наименование><ИНН>7700000001</ИНН><КПП>770001001</КПП></Страхователь>
    <СЗВ-ТД>
      <ЗЛ>
        <ФИО><Фамилия>Иванов</Фамилия><Имя>Иван</Имя><Отчество>Иванович</Отчество></ФИО>
        <СНИЛС>112-233-445 95</СНИЛС>
        <ТрудоваяДеятельность>
          <Мероприятие><UUID>5d1f2c3a-1111-4222-8333-444455556666</UUID><Дата>2023-02-01</Дата><Вид>1</Вид><Должность>Бухгалтер</Должность></Мероприятие>
        </ТрудоваяДеятельность>
      </ЗЛ>
    </СЗВ-ТД>
    <Руководитель><Должность>Директор</Должность><ФИО><Фамилия>Петров</Фамилия><Имя>Петр</Имя></ФИО></Руководитель>
    <ДатаЗаполнения>2023-02-10</ДатаЗаполнения>
  </ЕФС-1>
</ЭДПФР>";

        // The layout EFS_CreateXml writes: the ЗЛ holds its own СЗВ-ТД.
        private const string Efs1Own = @"<ЭДСФР xmlns=""http://пф.рф/ЕФС-1/2022-09-22""><ЕФС-1>
  <Страхователь><РегНомер>087123456789</РегНомер><Наименование>ООО Ромашка</Наименование></Страхователь>
  <СЗВ><ЗЛ><СНИЛС>112-233-445 95</СНИЛС><ФИО><Фамилия>Иванов</Фамилия><Имя>Иван</Имя></ФИО>
    <СЗВ-ТД><ТД><Мероприятие><UUID>6d1f2c3a-1111-4222-8333-444455556666</UUID><Дата>2023-03-01</Дата><Вид>2</Вид><Должность>Кассир</Должность></Мероприятие></ТД></СЗВ-ТД>
    <СЗВ-СТАЖ><ОтчетныйПериод>2022</ОтчетныйПериод><Тип>1</Тип><СтажевыйПериод><Период><С>2022-01-01</С><По>2022-12-31</По></Период></СтажевыйПериод></СЗВ-СТАЖ>
  </ЗЛ></СЗВ>
  <ДСВ><Год>2023</Год><НомерВГоду>1</НомерВГоду><ПлатежноеПоручение><Номер>77</Номер><Дата>2023-03-05</Дата><ДатаИсполнения>2023-03-06</ДатаИсполнения></ПлатежноеПоручение>
    <ЗЛ><СНИЛС>112-233-445 95</СНИЛС><ФИО><Фамилия>Иванов</Фамилия><Имя>Иван</Имя></ФИО><ВзносыРаботника>1200.50</ВзносыРаботника></ЗЛ></ДСВ>
  <ДатаЗаполнения>2023-03-10</ДатаЗаполнения>
</ЕФС-1></ЭДСФР>";

        private static ImportXMLViewModel.FileViewModel Row(string path, string type) =>
            new ImportXMLViewModel.FileViewModel { path = path, name = Path.GetFileName(path), type = type, cntDoc = 1 };

        private static void Import(ImportXMLViewModel vm, string path, string type = "ЕФС-1")
        {
            vm.Files = new System.Collections.ObjectModel.ObservableCollection<ImportXMLViewModel.FileViewModel> { Row(path, type) };
            vm.StatusText = "";
            vm.importBtn_Click();
            ServiceEnv.Until(() => vm.StatusText == "загрузка окончена" || vm.StatusText == "ошибка загрузки");
        }

        // B1: an ЕФС-1 file gives the insurer, the form, the worker and his labour event; importing
        // it again with "не загружать" leaves one form, with "заменять" replaces it.
        [AvaloniaFact]
        public void ImportXml_Efs1()
        {
            ServiceEnv.NewInstall();
            string file = Path.Combine(ServiceEnv.Dir, "efs.xml");
            File.WriteAllText(file, Efs1);
            var vm = new ImportXMLViewModel(ServiceEnv.Owner());
            Import(vm, file);
            using (var db = new pu6Entities())
            {
                var efs = db.FormsEFS_2023.Single();
                Assert.Equal("087123456789", efs.Insurer.RegNum);
                Assert.Equal(new DateTime(2023, 2, 10), efs.DateFilling);
                var staff = db.Staff.Single();
                Assert.Equal("112233445", staff.InsuranceNumber);
                var ev = db.FormsSZV_TD_2020_Staff.Single(x => x.FormsEFS_2023_ID == efs.ID).FormsSZV_TD_2020_Staff_Events.Single();
                Assert.Equal("Бухгалтер", ev.Dolgn);
            }
            vm.updateEFSDDL = 1;
            Import(vm, file);
            vm.updateEFSDDL = 0;
            Import(vm, file);
            using (var db = new pu6Entities())
            {
                Assert.Single(db.FormsEFS_2023);
                Assert.Single(db.Staff);
            }
            File.WriteAllText(file, Efs1Own);
            Import(vm, file);
            using (var db = new pu6Entities())
            {
                var efs = db.FormsEFS_2023.Single(x => x.DateFilling == new DateTime(2023, 3, 10));
                Assert.Equal("Кассир", db.FormsSZV_TD_2020_Staff.Single(x => x.FormsEFS_2023_ID == efs.ID).FormsSZV_TD_2020_Staff_Events.Single().Dolgn);
                Assert.Equal(1200.50m, db.FormsDSW_2023.Single(x => x.FormsEFS_2023_ID == efs.ID).FormsDSW_2023_Staff.Single().SUMFEEPFR_EMPLOYERS);
                Assert.Equal(new DateTime(2022, 12, 31), db.FormsSZV_STAJ_2023.Single(x => x.FormsEFS_2023_ID == efs.ID).FormsSZV_STAJ_2023_StajOsn.Single().DateEnd);
                Assert.Single(db.Staff);
            }
        }

        private const string SzvTd = @"<ЭДПФР xmlns=""http://пф.рф/СЗВ-ТД/2020-07-01""><СЗВ-ТД>
  <Работодатель><РегНомер>087-123-456789</РегНомер><НаименованиеОрганизации>ООО Ромашка</НаименованиеОрганизации><ИНН>7700000001</ИНН></Работодатель>
  <ОтчетныйПериод><Месяц>2</Месяц><КалендарныйГод>2023</КалендарныйГод></ОтчетныйПериод>
  <ЗЛ><ФИО><Фамилия>Иванов</Фамилия><Имя>Иван</Имя></ФИО><СНИЛС>112-233-445 95</СНИЛС>
    <ТрудоваяДеятельность><Мероприятие><UUID>{0}</UUID><Дата>2023-02-01</Дата><Вид>1</Вид><Должность>{1}</Должность></Мероприятие></ТрудоваяДеятельность></ЗЛ>
  <ДатаЗаполнения>2023-02-10</ДатаЗаполнения>
</СЗВ-ТД></ЭДПФР>";

        // An СЗВ-ТД file imported again with "дополнять" adds its event to the worker's row of
        // the same report; the report keeps one row for the worker.
        [AvaloniaFact]
        public void ImportXml_SzvTdAppendKeepsOneRowPerWorker()
        {
            ServiceEnv.NewInstall();
            string file = Path.Combine(ServiceEnv.Dir, "szvtd.xml");
            File.WriteAllText(file, string.Format(SzvTd, "5d1f2c3a-1111-4222-8333-444455556666", "Бухгалтер"));
            var vm = new ImportXMLViewModel(ServiceEnv.Owner());
            Import(vm, file, "СЗВ-ТД");
            File.WriteAllText(file, string.Format(SzvTd, "6d1f2c3a-1111-4222-8333-444455556666", "Кассир"));
            vm.updateSZVTD_DDL = 2;
            Import(vm, file, "СЗВ-ТД");
            using var db = new pu6Entities();
            var td = db.FormsSZV_TD_2020.Single();
            var row = db.FormsSZV_TD_2020_Staff.Single(x => x.FormsSZV_TD_2020_ID == td.ID);
            Assert.Equal(new[] { "Бухгалтер", "Кассир" }, row.FormsSZV_TD_2020_Staff_Events.Select(x => x.Dolgn).OrderBy(x => x));
        }

        // B4: the checker named in the settings is started on the file; its protocol's errors are
        // listed, a correct file gives none.
        [AvaloniaFact]
        public void Popd_RunsCheckerAndListsErrors()
        {
            ServiceEnv.NewInstall();
            string checker = Path.Combine(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "popd-checker.exe" : "popd-checker");
            string bad = Path.Combine(ServiceEnv.Dir, "bad.xml"), good = Path.Combine(ServiceEnv.Dir, "good.xml");
            File.WriteAllText(bad, "<ЕФС-1><Не закрыт></ЕФС-1>");
            File.WriteAllText(good, Efs1);
            Options.pathCheckPfr = checker;
            var vm = new POPDViewModel(ServiceEnv.Owner(), bad);
            Assert.Equal(checker, vm.PopdExecutablePath);
            bool done = false;
            vm.CheckCommand.Execute().Subscribe(_ => done = true);
            ServiceEnv.Until(() => done);
            Assert.NotEmpty(vm.Errors);
            Assert.True(vm.CanSaveHtml);

            done = false;
            vm.SetInputPath(good);
            vm.CheckCommand.Execute().Subscribe(_ => done = true);
            ServiceEnv.Until(() => done);
            Assert.Empty(vm.Errors);
            Assert.Equal("Проверка завершена успешно. Ошибок нет.", vm.StatusMessage);
        }

        // B5: the XML viewer shows the file's text in the encoding it declares, or says that there is no such file.
        [AvaloniaFact]
        public void XmlViewer_ShowsFile()
        {
            ServiceEnv.NewInstall(withDatabase: false);
            string file = Path.Combine(ServiceEnv.Dir, "efs.xml");
            File.WriteAllText(file, Efs1);
            var vm = new XMLViewerViewModel(ServiceEnv.Owner(), file);
            ServiceEnv.Until(() => vm.XMLContent != null);
            Assert.Equal(Efs1, vm.XMLContent);
            string legacy = Efs1.Replace("utf-8", "windows-1251");                     // the RSW-1 / SZV-6 / SPW-2 packs
            File.WriteAllText(file, legacy, System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1251));
            vm = new XMLViewerViewModel(ServiceEnv.Owner(), file);
            ServiceEnv.Until(() => vm.XMLContent != null);
            Assert.Equal(legacy, vm.XMLContent);
            var missing = new XMLViewerViewModel(ServiceEnv.Owner(), file + ".нет");
            ServiceEnv.Until(() => missing.XMLContent != null);
            Assert.Equal("Файл не найден.", missing.XMLContent);
        }

        // The "question" box asks «Да» / «Нет», and «Да» goes on: a pre-pension request is deleted.
        [AvaloniaFact]
        public void QuestionBox_YesDeletesRequest()
        {
            string work = ServiceEnv.NewInstall();
            using (var db = new pu6Entities())
            {
                var ins = new Insurer { Name = "ООО Ромашка", RegNum = "0870012345", TypePayer = 0 };
                db.Insurer.Add(ins);
                db.SaveChanges();
                Options.InsID = ins.ID;
                db.FormsPredPens_Zapros.Add(new FormsPredPens_Zapros { InsurerID = ins.ID, Date = DateTime.Today, Number = "1" });
                db.SaveChanges();
            }
            var list = new PU.Views.FormsPredPens.PredPensZapros_List();
            list.Show();
            list.vm.SelectedZapros = list.vm.Zapros_List.Single();
            ((System.Windows.Input.ICommand)list.vm.Del_Btn).Execute(null);
            var box = (MessageBoxViewModel)ServiceEnv.Opened<PU.Views.MessageBox.MessageBoxFrm>(list).DataContext;
            Assert.True(box.YesNoButton);
            box.YES_Click();
            ServiceEnv.Until(() => list.vm.Zapros_List.Count == 0);
            Assert.Equal(0, ServiceEnv.Scalar(work, "SELECT COUNT(*) FROM FormsPredPens_Zapros"));
        }

        // B6: the PDF viewer renders every page of the file, in page order.
        [AvaloniaFact]
        public void PdfViewer_ShowsPages()
        {
            ServiceEnv.NewInstall(withDatabase: false);
            string pdf = Path.Combine(ServiceEnv.Dir, "two.pdf");
            File.WriteAllBytes(pdf, ServiceEnv.TwoPagePdf());
            var win = new PU.Views.Viewers.PDFViewer(pdf);
            win.Show(ServiceEnv.Owner());
            var vm = (PDFViewerViewModel)win.DataContext;
            Assert.Equal(2, vm.TotalPages);
            Assert.Equal(new[] { 1, 2 }, vm.Images.Select(x => x.PageNumber));
            Assert.True(vm.Images[0].Image.Size.Width > vm.Images[0].Image.Size.Height);
        }

        // Scrolling a little within a page keeps the offset where the user left it, and the page
        // number follows the scroll; the page box and the next-page button still scroll to the page top.
        [AvaloniaFact]
        public void PdfViewer_ScrollWithinPageStays()
        {
            ServiceEnv.NewInstall(withDatabase: false);
            string pdf = Path.Combine(ServiceEnv.Dir, "two.pdf");
            File.WriteAllBytes(pdf, ServiceEnv.TwoPagePdf());
            TestApp.ProgramStyles();
            var win = new PU.Views.Viewers.PDFViewer(pdf);
            win.Show(ServiceEnv.Owner());
            Dispatcher.UIThread.RunJobs();
            var vm = (PDFViewerViewModel)win.DataContext;
            var sv = win.FindControl<ScrollViewer>("MainScrollViewer");
            sv.Offset = new Vector(0, 100);
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(100, sv.Offset.Y);
            Assert.Equal(1, vm.CurrentPage);
            sv.Offset = new Vector(0, vm.ItemHeight + 100);
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(vm.ItemHeight + 100, sv.Offset.Y);
            Assert.Equal(2, vm.CurrentPage);
            vm.CurrentPage = 1;
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(0, sv.Offset.Y);
            ((System.Windows.Input.ICommand)vm.NextPageCommand).Execute(null);
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(vm.ItemHeight, sv.Offset.Y);
            Assert.Equal(2, vm.CurrentPage);
        }

        // A file that gives no pages opens an empty viewer; its scroll events (the first layout, a
        // resize) don't throw.
        [AvaloniaFact]
        public void PdfViewer_NoPagesScrollDoesNotThrow()
        {
            ServiceEnv.NewInstall(withDatabase: false);
            string pdf = Path.Combine(ServiceEnv.Dir, "broken.pdf");
            File.WriteAllText(pdf, "not a pdf");
            TestApp.ProgramStyles();
            var win = new PU.Views.Viewers.PDFViewer(pdf);
            win.Show(ServiceEnv.Owner());
            Dispatcher.UIThread.RunJobs();
            var vm = (PDFViewerViewModel)win.DataContext;
            Assert.Equal(0, vm.TotalPages);
            win.Height = 500;                          // the viewport changes: one more scroll event
            win.WindowState = WindowState.Normal;
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(0, vm.CurrentPage);
        }

        // A report of the same file name as an earlier one (the earlier viewer not closed, e.g. the
        // program was ended with it open) shows its own pages only, not the earlier file's extra ones.
        [AvaloniaFact]
        public void PdfViewer_SameNameFewerPagesShowsOwnPages()
        {
            ServiceEnv.NewInstall(withDatabase: false);
            string pdf = Path.Combine(ServiceEnv.Dir, "report.pdf");
            File.WriteAllBytes(pdf, ServiceEnv.TwoPagePdf());
            new PU.Views.Viewers.PDFViewer(pdf).Show(ServiceEnv.Owner());
            string onePage = System.Text.Encoding.ASCII.GetString(ServiceEnv.TwoPagePdf())
                .Replace("[3 0 R 4 0 R] /Count 2", "[3 0 R]       /Count 1");   // same length: the offsets hold
            File.WriteAllText(pdf, onePage, System.Text.Encoding.ASCII);
            var win = new PU.Views.Viewers.PDFViewer(pdf);
            win.Show(ServiceEnv.Owner());
            var vm = (PDFViewerViewModel)win.DataContext;
            Assert.Equal(1, vm.TotalPages);
            Assert.Equal(1, vm.maxint);
        }

        // The folder picker of the viewer's «Сохранить как...»: it answers with Folder. (Avalonia's
        // storage interfaces are not for user code, so they are proxied and set on the window.)
        public class PickFolder : System.Reflection.DispatchProxy
        {
            public static string Folder;
            protected override object Invoke(System.Reflection.MethodInfo method, object[] args) => method.Name switch
            {
                "get_CanPickFolder" => true,
                "OpenFolderPickerAsync" => System.Threading.Tasks.Task.FromResult<System.Collections.Generic.IReadOnlyList<Avalonia.Platform.Storage.IStorageFolder>>(
                    new[] { Create<Avalonia.Platform.Storage.IStorageFolder, PickFolder>() }),
                "get_Path" => new Uri(Folder + "/"),
                "get_Name" => Path.GetFileName(Folder),
                _ => null,
            };
        }

        // «Сохранить как...» into a folder where the copy can't be written tells the user so. (A
        // chmod 555 folder stops only a non-root user; here the folder already holds a subfolder
        // of the report's name.) A writable folder still gets the file and the success message.
        [AvaloniaFact]
        public void PdfViewer_SaveAsFailureIsShown()
        {
            ServiceEnv.NewInstall(withDatabase: false);
            string pdf = Path.Combine(ServiceEnv.Dir, "two.pdf");
            File.WriteAllBytes(pdf, ServiceEnv.TwoPagePdf());
            var win = new PU.Views.Viewers.PDFViewer(pdf);
            win.Show(ServiceEnv.Owner());
            // SystemDialog's static constructor binds the dialog service once per process; each
            // headless test has its own service locator, so it is bound again here.
            var locator = typeof(AvaloniaLocator).GetProperty("CurrentMutable").GetValue(null);
            var bind = locator.GetType().GetMethod("Bind").MakeGenericMethod(typeof(Avalonia.Controls.Platform.ISystemDialogImpl)).Invoke(locator, null);
            bind.GetType().GetMethod("ToSingleton").MakeGenericMethod(typeof(SystemDialog).Assembly.GetType("Avalonia.Controls.Platform.SystemDialogImpl")).Invoke(bind, null);
            typeof(TopLevel).GetField("_storageProvider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(win, System.Reflection.DispatchProxy.Create<Avalonia.Platform.Storage.IStorageProvider, PickFolder>());
            var vm = (PDFViewerViewModel)win.DataContext;

            PickFolder.Folder = Path.Combine(ServiceEnv.Dir, "out");
            Directory.CreateDirectory(Path.Combine(PickFolder.Folder, "two.pdf"));
            var failed = vm.SaveAsBtn_Click();
            ServiceEnv.Until(() => ServiceEnv.Opened<PU.Views.MessageBox.MessageBoxFrm>(win) != null, 5);
            var box = ServiceEnv.Opened<PU.Views.MessageBox.MessageBoxFrm>(win);
            Assert.Equal("Ошибка!", ((MessageBoxViewModel)box.DataContext).TextHeader);
            Assert.StartsWith("Файл не сохранен: ", ((MessageBoxViewModel)box.DataContext).TextMain);
            box.Close();
            ServiceEnv.Until(() => failed.IsCompleted);

            PickFolder.Folder = Path.Combine(ServiceEnv.Dir, "ok");
            Directory.CreateDirectory(PickFolder.Folder);
            var saved = vm.SaveAsBtn_Click();
            ServiceEnv.Until(() => ServiceEnv.Opened<PU.Views.MessageBox.MessageBoxFrm>(win) != null);
            box = ServiceEnv.Opened<PU.Views.MessageBox.MessageBoxFrm>(win);
            Assert.Equal("Файл успешно сохранен", ((MessageBoxViewModel)box.DataContext).TextMain);
            box.Close();
            ServiceEnv.Until(() => saved.IsCompleted);
            Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(Path.Combine(PickFolder.Folder, "two.pdf")));
        }

        // B8-B10: about box from the assembly, change history and FAQ texts.
        [AvaloniaFact]
        public void HelpWindows_ShowTheirTexts()
        {
            ServiceEnv.NewInstall(withDatabase: false);
            var about = new AboutBoxViewModel(ServiceEnv.Owner());
            Assert.StartsWith("Версия ", about.Version);
            Assert.False(string.IsNullOrEmpty(about.Dis));
            Assert.StartsWith("Документы ПУ", new HistoryBoxViewModel(ServiceEnv.Owner()).history);
            Assert.False(string.IsNullOrWhiteSpace(new FaqBoxViewModel(ServiceEnv.Owner()).Faq));
        }
    }
}
