/*
 * Lists FormsSZV_TD_2020_TypesOfEvents records in a grid and lets the user add, edit, delete or
 * reload them, or pick one and close. UpdateGrid refills DataGridItem from a new pu6Entities
 * context. After each change, a deferred UI-thread callback reselects a row: the last one after an
 * add, the same position after an edit, and one up after a delete. Edit passes the selected ID
 * through Transport.ID, the field TypeOfEventsEditViewModel reads when it is constructed. Choose
 * leaves the ID there, sets FormsOptions.isSaveBtn and closes. IsMainWindow.isMainWindow decides
 * which of two visibility flags is on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Input;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    public class TypesOfEventsFrmViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// Position of SelectedDataGridItem in DataGridItem, used to restore the selection after a
        /// reload.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Set to "add" or "edit" before the edit dialog opens.
        /// </summary>
        public string Action { get; set; }


        private DataGridItemModel _SelectedDataGridItem;

        /// <summary>
        /// Grid row copied from a record; ID locates the record for edit, delete and choose.
        /// </summary>
        public class DataGridItemModel
        {
            // Столбцы таблицы
            public long ID { get; set; }
            public string Code { get; set; }

            public string Name { get; set; }
        }

        /// <summary>
        /// Invoked by chooseBtn_Click, so it must be set before choose runs.
        /// </summary>
        public Action CloseAction { get; set; } // create 'Action' delegate
        public ReactiveCommand<Unit, Unit> chooseBtn { get; }
        public ReactiveCommand<Unit, Unit> addBtn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }
        public ReactiveCommand<Unit, Unit> syncBtn { get; }


        private bool _isSlcBtn;

        Logging log = new Logging();
        /// <summary>
        /// Replaced by the window's Table1 when a window is given; the scroll calls check it for
        /// null.
        /// </summary>
        public DataGrid grid = new DataGrid();

        /// <summary>
        /// The bound collection; UpdateGrid clears and refills this instance.
        /// </summary>
        private ObservableCollection<DataGridItemModel> _DataGridItem = new ObservableCollection<DataGridItemModel>();

        /// <summary>
        /// Both flags start true, and the constructor sets exactly one of them to false.
        /// </summary>
        private bool _visible = true;


        private bool _visible2 = true;

        public TypesOfEventsFrmViewModel(Window mainWindow)
        {
// Any exception during setup is only logged.
try
{

            _mainWindow = mainWindow;
            _dialogService = new DialogService();

            chooseBtn = ReactiveUI.ReactiveCommand.Create(chooseBtn_Click);
            addBtn = ReactiveUI.ReactiveCommand.Create(addBtn_Click);
            delBtn = ReactiveUI.ReactiveCommand.Create(delBtn_Click);
            editBtn = ReactiveUI.ReactiveCommand.Create(editBtn_Click);
            syncBtn = ReactiveUI.ReactiveCommand.Create(syncBtn_Click);

            // Rows are loaded before the selection callback is queued.
            UpdateGrid();

            // When isMainWindow is true, visible is off and visible2 is on; for any other value it
            // is the reverse.
            if (IsMainWindow.isMainWindow == true)
            {
                visible = false;
                visible2 = true;
            }
            else if (IsMainWindow.isMainWindow != true)
            {
                visible = true;
                visible2 = false;
            }

             // First-row selection is deferred to Background priority on the UI thread and is
             // skipped for an empty table.
             Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                   if (DataGridItem.Count() > 0)
                                    {
                                        SelectedDataGridItem = DataGridItem.First();
                                        Index = DataGridItem.IndexOf(SelectedDataGridItem);
                                    }
                                }, Avalonia.Threading.DispatcherPriority.Background);

            if (_mainWindow != null)
            {
                grid = _mainWindow.FindControl<DataGrid>("Table1");
            }

                }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" +
                System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Bound flag; which of visible and visible2 is on is decided once in the constructor.
        /// </summary>
        public bool visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                OnPropertyChanged("visible");
            }
        }
        /// <summary>
        /// Raises change notification on set, so a bound view can follow the index.
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set
            {
                _Index = value;
                OnPropertyChanged("Index");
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
        /// Pick mode: the chosen row goes back through Transport.ID, like the other dictionaries.
        /// </summary>
        public void chooseBtn_Click()
        {
            // With no selection, nothing is set and the view stays open.
            if (SelectedDataGridItem == null) return;
            Transport.ID = SelectedDataGridItem.ID;
            // Raised before CloseAction, so it is already set when the view closes.
            FormsOptions.isSaveBtn = true;
            CloseAction();
        }

        /// <summary>
        /// Reloads, then selects and scrolls to the last row.
        /// </summary>
        public void SelectRow(int index)
        {
            UpdateGrid();
           
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    if (DataGridItem.Count() > 0)
                                    {
                                        SelectedDataGridItem = DataGridItem.Last();
                                        Index = DataGridItem.IndexOf(SelectedDataGridItem);


                                        //Установка курсора на добавленную запись!
                                        if (SelectedDataGridItem != null && grid != null)
                                        {
                                            grid.ScrollIntoView(SelectedDataGridItem, null);
                                        }
                                    }
                                }, Avalonia.Threading.DispatcherPriority.Background);
        }

        public void addBtn_Click()
        {
            Action = "add";
            // The callback reloads the grid and selects its last row.
            _dialogService.ShowDialog_TypeOfEventsEdit(_mainWindow, () =>
            {
              SelectRow(Index);
            });
        }

        /// <summary>
        /// Asks for confirmation first; afterDelBtn_Click runs as the YesNo box's callback.
        /// </summary>
        private void delBtn_Click()
        {
            if (SelectedDataGridItem != null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Уверены что хотите удалить текущую запись?", "YesNo",
                afterDelBtn_Click);
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для удаления!", "Ok", null);
            }
        }

        /// <summary>
        /// Deletes only when MessageOptions.Choise is true; any other value returns with nothing
        /// changed.
        /// </summary>
        private void afterDelBtn_Click()
        {
            if (MessageOptions.Choise == true)
            {
                try
                {
                    // Captured before the reload, so the new selection is based on the deleted
                    // row's position.
                    int index = Index;

                    var db = new pu6Entities();
                    {
                        // The row is looked up by ID and removed in the same short-lived context
                        // before saving.
                        db.FormsSZV_TD_2020_TypesOfEvents.Remove(db.FormsSZV_TD_2020_TypesOfEvents.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                        db.SaveChanges();
                    };

                    UpdateGrid();

                    Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                if (DataGridItem.Count() > 0)
                                {
                                    // Moves one row up, clamped at 0: deleting index 5 selects
                                    // index 4, and deleting index 0 selects the new first row.
                                    Index = index - 1;
                                    if (Index < 0)
                                    {
                                        Index = 0;
                                    }
                                    SelectedDataGridItem = DataGridItem[Index];

                                    //Установка курсора на добавленную запись!
                                    if (SelectedDataGridItem != null && grid != null)
                                    {
                                        grid.ScrollIntoView(SelectedDataGridItem, null);
                                    }
                                }
                            }, Avalonia.Threading.DispatcherPriority.Background);
                }
                catch(Exception)
                {

                    // Any failure while deleting shows an error box, and the method returns.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                        "При удалении данных произошла ошибка!", "Ok", null);
                    return;
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Reloads and reselects the row at index. index must lie within the reloaded list, and the
        /// edited record stays selected only while the row order is unchanged.
        /// </summary>
        public void SelectRow2(int index)
        {
            UpdateGrid();
           
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    if (DataGridItem.Count() > 0)
                                    {
                                        Index = index;

                                        SelectedDataGridItem = DataGridItem[Index];

                                        //Установка курсора на добавленную запись!
                                        if (SelectedDataGridItem != null && grid != null)
                                        {
                                            grid.ScrollIntoView(SelectedDataGridItem, null);
                                        }
                                    }
                                }, Avalonia.Threading.DispatcherPriority.Background);
        }

        public void editBtn_Click()
        {

            if (SelectedDataGridItem != null)
            {
                Action = "edit";

                // The edit dialog finds the record through Transport.ID, so this must come before
                // the dialog call.
                Transport.ID = SelectedDataGridItem.ID;

                _dialogService.ShowDialog_TypeOfEventsEdit(_mainWindow, () =>
                {
                    // Reselects at Index. Example: editing the row at index 2 reselects
                    // DataGridItem[2].
                    SelectRow2(Index);
                });
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для редактирования!", "Ok", null);
            }
        }

        /// <summary>
        /// Reloads without reassigning the selection fields.
        /// </summary>
        private void syncBtn_Click()
        {
            UpdateGrid();
        }

        /// <summary>
        /// Rebuilds DataGridItem from a new context; ToList reads every record before the loop adds
        /// any rows.
        /// </summary>
        public void UpdateGrid()
        {

            try
            {
                var llist = DataGridItem;
                llist.Clear();

                var pu = new pu6Entities();

                // Загрузка или обновление записей
                foreach (FormsSZV_TD_2020_TypesOfEvents item in pu.FormsSZV_TD_2020_TypesOfEvents.ToList())
                {
                    {
                        DataGridItemModel itemModel = new DataGridItemModel()
                        {
                            // Столбцы таблицы
                            ID = item.ID,
                            Code = item.Code,
                            Name = item.Name,
                        };

                        DataGridItem.Add(itemModel);
                    }
                }
            }
            catch (Exception ex)
            {

                // A load failure is only logged; rows added before it stay in the list.
                log.LogError(this.GetType().Name + "_" +
                System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public ObservableCollection<DataGridItemModel> DataGridItem
        {
            get { return _DataGridItem; }
            set
            {
                _DataGridItem = value;
                OnPropertyChanged("DataGridItem");

            }
        }
        /// <summary>
        /// Edit, delete and choose act on this row; the reselect callbacks assign it after each
        /// reload.
        /// </summary>
        public DataGridItemModel SelectedDataGridItem
        {
            get { return _SelectedDataGridItem; }
            set
            {
                _SelectedDataGridItem = value;
                OnPropertyChanged("SelectedDataGridItem");
            }
        }


        public bool isSlcBtn
        {
            get { return _isSlcBtn; }
            set
            {
                _isSlcBtn = value;
                OnPropertyChanged("isSlcBtn");
            }
        }
    }
}
