/*
 * Runs the dialog that edits one row of section 3.4 (FormsRSW2014_1_Razd_3_4). The constructor
 * takes the action, year type and row from the static RSW2014_Stat holder and copies the row's
 * fields into bindable properties. Save checks the fields and the uniqueness of the order number
 * against RSW2014_Stat.RSW_3_4_List, writes the properties back to the row, publishes it with
 * Saved set to true and calls CloseAction. Cancel sets Saved to false and closes without touching
 * the row.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using static System.Net.Mime.MediaTypeNames;

namespace PU.ViewModels.FormsRSW1_2014
{
    public class RSW2014_3_4_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        PU.Models.pu6Entities db = new PU.Models.pu6Entities();
        Logging log = new Logging();

        IDialogService _dialogService;
        Window _mainWindow;
        public Action CloseAction { get; set; }

        public string action { get; set; }
        public short yearType { get; set; }

        public FormsRSW2014_1_Razd_3_4 formData { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        public RSW2014_3_4_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                action = RSW2014_Stat.Action;
                yearType = RSW2014_Stat.yearType;
                // When no row was handed over, a new empty record is edited instead, so later code
                // never sees a null formData.
                formData = RSW2014_Stat.Razd_3_4 ?? new FormsRSW2014_1_Razd_3_4();

                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                CancelBtn = ReactiveCommand.Create(CancelBtn_Click);

                LoadFields();
            }
            catch (Exception ex)
            {
                // The error is logged as type name, method name and message, and is not rethrown.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private decimal? _NumOrd;
        public decimal? NumOrd
        {
            get => _NumOrd;
            set
            {
                _NumOrd = value;
                OnPropertyChanged("NumOrd");
            }
        }

        private string _OKWED;
        public string OKWED
        {
            get => _OKWED;
            set
            {
                _OKWED = value;
                OnPropertyChanged("OKWED");
            }
        }

        private string _NameOKWED;
        public string NameOKWED
        {
            get => _NameOKWED;
            set
            {
                _NameOKWED = value;
                OnPropertyChanged("NameOKWED");
            }
        }

        private decimal? _Income;
        public decimal? Income
        {
            get => _Income;
            set
            {
                _Income = value;
                OnPropertyChanged("Income");
            }
        }

        private decimal? _RateIncome;
        public decimal? RateIncome
        {
            get => _RateIncome;
            set
            {
                _RateIncome = value;
                OnPropertyChanged("RateIncome");
            }
        }

        private void LoadFields()
        {
            // A null order number stays null; any other value is widened to decimal for the bound
            // property.
            NumOrd = formData.NumOrd.HasValue ? (decimal)formData.NumOrd.Value : null;
            OKWED = formData.OKWED;
            NameOKWED = formData.NameOKWED;
            Income = formData.Income;
            RateIncome = formData.RateIncome;
        }

        private void ApplyFields()
        {
            // Casting to long drops any fractional part toward zero, so an entered 3.7 is stored
            // as 3.
            formData.NumOrd = NumOrd.HasValue ? (long)NumOrd.Value : null;
            formData.OKWED = OKWED;
            formData.NameOKWED = NameOKWED;
            formData.Income = Income;
            formData.RateIncome = RateIncome;
        }

        private void Warn(string msg)
        {
            // Shows a warning box whose callback does nothing; each caller returns right after it,
            // so the dialog stays open.
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", msg, "warning", () => { });
        }

        public void SaveBtn_Click()
        {
            try
            {
                // Only null or empty fails; a value of spaces passes.
                if (string.IsNullOrEmpty(OKWED))
                {
                    Warn("Заполните код по ОКВЭД.");
                    return;
                }
                if (string.IsNullOrEmpty(NameOKWED))
                {
                    Warn("Заполните наименование.");
                    return;
                }

                // With no list, nothing can clash.
                var list = RSW2014_Stat.RSW_3_4_List ?? new List<FormsRSW2014_1_Razd_3_4>();
                // A blank number is checked as 0, so it clashes with an existing row numbered 0,
                // even though ApplyFields then stores null.
                var numOrd = NumOrd.HasValue ? (long)NumOrd.Value : 0L;
                // When editing, the row's own ID is excluded, so keeping number 2 on the row that
                // already has 2 passes. Any other action checks every row, so adding a second 2 is
                // rejected.
                bool duplicate = action == "edit"
                    ? list.Any(x => x.NumOrd == numOrd && x.ID != formData.ID)
                    : list.Any(x => x.NumOrd == numOrd);
                if (duplicate)
                {
                    Warn("Дублирование ключу уникальности. Исправьте порядковый номер.");
                    return;
                }

                // Fields reach formData only after all checks pass, so a rejected save leaves the
                // row unchanged.
                ApplyFields();
                RSW2014_Stat.Razd_3_4 = formData;
                // The caller reads Saved to decide whether to use Razd_3_4; CloseAction is
                // supplied by the view.
                RSW2014_Stat.Saved = true;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void CancelBtn_Click()
        {
            // ApplyFields is never called on this path, so formData keeps its loaded values.
            RSW2014_Stat.Saved = false;
            CloseAction?.Invoke();
        }
    }
}
