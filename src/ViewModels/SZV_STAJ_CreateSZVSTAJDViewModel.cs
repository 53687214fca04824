/*
 * Builds a supplementary SZV-STAJ form from SZV-STAJ records of the form whose ID is in
 * Transport.ID. It reuses the SZV-KORR builder's helpers for record selection, form header and
 * copying periods of service. The constructor fixes the default scope, sets the signing date to
 * today and reads the source form's year. The start command creates one new record per selected
 * record and copies its contribution periods and periods of service into fresh entities. It stores
 * the new form with its records through one SaveChanges.
 */
using Avalonia.Controls;
using Avalonia.Media;
using System;
using MailKit;
using ReactiveUI;
using System.Reactive;
using PU.Models;
using PU.Views;
using PU.Services;
using PU.Classes;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    public class SZV_STAJ_CreateSZVSTAJDViewModel : ViewModelBase
    {
        #region ConfigureCommands
        public ReactiveUI.ReactiveCommand<Unit, Unit> startBtn { get; }
        public ReactiveUI.ReactiveCommand<Unit, Unit> closeBtn { get; }
        #endregion

        #region Private fields
        private PU.Models.pu6Entities db = new PU.Models.pu6Entities();
        private Services.IDialogService _dialogService;
        private Window _mainWindow;
        private PU.Services.Logging log = new Services.Logging();

        //Для даты подписи
        private DateTime? _DateUnderwriteMaskedEditBox;
        /// <summary>
        /// Set by the constructor to the year of the form the records come from.
        /// </summary>
        private decimal _Year;
        private int _switchStaffListDDL_Ind;
        private string _switchStaffListDDL;
        #endregion
        #region Functions

        #region Constructors
        public SZV_STAJ_CreateSZVSTAJDViewModel(Window mainWindow, long currentStaffId = 0, List<long> staffList_temp = null)
        {
            try
            {
                _mainWindow = mainWindow;

                _dialogService = new Services.DialogService();
                this.currentStaffId = currentStaffId;
                this.staffList_temp = staffList_temp;
                // The list window passes the SZV-STAJ records it has: the current one and the checked ones.
                switchStaffListDDL_Ind = staffList_temp != null && staffList_temp.Any() ? 2 : (currentStaffId != 0 ? 1 : 0);
                DateUnderwriteMaskedEditBox = DateTime.Today;
                // FirstOrDefault yields 0 when no form has ID Transport.ID, so Year then reads 0
                // unless the user changes it.
                Year = db.FormsODV_1_2017.Where(x => x.ID == Transport.ID).Select(x => (decimal)x.Year).FirstOrDefault();

                // Добавляем событие обработки нажатия кнопки
                startBtn = ReactiveUI.ReactiveCommand.Create(startBtn_Click);
                closeBtn = ReactiveUI.ReactiveCommand.Create(closeBtn_Click);
            }
            catch (Exception Exp)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + Exp.Message);
            }
        }
        #endregion

        #region Keys
        public Action CloseAction { get; set; }
        public DateTime? DateUnderwriteMaskedEditBox
        {
            get => _DateUnderwriteMaskedEditBox;
            set
            {
                _DateUnderwriteMaskedEditBox = value;
                OnPropertyChanged(nameof(DateUnderwriteMaskedEditBox));
            }
        }
        public decimal Year
        {
            get => _Year;
            set
            {
                _Year = value;
                OnPropertyChanged(nameof(Year));
            }
        }
        public int switchStaffListDDL_Ind
        {
            get => _switchStaffListDDL_Ind;
            set
            {
                _switchStaffListDDL_Ind = value;
                OnPropertyChanged(nameof(switchStaffListDDL_Ind));
            }
        }
        public string switchStaffListDDL
        {
            get => _switchStaffListDDL;
            set
            {
                _switchStaffListDDL = value;
                OnPropertyChanged(nameof(switchStaffListDDL));
            }
        }
        #endregion

        private long currentStaffId;
        private List<long> staffList_temp;

        /// <summary>
        /// Makes a new ODV-1 form of type 1 (СЗВ-СТАЖ) for the year entered, with one supplementary
        /// record (TypeInfo 1, "Дополняющая") per chosen SZV-STAJ record of the form Transport.ID,
        /// copying its contribution periods and periods of service.
        /// </summary>
        private void startBtn_Click()
        {
            // Same selection as the SZV-KORR builder, so the same scope numbers apply. Records
            // arrive with their contribution periods and periods of service loaded.
            List<FormsSZV_STAJ_2017> source = SZV_STAJ_CreateSZVKORRViewModel.SourceRecords(db, switchStaffListDDL_Ind, currentStaffId, staffList_temp);
            if (source.Count == 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Пустой список сотрудников для формирования! Необходимо выбрать сотрудников!", "Ok", null);
                return;
            }
            try
            {
                // Year may be the source form's year or one the user typed. A value outside the
                // short range throws here and reaches the error dialog.
                FormsODV_1_2017 odv = SZV_STAJ_CreateSZVKORRViewModel.NewOdv(source[0].FormsODV_1_2017, (short)Year, 1, DateUnderwriteMaskedEditBox);
                foreach (FormsSZV_STAJ_2017 sz in source)
                {
                    // Code and the fee totals come from the source record, whereas the SZV-KORR
                    // builder takes Code from the new form. DateComposit is the moment of
                    // generation, and DateFilling is the form's signing date.
                    FormsSZV_STAJ_2017 szv = new FormsSZV_STAJ_2017
                    {
                        InsurerID = sz.InsurerID,
                        StaffID = sz.StaffID,
                        Year = (short)Year,
                        Code = sz.Code,
                        TypeInfo = 1,
                        Dismissed = sz.Dismissed,
                        OPSFeeNach = sz.OPSFeeNach,
                        DopTarFeeNach = sz.DopTarFeeNach,
                        DateFilling = odv.DateFilling,
                        DateComposit = DateTime.Now
                    };
                    // Only the three period fields are copied into new entities; keys and owner
                    // links come from the collection the copy joins.
                    foreach (FormsSZV_STAJ_4_2017 r in sz.FormsSZV_STAJ_4_2017)
                        szv.FormsSZV_STAJ_4_2017.Add(new FormsSZV_STAJ_4_2017 { DNPO_DateFrom = r.DNPO_DateFrom, DNPO_DateTo = r.DNPO_DateTo, DNPO_Fee = r.DNPO_Fee });
                    // The shared helper clears keys and owners, so the source record's rows stay
                    // untouched.
                    foreach (StajOsn osn in sz.StajOsn) szv.StajOsn.Add(SZV_STAJ_CreateSZVKORRViewModel.CopyStajOsn(osn));
                    odv.FormsSZV_STAJ_2017.Add(szv);
                }
                // The new form, its records and all copied child rows are inserted by this one
                // SaveChanges; any failure goes to the error dialog below.
                db.FormsODV_1_2017.Add(odv);
                db.SaveChanges();
                // One supplementary record is made per source record, so source.Count is the
                // number reported.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Формирование", "Сформирована форма СЗВ-СТАЖ (дополняющая). Записей: " + source.Count, "Ok", () => _mainWindow.Close());
            }
            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При формировании записей произошла ошибка: " + (ex.InnerException?.Message ?? ex.Message), "Ok", null);
            }
        }

        /// <summary>
        /// Closes the window directly; nothing is saved.
        /// </summary>
        private void closeBtn_Click()
        {
            _mainWindow.Close();
        }



        #endregion
    }
}
