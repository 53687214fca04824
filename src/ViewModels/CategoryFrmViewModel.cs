/*
 * Backs a form that lists category dictionary rows and lets the user pick, add, edit, delete or
 * reload them. UpdateGrid copies every DictionaryCategory row from a new pu6Entities context into
 * the DataGridItem collection as flat row models. Add and edit open a dialog through the dialog
 * service and hand it a callback that reloads the grid and reselects a row. Delete asks for
 * confirmation first, and the confirmed callback removes the record from the database. Choosing a
 * row writes its ID and a flag to static holders before CloseAction runs, so the code that opened
 * the form reads the result from there.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using Avalonia.Threading;
using DynamicData;
using PU.Services;
using PU.Models;
using ReactiveUI;

namespace PU.ViewModels
{
    public class CategoryFrmViewModel : ViewModelBase
    {
        IDialogService _dialogService;
        /// <summary>
        /// May be null; dialogs receive it as their owner, and the grid lookup in the constructor
        /// is skipped when it is null.
        /// </summary>
        private Window _mainWindow;
        public string Action { get; set; }
        /// <summary>
        /// Must be assigned by whoever creates the view model before a row is chosen, because
        /// SlcBtn_Click calls it directly.
        /// </summary>
        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> SlcBtn { get; }
        public ReactiveCommand<Unit, Unit> create { get; }
        public ReactiveCommand<Unit, Unit> delete { get; }
        public ReactiveCommand<Unit, Unit> edit { get; }
        public ReactiveCommand<Unit, Unit> sync { get; }
        Logging log = new Logging();
        /// <summary>
        /// Starts as a new DataGrid that is not on screen and is replaced by the window's Table1
        /// control when a window is given, so scrolling only has a visible effect after that
        /// lookup.
        /// </summary>
        public DataGrid grid = new DataGrid();
        /// <summary>
        /// Position of the selected row in DataGridItem, read by the add, edit and delete
        /// callbacks.
        /// </summary>
        private int _Index;
        public CategoryFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SlcBtn = ReactiveCommand.Create(SlcBtn_Click);
                create = ReactiveCommand.Create(create_Click);
                delete = ReactiveCommand.Create(delete_Click);
                edit = ReactiveCommand.Create(edit_Click);
                sync = ReactiveCommand.Create(sync_Click);
                // Posted to the dispatcher rather than run inline, so it executes after the
                // constructor has returned and UpdateGrid below has filled the collection; run
                // inline, it would see an empty list.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        SelectedDataGridItem = DataGridItem.First();
                        Index = DataGridItem.IndexOf(SelectedDataGridItem);
                    }

                }, DispatcherPriority.Normal);
                // The static main-window flag decides which of the two visibility properties is
                // on: true gives visible=false, visible2=true, and false gives the reverse.
                if (Classes.IsMainWindow.isMainWindow == true)
                {
                    visible = false;
                    visible2 = true;
                }
                else if (Classes.IsMainWindow.isMainWindow == false)
                {
                    visible = true;
                    visible2 = false;
                }
                UpdateGrid();
                if (_mainWindow != null)
                {
                    grid = _mainWindow.FindControl<DataGrid>($"Table1");
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as ClassName_MethodName_message and swallowed, so the form
                // still opens with whatever state was set before the error.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public int Index
        {
            get => _Index;
            set
            {
                _Index = value;
                OnPropertyChanged("Index");
            }
        }
        private bool _visible = true;
        public bool visible
        {
            get => _visible;
            set
            {
                _visible = value;
                OnPropertyChanged("visible");
            }
        }
        private bool _visible2 = true;
        public bool visible2
        {
            get => _visible2;
            set
            {
                _visible2 = value;
                OnPropertyChanged("visible2");
            }
        }
        public void SlcBtn_Click()
        {
            try
            {
                // The chosen ID goes into the static CategoryID holder and isSaveBtn is raised, so
                // the caller can tell a choice was made rather than the form just being closed.
                if (SelectedDataGridItem != null)
                {
                    Classes.Zp_EDit_ID.CategoryID = SelectedDataGridItem.ID;
                    Classes.FormsOptions.isSaveBtn = true;
                    CloseAction();
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Выберите запись!", "Ok", null);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Ignores its argument: after reloading, it selects and scrolls to whatever row the query
        /// put last.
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
        public void create_Click()
        {
            // No item is passed for "add"; the callback reloads and selects the last row.
            _dialogService.ShowDialog_CategoryEdit(_mainWindow, () => SelectRow(Index), "add", null);
        }
        /// <summary>
        /// Runs as the confirmation dialog's callback and only deletes when the static Choise flag
        /// is true. The record is found again by the selected row's ID in a fresh context.
        /// </summary>
        private void AfterDelete_Click(int index)
        {
            if (Classes.MessageOptions.Choise == true)
            {
                try
                {
                    var context = new pu6Entities();
                    var list = context.DictionaryCategory.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID);
                    context.DictionaryCategory.Remove(list);
                    context.SaveChanges();
                    UpdateGrid();
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (DataGridItem.Count() > 0)
                        {
                            // Selects the row above the deleted one: deleting index 3 selects
                            // index 2, and deleting index 0 gives -1, which is clamped to 0.
                            Index = index - 1;
                            if (Index < 0) Index = 0;
                            SelectedDataGridItem = DataGridItem[Index];
                            if (SelectedDataGridItem != null && grid != null)
                            {
                                grid.ScrollIntoView(SelectedDataGridItem, null);
                            }
                        }

                    }, DispatcherPriority.Normal);
                }
                catch (Exception err)
                {
                    // Database errors are both shown to the user and written to the log.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, err.ToString(), "При удалении данных произошла ошибка!", "Ok", null);
                    log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + err.Message);
                }
            }
            else { return; }
        }
        private void delete_Click()
        {
            try
            {
                if (SelectedDataGridItem != null)
                {
                    // Index is read when the confirmation callback runs, not when the dialog is
                    // opened.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Уверены что хотите удалить текущую запись?",
                        "YesNo", () => AfterDelete_Click(Index));
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для удаления!", "Ok", null);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Restores the same position after an edit. Index is set before indexing, so the value
        /// passed in must lie within the reloaded list.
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
        public void edit_Click()
        {
            if (SelectedDataGridItem != null)
            {
                // The selected model is handed to the dialog with "edit", and the callback reloads
                // and returns to the same row position.
                _dialogService.ShowDialog_CategoryEdit(_mainWindow, () => SelectRow2(Index), "edit", SelectedDataGridItem);
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для редактирования!", "Ok", null);
            }
        }
        private void sync_Click()
        {
            UpdateGrid();
        }
        /// <summary>
        /// Each row maps Name to Category and CodeFull to Number, with ID and Code copied as they
        /// are.
        /// </summary>
        public void UpdateGrid()
        {
            try
            {
                // The collection is cleared before the query runs, so if loading fails the grid
                // stays empty and the error is only logged.
                DataGridItem.Clear();
                var context = new pu6Entities();
                var list = context.DictionaryCategory.ToList();
                foreach (var item in list)
                {

                    var model = new DataGridItemModel()
                    {
                        ID = item.ID,
                        Code = item.Code,
                        Category = item.Name,
                        Number = item.CodeFull
                    };
                    DataGridItem.Add(model);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }
        /// <summary>
        /// UpdateGrid refills this same instance in place rather than replacing it, so bindings
        /// stay attached without the setter being raised.
        /// </summary>
        private ObservableCollection<DataGridItemModel> _DataGridItem = new ObservableCollection<DataGridItemModel>();
        public ObservableCollection<DataGridItemModel> DataGridItem
        {
            get => _DataGridItem;
            set
            {
                _DataGridItem = value;
                OnPropertyChanged("DataGridItem");
            }
        }
        private DataGridItemModel _SelectedDataGridItem;

        public DataGridItemModel SelectedDataGridItem
        {
            get => _SelectedDataGridItem;
            set
            {
                _SelectedDataGridItem = value;
                OnPropertyChanged("SelectedDataGridItem");
            }
        }
        private bool _isSlcBtn = true;
        public bool isSlcBtn
        {
            get => _isSlcBtn;
            set
            {
                _isSlcBtn = value;
                OnPropertyChanged("isSlcBtn");
            }
        }
        /// <summary>
        /// Flat row shown in the grid, built by UpdateGrid from one DictionaryCategory record.
        /// </summary>
        public class DataGridItemModel
        {
            public Int64 ID { get; set; }
            public string Code { get; set; }
            public string Category { get; set; }
            public string Number { get; set; }
        }
    }
}
