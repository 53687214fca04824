/*
 * Lists the additional-tariff records in a grid and offers add, edit and delete commands. Add and
 * edit open the SpecOcenkaDopTariffEdit dialog. Before that dialog opens, the mode is written into
 * FormsOptions.Action and, for edits, the row ID into Transport.ID, because the edit view model
 * reads both while it is constructed. Each reload rebuilds the collection of GridModel rows from
 * the database without change tracking. Selection and scrolling are then set in a
 * background-priority dispatcher callback, and deletion goes through the long-lived context held
 * in the db field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using ReactiveUI;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using static PU.ViewModels.SpecOcenkaDopTariffViewModel;

namespace PU.ViewModels
{
    public class SpecOcenkaDopTariffViewModel : ViewModelBase
    {

        private pu6Entities db = new pu6Entities();

        private IDialogService _dialogService;
        private Window _mainWindow;
        public string Action { get; set; }
        private Logging log = new Logging();

        public ReactiveCommand<Unit, Unit> addBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }

        private GridModel _SelectedDataGrid;
        private ObservableCollection<GridModel> _DataGrid = new ObservableCollection<GridModel>();
        /// <summary>
        /// Position of the selected row, used to choose which row to select after a dialog closes
        /// or a deletion.
        /// </summary>
        private int _indexDataGrid = new int();
        /// <summary>
        /// Replaced with the window's control named Table1 when a window is given. Scrolling checks
        /// it for null because that lookup may find nothing.
        /// </summary>
        public DataGrid grid = new DataGrid();

        public SpecOcenkaDopTariffViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                addBtn = ReactiveCommand.Create(addBtn_Click);
                editBtn = ReactiveCommand.Create(editBtn_Click);
                delBtn = ReactiveCommand.Create(delBtn_Click);
                RaschetPeriodFrm_Load();
                // Runs after the constructor returns and selects the first row when any were
                // loaded.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGrid.Count() > 0)
                    {
                        SelectedDataGrid = DataGrid.First();
                        indexDataGrid = DataGrid.IndexOf(SelectedDataGrid);
                    }
                }, DispatcherPriority.Background);
                if (_mainWindow != null)
                {
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                };
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        private void RaschetPeriodFrm_Load()
        {
            dataGrid_upd();
        }

        /// <summary>
        /// Called after an add: reloads, then selects and scrolls to the first row of the refreshed
        /// list.
        /// </summary>
        public void SelectRow(int index)
        {
            dataGrid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGrid.Count() > 0)
                {
                    SelectedDataGrid = DataGrid.First();
                    indexDataGrid = DataGrid.IndexOf(SelectedDataGrid);
                    if (SelectedDataGrid != null)
                    {
                        if (grid != null)
                        {
                            grid.ScrollIntoView(SelectedDataGrid, null);
                        }
                    }
                }
            }, DispatcherPriority.Background);
        }

        /// <summary>
        /// Called after an edit: reloads and selects the row at the given position. Because the
        /// reload applies no sort, that position holds whichever record the database returns there.
        /// </summary>
        public void SelectRow2(int index)
        {
            dataGrid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGrid.Count() > 0)
                {
                    indexDataGrid = index;
                    SelectedDataGrid = DataGrid[indexDataGrid];
                    if (SelectedDataGrid != null)
                    {
                        if (grid != null)
                        {
                            grid.ScrollIntoView(SelectedDataGrid, null);
                        }
                    }
                }
            }, DispatcherPriority.Background);
        }

        private void addBtn_Click()
        {
            // The mode has to be in FormsOptions.Action before the dialog opens, because the edit
            // view model reads it in its constructor.
            Action = "add";
            FormsOptions.Action = Action;
            _dialogService.ShowDialog_SpecOcenkaDopTariffEdit(_mainWindow, () =>
            {
                this.SelectRow(indexDataGrid);
            });
        }

        public void editBtn_Click()
        {
            if (SelectedDataGrid != null)
            {
                Action = "edit";
                FormsOptions.Action = Action;
                // Tells the edit dialog which record to load with Find.
                Transport.ID = SelectedDataGrid.ID;
                _dialogService.ShowDialog_SpecOcenkaDopTariffEdit(_mainWindow, () =>
                {
                    this.SelectRow2(indexDataGrid);
                });
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Нет данных для редактирования!", "Ok", null);
            }
        }
        /// <summary>
        /// Deletes the selected record through the field's context, reloads, and selects the row
        /// just above the deleted one. Errors are logged and shown. The list is left as it was
        /// unless the reload had already run.
        /// </summary>
        private void delBtn_Click()
        {
            if (SelectedDataGrid != null)
            {
                int ind = indexDataGrid;
                int selected_index = indexDataGrid;

                try
                {
                    selected_index = (selected_index + 1) == indexDataGrid ? (selected_index - 1) : selected_index;
                    // The record is looked up again by ID because the grid holds GridModel copies,
                    // not entities.
                    var query = db.SpecOcenkaUslTrudaDopTariff.FirstOrDefault(x => x.ID == SelectedDataGrid.ID);
                    db.SpecOcenkaUslTrudaDopTariff.Remove(query);
                    db.SaveChanges();
                    dataGrid_upd();
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (DataGrid.Count() > 0)
                        {
                            // Deleting the row at position 3 selects position 2, and deleting
                            // position 0 stays at 0. The reloaded list has one row fewer, so ind -
                            // 1 still lies inside it.
                            indexDataGrid = ind - 1;
                            if (indexDataGrid < 0)
                            {
                                indexDataGrid = 0;
                            }
                            SelectedDataGrid = DataGrid[indexDataGrid];
                            if (SelectedDataGrid != null)
                            {
                                if (grid != null)
                                {
                                    grid.ScrollIntoView(SelectedDataGrid, null);
                                }
                            }
                        }
                    }, DispatcherPriority.Background);
                }
                catch (Exception e)
                {
                    log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "При удалении данных произошла ошибка!", e.ToString(), "Ok", null);
                }
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "При удалении данных произошла ошибка!", "Нет данных для удаления!", "Ok", null);
            }
        }

        /// <summary>
        /// Returns the selected ID through Transport.TrasnportID, narrowed to int, and closes the
        /// window. With no selection, the resulting exception is only logged and the window stays
        /// open.
        /// </summary>
        public void SlcBtn_Click()
        {
            try
            {
                Transport.TrasnportID = (int)SelectedDataGrid.ID;
                _mainWindow.Close();
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        /// <summary>
        /// Rebuilds rows in the order the database returns them. AsNoTracking makes each reload
        /// read current values instead of entities cached in the long-lived context. A failure is
        /// logged and leaves the collection empty or partly filled.
        /// </summary>
        private void dataGrid_upd()
        {
            DataGrid.Clear();
            try
            {
                foreach (var data in db.SpecOcenkaUslTrudaDopTariff.AsNoTracking().ToList())
                {
                    GridModel ddata = new GridModel { ID = data.ID };
                    // Type 0 shows as "Спецоценка"; any other value, including null, shows as
                    // "Аттестация".
                    ddata.typeGrid = data.Type == 0 ? "Спецоценка" : "Аттестация";
                    ddata.tariffGrid = data.Rate;
                    ddata.beginGrid = data.DateBegin;
                    ddata.endGrid = data.DateEnd;
                    DataGrid.Add(ddata);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public GridModel SelectedDataGrid
        {
            get
            {
                return _SelectedDataGrid;
            }
            set
            {
                this._SelectedDataGrid = value;
                base.OnPropertyChanged("SelectedDataGrid");
            }
        }

        public ObservableCollection<GridModel> DataGrid
        {
            get
            {
                return _DataGrid;
            }
            set
            {
                this._DataGrid = value;
                base.OnPropertyChanged("DataGrid");
            }
        }
        public int indexDataGrid
        {
            get
            {
                return _indexDataGrid;
            }
            set
            {
                this._indexDataGrid = value;
                base.OnPropertyChanged("indexDataGrid");
            }
        }
        /// <summary>
        /// Flat row shape for the grid. It keeps the record ID so edits and deletes can find the
        /// entity again.
        /// </summary>
        public class GridModel
        {
            public long ID { get; set; }
            public string typeGrid { get; set; }
            public decimal? tariffGrid { get; set; }
            public DateTime? beginGrid { get; set; }
            public DateTime? endGrid { get; set; }
        }
    }
}
