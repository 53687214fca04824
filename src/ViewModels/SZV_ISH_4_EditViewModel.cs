/*
 * Drives an edit window for one FormsSZV_ISH_4_2017 row held in ODV_Stat.ISH2017. The constructor
 * reads the mode from FormsOptions.Action, and Load either creates a blank row or copies the row
 * at ODV_Stat.INDEX into the bound properties. The payer-category button opens a picker, and its
 * callback AfterButton keeps the chosen PlatCategory in _platCat without touching the row. Saving
 * runs Validation, then writes the category, the month and the five sums back to the row; in add
 * mode only, it appends the row to the collection before closing the window. Nothing is written to
 * the row until save, so closing the window drops any edits.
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
    public class SZV_ISH_4_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService = null;
        /// <summary>
        /// The edit window itself: it owns the picker and message dialogs, and both save and close
        /// shut it.
        /// </summary>
        private Window _mainWindow = null;

        private bool _fixPlatCatCheckBox;
        /// <summary>
        /// Category picked in this session. It stays null until AfterButton runs, so save and
        /// Validation fall back to the row's stored PlatCategoryID.
        /// </summary>
        private PlatCategory _platCat = null;

        /// <summary>
        /// Bound to the payer-category button; it opens the picker.
        /// </summary>
        public ReactiveCommand<Unit, Unit> radPanel1 { get; }
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        /// <summary>
        /// Set once from FormsOptions.Action in the constructor. Load handles only "add" and
        /// "edit"; any other value leaves ish4 unset.
        /// </summary>
        public string Action { get; set; }
        public Action CloseAction { get; set; }
        /// <summary>
        /// The row being edited: a new object in add mode, or the element taken from the shared
        /// collection in edit mode.
        /// </summary>
        private FormsSZV_ISH_4_2017 ish4 { get; set; }

        /// <summary>
        /// Zero-based dropdown index. The stored Month is this value plus one.
        /// </summary>
        private int _MonthesDDL_Ind = 0;
        private string _MonthesDDL_Item = "";

        public class MonthesDict { public byte Code { get; set; } public string Name { get; set; } }
        /// <summary>
        /// Month numbers and names in calendar order, so a month's position in this list is Code
        /// minus one, the same as the dropdown index.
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
        /// Working copies of the row's sums. Load fills them in edit mode, they stay 0 in add mode,
        /// and only save writes them back.
        /// </summary>
        private decimal _SumFeePFR;
        private decimal _BaseALL;
        private decimal _BaseGPD;
        private decimal _SumPrevBaseALL;
        private decimal _SumPrevBaseGPD;

        /// <summary>
        /// Entity context used here only to look up PlatCategory rows by ID.
        /// </summary>
        PU.Models.pu6Entities db = new PU.Models.pu6Entities();
        /// <summary>
        /// Collects validation messages. Validation clears and refills it, and save shows it when
        /// the check fails.
        /// </summary>
        public PU.Services.ValidationService val = new PU.Services.ValidationService();

        private Logging log = new Logging();

        #region ===================================================  [ Constructor ]  =================================================== 
        public SZV_ISH_4_EditViewModel(Window mainWindow)
        {
            // Any exception from setup or Load is logged with the type and method name and is not
            // rethrown, so construction still completes with whatever state was set before the
            // failure.
            try
            {

                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                radPanel1 = ReactiveCommand.Create(radPanel1_Click);
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);

                // Must be assigned before Load, which switches on it.
                Action = FormsOptions.Action;

                Load();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #endregion

        #region ===================================================  [ Method ]  ======================================================== 
        public void Load()
        {
            switch (this.Action)
            {
                case "add":
                    ish4 = new FormsSZV_ISH_4_2017();
                    break;
                case "edit":
                    // INDEX is the row's position in the collection's enumeration order; ToList
                    // makes that position addressable.
                    ish4 = ODV_Stat.ISH2017.FormsSZV_ISH_4_2017.ToList()[ODV_Stat.INDEX];
                    // The stored category is looked up only to build the caption. _platCat stays
                    // null, so an unchanged category is kept through ish4.PlatCategoryID.
                    PlatCategory ind = db.PlatCategory.Where(x => x.ID == ish4.PlatCategoryID).FirstOrDefault();
                    btnName = ind.Code + " " + ind.Name;

                    // Month is 1-based and the dropdown is 0-based, so a stored 5 selects index 4.
                    // Month and every sum read with .Value must be set on an edited row.
                    MonthesDDL_Ind = (ish4.Month.Value - 1);

                    SumFeePFR = ish4.SumFeePFR.Value;
                    BaseALL = ish4.BaseALL.Value;
                    BaseGPD = ish4.BaseGPD.Value;
                    SumPrevBaseALL = ish4.SumPrevBaseALL.Value;
                    SumPrevBaseGPD = ish4.SumPrevBaseGPD.Value;

                    break;
            }
        }

        /// <summary>
        /// Runs as the callback of the payer-category picker, which leaves its choice in
        /// Transport.TrasnportID. The chosen category is kept until save, so Validation sees it,
        /// and it is used for the button caption.
        /// </summary>
        public void AfterButton()
        {
            _platCat = db.PlatCategory.Where(x => x.ID == Transport.TrasnportID).FirstOrDefault();
            btnName = _platCat.Code + " " + _platCat.Name;
        }
        #endregion

        #region ===================================================  [ Commands ]  ====================================================== 
        private void radPanel1_Click()
        {
            // AfterButton is passed as the callback that receives the picker's choice.
            _dialogService.ShowDialog_PlatCategoryFrm(_mainWindow, AfterButton);
        }

        private void saveBtn_Click()
        {
            if (Validation() == true)
            {
                // A new pick replaces the stored category; otherwise the row keeps the category it
                // was loaded with.
                if (_platCat != null) ish4.PlatCategoryID = _platCat.ID;
                // When Validation has passed, this test holds, because Validation checked the same
                // value.
                if (ish4.PlatCategoryID != 0)
                {
                    // Converts the dropdown index back to the 1-based month, so index 11 is saved
                    // as 12.
                    ish4.Month = byte.Parse((MonthesDDL_Ind + 1).ToString());
                    ish4.SumFeePFR = SumFeePFR;
                    ish4.BaseALL = BaseALL;
                    ish4.BaseGPD = BaseGPD;
                    ish4.SumPrevBaseALL = SumPrevBaseALL;
                    ish4.SumPrevBaseGPD = SumPrevBaseGPD;

                    // In edit mode the row already belongs to the collection, so it is not added
                    // again.
                    if (Action == "add") ODV_Stat.ISH2017.FormsSZV_ISH_4_2017.Add(ish4);

                    _mainWindow.Close();
                }
            }
            else
            {
                // The window stays open with the entered values, so a category can be picked and
                // save retried.
                val.Show(_mainWindow);
            }
        }

        public bool Validation()
        {
            bool valid = true;
            val.Clear();

            // Uses the pending pick if there is one, otherwise the row's stored ID; 0 means no
            // category is set.
            if ((_platCat == null ? ish4.PlatCategoryID : _platCat.ID) == 0) { val.Add("Категория плательщика - не определена"); valid = false; }

            return valid;
        }

        /// <summary>
        /// Closes without writing anything to the row.
        /// </summary>
        private void closeBtn_Click() { _mainWindow.Close(); }
        #endregion
        
        #region ===================================================  [ Get/Set ]  ======================================================= 

        public string btnName { get => _btnName; set { _btnName = value; OnPropertyChanged("btnName"); } }
        /// <summary>
        /// The caption starts as this prompt and is replaced by the category's code and name once a
        /// category is known.
        /// </summary>
        private string _btnName = "Категория плательщика - не определена... Нажмите для выбора";

        public bool fixPlatCatCheckBox { get => _fixPlatCatCheckBox; set { _fixPlatCatCheckBox = value; OnPropertyChanged("fixPlatCatCheckBox"); } }
        #region <Настройка> -> Selectors
        public int MonthesDDL_Ind { get => _MonthesDDL_Ind; set { _MonthesDDL_Ind = value; OnPropertyChanged("MonthesDDL_Ind"); } }
        /// <summary>
        /// The selected item text is bound, but save uses only MonthesDDL_Ind.
        /// </summary>
        public string MonthesDDL_Item { get => _MonthesDDL_Item; set { _MonthesDDL_Item = value; OnPropertyChanged("MonthesDDL_Item"); } }
        #endregion

        #region <Проверки сведений> -> Записываемые данные
        public decimal SumFeePFR { get => _SumFeePFR; set { _SumFeePFR = value; OnPropertyChanged("SumFeePFR"); } }
        public decimal BaseALL { get => _BaseALL; set { _BaseALL = value; OnPropertyChanged("BaseALL"); } }
        public decimal BaseGPD { get => _BaseGPD; set { _BaseGPD = value; OnPropertyChanged("BaseGPD"); } }
        public decimal SumPrevBaseALL { get => _SumPrevBaseALL; set { _SumPrevBaseALL = value; OnPropertyChanged("SumPrevBaseALL"); } }
        public decimal SumPrevBaseGPD { get => _SumPrevBaseGPD; set { _SumPrevBaseGPD = value; OnPropertyChanged("SumPrevBaseGPD"); } }
        #endregion

        #endregion
    }
}
