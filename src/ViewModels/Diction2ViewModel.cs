/*
 * Drives a window that lists one of several code dictionaries, chosen by DictName, and lets the
 * user pick, add, edit, delete or reload records. UpgradeGrid is the single loader. It clears
 * DataGridItem, refills it from a fresh pu6Entities context, and sets the column headers and Title
 * for that dictionary. The add and edit buttons hand off to the dialog service with a callback
 * that reloads the grid and reselects a row, while delete asks for confirmation before
 * AfterDelBtn_Click removes the record. Selection after a reload is posted to the UI dispatcher,
 * and choosing a row passes its ID out through static fields before the window closes.
 */
namespace PU.ViewModels
{
    using System;
    using System.Linq;
    using System.Reactive;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using ReactiveUI;

    using Avalonia.Controls;
    using Avalonia.Threading;

    using PU.Models;
    using PU.Classes;
    using PU.Services;
    using System.Reflection;

    public class Diction2ViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        public long id { get; set; }
        public string Action { get; set; }
        public System.Action CloseAction { get; set; }
        /// <summary>
        /// The window this view model serves: it owns every dialog opened here, it is searched for
        /// the Table1 grid, and SlcBtn_Click closes it.
        /// </summary>
        private Window _mainWindow;
        Logging log = new Logging();
        private int _SelectedCode;

        /// <summary>
        /// Placeholder until the constructor replaces it with the window's Table1 control; the
        /// scroll calls check grid for null before use.
        /// </summary>
        public DataGrid grid = new DataGrid();
        private bool _visible = true;
        private bool _visible2 = true;

