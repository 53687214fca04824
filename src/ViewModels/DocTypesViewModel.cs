/*
 * Loads every DocumentTypes row into an observable list of ID/Code/Name rows for a DataGrid, and
 * tracks the selected row and its index. The constructor creates the two commands and fills the
 * list with UpgradeGrid. It sets the two visibility flags from IsMainWindow.isMainWindow and then
 * queues selection of the first row on the UI dispatcher. SlcBtn passes the selected ID out
 * through Zp_EDit_ID.CategoryID and closes the window. editBtn opens the edit dialog, and its
 * callback reloads the list and reselects the same position through SelectRow. Exceptions in the
 * constructor, SlcBtn_Click and UpgradeGrid are logged, not rethrown.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using DynamicData;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Reactive;
using PU.Services;
using PU.Models;
using PU.Classes;

namespace PU.ViewModels
{
    public class DocTypesViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        public long id { get; set; }
        public string Action { get; set; }
        public Action CloseAction { get; set; }
        private Models.pu6Entities db = new pu6Entities();
        private Services.Logging log = new Services.Logging();
        /// <summary>
        /// Starts as a detached control and is replaced in the constructor by the window's "Table1"
        /// grid when a window is given; FindControl returns null when no such control exists, which
        /// is why SelectRow checks grid before scrolling.
        /// </summary>
        public DataGrid grid = new DataGrid();
        private Window _mainWindow;
        private bool _visible = true;
        private bool _visible2 = true;
        private int _Index;
        private DataGridItemModel _SelectedDataGridItem;
        public ReactiveCommand<Unit, Unit> SlcBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }
        private ObservableCollection<DataGridItemModel> _DataGridItem = new ObservableCollection<DataGridItemModel>();
        public DocTypesViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SlcBtn = ReactiveCommand.Create(SlcBtn_Click);
                editBtn = ReactiveCommand.Create(editBtn_Click);
                UpgradeGrid();

                // The two flags always end up opposite: visible is false when opened as the main
                // window, and visible2 is false otherwise.
                if (IsMainWindow.isMainWindow)
                {
                    this.visible = false;
                    this.visible2 = true;
                }
                else if (!IsMainWindow.isMainWindow)
                {
                    this.visible = true;
                    this.visible2 = false;
                }
                // Posted to the dispatcher, so the first row is selected only after the
                // constructor has returned (when constructed on the UI thread); with an empty list
                // nothing is selected and Index stays 0.
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        SelectedDataGridItem = DataGridItem.First();
                        Index = DataGridItem.IndexOf(SelectedDataGridItem);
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
        /// Hands the selected row's ID to the static Zp_EDit_ID.CategoryID and then closes the
        /// window; with no selection the null access throws before Close, so the error is logged
        /// and the window stays open.
        /// </summary>
        public void SlcBtn_Click()
        {
            try
            {
                Zp_EDit_ID.CategoryID = this.SelectedDataGridItem.ID;
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        public bool visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                OnPropertyChanged("visible");
            }
        }
        public bool visible2
        {
            get { return _visible2; }
            set
            {
                _visible2 = value;
                OnPropertyChanged("visible2");
            }
        }
        /// <summary>
        /// Reloads from the database and then, on the dispatcher, selects and scrolls to the row at
        /// index. index must be below the reloaded row count; for example, with 5 rows, index 4
        /// selects the last one.
        /// </summary>
        public void SelectRow(int index)
        {
            UpgradeGrid();
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGridItem.Count() > 0)
                {
                    Index = index;
                    SelectedDataGridItem = DataGridItem[Index];
                    if (SelectedDataGridItem != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedDataGridItem, null);
                    }
                }
            }, Avalonia.Threading.DispatcherPriority.Normal);
        }
        /// <summary>
        /// Does nothing without a selection. The ID is stored in the static Transport.ID before the
        /// dialog is shown. The callback given to the dialog reloads the list and reselects the row
        /// at the current Index, so the edited row is highlighted again if the order is unchanged.
        /// </summary>
        public void editBtn_Click()
        {
            if(SelectedDataGridItem != null)
            {
                Transport.ID = this.SelectedDataGridItem.ID;
                _dialogService.ShowDialog_DocTypesEdit(_mainWindow, () =>
                {
                    SelectRow(Index);
                });
            }
        }

        /// <summary>
        /// Clears the bound collection and adds one model per row, so the grid sees a reset
        /// followed by an add per row. Each call reads through a new pu6Entities context instead of
        /// the db field, so entities tracked by an earlier call are not reused. If the query fails,
        /// the list stays empty and the error is logged.
        /// </summary>
        public void UpgradeGrid()
        {
            try
            {
                this.DataGridItem.Clear();
                Models.pu6Entities pDB = new Models.pu6Entities();
                List<Models.DocumentTypes> list = pDB.DocumentTypes.ToList();
                foreach (Models.DocumentTypes item in list)
                {
                    DataGridItemModel dataGridItem = new DataGridItemModel();
                    dataGridItem.ID = item.ID;
                    dataGridItem.Code = item.Code;
                    dataGridItem.Name = item.Name;
                    this.DataGridItem.Add(dataGridItem);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Replacing the whole collection raises a change notification; UpgradeGrid instead clears
        /// and refills the existing instance.
        /// </summary>
        public ObservableCollection<DataGridItemModel> DataGridItem
        {
            get { return _DataGridItem; }
            set
            {
                _DataGridItem = value;
                OnPropertyChanged("DataGridItem");
            }
        }
        public DataGridItemModel SelectedDataGridItem
        {
            get { return _SelectedDataGridItem; }
            set
            {
                _SelectedDataGridItem = value;
                OnPropertyChanged("SelectedDataGridItem");
            }
        }
        /// <summary>
        /// Flat copy of one DocumentTypes row with only the columns the grid shows; changing it
        /// does not touch the database.
        /// </summary>
        public class DataGridItemModel
        {
            public long ID { set; get; }
            public string Code { set; get; }
            public string Name { set; get; }
        }
    }
}
