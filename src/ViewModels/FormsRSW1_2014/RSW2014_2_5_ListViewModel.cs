/*
 * Loads, ordered by NumRec, the 2.5.1 and 2.5.2 rows of the insurer in Options.InsID for the
 * period captured from RSW2014_Stat at construction, into two bound collections. Both collections
 * are reloaded after each deletion. Delete removes one row by ID from the chosen table, but only
 * after the user confirms.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using MethodBase = System.Reflection.MethodBase;

namespace PU.ViewModels.FormsRSW1_2014
{
    /// <summary>
    /// Section 2.5 of the RSW-1 form: the packs of individual data written for the period
    /// (RSW2014_Stat.Year, Quarter, CorrectionNum) by the XML pack window — 2.5.1 the packs of
    /// the period itself, 2.5.2 the packs of corrections of earlier periods. Rows can be deleted.
    /// </summary>
    public class RSW2014_2_5_ListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// The period is captured once, so later changes to RSW2014_Stat do not affect this window.
        /// </summary>
        private short year;
        private byte quarter;
        private byte corr;

        public Action CloseAction { get; set; }
        public string PeriodText => "Отчетный период: " + quarter + " / " + year + ", номер корректировки " + corr;
        public ObservableCollection<FormsRSW2014_1_Razd_2_5_1> Table1 { get; } = new ObservableCollection<FormsRSW2014_1_Razd_2_5_1>();
        public ObservableCollection<FormsRSW2014_1_Razd_2_5_2> Table2 { get; } = new ObservableCollection<FormsRSW2014_1_Razd_2_5_2>();
        public FormsRSW2014_1_Razd_2_5_1 Table1_Selected { get; set; }
        public FormsRSW2014_1_Razd_2_5_2 Table2_Selected { get; set; }

        public ReactiveCommand<Unit, Unit> Del1Btn { get; }
        public ReactiveCommand<Unit, Unit> Del2Btn { get; }
        public ReactiveCommand<Unit, Unit> CloseBtn { get; }

        public RSW2014_2_5_ListViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            year = RSW2014_Stat.Year;
            quarter = RSW2014_Stat.Quarter;
            corr = RSW2014_Stat.CorrectionNum;
            // With no selection the ID is null, and Delete only shows a message.
            Del1Btn = ReactiveCommand.Create(() => Delete(Table1_Selected?.ID, true));
            Del2Btn = ReactiveCommand.Create(() => Delete(Table2_Selected?.ID, false));
            CloseBtn = ReactiveCommand.Create(() => CloseAction?.Invoke());
            Tables_upd();
        }

        public void Tables_upd()
        {
            try
            {
                // Clearing first means a reload after a delete never duplicates rows; if the query
                // fails, the tables stay empty and the error is only logged.
                Table1.Clear(); Table2.Clear();
                using var db = new pu6Entities();
                // Rows are loaded untracked for display only; Delete re-queries by ID in a new
                // context.
                foreach (var r in db.FormsRSW2014_1_Razd_2_5_1.AsNoTracking().Where(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr).OrderBy(x => x.NumRec))
                    Table1.Add(r);
                foreach (var r in db.FormsRSW2014_1_Razd_2_5_2.AsNoTracking().Where(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr).OrderBy(x => x.NumRec))
                    Table2.Add(r);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// first picks the 2.5.1 table, otherwise 2.5.2.
        /// </summary>
        private async void Delete(long? id, bool first)
        {
            if (id == null) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбрана запись", "Ok"); return; }
            // Declining returns without touching the database.
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись?", "YesNo")) return;
            using (var db = new pu6Entities())
            {
                // Removing through a query by ID means an already missing row removes nothing, and
                // SaveChanges then writes nothing.
                if (first) db.FormsRSW2014_1_Razd_2_5_1.RemoveRange(db.FormsRSW2014_1_Razd_2_5_1.Where(x => x.ID == id));
                else db.FormsRSW2014_1_Razd_2_5_2.RemoveRange(db.FormsRSW2014_1_Razd_2_5_2.Where(x => x.ID == id));
                db.SaveChanges();
            }
            // Reloading after the delete keeps both grids in line with what is stored.
            Tables_upd();
        }
    }
}
