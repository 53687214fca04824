/*
 * Edits one SZV-6-4 form in place. The bound properties write straight into the SZV_6_4 entity.
 * The constructor either takes the given form or builds a new one with defaults, and loads the
 * type-of-information list and the form's payer category. The payer-category picker returns its
 * choice through Transport.TrasnportID. Save_Click validates the form, clears the corrected period
 * of primary information, then inserts the form or copies it over the stored row. OnSavedCallback
 * gets true only after a successful save; Close sends false.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using MethodBase = System.Reflection.MethodBase;

namespace PU.ViewModels
{
    /// <summary>
    /// Editor of one SZV-6-4 form of an employee: the period, the type of information with the
    /// corrected period, the category of the payer, the payments of the quarter by month and the
    /// contributions. The sums are bound straight to SZV_6_4. Save writes the form and tells the
    /// caller through the callback (true: saved, false: closed without saving).
    /// </summary>
    public class SZV_6_4_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();

        public string action { get; set; }
        public Staff staff { get; set; }
        public FormsSZV_6_4 SZV_6_4 { get; set; }
        public Action<bool> OnSavedCallback { get; set; }

        /// <summary>
        /// Joins the name parts, trims the spaces left by a missing part, then appends the SNILS
        /// formatted by Utils.ParseSNILS. It is empty when there is no employee.
        /// </summary>
        public string FioLabel => staff == null ? "" : (staff.LastName + " " + staff.FirstName + " " + staff.MiddleName).Trim() + "   " + Utils.ParseSNILS(staff.InsuranceNumber, (short?)staff.ControlNumber);

        public ObservableCollection<TypeInfo> TypeInfoList { get; }
        public TypeInfo SelectedTypeInfo
        {
            // Null when no entry of the list has the form's TypeInfoID.
            get => TypeInfoList.FirstOrDefault(x => x.ID == SZV_6_4.TypeInfoID);
            set
            {
                // A null selection leaves the ID unchanged. IsKorrEnabled is still raised so that
                // the corrected-period fields turn on or off right away.
                if (value != null) SZV_6_4.TypeInfoID = value.ID;
                OnPropertyChanged(nameof(SelectedTypeInfo));
                OnPropertyChanged(nameof(IsKorrEnabled));
            }
        }
        /// <summary>The corrected period is filled only for correcting and cancelling information.</summary>
        public bool IsKorrEnabled => SZV_6_4.TypeInfoID > 1;

        /// <summary>Reporting periods: the code is the last month of the period (0 - the year).</summary>
        public List<byte> QuarterList { get; } = new List<byte> { 3, 6, 9, 0 };

        /// <summary>
        /// A cleared date falls back to today, so the form always keeps a filling date.
        /// </summary>
        public DateTime? DateFilling { get => SZV_6_4.DateFilling; set { SZV_6_4.DateFilling = value ?? DateTime.Today; OnPropertyChanged(nameof(DateFilling)); } }

        /// <summary>
        /// This field, not PlatCategoryID, drives both the button text and the check in Save_Click.
        /// </summary>
        private PlatCategory _PlatCat;
        public string PlatCatButtonText => _PlatCat == null ? "Категория плательщика - не определена... Нажмите для выбора" : "Категория плательщика - " + _PlatCat.Code + " " + _PlatCat.Name;

        public ReactiveCommand<Unit, Unit> Save { get; }
        public ReactiveCommand<Unit, Unit> Close { get; }
        public ReactiveCommand<Unit, Unit> SelectPlatCat { get; }

        public SZV_6_4_EditViewModel(Window owner, string action, Staff staff, FormsSZV_6_4 szv, Action<bool> onSavedCallback = null)
        {
            _mainWindow = owner;
            _dialogService = new DialogService();
            this.action = action;
            this.staff = staff;
            OnSavedCallback = onSavedCallback;
            using (var db = new pu6Entities())
            {
                // Ordered by ID, so a new form gets the lowest type ID, or 1 when the table is
                // empty.
                TypeInfoList = new ObservableCollection<TypeInfo>(db.TypeInfo.AsNoTracking().OrderBy(x => x.ID).ToList());
                // An existing form is edited in place, so the caller's object sees the changes
                // even when they are not saved. A new form starts as 2013, code 3, contract type
                // 1, dated today.
                SZV_6_4 = szv ?? new FormsSZV_6_4
                {
                    InsurerID = Options.InsID,
                    StaffID = staff?.ID ?? 0,
                    TypeInfoID = TypeInfoList.FirstOrDefault()?.ID ?? 1,
                    Year = 2013,
                    Quarter = 3,
                    TypeContract = 1,
                    DateFilling = DateTime.Today,
                };
                // Stays null when the form has no category, and the button then asks the user to
                // pick one.
                _PlatCat = db.PlatCategory.AsNoTracking().FirstOrDefault(x => x.ID == SZV_6_4.PlatCategoryID);
            }
            Save = ReactiveCommand.Create(Save_Click);
            Close = ReactiveCommand.Create(() => { OnSavedCallback?.Invoke(false); _mainWindow?.Close(); });
            SelectPlatCat = ReactiveCommand.Create(() => _dialogService.ShowDialog_PlatCategoryFrm(_mainWindow, () =>
            {
                using var db = new pu6Entities();
                // Runs after the picker closes. When no category matches TrasnportID, the previous
                // choice is kept, so closing the picker without a choice does not clear it.
                _PlatCat = db.PlatCategory.AsNoTracking().FirstOrDefault(x => x.ID == Transport.TrasnportID) ?? _PlatCat;
                if (_PlatCat != null) SZV_6_4.PlatCategoryID = _PlatCat.ID;
                OnPropertyChanged(nameof(PlatCatButtonText));
            }));
        }

        public void Save_Click()
        {
            string err = "";
            if (_PlatCat == null) err += "Не выбрана категория плательщика.\n";
            // For example, a correcting form (TypeInfoID 2) with a corrected year but no corrected
            // quarter gets this message.
            if (IsKorrEnabled && (!SZV_6_4.YearKorr.HasValue || !SZV_6_4.QuarterKorr.HasValue)) err += "Не указан корректируемый период.\n";
            if (err != "")
            {
                // Both messages can show together. Trim removes the trailing newline.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", err.Trim(), "warning");
                return;
            }
            // For primary information, any corrected period left from an earlier type selection is
            // cleared, so it is not stored.
            if (!IsKorrEnabled) { SZV_6_4.YearKorr = null; SZV_6_4.QuarterKorr = null; }
            try
            {
                using (var db = new pu6Entities())
                {
                    // ID 0 marks a new form, which is inserted. Otherwise the stored row is loaded
                    // and SetValues copies the scalar values onto it, so the edited object itself
                    // never has to be tracked by this context.
                    if (SZV_6_4.ID == 0)
                        db.FormsSZV_6_4.Add(SZV_6_4);
                    else
                        db.Entry(db.FormsSZV_6_4.First(x => x.ID == SZV_6_4.ID)).CurrentValues.SetValues(SZV_6_4);
                    db.SaveChanges();
                }
                // Reached only after a successful save. On an error the window stays open and the
                // callback is not called.
                OnSavedCallback?.Invoke(true);
                _mainWindow?.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении формы СЗВ-6-4 произошла ошибка! Код ошибки: " + ex.Message, "error");
            }
        }
    }
}
