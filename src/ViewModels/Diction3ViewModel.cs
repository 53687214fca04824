/*
 * Lets the user browse the OKWED dictionary, filter it by code and by name, and pick one entry.
 * The constructor picks the dictionary action, sets which panel is visible, fills `Dic3` through
 * `UpgradeGrid`, and queues selection of the first row on the UI thread. Each change to
 * `searchCode` or `searchName` reloads the list. `SlcBtn_Click` returns the chosen ID through the
 * shared `Classes.Transport.ID` and `Classes.FormsOptions.isSaveBtn` values, then calls
 * `CloseAction`, which the opener must assign.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Threading;
using DynamicData;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;

namespace PU.ViewModels
{
    public class Diction3ViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        public long id { get; set; }
        public string Action { get; set; }
        public string DictionarieAction { get; set; }

        public Action CloseAction { get; set; }

        /// <summary>
        /// Each instance gets its own data context, and `UpgradeGrid` reads `DictionaryOKWED`
        /// through it.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Services.Logging log = new Services.Logging();

        public DictionaryOKWED dictionaryOKWED { get; set; }

        /// <summary>
        /// Starts as an empty, detached grid and is replaced only when a window is passed to the
        /// constructor.
        /// </summary>
        public DataGrid grid = new DataGrid();
        bool _visible = true;
        bool _visible2 = true;
        int _Index;
        ObservableCollection<Diction3Container> _Dic3 = new ObservableCollection<Diction3Container>();
        Diction3Container _SelectedNodes;
        string _codeText;
        string _nameText;
        string _codefullText;
        string _searchName;
        string _searchCode;

        public ReactiveCommand<Unit, Unit> SlcBtn { get; }

        public Diction3ViewModel(Window mainWindow, string name = "")
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SlcBtn = ReactiveCommand.Create(SlcBtn_Click);
                DictionarieAction = name;
                // The shared `FormsOptions` value wins; the `name` argument is used only when that
                // value is null.
                Action = Classes.FormsOptions.DictionarieAction;
                // When the flag is true, the `visible` part is hidden and `visible2` is shown;
                // when it is false, the reverse.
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
                if (Action == null)
                {
                    Action = name;
                }
                // Runs after `Action` is settled, because `UpgradeGrid` fills rows only for the
                // "DictionaryOKWED" action.
                UpgradeGrid();

                // Posted to the UI dispatcher, so it runs after the constructor returns and the
                // rows already exist. It selects the first row and sets `Index` to 0. With no
                // rows, the selection stays null.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (Dic3.Count() > 0)
                    {
                        SelectedNodes = Dic3.First();
                        Index = Dic3.IndexOf(SelectedNodes);

                    }
                    return;

                }, DispatcherPriority.Normal);

                if (_mainWindow != null)
                {
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                }
             
            }
            catch (Exception ex)
            {
                // Errors are logged as type name, method name (".ctor" here) and message, joined
                // by underscores, and are not rethrown.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public bool visible
        {
            get => _visible;
            set
            {
                _visible = value;
                OnPropertyChanged(nameof(visible));
            }
        }
        public int Index
        {
            get => _Index;
            set
            {
                _Index = value;
                OnPropertyChanged(nameof(Index));
            }
        }
        public bool visible2
        {
            get => _visible2;
            set
            {
                _visible2 = value;
                OnPropertyChanged(nameof(visible2));
            }
        }
        /// <summary>
        /// Does nothing when no row is selected. A row with ID 0 shows an error message instead of
        /// returning a value.
        /// </summary>
        public void SlcBtn_Click()
        {
            try
            {
                if (SelectedNodes != null)
                {
                    if (SelectedNodes.ID != 0)
                    {
                        // The caller reads the chosen ID from this shared static and the
                        // `isSaveBtn` flag after the dialog closes.
                        Classes.Transport.ID = SelectedNodes.ID;
                        Classes.FormsOptions.isSaveBtn = true;
                        // `CloseAction` must be set by whoever opens the dialog; if it is null,
                        // the exception is caught and logged below.
                        CloseAction();
                    }
                    else
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Необходимо выбрать ВЭД!", "Ok");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds `Dic3` from the current search terms, ordered by `Code`. The code filter
        /// lower-cases only the search text, while the name filter lower-cases both sides, so "AB"
        /// typed in the name box matches "ab".
        /// </summary>
        public void UpgradeGrid()
        {
            try
            {
                IEnumerable<Diction3Container> models = null;
                // Clearing first makes each call replace the rows rather than append to them. For
                // any other action, the list simply stays empty.
                Dic3.Clear();
                if (Action == "DictionaryOKWED")
                {
                    // Loads the whole table into memory; the branches below that use `context`
                    // filter this list in memory.
                    var context = db.DictionaryOKWED.ToList();

                    if (!(string.IsNullOrEmpty(searchCode)))
                    {
                        if (!(string.IsNullOrEmpty(searchName)))
                        {
                            // When both search terms are set, the query is built on the `db` set
                            // itself rather than on the loaded list.
                            models = db.DictionaryOKWED.Where(x => x.Code.Contains(searchCode.ToLower()) && x.Name.ToLower().Contains(searchName.ToLower())).OrderBy(x => x.Code).Select(x => new Diction3Container { ID = (long)x.ID, Code = x.Code, CodeFull = x.CodeFull, Name = x.Name });
                            Dic3.AddRange(models);
                        }
                        else
                        {
                            models = context.Where(x => x.Code.Contains(searchCode.ToLower())).OrderBy(x => x.Code).Select(x => new Diction3Container { ID = (long)x.ID, Code = x.Code, CodeFull = x.CodeFull, Name = x.Name });
                            Dic3.AddRange(models);
                        }
                    }
                    else if (!(string.IsNullOrEmpty(searchName)))
                    {
                        models = context.Where(x => x.Name.ToLower().Contains(searchName.ToLower())).OrderBy(x => x.Code).Select(x => new Diction3Container { ID = (long)x.ID, Code = x.Code, CodeFull = x.CodeFull, Name = x.Name });
                        Dic3.AddRange(models);
                    }
                    else
                    {
                        // With no search terms, every entry is shown, sorted as strings (for
                        // example "01.1" before "01.11" before "02").
                        models = context.OrderBy(x => x.Code).Select(x => new Diction3Container { ID = (long)x.ID, Code = x.Code, CodeFull = x.CodeFull, Name = x.Name });
                        Dic3.AddRange(models);
                    }
                    // Column headers are set only when OKWED rows were loaded.
                    codeText = "Код";
                    nameText = "Наименование";
                    codefullText = "Раздел";

                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public Diction3Container SelectedNodes
        {
            get => _SelectedNodes;
            set
            {
                _SelectedNodes = value;
                OnPropertyChanged(nameof(SelectedNodes));
            }
        }
        public ObservableCollection<Diction3Container> Dic3
        {
            get => _Dic3;
            set
            {
                _Dic3 = value;
                OnPropertyChanged(nameof(Dic3));
            }
        }
        public string codeText
        {
            get => _codeText;
            set
            {
                _codeText = value;
                OnPropertyChanged(nameof(codeText));
            }
        }
        public string nameText
        {
            get => _nameText;
            set
            {
                _nameText = value;
                OnPropertyChanged(nameof(nameText));
            }
        }
        public string codefullText
        {
            get => _codefullText;
            set
            {
                _codefullText = value;
                OnPropertyChanged(nameof(codefullText));
            }
        }
        public string searchName
        {
            get => _searchName;
            set
            {
                _searchName = value;
                OnPropertyChanged(nameof(searchName));
                // Every change, such as each keystroke in a bound box, reruns the full query.
                UpgradeGrid();
            }
        }
        public string searchCode
        {
            get => _searchCode;
            set
            {
                _searchCode = value;
                OnPropertyChanged(nameof(searchCode));
                UpgradeGrid();
            }
        }
    }
}
