/*
 * Edit dialog for one work-period record (StajOsn) holding a number, start and end dates and a
 * CodeBEZR flag. TypeWindow chooses where the record lives: four types keep it in in-memory
 * collections of static state objects, while "SZV64" reads and writes it directly in the database
 * through a parent column named in SZV64_StajStat. The constructor reads action, number and
 * TypeWindow from static state and calls Load, which fills the bound properties. SaveBtn_Click
 * runs Validation against the sibling periods from GetExistingPeriods, copies the properties into
 * the record and closes the window. Exceptions in the constructor, Load and save are logged, not
 * shown.
 */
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
using System.Reflection;

namespace PU.ViewModels.Staj
{
    public class StajOsnViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private long _Number;

        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public string action { get; set; }
        public StajOsn StajOsn { get; set; }
        public string TypeWindow { get; set; }

        private Logging log = new Logging();
        /// <summary>
        /// Defaults for a new record: both dates are today and CodeBEZR is false, unless Load
        /// overwrites them.
        /// </summary>
        private bool? _CodeBEZR = false;
        private DateTime? _DateStart = DateTime.Now.Date;
        private DateTime? _DateEnd = DateTime.Now.Date;

        public StajOsnViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                action = FormsOptions.Action;
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                // This first value is replaced by Load in both the add and edit cases.
                Number = StajOsnFrmViewModelModel.Number;
                TypeWindow = ODV_Stat.TypeWindow;
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Returns the records that share the current parent: a copy of the in-memory collection
        /// for the four in-memory types, or a fresh query on the parent column for SZV64. A missing
        /// parent or an unknown TypeWindow gives an empty list.
        /// </summary>
        private List<StajOsn> GetExistingPeriods()
        {
            switch (TypeWindow)
            {
                case "СТАЖ":
                    return ODV_Stat.STAJ2017?.StajOsn?.ToList() ?? new List<StajOsn>();
                case "ИСХ":
                    return ODV_Stat.ISH2017?.StajOsn?.ToList() ?? new List<StajOsn>();
                case "КОРР":
                    return ODV_Stat.KORR2017?.StajOsn?.ToList() ?? new List<StajOsn>();
                case "РСВ":
                    return RSW2014_Stat.IndSved?.StajOsn?.ToList() ?? new List<StajOsn>();
                case "SZV64":
                    if (SZV64_StajStat.ParentID == null)
                    {
                        return new List<StajOsn>();
                    }
                    using (var db = new pu6Entities())
                    {
                        // EF.Property lets the filter use a column chosen at run time; the records
                        // come back as new instances, never the same object as StajOsn.
                        return db.StajOsn.Where(x => EF.Property<long?>(x, SZV64_StajStat.ParentColumn) == SZV64_StajStat.ParentID).ToList();
                    }
                default:
                    return new List<StajOsn>();
            }
        }