        public string DictName { get; set; }
        private bool _CodeSelected;
        private int _Index;
        private bool _isVisSpisok;
        private string _searchCode;
        private string _searchName;
        /// <summary>
        /// Picks the dictionary, sets the visibility flags, creates the commands and loads the
        /// grid; an exception at any step is logged and the steps after it are skipped.
        /// </summary>
        public Diction2ViewModel(Window mainWindow, string name = "")
        {
            try
            {
                this._mainWindow = mainWindow;
                _dialogService = new DialogService();
                CodeSelected = false;
                // DictName has no initializer, so it is unset here and the name argument decides;
                // an empty name falls back to FormsOptions.DictionarieAction, the same static
                // value the add and edit handlers write.
                if (DictName == null || string.IsNullOrEmpty(DictName))
                {
                    if (name == "")
                    {
                        DictName = FormsOptions.DictionarieAction;
                    }
                    else
                    {
                        DictName = name;
                    }
                }
                // Visibility comes from the static IsMainWindow flags: isMainWindow with fromStaff
                // gives both flags true, isMainWindow alone hides visible, and every other case
                // shows both.
                if (IsMainWindow.isMainWindow && IsMainWindow.fromStaff)
                {
                    visible = true;
                    visible2 = true;
                }
                else if (IsMainWindow.isMainWindow)
                {
                    visible = false;
                    visible2 = true;
                }
                else
                {
                    visible = true;
                    visible2 = true;
                }

                // Only the post dictionary turns on CodeSelected and isVisSpisok; it is also the
                // only dictionary whose load reads SelectedCode.
                if (DictName == "DictionaryPost")
                {
                    CodeSelected = true;
                    isVisSpisok = true;
                }

                // Assign commands
                SlcBtn = ReactiveCommand.Create(SlcBtn_Click);
                addBtn = ReactiveCommand.Create(addBtn_Click);
                delBtn = ReactiveCommand.Create(delBtn_Click);
                changeBtn = ReactiveCommand.Create(changeBtn_Click);
                syncBtn = ReactiveCommand.Create(syncBtn_Click);

                // Loads rows synchronously, so the posted callback below finds the collection
                // already filled.
                OrgTypeFrm_Load();
                // Selecting the first row is posted to the UI dispatcher rather than done inline,
                // so it runs after the current UI work; with no rows nothing is selected.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        SelectedDataGridItem = DataGridItem.First();
                        Index = DataGridItem.IndexOf(SelectedDataGridItem);
                    }
                }, DispatcherPriority.Normal);
                if (_mainWindow != null)
                {
                    // Replaces the placeholder with the window's control named Table1, which later
                    // scroll calls use to bring the selected row into view.
                    grid = this._mainWindow.FindControl<DataGrid>("Table1");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged as the type name, method name and message joined by
                // underscores; the other handlers use the same pattern.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #region View-Model Property
        /// <summary>
        /// Setting SelectedCode reloads the grid at once, so switching the code type refilters the
        /// post list immediately.
        /// </summary>
        public int SelectedCode
        {
            get
            {
                return _SelectedCode;
            }
            set
            {
                _SelectedCode = value;
                OnPropertyChanged("SelectedCode");
                UpgradeGrid();
            }
        }
        /// <summary>
        /// Turned on in the constructor only for DictionaryPost.
        /// </summary>
        public bool CodeSelected
        {
            get
            {
                return _CodeSelected;
            }
            set
            {
                _CodeSelected = value;
                OnPropertyChanged("CodeSelected");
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
        #endregion
        #region Commands
        public ReactiveCommand<Unit, Unit> SlcBtn { get; }
        /// <summary>
        /// Returns the chosen row by writing its ID into the static Zp_EDit_ID.Diction2 and
        /// Transport.ID, setting FormsOptions.isSaveBtn to true and closing the window. With no row
        /// selected, reading ID throws, the exception is logged and the window stays open.
        /// </summary>
        public void SlcBtn_Click()
        {
            try
            {
                Zp_EDit_ID.Diction2 = SelectedDataGridItem.ID;
                Transport.ID = SelectedDataGridItem.ID;
                FormsOptions.isSaveBtn = true;
                this._mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Reloads the grid, then on the UI dispatcher selects and scrolls to the last row. It is
        /// the add dialog's callback, so after an add the row at the end of the reloaded list
        /// becomes current.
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
                    {
                        grid.ScrollIntoView(SelectedDataGridItem, null);
                    }
                }
            }, DispatcherPriority.Normal);
        }
        public ReactiveCommand<Unit, Unit> addBtn { get; }
        /// <summary>
        /// Stores DictName in FormsOptions.DictionarieAction before opening the edit dialog in add
        /// mode with no item, passing SelectRow as the callback.
        /// </summary>
        private void addBtn_Click()
        {
            FormsOptions.DictionarieAction = DictName;
            _dialogService.ShowDialog_DictionEdit2(_mainWindow, () => SelectRow(Index), "add", null);
        }

        public ReactiveCommand<Unit, Unit> delBtn { get; }
        /// <summary>
        /// Without a selection only an error box is shown. With one, a Yes/No box is opened with
        /// AfterDelBtn_Click bound to the current Index, so this method deletes nothing itself.
        /// </summary>
        private void delBtn_Click()
        {
            if (SelectedDataGridItem != null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Уверены что хотите удалить текущую запись?", "YesNo", () => AfterDelBtn_Click(Index));
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для удаления!", "Ok", null);
            }
        }

        /// <summary>
        /// Reloads, then reselects the row at the given position, clamped to the last row. Example:
        /// index 7 with five rows left selects position 4; an empty list leaves the selection
        /// unchanged.
        /// </summary>
        public void SelectRow2(int index)
        {
            UpgradeGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGridItem.Count() > 0)
                {
                    Index = Math.Min(index, DataGridItem.Count - 1);
                    SelectedDataGridItem = DataGridItem[Index];
                    if (SelectedDataGridItem != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedDataGridItem, null);
                    }
                }
            }, DispatcherPriority.Normal);
        }
        public ReactiveCommand<Unit, Unit> changeBtn { get; }
        /// <summary>
        /// Requires a selected row. It puts DictName into FormsOptions.DictionarieAction and the
        /// row ID into Transport.ID, then opens the edit dialog in edit mode with that row.
        /// </summary>
        public void changeBtn_Click()
        {
            if (SelectedDataGridItem != null)
            {
                FormsOptions.DictionarieAction = DictName;
                Transport.ID = SelectedDataGridItem.ID;
                // The lambda reads Index when the callback runs, not when the dialog opens, and
                // SelectRow2 then keeps the edited row's position after the reload.
                _dialogService.ShowDialog_DictionEdit2(_mainWindow, () => SelectRow2(Index), "edit", SelectedDataGridItem);
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Выберите строку!", "Ok", null);
            }
        }

        public ReactiveCommand<Unit, Unit> syncBtn { get; }
        private void syncBtn_Click()
        {
            UpgradeGrid();
        }
        #endregion
        #region Methods
        /// <summary>
        /// The initial load is a plain grid reload.
        /// </summary>
        private void OrgTypeFrm_Load()
        {
            UpgradeGrid();
        }

        /// <summary>
        /// Deletes the selected record from the table named by DictName, saves and reloads, then
        /// selects the row before the deleted one on the UI dispatcher.
        /// </summary>
        private void AfterDelBtn_Click(int index)
        {
            try
            {
                // Deleting record.
                var dataContext = new pu6Entities();
                // A DictName matching no case deletes nothing and skips the reload, but the
                // selection step below still runs.
                switch (DictName)
                {
                    case "DictionaryOrgType":
                        dataContext.DictionaryOrgType.Remove(dataContext.DictionaryOrgType.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                        dataContext.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "DictionaryPost":
                        dataContext.DictionaryPost.Remove(dataContext.DictionaryPost.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                        dataContext.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "DictionaryZvUch":
                        dataContext.DictionaryZvUch.Remove(dataContext.DictionaryZvUch.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                        dataContext.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "DictionaryZvPoch":
                        dataContext.DictionaryZvPoch.Remove(dataContext.DictionaryZvPoch.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                        dataContext.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "Countries":
                        dataContext.Countries.Remove(dataContext.Countries.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                        dataContext.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "DictionaryStatusZL":
                        dataContext.DictionaryStatusZL.Remove(dataContext.DictionaryStatusZL.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                        dataContext.SaveChanges();
                        UpgradeGrid();
                        break;
                    case "DictionaryCategoryIP":
                        dataContext.DictionaryCategoryIP.Remove(dataContext.DictionaryCategoryIP.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                        dataContext.SaveChanges();
                        UpgradeGrid();
                        break;
                }
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        // Moves the selection back one row, clamped at zero. Example: deleting at
                        // index 3 selects index 2; deleting at index 0 selects the new first row.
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
                // Failures are both logged and shown to the user with the full exception text.
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", ex.ToString(), "Ok", null);
            }
        }
        #region VisibleGrid
        /// <summary>
        /// In this class, visible and visible2 are set only in the constructor from the
        /// IsMainWindow flags.
        /// </summary>
        public bool visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
                OnPropertyChanged("visible");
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
                _visible2 = value;
                OnPropertyChanged("visible2");
            }
        }
        #endregion
        /// <summary>
        /// Turned on with CodeSelected for DictionaryPost only.
        /// </summary>
        public bool isVisSpisok
        {
            get
            {
                return _isVisSpisok;
            }
            set
            {
                _isVisSpisok = value;
                OnPropertyChanged("isVisSpisok");
            }
        }
        /// <summary>
        /// Each assignment to searchCode or searchName reloads the grid, and only the
        /// DictionaryPost branch filters on them.
        /// </summary>
        public string searchCode
        {
            get
            {
                return _searchCode;
            }
            set
            {
                _searchCode = value;
                OnPropertyChanged("searchCode");
                UpgradeGrid();
            }
        }
        public string searchName
        {
            get
            {
                return _searchName;
            }
            set
            {
                _searchName = value;
                OnPropertyChanged("searchName");
                UpgradeGrid();
            }
        }
        /// <summary>
        /// Rebuilds DataGridItem in place by clearing the existing collection and adding rows
        /// rather than replacing it, so bindings receive its change notifications. Each branch
        /// reads the whole table into memory with ToList before any filtering and sets CodeColumn,
        /// NameColumn and Title for its dictionary. A DictName matching no case leaves the grid
        /// empty and the headers unchanged.
        /// </summary>
        public void UpgradeGrid()
        {
            try
            {
                // Cleared first, so an exception partway through leaves only the rows added before
                // it; the error is logged and not rethrown.
                DataGridItem.Clear();

                var _dataContext = new pu6Entities();
                switch (DictName)
                {
                    case "DictionaryOrgType":
                        foreach (var el in _dataContext.DictionaryOrgType.ToList())
                        {
                            DataGridItemModel template = new DataGridItemModel()
                            {
                                ID = el.ID,
                                Code = el.Code,
                                Type = el.Name,
                            };
                            DataGridItem.Add(template);
                        }
                        CodeColumn = "Код типа организации";
                        NameColumn = "Тип организации";
                        Title = "Коды типа организации";
                        break;
                    case "DictionaryPost":
                        List<DictionaryPost> DictionaryPostTemp = new List<DictionaryPost>();
                        // SelectedCode 0 keeps posts whose Code contains at least one letter, and
                        // any other value keeps those with no letters, including empty codes.
                        // Example: code A12 appears under 0 and code 2345 under any other value.
                        if (SelectedCode == 0)
                        {
                            DictionaryPostTemp = _dataContext.DictionaryPost.ToList();
                            DictionaryPostTemp = DictionaryPostTemp.Where(x => x.Code.Any(char.IsLetter)).ToList();
                        }
                        else
                        {
                            DictionaryPostTemp = _dataContext.DictionaryPost.ToList();
                            DictionaryPostTemp = DictionaryPostTemp.Where(x => !x.Code.Any(char.IsLetter)).ToList();
                        }

                        // Search is a case-insensitive substring match applied after the code-type
                        // filter, and a row must match both fields when both are filled. Example:
                        // searchCode 12 with searchName eng keeps code 4120 named Engineer but
                        // drops code 1200 named Driver.
                        if (!String.IsNullOrEmpty(searchCode))
                        {
                            if (!String.IsNullOrEmpty(searchName))
                            {
                                DictionaryPostTemp = DictionaryPostTemp.Where(x => x.Code.ToLower().Contains(searchCode.ToLower()) && x.Name.ToLower().Contains(searchName.ToLower())).ToList();
                            }
                            else
                            {
                                DictionaryPostTemp = DictionaryPostTemp.Where(x => x.Code.ToLower().Contains(searchCode.ToLower())).ToList();
                            }
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(searchName))
                            {
                                DictionaryPostTemp = DictionaryPostTemp.Where(x => x.Name.ToLower().Contains(searchName.ToLower())).ToList();
                            }
                        }

                        foreach (var el in DictionaryPostTemp)
                        {
                            DataGridItemModel template = new DataGridItemModel()
                            {
                                ID = el.ID,
                                Code = el.Code,
                                Type = el.Name,
                            };
                            DataGridItem.Add(template);
                        }
                        CodeColumn = "Код наименования должности";
                        NameColumn = "Наименование должности";
                        Title = "Коды наименования должности (профессии)";
                        break;
                    case "DictionaryZvUch":
                        foreach (var el in _dataContext.DictionaryZvUch.ToList())
                        {
                            DataGridItemModel template = new DataGridItemModel()
                            {
                                ID = el.ID,
                                Code = el.Code,
                                Type = el.Name,
                            };
                            DataGridItem.Add(template);
                        }
                        CodeColumn = "Код";
                        NameColumn = "Ученое звание";
                        Title = "Коды ученых званий";
                        break;
                    case "DictionaryCategoryIP":
                        foreach (var el in _dataContext.DictionaryCategoryIP.ToList())
                        {
                            DataGridItemModel template = new DataGridItemModel()
                            {
                                ID = el.ID,
                                Code = el.Code,
                                Type = el.Name,
                            };
                            DataGridItem.Add(template);
                        }
                        CodeColumn = "Код";
                        NameColumn = "Расшифровка";
                        Title = "Коды ученых званий";
                        break;
                    case "DictionaryZvPoch":
                        foreach (var el in _dataContext.DictionaryZvPoch.ToList())
                        {
                            DataGridItemModel template = new DataGridItemModel()
                            {
                                ID = el.ID,
                                Code = el.Code,
                                Type = el.Name,
                            };
                            DataGridItem.Add(template);
                        }
                        CodeColumn = "Код";
                        NameColumn = "Почетное звание";
                        Title = "Коды почетных званий";
                        break;
                    case "Countries":
                        foreach (var el in _dataContext.Countries.ToList())
                        {
                            DataGridItemModel template = new DataGridItemModel()
                            {
                                ID = el.ID,
                                Code = el.Code,
                                Type = el.Name,
                            };
                            DataGridItem.Add(template);
                        }
                        // If an entry with Code 643 exists and is not already first, it is moved
                        // to the top, and the rest keep the order the table returned.
                        var index = DataGridItem.ToList().FindIndex(item => item.Code == "643");
                        if (index != -1 && index != 0)
                        {
                            DataGridItem.Move(index, 0);
                        }
                        CodeColumn = "Код";
                        NameColumn = "Страна";
                        Title = "Страны мира";
                        break;
                    case "DictionaryStatusZL":
                        foreach (var el in _dataContext.DictionaryStatusZL.ToList())
                        {
                            DataGridItemModel template = new DataGridItemModel()
                            {
                                ID = el.ID,
                                Code = el.Code,
                                Type = el.Name,
                            };
                            DataGridItem.Add(template);
                        }
                        CodeColumn = "Код";
                        NameColumn = "Статус";
                        Title = "Коды категорий застрахованных лиц";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// The collection bound to the grid; UpgradeGrid mutates it and never assigns a new one.
        /// </summary>
        public ObservableCollection<DataGridItemModel> DataGridItem
        {
            get
            {
                return this._DataGridItem;
            }
            set
            {
                this._DataGridItem = value;
                OnPropertyChanged("DataGridItem");
            }
        }
        private ObservableCollection<DataGridItemModel> _DataGridItem = new ObservableCollection<DataGridItemModel>();

        /// <summary>
        /// The current row: SlcBtn_Click, changeBtn_Click and AfterDelBtn_Click read it, and the
        /// reselect steps set it after each reload.
        /// </summary>
        public DataGridItemModel SelectedDataGridItem
        {
            get
            {
                return this._SelectedDataGridItem;
            }
            set
            {
                this._SelectedDataGridItem = value;
                OnPropertyChanged("SelectedDataGridItem");
            }
        }
        private DataGridItemModel _SelectedDataGridItem;
        /// <summary>
        /// Header text for the code column, set per dictionary by UpgradeGrid.
        /// </summary>
        public string CodeColumn
        {
            get
            {
                return this._CodeColumn;
            }
            set
            {
                this._CodeColumn = value;
                OnPropertyChanged("CodeColumn");
            }
        }
        private string _CodeColumn;
        /// <summary>
        /// Header text for the name column, set per dictionary by UpgradeGrid.
        /// </summary>
        public string NameColumn
        {
            get
            {
                return this._NameColumn;
            }
            set
            {
                this._NameColumn = value;
                OnPropertyChanged("NameColumn");
            }
        }
        private string _NameColumn;
        private string _isSelect = "True";
        public string isSelect
        {
            get
            {
                return this._isSelect;
            }
            set
            {
                this._isSelect = value;
                OnPropertyChanged("isSelect");
            }
        }
        private string _Title;
        /// <summary>
        /// Window caption, set per dictionary by UpgradeGrid.
        /// </summary>
        public string Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                this._Title = value;
                OnPropertyChanged("Title");
            }
        }
        #region
        /// <summary>
        /// A single row shape serves every dictionary: ID and Code copy the record's fields, and
        /// Type holds its Name.
        /// </summary>
        public class DataGridItemModel
        {
            public Int64 ID { get; set; }
            public string Code { get; set; }
            public string Type { get; set; }
            public DataGridItemModel() { }
        }
        #endregion
    }
}
