/*
 * Shared base for lists that pair an insurer's employees with their forms. Table1_upd reloads the
 * header and staff. Setting Table1_Selected always calls the subclass's Table2_upd to fill Table2
 * for that employee. Subclasses use SelectedStaff and DeleteStaj with a context they supply. The
 * insurer dialog gets Table1_upd as its callback so the lists follow a change of insurer.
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
    /// What the lists of the per-employee forms (SPW-2, SZV-6, SZV-6-4) share: the insurer's header,
    /// its staff in Table1 and the forms of the selected employee in Table2, filled by the form's
    /// own view model.
    /// </summary>
    public abstract class StaffFormsListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        public class Table1Class
        {
            public long ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public long? TabelNumber { get; set; }
            /// <summary>
            /// Holds the marker shown in the grid, not the stored number.
            /// </summary>
            public string Dismissed { get; set; }
        }

        /// <summary>One form of the selected employee (SZV-6 and SZV-6-4 show the contributions, SPW-2 the filling date).</summary>
        public class Table2Class
        {
            public long ID { get; set; }
            public short Year { get; set; }
            public byte Quarter { get; set; }
            public string TypeInfo { get; set; }
            public string KorrPeriod { get; set; }
            public string PlatCategory { get; set; }
            public string SumFeePFR { get; set; }
            public string DateFilling { get; set; }
        }

        protected IDialogService _dialogService;
        protected Window _mainWindow;
        protected Logging log = new Logging();

        public ObservableCollection<Table1Class> Table1 { get; } = new ObservableCollection<Table1Class>();

        private string _InsurerText;
        public string InsurerText { get => _InsurerText; set { _InsurerText = value; OnPropertyChanged(nameof(InsurerText)); } }

        private Table1Class _Table1_Selected;
        /// <summary>
        /// Each assignment, even of the same row or of null, reruns Table2_upd, so subclasses must
        /// handle a null selection.
        /// </summary>
        public Table1Class Table1_Selected { get => _Table1_Selected; set { _Table1_Selected = value; OnPropertyChanged(nameof(Table1_Selected)); Table2_upd(); } }

        public ObservableCollection<Table2Class> Table2 { get; } = new ObservableCollection<Table2Class>();
        private Table2Class _Table2_Selected;
        public Table2Class Table2_Selected { get => _Table2_Selected; set { _Table2_Selected = value; OnPropertyChanged(nameof(Table2_Selected)); } }

        public ReactiveCommand<Unit, Unit> SplitInsur { get; }
        public ReactiveCommand<Unit, Unit> CloseBtn { get; }

        protected StaffFormsListViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            SplitInsur = ReactiveCommand.Create(() => _dialogService.ShowDialog_InsurerFrm(_mainWindow, Table1_upd));
            CloseBtn = ReactiveCommand.Create(() => _mainWindow?.Close());
        }

        /// <summary>
        /// Called from the Table1_Selected setter.
        /// </summary>
        public abstract void Table2_upd();

        /// <summary>The insurer's header and staff; the selection stays on the same employee.</summary>
        public void Table1_upd()
        {
            InsurerText = Models.Methods.HeaderChange();
            // The ID is taken before Clear so the same employee can be found again in the rebuilt
            // list; 0 matches no stored employee.
            long sel = Table1_Selected?.ID ?? 0;
            Table1.Clear();
            // A short-lived, untracked context: the rows are only copied into Table1Class objects
            // and never saved.
            using (var db = new pu6Entities())
                foreach (var s in db.Staff.AsNoTracking().Where(x => x.InsurerID == Options.InsID).OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ToList())
                    Table1.Add(new Table1Class
                    {
                        ID = s.ID,
                        FIO = (s.LastName + " " + s.FirstName + " " + s.MiddleName).Trim(),
                        SNILS = Utils.ParseSNILS(s.InsuranceNumber, (short?)s.ControlNumber),
                        TabelNumber = s.TabelNumber,
                        Dismissed = s.Dismissed == 1 ? "У" : "",
                    });
            // Falls back to the first row when the employee is gone, and to null when the insurer
            // has no staff; either way Table2_upd runs.
            Table1_Selected = Table1.FirstOrDefault(x => x.ID == sel) ?? Table1.FirstOrDefault();
        }

        /// <summary>
        /// Requires a selected row; Table1_Selected must not be null.
        /// </summary>
        protected Staff SelectedStaff(pu6Entities db) => db.Staff.AsNoTracking().FirstOrDefault(x => x.ID == Table1_Selected.ID);

        /// <summary>Removes the service periods of a form with their special conditions.</summary>
        protected static void DeleteStaj(pu6Entities db, IQueryable<StajOsn> osnQuery)
        {
            // Materialized first so the IDs can be used in the Contains filter and the same
            // entities removed below.
            var osn = osnQuery.ToList();
            var osnIds = osn.Select(x => x.ID).ToList();
            // Child rows go first because StajLgot points at StajOsn through StajOsnID; nothing is
            // saved here, so the caller must call SaveChanges.
            db.StajLgot.RemoveRange(db.StajLgot.Where(x => osnIds.Contains(x.StajOsnID)));
            db.StajOsn.RemoveRange(osn);
        }
    }
}