        public void Load()
        {
            try
            {
                switch (action)
                {
                    case "add":
                        // For SZV64 a prepared record in CurrentOsn is shown as it is; its number
                        // falls back to ODV_Stat.Number_Osn when unset.
                        if (TypeWindow == "SZV64")
                        {
                            StajOsn = SZV64_StajStat.CurrentOsn ?? new StajOsn();
                            Number = StajOsn.Number ?? ODV_Stat.Number_Osn;
                            DateStart = StajOsn.DateBegin;
                            DateEnd = StajOsn.DateEnd;
                            CodeBEZR = StajOsn.CodeBEZR;
                            break;
                        }
                        Number = ODV_Stat.Number_Osn;
                        StajOsn = new StajOsn();
                        // A new period starts the day after the latest end date among its
                        // siblings, e.g. a latest end of 31.03 gives 01.04 to 02.04; with no ended
                        // siblings the defaults of today remain.
                        var periods = GetExistingPeriods().Where(x => x.DateEnd.HasValue).ToList();
                        if (periods.Count > 0)
                        {
                            DateStart = periods.Max(x => x.DateEnd.Value).Date.AddDays(1);
                            DateEnd = DateStart.Value.AddDays(1);
                        }
                        break;
                    case "edit":
                        switch (TypeWindow)
                        {
                            case "СТАЖ":
                                // INDEX_Osn indexes the collection in its enumeration order; for
                                // РСВ the list is sorted by Number first, so there the index
                                // refers to that sorted order.
                                StajOsn = ODV_Stat.STAJ2017.StajOsn.ToList()[ODV_Stat.INDEX_Osn];
                                break;
                            case "ИСХ":
                                StajOsn = ODV_Stat.ISH2017.StajOsn.ToList()[ODV_Stat.INDEX_Osn];
                                break;
                            case "КОРР":
                                StajOsn = ODV_Stat.KORR2017.StajOsn.ToList()[ODV_Stat.INDEX_Osn];
                                break;
                            case "РСВ":
                                StajOsn = RSW2014_Stat.IndSved.StajOsn.OrderBy(x => x.Number).ToList()[ODV_Stat.INDEX_Osn];
                                break;
                            case "SZV64":
                                StajOsn = SZV64_StajStat.CurrentOsn ?? new StajOsn();
                                break;
                        }
                        // A record without a number shows 0.
                        Number = StajOsn.Number.GetValueOrDefault();
                        DateStart = StajOsn.DateBegin;
                        DateEnd = StajOsn.DateEnd;
                        CodeBEZR = StajOsn.CodeBEZR;
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Requires both dates, start not after end, a number unique among siblings and, only when
        /// FormsOptions.isControl is set, no overlap with siblings. Each failure shows a message
        /// and returns false.
        /// </summary>
        public bool Validation()
        {
            if (!DateStart.HasValue || !DateEnd.HasValue)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Необходимо заполнить даты начала и окончания периода", "Ok", null);
                return false;
            }

            // Time parts are dropped, so only calendar days are compared.
            DateTime start = DateStart.Value.Date;
            DateTime end = DateEnd.Value.Date;
            if (start > end)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Дата начала не может быть больше даты окончания стажа", "Ok", null);
                return false;
            }

            var others = GetExistingPeriods();
            if (action == "edit" && StajOsn != null)
            {
                // In edit mode the record being edited is removed from its siblings: by reference
                // for in-memory lists and by ID for SZV64 records loaded anew. An ID of 0 turns
                // off the ID match, so other unsaved records with ID 0 are kept.
                others = others.Where(x => !ReferenceEquals(x, StajOsn) && (StajOsn.ID == 0 || x.ID != StajOsn.ID)).ToList();
            }

            // In add mode the new record is not in the list yet, so any sibling with the same
            // Number is a duplicate.
            if (others.Any(x => x.Number == Number))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Дублирование по ключу уникальности. Исправьте порядковый номер.", "Ok", null);
                return false;
            }

            if (FormsOptions.isControl)
            {
                foreach (var period in others)
                {
                    // Both ranges include their end days and overlap unless one ends before the
                    // other starts, e.g. 01.01–31.01 and 31.01–28.02 overlap on 31.01. Siblings
                    // missing either date are skipped.
                    if (period.DateBegin.HasValue && period.DateEnd.HasValue
                        && !(start > period.DateEnd.Value.Date)
                        && !(end < period.DateBegin.Value.Date))
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Диапазон дат записи о стаже не может пересекаться с периодами других записей о стаже. Необходимо исправить!", "Ok", null);
                        return false;
                    }
                }
            }
            return true;
        }

        public void SaveBtn_Click()
        {
            try
            {
                // On failure the window stays open and keeps the user's values.
                if (!Validation())
                {
                    return;
                }

                switch (action)
                {
                    case "add":
                        // DateStart and DateEnd are not null here because Validation checked them.
                        StajOsn.Number = Number;
                        StajOsn.DateBegin = DateStart.Value.Date;
                        StajOsn.DateEnd = DateEnd.Value.Date;
                        StajOsn.CodeBEZR = CodeBEZR;
                        switch (TypeWindow)
                        {
                            case "СТАЖ":
                                // For the in-memory types the record is only added to the parent's
                                // collection; nothing is written to the database here.
                                ODV_Stat.STAJ2017.StajOsn.Add(StajOsn);
                                break;
                            case "ИСХ":
                                ODV_Stat.ISH2017.StajOsn.Add(StajOsn);
                                break;
                            case "КОРР":
                                ODV_Stat.KORR2017.StajOsn.Add(StajOsn);
                                break;
                            case "РСВ":
                                RSW2014_Stat.IndSved.StajOsn.Add(StajOsn);
                                break;
                            case "SZV64":
                                SaveSzv64Osn();
                                break;
                        }
                        break;
                    case "edit":
                        // Edit changes the loaded object in place, which for in-memory types is
                        // the same instance held in the parent's collection.
                        StajOsn.Number = Number;
                        StajOsn.DateBegin = DateStart.Value.Date;
                        StajOsn.DateEnd = DateEnd.Value.Date;
                        StajOsn.CodeBEZR = CodeBEZR;
                        if (TypeWindow == "SZV64")
                        {
                            SaveSzv64Osn();
                        }
                        break;
                }

                // The window closes only after a successful save; an exception skips this line and
                // leaves it open.
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Writes the record through a short-lived context: new records are inserted, and existing
        /// ones are loaded by ID and have their four fields copied.
        /// </summary>
        private void SaveSzv64Osn()
        {
            using (var db = new pu6Entities())
            {
                // ID 0 marks a record not yet in the database. It is linked to the current parent
                // form (SZV64_StajStat.ParentColumn), or to null if there is none.
                if (StajOsn.ID == 0)
                {
                    db.StajOsn.Add(StajOsn);
                    db.Entry(StajOsn).Property(SZV64_StajStat.ParentColumn).CurrentValue = SZV64_StajStat.ParentID;
                }
                else
                {
                    var existing = db.StajOsn.FirstOrDefault(x => x.ID == StajOsn.ID);
                    if (existing == null)
                    {
                        // A record no longer found in the database is skipped, and nothing is
                        // saved.
                        return;
                    }
                    existing.Number = StajOsn.Number;
                    existing.DateBegin = StajOsn.DateBegin;
                    existing.DateEnd = StajOsn.DateEnd;
                    existing.CodeBEZR = StajOsn.CodeBEZR;
                    // Marks every column as modified, so SaveChanges writes all of them.
                    db.Entry(existing).State = EntityState.Modified;
                }
                db.SaveChanges();
            }
        }

        /// <summary>
        /// These properties raise change notification on every set, even when the value is
        /// unchanged.
        /// </summary>
        public bool? CodeBEZR
        {
            get => _CodeBEZR;
            set
            {
                _CodeBEZR = value;
                OnPropertyChanged("CodeBEZR");
            }
        }

        public long Number
        {
            get => _Number;
            set
            {
                _Number = value;
                OnPropertyChanged("Number");
            }
        }

        public DateTime? DateStart
        {
            get => _DateStart;
            set
            {
                _DateStart = value;
                OnPropertyChanged("DateStart");
            }
        }

        public DateTime? DateEnd
        {
            get => _DateEnd;
            set
            {
                _DateEnd = value;
                OnPropertyChanged("DateEnd");
            }
        }
    }
}
