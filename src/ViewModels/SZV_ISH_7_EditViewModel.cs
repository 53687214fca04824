/*
 * Drives an edit window for one FormsSZV_ISH_7_2017 row in ODV_Stat.ISH2017, with the mode and row
 * chosen by FormsOptions.Action and ODV_Stat.INDEX. Load sets list to a new empty
 * SpecOcenkaUslTruda or to the stored row's looked-up entry, and fills the month index and the
 * amounts s_0_0 and s_0_1. The code button opens a dictionary picker, and its callback AfterButton
 * replaces list. Save requires list to have a Code; it then writes the month, the entry's ID and
 * the amounts, mirrors the amounts into s_1_0 and s_1_1, and zeroes the s_2 and s_3 pairs. Only
 * add mode appends the row to the collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    public class SZV_ISH_7_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService = null;
        private Window _mainWindow = null;

        #region <Настройка>
        /// <summary>
        /// Zero-based dropdown index; save stores it plus one as Month.
        /// </summary>
        private int _MonthesDDL_Ind = 0;
        private string _MonthesDDL_Item = "";

        /// <summary>
        /// Bound copies of the first amount pair; save writes them into both the s_0 and the s_1
        /// pairs.
        /// </summary>
        private decimal _s_0_0;
        private decimal _s_0_1;
        #endregion

        /// <summary>
        /// Opens the SpecOcenkaUslTruda picker.
        /// </summary>
        public ReactiveCommand<Unit, Unit> radPanel1 { get; }
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }
        
        public Action CloseAction { get; set; }


        /// <summary>
        /// The currently selected entry: save stores its ID and Validation checks its Code. In add
        /// and edit mode Load always sets it to a non-null entity.
        /// </summary>
        public SpecOcenkaUslTruda list { get; set; }
        public string Action { get; set; }
        /// <summary>
        /// The row being edited: new in add mode, or the element taken from the collection in edit
        /// mode.
        /// </summary>
        private FormsSZV_ISH_7_2017 ish7 { get; set; }

        public class MonthesDict { public byte Code { get; set; } public string Name { get; set; } }
        /// <summary>
        /// Month numbers and names in calendar order, so position equals Code minus one.
        /// </summary>
        List<MonthesDict> Monthes = new List<MonthesDict>
        {
            new MonthesDict { Code = 01, Name = "Январь" },
            new MonthesDict { Code = 02, Name = "Февраль" },
            new MonthesDict { Code = 03, Name = "Март" },
            new MonthesDict { Code = 04, Name = "Апрель" },
            new MonthesDict { Code = 05, Name = "Май" },
            new MonthesDict { Code = 06, Name = "Июнь" },
            new MonthesDict { Code = 07, Name = "Июль" },
            new MonthesDict { Code = 08, Name = "Август" },
            new MonthesDict { Code = 09, Name = "Сентябрь" },
            new MonthesDict { Code = 10, Name = "Октябрь" },
            new MonthesDict { Code = 11, Name = "Ноябрь" },
            new MonthesDict { Code = 12, Name = "Декабрь" }
        };

       


        /// <summary>
        /// Entity context used to look up SpecOcenkaUslTruda entries by ID.
        /// </summary>
        PU.Models.pu6Entities db = new PU.Models.pu6Entities();
        public PU.Services.ValidationService val = new PU.Services.ValidationService();

        private Logging log = new Logging();

        #region ===================================================  [ Constructor ]  =================================================== 
        public SZV_ISH_7_EditViewModel(Window mainWindow)
        {
            // Exceptions from setup or Load are logged with the type and method name and are not
            // rethrown.
            try
            {

                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                radPanel1 = ReactiveCommand.Create(radPanel1_Click);
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);

                Action = FormsOptions.Action;

                Load();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #endregion

        #region ===================================================  [ Methods ]  ======================================================= 
        public void AfterButton()
        {
            // The picker leaves its choice in Zp_EDit_ID.Diction. The result replaces list, so a
            // new pick takes effect at save.
            list = db.SpecOcenkaUslTruda.Where(x => x.ID == Zp_EDit_ID.Diction).FirstOrDefault();
            btnName = list.Code + " " + list.Name;
        }

        public void Load()
        {
            switch (this.Action)
            {
                case "add":
                    // A new row starts with an empty entry and ID 0, meaning nothing is chosen
                    // yet.
                    ish7 = new FormsSZV_ISH_7_2017();
                    list = new SpecOcenkaUslTruda();
                    ish7.SpecOcenkaUslTrudaID = 0;
                    break;
                case "edit":
                    // INDEX is the row's position in the collection's enumeration order.
                    ish7 = ODV_Stat.ISH2017.FormsSZV_ISH_7_2017.ToList()[ODV_Stat.INDEX];
                    // A stored ID that is not in the table gives the same empty entity as "add",
                    // and the button keeps its prompt.
                    list = db.SpecOcenkaUslTruda.Where(x => x.ID == ish7.SpecOcenkaUslTrudaID).FirstOrDefault() ?? new SpecOcenkaUslTruda();
                    if (list.ID != 0) btnName = list.Code + " " + list.Name;

                    // Month is stored 1-based and the dropdown is 0-based, so month 3 becomes
                    // index 2. Month must have a value on an edited row. An imported row holds
                    // only the copied pair s_1_0/s_1_1, so that pair is shown when s_0_0/s_0_1 is null.
                    MonthesDDL_Ind = (ish7.Month.Value - 1);
                    // For example, s_0_0 null and s_1_0 250.00 shows 250.00; if both are null, 0
                    // is shown.
                    this.s_0_0 = ish7.s_0_0 ?? ish7.s_1_0 ?? 0;
                    this.s_0_1 = ish7.s_0_1 ?? ish7.s_1_1 ?? 0;
                    break;
            }
        }
        #endregion

        #region ===================================================  [ Commands ]  ====================================================== 
        private void radPanel1_Click()
        {
            // AfterButton is the callback, and the string tells the picker which dictionary to
            // list.
            _dialogService.ShowDialog_Diction(_mainWindow, AfterButton, "SpecOcenkaUslTruda");
        }

        public bool Validation()
        {
            bool valid = true;
            val.Clear();
            // An entry with no Code counts as not chosen.
            if (string.IsNullOrEmpty(list.Code)) { val.Add("Код - не определен"); valid = false; }

            return valid;
        }

        private void saveBtn_Click()
        {
            if (Validation() == true)
            {
                // Index 0 is saved as month 1.
                ish7.Month = byte.Parse((MonthesDDL_Ind + 1).ToString());
                // An edited row keeps its old ID unless AfterButton has replaced list.
                ish7.SpecOcenkaUslTrudaID = list.ID;
                ish7.s_0_0 = this.s_0_0;
                ish7.s_0_1 = this.s_0_1;
                // The s_1 pair always receives the s_0 values, so s_0_0 = 1500.00 also sets s_1_0
                // = 1500.00; this is the pair Load falls back to.
                ish7.s_1_0 = this.s_0_0;
                ish7.s_1_1 = this.s_0_1;
                // The s_2 and s_3 pairs are reset to zero on every save, overwriting whatever the
                // row held.
                ish7.s_2_0 = 0.00M;
                ish7.s_2_1 = 0.00M;
                ish7.s_3_0 = 0.00M;
                ish7.s_3_1 = 0.00M;

                // In edit mode the row already belongs to the collection and is not added again.
                if (Action == "add") ODV_Stat.ISH2017.FormsSZV_ISH_7_2017.Add(ish7);

                _mainWindow.Close();
            }
            else
            {
                // The window stays open with its values so they can be corrected.
                val.Show(_mainWindow);
            }
        }

        /// <summary>
        /// Closes without writing anything to the row.
        /// </summary>
        private void closeBtn_Click() { _mainWindow.Close(); }
        #endregion

        #region ===================================================  [ Get/Set ]  ======================================================= 

        public string btnName { get => _btnName; set { _btnName = value; OnPropertyChanged("btnName"); } }
        /// <summary>
        /// The caption starts as this prompt and shows the entry's code and name once an entry is
        /// known.
        /// </summary>
        private string _btnName = "Код - не определен... Нажмите для выбора";

        #region <Настройка> -> Selectors
        public int MonthesDDL_Ind { get => _MonthesDDL_Ind; set { _MonthesDDL_Ind = value; OnPropertyChanged("MonthesDDL_Ind"); } }
        public string MonthesDDL_Item { get => _MonthesDDL_Item; set { _MonthesDDL_Item = value; OnPropertyChanged("MonthesDDL_Item"); } }
        #endregion
        /// <summary>
        /// Load fills these, falling back to the s_1 pair on an edited row.
        /// </summary>
        public decimal s_0_0 { get => _s_0_0; set { _s_0_0 = value; OnPropertyChanged("s_0_0"); } }
        public decimal s_0_1 { get => _s_0_1; set { _s_0_1 = value; OnPropertyChanged("s_0_1"); } }
        #endregion
    }
}
