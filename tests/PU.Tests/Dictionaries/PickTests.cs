/*
 * Opens the profession, hazard-list, OKVED and OKZ pickers on their own, picks a row in each and
 * checks the value left in Transport or FormsOptions.
 */
using System.Linq;
using Avalonia.Headless.XUnit;
using PU.Classes;
using PU.Models;
using PU.Views.Dictionaries;
using Xunit;

namespace PU.Tests.Dictionaries
{
    /// <summary>
    /// The dictionaries a form opens to pick a code: the choice comes back through Transport and
    /// the window closes.
    /// </summary>
    [Collection("PU database")]
    public class PickTests
    {
        [AvaloniaFact]
        public void ProfessionIsAddedAndPicked()
        {
            DictionariesDb.Create();
            var w = new DolgnFrm();
            w.Show();
            w.vm.TextBox = "Бухгалтер";
            // Add_Btn saves the text typed in TextBox as a new profession.
            DictionariesDb.Run(w.vm.Add_Btn);
            Assert.Equal("Бухгалтер", w.vm.Grid.Single().Name);

            // The flag is set before the second window is built, and that window is used to pick
            // rather than to add.
            IsMainWindow.isMainWindow = false;
            w = new DolgnFrm();
            w.Show();
            w.vm.SelectedItems = w.vm.Grid.Single();
            DictionariesDb.Run(w.vm.CheckEdit);
            // The pick hands back the profession's ID through Transport and hides the window.
            Assert.Equal(w.vm.Grid.Single().ID, Transport.ID);
            Assert.False(w.IsVisible);
        }

        [AvaloniaFact]
        public void HazardListPositionOkvedAndOkzArePicked()
        {
            DictionariesDb.Create();
            using (var db = new pu6Entities())
            {
                db.KodVred_2.Add(new KodVred_2 { SpisokCode = 1, Code = "1010100а", RazdelCode = "I", Name = "Горные работы" });
                db.OKZ.Add(new OKZ { Code = "2", CheckNumber = 0, Name = "Специалисты" });
                db.OKZ.Add(new OKZ { Code = "25", CheckNumber = 3, Name = "Специалисты по ИКТ" });
                db.SaveChanges();
            }
            IsMainWindow.isMainWindow = false;

            var k = new KodVred();
            k.Show();
            k.vm.SelectedDataGridItem = k.vm.DataGridItem.Single();
            DictionariesDb.Run(k.vm.SlcBtn);
            // The hazard-list pick returns its code in NameID, not an ID.
            Assert.Equal("1010100а", Transport.NameID);

            FormsOptions.DictionarieAction = "DictionaryOKWED";
            var d = new Diction3("");
            d.Show();
            // Code 62 is not added by this test, so it comes from the OKVED rows that
            // DictionariesDb.Create provides.
            d.vm.SelectedNodes = d.vm.Dic3.Single(x => x.Code == "62");
            DictionariesDb.Run(d.vm.SlcBtn);
            Assert.True(FormsOptions.isSaveBtn);
            Assert.Equal(new pu6Entities().DictionaryOKWED.Single(x => x.Code == "62").ID, Transport.ID);

            var o = new OKZFrm();
            o.Show();
            var okz = (PU.ViewModels.OKZFrmViewModel)o.DataContext;
            // The only root is code 2, and its only child is 25. The pick joins code and check
            // number with a dot, so 25 and 3 give 25.3.
            okz.SelectedNodes = okz.Nodes.Single().SubNodes.Single();
            DictionariesDb.Run(okz.SlcBtn);
            Assert.Equal("25.3", Transport.NameID);
        }
    }
}
