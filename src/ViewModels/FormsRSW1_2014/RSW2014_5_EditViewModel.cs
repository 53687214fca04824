/*
 * Edits one section 5 row held in memory. The constructor copies the row handed over in
 * RSW2014_Stat.Razd_5 into bindable properties, and the view edits those properties. SaveBtn_Click
 * checks them against RSW2014_Stat.RSW_5_List and then writes them back into the same object.
 * InsuranceLeave can fill in the name from the insurer's staff when the SNILS field is left. After
 * CloseAction the caller reads RSW2014_Stat.Saved to learn whether the row changed. Cancel leaves
 * the row object untouched, because only Save writes to it.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels.FormsRSW1_2014
{
    /// <summary>
    /// Section 5 row (a student of a student team, paid at the reduced tariff). The row comes in
    /// and goes back through RSW2014_Stat.Razd_5 and Saved, like the section 4 editor.
    /// </summary>
    public class RSW2014_5_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        public Action CloseAction { get; set; }
        public string action { get; set; }
        /// <summary>
        /// The row being edited, shared by reference with the caller. When no row is handed over a
        /// blank one is created, and the caller gets it back through Razd_5 on save.
        /// </summary>
        public FormsRSW2014_1_Razd_5 formData { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        private decimal? _NumOrd;
        public decimal? NumOrd { get => _NumOrd; set { _NumOrd = value; OnPropertyChanged(nameof(NumOrd)); } }
        private string _Insurance;
        public string Insurance { get => _Insurance; set { _Insurance = value; OnPropertyChanged(nameof(Insurance)); } }
        private string _LastName;
        public string LastName { get => _LastName; set { _LastName = value; OnPropertyChanged(nameof(LastName)); } }
        private string _FirstName;
        public string FirstName { get => _FirstName; set { _FirstName = value; OnPropertyChanged(nameof(FirstName)); } }
        private string _MiddleName;
        public string MiddleName { get => _MiddleName; set { _MiddleName = value; OnPropertyChanged(nameof(MiddleName)); } }
        private string _NumSpravka;
        public string NumSpravka { get => _NumSpravka; set { _NumSpravka = value; OnPropertyChanged(nameof(NumSpravka)); } }
        private DateTime? _DateSpravka;
        public DateTime? DateSpravka { get => _DateSpravka; set { _DateSpravka = value; OnPropertyChanged(nameof(DateSpravka)); } }
        private string _NumSpravka1;
        public string NumSpravka1 { get => _NumSpravka1; set { _NumSpravka1 = value; OnPropertyChanged(nameof(NumSpravka1)); } }
        private DateTime? _DateSpravka1;
        public DateTime? DateSpravka1 { get => _DateSpravka1; set { _DateSpravka1 = value; OnPropertyChanged(nameof(DateSpravka1)); } }
        private decimal? _SumPay;
        public decimal? SumPay { get => _SumPay; set { _SumPay = value; OnPropertyChanged(nameof(SumPay)); } }
        private decimal? _SumPay_0;
        public decimal? SumPay_0 { get => _SumPay_0; set { _SumPay_0 = value; OnPropertyChanged(nameof(SumPay_0)); } }
        private decimal? _SumPay_1;
        public decimal? SumPay_1 { get => _SumPay_1; set { _SumPay_1 = value; OnPropertyChanged(nameof(SumPay_1)); } }
        private decimal? _SumPay_2;
        public decimal? SumPay_2 { get => _SumPay_2; set { _SumPay_2 = value; OnPropertyChanged(nameof(SumPay_2)); } }

        public RSW2014_5_EditViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            CancelBtn = ReactiveCommand.Create(CancelBtn_Click);
            try
            {
                action = RSW2014_Stat.Action;
                formData = RSW2014_Stat.Razd_5 ?? new FormsRSW2014_1_Razd_5();
                NumOrd = formData.NumOrd;
                Insurance = formData.Insurance;
                LastName = formData.LastName;
                FirstName = formData.FirstName;
                MiddleName = formData.MiddleName;
                NumSpravka = formData.NumSpravka;
                DateSpravka = formData.DateSpravka;
                NumSpravka1 = formData.NumSpravka1;
                DateSpravka1 = formData.DateSpravka1;
                SumPay = formData.SumPay;
                SumPay_0 = formData.SumPay_0;
                SumPay_1 = formData.SumPay_1;
                SumPay_2 = formData.SumPay_2;
            }
            catch (Exception ex)
            {
                // A failure while loading is only logged. The form then opens with whatever fields
                // were filled before the exception.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// When the insurance number (SNILS) field is left with a number of an employee of the
        /// current insurer and the name is still empty, the name is taken from the employee.
        /// </summary>
        public void InsuranceLeave()
        {
            // Keeps only the digits, so dashes and spaces are ignored. For example, "123-456-789
            // 01" gives "12345678901", and its first nine digits, "123456789", are the number
            // looked up. The control digits are not compared.
            var digits = new string((Insurance ?? "").Where(char.IsDigit).ToArray());
            // Nothing happens with fewer than nine digits or when a last name is already entered,
            // so a name typed by hand is never overwritten.
            if (digits.Length < 9 || !string.IsNullOrEmpty(LastName)) return;
            using var db = new pu6Entities();
            var num = digits.Substring(0, 9);
            // Only employees of the current insurer (Options.InsID) match, and the first match
            // wins.
            var staff = db.Staff.FirstOrDefault(x => x.InsurerID == Options.InsID && x.InsuranceNumber == num);
            if (staff == null) return;
            // The field is rewritten in its formatted form with the stored control number,
            // replacing what was typed.
            Insurance = Utils.ParseSNILS(staff.InsuranceNumber, (short?)staff.ControlNumber);
            LastName = staff.LastName;
            FirstName = staff.FirstName;
            MiddleName = staff.MiddleName;
        }

        public void SaveBtn_Click()
        {
            var list = RSW2014_Stat.RSW_5_List ?? new List<FormsRSW2014_1_Razd_5>();
            // An empty number is stored as 0 and a fractional one is truncated, so 3.7 becomes 3.
            long numOrd = NumOrd.HasValue ? (long)NumOrd.Value : 0;
            // The row's own object is skipped by reference, so re-saving an edited row with its
            // old number is not a duplicate. Any other row with the same number blocks the save,
            // including another row numbered 0.
            if (list.Any(x => x.NumOrd == numOrd && !ReferenceEquals(x, formData)))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Дублирование ключу уникальности. Исправьте порядковый номер.", "Ok");
                return;
            }
            if (string.IsNullOrWhiteSpace(LastName))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не заполнена фамилия", "Ok");
                return;
            }
            // Fields are written only after both checks pass, so a rejected save leaves the row as
            // it was.
            formData.NumOrd = numOrd;
            formData.Insurance = Insurance;
            formData.LastName = LastName;
            formData.FirstName = FirstName;
            formData.MiddleName = MiddleName;
            formData.NumSpravka = NumSpravka;
            formData.DateSpravka = DateSpravka;
            formData.NumSpravka1 = NumSpravka1;
            formData.DateSpravka1 = DateSpravka1;
            // Empty sums are stored as zero.
            formData.SumPay = SumPay ?? 0;
            formData.SumPay_0 = SumPay_0 ?? 0;
            formData.SumPay_1 = SumPay_1 ?? 0;
            formData.SumPay_2 = SumPay_2 ?? 0;
            RSW2014_Stat.Razd_5 = formData;
            RSW2014_Stat.Saved = true;
            CloseAction?.Invoke();
        }

        public void CancelBtn_Click()
        {
            // Saved false tells the caller that nothing changed.
            RSW2014_Stat.Saved = false;
            CloseAction?.Invoke();
        }
    }
}
