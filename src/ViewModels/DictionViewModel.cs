/*
 * Shows one reference dictionary, chosen by the name passed to the constructor, as a list of
 * DictionContainer rows, and lets the user pick, add, edit or delete rows. UpgradeGrid is the one
 * loader: it clears DataGridItem, reads the table matching dicName through a new pu6Entities
 * context and refills the list. Sync, add, edit and delete all reload through it. Add, edit and
 * delete then reselect a row on the UI dispatcher at Background priority. Picking a row copies its
 * ID or Code into static holders on other classes, then closes the window through CloseAction.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class DictionViewModel : ViewModelBase
    {
        IDialogService _dialogService;
        Window _mainWindow;

        public long id { get; set; }

        public string Action { get; set; }
        public string dicName { get; set; }

        /// <summary>
        /// Set by the owning view. SlcBtn_Click invokes it to close the window after a pick; if it
        /// is null, the call throws and the exception is only logged.
        /// </summary>
        public Action CloseAction { get; set; }

        private Logging log = new Logging();
        /// <summary>
        /// SelectRow, SelectRow2 and the delete path call ScrollIntoView on this instance.
        /// Scrolling reaches the grid on screen only if the view assigns its own DataGrid to this
        /// field.
        /// </summary>
        public Avalonia.Controls.DataGrid grid = new Avalonia.Controls.DataGrid();

        /// <summary>
        /// Both panel flags start true; the constructor turns exactly one of them off.
        /// </summary>
        private bool _visible = true;

        /// <summary>
        /// Position of SelectedDataGridItem within DataGridItem. The edit and delete callbacks read
        /// it to decide which row to reselect after a reload.
        /// </summary>
        private int _Index;

        private string _Title;

        private bool _visible2 = true;


        public ReactiveCommand<Unit, Unit> SlcBtn { get; }
        public ReactiveCommand<Unit, Unit> addBtn { get; }

        public ReactiveCommand<Unit, Unit> syncBtn { get; }

        public ReactiveCommand<Unit, Unit> editBtn { get; }

        public ReactiveCommand<Unit, Unit> delBtn { get; }
        public ReactiveCommand<Unit, Unit> tariffBtn { get; }

        public DictionViewModel(Window mainWindow, string name = "")
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                syncBtn = ReactiveCommand.Create(syncBtn_Click);
                editBtn = ReactiveCommand.Create(editBtn_Click);
                delBtn = ReactiveCommand.Create(delBtn_Click);
                tariffBtn = ReactiveCommand.Create(tariffBtn_Click);
                SlcBtn = ReactiveCommand.Create(SlcBtn_Click);

                addBtn = ReactiveCommand.Create(add_Btn_Click);

                // dicName must be set before UpgradeGrid, because it chooses both the table that
                // is read and the window Title.
                dicName = name;
                UpgradeGrid();

                // IsMainWindow.isMainWindow chooses which button panel is bound visible: when it
                // is true, visible2 is shown and visible is hidden, otherwise the reverse.
                if (IsMainWindow.isMainWindow)
                {
                    visible = false;
                    visible2 = true;
                }
                else
                 if (!IsMainWindow.isMainWindow)
                {
                    visible = true;
                    visible2 = false;
                }

                // Queued at Background priority, so it runs after UI work of higher priority that
                // is already queued. On an empty dictionary nothing is selected and Index stays 0.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        SelectedDataGridItem = DataGridItem.First();
                        Index = DataGridItem.IndexOf(SelectedDataGridItem);
                    }                 

                }, DispatcherPriority.Background);

            }
            catch (Exception ex)
            {
                // Every catch in this class logs the message as TypeName_MethodName_Message, so
                // failures show up in the log rather than reaching the user, except where a
                // message box is also shown.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        //-----------------------------------------------------Вид панели нажатия кнопок

        public bool visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                OnPropertyChanged("visible");
            }
        }

        public int Index
        {
            get { return _Index; }
            set
            {
                _Index = value;
                OnPropertyChanged("Index");
            }
        }

        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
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

        //------------------------------------------------Выбор строки
        public void SlcBtn_Click()
        {
            try
            {
                // Only three dictionaries hand a value back. SpecOcenkaUslTruda passes the row ID,
                // while OsobUslTruda and UslDosrNazn pass the Code, both as a value and as a
                // string in Transport.NameID. Any other dicName writes nothing.
                switch (dicName)
                {
                    case "SpecOcenkaUslTruda":
                        // With no row selected, reading SelectedDataGridItem here throws. The
                        // catch then logs the error, so isSaveBtn is not set and the window stays
                        // open.
                        Zp_EDit_ID.Diction = SelectedDataGridItem.ID;
                        break;
                    case "OsobUslTruda":
                        OUTFrmView.OsobUslTrudaCode = SelectedDataGridItem.Code;
                        Transport.NameID = SelectedDataGridItem.Code.ToString();
                        break;
                    case "UslDosrNazn":
                        OUTFrmView.UslDosrNazn = SelectedDataGridItem.Code;
                        Transport.NameID = SelectedDataGridItem.Code.ToString();
                        break;
                }
                // Set for every dictionary that reaches this point, including those the switch
                // skips, just before the window is closed.
                FormsOptions.isSaveBtn = true;
                CloseAction.Invoke();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }

        /// <summary>
        /// Reloads the list and, once the dispatcher runs the callback, selects and scrolls to the
        /// last row, whatever index is passed. Add uses it as the dialog callback.
        /// </summary>
        public void SelectRow(int index)
        {
            UpgradeGrid();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGridItem.Count() > 0)
                {
                    SelectedDataGridItem = DataGridItem.Last();
                    Index = DataGridItem.IndexOf(SelectedDataGridItem);

                    if (SelectedDataGridItem != null && grid != null)

                        grid.ScrollIntoView(SelectedDataGridItem, null);

                }
            }, DispatcherPriority.Background);
        }

        //---------------------------------------------------------Добавить
        private void add_Btn_Click()
        {
            // Tells the edit dialog which dictionary it works on; it must be set before the dialog
            // opens.
            FormsOptions.DictionarieAction = dicName;

            // The callback runs SelectRow, which reloads the list and then selects its last row.
            _dialogService.ShowDialog_DictionEdit(_mainWindow, () =>
            {
                SelectRow(Index);
            }, dicName, "add");
        }
        //----------------------------------------------------------- Выделение строки
        public void SelectRow2(int index)
        {
            // Reloads the list and reselects by position, not by ID. The row found at index in the
            // refilled list is the one selected, so index must still be below the new row count.
            UpgradeGrid();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGridItem.Count() > 0)
                {
                    Index = index;
                    SelectedDataGridItem = DataGridItem[Index];

                    if (SelectedDataGridItem != null && grid != null)
                        grid.ScrollIntoView(SelectedDataGridItem, null);
                }
            }, DispatcherPriority.Background);
        }
        //--------------------------------------редактировать
        public void editBtn_Click()
        {
            // Edit needs a selected row; otherwise only an error box is shown and no dialog opens.
            if (SelectedDataGridItem != null)
            {
                FormsOptions.DictionarieAction = dicName;

                // Passes the record to edit through the static Transport.ID, which the edit dialog
                // reads. It must be set before ShowDialog_DictionEdit.
                Transport.ID = SelectedDataGridItem.ID;
                _dialogService.ShowDialog_DictionEdit(_mainWindow, () =>
                {
                    // Index is read when the callback runs, so the row at the same position is
                    // reselected after the reload.
                    SelectRow2(Index);
                }, dicName, "edit");
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Нет данных для редактирования!", "Ok");
            }
        }
        //------------------------------------------------------Удаление записи
        private void delBtn_Click()
        {
            if (SelectedDataGridItem != null)
            {
                // The deletion itself runs only through the callback of this YesNo box. Index is
                // captured when the callback runs and tells AfterDelBtn_Click where the removed
                // row stood.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Уверены что хотите удалить текущую запись?", "YesNo", () =>
                {
                    AfterDelBtn_Click(Index);
                });
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для удаления!", "Ok");
            }
        }
        //--------------------------------------------------Вывод таблиц !предупреждение!
        private void tariffBtn_Click()
        {
            try
            {
                // Only SpecOcenkaUslTruda does anything here: it shows an error box when no row is
                // selected. Every other listed name, and any unlisted one, returns without effect.
                switch (dicName)
                {
                    case "TerrUsl":
                        break;
                    case "IschislStrahStajOsn":
                        break;
                    case "UslDosrNazn":
                        break;
                    case "OsobUslTruda":
                        break;
                    case "VidTrudDeyat":
                        break;
                    case "SpecOcenkaUslTruda":
                        if (SelectedDataGridItem == null)
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Не выбрана запись", "Ok");
                        }
                        break;
                    case "IschislStrahStajDop":
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        //----------------------------------------Синхронизация >*~(ᵔᴥᵔ)~*<
        private void syncBtn_Click()
        {
            // Rereads the current dictionary from the database and discards the list as it was.
            UpgradeGrid();
        }

        /// <summary>
        /// Runs after the user confirms a delete. It removes the selected record from the table
        /// named by dicName, saves, reloads, and then selects the row just above the removed one.
        /// </summary>
        private void AfterDelBtn_Click(int index)
        {
            try
            {
                // Uses a fresh context, so the record is looked up again by
                // SelectedDataGridItem.ID rather than taken from the list.
                pu6Entities db = new pu6Entities();
                // Each case follows the same steps: find by ID, Remove, SaveChanges, UpgradeGrid.
                // A dicName not listed here deletes nothing, but the reselection below still runs.
                switch (dicName)
                {
                    case "TerrUsl":

                        db.TerrUsl.Remove(db.TerrUsl.FirstOrDefault(x => x.ID == (SelectedDataGridItem.ID)));
                        db.SaveChanges();

                        UpgradeGrid();
                        break;

                    case "IschislStrahStajOsn":
                        db.IschislStrahStajOsn.Remove(db.IschislStrahStajOsn.FirstOrDefault(x => x.ID == (SelectedDataGridItem.ID)));
                        db.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "UslDosrNazn":
                        db.UslDosrNazn.Remove(db.UslDosrNazn.FirstOrDefault(x => x.ID == (SelectedDataGridItem.ID)));
                        db.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "OsobUslTruda":
                        db.OsobUslTruda.Remove(db.OsobUslTruda.FirstOrDefault(x => x.ID == (SelectedDataGridItem.ID)));
                        db.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "VidTrudDeyat":
                        db.VidTrudDeyat.Remove(db.VidTrudDeyat.FirstOrDefault(x => x.ID == (SelectedDataGridItem.ID)));
                        db.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "SpecOcenkaUslTruda":
                        db.SpecOcenkaUslTruda.Remove(db.SpecOcenkaUslTruda.FirstOrDefault(x => x.ID == (SelectedDataGridItem.ID)));
                        db.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "IschislStrahStajDop":
                        db.IschislStrahStajDop.Remove(db.IschislStrahStajDop.FirstOrDefault(x => x.ID == (SelectedDataGridItem.ID)));
                        db.SaveChanges();
                        UpgradeGrid();
                        break;
                }
                //----------------------------------

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        // Steps back one row and clamps at 0. Deleting row 3 of 5 selects row 2 of
                        // the remaining 4; deleting row 0 selects the new row 0. When the list is
                        // now empty, nothing is selected.
                        Index = index - 1;
                        if (Index < 0) Index = 0;

                        SelectedDataGridItem = DataGridItem[Index];

                        if (SelectedDataGridItem != null && grid != null)

                            grid.ScrollIntoView(SelectedDataGridItem, null);
                    }

                }, DispatcherPriority.Background);

            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                // Unlike the other handlers, a failed delete is also shown to the user, with the
                // full exception text.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "При удалении данных произошла ошибка!", ex.ToString(), "Ok");
            }

        }
        //-------------------------------------------------Заполнение таблицы
        public void UpgradeGrid()
        {
            try
            {
                // The list is cleared and refilled in place rather than replaced. The same
                // ObservableCollection instance stays bound and raises Clear and Add
                // notifications.
                DataGridItem.Clear();
                // A new context for each load, so the list reflects what the database holds now.
                var db = new pu6Entities();
                // Each case sets Title and copies ID, Code, Name and dates from every row of one
                // table. A dicName not listed leaves the list empty and Title unchanged.
                switch (dicName)
                {
                    case "TerrUsl":
                        Title = "Территориальные условия";
                        foreach (var terUsl in db.TerrUsl.ToList())
                        {
                            // Dates are reduced to the day and formatted as dd.MM.yyyy, so a
                            // DateBegin of 5 March 2021 becomes 05.03.2021. A null date becomes an
                            // empty string.
                            DictionContainer dict = new DictionContainer()
                            {
                                ID = terUsl.ID,
                                Code = terUsl.Code,
                                Name = terUsl.Name,
                                DateBegin = terUsl.DateBegin.HasValue == false ? "" : terUsl.DateBegin.Value.Date.ToString("dd.MM.yyyy"),
                                DateEnd = terUsl.DateEnd.HasValue == false ? "" : terUsl.DateEnd.Value.Date.ToString("dd.MM.yyyy"),
                                AKT = terUsl.AKT
                            };
                            DataGridItem.Add(dict);
                        }
                        break;
                    case "IschislStrahStajOsn":
                        Title = "Исчисление страхового стажа: Основание";
                        foreach (var ischislStrahStajOsn in db.IschislStrahStajOsn.ToList())
                        {
                            DictionContainer dict = new DictionContainer()
                            {
                                ID = ischislStrahStajOsn.ID,
                                Code = ischislStrahStajOsn.Code,
                                Name = ischislStrahStajOsn.Name,
                                DateBegin = ischislStrahStajOsn.DateBegin.HasValue == false ? "" : ischislStrahStajOsn.DateBegin.Value.Date.ToString("dd.MM.yyyy"),
                                DateEnd = ischislStrahStajOsn.DateEnd.HasValue == false ? "" : ischislStrahStajOsn.DateEnd.Value.Date.ToString("dd.MM.yyyy"),
                                AKT = ischislStrahStajOsn.AKT
                            };
                            DataGridItem.Add(dict);
                        }
                        break;
                    case "UslDosrNazn":
                        Title = "Условия для досрочного назначения Трудовой пенсии: Основание";
                        foreach (var uslDosr in db.UslDosrNazn.ToList())
                        {
                            DictionContainer dict = new DictionContainer()
                            {
                                ID = uslDosr.ID,
                                Code = uslDosr.Code,
                                Name = uslDosr.Name,
                                DateBegin = uslDosr.DateBegin.HasValue == false ? "" : uslDosr.DateBegin.Value.Date.ToString("dd.MM.yyyy"),
                                DateEnd = uslDosr.DateEnd.HasValue == false ? "" : uslDosr.DateEnd.Value.Date.ToString("dd.MM.yyyy"),
                                AKT = uslDosr.AKT
                            };
                            DataGridItem.Add(dict);
                        }
                        break;
                    case "OsobUslTruda":
                        Title = "Особые условия труда";
                        foreach (var osobUslTruda in db.OsobUslTruda.ToList())
                        {
                            DictionContainer dict = new DictionContainer()
                            {
                                ID = osobUslTruda.ID,
                                Code = osobUslTruda.Code,
                                Name = osobUslTruda.Name,
                                DateBegin = osobUslTruda.DateBegin.HasValue == false ? "" : osobUslTruda.DateBegin.Value.Date.ToString("dd.MM.yyyy"),
                                DateEnd = osobUslTruda.DateEnd.HasValue == false ? "" : osobUslTruda.DateEnd.Value.Date.ToString("dd.MM.yyyy"),
                                AKT = osobUslTruda.AKT
                            };
                            DataGridItem.Add(dict);
                        }
                        break;
                    case "VidTrudDeyat":
                        Title = "Виды трудовой или иной общественно полезной деятельности";
                        foreach (var vidTrudDeyat in db.VidTrudDeyat.ToList())
                        {
                            // AKT is not copied for this dictionary, so it stays as
                            // DictionContainer constructs it.
                            DictionContainer dict = new DictionContainer()
                            {
                                ID = vidTrudDeyat.ID,
                                Code = vidTrudDeyat.Code,
                                Name = vidTrudDeyat.Name,
                                DateBegin = vidTrudDeyat.DateBegin.HasValue == false ? "" : vidTrudDeyat.DateBegin.Value.Date.ToString("dd.MM.yyyy"),
                                DateEnd = vidTrudDeyat.DateEnd.HasValue == false ? "" : vidTrudDeyat.DateEnd.Value.Date.ToString("dd.MM.yyyy")
                            };
                            DataGridItem.Add(dict);
                        }
                        break;
                    case "SpecOcenkaUslTruda":
                        Title = "Специальная оценка условий труда";
                        foreach (var specOcen in db.SpecOcenkaUslTruda.ToList())
                        {
                            DictionContainer dict = new DictionContainer()
                            {
                                ID = specOcen.ID,
                                Code = specOcen.Code,
                                Name = specOcen.Name,
                                DateBegin = specOcen.DateBegin.HasValue == false ? "" : specOcen.DateBegin.Value.Date.ToString("dd.MM.yyyy"),
                                DateEnd = specOcen.DateEnd.HasValue == false ? "" : specOcen.DateEnd.Value.Date.ToString("dd.MM.yyyy"),
                                AKT = specOcen.AKT
                            };
                            DataGridItem.Add(dict);
                        }
                        break;
                    case "IschislStrahStajDop":
                        Title = "Исчисление страхового стажа: Доп. сведения";
                        foreach (var ischislStrahStajDop in db.IschislStrahStajDop.ToList())
                        {
                            DictionContainer dict = new DictionContainer()
                            {
                                ID = ischislStrahStajDop.ID,
                                Code = ischislStrahStajDop.Code,
                                Name = ischislStrahStajDop.Name,
                                DateBegin = ischislStrahStajDop.DateBegin.HasValue == false ? "" : ischislStrahStajDop.DateBegin.Value.Date.ToString("dd.MM.yyyy"),
                                DateEnd = ischislStrahStajDop.DateEnd.HasValue == false ? "" : ischislStrahStajDop.DateEnd.Value.Date.ToString("dd.MM.yyyy"),
                                AKT = ischislStrahStajDop.AKT
                            };
                            DataGridItem.Add(dict);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Created once with the object. The setter replaces it, but UpgradeGrid only clears and
        /// refills it.
        /// </summary>
        private ObservableCollection<DictionContainer> _DataGridItem = new ObservableCollection<DictionContainer>();
        public ObservableCollection<DictionContainer> DataGridItem 
        {
            get
            {
                return _DataGridItem;
            }
            set
            {
                _DataGridItem = value;
                OnPropertyChanged("DataGridItem");
            }
        }
        //--------------------------------------------Выбранная строка
        private DictionContainer _SelectedDataGridItem;
        /// <summary>
        /// Set by the grid binding and by the reselection callbacks. The pick, edit and delete
        /// handlers all act on this row.
        /// </summary>
        public DictionContainer SelectedDataGridItem
        {
            get { return _SelectedDataGridItem; }
            set
            {
                _SelectedDataGridItem = value;
                OnPropertyChanged("SelectedDataGridItem");
            }
        }

        //------------------------------------------------------Выбранный столбец
        private string _CodeColumn;
        /// <summary>
        /// Bindable text with change notification; the code in this class never reads or writes it.
        /// </summary>
        public string CodeColumn
        {
            get { return _CodeColumn; }
            set
            {
                _CodeColumn = value;
                OnPropertyChanged("CodeColumn");
            }
        }
        //------------------------------------------------------Выбранная столбец
        private string _NameColumn;
        public string NameColumn
        {
            get { return _NameColumn; }
            set
            {
                _NameColumn = value;
                OnPropertyChanged("NameColumn");
            }
        }
    }
}
