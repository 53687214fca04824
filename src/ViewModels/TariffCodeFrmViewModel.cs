/*
 * Lists every tariff code in a grid, opens the edit dialog to add or change one, and deletes the
 * selected record after a confirmation. UpdateGrid refills DataGridItem from a new database
 * context on each call and joins each code's linked category codes into one text column. After
 * each refill, selection is restored in a callback queued to the UI dispatcher. That is the first
 * row at start, the last row after an add, the same index after an edit, and the previous index
 * after a delete. Index and SelectedDataGridItem are bound properties that the grid and these
 * handlers share.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reactive;


namespace PU.ViewModels
{

    public class TariffCodeFrmViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private int _Index;
        private DataGridItemModel _SelectedDataGridItem;
        public ReactiveCommand<Unit, Unit> addBtn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }
        public ReactiveCommand<Unit, Unit> syncBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }
        public Action CloseAction { get; set; }

        private Logging log = new Logging();

        /// <summary>
        /// Replaced by the main window's "Table1" control when a window is given. A null control
        /// only skips scrolling, since every use checks it.
        /// </summary>
        public DataGrid grid = new DataGrid();
        private ObservableCollection<DataGridItemModel> _DataGridItem = new ObservableCollection<DataGridItemModel>();
        /// <summary>
        /// UpdateGrid fills the list synchronously, and selecting the first row is queued on the UI
        /// dispatcher to run after the current work.
        /// </summary>
        public TariffCodeFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                addBtn = ReactiveCommand.Create(addBtn_Click);
                delBtn = ReactiveCommand.Create(delBtn_Click);
                syncBtn = ReactiveCommand.Create(syncBtn_Click);
                editBtn = ReactiveCommand.Create(editBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);

                UpdateGrid();

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        SelectedDataGridItem = DataGridItem.First();
                        Index = DataGridItem.IndexOf(SelectedDataGridItem);
                    }
                }, DispatcherPriority.Normal);

                if (_mainWindow!=null)
                {
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                }
                
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public int Index
        {
            get => _Index;
            set { _Index = value; OnPropertyChanged("Index"); }
        }
        /// <summary>
        /// Refills the list, then selects the last row and scrolls it into view.
        /// </summary>
        public void SelectRow(int index)
        {
            UpdateGrid();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGridItem.Count() > 0)
                {
                    SelectedDataGridItem = DataGridItem.Last();
                    Index = DataGridItem.IndexOf(SelectedDataGridItem);

                    if (SelectedDataGridItem != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedDataGridItem, null);
                    }
                }
            }, DispatcherPriority.Normal);
        }
        private void addBtn_Click()
        {
            // SelectRow is passed to the dialog service as the callback for the "add" dialog.
            _dialogService.ShowDialog_TariffCodeEdit(_mainWindow, () => { SelectRow(Index); }, "add");
        }
        private void delBtn_Click()
        {
            if (SelectedDataGridItem != null)
            {
                // Deletion happens only through the YesNo callback. Index is read when that
                // callback runs, not when the button is clicked.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Уверены что хотите удалить текущую запись?", "YesNo", () => { AfterDelete_Click(Index); });
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для удаления!", "Ok");
            }
        }

        private void syncBtn_Click()
        {
            UpdateGrid();
        }

        /// <summary>
        /// Refills the list, then selects and scrolls to the row at the given position.
        /// </summary>
        public void SelectRow2(int index)
        {
            UpdateGrid();

            Dispatcher.UIThread.InvokeAsync(() =>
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
            }, DispatcherPriority.Normal);
        }


        public void editBtn_Click()
        {
            if (SelectedDataGridItem == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Выберите строку для редактирования!", "Ok");
                return;
            }
            // Only the selected row model is passed; the edit dialog loads the full record again
            // by its id.
            _dialogService.ShowDialog_TariffCodeEdit(_mainWindow, () => { SelectRow2(Index); }, "edit", SelectedDataGridItem);
        }


        private void closeBtn_Click()
        {
            CloseAction();
        }

        /// <summary>
        /// A flattened row for the grid. PlatCatList holds the joined category codes.
        /// </summary>
        public class DataGridItemModel
        {
            public long id { get; set; }
            public string Code { get; set; }
            public DateTime? DateBegin { get; set; }
            public DateTime? DateEnd { get; set; }
            public string PlatCatList { get; set; }
        }

        /// <summary>
        /// Uses its own context, finds the record by the selected id, removes it and saves. It then
        /// selects index - 1, clamped to 0. Deleting row 3 selects the new row 2, and deleting row
        /// 0 selects the new row 0.
        /// </summary>
        private void AfterDelete_Click(int index)
        {
            try
            {
                pu6Entities context = new pu6Entities();
                context.TariffCode.Remove(context.TariffCode.FirstOrDefault(x => x.ID == SelectedDataGridItem.id));
                context.SaveChanges();

                UpdateGrid();
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        Index = index - 1;

                        if (Index < 0)
                        {
                            Index = 0;
                        }
                        SelectedDataGridItem = DataGridItem[Index];

                        if (SelectedDataGridItem != null && grid != null)
                        {
                            grid.ScrollIntoView(SelectedDataGridItem, null);
                        }
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                // The exception text is passed as the dialog's title argument and the fixed
                // message as its body.
                _dialogService.ShowDialog_MessageBox(_mainWindow, ex.ToString(), "При удалении данных произошла ошибка!", "Ok");
            }
        }
        /// <summary>
        /// The list is cleared before querying, so a failed query leaves the grid empty. Include
        /// and ThenInclude load the categories together with the codes.
        /// </summary>
        private void UpdateGrid()
        {
            try
            {
                DataGridItem.Clear();
                pu6Entities db = new pu6Entities();

                var query = db.TariffCode.Include(x => x.TariffCodePlatCat).ThenInclude(x => x.PlatCategory).ToList();
                foreach (var row in query)
                {
                    string PlatCatListString = "";


                    if (row.TariffCodePlatCat.Any())
                    {
                        // Links to categories coded "A" and "B" give "A, B". A code with no links
                        // keeps the empty string.
                        PlatCatListString = String.Join(", ", row.TariffCodePlatCat.Select(x => x.PlatCategory.Code).ToArray());
                    }




                    DataGridItemModel itm = new DataGridItemModel()
                    {
                        id = row.ID,
                        Code = row.Code,
                        DateBegin = row.DateBegin,
                        DateEnd = row.DateEnd,
                        PlatCatList = PlatCatListString
                    };
                    DataGridItem.Add(itm);


                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// UpdateGrid clears and refills this same collection, so the grid follows through
        /// collection notifications and not through this setter.
        /// </summary>
        public ObservableCollection<DataGridItemModel> DataGridItem
        {
            get => _DataGridItem;
            set { _DataGridItem = value; OnPropertyChanged("DataGridItem"); }
        }

        public DataGridItemModel SelectedDataGridItem
        {
            get { return _SelectedDataGridItem; }
            set { _SelectedDataGridItem = value; OnPropertyChanged("SelectedDataGridItem"); }
        }
    }

}
