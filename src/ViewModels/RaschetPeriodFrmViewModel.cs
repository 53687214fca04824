/*
 * Lists all settlement periods (RaschetPeriod) in a grid and offers add, edit and delete.
 * dataGrid_upd rebuilds the DataGrid collection from the database as flat GridModel rows. Every
 * action reloads through it and then, in an action queued on the UI dispatcher, picks a row,
 * stores its position in indexDataGrid and scrolls the grid named Table1 to it. Add and edit open
 * the edit dialog through the dialog service with a mode string and a callback that reloads the
 * list; edit first puts the row ID in Transport.ID. Delete removes the row through this class's
 * own context and moves the selection one row up.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Helpers;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class RaschetPeriodFrmViewModel : ViewModelBase
    {
        IDialogService _dialogService;
        Avalonia.Controls.Window _mainWindow;
        public string Action { get; set; }




        public ReactiveCommand<Unit, Unit> addBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }

        /// <summary>
        /// Long-lived context used for deletes; the list itself is read with AsNoTracking, so
        /// reloads are not served from entities this context already tracks.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Services.Logging log = new Services.Logging();
        public Avalonia.Controls.DataGrid grid = new(); /*Для градусника в таблице*/

        private ObservableCollection<GridModel> _DataGrid = new ObservableCollection<GridModel>();
        private GridModel _SelectedDataGrid;
        private int _indexDataGrid;

        public RaschetPeriodFrmViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                addBtn = ReactiveCommand.Create(addBtn_Click);
                editBtn = ReactiveCommand.Create(editBtn_Click);
                delBtn = ReactiveCommand.Create(delBtn_Click);
                // Loads the rows before the selection action below is queued, so they are in place
                // by the time that action runs on the UI thread.
                RaschetPeriodFrm_Load();


                // With no periods nothing is selected and indexDataGrid stays 0.
                Dispatcher.UIThread.InvokeAsync(() =>
                {

                    if (DataGrid.Count() > 0)
                    {

                        SelectedDataGrid = DataGrid.First();
                        indexDataGrid = DataGrid.IndexOf(SelectedDataGrid);
                    }

                }, DispatcherPriority.Default);

                if (_mainWindow != null)
                {

                    // SelectRow, SelectRow2 and the delete handler scroll this grid; if the lookup
                    // returns null, they skip scrolling.
                    grid = _mainWindow.FindControl<Avalonia.Controls.DataGrid>("Table1");

                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }


        }

        private void RaschetPeriodFrm_Load()
        {
            dataGrid_upd();
        }

        /// <summary>
        /// Used after adding: the index argument is not used; after the reload the last row of the
        /// list is selected and scrolled into view.
        /// </summary>
        public void SelectRow(int index)
        {

            dataGrid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {

                if (DataGrid.Count() > 0)
                {

                    SelectedDataGrid = DataGrid.Last();
                    indexDataGrid = DataGrid.IndexOf(SelectedDataGrid);

                    if (SelectedDataGrid != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedDataGrid, null);
                    }
                }

            }, DispatcherPriority.Default);

        }
        private void addBtn_Click()
        {
            // Add mode does not read Transport.ID; when the dialog calls back, the list is
            // reloaded and its last row is selected.
            _dialogService.ShowDialog_RaschetPeriodFrmEdit(_mainWindow, () =>
            {

                SelectRow(indexDataGrid);
            },
            "add");
        }

        /// <summary>
        /// Used after editing: reloads and reselects the row at the same index, so editing row 4
        /// reselects row 4. If the reloaded list is shorter than that index, the indexer throws in
        /// the queued action.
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
                    if (SelectedDataGrid != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedDataGrid, null);
                    }
                }

            }, DispatcherPriority.Default);
        }

        public void editBtn_Click()
        {

            if (SelectedDataGrid != null)
            {
                // The edit dialog reads this ID in its PreLoad to load the row.
                Transport.ID = SelectedDataGrid.ID;
                _dialogService.ShowDialog_RaschetPeriodFrmEdit(_mainWindow, () =>
                {
                    SelectRow2(indexDataGrid);
                },
                    "edit");
            }
            else
            {
                this._dialogService.ShowDialog_MessageBox(this._mainWindow, "Ошибка!", "Нет данных для редактирования!", "Ok");
            }
        }

        private void delBtn_Click()
        {

            if (SelectedDataGrid != null)
            {

                // The position before deletion is kept here, because the reload and the queued
                // action below run after the list has changed.
                int index = indexDataGrid;
                int del_Index = indexDataGrid;


                try
                {
                    del_Index = (del_Index + 1) == indexDataGrid ? del_Index - 1 : del_Index;

                    // Reads the entity again through the tracked context by the grid row's ID,
                    // because GridModel rows are detached copies that the context cannot remove.
                    RaschetPeriod items = db.RaschetPeriod.FirstOrDefault(x => x.ID == SelectedDataGrid.ID);
                    db.RaschetPeriod.Remove(items);
                    db.SaveChanges();

                    dataGrid_upd();
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (DataGrid.Count() > 0)
                        {

                            // Selects the row above the deleted one, clamped to the first row:
                            // deleting row 3 selects row 2, and deleting row 0 selects the new row
                            // 0. If the deleted row was the last one left, the count check skips
                            // all of this.
                            indexDataGrid = (index - 1);
                            if (indexDataGrid < 0) { indexDataGrid = 0; }

                            SelectedDataGrid = DataGrid[indexDataGrid];

                            if (SelectedDataGrid != null && grid != null)
                            {

                                grid.ScrollIntoView(SelectedDataGrid, null);
                            }
                        }
                    }, DispatcherPriority.Default);
                }
                catch (Exception ex)
                {
                    log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                    // The user sees a generic message, and the exception detail goes only to the
                    // log.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении данных произошла ошибка!", "Ok");
                }
            
            }
            else
            {
                // With no row selected, nothing is deleted and only a message is shown.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Нет данных для удаления!", "При удалении данных произошла ошибка!", "Ok");
            }
               
           
        }
        private void dataGrid_upd()
        {
            try
            {
                // The bound collection is cleared in place rather than replaced, so the grid stays
                // bound to the same instance.
                DataGrid.Clear();
                // AsNoTracking makes each reload return current database values, including those
                // the edit dialog saved through its own context, rather than copies this
                // long-lived context may already track.
                var items = db.RaschetPeriod.AsNoTracking().ToList();

                foreach (RaschetPeriod item in items)
                {
                    GridModel row = new GridModel
                    {
                        ID = item.ID,
                        year = item.Year,
                        kvartal = item.Kvartal,
                        name = item.Name,
                        dateBegin = item.DateBegin,
                        dateEnd = item.DateEnd,

                    };
                    DataGrid.Add(row);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }

        /// <summary>
        /// Flat row shape bound to the grid; it holds copies of the entity values and no link to
        /// the context, so edits to it never reach the database.
        /// </summary>
        public class GridModel
        {
            public long ID { get; set; }
            public short year { get; set; }
            public byte? kvartal { get; set; }
            public string name { get; set; }
            public DateTime? dateBegin { get; set; }
            public DateTime? dateEnd { get; set; }

        }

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

        public int indexDataGrid
        {
            get { return _indexDataGrid; }
            set
            {
                _indexDataGrid = value;
                OnPropertyChanged("indexDataGrid");

            }
        }
    }
}
