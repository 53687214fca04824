using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;

namespace PU.ViewModels.FormsRSW2_2014
{
    /// <summary>
    /// What the two person rows of the RSW-2 form (section 2.2, the members of the farm, and
    /// section 2.3, the corrections) share: the row number, the SNILS typed as ХХХ-ХХХ-ХХХ ХХ, the
    /// name and the period. The window works on formData; Save checks it and closes with
    /// SaveClicked set, and DialogService hands formData back to the form.
    /// </summary>
    public abstract class RSW2_2014_PersonEditViewModel<T> : ViewModelBase, INotifyPropertyChanged where T : class
    {
        protected IDialogService _dialogService;
        protected Window _mainWindow;

        public string action { get; set; }
        public T formData { get; set; }
        public bool SaveClicked { get; set; }
        public bool autoCalc { get; set; }
        public short calcYear { get; set; }
        /// <summary>Row numbers the other rows of the section hold.</summary>
        protected List<long> nums;

        private string _SNILS = "";
        public string SNILS { get => _SNILS; set { _SNILS = value; OnPropertyChanged(nameof(SNILS)); } }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        protected RSW2_2014_PersonEditViewModel(Window owner, string act, T data, bool autoCalc, short calcYear, long numRec, List<long> nums)
        {
            _mainWindow = owner;
            _dialogService = new DialogService();
            action = string.IsNullOrEmpty(act) ? "add" : act;
            formData = data ?? (T)Activator.CreateInstance(typeof(T));
            this.autoCalc = autoCalc;
            this.calcYear = calcYear;
            this.nums = nums ?? new List<long>();
            if (Get<long?>("NumRec") == null) Set("NumRec", (long?)numRec);
            if (Get<short>("Year") == 0) Set("Year", calcYear);
            string num = Get<string>("InsuranceNumber");
            if (!string.IsNullOrEmpty(num)) SNILS = Utils.ParseSNILS(num, Get<byte?>("ControlNumber"));
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            CancelBtn = ReactiveCommand.Create(() => _mainWindow?.Close());
        }

        protected TV Get<TV>(string name) => (TV)typeof(T).GetProperty(name).GetValue(formData);
        protected void Set(string name, object value) => typeof(T).GetProperty(name).SetValue(formData, value);

        /// <summary>The typed SNILS goes into the number and its control number.</summary>
        public void SnilsLeave()
        {
            if (string.IsNullOrWhiteSpace(SNILS)) return;
            var s = Utils.ParseSNILS_XML(SNILS, true);
            Set("InsuranceNumber", s.num);
            Set("ControlNumber", s.contrNum);
            SNILS = Utils.ParseSNILS(s.num, s.contrNum);
        }

        public void SaveBtn_Click()
        {
            SnilsLeave();
            string err = "";
            if (string.IsNullOrWhiteSpace(Get<string>("LastName"))) err += "Не указана фамилия.\n";
            if (!Utils.ValidateSSN(new string(SNILS.Where(char.IsDigit).ToArray()))) err += "Страховой номер указан неверно.\n";
            long? numRec = Get<long?>("NumRec");
            if (numRec.HasValue && nums.Contains(numRec.Value)) err += "Запись с номером " + numRec + " уже есть.\n";
            DateTime? b = Get<DateTime?>("DateBegin"), e = Get<DateTime?>("DateEnd");
            if (b.HasValue && e.HasValue && b > e) err += "Дата начала периода позже даты окончания.\n";
            if (err != "")
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", err.Trim(), "Ok");
                return;
            }
            if (autoCalc) Calc();
            SaveClicked = true;
            _mainWindow?.Close();
        }

        /// <summary>Sums of the row worked out from the MROT of calcYear, where the section has them.</summary>
        protected virtual void Calc() { }

        /// <summary>
        /// Whole months of the period within calcYear (the whole year when no dates are given).
        /// </summary>
        protected int Months()
        {
            DateTime yb = new DateTime(calcYear, 1, 1), ye = new DateTime(calcYear, 12, 31);
            DateTime b = Get<DateTime?>("DateBegin") ?? yb, e = Get<DateTime?>("DateEnd") ?? ye;
            if (b < yb) b = yb;
            if (e > ye) e = ye;
            return e < b ? 0 : (e.Year - b.Year) * 12 + e.Month - b.Month + 1;
        }
    }

    /// <summary>Section 2.2: a member of the farm and the contributions for him.</summary>
    public class RSW2_2014_2_EditViewModel : RSW2_2014_PersonEditViewModel<FormsRSW2014_2_2>
    {
        public RSW2_2014_2_EditViewModel(Window owner, string act, FormsRSW2014_2_2 data, bool autoCalc, short calcYear, long numRec, List<long> nums)
            : base(owner, act, data, autoCalc, calcYear, numRec, nums) { }

        /// <summary>
        /// The fixed contributions: twelve MROT of the year at 26 % to the pension fund and 5.1 % to
        /// medical insurance, for the months of the period.
        /// </summary>
        protected override void Calc()
        {
            using var db = new pu6Entities();
            var mrot = db.MROT.AsNoTracking().FirstOrDefault(x => x.Year == calcYear);
            if (mrot == null) return;
            int months = Months();
            formData.SumOPS = Math.Round(mrot.Mrot * 0.26m * months, 2);
            formData.SumOMS = Math.Round(mrot.Mrot * 0.051m * months, 2);
        }
    }

    /// <summary>Section 2.3: a correction of the contributions of an earlier period.</summary>
    public class RSW2_2014_3_EditViewModel : RSW2_2014_PersonEditViewModel<FormsRSW2014_2_3>
    {
        public short yearT { get; set; }

        public RSW2_2014_3_EditViewModel(Window owner, string act, FormsRSW2014_2_3 data, bool autoCalc, short calcYear, short yearT, long numRec, List<long> nums)
            : base(owner, act, data, autoCalc, calcYear, numRec, nums)
        {
            this.yearT = yearT;
        }
    }
}
