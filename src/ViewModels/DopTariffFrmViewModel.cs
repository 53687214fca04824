/*
 * Lists all DopTariff rows as GridItem copies for a DataGrid, with commands to add, edit and
 * delete. The constructor fills the list through PreLoad, creates the commands, queues first-row
 * selection on the UI dispatcher and looks up the "Table1" grid. Add and edit open the
 * DopTariffFrmEdit dialog through the dialog service in "add" or "edit" mode. Their callbacks
 * reload the list and then select the last row (after add) or the row at the previous Index (after
 * edit). Delete removes the row through the db field, reloads, and selects the row above the
 * deleted one.
 */
using Avalonia.Controls;
using ReactiveUI;
using System;
using System.Reflection;
using System.Reactive;
using PU.Services;
using PU.Models;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Data;

namespace PU.ViewModels
{
    public class DopTariffFrmViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Models.pu6Entities db = new pu6Entities();
        private Services.Logging log = new Services.Logging();
        /// <summary>
        /// Replaced by the window's "Table1" control when a window is given; may be null after
        /// FindControl, so every scroll call checks it first.
        /// </summary>
        public DataGrid grid = new DataGrid();
        private ObservableCollection<GridItem> _ItemsGrid = new ObservableCollection<GridItem>();
        private GridItem _SelectedItemGrid;
        private int _Index;
        public ReactiveCommand<Unit, Unit> ShowEdit { get; }
        public ReactiveCommand<Unit, Unit> DelItem { get; }
        public ReactiveCommand<Unit, Unit> AddItem { get; }
        public Action CloseAction { get; set; }


        public DopTariffFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                // Runs before the commands are created, so the list is filled by the time the
                // queued first-row selection below executes.
                PreLoad();

                ShowEdit = ReactiveCommand.Create(ShowEdit_Click);
                DelItem = ReactiveCommand.Create(DelItem_Click);
                AddItem = ReactiveCommand.Create(AddItem_Click);

                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (ItemsGrid.Count() > 0)
                    {
                        this.SelectedItemGrid = ItemsGrid.First();
                        this.Index = ItemsGrid.IndexOf(this.SelectedItemGrid);
                    }

                }, Avalonia.Threading.DispatcherPriority.Normal);

                if (_mainWindow != null)
                {
                    grid = this._mainWindow.FindControl<DataGrid>("Table1");
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        public int Index
        {
            get
            {
                return _Index;
            }
            set
            {
                _Index = value;
                OnPropertyChanged("Index");
            }
        }
        /// <summary>
        /// Rows with ID 0 are skipped. With no selection, reading SelectedItemGrid.ID throws and is
        /// logged.
        /// </summary>
        public void DelItem_Click()
        {
            try
            {
                if (this.SelectedItemGrid.ID != 0)
                {
                    // Captured before the reload so the queued step works from the position the
                    // deleted row had.
                    int index = Index;
                    long _id = this.SelectedItemGrid.ID;


                    // If no entity matches, Remove receives null and throws, so the delete is
                    // logged and the list is not reloaded.
                    var s = db.DopTariff.FirstOrDefault(x => x.ID == _id);
                    db.DopTariff.Remove(s);
                    db.SaveChanges();
                    this.PreLoad();
                    Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (ItemsGrid.Count() > 0)
                        {
                            // Moves one row up and clamps at the top: deleting the row at index 3
                            // selects index 2, and deleting index 0 selects the new first row.
                            Index = index - 1;
                            if (Index < 0)
                            {
                                Index = 0;
                            }
                            SelectedItemGrid = ItemsGrid[Index];
                            if (SelectedItemGrid != null && grid != null)
                            {
                                grid.ScrollIntoView(SelectedItemGrid, null);
                            }
                        }

                    }, Avalonia.Threading.DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Reloads and selects the last row, whatever index is passed; it is used after an add and
        /// treats the last row returned as the new one.
        /// </summary>
        public void SelectRow(int index)
        {
            PreLoad();
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ItemsGrid.Count() > 0)
                {
                    this.SelectedItemGrid = ItemsGrid.Last();
                    this.Index = ItemsGrid.IndexOf(this.SelectedItemGrid);
                    if (SelectedItemGrid != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedItemGrid, null);
                    }
                }
            }, Avalonia.Threading.DispatcherPriority.Normal);
        }
        /// <summary>
        /// Opens the dialog in "add" mode with no item; when its callback runs, SelectRow reloads
        /// the list and selects the last row.
        /// </summary>
        public void AddItem_Click()
        {
            _dialogService.ShowDialog_DopTariffFrmEdit(_mainWindow, () =>
            {
                SelectRow(Index);
            }, "add", null);
        }
        /// <summary>
        /// Reads through a new context on every call, so rows saved by the edit dialog's own
        /// contexts are read back instead of coming from entities db already tracks. A failed query
        /// leaves the list empty and is logged.
        /// </summary>
        public void PreLoad()
        {
            try
            {
                this.ItemsGrid.Clear();
                Models.pu6Entities pDB = new Models.pu6Entities();
                var list = pDB.DopTariff.ToList();
                foreach (var item in list)
                {
                    GridItem dataGridItem = new GridItem();
                    dataGridItem.ID = item.ID;
                    dataGridItem.Year = item.Year;
                    dataGridItem.Tariff1 = item.Tariff1;
                    dataGridItem.Tariff2 = item.Tariff2;
                    this.ItemsGrid.Add(dataGridItem);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Reloads and reselects by position, used after an edit. index must be below the reloaded
        /// count; for example, with 4 rows, index 3 reselects the last one.
        /// </summary>
        public void SelectRow2(int index)
        {
            PreLoad();
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ItemsGrid.Count() > 0)
                {
                    this.Index = index;
                    this.SelectedItemGrid = ItemsGrid[Index];
                    if (SelectedItemGrid != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedItemGrid, null);
                    }
                }
            }, Avalonia.Threading.DispatcherPriority.Normal);
        }
        /// <summary>
        /// Transport.ID is set before opening because DopTariffFrmEditViewModel.PreLoad reads it
        /// when its own id is 0. With no selection, reading the ID throws and is logged.
        /// </summary>
        public void ShowEdit_Click()
        {
            try
            {
                long id = this.SelectedItemGrid.ID;
                if (id != 0)
                {

                    Classes.Transport.ID = id;
                    _dialogService.ShowDialog_DopTariffFrmEdit(_mainWindow, () =>
                    {
                        SelectRow2(Index);
                    }, "edit", this.SelectedItemGrid);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        public ObservableCollection<GridItem> ItemsGrid
        {
            get { return _ItemsGrid; }
            set
            {
                _ItemsGrid = value;
                OnPropertyChanged("ItemsGrid");
            }
        }
        /// <summary>
        /// Notifies only when a different object is assigned; assigning the same instance again
        /// raises nothing.
        /// </summary>
        public GridItem SelectedItemGrid
        {
            get
            {
                return _SelectedItemGrid;
            }
            set
            {
                if (_SelectedItemGrid != value)
                {
                    _SelectedItemGrid = value;
                    OnPropertyChanged("SelectedItemGrid");
                }
            }
        }
        /// <summary>
        /// Untracked copy of one DopTariff row; Year and both tariffs keep the nullable types of
        /// the entity's columns.
        /// </summary>
        public class GridItem
        {
            public long ID { set; get; }
            public short? Year { set; get; }
            public decimal? Tariff1 { set; get; }
            public decimal? Tariff2 { set; get; }
        }
    }
}
