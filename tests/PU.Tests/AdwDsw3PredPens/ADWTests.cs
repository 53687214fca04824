/*
 * Tests drive the АДВ-1, АДВ-2 and АДВ-3 list windows headlessly against the database that each
 * test prepares first with AdwDsw3PredPensDb.Create. Rows are seeded through pu6Entities and
 * windows are shown. Commands run through AdwDsw3PredPensDb.Run, and the dialogs they open are
 * fetched with Dialog and driven through their DataContext view models. Results are checked in
 * three places: the database, XML files found by a name marker in AdwDsw3PredPensDb.Dir, and PDFs
 * under Temp/Reports whose text PdfPig reads back. Two tests also switch the current insurer
 * mid-test and check that the lists forget the previous employee.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Avalonia.Headless.XUnit;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.FormsADW_1;
using PU.Views.FormsADW_2;
using PU.Views.FormsADW_3;
using Xunit;

namespace PU.Tests.AdwDsw3PredPens
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, never in parallel. That matters here
    /// because they share one database and static settings such as Options.InsID, Transport.ID and
    /// FormsOptions.Action, which concurrent tests would overwrite.
    /// </summary>
    [Collection("PU database")]
    public class ADWTests
    {
        /// <summary>
        /// The marker is matched as a substring of the full path, so "АДВ-2" picks up every file
        /// whose path contains it. The Single and count checks below depend on that match.
        /// </summary>
        private static string[] XmlFiles(string marker) => Directory.GetFiles(AdwDsw3PredPensDb.Dir, "*.XML").Where(x => x.Contains(marker)).ToArray();

        // «Сменить»: another insurer with an employee of its own becomes current, and the list reloads.
        private static void ChooseAnotherInsurerWithAnEmployee(Action reload)
        {
            // The insurer is saved before its ID is read, because the database assigns ID on
            // SaveChanges; the saved ID then becomes the current insurer.
            using (var db = new pu6Entities())
            {
                var ins = new Insurer { Name = "ООО Василёк", NameShort = "ООО Василёк", RegNum = "087007654321", INN = "7707654321", KPP = "770701001", TypePayer = 0 };
                db.Insurer.Add(ins);
                db.SaveChanges();
                Options.InsID = ins.ID;
            }
            // The distinct insurance number keeps this employee apart from the ones the tests add
            // before the switch.
            AdwDsw3PredPensDb.AddStaff("Иванов", "Иван", "112-233-447");
            reload();
            // Draining the dispatcher queue lets any work posted by the reload finish before the
            // caller asserts on the lists.
            Avalonia.Threading.Dispatcher.UIThread.RunJobs();
        }

        /// <summary>
        /// АДВ-1: a questionnaire on file is listed, written to XML and printed from the list.
        /// </summary>
        [AvaloniaFact]
        public void Adw1QuestionnaireIsListedWrittenToXmlAndPrinted()
        {
            // Create comes before any pu6Entities use, so the seeded rows land in the prepared
            // database.
            AdwDsw3PredPensDb.Create();
            Staff st = AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445");
            using (var db = new pu6Entities())
            {
                db.FormsADW_1.Add(new FormsADW_1 { StaffID = st.ID, Citizenship = "РОССИЯ", Reg_Addr = "г. Москва", DateFilling = new DateTime(2024, 2, 1) });
                db.SaveChanges();
            }
            var list = new FormsADW1_List();
            list.Show();
            // Assert.Single both proves exactly one row is listed and returns it for selection.
            var row = Assert.Single(list.vm.ADW_Insurer);
            list.vm.SelectedFile = row;

            // CreateXML opens the pack dialog rather than writing at once, so the dialog is
            // fetched and its start command run separately.
            AdwDsw3PredPensDb.Run(list.vm.CreateXML);
            var pack = (CreateXmlPack_ADW1ViewModel)AdwDsw3PredPensDb.Dialog<CreateXmlPack_ADW1>(list).DataContext;
            // Pointing the output folder at AdwDsw3PredPensDb.Dir is what lets XmlFiles find the
            // written file.
            pack.pathBrowser = AdwDsw3PredPensDb.Dir;
            AdwDsw3PredPensDb.Run(pack.startBtn);
            string file = Assert.Single(XmlFiles("АДВ-1"));
            Assert.Contains("Петров", File.ReadAllText(file));

            // The old PDF is removed first, so a true result from WaitFile can only come from this
            // print writing the file again.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW1.pdf"));
            AdwDsw3PredPensDb.Run(list.vm.PrintEFS);
            Assert.True(AdwDsw3PredPensDb.WaitFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW1.pdf")));
        }

        /// <summary>
        /// АДВ-1: a birth date kept in parts prints its month by name.
        /// </summary>
        [AvaloniaFact]
        public void Adw1PrintNamesTheMonthOfABirthDateInParts()
        {
            AdwDsw3PredPensDb.Create();
            Staff st = AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445");
            using (var db = new pu6Entities())
            {
                // Type_DateBirth = 1 marks the birth date as kept in separate day, month and year
                // fields. Here month 3 is expected to appear as "март"; Contains is a substring
                // check, so "марта" passes as well.
                db.FormsADW_1.Add(new FormsADW_1 { StaffID = st.ID, Type_DateBirth = 1, DateBirthDay_Os = 5, DateBirthMonth_Os = 3, DateBirthYear_Os = 1990, Citizenship = "РОССИЯ" });
                db.SaveChanges();
            }
            var list = new FormsADW1_List();
            list.Show();
            list.vm.SelectedFile = Assert.Single(list.vm.ADW_Insurer);

            string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW1.pdf");
            File.Delete(pdf);
            AdwDsw3PredPensDb.Run(list.vm.PrintEFS);
            Assert.True(AdwDsw3PredPensDb.WaitFile(pdf));
            Assert.Contains("март", AdwDsw3PredPensDb.PdfText(pdf));
        }

        /// <summary>
        /// АДВ-3: a birth date kept in parts prints its month by name, and a later form without
        /// dates prints none of an earlier form's dates.
        /// </summary>
        [AvaloniaFact]
        public void Adw3PrintNamesTheMonthOfABirthDateInParts()
        {
            AdwDsw3PredPensDb.Create();
            Staff st = AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445");
            using (var db = new pu6Entities())
            {
                db.FormsADW_3.Add(new FormsADW_3 { StaffID = st.ID, Num = 1, LastName = "Петров", FirstName = "Пётр", Type_DateBirth = 1, DateBirthDay_Os = 5, DateBirthMonth_Os = 3, DateBirthYear_Os = 1990 });
                db.SaveChanges();
            }
            var list = new FormsADW3_List();
            list.Show();
            // The employee is selected before the form, since the form list shows that employee's
            // forms.
            list.vm.SelectedFile_Staff = Assert.Single(list.vm.ADW_Insurer_Staff);
            list.vm.SelectedFile = Assert.Single(list.vm.ADW_Insurer);

            string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW3.pdf");
            File.Delete(pdf);
            AdwDsw3PredPensDb.Run(list.vm.Print);
            Assert.True(AdwDsw3PredPensDb.WaitFile(pdf));
            Assert.Contains("март", AdwDsw3PredPensDb.PdfText(pdf));

            // Two forms in one print: the second person's form has no document, act or filling
            // date, so its page shows none of the first one's dates.
            Staff other = AdwDsw3PredPensDb.AddStaff("Сидоров", "Семён", "112-233-446");
            // first is declared outside the context so it can be added to the print list after the
            // context is disposed; its values are set before SaveChanges.
            FormsADW_3 first;
            using (var db = new pu6Entities())
            {
                first = db.FormsADW_3.Single();
                // The three dates use different years (2011, 2012, 2024), so each can be told
                // apart on page 2 by its year alone.
                first.Doc_Date = new DateTime(2011, 6, 15);
                first.Akt_Date = new DateTime(2012, 7, 16);
                first.DateFilling = new DateTime(2024, 8, 17);
                var second = new FormsADW_3 { StaffID = other.ID, Num = 1, LastName = "Сидоров", FirstName = "Семён" };
                db.FormsADW_3.Add(second);
                db.SaveChanges();
                // second.ID exists only after SaveChanges, so Transport.ID is set after the save.
                Transport.ID = second.ID;
            }
            // Only the first form goes into ADW3_List, yet page 2 is expected to show Сидоров; the
            // second page therefore comes from the state set just above, not from this list.
            var print = new ADW3_PrintViewModel();
            print.ADW3_List.Add(first);
            File.Delete(pdf);
            // createReport is called directly with the list window as owner, without a dialog
            // step.
            print.createReport(list);
            Assert.True(AdwDsw3PredPensDb.WaitFile(pdf));
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                // PdfPig numbers pages from 1, so page 1 is the first form and page 2 the second.
                Assert.Contains("2011", doc.GetPage(1).Text);
                string page2 = doc.GetPage(2).Text;
                Assert.Contains("Сидоров", page2);
                // Any of these years on page 2 would mean a date carried over from the first
                // form's page.
                Assert.DoesNotContain("2011", page2);
                Assert.DoesNotContain("2012", page2);
                Assert.DoesNotContain("2024", page2);
            }
        }

        /// <summary>
        /// АДВ-2: an application typed in for an employee is listed, written to XML and printed;
        /// after another insurer is chosen nothing of that employee is listed, added to or written.
        /// </summary>
        [AvaloniaFact]
        public void Adw2ApplicationTypedInIsListedWrittenToXmlAndPrinted()
        {
            AdwDsw3PredPensDb.Create();
            AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445");
            var list = new FormsADW2_List();
            list.Show();
            list.vm.SelectedFile_Staff = Assert.Single(list.vm.ADW_Insurer_Staff);

            // The add command opens the editor as a dialog owned by the list, which Dialog then
            // returns.
            AdwDsw3PredPensDb.Run(list.vm.Add_Btn_A);
            var edit = (FormsADW2_EditViewModel)AdwDsw3PredPensDb.Dialog<FormsADW2_Edit>(list).DataContext;
            edit.LastName_ = "Петрова";
            edit.FirstName_ = "Анна";
            edit.SexFRadioButton = true;
            edit.DateBirth_MaskedEditBox = new DateTime(1990, 1, 2);
            edit.Reg_Addr = "г. Тверь";
            AdwDsw3PredPensDb.Run(edit.saveBtn);
            var form = Assert.Single(list.vm.ADW_Insurer);
            // The row is read from a fresh context, so the check sees what was saved, not the
            // list's copy.
            Assert.Equal("Петрова", new pu6Entities().FormsADW_2.Single().LastName);

            list.vm.SelectedFile = form;
            AdwDsw3PredPensDb.Run(list.vm.CreateXML);
            var pack = (CreateXmlPack_ADW2ViewModel)AdwDsw3PredPensDb.Dialog<CreateXmlPack_ADW2>(list).DataContext;
            pack.pathBrowser = AdwDsw3PredPensDb.Dir;
            AdwDsw3PredPensDb.Run(pack.startBtn);
            Assert.Contains("Петрова", File.ReadAllText(Assert.Single(XmlFiles("АДВ-2"))));

            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW2.pdf"));
            AdwDsw3PredPensDb.Run(list.vm.Print);
            Assert.True(AdwDsw3PredPensDb.WaitFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW2.pdf")));

            // The list's insurer-change handler serves as the reload, so it runs after the other
            // insurer becomes current.
            ChooseAnotherInsurerWithAnEmployee(list.vm.After_SplitInsur_Click);
            Assert.Null(list.vm.SelectedFile_Staff);
            Assert.Empty(list.vm.ADW_Insurer);
            // The editor count is taken before the add and compared after it: equal counts mean
            // the add opened no editor while no employee is selected.
            int editors = list.OwnedWindows.OfType<FormsADW2_Edit>().Count();
            AdwDsw3PredPensDb.Run(list.vm.Add_Btn_A);
            Assert.Equal(editors, list.OwnedWindows.OfType<FormsADW2_Edit>().Count());
            AdwDsw3PredPensDb.Run(list.vm.CreateXML);
            pack = (CreateXmlPack_ADW2ViewModel)AdwDsw3PredPensDb.Dialog<CreateXmlPack_ADW2>(list).DataContext;
            pack.pathBrowser = AdwDsw3PredPensDb.Dir;
            // Index 1 picks the other choice in the pack dialog's employee list, the "current
            // record" choice this test's comments name.
            pack.switchStaffListDDL_Ind = 1;
            AdwDsw3PredPensDb.Run(pack.startBtn);
            // Still exactly one АДВ-2 file means this run wrote nothing new: the one file is the
            // earlier one.
            Assert.Single(XmlFiles("АДВ-2"));
        }

        /// <summary>
        /// АДВ-3: an application typed in is listed, changed again under the same employee, written
        /// to XML and printed; after another insurer is chosen nothing of that employee is listed,
        /// added to or written.
        /// </summary>
        [AvaloniaFact]
        public void Adw3ApplicationTypedInIsListedEditedWrittenToXmlAndPrinted()
        {
            AdwDsw3PredPensDb.Create();
            Staff st = AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445");
            var list = new FormsADW3_List();
            list.Show();
            list.vm.SelectedFile_Staff = Assert.Single(list.vm.ADW_Insurer_Staff);

            AdwDsw3PredPensDb.Run(list.vm.Add_Btn_A);
            var edit = (FormsADW3_EditViewModel)AdwDsw3PredPensDb.Dialog<FormsADW3_Edit>(list).DataContext;
            edit.LastName_ = "Петров";
            edit.FirstName_ = "Пётр";
            edit.Reg_Addr = "г. Тверь";
            AdwDsw3PredPensDb.Run(edit.saveBtn);
            // The list now holds the saved form, which Edit_Btn_A below opens again.
            list.vm.SelectedFile = Assert.Single(list.vm.ADW_Insurer);

            AdwDsw3PredPensDb.Run(list.vm.Edit_Btn_A);
            edit = (FormsADW3_EditViewModel)AdwDsw3PredPensDb.Dialog<FormsADW3_Edit>(list).DataContext;
            // The reopened editor must show the saved address, proving the edit loads the stored
            // row.
            Assert.Equal("г. Тверь", edit.Reg_Addr);
            edit.Phone = "+7 900 000-00-00";
            AdwDsw3PredPensDb.Run(edit.saveBtn);
            var saved = new pu6Entities().FormsADW_3.Single();
            // StaffID must not change on an edit.
            Assert.Equal(st.ID, saved.StaffID);
            Assert.Equal("+7 900 000-00-00", saved.Phone);

            list.vm.SelectedFile = Assert.Single(list.vm.ADW_Insurer);
            AdwDsw3PredPensDb.Run(list.vm.CreateXML);
            var pack = (CreateXmlPack_ADW3ViewModel)AdwDsw3PredPensDb.Dialog<CreateXmlPack_ADW3>(list).DataContext;
            pack.pathBrowser = AdwDsw3PredPensDb.Dir;
            AdwDsw3PredPensDb.Run(pack.startBtn);
            Assert.Contains("г. Тверь", File.ReadAllText(Assert.Single(XmlFiles("АДВ-3"))));

            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW3.pdf"));
            AdwDsw3PredPensDb.Run(list.vm.Print);
            Assert.True(AdwDsw3PredPensDb.WaitFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW3.pdf")));

            // Another insurer chosen, with an employee of its own and none selected: the previous
            // employee's form goes from the list, adding a form does nothing, and "current
            // record" writes no file for the previous employee.
            ChooseAnotherInsurerWithAnEmployee(list.vm.After_SplitInsur_Click);
            // The other insurer's own employee is listed, but none is selected, so the form list
            // stays empty.
            Assert.Single(list.vm.ADW_Insurer_Staff);
            Assert.Null(list.vm.SelectedFile_Staff);
            Assert.Empty(list.vm.ADW_Insurer);

            int editors = list.OwnedWindows.OfType<FormsADW3_Edit>().Count();
            AdwDsw3PredPensDb.Run(list.vm.Add_Btn_A);
            Assert.Equal(editors, list.OwnedWindows.OfType<FormsADW3_Edit>().Count());

            // The count before the run lets the check ignore the file already written above.
            int files = XmlFiles("АДВ-3").Length;
            AdwDsw3PredPensDb.Run(list.vm.CreateXML);
            pack = (CreateXmlPack_ADW3ViewModel)AdwDsw3PredPensDb.Dialog<CreateXmlPack_ADW3>(list).DataContext;
            pack.pathBrowser = AdwDsw3PredPensDb.Dir;
            pack.switchStaffListDDL_Ind = 1;
            AdwDsw3PredPensDb.Run(pack.startBtn);
            Assert.Equal(files, XmlFiles("АДВ-3").Length);
        }
        /// <summary>
        /// An application needs surname and name, and an edit may not give a second application
        /// of the same employee the same number.
        /// </summary>
        [AvaloniaFact]
        public void Adw2EditRefusesMissingNameAndRepeatedNumber()
        {
            AdwDsw3PredPensDb.Create();
            Staff st = AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445");
            // Transport.ID and FormsOptions.Action are set before the window is built, so they are
            // in place when it is constructed.
            Transport.ID = st.ID;
            FormsOptions.Action = "add";
            var w = new FormsADW2_Edit(1);
            w.Show();
            var vm = (FormsADW2_EditViewModel)w.DataContext;
            vm.FirstName_ = "Пётр";
            AdwDsw3PredPensDb.Run(vm.saveBtn);                        // surname missing
            // A save without a surname must store nothing.
            Assert.Empty(new pu6Entities().FormsADW_2);
            vm.LastName_ = "Петров";
            AdwDsw3PredPensDb.Run(vm.saveBtn);
            using (var db = new pu6Entities())
            {
                // A second application with Num 2 is inserted directly, beside the one saved
                // through the editor.
                db.FormsADW_2.Add(new FormsADW_2 { StaffID = st.ID, Num = 2, LastName = "Петров", FirstName = "Пётр" });
                db.SaveChanges();
            }

            FormsOptions.Action = "edit";
            Transport.ID = st.ID;
            // The editor takes an int while ID is long, hence the cast.
            long second = new pu6Entities().FormsADW_2.Single(x => x.Num == 2).ID;
            var e = new FormsADW2_Edit((int)second);
            e.Show();
            var evm = (FormsADW2_EditViewModel)e.DataContext;
            // Setting the number to 1 is the repeated-number case; the assert below expects the
            // save to keep 2.
            evm.numSpinEditor = 1;
            AdwDsw3PredPensDb.Run(evm.saveBtn);
            // Casting to short? makes the expected value the same type as Num, so Assert.Equal
            // compares like with like.
            Assert.Equal((short?)2, new pu6Entities().FormsADW_2.Single(x => x.ID == second).Num);
        }
        /// <summary>
        /// Deleting an application asks first: "Нет" keeps it, "Да" deletes it.
        /// </summary>
        [AvaloniaFact]
        public void Adw3DeleteKeepsTheApplicationOnNo()
        {
            AdwDsw3PredPensDb.Create();
            Staff st = AdwDsw3PredPensDb.AddStaff("Петров", "Пётр", "112-233-445");
            using (var db = new pu6Entities())
            {
                db.FormsADW_3.Add(new FormsADW_3 { StaffID = st.ID, Num = 1, LastName = "Петров", FirstName = "Пётр" });
                db.SaveChanges();
            }
            var list = new FormsADW3_List();
            list.Show();
            list.vm.SelectedFile_Staff = Assert.Single(list.vm.ADW_Insurer_Staff);
            list.vm.SelectedFile = Assert.Single(list.vm.ADW_Insurer);

            // Del_Btn_A asks first, through a MessageBoxFrm owned by the list.
            AdwDsw3PredPensDb.Run(list.vm.Del_Btn_A);
            var box = AdwDsw3PredPensDb.Dialog<PU.Views.MessageBox.MessageBoxFrm>(list);
            ((MessageBoxViewModel)box.DataContext).NO_Click();
            // Jobs are drained after the answer, so whatever the answer sets off runs before the
            // count is checked.
            Avalonia.Threading.Dispatcher.UIThread.RunJobs();
            Assert.Single(new pu6Entities().FormsADW_3);

            AdwDsw3PredPensDb.Run(list.vm.Del_Btn_A);
            box = AdwDsw3PredPensDb.Dialog<PU.Views.MessageBox.MessageBoxFrm>(list);
            ((MessageBoxViewModel)box.DataContext).YES_Click();
            Avalonia.Threading.Dispatcher.UIThread.RunJobs();
            // After "Да" the application is gone from the database.
            Assert.Empty(new pu6Entities().FormsADW_3);
        }
    }
}
