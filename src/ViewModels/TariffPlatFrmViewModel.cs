/*
 * Drives the list of TariffPlat records. It copies every stored row into DataGridItem, keeps the
 * selected row and its Index, and runs the add, edit and delete flows through IDialogService. Each
 * reload opens a new pu6Entities context, so the grid shows the rows stored at that moment. The
 * add and edit dialogs receive the selected row and a callback that reloads the list and reselects
 * a row. Selection after a reload is queued on the UI dispatcher at Background priority, and the
 * grid control named Table1 is scrolled to the chosen row.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;

namespace PU.ViewModels
{
    public class TariffPlatFrmViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;

        public string Action { get; set; }

        public ReactiveCommand<Unit, Unit> addBtn { get; }
        public ReactiveCommand<Unit, Unit> syncBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }

        Logging log = new Logging();

        private int _Index;

        public Action CloseAction { get; set; }
        /// <summary>
        /// The constructor replaces this with the window's control named Table1. FindControl
        /// returns null when the window has no such control, so every ScrollIntoView call checks
        /// grid first.
        /// </summary>
        public DataGrid grid = new DataGrid();
        private bool _visible = true;
        private bool _visible2 = true;

        public TariffPlatFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                addBtn = ReactiveCommand.Create(addBtn_Click);
                syncBtn = ReactiveCommand.Create(syncBtn_Click);
                editBtn = ReactiveCommand.Create(editBtn_Click);
                delBtn = ReactiveCommand.Create(delBtn_Click);

                UpdateGrid();

                // When the flag is true, visible becomes false and visible2 true. When it is
                // false, the values are swapped.
                if (PU.Classes.IsMainWindow.isMainWindow == true)
                {
                    visible = false; visible2 = true;
                }
                else if (PU.Classes.IsMainWindow.isMainWindow == false)
                {
                    visible = true; visible2 = false;
                }

                // Background priority lets the view take up the filled collection before this
                // runs. It then selects the first row, giving Index 0.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        SelectedDataGridItem = DataGridItem.First();
                        Index = DataGridItem.IndexOf(SelectedDataGridItem);
                    }
                }, DispatcherPriority.Background);

                if (_mainWindow != null)
                {
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                }
            }
            catch (Exception ae)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ae.Message);
            }
        }
        #region 
        public bool visible
        {
            get { return _visible; }
            set { _visible = value; OnPropertyChanged("visible"); }
        }

        public int Index
        {
            get { return _Index; }
            set { _Index = value; OnPropertyChanged("Index"); }
        }

        public bool visible2
        {
            get { return _visible2; }
            set { _visible2 = value; OnPropertyChanged("visible2"); }
        }

        /// <summary>
        /// The add dialog's callback. It reloads the list and selects the last row; with 3 rows,
        /// for example, Index becomes 2 and the grid scrolls to that row.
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
            }, DispatcherPriority.Background);
        }
        private void addBtn_Click()
        {
            // The selected row goes along with "add", but the edit view model reads it only in
            // edit mode, so the new record starts from defaults.
            _dialogService.ShowDialog_TariffPlatEdit(_mainWindow, () => SelectRow(Index), "add", SelectedDataGridItem);
        }

        private void syncBtn_Click()
        {
            UpdateGrid();
        }

        /// <summary>
        /// The edit dialog's callback. It reselects the row at the given position after the reload,
        /// so the index must stay below the new row count or DataGridItem[Index] throws.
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
            }, DispatcherPriority.Background);
        }

        public void editBtn_Click()
        {
            if (SelectedDataGridItem == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Выберите строку для редактирования!", "Ok");
                return;
            }

            // The row object itself is passed, so the dialog preloads its values without a
            // database lookup. SelectRow2 receives Index as it stands when the callback fires.
            _dialogService.ShowDialog_TariffPlatEdit(_mainWindow, () => SelectRow2(Index), "edit", SelectedDataGridItem);
        }

        private void delBtn_Click()
        {
            // The actual delete happens in afterDelBtn_Click, which runs after the confirmation
            // box has been answered.
            if (SelectedDataGridItem != null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Уверены что хотите удалить текущую запись?",
                    "YesNo", afterDelBtn_Click);
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для удаления!", "Ok");
                return;
            }
        }

        /// <summary>
        /// Callback of the YesNo confirmation box; it deletes only when MessageOptions.Choise is
        /// true.
        /// </summary>
        public void afterDelBtn_Click()
        {
            if (PU.Classes.MessageOptions.Choise)
            {
                try
                {
                    // Saved before the reload so the row above the deleted one gets selected.
                    // Deleting at Index 1 of 2 leaves 1 row and selects index 0; deleting at Index
                    // 0 gives -1, which is clamped to 0.
                    int index = Index;

                    pu6Entities db = new pu6Entities();
                    // A fresh context loads the entity by ID, because grid rows are plain copies
                    // that no context tracks.
                    db.TariffPlat.Remove(db.TariffPlat.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                    db.SaveChanges();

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
                    }, DispatcherPriority.Background);
                }
                catch (Exception ae)
                {
                    log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ae.Message);

                    // This method is the error box's callback, so closing that box runs the delete
                    // again whenever MessageOptions.Choise is then true.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", 
                        "При удалении данных произошла ошибка!", "Ok", afterDelBtn_Click);
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Clears and refills the existing collection so the view's binding follows each change. If
        /// loading throws, the error is logged and the grid keeps only the rows added before the
        /// failure, which may be none.
        /// </summary>
        public void UpdateGrid()
        {
            try
            {
                DataGridItem.Clear();
                pu6Entities db = new pu6Entities();

                var listitems = db.TariffPlat.ToList();

                foreach (TariffPlat item in listitems)
                {
                    var dataGridItemModel = new DataGridItemModel
                    {
                        ID = item.ID,
                        Year = item.Year,
                        StrahPercant1966 = item.StrahPercant1966,
                        StrahPercent1967  = item.StrahPercent1967,
                        NakopPercant = item.NakopPercant,
                        FFOMS_Percent = item.FFOMS_Percent,
                        TFOMS_Percent = item.TFOMS_Percent

                    };
                    DataGridItem.Add(dataGridItemModel);
                }
            }
            catch (Exception ae)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ae.Message);
            }
        }
        #endregion
        #region binding data
        /// <summary>
        /// Grid row copied from one TariffPlat record. Its members are nullable like the record's
        /// columns, so empty values pass through unchanged here, and the edit dialog shows them as
        /// 0.
        /// </summary>
        public class DataGridItemModel
        {
            public long ID { get; set; }
            public short? Year { get; set; }
            public decimal? StrahPercant1966 { get; set; }
            public decimal? StrahPercent1967 { get; set; }
            public decimal? NakopPercant { get; set; }
            public decimal? FFOMS_Percent { get; set; }
            public decimal? TFOMS_Percent { get; set; }
        }

        DataGridItemModel selectedDataGridItem;
        public DataGridItemModel SelectedDataGridItem
        {
            get { return selectedDataGridItem; }
            // RaiseAndSetIfChanged raises the notification only when the new value differs, so
            // assigning the same row object again notifies nothing.
            set { this.RaiseAndSetIfChanged(ref selectedDataGridItem, value); }
        }

        ObservableCollection<DataGridItemModel> dataGridItem = new ObservableCollection<DataGridItemModel>();
        public ObservableCollection<DataGridItemModel> DataGridItem
        {
            get { return dataGridItem; }
            // Replacing the collection notifies the view, but UpdateGrid clears and refills the
            // existing instance instead.
            set { this.RaiseAndSetIfChanged(ref dataGridItem, value); }
        }
        #endregion

    }
}
