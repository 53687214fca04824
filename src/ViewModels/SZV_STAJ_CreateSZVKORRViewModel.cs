/*
 * Builds a corrective SZV-KORR form from SZV-STAJ records of the form whose ID is in Transport.ID.
 * The constructor picks the default scope from what the list window passed and sets the signing
 * date to today. The start command then loads the chosen records with SourceRecords, makes a new
 * header with NewOdv, and adds one corrective record per source record, with its periods copied by
 * CopyStajOsn. Everything is stored with a single SaveChanges. The three static helpers are shared
 * with the supplementary SZV-STAJ builder, so changing them changes both outputs.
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
    public class SZV_STAJ_CreateSZVKORRViewModel : ViewModelBase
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
        //Год
        private decimal _Year = DateTime.Now.Year;
        //Для DDL
        private int _switchStaffListDDL_Ind;
        private string _switchStaffListDDL;
        //Для даты подписи
        private DateTime? _DateUnderwriteMaskedEditBox;
        #endregion
        #region Functions

        #region Constructors
        public SZV_STAJ_CreateSZVKORRViewModel(Window mainWindow, long currentStaffId = 0, List<long> staffList_temp = null)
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
        //год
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
        public DateTime? DateUnderwriteMaskedEditBox
        {
            get => _DateUnderwriteMaskedEditBox;
            set
            {
                _DateUnderwriteMaskedEditBox = value;
                OnPropertyChanged(nameof(DateUnderwriteMaskedEditBox));
            }
        }
        #endregion

        private long currentStaffId;
        private List<long> staffList_temp;

        /// <summary>
        /// Makes a new ODV-1 form of type 3 (СЗВ-КОРР) for the year entered, with one corrective
        /// record (TypeInfo 0) per chosen SZV-STAJ record of the form Transport.ID: the corrected
        /// period is the source record's year and form code, and its periods of service are copied.
        /// </summary>
        private void startBtn_Click()
        {
            List<FormsSZV_STAJ_2017> source = SourceRecords(db, switchStaffListDDL_Ind, currentStaffId, staffList_temp);
            // For example, the checked-records choice with no IDs passed ends here with a warning,
            // and nothing is written.
            if (source.Count == 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Пустой список сотрудников для формирования! Необходимо выбрать сотрудников!", "Ok", null);
                return;
            }
            try
            {
                // All source records share form Transport.ID, so the first record's form supplies
                // the header for the whole batch.
                FormsODV_1_2017 odv = NewOdv(source[0].FormsODV_1_2017, (short)Year, 3, DateUnderwriteMaskedEditBox);
                foreach (FormsSZV_STAJ_2017 sz in source)
                {
                    // Year, Code and DateFilling come from the new form, so a null signing date
                    // becomes today via NewOdv. The corrected insurer's identity fields are stored
                    // as empty strings rather than null.
                    FormsSZV_KORR_2017 korr = new FormsSZV_KORR_2017
                    {
                        InsurerID = sz.InsurerID,
                        StaffID = sz.StaffID,
                        Year = (short)Year,
                        Code = odv.Code,
                        YearKorr = sz.Year,
                        CodeKorr = sz.FormsODV_1_2017.Code,
                        TypeInfo = 0,
                        Dismissed = sz.Dismissed,
                        DateFilling = odv.DateFilling,
                        ContractNum = "",
                        DopTarCode = "",
                        RegNumKorr = "",
                        INNKorr = "",
                        KPPKorr = "",
                        ShortNameKorr = ""
                    };
                    foreach (StajOsn osn in sz.StajOsn) korr.StajOsn.Add(CopyStajOsn(osn));
                    odv.FormsSZV_KORR_2017.Add(korr);
                }
                // Adding only the header is enough, because the new records and their copied
                // periods are reached through its collections and are inserted by this one
                // SaveChanges.
                db.FormsODV_1_2017.Add(odv);
                db.SaveChanges();
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Формирование", "Сформирована форма СЗВ-КОРР. Записей: " + source.Count, "Ok", () => _mainWindow.Close());
            }
            catch (Exception ex)
            {
                // The inner exception's message is preferred; for a failed SaveChanges it usually
                // carries the database's own reason rather than the generic update error.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При формировании записей произошла ошибка: " + (ex.InnerException?.Message ?? ex.Message), "Ok", null);
            }
        }

        private void closeBtn_Click()
        {
            _mainWindow.Close();
        }

        /// <summary>
        /// The SZV-STAJ records of the form Transport.ID the choice names: 0 all of them, 1 the
        /// current record, 2 the checked records.
        /// </summary>
        internal static List<FormsSZV_STAJ_2017> SourceRecords(pu6Entities db, int scope, long currentStaffId, List<long> staffList_temp)
        {
            // Transport.ID is read once into a local, so the query filters on the value it has at
            // this call.
            long odvId = Transport.ID;
            // The Includes load the source form, contribution periods, and periods of service with
            // their special conditions in this one query. Both builders read all of these from the
            // returned records.
            IQueryable<FormsSZV_STAJ_2017> q = db.FormsSZV_STAJ_2017.Include(x => x.FormsODV_1_2017).Include(x => x.FormsSZV_STAJ_4_2017)
                .Include(x => x.StajOsn).ThenInclude(x => x.StajLgot).Where(x => x.FormsODV_1_2017_ID == odvId);
            // Scope 0, and any value other than 1 or 2, adds no filter and returns every record of
            // the form.
            switch (scope)
            {
                case 1:
                    // This matches the record's own ID, not StaffID, so currentStaffId must hold
                    // an SZV-STAJ record ID.
                    q = q.Where(x => x.ID == currentStaffId);
                    break;
                case 2:
                    // A null list becomes empty, so scope 2 then yields no records.
                    List<long> ids = staffList_temp ?? new List<long>();
                    q = q.Where(x => ids.Contains(x.ID));
                    break;
            }
            return q.ToList();
        }

        /// <summary>
        /// A new form of the given type with the header of the source form.
        /// </summary>
        internal static FormsODV_1_2017 NewOdv(FormsODV_1_2017 src, short year, byte typeForm, DateTime? date)
        {
            // No ID is set, so this is a new row. TypeInfo is 0 for the new form, and a null date
            // falls back to today.
            return new FormsODV_1_2017
            {
                InsurerID = src.InsurerID,
                Year = year,
                Code = src.Code,
                TypeInfo = 0,
                TypeForm = typeForm,
                DateFilling = date ?? DateTime.Today,
                ConfirmDolgn = src.ConfirmDolgn,
                ConfirmLastName = src.ConfirmLastName,
                ConfirmFirstName = src.ConfirmFirstName,
                ConfirmMiddleName = src.ConfirmMiddleName
            };
        }

        /// <summary>
        /// A detached copy of a period of service with its special conditions; the owner keys are
        /// cleared so that the copy belongs only to the record it is added to.
        /// </summary>
        internal static StajOsn CopyStajOsn(StajOsn src)
        {
            StajOsn osn = EntityReflectionSync.CloneScalars<StajOsn>(src, EntityReflectionSync.Names(typeof(StajOsn)));
            // ID 0 makes the copy a new row, and clearing all three owner keys detaches it from
            // the source record. Its owner comes from the navigation collection it is added to.
            osn.ID = 0;
            osn.FormsSZV_STAJ_2017_ID = null;
            osn.FormsSZV_ISH_2017_ID = null;
            osn.FormsSZV_KORR_2017_ID = null;
            foreach (StajLgot lg in src.StajLgot)
            {
                StajLgot lgot = EntityReflectionSync.CloneScalars<StajLgot>(lg, EntityReflectionSync.Names(typeof(StajLgot)));
                lgot.ID = 0;
                // Like its parent, each special condition gets key 0; its link to the copied
                // period comes from the StajLgot collection it joins.
                lgot.StajOsnID = 0;
                osn.StajLgot.Add(lgot);
            }
            return osn;
        }



        #endregion
    }
}
