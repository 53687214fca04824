/*
 * Shows the TariffPlat table in a grid and lets the user add, edit, delete and copy its records.
 * UpdateGrid rebuilds DataGridItem from a fresh pu6Entities context. After each change a UI-thread
 * callback reselects a row: the last row after an add, the same position after an edit, and one
 * row up after a delete. Add and edit put the record ID in Transport.ID (0 for a new record)
 * before calling ShowDialog_TariffPlatFrmEdit, and the callback passed to that call reloads the
 * grid and reselects a row. Copy duplicates the selected record's rates under yearNum, unless that
 * category already has a record for that year.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    public class TariffPlatFrmViewModel : ViewModelBase
    {
        /// <summary>
        /// Created in the constructor and used for every dialog and message box this view model
        /// opens.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Passed to every dialog call and searched for the DataGrid named Table1.
        /// </summary>
        private Window _mainWindow;
        /// <summary>
        /// Position of the selected row in DataGridItem, kept beside SelectedDataGridItem so that a
        /// reload can restore the selection by index.
        /// </summary>
        private int _selIndexGrid;

        private DataGridItemModel _SelectedDataGridItem;

        /// <summary>
        /// Flat copy of one TariffPlat row for the grid, filled by UpdateGrid with the same
        /// property names; ID is what edit, delete and copy use to find the record again.
        /// </summary>
        public class DataGridItemModel
        {
            // Столбцы таблицы
            public long ID { get; set; }
            public long PlatCategoryID { get; set; }
            /// <summary>
            /// Holds the entity's PlatCategory reference itself, not a copy of its values.
            /// </summary>
            public virtual PlatCategory PlatCategory { get; set; }
            public Nullable<short> Year { get; set; }
            public Nullable<decimal> StrahPercant1966 { get; set; }
            public Nullable<decimal> StrahPercent1967 { get; set; }
            public Nullable<decimal> NakopPercant { get; set; }
            public Nullable<decimal> FFOMS_Percent { get; set; }
            public Nullable<decimal> TFOMS_Percent { get; set; }
        }

        /// <summary>
        /// Each command wraps the matching _Click method and is created once in the constructor.
        /// </summary>
        public ReactiveCommand<Unit, Unit> addBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }
        public ReactiveCommand<Unit, Unit> copyBtn { get; }



        /// <summary>
        /// Set to "add" or "edit" just before the edit dialog is opened.
        /// </summary>
        public string Action { get; set; }

        public Action CloseAction { get; set; }

        Logging log = new Logging();
        /// <summary>
        /// Starts as a detached DataGrid and is replaced by the window's Table1 when a window is
        /// given; the scroll calls check it for null because FindControl returns null when no such
        /// control exists.
        /// </summary>
        public DataGrid grid = new DataGrid();

        /// <summary>
        /// The instance the view binds to; UpdateGrid clears and refills this same collection
        /// rather than assigning a new one.
        /// </summary>
        private ObservableCollection<DataGridItemModel> _DataGridItem = new ObservableCollection<DataGridItemModel>();

        /// <summary>
        /// Target year for copyBtn_Click, 2014 until it is changed through yearNum.
        /// </summary>
        private short _yearNum = 2014;

        /// <summary>
        /// Any exception during setup is only logged, as ClassName_MethodName_message.
        /// </summary>
        public TariffPlatFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                addBtn = ReactiveUI.ReactiveCommand.Create(addBtn_Click);
                editBtn = ReactiveUI.ReactiveCommand.Create(editBtn_Click);
                delBtn = ReactiveUI.ReactiveCommand.Create(delBtn_Click);
                copyBtn = ReactiveUI.ReactiveCommand.Create(copyBtn_Click);

                // Loads the rows synchronously, so DataGridItem is already filled when the
                // selection callback below runs.
                UpdateGrid();

                // Selecting the first row is deferred to the UI dispatcher at Background priority,
                // so it runs after the constructor returns and after work queued at higher
                // priority; an empty table leaves nothing selected.
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    if (DataGridItem.Count() > 0)
                                    {
                                        SelectedDataGridItem = DataGridItem.First();
                                        selIndexGrid = DataGridItem.IndexOf(SelectedDataGridItem);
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
        /// Called after the add dialog: it reloads, then selects and scrolls to the last row of the
        /// reloaded list.
        /// </summary>
        public void SelectRow(int index)
        {
            UpdateGrid();

            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGridItem.Count() > 0)
                {
                    SelectedDataGridItem = DataGridItem.Last();
                    selIndexGrid = DataGridItem.IndexOf(SelectedDataGridItem);

                    //Установка курсора на добавленную запись!
                    if (SelectedDataGridItem != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedDataGridItem, null);
                    }
                }
            }, Avalonia.Threading.DispatcherPriority.Background);
        }

        private void addBtn_Click()
        {
            Action = "add";
            // Cleared so that no ID left over from an earlier selection reaches the dialog.
            Transport.ID = 0;
            // The callback reloads the grid and selects its last row.
            _dialogService.ShowDialog_TariffPlatFrmEdit(_mainWindow, () =>
            {
                SelectRow(selIndexGrid);
            });
        }

        /// <summary>
        /// Called after the edit dialog: it reloads, then reselects the row at index, so the edited
        /// record stays selected as long as the reload keeps the same row order. Example: editing
        /// the row at index 4 reselects DataGridItem[4].
        /// </summary>
        public void SelectRow2(int index)
        {
            UpdateGrid();


            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGridItem.Count() > 0)
                {

                    // index must be a valid position in the reloaded list; the Count check above
                    // only rules out an empty one.
                    selIndexGrid = index;

                    SelectedDataGridItem = DataGridItem[selIndexGrid];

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

            // Without a selection, an error box is shown and no dialog opens.
            if (SelectedDataGridItem != null)
            {
                Action = "edit";
                // The record's ID is handed over in Transport.ID, so it is set before the dialog
                // call.
                Transport.ID = SelectedDataGridItem.ID;

                _dialogService.ShowDialog_TariffPlatFrmEdit(_mainWindow, () =>
                {
                    SelectRow2(selIndexGrid);
                });
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для редактирования!", "Ok", null);
            }
        }
        /// <summary>
        /// Asks for confirmation; the deletion itself runs in afterDelBtn_Click, which is passed as
        /// the YesNo box's callback.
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
        /// Deletes the selected record only when MessageOptions.Choise is true; any other value
        /// returns with nothing changed.
        /// </summary>
        private void afterDelBtn_Click()
        {

            if (MessageOptions.Choise == true)
            {

                try
                {
                    // Captured before the reload, so the new selection is computed from where the
                    // deleted row was.
                    int index = selIndexGrid;

                    // Uses its own short-lived context, in which the row is looked up by ID and
                    // removed before SaveChanges.
                    var db = new pu6Entities();
                    {
                        db.TariffPlat.Remove(db.TariffPlat.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                        db.SaveChanges();
                    };

                    UpdateGrid();

                    Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                if (DataGridItem.Count() > 0)
                                {
                                    // Moves the selection one row up, clamped at 0. Example:
                                    // deleting the row at index 3 selects index 2 of the reloaded
                                    // list; deleting index 0 selects the new first row.
                                    selIndexGrid = index - 1;
                                    if (selIndexGrid < 0)
                                    {
                                        selIndexGrid = 0;
                                    }
                                    SelectedDataGridItem = DataGridItem[selIndexGrid];

                                    //Установка курсора на добавленную запись!
                                    if (SelectedDataGridItem != null && grid != null)
                                    {
                                        grid.ScrollIntoView(SelectedDataGridItem, null);
                                    }
                                }
                            }, Avalonia.Threading.DispatcherPriority.Background);
                }
                catch (Exception ex)
                {
                    // A failure while finding, removing or saving the record is logged and
                    // reported with a message box.
                    log.LogError(this.GetType().Name + "_" +
                                    System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);

                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                    "При удалении данных произошла ошибка!", "Ok", null);
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Copies the selected record's rates into a new record for yearNum with the same
        /// PlatCategoryID; with no selection it does nothing.
        /// </summary>
        private void copyBtn_Click()
        {
            if (SelectedDataGridItem != null)
            {
                long id = SelectedDataGridItem.ID;
                var pu = new pu6Entities();

                try
                {

                    // Reads the source record again from the database by ID, rather than using the
                    // grid copy.
                    var tp = (from item in pu.TariffPlat
                              where
                              item.ID == id
                              select item).FirstOrDefault();

                    // Duplicate check on category plus year. Example: copying a category 5 record
                    // with yearNum 2014 is refused if any category 5 record already has Year 2014;
                    // rows with a null Year never match.
                    if ((from item in pu.TariffPlat
                         where item.PlatCategoryID == tp.PlatCategoryID && (int?)item.Year == yearNum
                         select item).Any())
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание",
                                   "За указанный для копирования год, уже есть запись",
                                   "Ok", null);
                    }
                    else
                    {
                        // ID is left unset, the six other fields are taken from tp, and only Year
                        // comes from yearNum.
                        TariffPlat TariffPlat = new TariffPlat()
                        {
                            Year = yearNum,
                            FFOMS_Percent = tp.FFOMS_Percent,
                            NakopPercant = tp.NakopPercant,
                            PlatCategoryID = tp.PlatCategoryID,
                            StrahPercant1966 = tp.StrahPercant1966,
                            StrahPercent1967 = tp.StrahPercent1967,
                            TFOMS_Percent = tp.TFOMS_Percent
                        };

                        pu.TariffPlat.Add(TariffPlat);
                        pu.SaveChanges();
                        // Reloads the list without moving the selection to the copy.
                        UpdateGrid();
                    }
                }
                catch (Exception ex)
                {
                    log.LogError(this.GetType().Name + "_" +
                                System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);

                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                                  "Ошибка при копировании!",
                                  "Ok", null);
                }
            }
        }

        /// <summary>
        /// Rebuilds DataGridItem from every TariffPlat row in a new context, in whatever order the
        /// query returns them, since no ordering is applied.
        /// </summary>
        public void UpdateGrid()
        {

            try
            {
                var llist = DataGridItem;
                // Clearing the bound instance in place keeps the grid on the same collection, so
                // DataGridItem's setter and its notification are not needed here.
                llist.Clear();

                var pu = new pu6Entities();

                // Загрузка или обновление записей
                foreach (TariffPlat item in pu.TariffPlat)
                {
                    {
                        DataGridItemModel itemModel = new DataGridItemModel()
                        {
                            // Столбцы таблицы
                            ID = item.ID,
                            PlatCategoryID = item.PlatCategoryID,
                            PlatCategory = item.PlatCategory,
                            Year = item.Year,
                            StrahPercant1966 = item.StrahPercant1966,
                            StrahPercent1967 = item.StrahPercent1967,
                            NakopPercant = item.NakopPercant,
                            FFOMS_Percent = item.FFOMS_Percent,
                            TFOMS_Percent = item.TFOMS_Percent
                        };

                        DataGridItem.Add(itemModel);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure during the load is only logged; rows added before it stay in the list.
                log.LogError(this.GetType().Name + "_" +
                System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// The setter swaps the whole collection and notifies the view.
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

        /// <summary>
        /// Year used by copyBtn_Click; raises change notification on set.
        /// </summary>
        public short yearNum
        {
            get { return _yearNum; }
            set
            {
                _yearNum = value;
                OnPropertyChanged("yearNum");
            }
        }

        /// <summary>
        /// Raises change notification, so a bound view can follow the index.
        /// </summary>
        public int selIndexGrid
        {
            get { return _selIndexGrid; }
            set
            {
                _selIndexGrid = value;
                OnPropertyChanged("selIndexGrid");
            }
        }
        /// <summary>
        /// Edit, delete and copy act on this row; the reselect callbacks assign it after each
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
    }
}
