/*
 * Lists the service periods (StajOsn) of one form and the special conditions (StajLgot) of the
 * selected period. The parent form is identified by a column name and an ID, so the same view
 * model serves several kinds of forms. Selecting a period reloads its conditions. Before each edit
 * dialog opens, the context goes into the static SZV64_StajStat, ODV_Stat and FormsOptions fields,
 * which the dialog reads. Each dialog calls Osn_upd or Lgot_upd back when it closes.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;

namespace PU.ViewModels
{
    /// <summary>
    /// Service periods of one form (StajOsn rows whose parentColumn, e.g. FormsSZV_6_4_ID,
    /// FormsSZV_6_ID or FormsSPW2_ID, holds the form's ID) with the special conditions of the
    /// selected period (StajLgot). They are edited in StajOsn and StajLgot, which take the parent
    /// and the record from SZV64_StajStat and save straight to the database.
    /// </summary>
    public class SZV_6_4_StajListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// This is the name of the StajOsn property that holds the form ID. It is read through
        /// EF.Property, so it must name a long? property of StajOsn.
        /// </summary>
        private readonly string parentColumn;
        /// <summary>
        /// When this is null, the list stays empty.
        /// </summary>
        private readonly long? parentID;

        public ObservableCollection<StajOsn> OsnList { get; } = new ObservableCollection<StajOsn>();
        public ObservableCollection<StajLgot> LgotList { get; } = new ObservableCollection<StajLgot>();

        private StajOsn _OsnSelected;
        /// <summary>
        /// Each assignment reloads LgotList, including the one made by Osn_upd after a reload.
        /// </summary>
        public StajOsn OsnSelected { get => _OsnSelected; set { _OsnSelected = value; OnPropertyChanged(nameof(OsnSelected)); Lgot_upd(); } }
        private StajLgot _LgotSelected;
        public StajLgot LgotSelected { get => _LgotSelected; set { _LgotSelected = value; OnPropertyChanged(nameof(LgotSelected)); } }

        public ReactiveCommand<Unit, Unit> OsnAdd { get; }
        public ReactiveCommand<Unit, Unit> OsnEdit { get; }
        public ReactiveCommand<Unit, Unit> OsnDel { get; }
        public ReactiveCommand<Unit, Unit> LgotAdd { get; }
        public ReactiveCommand<Unit, Unit> LgotEdit { get; }
        public ReactiveCommand<Unit, Unit> LgotDel { get; }

        public SZV_6_4_StajListViewModel(Window mainWindow, string column, long? id)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            parentColumn = column;
            parentID = id;
            OsnAdd = ReactiveCommand.Create(() => OpenOsn("add", null));
            OsnEdit = ReactiveCommand.Create(OsnEdit_Click);
            OsnDel = ReactiveCommand.Create(() =>
            {
                if (OsnSelected == null) return;
                using var db = new pu6Entities();
                // The period's conditions are deleted with it, in the same SaveChanges.
                db.StajLgot.RemoveRange(db.StajLgot.Where(x => x.StajOsnID == OsnSelected.ID));
                db.StajOsn.RemoveRange(db.StajOsn.Where(x => x.ID == OsnSelected.ID));
                db.SaveChanges();
                Osn_upd();
            });
            LgotAdd = ReactiveCommand.Create(() => OpenLgot("add", null));
            LgotEdit = ReactiveCommand.Create(LgotEdit_Click);
            LgotDel = ReactiveCommand.Create(() =>
            {
                if (LgotSelected == null) return;
                using var db = new pu6Entities();
                db.StajLgot.RemoveRange(db.StajLgot.Where(x => x.ID == LgotSelected.ID));
                db.SaveChanges();
                Lgot_upd();
            });
            // The first load also selects a period, which loads its conditions through the
            // OsnSelected setter.
            Osn_upd();
        }

        public void Osn_upd()
        {
            // The selected period's ID is kept so that the same period can be selected again after
            // the reload.
            long sel = OsnSelected?.ID ?? 0;
            OsnList.Clear();
            if (parentID == null) return;
            using (var db = new pu6Entities())
                foreach (var o in db.StajOsn.AsNoTracking().Where(x => EF.Property<long?>(x, parentColumn) == parentID).OrderBy(x => x.Number).ToList())
                    OsnList.Add(o);
            // Falls back to the first period when the previous one is gone, or to null when the
            // list is empty.
            OsnSelected = OsnList.FirstOrDefault(x => x.ID == sel) ?? OsnList.FirstOrDefault();
        }

        public void Lgot_upd()
        {
            LgotList.Clear();
            if (OsnSelected == null) return;
            using (var db = new pu6Entities())
                foreach (var l in db.StajLgot.AsNoTracking().Where(x => x.StajOsnID == OsnSelected.ID).OrderBy(x => x.Number).ToList())
                    LgotList.Add(l);
        }

        private void OpenOsn(string action, StajOsn osn)
        {
            // These statics must be set before the dialog is shown, because it takes its parent
            // and its record from them rather than from arguments.
            SZV64_StajStat.ParentColumn = parentColumn;
            SZV64_StajStat.ParentID = parentID;
            SZV64_StajStat.CurrentOsn = osn;
            ODV_Stat.TypeWindow = "SZV64";
            // Suggests the next period number as the highest existing one plus 1, with nulls
            // counting as 0. For example, 1, 2 and 4 give 5, and an empty list gives 1.
            ODV_Stat.Number_Osn = (int)(OsnList.Select(x => x.Number ?? 0).DefaultIfEmpty(0).Max() + 1);
            FormsOptions.Action = action;
            _dialogService.ShowDialog_StajOsn(_mainWindow, Osn_upd);
        }

        private void OpenLgot(string action, StajLgot lgot)
        {
            // Conditions always belong to a period, so nothing opens without one.
            if (OsnSelected == null) return;
            SZV64_StajStat.ParentColumn = parentColumn;
            SZV64_StajStat.ParentID = parentID;
            SZV64_StajStat.CurrentOsn = OsnSelected;
            SZV64_StajStat.CurrentLgot = lgot;
            ODV_Stat.TypeWindow = "SZV64";
            // Same numbering as for the periods, but counted only among the conditions of the
            // selected period.
            ODV_Stat.Number_Lgot = (int)(LgotList.Select(x => x.Number ?? 0).DefaultIfEmpty(0).Max() + 1);
            FormsOptions.Action = action;
            _dialogService.ShowDialog_StajLgot(_mainWindow, Lgot_upd);
        }

        public void OsnEdit_Click()
        {
            if (OsnSelected != null) OpenOsn("edit", OsnSelected);
        }

        public void LgotEdit_Click()
        {
            if (LgotSelected != null) OpenLgot("edit", LgotSelected);
        }
    }
}
