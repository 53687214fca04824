/*
 * Shows the MROT table as a list of GridModel rows and keeps the grid selection in step with add,
 * edit and delete. Every change path ends in dataGrid_upd, which empties and refills the single
 * DataGrid collection from a new database context. A Dispatcher callback at Loaded priority then
 * picks the row to select and scrolls the grid control found as "Table1" to it. Add and edit open
 * the shared MROT edit dialog and pass it a callback that reloads and reselects. Before opening
 * the dialog in edit mode, edit stores the row ID in Transport.TrasnportID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;
using ReactiveUI;
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Models;
using PU.Services;
using PU.Classes;
using PU.Views;
using System.Reflection;
using Avalonia.Media;
using System.Linq.Expressions;
using static System.Net.WebRequestMethods;

namespace PU.ViewModels
{
    public class MROTFrmViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        /// <summary>
        /// Context used by delete to find and remove rows; loading uses its own context, see
        /// dataGrid_upd.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        private Window _mainWindow;
        public string Action { get; set; }
        /// <summary>
        /// Placeholder until the constructor looks up the view's "Table1" control; that lookup can
        /// leave it null, which is why every ScrollIntoView call checks it first.
        /// </summary>
        public DataGrid grid = new DataGrid();

        public ReactiveCommand<Unit, Unit> addBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }
        public ReactiveCommand<Unit, Unit> syncBtn { get; }

        /// <summary>
        /// Flat copy of the fields of one MROT row for the grid; it keeps the ID so edit and delete
        /// can find the entity again.
        /// </summary>
        public class GridModel
        {
            public Int64 ID { get; set; }
            public Int16 year { get; set; }
            public Decimal nalogBase { get; set; }
            public Decimal mrot { get; set; }
        }
        private GridModel _SelectedDataGrid;
        private ObservableCollection<GridModel> _DataGrid = new ObservableCollection<GridModel>();
        private int _indexDataGrid = 0;


        public MROTFrmViewModel(Window mainWindow)
        {
            try
            {
                // Инициализация прочих вещей
                this._mainWindow = mainWindow;
                this._dialogService = new DialogService();

                addBtn = ReactiveCommand.Create(addBtn_Click);
                editBtn = ReactiveCommand.Create(editBtn_Click);
                delBtn = ReactiveCommand.Create(delBtn_Click);
                syncBtn = ReactiveCommand.Create(syncBtn_Click);

                // Fill the collection first so the deferred selection below has rows to choose
                // from.
                MROTFrm_Load();


                // Queued at Loaded priority, so it runs after the constructor returns; selects the
                // first row and sets the index to 0.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGrid.Count() > 0)
                    {
                        SelectedDataGrid = DataGrid.First();
                        indexDataGrid = DataGrid.IndexOf(SelectedDataGrid);
                    }
                }, DispatcherPriority.Loaded);

                if (_mainWindow != null) grid = _mainWindow.FindControl<DataGrid>("Table1");

            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }

        }

        private void MROTFrm_Load()
        {
            dataGrid_upd();
        }


        /// <summary>
        /// Reloads and selects the last row of the reloaded list, which is what runs after an add;
        /// the index argument is not read.
        /// </summary>
        public void SelectRow(int index)
        {
            dataGrid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                //=========Таблица===================
                if (DataGrid.Count() > 0)
                {
                    SelectedDataGrid = DataGrid.Last();
                    indexDataGrid = DataGrid.IndexOf(SelectedDataGrid);
                }
                //=====================================
                //===========скролим таблицу=============
                if (SelectedDataGrid != null)
                {
                    if (grid != null) grid.ScrollIntoView(SelectedDataGrid, null);
                }
            }, DispatcherPriority.Loaded);
        }
        /// <summary>
        /// The callback passes the current index, but SelectRow ignores it and picks the last row.
        /// </summary>
        private void addBtn_Click()
        {
            _dialogService.ShowDialog_MROTEdit(_mainWindow, () => { SelectRow(indexDataGrid); }, "add");
        }

        /// <summary>
        /// Reloads and reselects the row at index, which is what runs after an edit, so the edited
        /// row keeps its place; index must lie between 0 and Count - 1 of the reloaded list.
        /// </summary>
        public void SelectRow2(int index)
        {
            dataGrid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                //=========Таблица===================
                if (DataGrid.Count() > 0)
                {
                    indexDataGrid = index;
                    SelectedDataGrid = DataGrid[indexDataGrid];
                    //===========скролим таблицу=============
                    if (SelectedDataGrid != null)
                    {
                        if (grid != null) grid.ScrollIntoView(SelectedDataGrid, null);
                    }
                }
            }, DispatcherPriority.Loaded);
        }
        /// <summary>
        /// The selected row's Int64 ID is cast to int and stored in Transport.TrasnportID before
        /// the dialog opens in edit mode; with no selection only an error box is shown.
        /// </summary>
        public void editBtn_Click()
        {
            if (SelectedDataGrid != null)
            {
                Transport.TrasnportID = (int)SelectedDataGrid.ID;

                _dialogService.ShowDialog_MROTEdit(_mainWindow, () => { SelectRow2(indexDataGrid); }, "edit");
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Нет данных для редактирования!", "Ok");
            }
        }

        /// <summary>
        /// Deletes the selected row and then selects the row above it. Example: deleting index 3 of
        /// 5 rows leaves 4 and selects index 2; deleting index 0 selects the new index 0; deleting
        /// the only row leaves SelectedDataGrid null.
        /// </summary>
        private void delBtn_Click()
        {
            try
            {
                if (SelectedDataGrid != null)
                {
                    // Captured before the reload so the later selection is based on the position
                    // of the deleted row.
                    int index = indexDataGrid;
                    int newIndex = indexDataGrid;
                    try
                    {
                        newIndex = newIndex + 1 == indexDataGrid ? newIndex - 1 : newIndex;


                        // Looked up again in db by ID, because GridModel is a copy and not a
                        // tracked entity. A failure here, in Remove or in SaveChanges skips the
                        // reload and shows the full exception text in a message box.
                        MROT auser = (from x in db.MROT
                                      where x.ID == SelectedDataGrid.ID
                                      select x).FirstOrDefault();

                        db.MROT.Remove(auser);

                        db.SaveChanges();

                        dataGrid_upd();

                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            if (DataGrid.Count() > 0)
                            {
                                indexDataGrid = index - 1;
                                if (indexDataGrid < 0) indexDataGrid = 0;
                            }

                            SelectedDataGrid = DataGrid.Count() > 0 ? DataGrid[indexDataGrid] : null;
                            if (SelectedDataGrid != null)
                            {
                                if (grid != null) grid.ScrollIntoView(SelectedDataGrid, null);
                            }
                        }, DispatcherPriority.Loaded);


                    }
                    catch (Exception ex)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "При удалении данных произошла ошибка!", ex.ToString(), "Ok");
                    }
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "При удалении данных произошла ошибка!", "Нет данных для удаления!", "Ok");
                }
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }

        private void syncBtn_Click()
        {
        }



        //-------------------------------------------------------

        private void dataGrid_upd()
        {
            try
            {
                // The same collection instance is cleared and refilled rather than replaced, so
                // the grid's binding sees the removes and adds. If loading fails, the list stays
                // empty or partly filled and the error is only logged.
                DataGrid.Clear();

                // A new context on each reload, separate from the field db, so every reload
                // queries the table again.
                pu6Entities db = new pu6Entities();

                var bdList = db.MROT.ToList();

                foreach (var okz in bdList)
                {
                    var itm = new GridModel()
                    {
                        ID = okz.ID,
                        year = okz.Year,
                        nalogBase = okz.NalogBase,
                        mrot = okz.Mrot,
                    };

                    DataGrid.Add(itm);
                }
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }
        /// <summary>
        /// Bound to the grid's selected item; it is set after each reload so the selection points
        /// at an object from the new list.
        /// </summary>
        public GridModel SelectedDataGrid
        {
            get { return _SelectedDataGrid; }
            set
            {
                _SelectedDataGrid = value;
                OnPropertyChanged("SelectedDataGrid");
            }
        }
        public ObservableCollection<GridModel> DataGrid
        {
            get { return _DataGrid; }
            set
            {
                _DataGrid = value;
                OnPropertyChanged("DataGrid");
            }
        }
        /// <summary>
        /// Position of SelectedDataGrid in DataGrid, kept alongside it so the dialog callbacks and
        /// delete know which row to return to.
        /// </summary>
        public int indexDataGrid
        {
            get { return _indexDataGrid; }
            set
            {
                _indexDataGrid = value;
                OnPropertyChanged("indexDataGrid");
            }
        }
    };
}
