/*
 * Backs an Avalonia edit window for one FormsZP_Razd_1_ZP record and its four child collections,
 * in "add" or "edit" mode. Load_Forms fills the dropdown sources from the pu6Entities context and,
 * when editing, copies the record's texts, selections and child rows into local lists.
 * gridUpdate_1, gridUpdate_2 and gridUpdate_3 project those lists into three bound grids. Picker
 * and row dialogs open through IDialogService with a callback that reads static result holders,
 * resets them, rebuilds a grid and queues a selection restore on the UI dispatcher. SaveBtn_Click
 * validates, writes everything back into ZP, appends it to FormsZP_Razd_1_ZP_Stat.ZP and calls
 * CloseAction.
 */
#pragma warning disable 0169
#pragma warning disable IDE1006
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// The grids never own data here. The List fields are the source, and each grid is cleared and
    /// refilled from its list after every change. After a complete rebuild, list index i and grid
    /// row i refer to the same item, which is why every handler indexes the lists with the grid's
    /// selected index.
    /// </summary>
    public class ZP_EditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        public FormsZP_Razd_1_ZP ZP { get; set; }
        public string Action { get; set; }
        /// <summary>
        /// A single working zvan row. The step dropdown and the two ZvUch and ZvPoch pickers write
        /// into it. On save it is added to zvanList only if at least one of Zvan, UchID or PochID
        /// is set.
        /// </summary>
        FormsZP_Razd_1_ZP_zvan ZVAN = new FormsZP_Razd_1_ZP_zvan();
        /// <summary>
        /// Each view model gets its own context. It is used for the dropdown sources and for every
        /// lookup after a picker dialog closes, and entities it returns are assigned to ZP's
        /// navigation properties.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        /// <summary>
        /// These are the local copies of ZP's child rows. Grid edits, adds and deletes change only
        /// these lists. SaveBtn_Click clears ZP's collections and refills them from here, so
        /// nothing reaches ZP unless the user saves.
        /// </summary>
        public List<FormsZP_Razd_1_ZP_souz> souzList = new List<FormsZP_Razd_1_ZP_souz>();
        public List<FormsZP_Razd_1_ZP_schr> schrList = new List<FormsZP_Razd_1_ZP_schr>();
        public List<FormsZP_Razd_1_ZP_zvan> zvanList = new List<FormsZP_Razd_1_ZP_zvan>();
        public List<FormsZP_Razd_1_ZP_vipl> vipList = new List<FormsZP_Razd_1_ZP_vipl>();
        private bool allowClose = true;
        Logging log = new Logging();
        public ReactiveCommand<Unit, Unit> ZP_SOUZ_EditFrm { get; }
        public ReactiveCommand<Unit, Unit> editBtn_ZP_SOUZ { get; }
        public ReactiveCommand<Unit, Unit> delBtn_ZP_SOUZ { get; }
        public ReactiveCommand<Unit, Unit> ZP_Schr_EditFrm { get; }
        public ReactiveCommand<Unit, Unit> ZP_Vipl_EditFrm { get; }
        public ReactiveCommand<Unit, Unit> DepartmentsFrmOpen { get; }
        public ReactiveCommand<Unit, Unit> DolznostBtn { get; }
        public ReactiveCommand<Unit, Unit> CategoryFrmBtn { get; }
        public ReactiveCommand<Unit, Unit> DictionaryZvUchBtn { get; }
        public ReactiveCommand<Unit, Unit> DictionaryZvPochBtn { get; }
        public ReactiveCommand<Unit, Unit> KYFrmBtn { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> VrednostBtn { get; }
        public ReactiveCommand<Unit, Unit> ZP_Schr_EditBtn { get; }
        public ReactiveCommand<Unit, Unit> ZP_Schr_DeleteBtn { get; }
        public ReactiveCommand<Unit, Unit> ZP_Vipl_Edit_Btn { get; }
        public ReactiveCommand<Unit, Unit> ZP_Vipl_Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }
        /// <summary>
        /// Set by the host window. SaveBtn_Click and closeBtn_Click call it directly, so it must be
        /// assigned before either command can run.
        /// </summary>
        public Action CloseAction { get; set; }

        /// <summary>
        /// An empty action falls back to the shared FormsOptions.Action. item is read only when the
        /// resolved action is "edit". Load_Forms runs before the grid controls are looked up, which
        /// works because it only fills collections and never scrolls.
        /// </summary>
        public ZP_EditViewModel(Window mainWindow, string action = "", FormsZP_Razd_1_ZP item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                ZP = new FormsZP_Razd_1_ZP();
                ZP_SOUZ_EditFrm = ReactiveCommand.Create(ZP_SOUZ_EditFrm_Click);
                editBtn_ZP_SOUZ = ReactiveCommand.Create(editBtn_ZP_SOUZ_Click);
                delBtn_ZP_SOUZ = ReactiveCommand.Create(delBtn_ZP_SOUZ_Click);
                ZP_Schr_EditFrm = ReactiveCommand.Create(ZP_Schr_EditFrm_Click);
                ZP_Schr_EditBtn = ReactiveCommand.Create(ZP_Schr_EditBtn_Click);
                ZP_Schr_DeleteBtn = ReactiveCommand.Create(ZP_Schr_DeleteBtn_Click);
                ZP_Vipl_EditFrm = ReactiveCommand.Create(ZP_Vipl_EditFrm_Click);
                ZP_Vipl_Edit_Btn = ReactiveCommand.Create(ZP_Vipl_Edit_Btn_Click);
                ZP_Vipl_Del_Btn = ReactiveCommand.Create(ZP_Vipl_Del_Btn_Click);
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);
                DepartmentsFrmOpen = ReactiveCommand.Create(DepartmentsFrm_Click);
                DolznostBtn = ReactiveCommand.Create(DolznostBtn_Click);
                KYFrmBtn = ReactiveCommand.Create(KYFrmBtn_Click);
                CategoryFrmBtn = ReactiveCommand.Create(CategoryFrmBtn_Click);
                DictionaryZvUchBtn = ReactiveCommand.Create(DictionaryZvUchBtn_Click);
                DictionaryZvPochBtn = ReactiveCommand.Create(DictionaryZvPochBtn_Click);
                VrednostBtn = ReactiveCommand.Create(VrednostBtn_Click);
                // Action must be resolved before Load_Forms, because its switch chooses between
                // add defaults and loading the passed item.
                if (action == "") { Action = FormsOptions.Action; }
                else { Action = action; }
                Load_Forms(item);
                if (_mainWindow != null)
                {
                    // Table1, Table2 and Table3 are the souz, schr and vipl grids, and they are
                    // used only for ScrollIntoView. Without a window, the detached DataGrid
                    // instances from the field initializers stay in place.
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                    grid2 = _mainWindow.FindControl<DataGrid>("Table2");
                    grid3 = _mainWindow.FindControl<DataGrid>("Table3");
                }
                // The initial selection is queued on the UI thread instead of being set inline, so
                // it runs after the constructor returns. Each grid that has rows gets its first
                // row selected, and its index property becomes 0.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (ZP_SOUZ_EditFrmGrid.Count() > 0) { ZP_SOUZ_EditFrmGrid_S = ZP_SOUZ_EditFrmGrid.First(); ZP_SOUZ_Index = ZP_SOUZ_EditFrmGrid.IndexOf(ZP_SOUZ_EditFrmGrid_S); }
                    if (ZP_Schr_EditFrmGrid.Count() > 0) { SelectedZP_Schr_EditFrmGrid = ZP_Schr_EditFrmGrid.First(); Selected_Index_ZP_Schr_EditFrmGrid = ZP_Schr_EditFrmGrid.IndexOf(SelectedZP_Schr_EditFrmGrid); }
                    if (ViplatiGrid.Count() > 0) { SelectedViplatiGrid = ViplatiGrid.First(); SelectedIndexViplatiGrid = ViplatiGrid.IndexOf(SelectedViplatiGrid); }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        public DataGrid grid = new DataGrid();
        public DataGrid grid2 = new DataGrid();
        public DataGrid grid3 = new DataGrid();

        #region Bindings

        #region ZP_EditViewModel
        /// <summary>
        /// Display rows for vipList, rebuilt by gridUpdate_3. Normal updates clear and refill this
        /// same instance. Only the setter replaces the collection and raises a change.
        /// </summary>
        private ObservableCollection<ViplatiGridModel> _ViplatiGrid = new ObservableCollection<ViplatiGridModel>();
        public ObservableCollection<ViplatiGridModel> ViplatiGrid
        {
            get => _ViplatiGrid;
            set { _ViplatiGrid = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The selected schr row object. The handlers act on Selected_Index_ZP_Schr_EditFrmGrid,
        /// and this object is only kept in step with it for the grid and for ScrollIntoView.
        /// </summary>
        private ZP_Schr_EditGridModel _SelectedZP_Schr_EditFrmGrid = new ZP_Schr_EditGridModel();
        public ZP_Schr_EditGridModel SelectedZP_Schr_EditFrmGrid
        {
            get => _SelectedZP_Schr_EditFrmGrid;
            set { _SelectedZP_Schr_EditFrmGrid = value; OnPropertyChanged(); }
        }
        private ObservableCollection<ZP_Schr_EditGridModel> _ZP_Schr_EditFrmGrid = new ObservableCollection<ZP_Schr_EditGridModel>();
        public ObservableCollection<ZP_Schr_EditGridModel> ZP_Schr_EditFrmGrid
        {
            get => _ZP_Schr_EditFrmGrid;
            set { _ZP_Schr_EditFrmGrid = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The selected souz row. Commands use ZP_SOUZ_Index instead, and that index addresses
        /// souzList directly.
        /// </summary>
        private ZP_SOUZ_EditGridModel _ZP_SOUZ_EditFrmGrid_S;
        public ZP_SOUZ_EditGridModel ZP_SOUZ_EditFrmGrid_S
        {
            get => _ZP_SOUZ_EditFrmGrid_S;
            set { _ZP_SOUZ_EditFrmGrid_S = value; OnPropertyChanged(); }
        }
        private ObservableCollection<ZP_SOUZ_EditGridModel> _ZP_SOUZ_EditFrmGrid = new ObservableCollection<ZP_SOUZ_EditGridModel>();
        public ObservableCollection<ZP_SOUZ_EditGridModel> ZP_SOUZ_EditFrmGrid
        {
            get => _ZP_SOUZ_EditFrmGrid;
            set { _ZP_SOUZ_EditFrmGrid = value; OnPropertyChanged(); }
        }

        private ViplatiGridModel _SelectedViplatiGrid = new ViplatiGridModel();
        public ViplatiGridModel SelectedViplatiGrid
        {
            get => _SelectedViplatiGrid;
            set { _SelectedViplatiGrid = value; OnPropertyChanged(); }
        }
        #region Обновление табличек
        /// <summary>
        /// Clears and refills the souz rows from souzList in list order, turning Num into text for
        /// Znach. Any exception is logged and leaves the rows added so far.
        /// </summary>
        public void gridUpdate_1()
        {
            try
            {
                ZP_SOUZ_EditFrmGrid.Clear();
                foreach (var items in souzList)
                {
                    ZP_SOUZ_EditGridModel zgrid = new ZP_SOUZ_EditGridModel()
                    {
                        Znach = items.Num.ToString(),
                        Code = items.Code
                    };
                    ZP_SOUZ_EditFrmGrid.Add(zgrid);
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        /// <summary>
        /// Rebuilds the schr rows from schrList in list order, showing each Count as Kol, so row
        /// positions keep matching list positions.
        /// </summary>
        public void gridUpdate_2(string action = "")
        {
            try
            {
                ZP_Schr_EditFrmGrid.Clear();
                foreach (var items in schrList)
                {
                    ZP_Schr_EditGridModel zgrid = new ZP_Schr_EditGridModel()
                    {
                        Kol = items.Count,
                        Code = items.Code
                    };
                    ZP_Schr_EditFrmGrid.Add(zgrid);
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        /// <summary>
        /// Rebuilds the payment rows from vipList. It joins each row to DictionaryViplati for its
        /// display text, then recomputes the Summary total shown under the grid.
        /// </summary>
        public void gridUpdate_3()
        {
            try
            {
                ViplatiGrid.Clear();
                foreach (var items in vipList)
                {
                    // This runs one query per row. If no entry matches ViplataID, diction is null
                    // and the next statement throws. The catch then leaves only the earlier rows
                    // in the grid, and Summary keeps its old text.
                    DictionaryViplati diction = db.DictionaryViplati.Where(x => x.ID == items.ViplataID).FirstOrDefault();
                    ViplatiGridModel grid = new ViplatiGridModel()
                    {
                        total = diction.Code + " - " + diction.Name,
                        Summa = items.Sum
                    };
                    ViplatiGrid.Add(grid);
                }
                // The total is formatted with "0.00" in the current culture. For example, sums
                // 100.5 and 20 give "Всего: 120.50", with the culture's decimal separator. An
                // empty list gives "0", not "0.00".
                Summary = "Всего: " + (vipList.Count > 0 ? vipList.Select(x => x.Sum).Sum().ToString("0.00") : "0");
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion

        private int _SelectedIndexViplatiGrid;
        public int SelectedIndexViplatiGrid
        {
            get => _SelectedIndexViplatiGrid;
            set { _SelectedIndexViplatiGrid = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 0 means no step. SaveBtn_Click then stores an empty Zvan. Load_Forms sets 1 or 2 from
        /// the stored Zvan text.
        /// </summary>
        private int _stepDDL_Index;
        public int stepDDL_Index
        {
            get => _stepDDL_Index;
            set
            {
                _stepDDL_Index = value;
                OnPropertyChanged();
            }
        }

        private string _Stryktyra;
        public string Stryktyra
        {
            get => _Stryktyra; set
            {
                _Stryktyra = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// A new record starts from this value. Edit mode replaces it with ZP.StatEd, and save
        /// copies it back unchanged.
        /// </summary>
        private decimal? _statSpinEditor = (decimal?)(0.001);
        public decimal? statSpinEditor
        {
            get => _statSpinEditor;
            set
            {
                _statSpinEditor = value;
                OnPropertyChanged();
            }
        }

        private decimal? _normSpinEditor = (decimal?)(0.00);
        public decimal? normSpinEditor
        {
            get => _normSpinEditor;
            set
            {
                _normSpinEditor = value;
                OnPropertyChanged();
            }
        }
        private decimal? _faktSpinEditor = (decimal?)(0.00);
        public decimal? faktSpinEditor
        {
            get => _faktSpinEditor;
            set
            {
                _faktSpinEditor = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The selected item of the step combo. SaveBtn_Click casts it to ContentControl and stores
        /// its Content text, so it must be non-null whenever stepDDL_Index is not 0.
        /// </summary>
        private ComboBoxItem _stepDDL;
        public ComboBoxItem stepDDL
        {
            get => _stepDDL;
            set
            {
                _stepDDL = value;
                OnPropertyChanged();
            }
        }
        private string _Dolznost;
        public string Dolznost
        {
            get => _Dolznost; set
            {
                _Dolznost = value;
                OnPropertyChanged();
            }
        }

        private int _ZP_SOUZ_Index;
        public int ZP_SOUZ_Index
        {
            get => _ZP_SOUZ_Index;
            set { _ZP_SOUZ_Index = value; OnPropertyChanged(); }
        }
        private string _Category;
        public string Category
        {
            get => _Category;
            set
            {
                _Category = value;
                OnPropertyChanged();
            }
        }
        private string _DictionaryZvUchText;
        public string DictionaryZvUchText
        {
            get => _DictionaryZvUchText;
            set
            {
                _DictionaryZvUchText = value;
                OnPropertyChanged();
            }
        }
        private string _DictionaryZvPochText;
        public string DictionaryZvPochText
        {
            get => _DictionaryZvPochText;
            set
            {
                _DictionaryZvPochText = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// This is more than a display string. Its setter also rebuilds the level choices that
        /// depend on the selected KY entry.
        /// </summary>
        private string _KYFrmText;
        public string KYFrmText
        {
            get => _KYFrmText;
            set
            {
                _KYFrmText = value;
                OnPropertyChanged();
                // On every assignment, lvlBox is rebuilt from the DictionaryKY entry named by
                // ZP.KY, so ZP.KY must already hold the new ID. Both After_KYFrmBtn_Click and
                // Load_Forms set it first. A null or 0 KY leaves lvlBox empty.
                lvlBox.Clear();
                if (ZP.KY != null && ZP.KY != 0)
                {
                    // The entry's KY text is split on commas and each part trimmed. For example,
                    // "1, 2 ,3" gives "1", "2" and "3". First throws if no entry has that ID, and
                    // the exception reaches the caller's catch.
                    foreach (var item in db.DictionaryKY.First(x => x.ID == ZP.KY).KY.Split(',').Select(x => x.Trim()).ToList())
                    {
                        string level = item.ToString();
                        lvlBox.Add(level);

                    }
                }
            }
        }
        private string _VrednostText;
        public string VrednostText
        {
            get => _VrednostText;
            set
            {
                _VrednostText = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Level choices for the current KY, as text. SelectedlvlBox holds one of these values, and
        /// the rebuild does not clear that value.
        /// </summary>
        private ObservableCollection<string> _lvlBox = new ObservableCollection<string>();
        public ObservableCollection<string> lvlBox { get => _lvlBox; set { _lvlBox = value; OnPropertyChanged(); } }
        /// <summary>
        /// Filled once by Load_Forms from the context. The Selected* integers below are positions
        /// in these lists, not dictionary IDs or codes.
        /// </summary>
        private ObservableCollection<DictionaryAttestat> _attestDDL = new ObservableCollection<DictionaryAttestat>();
        public ObservableCollection<DictionaryAttestat> attestDDL { get => _attestDDL; set { _attestDDL = value; OnPropertyChanged(); } }
        private ObservableCollection<DictionaryDealType> _dealTypeDDL = new ObservableCollection<DictionaryDealType>();
        public ObservableCollection<DictionaryDealType> dealTypeDDL { get => _dealTypeDDL; set { _dealTypeDDL = value; OnPropertyChanged(); } }
        private ObservableCollection<DictionaryDealTime> _dealTimeDDL = new ObservableCollection<DictionaryDealTime>();
        public ObservableCollection<DictionaryDealTime> dealTimeDDL { get => _dealTimeDDL; set { _dealTimeDDL = value; OnPropertyChanged(); } }
        private ObservableCollection<DictionarySysOpl> _sysOplDDL = new ObservableCollection<DictionarySysOpl>();
        public ObservableCollection<DictionarySysOpl> sysOplDDL { get => _sysOplDDL; set { _sysOplDDL = value; OnPropertyChanged(); } }
        private int _SelecteddealTypeDDL;
        private ZP_SOUZ_EditGridModel _SelectedZP_SOUZ_EditFrmGrid = new ZP_SOUZ_EditGridModel();
        public ZP_SOUZ_EditGridModel SelectedZP_SOUZ_EditFrmGrid
        {
            get => _SelectedZP_SOUZ_EditFrmGrid;
            set { _SelectedZP_SOUZ_EditFrmGrid = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// This is a position in dealTypeDDL. SaveBtn_Click turns it into a code by reading Code at
        /// that position, and Load_Forms turns a stored code into a position by subtracting 1.
        /// </summary>
        public int SelecteddealTypeDDL
        {
            get
            {
                return _SelecteddealTypeDDL;
            }
            set
            {
                _SelecteddealTypeDDL = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The position of the selected schr row, used by the schr handlers as an index into
        /// schrList.
        /// </summary>
        private int _Selected_Index_ZP_Schr_EditFrmGrid;
        public int Selected_Index_ZP_Schr_EditFrmGrid
        {
            get
            {
                return _Selected_Index_ZP_Schr_EditFrmGrid;
            }
            set
            {
                _Selected_Index_ZP_Schr_EditFrmGrid = value;
                OnPropertyChanged();
            }
        }
        private int _SelecteddealTimeDDL;
        public int SelecteddealTimeDDL
        {
            get
            {
                return _SelecteddealTimeDDL;
            }
            set
            {
                _SelecteddealTimeDDL = value;
                OnPropertyChanged();
            }
        }
        private int _SelectedattestDDL;
        public int SelectedattestDDL
        {
            get
            {
                return _SelectedattestDDL;
            }
            set
            {
                _SelectedattestDDL = value;
                OnPropertyChanged();
            }
        }
        private int _SelectedsysOplDDL;
        public int SelectedsysOplDDL
        {
            get
            {
                return _SelectedsysOplDDL;
            }
            set
            {
                _SelectedsysOplDDL = value;
                OnPropertyChanged();
            }
        }
        private string _SelectedlvlBox;
        /// <summary>
        /// The setter also raises a change for IndexlvlBox, because that property is computed from
        /// this value and a bound index control would not refresh otherwise.
        /// </summary>
        public string SelectedlvlBox { get => _SelectedlvlBox; set { _SelectedlvlBox = value; OnPropertyChanged(); OnPropertyChanged(nameof(IndexlvlBox)); } }


        /// <summary>
        /// Derived from SelectedlvlBox each time it is read. It returns -1 when nothing is selected
        /// or the text is not in lvlBox. For example, lvlBox "1","2","3" with "2" selected gives 1.
        /// </summary>
        public int IndexlvlBox
        {
            get
            {
                if (string.IsNullOrEmpty(SelectedlvlBox) || lvlBox == null) { return -1; }
                return lvlBox.IndexOf(SelectedlvlBox);
            }
            set
            {
                // Out-of-range values, including -1 from a cleared control, are ignored, so the
                // selected text survives a list rebuild.
                if (value >= 0 && value < lvlBox.Count) { SelectedlvlBox = lvlBox[value]; }
            }
        }

        #endregion
        #region Классы
        /// <summary>
        /// One payment row for the vipl grid. total holds "Code - Name" of the DictionaryViplati
        /// entry, and Summa holds the row's Sum, both set by gridUpdate_3.
        /// </summary>
        public class ViplatiGridModel
        {
            public long ID { get; set; }
            public decimal? Summa { get; set; }
            public string total { get; set; }
        }
        /// <summary>
        /// One schr row for the schr grid, carrying Code and the Count value as Kol.
        /// </summary>
        public class ZP_Schr_EditGridModel
        {
            public long ID { get; set; }
            public string Code { get; set; }
            public decimal Kol { get; set; }
        }
        /// <summary>
        /// One souz row for the souz grid, with Num turned into text as Znach.
        /// </summary>
        public class ZP_SOUZ_EditGridModel
        {
            public string Code { get; set; }
            public string Znach { get; set; }
        }
        /// <summary>
        /// ToString returns name, so list controls that render items through ToString show the
        /// name.
        /// </summary>
        public class dll
        {
            public string name { get; set; }
            public override string ToString()
            {
                return name;
            }
        }
        /// <summary>
        /// ToString returns Name, so a control bound to a list of these shows the name instead of
        /// the type name.
        /// </summary>
        public class DictionaryAttestatModel
        {
            public long ID { get; set; }
            public byte Code { get; set; }
            public string Name { get; set; }
            public override string ToString()
            {
                return Name;
            }
        }
        #endregion
        /// <summary>
        /// The default matches what gridUpdate_3 writes for an empty payment list.
        /// </summary>
        private string _Summary = "Всего: 0";
        public string Summary
        {
            get => _Summary;
            set { _Summary = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Color names as text for binding. validation sets the matching field to "Red" when its
        /// check fails.
        /// </summary>
        private string _StryktyraColor = "Black";
        public string StryktyraColor
        {
            get => _StryktyraColor;
            set { _StryktyraColor = value; OnPropertyChanged(); }
        }
        private string _DolznostColor = "Black";
        public string DolznostColor
        {
            get => _DolznostColor;
            set { _DolznostColor = value; OnPropertyChanged(); }
        }
        private string _CategoryColor = "Black";
        public string CategoryColor
        {
            get => _CategoryColor;
            set { _CategoryColor = value; OnPropertyChanged(); }
        }
        private string _KYFrmTextColor = "Black";
        public string KYFrmTextColor
        {
            get => _KYFrmTextColor;
            set { _KYFrmTextColor = value; OnPropertyChanged(); }
        }
        private string _lvlBoxColor = "Black";
        public string lvlBoxColor
        {
            get => _lvlBoxColor;
            set { _lvlBoxColor = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// The payment grid starts Gray, unlike the other fields. validation sets it to "Red" when
        /// no payment rows exist.
        /// </summary>
        private string _ViplatiGridColor = "Gray";
        public string ViplatiGridColor
        {
            get => _ViplatiGridColor;
            set { _ViplatiGridColor = value; OnPropertyChanged(); }
        }
        #endregion
        #region editBtn_ZP_SOUZ
        /// <summary>
        /// Does nothing when the index is outside souzList, for example -1 with no selection.
        /// Otherwise it passes the list's own object to the dialog in "edit" mode.
        /// </summary>
        public void editBtn_ZP_SOUZ_Click()
        {
            if (ZP_SOUZ_Index < 0 || ZP_SOUZ_Index >= souzList.Count) { return; }
            FormsZP_Razd_1_ZP_souz item = souzList[ZP_SOUZ_Index];
            // The lambda reads ZP_SOUZ_Index when the dialog calls back, not when it opened. The
            // selection in place at callback time decides which row is updated.
            _dialogService.ShowDialog_ZP_SOUZ_Edit(_mainWindow, () =>
            {
                After_editBtn_ZP_SOUZ_Click(ZP_SOUZ_Index);
            }, "edit", item);
        }
        /// <summary>
        /// Unlike the add callbacks, this one does not consult FormsOptions.isSaveBtn. It copies
        /// Num and Code from FormsZP_Razd_1_ZP_Stat.souzList[0] into the existing list object. If
        /// that static list is null, the exception is logged and the grid is not rebuilt.
        /// </summary>
        private void After_editBtn_ZP_SOUZ_Click(int index)
        {
            try
            {
                int indexSousPodr = ZP_SOUZ_Index;
                FormsZP_Razd_1_ZP_souz newSouzList = souzList[index];
                if (newSouzList != null)
                {
                    newSouzList.Num = FormsZP_Razd_1_ZP_Stat.souzList[0].Num;
                    newSouzList.Code = FormsZP_Razd_1_ZP_Stat.souzList[0].Code;
                }

                gridUpdate_1();

                // Clearing the static list means the next callback cannot reuse a stale result.
                FormsZP_Razd_1_ZP_Stat.souzList = null;
                // Reselects the same position after the rebuild, because the refill replaced every
                // row object and the old selection reference no longer matches a row.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (ZP_SOUZ_EditFrmGrid.Count() > 0)
                    {
                        ZP_SOUZ_Index = indexSousPodr;
                        ZP_SOUZ_EditFrmGrid_S = ZP_SOUZ_EditFrmGrid[ZP_SOUZ_Index];
                        grid.ScrollIntoView(ZP_SOUZ_EditFrmGrid_S,null);
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region delBtn_ZP_SOUZ
        /// <summary>
        /// The handler checks the range first, removes the row from souzList, rebuilds the grid,
        /// and then selects the row above the removed one.
        /// </summary>
        private void delBtn_ZP_SOUZ_Click()
        {
            int indexSousPodr = ZP_SOUZ_Index;
            if (indexSousPodr < 0 || indexSousPodr >= souzList.Count) { return; }
            souzList.Remove(souzList[ZP_SOUZ_Index]);
            gridUpdate_1();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ZP_SOUZ_EditFrmGrid.Count() > 0)
                {
                    // The previous row is selected, clamped to 0. For example, deleting index 2 of
                    // 3 selects index 1, and deleting index 0 of 3 selects the new first row at
                    // index 0.
                    ZP_SOUZ_Index = indexSousPodr - 1;
                    if (ZP_SOUZ_Index < 0) { ZP_SOUZ_Index = 0; }
                    ZP_SOUZ_EditFrmGrid_S = ZP_SOUZ_EditFrmGrid[ZP_SOUZ_Index];
                    grid.ScrollIntoView(ZP_SOUZ_EditFrmGrid_S, null);
                }
            }, DispatcherPriority.Normal);
        }
        #endregion
        #region VrednostBtn
        /// <summary>
        /// Opens the general dictionary picker on the SpecOcenkaUslTruda table. The result comes
        /// back through After_VrednostBtn_Click.
        /// </summary>
        public void VrednostBtn_Click()
        {
            _dialogService.ShowDialog_Diction(_mainWindow, After_VrednostBtn_Click, "SpecOcenkaUslTruda");
        }
        /// <summary>
        /// The callback pattern shared by the picker handlers: act only when FormsOptions.isSaveBtn
        /// is true, read the chosen ID from Zp_EDit_ID, load the entity, update the display text,
        /// then reset the flag.
        /// </summary>
        private void After_VrednostBtn_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    ZP.VredID = Zp_EDit_ID.Diction;
                    ZP.SpecOcenkaUslTruda = db.SpecOcenkaUslTruda.First(x => x.ID == ZP.VredID);
                    VrednostText = ZP.SpecOcenkaUslTruda.Code + " - " + ZP.SpecOcenkaUslTruda.Name;
                    // The same ID and entity are mirrored into FormsZP_Razd_1_ZP_Static, so code
                    // reading that shared holder sees the current choice.
                    FormsZP_Razd_1_ZP_Static.VredID = Zp_EDit_ID.Diction;
                    FormsZP_Razd_1_ZP_Static.SpecOcenkaUslTruda = db.SpecOcenkaUslTruda.First(x => x.ID == ZP.VredID);
                }
                // The reset runs whether or not the dialog saved, so the next callback starts from
                // false. If a lookup above throws, the catch logs it and this reset is skipped.
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region KYFrmBtn
        /// <summary>
        /// Opens the KY picker. The chosen ID comes back in Zp_EDit_ID.DictionaryKYID.
        /// </summary>
        public void KYFrmBtn_Click()
        {
            _dialogService.ShowDialog_KYFrm(_mainWindow, After_KYFrmBtn_Click);
        }
        /// <summary>
        /// ZP.KY is assigned before KYFrmText, because the KYFrmText setter rebuilds lvlBox from
        /// ZP.KY. Reversing the order would load the previous group's levels.
        /// </summary>
        private void After_KYFrmBtn_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    ZP.KY = Zp_EDit_ID.DictionaryKYID;
                    ZP.DictionaryKY = db.DictionaryKY.First(x => x.ID == ZP.KY);
                    FormsZP_Razd_1_ZP_Static.KY = Zp_EDit_ID.DictionaryKYID;
                    FormsZP_Razd_1_ZP_Static.DictionaryKY = db.DictionaryKY.First(x => x.ID == ZP.KY);
                    // Assigned last so that lvlBox is rebuilt from the new KY. A previously chosen
                    // level text stays in SelectedlvlBox even when the new group does not contain
                    // it.
                    KYFrmText = ZP.DictionaryKY.Code + " - " + ZP.DictionaryKY.GroupName;
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region ZP_Schr Grid Buttons
        #region ZP_Schr_EditBtn
        /// <summary>
        /// The same range guard and by-index lookup as the souz edit, here on schrList. The dialog
        /// receives the list's own object.
        /// </summary>
        public void ZP_Schr_EditBtn_Click()
        {
            if (Selected_Index_ZP_Schr_EditFrmGrid < 0 || Selected_Index_ZP_Schr_EditFrmGrid >= schrList.Count) { return; }
            FormsZP_Razd_1_ZP_schr item = schrList[Selected_Index_ZP_Schr_EditFrmGrid];
            _dialogService.ShowDialog_ZP_Schr_Edit(_mainWindow, () =>
            {
                After_ZP_Schr_EditBtn_Click(Selected_Index_ZP_Schr_EditFrmGrid);
            }, "edit", item);
        }
        /// <summary>
        /// This copies Code and Count from FormsZP_Razd_1_ZP_Stat.schrList[0] into the row at
        /// index, without checking isSaveBtn. It rebuilds the grid, clears the static list and
        /// restores the same selection.
        /// </summary>
        private void After_ZP_Schr_EditBtn_Click(int index)
        {
            try
            {
                int indexSch = Selected_Index_ZP_Schr_EditFrmGrid;
                FormsZP_Razd_1_ZP_schr newSchrList = schrList[index];
                if (newSchrList != null)
                {
                    newSchrList.Code = FormsZP_Razd_1_ZP_Stat.schrList[0].Code;
                    newSchrList.Count = FormsZP_Razd_1_ZP_Stat.schrList[0].Count;
                }
                gridUpdate_2("edit");

                FormsZP_Razd_1_ZP_Stat.schrList = null;
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (ZP_Schr_EditFrmGrid.Count() > 0)
                    {
                        Selected_Index_ZP_Schr_EditFrmGrid = indexSch;
                        SelectedZP_Schr_EditFrmGrid = ZP_Schr_EditFrmGrid[Selected_Index_ZP_Schr_EditFrmGrid];
                        grid2.ScrollIntoView(SelectedZP_Schr_EditFrmGrid, null);
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion

        #region remove
        /// <summary>
        /// The row is looked up in a ToList copy and then removed from schrList. After the rebuild,
        /// the selection moves to the row above, clamped to 0.
        /// </summary>
        private void ZP_Schr_DeleteBtn_Click()
        {
            int indexFROSort = Selected_Index_ZP_Schr_EditFrmGrid;
            if (indexFROSort < 0 || indexFROSort >= schrList.Count) { return; }
            schrList.Remove(schrList.ToList()[Selected_Index_ZP_Schr_EditFrmGrid]);

            gridUpdate_2("");
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ZP_Schr_EditFrmGrid.Count() > 0)
                {
                    Selected_Index_ZP_Schr_EditFrmGrid = indexFROSort - 1;
                    if (Selected_Index_ZP_Schr_EditFrmGrid < 0) { Selected_Index_ZP_Schr_EditFrmGrid = 0; }
                    SelectedZP_Schr_EditFrmGrid = ZP_Schr_EditFrmGrid[Selected_Index_ZP_Schr_EditFrmGrid];
                    grid2.ScrollIntoView(SelectedZP_Schr_EditFrmGrid, null);
                }
            }, DispatcherPriority.Normal);
        }
        #endregion

        #endregion
        #region ZP_Vipl_Edit_Btn
        /// <summary>
        /// Takes the payment at the selected index and opens the payment dialog in "edit" mode with
        /// that object. The callback copies Sum and ViplataID back into it by index.
        /// </summary>
        public void ZP_Vipl_Edit_Btn_Click()
        {
            FormsZP_Razd_1_ZP_vipl item = vipList[SelectedIndexViplatiGrid];
            _dialogService.ShowDialog_ZP_Vipl_Edit(_mainWindow, () =>
            {
                After_ZP_Vipl_Edit_Btn_Click(SelectedIndexViplatiGrid);
            }, "edit", item);
        }
        /// <summary>
        /// The update runs without an isSaveBtn check. gridUpdate_3 then rebuilds the rows and the
        /// total, and the same position is reselected.
        /// </summary>
        private void After_ZP_Vipl_Edit_Btn_Click(int index)
        {
            try
            {
                int indexZP_Vipl = SelectedIndexViplatiGrid;
                FormsZP_Razd_1_ZP_vipl newVip = vipList[index];
                if (newVip != null)
                {
                    newVip.Sum = FormsZP_Razd_1_ZP_Stat.vipList[0].Sum;
                    newVip.ViplataID = FormsZP_Razd_1_ZP_Stat.vipList[0].ViplataID;
                }
                gridUpdate_3();
                FormsZP_Razd_1_ZP_Stat.vipList = null;
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (ViplatiGrid.Count() > 0)
                    {
                        SelectedIndexViplatiGrid = indexZP_Vipl;
                        SelectedViplatiGrid = ViplatiGrid[SelectedIndexViplatiGrid];
                        grid3.ScrollIntoView(SelectedViplatiGrid, null);
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region ZP_Vipl_Del_Btn
        /// <summary>
        /// Removes the selected payment, then recomputes the total through gridUpdate_3 and clears
        /// the static payment list. An index outside vipList throws inside the try and is only
        /// logged.
        /// </summary>
        private void ZP_Vipl_Del_Btn_Click()
        {
            try
            {
                int index = SelectedIndexViplatiGrid;
                vipList.Remove(vipList[SelectedIndexViplatiGrid]);
                gridUpdate_3();
                FormsZP_Razd_1_ZP_Stat.vipList = null;
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (ViplatiGrid.Count() > 0)
                    {
                        // The row above the deleted one is selected, clamped to 0. For example,
                        // deleting index 0 of 2 selects the remaining row at index 0.
                        SelectedIndexViplatiGrid = index - 1;
                        if (SelectedIndexViplatiGrid < 0) { SelectedIndexViplatiGrid = 0; }
                        SelectedViplatiGrid = ViplatiGrid[SelectedIndexViplatiGrid];
                        grid3.ScrollIntoView(SelectedViplatiGrid, null);
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region DictionaryZvPochBtn
        /// <summary>
        /// Uses the second dictionary picker on DictionaryZvPoch. The result goes into ZVAN, not
        /// ZP.
        /// </summary>
        public void DictionaryZvPochBtn_Click()
        {
            _dialogService.ShowDialog_Diction2(_mainWindow, After_DictionaryZvPochBtn_Click, "DictionaryZvPoch");
        }
        /// <summary>
        /// This writes PochID and the loaded entity into ZVAN and shows only the entry's Code. The
        /// field counts toward keeping the zvan row on save.
        /// </summary>
        private void After_DictionaryZvPochBtn_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    ZVAN.PochID = Zp_EDit_ID.Diction2;
                    ZVAN.DictionaryZvPoch = db.DictionaryZvPoch.First(x => x.ID == ZVAN.PochID);
                    DictionaryZvPochText = ZVAN.DictionaryZvPoch.Code;
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region CategoryFrmBtn
        /// <summary>
        /// Opens the category picker. Its result is read from Zp_EDit_ID.CategoryID.
        /// </summary>
        public void CategoryFrmBtn_Click()
        {
            _dialogService.ShowDialog_CategoryFrm(_mainWindow, After_CategoryFrmBtn_Click);
        }
        private void After_CategoryFrmBtn_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    ZP.CategoryID = Zp_EDit_ID.CategoryID;
                    ZP.DictionaryCategory = db.DictionaryCategory.First(x => x.ID == ZP.CategoryID);
                    Category = ZP.DictionaryCategory.Code + " - " + ZP.DictionaryCategory.Name;
                    // The static holder gets the same entity instance as ZP.DictionaryCategory,
                    // while the other handlers query the context a second time.
                    FormsZP_Razd_1_ZP_Static.CategoryID = ZP.DictionaryCategory.ID;
                    FormsZP_Razd_1_ZP_Static.DictionaryCategory = ZP.DictionaryCategory;
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region DictionaryZvUchBtn
        /// <summary>
        /// Uses the second dictionary picker on DictionaryZvUch. The result goes into ZVAN.UchID.
        /// </summary>
        public void DictionaryZvUchBtn_Click()
        {
            _dialogService.ShowDialog_Diction2(_mainWindow, After_DictionaryZvUchBtn_Click, "DictionaryZvUch");
        }
        /// <summary>
        /// Shows only Code for the chosen entry, like the ZvPoch handler. UchID alone is enough to
        /// keep the zvan row on save.
        /// </summary>
        private void After_DictionaryZvUchBtn_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    ZVAN.UchID = Zp_EDit_ID.Diction2;
                    ZVAN.DictionaryZvUch = db.DictionaryZvUch.First(x => x.ID == ZVAN.UchID);
                    DictionaryZvUchText = ZVAN.DictionaryZvUch.Code;
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region DolznostBtn
        /// <summary>
        /// The same Zp_EDit_ID.Diction2 slot serves the post, ZvUch and ZvPoch pickers. Each
        /// callback reads it right after its own dialog.
        /// </summary>
        public void DolznostBtn_Click()
        {
            _dialogService.ShowDialog_Diction2(_mainWindow, After_DolznostBtn_Click, "DictionaryPost");
        }
        /// <summary>
        /// Sets PostID and DictionaryPost on ZP, shows "Code - Name" and mirrors both into
        /// FormsZP_Razd_1_ZP_Static.
        /// </summary>
        private void After_DolznostBtn_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    ZP.PostID = Zp_EDit_ID.Diction2;
                    ZP.DictionaryPost = db.DictionaryPost.First(x => x.ID == ZP.PostID);
                    Dolznost = ZP.DictionaryPost.Code + " - " + ZP.DictionaryPost.Name;
                    FormsZP_Razd_1_ZP_Static.PostID = ZP.PostID;
                    FormsZP_Razd_1_ZP_Static.DictionaryPost = db.DictionaryPost.First(x => x.ID == ZP.PostID);
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region DepartmentForm
        /// <summary>
        /// Opens the department picker. The chosen ID comes back in Zp_EDit_ID.DepartmentsFrm.
        /// </summary>
        public void DepartmentsFrm_Click()
        {
            _dialogService.ShowDialog_DepartmentsFrm(_mainWindow, After_DepartmentsFrm_Click);
        }

        /// <summary>
        /// The display text is the department's Name alone, unlike the "Code - Name" form used by
        /// the other pickers.
        /// </summary>
        public void After_DepartmentsFrm_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    ZP.DepartmentID = Zp_EDit_ID.DepartmentsFrm;
                    ZP.Department = db.Department.First(x => x.ID == ZP.DepartmentID);
                    FormsZP_Razd_1_ZP_Static.DepartmentID = Zp_EDit_ID.DepartmentsFrm;
                    FormsZP_Razd_1_ZP_Static.Department = db.Department.First(x => x.ID == ZP.DepartmentID);
                    Stryktyra = ZP.Department.Name;
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region ZP_Vipl_EditFrmBtn
        /// <summary>
        /// Add callback. When saved, it appends the dialog's row from
        /// FormsZP_Razd_1_ZP_Stat.vipList[0], rebuilds the grid and total, clears the static list,
        /// and selects and scrolls to the new last row.
        /// </summary>
        public void After_ZP_Vipl_EditFrm_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    vipList.Add(FormsZP_Razd_1_ZP_Stat.vipList[0]);
                    gridUpdate_3();
                    FormsZP_Razd_1_ZP_Stat.vipList = null;
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (ViplatiGrid.Count() > 0)
                        {
                            SelectedViplatiGrid = ViplatiGrid.Last();
                            SelectedIndexViplatiGrid = ViplatiGrid.IndexOf(SelectedViplatiGrid);
                            grid3.ScrollIntoView(SelectedViplatiGrid, null);
                        }
                    }, DispatcherPriority.Normal);
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        /// <summary>
        /// Opens the payment dialog in "add" mode with no item. The new row reaches this class only
        /// through the static list.
        /// </summary>
        public void ZP_Vipl_EditFrm_Click()
        {
            _dialogService.ShowDialog_ZP_Vipl_Edit(_mainWindow, new Action(After_ZP_Vipl_EditFrm_Click), "add", null);
        }
        /// <summary>
        /// Add callback for schr rows. It appends the dialog's row only when saved, then selects
        /// the last row, which is the one just added.
        /// </summary>
        public void After_ZP_Schr_EditFrm_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    schrList.Add(FormsZP_Razd_1_ZP_Stat.schrList[0]);
                    gridUpdate_2("");
                    FormsZP_Razd_1_ZP_Stat.schrList = null;
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (ZP_Schr_EditFrmGrid.Count() > 0)
                        {
                            SelectedZP_Schr_EditFrmGrid = ZP_Schr_EditFrmGrid.Last();
                            Selected_Index_ZP_Schr_EditFrmGrid = ZP_Schr_EditFrmGrid.IndexOf(SelectedZP_Schr_EditFrmGrid);
                            grid2.ScrollIntoView(SelectedZP_Schr_EditFrmGrid, null);
                        }
                    }, DispatcherPriority.Normal);
                }
                FormsOptions.isSaveBtn = false;
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        /// <summary>
        /// Opens the schr dialog in "add" mode with no item. The result comes back through
        /// FormsZP_Razd_1_ZP_Stat.schrList.
        /// </summary>
        public void ZP_Schr_EditFrm_Click()
        {
            _dialogService.ShowDialog_ZP_Schr_Edit(_mainWindow, new Action(After_ZP_Schr_EditFrm_Click), "add", null);
        }
        #endregion
        #region ZP_SOUZ_EditFrmBtn
        /// <summary>
        /// Add callback for souz rows. The selection step sits outside the isSaveBtn check, so a
        /// cancelled dialog still moves the selection to the last row.
        /// </summary>
        public void After_ZP_SOUZ_EditFrm_Click()
        {
            try
            {
                if (FormsOptions.isSaveBtn)
                {
                    souzList.Add(FormsZP_Razd_1_ZP_Stat.souzList[0]);
                    gridUpdate_1();
                    FormsZP_Razd_1_ZP_Stat.souzList = null;
                }
                FormsOptions.isSaveBtn = false;
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (ZP_SOUZ_EditFrmGrid.Count() > 0)
                    {
                        ZP_SOUZ_EditFrmGrid_S = ZP_SOUZ_EditFrmGrid.Last();
                        ZP_SOUZ_Index = ZP_SOUZ_EditFrmGrid.IndexOf(ZP_SOUZ_EditFrmGrid_S);
                        grid.ScrollIntoView(ZP_SOUZ_EditFrmGrid_S, null);
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        /// <summary>
        /// Opens the souz dialog in "add" mode with no item. After_ZP_SOUZ_EditFrm_Click reads the
        /// result.
        /// </summary>
        public void ZP_SOUZ_EditFrm_Click()
        {
            _dialogService.ShowDialog_ZP_SOUZ_Edit(_mainWindow, new Action(After_ZP_SOUZ_EditFrm_Click), "add", null);
        }
        #endregion
        #region SaveBtn
        /// <summary>
        /// Nothing happens unless validation passes. On success it writes every control value into
        /// ZP, rebuilds ZP's child collections from the local lists, appends ZP to the shared
        /// result list, sets the save flag and closes.
        /// </summary>
        public void SaveBtn_Click()
        {
            try
            {
                byte num;
                if (validation())
                {
                    // The shared result list is created on first use, so several saves append to
                    // one list until something else resets it.
                    if (FormsZP_Razd_1_ZP_Stat.ZP == null)
                    {
                        FormsZP_Razd_1_ZP_Stat.ZP = new List<FormsZP_Razd_1_ZP>();
                    }
                    byte.TryParse(lvlBox.ToString(), out num);
                    // Each dropdown value is written only when its position is inside the source
                    // list. A failed guard leaves the old value in ZP.
                    if (dealTypeDDL.Count > SelecteddealTypeDDL && SelecteddealTypeDDL >= 0)
                    {
                        ZP.Deal_Type = dealTypeDDL[SelecteddealTypeDDL].Code;
                    }
                    if (dealTimeDDL.Count > SelecteddealTimeDDL && SelecteddealTimeDDL >= 0)
                    {
                        ZP.Deal_Time = dealTimeDDL[SelecteddealTimeDDL].Code;
                    }
                    // "-" maps to level 0. Any other text is parsed as a byte, so "3" gives 3.
                    // Text that is not a number from 0 to 255 throws, the outer catch logs it, and
                    // the window stays open.
                    ZP.Level = SelectedlvlBox != "-" ? Byte.Parse(SelectedlvlBox): (byte)0;
                    if (attestDDL.Count > SelectedattestDDL && SelectedattestDDL >= 0)
                    {
                        ZP.Attestat = attestDDL[SelectedattestDDL].Code;
                    }
                    ZP.StatEd = statSpinEditor;
                    if (sysOplDDL.Count > SelectedsysOplDDL && SelectedsysOplDDL >= 0)
                    {
                        ZP.SysOplat = sysOplDDL[SelectedsysOplDDL].Code;
                    }
                    ZP.RabNorm = normSpinEditor;
                    ZP.RabFakt = faktSpinEditor;
                    #region ZVAN + step
                    // A non-zero index stores the combo item's Content text as Zvan. Index 0
                    // stores an empty string.
                    if (stepDDL_Index != 0)
                    {
                        ZVAN.Zvan = ((ContentControl)stepDDL).Content.ToString();
                    }
                    else { ZVAN.Zvan = ""; }
                    #endregion
                    zvanList.Clear();
                    // zvanList is rebuilt on every save. ZVAN is kept only if it carries a Zvan
                    // text or either dictionary ID, so an empty zvan row is never written.
                    if (!string.IsNullOrEmpty(ZVAN.Zvan) || ZVAN.UchID != null || ZVAN.PochID != null) { zvanList.Add(ZVAN); }
                    try
                    {
                        // Clearing first makes ZP's child collections match the local lists
                        // exactly, including rows deleted in the grids. In edit mode, ZP is the
                        // object passed to the constructor, so those changes land on it directly.
                        ZP.FormsZP_Razd_1_ZP_souz.Clear();
                        ZP.FormsZP_Razd_1_ZP_schr.Clear();
                        ZP.FormsZP_Razd_1_ZP_vipl.Clear();
                        ZP.FormsZP_Razd_1_ZP_zvan.Clear();
                        foreach (var item in souzList)
                        {
                            ZP.FormsZP_Razd_1_ZP_souz.Add(item);
                        }
                        foreach (var item in schrList)
                        {
                            ZP.FormsZP_Razd_1_ZP_schr.Add(item);
                        }
                        foreach (var item in vipList)
                        {
                            // Every payment gets the same Fixed value from this view model,
                            // whatever value it held before.
                            item.Fixed = Fixed;
                            ZP.FormsZP_Razd_1_ZP_vipl.Add(item);
                        }
                        foreach (var item in zvanList)
                        {
                            ZP.FormsZP_Razd_1_ZP_zvan.Add(item);
                        }
                        FormsZP_Razd_1_ZP_Stat.ZP.Add(ZP);
                        allowClose = false;
                    }
                    catch (Exception) { }
                    // The flag is set before closing, following the convention this class's own
                    // callbacks read after a dialog returns.
                    FormsOptions.isSaveBtn = true;
                    CloseAction();
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        #endregion
        #region closeBtn
        /// <summary>
        /// Closes without touching FormsOptions.isSaveBtn, leaving it as the callbacks last reset
        /// it.
        /// </summary>
        private void closeBtn_Click()
        {
            CloseAction();
        }
        #endregion
        #region Validation
        /// <summary>
        /// Runs every check rather than stopping at the first failure. Each failing check marks its
        /// field Red and shows its own message box, so several problems give several boxes.
        /// </summary>
        private bool validation()
        {
            var isValid = true;

            // A field fails only when both the navigation entity is null and its display text is
            // empty. In edit mode, text loaded from an ID is enough to pass even if the entity is
            // not set.
            if (ZP.Department == null) { if (Stryktyra == "" || Stryktyra == null) { isValid = false; StryktyraColor = "Red"; _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать структурное подразделение!", "Ok"); } }
            if (ZP.DictionaryCategory == null) { if (Category == null || Category == "") { isValid = false; CategoryColor = "Red"; _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать категорию персонала!", "Ok"); } }
            if (ZP.DictionaryPost == null) { if (Dolznost == null || Dolznost == "") { isValid = false; DolznostColor = "Red"; _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать должность!", "Ok"); } }
            if (ZP.DictionaryKY == null) { if (KYFrmText == null || KYFrmText == "") { isValid = false; KYFrmTextColor = "Red"; _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать квалификационную группу!", "Ok"); } }
            // Only non-empty text is required. Whether it parses as a byte is settled later in
            // SaveBtn_Click.
            if (string.IsNullOrEmpty(SelectedlvlBox)) { isValid = false; lvlBoxColor = "Red"; _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать квалификационный уровень!", "Ok"); }
            // At least one payment row is required, so a record with no payments cannot be saved.
            if (vipList.Count == 0) { isValid = false; ViplatiGridColor = "Red"; _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо добавить сведения о выплатах!", "Ok"); }

            return isValid;
        }
        #endregion
        #region Load_Forms
        /// <summary>
        /// A single value applied to every payment row on save. Edit mode takes it from the loaded
        /// payments.
        /// </summary>
        decimal _Fixed;
        public decimal Fixed
        {
            get { return _Fixed; }
            set
            {
                _Fixed = value;
                OnPropertyChanged("Fixed");
            }
        }
        /// <summary>
        /// Call it once per instance, because the dropdown sources are appended to, not replaced.
        /// The dictionary loads sit outside the inner try, so a failure there is caught by the
        /// constructor.
        /// </summary>
        public void Load_Forms(FormsZP_Razd_1_ZP returnedItem = null)
        {
            #region DDL
            foreach (var item in db.DictionaryAttestat.ToList())
            {
                attestDDL.Add(item);
            }
            foreach (var item in db.DictionarySysOpl.ToList())
            {
                sysOplDDL.Add(item);
            }
            foreach (var item in db.DictionaryDealType.ToList())
            {
                dealTypeDDL.Add(item);
            }
            foreach (var item in db.DictionaryDealTime.ToList())
            {
                dealTimeDDL.Add(item);
            }
            #endregion
            try
            {
                switch (Action)
                {
                    // A new record takes the first entry of each non-empty dropdown, and the other
                    // fields keep their initial values.
                    case "add":
                        #region DDL default
                        if (dealTypeDDL.Count > 0) { SelecteddealTypeDDL = 0; }
                        if (dealTimeDDL.Count > 0) { SelecteddealTimeDDL = 0; }
                        if (attestDDL.Count > 0) { SelectedattestDDL = 0; }
                        if (sysOplDDL.Count > 0) { SelectedsysOplDDL = 0; }
                        #endregion
                        break;
                    // ZP becomes the passed item itself, not a copy, so later changes and the save
                    // write into that object. A null item throws on the next line, and the catch
                    // stops the load.
                    case "edit":
                        ZP = returnedItem;
                        #region Textbox & Modal Buttons
                        // Display texts are looked up only for non-null, non-zero IDs, and
                        // FirstOrDefault returns null when no entry matches. VredID is checked for
                        // null only and read with First.
                        if (ZP.DepartmentID != null && ZP.DepartmentID != 0) { Stryktyra = db.Department.Where(x => x.ID == ZP.DepartmentID).Select(x => x.Name).FirstOrDefault(); }
                        if (ZP.PostID != null && ZP.PostID != 0) { DictionaryPost dolz = db.DictionaryPost.Where(x => x.ID == ZP.PostID).FirstOrDefault(); Dolznost = dolz.Code + " - " + dolz.Name; }
                        if (ZP.CategoryID != null && ZP.CategoryID != 0) { DictionaryCategory dictcat = db.DictionaryCategory.Where(x => x.ID == ZP.CategoryID).FirstOrDefault(); Category = dictcat.Code + " - " + dictcat.Name; }
                        // KYFrmText is assigned after ZP is set, so its setter fills lvlBox before
                        // SelectedlvlBox is chosen below.
                        if (ZP.KY != null && ZP.KY != 0) { DictionaryKY dictKY = db.DictionaryKY.Where(x => x.ID == ZP.KY).FirstOrDefault(); KYFrmText = dictKY.Code + " - " + dictKY.GroupName; }
                        if (ZP.VredID != null) { SpecOcenkaUslTruda vred = db.SpecOcenkaUslTruda.First(x => x.ID == ZP.VredID); VrednostText = vred.Code + " - " + vred.Name; }
                        #endregion
                        #region DDL
                        // Stored codes become positions by subtracting 1. Deal type code 1 selects
                        // index 0, which matches the save step only while the entry at index i has
                        // code i+1 in the order the context returns.
                        SelecteddealTypeDDL = (int)ZP.Deal_Type - 1;
                        SelecteddealTimeDDL = (int)ZP.Deal_Time - 1;
                        // Attestat is used as the position with no shift, unlike the other three
                        // dropdowns.
                        SelectedattestDDL = (int)ZP.Attestat;
                        statSpinEditor = ZP.StatEd;
                        SelectedsysOplDDL = (int)ZP.SysOplat - 1;
                        #endregion
                        #region SpinEditors
                        normSpinEditor = ZP.RabNorm;
                        faktSpinEditor = ZP.RabFakt;
                        #endregion
                        // For example, Level 2 selects "2" if lvlBox holds it and null otherwise.
                        // Level 0 selects "-" if present, else the first level, else null.
                        SelectedlvlBox = ZP.Level != 0 ? lvlBox.FirstOrDefault(x => x == ZP.Level.ToString()) : (lvlBox.Contains("-") ? "-" : (lvlBox.Count > 0 ? lvlBox[0] : null));
                        #region ZVAN
                        // Only one zvan row is edited. If the record has several, the last one's
                        // fields win.
                        foreach (var item in ZP.FormsZP_Razd_1_ZP_zvan)
                        {
                            ZVAN.Zvan = item.Zvan;
                            ZVAN.UchID = item.UchID;
                            ZVAN.PochID = item.PochID;
                        }
                        #endregion
                        #region Таблички
                        // The same child objects are placed in the local lists, so dialog edits
                        // change them in place even before saving.
                        foreach (var item in ZP.FormsZP_Razd_1_ZP_souz)
                        {
                            souzList.Add(item);
                        }
                        foreach (var item in ZP.FormsZP_Razd_1_ZP_schr)
                        {
                            schrList.Add(item);
                        }
                        foreach (var item in ZP.FormsZP_Razd_1_ZP_vipl)
                        {
                            vipList.Add(item);
                            // Fixed ends up with the last payment's value, and that value is
                            // applied to every payment on save.
                            Fixed = item.Fixed;
                        }
                        #endregion
                        #region GridUpdates
                        // The three grids are built only after all lists are filled, so each grid
                        // shows the complete data from its first refresh.
                        gridUpdate_1();
                        gridUpdate_2();
                        gridUpdate_3();
                        #endregion
                        #region ZVAN
                        if (ZVAN != null)
                        {
                            if (!string.IsNullOrEmpty(ZVAN.Zvan))
                            {
                                // A stored "КН" selects step 1 and "ДН" selects step 2. Any other
                                // non-empty value leaves the step at 0, so saving without changes
                                // would store an empty Zvan.
                                if (ZVAN.Zvan == "КН" || ZVAN.Zvan.Replace(" ", "") == "??")
                                {
                                    stepDDL_Index = 1;
                                }
                                else if (ZVAN.Zvan == "ДН" || ZVAN.Zvan.Replace(" ", "") == "??")
                                {
                                    stepDDL_Index = 2;
                                }
                            }
                            // The ZvUch and ZvPoch texts show only each entry's Code, matching
                            // what their picker callbacks display.
                            if (ZVAN.UchID != null && ZVAN.UchID != 0) { DictionaryZvUch uch = db.DictionaryZvUch.Where(x => x.ID == ZVAN.UchID).FirstOrDefault(); DictionaryZvUchText = uch.Code; }
                            if (ZVAN.PochID != null && ZVAN.PochID != 0) { DictionaryZvPoch poch = db.DictionaryZvPoch.Where(x => x.ID == ZVAN.PochID).FirstOrDefault(); DictionaryZvPochText = poch.Code; }
                        }
                        #endregion
                        break;
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }

        }
        #endregion
    }
}
