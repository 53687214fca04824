/*
 * Backs a lookup list of fired-reason dictionary entries. It loads rows from the database into an
 * observable collection, optionally filtered by code and name text, and exposes commands to pick,
 * reload or edit an entry. Picking and editing both pass the chosen row's ID through the static
 * Transport.ID. Picking then calls CloseAction, while editing opens a dialog whose close callback
 * reloads the list and reselects the same position. Each reload clears and refills the same
 * DataGrid collection, and the selection is set afterwards in a background-priority UI dispatcher
 * callback.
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
using PU.Classes;
using PU.Models;
using PU.Services;
using System.IO;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    public class ReasonFiredFrmViewModel : ViewModelBase
    {

        private pu6Entities db = new pu6Entities();

        private IDialogService _dialogService;
        private Window _mainWindow;
        public string Action { get; set; }
        private Logging log = new Logging();

        public ReactiveCommand<Unit, Unit> SltBtn { get; }
        public ReactiveCommand<Unit, Unit> syncBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }

        public Action CloseAction { get; set; }

        /// <summary>
        /// Position of the selected row. editBtn_Click hands it to SelectRow so the same position
        /// is selected again after an edit.
        /// </summary>
        private int _Index = new int();
        private DictionaryReasonFired _SelectedDataGrid;
        private string _searchCode;
        private string _searchName;
        private ObservableCollection<DictionaryReasonFired> _DataGrid = new ObservableCollection<DictionaryReasonFired>();
        /// <summary>
        /// Replaced in the constructor by the window's control named Table1 when a window is given.
        /// Scrolling code checks it for null because that lookup may find nothing.
        /// </summary>
        public DataGrid grid = new DataGrid();
        /// <summary>
        /// Both flags start true, but the constructor always sets them to opposite values.
        /// </summary>
        private bool _visible { get; set; } = true;
        private bool _visible2 { get; set; } = true;


        public ReasonFiredFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SltBtn = ReactiveCommand.Create(SltBtn_Click);
                syncBtn = ReactiveCommand.Create(syncBtn_Click);
                editBtn = ReactiveCommand.Create(editBtn_Click);
                dataGrid_upd();
                // Opened as the main window, visible is off and visible2 on; otherwise it is the
                // reverse.
                if (IsMainWindow.isMainWindow)
                {
                    visible = false;
                    visible2 = true;
                }
                else if (!IsMainWindow.isMainWindow)
                {
                    visible = true;
                    visible2 = false;
                }
                // Queued at background priority, so it runs after the constructor returns and
                // higher-priority dispatcher work is done. An empty list leaves the selection
                // null.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGrid.Count() > 0)
                    {
                        SelectedDataGrid = DataGrid.First();
                        Index = DataGrid.IndexOf(SelectedDataGrid);
                    }
                }, DispatcherPriority.Background);
                // With no window, the placeholder DataGrid from the field initializer is kept.
                if (_mainWindow != null)
                {
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                };
            }
            catch (Exception e)
            {
                // A failure anywhere above is only logged, so the view model can be returned
                // partly set up.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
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
                this._Index = value;
                base.OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// Hands the selected row's ID back through the static Transport.ID and closes through
        /// CloseAction, which the caller must have assigned. With nothing selected, the command
        /// does nothing.
        /// </summary>
        public void SltBtn_Click()
        {
                if(SelectedDataGrid != null)
                {
                    Transport.ID = SelectedDataGrid.ID;
                    CloseAction.Invoke();
                }
        }

        public bool visible
        {
            get
            {
                return _visible;
            }
            set
            {
                this._visible = value;
                base.OnPropertyChanged("visible");
            }
        }
        public bool visible2
        {
            get
            {
                return _visible2;
            }
            set
            {
                this._visible2 = value;
                base.OnPropertyChanged("visible2");
            }
        }
        private void syncBtn_Click()
        {
            // The reload keeps the current filters, since dataGrid_upd reads searchCode and
            // searchName.
            dataGrid_upd();
        }

        /// <summary>
        /// Reloads the list, then reselects the row at the given position once the grid has
        /// rebound, or the last row when the reloaded list is shorter.
        /// </summary>
        public void SelectRow(int index)
        {
            dataGrid_upd();
            // устанавливаем фокус на добавленном элменте
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGrid.Count() > 0)
                {
                    // Index 7 with 5 rows gives Math.Min(7, 4) = 4, the last row.
                    Index = Math.Min(index, DataGrid.Count - 1);
                    SelectedDataGrid = DataGrid[Index];
                    if (SelectedDataGrid != null)
                    {
                        if (grid != null)
                        {
                            // The selected row is a fresh instance created by the reload, not the
                            // object selected before it.
                            grid.ScrollIntoView(SelectedDataGrid, null);
                        }
                    }
                }
            }, DispatcherPriority.Background);
        }

        /// <summary>
        /// Passes the selected ID through Transport.ID before the edit dialog opens. On close, the
        /// list is reloaded and the position held before editing is selected again. Because rows
        /// are sorted by Code, that position can hold a different record if the edit changed the
        /// code.
        /// </summary>
        public void editBtn_Click()
        {
            if(SelectedDataGrid != null)
            { 
                Transport.ID = SelectedDataGrid.ID;
                _dialogService.ShowDialog_ReasonFiredEdit(_mainWindow, () =>
                {
                    this.SelectRow(Index);
                });
            }
        }

        /// <summary>
        /// Rebuilds the collection through one of four branches, chosen by whether searchCode and
        /// searchName are empty. Each branch orders by Code and copies rows into new
        /// DictionaryReasonFired objects. The collection is cleared before the try, so a failing
        /// query leaves it empty or partly filled and only logs the error.
        /// </summary>
        private void dataGrid_upd()
        {
            DataGrid.Clear();
            try
            {
                var db = new pu6Entities();
                IEnumerable<DictionaryReasonFired> query = null;

                var allData = db.DictionaryReasonFired.ToList();

                var viewData = allData.ToList();

                // With both texts set, filtering runs in the database query. The single-filter and
                // no-filter branches filter the list already loaded into memory.
                if (!string.IsNullOrEmpty(searchCode))
                {
                    if (!string.IsNullOrEmpty(searchName))
                    {
                        query = (db.DictionaryReasonFired
                                   .Where(x => x.Code.Contains(searchCode.ToLower()) && x.Name.ToLower().Contains(searchName.ToLower())))
                                   .OrderBy(x => x.Code)
                                   .Select(x => new DictionaryReasonFired { ID = x.ID, Code = x.Code, CodeFull = x.CodeFull, Name = x.Name});
                        foreach (DictionaryReasonFired data in query)
                        {
                            DictionaryReasonFired ddata = new DictionaryReasonFired { ID = data.ID, CodeFull = data.CodeFull, Code = data.Code, Name = data.Name};
                            DataGrid.Add(ddata);
                        }
                    }
                    else
                    {
                        query = viewData
                                   .Where(x => x.Code.Contains(searchCode.ToLower()))
                                   .OrderBy(x => x.Code)
                                   .Select(x => new DictionaryReasonFired { ID = x.ID, Code = x.Code, CodeFull = x.CodeFull, Name = x.Name});
                        foreach (DictionaryReasonFired data in query)
                        {
                            DictionaryReasonFired ddata = new DictionaryReasonFired { ID = data.ID, CodeFull = data.CodeFull, Code = data.Code, Name = data.Name};
                            DataGrid.Add(ddata);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(searchName))
                {
                    // The name filter lowercases both the stored name and the search text, so
                    // letter case is ignored.
                    query = viewData
                               .Where(x => x.Name.ToLower().Contains(searchName.ToLower()))
                               .OrderBy(x => x.Code)
                               .Select(x => new DictionaryReasonFired { ID = x.ID, Code = x.Code, CodeFull = x.CodeFull, Name = x.Name});
                    foreach (DictionaryReasonFired data in query)
                    {
                        DictionaryReasonFired ddata = new DictionaryReasonFired { ID = data.ID, CodeFull = data.CodeFull, Code = data.Code, Name = data.Name};
                        DataGrid.Add(ddata);
                    }
                }
                else
                {
                    // With no filter, every row is listed, sorted by Code.
                    query = viewData
                               .OrderBy(x => x.Code)
                               .Select(x => new DictionaryReasonFired { ID = x.ID, Code = x.Code, CodeFull = x.CodeFull, Name = x.Name});
                    foreach (DictionaryReasonFired data in query)
                    {
                        DictionaryReasonFired ddata = new DictionaryReasonFired { ID = data.ID, CodeFull = data.CodeFull, Code = data.Code, Name = data.Name };
                        DataGrid.Add(ddata);
                    }
                }
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }
        public DictionaryReasonFired SelectedDataGrid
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

        public ObservableCollection<DictionaryReasonFired> DataGrid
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
        /// <summary>
        /// Each change reloads at once and moves the selection to the first matching row. A null or
        /// empty text removes this filter.
        /// </summary>
        public string searchCode
        {
            get
            {
                return _searchCode;
            }
            set
            {
                this._searchCode = value;
                base.OnPropertyChanged("searchCode");
                dataGrid_upd();
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGrid.Count() > 0)
                    {
                        SelectedDataGrid = DataGrid.First();
                        Index = DataGrid.IndexOf(SelectedDataGrid);
                    }
                }, DispatcherPriority.Background);
            }
        }
        /// <summary>
        /// Works like searchCode. When both texts are set, a row must match both.
        /// </summary>
        public string searchName
        {
            get
            {
                return _searchName;
            }
            set
            {
                this._searchName = value;
                base.OnPropertyChanged("searchName");
                dataGrid_upd();
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGrid.Count() > 0)
                    {
                        SelectedDataGrid = DataGrid.First();
                        Index = DataGrid.IndexOf(SelectedDataGrid);
                    }
                }, DispatcherPriority.Background);
            }
        }
    }
}
