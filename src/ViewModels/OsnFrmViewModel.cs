/*
 * Edits one entry (department, profession, staff counts, work type, document name) together with
 * its list of code rows, then passes the result back to the parent list form. In "edit" mode it
 * copies FormsDNP_2023_OSN_StatFrmView.FormsDNP into StajOsnData and fills the fields from it.
 * outList is the working list of code rows, and GridTable is a display copy rebuilt from it by
 * LoadingGrid, so a grid index addresses the same row in outList. Add and Edit open the OUT form
 * and exchange values with it through static OUTFrmViewModelClass fields. Their callbacks change
 * outList, rebuild the grid and reselect a row on the UI thread. Save validates, writes the entry
 * into StajOsnData, publishes it through the same static and closes the window.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using Avalonia.Controls;
using static System.Net.Mime.MediaTypeNames;

namespace PU.ViewModels
{
    public class OsnFrmViewModel : ViewModelBase, INotifyPropertyChanged
    {
        public int SumCount;
        public int position { get; set; }
        public string action { get; set; }
        public FormsDNP_2023_OSN formData { get; set; } = null;
        /// <summary>
        /// In "edit" mode this holds the entries passed in. Text fields come from the last of them,
        /// while code rows come from, and are saved back to, element [0]. In "add" mode Save
        /// appends the new entry.
        /// </summary>
        public List<FormsDNP_2023_OSN> StajOsnData = new List<FormsDNP_2023_OSN>();
        /// <summary>
        /// Working list of code rows, kept in the same order as GridTable. In "edit" mode it holds
        /// the very objects of the stored entry's collection, not copies.
        /// </summary>
        public List<FormsDNP_2023_OUT> outList = new List<FormsDNP_2023_OUT>();
        
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        public ValidationService val = new ValidationService();
        /// <summary>
        /// Placeholder until the constructor finds "Table1" in the window. The ScrollIntoView calls
        /// use whichever instance is held here.
        /// </summary>
        public DataGrid grid = new DataGrid();
        private readonly IDialogService _dialogService;
        private readonly Window _mainWindow;
        public bool isCreated;
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> StrukturaBtn { get; }
        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> ProfBtn { get; }



        #region Поля из мэйна

        private string _StrukturaText;
        private int _SelectedGridIndex;
        private string _ProfText;
        /// <summary>
        /// A new entry starts with a staffing count of 1. "Edit" mode overwrites it in
        /// Insert_value.
        /// </summary>
        private decimal _RabShtat = 1;
        private int _RabFakt;
        private string _XarakRabFakt;
        private string _NameRab;
        private OUTView _SelectedGrid;
        private ObservableCollection<OUTView> _GridTable = new ObservableCollection<OUTView>();

        #endregion

        #region методы кнопок
        public OsnFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                // Hands the static holder a reference to this same list object, so rows added or
                // removed here are visible through it.
                FormsDNP_2023_OSN_Stat.FormsDNP_2023_OUT = outList;

                //btns
                StrukturaBtn = ReactiveCommand.Create(StrukturaBtn_Click);
                ProfBtn = ReactiveCommand.Create(ProfBtn_Click);

                OsnFrmViewModel_Load();
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);
                Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                if (_mainWindow != null)
                {
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                }

                // Queued on the dispatcher so the first row is selected after the current work
                // finishes. With no rows nothing is selected and SelectedGridIndex stays 0.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (GridTable.Count() > 0)
                    {
                        SelectedGrid = GridTable.First();
                        SelectedGridIndex = GridTable.IndexOf(SelectedGrid);
                    }
                }, priority: DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Removes the row at SelectedGridIndex from outList, rebuilds the grid and selects the row
        /// before it. Example: deleting index 2 of four rows selects index 1. Deleting index 0
        /// gives -1, which is clamped to 0. If the list becomes empty, nothing is selected.
        /// </summary>
        public void Del_Btn_Click()
        {
            try
            {
                // Captured before LoadingGrid clears the grid, so the reselection below works from
                // the deleted row's position and not from whatever the cleared grid reports.
                var index = SelectedGridIndex;
                if (SelectedGridIndex != null)
                {
                    var selectItem = SelectedGridIndex;
                    // Indexing outList with the grid index relies on LoadingGrid building
                    // GridTable in outList order.
                    var list_item = outList[selectItem];

                    outList.Remove(list_item);

                    LoadingGrid();

                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (GridTable.Count() > 0)
                        {
                            SelectedGridIndex = (int)(index - 1);

                            if (SelectedGridIndex < 0)
                            {
                                SelectedGridIndex = 0;
                            }
                            SelectedGrid = GridTable[SelectedGridIndex];
                            grid.ScrollIntoView(SelectedGrid, null);
                        }
                    }, priority: DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// "Add" needs no preparation. "Edit" copies the entries passed by the list form and then
        /// nulls the static. SaveBtn_Click assigns it again when the form is saved.
        /// </summary>
        public void OsnFrmViewModel_Load()
        {
            action = FormsOptions.Action;

            switch (action)
            {
                case "add":
                    // Что надо делать при загрузке формы добавления
                    break;
                case "edit":
                    foreach (var item in FormsDNP_2023_OSN_StatFrmView.FormsDNP)
                    {
                        StajOsnData.Add(item);
                    }
                    Insert_value();
                    FormsDNP_2023_OSN_StatFrmView.FormsDNP = null;
                    break;
            }
        }

        /// <summary>
        /// Text and count fields are set from each entry in turn, so with several entries the last
        /// one wins. An empty StajOsnData throws at element [0], and the exception is only logged.
        /// </summary>
        public void Insert_value()
        {
            try
            {
                foreach (var item in StajOsnData)
                {
                    StrukturaText = item.Department;
                    ProfText = item.Profession;
                    RabShtat = item.StaffCountShtat;
                    RabFakt = (int)item.StaffCountFakt;
                    XarakRabFakt = item.VidRabotFakt;
                    NameRab = item.DocsName;
                }

                // outList receives the stored row objects themselves, so any later change made
                // through outList also changes StajOsnData[0]'s collection.
                foreach (var item in StajOsnData[0].FormsDNP_2023_OUT) { var el = new FormsDNP_2023_OUT();

                    el.CodePosition = item.CodePosition;
                    el.OsobUslTrudaCode = item.OsobUslTrudaCode;
                    el.UslDosrNazn = item.UslDosrNazn;
                    
                    outList.Add(item);
                }

                LoadingGrid();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Runs when the OUT form closes. It copies the three static values into outList row
        /// INTDEX, rebuilds the grid and reselects that row. If the OUT form closes without saving,
        /// the statics still hold what Edit_Btn_Click put there, so the row is rewritten unchanged.
        /// </summary>
        public void After_Edit_Btn_Click(FormsDNP_2023_OUT list, int INTDEX)
        {
            try
            {

                // Switches on this form's mode, captured at load. The OUT form's "edit" mode is a
                // separate value that Edit_Btn_Click put in FormsOptions.Action.
                switch (action)
                {
                    case "add":
                        var outelement_added = outList.ElementAt(INTDEX);
                        outelement_added.OsobUslTrudaCode = OUTFrmViewModelClass.OsobUslTrudaCode;
                        outelement_added.CodePosition = OUTFrmViewModelClass.CodePosition;
                        outelement_added.UslDosrNazn = OUTFrmViewModelClass.UslDosrNazn;

                        LoadingGrid();
                        break;

                    case "edit":
                        // Rows added during this session are not in the stored collection,
                        // so only outList is updated for them.
                        if (StajOsnData[0].FormsDNP_2023_OUT.Contains(outList.ElementAt(INTDEX)))
                        {
                            var outelement_old = outList.ElementAt(INTDEX);
                            outelement_old.OsobUslTrudaCode = OUTFrmViewModelClass.OsobUslTrudaCode;
                            outelement_old.CodePosition = OUTFrmViewModelClass.CodePosition;
                            outelement_old.UslDosrNazn = OUTFrmViewModelClass.UslDosrNazn;
                        }

                        // Because Insert_value added the stored objects themselves, this write
                        // also updates a stored row. Rows added in this session exist only in
                        // outList until Save.
                        var outelement_new = outList.ElementAt(INTDEX);
                        outelement_new.OsobUslTrudaCode = OUTFrmViewModelClass.OsobUslTrudaCode;
                        outelement_new.CodePosition = OUTFrmViewModelClass.CodePosition;
                        outelement_new.UslDosrNazn = OUTFrmViewModelClass.UslDosrNazn;

                        LoadingGrid();
                        break;

                }

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (GridTable.Count() > 0)
                    {
                        SelectedGridIndex = INTDEX;
                        SelectedGrid = GridTable[INTDEX];
                        grid.ScrollIntoView(SelectedGrid, null);
                    }
                }, priority: DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Sets the shared mode to "edit" so the OUT form pre-fills, and seeds the statics with the
        /// selected row's values. The index is captured now for the callback, since the selection
        /// may change while the dialog is open.
        /// </summary>
        public void Edit_Btn_Click()
        {
            try
            {
                FormsOptions.Action = "edit";
                var selectIndex = SelectedGridIndex;
                var number = SelectedGridIndex;
                var list_item = outList[SelectedGridIndex];

                OUTFrmViewModelClass.CodePosition = list_item.CodePosition;
                OUTFrmViewModelClass.OsobUslTrudaCode = list_item.OsobUslTrudaCode;
                OUTFrmViewModelClass.UslDosrNazn = list_item.UslDosrNazn;

                _dialogService.ShowDialog_OUTFrm(_mainWindow, () => After_Edit_Btn_Click(list_item, number));
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Each failing check adds its own message, so the user sees every missing field at once.
        /// Both a null and an empty GridTable produce the same code-list message. RabShtat and
        /// RabFakt are not checked.
        /// </summary>
        public bool Validation()
        {
            val.Clear();
            var Validate = true;
            if (string.IsNullOrEmpty(StrukturaText) )
            {
                val.Add($"\"Структурное подразделение\" не заполнено");
                Validate = false;
            }
            if (string.IsNullOrEmpty(ProfText))
            {
                val.Add($"\"Профессия (должность)\" не заполнено");
                Validate = false;
            }
            if (string.IsNullOrEmpty(XarakRabFakt))
            {
                val.Add($"\"Характер фактически выполняемых работ и доп. условия труда\" не заполнено");
                Validate = false;
            }
            if (string.IsNullOrEmpty(NameRab))
            {
                val.Add($"\"Наименование первичных документов, подтверждающих занятость в особых условиях труда\" не заполнено");
                Validate = false;
            }
            if (GridTable == null)
            {
                val.Add($"\"Код особых условий труда/выслуги лет по Классификатору\" не заполнено");
                Validate = false;
            }
            else if (GridTable.Count == 0)
            {
                val.Add($"\"Код особых условий труда/выслуги лет по Классификатору\" не заполнено");
                Validate = false;
            }

            return Validate;
        }
        /// <summary>
        /// "Add" builds a new entry from the fields, attaches every outList row to it and appends
        /// it to StajOsnData. "Edit" updates StajOsnData[0] in place. Both then publish StajOsnData
        /// through the static and close the window passed to the constructor.
        /// </summary>
        public void SaveBtn_Click()
        {
            try
            {
                bool isvalidated = Validation();
                if (isvalidated == true)
                {
                    switch (action)
                    {
                        case ("add"):
                            FormsDNP_2023_OSN_StatFrmView.FormsDNP = new List<FormsDNP_2023_OSN>();
                            FormsDNP_2023_OSN element = new FormsDNP_2023_OSN()
                            {
                                Department = StrukturaText,
                                Profession = ProfText,
                                StaffCountShtat = RabShtat,
                                StaffCountFakt = RabFakt,
                                VidRabotFakt = XarakRabFakt,
                                DocsName = NameRab
                            };

                            foreach (var item in outList)
                            {
                                element.FormsDNP_2023_OUT.Add(item);
                            }

                            StajOsnData.Add(element);

                            FormsDNP_2023_OSN_StatFrmView.FormsDNP = StajOsnData;

                            _mainWindow.Close();
                            break;
                        case ("edit"):
                            FormsDNP_2023_OSN_StatFrmView.FormsDNP = new List<FormsDNP_2023_OSN>();

                            StajOsnData[0].Department = StrukturaText;
                            StajOsnData[0].Profession = ProfText;
                            StajOsnData[0].StaffCountShtat = RabShtat;
                            StajOsnData[0].StaffCountFakt = RabFakt;
                            StajOsnData[0].VidRabotFakt = XarakRabFakt;
                            StajOsnData[0].DocsName = NameRab;

                            // outList already contains the stored rows, as the same objects, plus
                            // any new ones. Clearing first means re-adding them all gives each row
                            // once, in outList order.
                            StajOsnData[0].FormsDNP_2023_OUT.Clear();

                            foreach (var item in outList)
                            {
                                StajOsnData[0].FormsDNP_2023_OUT.Add(item);
                            }

                            FormsDNP_2023_OSN_StatFrmView.FormsDNP = StajOsnData;
                            _mainWindow.Close();

                            break;
                    }
                }
                else
                {
                    // On failure the messages are shown and the form stays open with its data
                    // intact.
                    val.Show(_mainWindow);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Takes the profession picker's result from the static OsnFrmView.OsnID. A null value
        /// keeps the current text.
        /// </summary>
        public void After_ProfBtn_Click()
        {
            if (OsnFrmView.OsnID != null)
            {
                ProfText = OsnFrmView.OsnID;
            }
        }
        public void ProfBtn_Click()
        {
            FormsOptions.Action = "selection";
            _dialogService.ShowDialog_DolgnFrm(_mainWindow, () => After_ProfBtn_Click());
        }

        public void After_StrukturaBtn_Click()
        {
            try
            {
                // The departments picker leaves only an ID in Zp_EDit_ID.DepartmentsFrm. Its name
                // is looked up in the database, and no match leaves StrukturaText unchanged.
                var cursub = db.Department.Where(x => x.ID == Zp_EDit_ID.DepartmentsFrm).FirstOrDefault();

                if (cursub != null)
                {
                    StrukturaText = cursub.Name;
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void StrukturaBtn_Click()
        {
            FormsOptions.Action = "selection";
            _dialogService.ShowDialog_DepartmentsFrm(_mainWindow, () => After_StrukturaBtn_Click());
        }


        /// <summary>
        /// Appends a new row object built from the statics the OUT form wrote. In "edit" mode it
        /// joins the stored collection only when Save runs.
        /// </summary>
        public void Save_to_outList()
        {
            try
            {
                var element = new FormsDNP_2023_OUT()
                {
                    CodePosition = OUTFrmViewModelClass.CodePosition,
                    OsobUslTrudaCode = OUTFrmViewModelClass.OsobUslTrudaCode,
                    UslDosrNazn = OUTFrmViewModelClass.UslDosrNazn,
                };

                outList.Add(element);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// The new row is appended at the end of outList, so after the rebuild the last grid row is
        /// the one to select and scroll to.
        /// </summary>
        public void After_Add_Btn_Click()
        {
            Save_to_outList();
            LoadingGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (GridTable.Count() > 0)
                {
                    SelectedGrid = GridTable.Last();
                    SelectedGridIndex = GridTable.IndexOf(SelectedGrid);
                    grid.ScrollIntoView(SelectedGrid, null);
                }
            }, priority: DispatcherPriority.Normal);
        }
        
        /// <summary>
        /// Sets the shared mode to "add" so the OUT form opens with empty fields.
        /// </summary>
        public void Add_Btn_Click()
        {
            FormsOptions.Action = "add";
            _dialogService.ShowDialog_OUTFrm(_mainWindow, () => After_Add_Btn_Click());
        }

        public string StrukturaText
        {
            get
            {
                return _StrukturaText;
            }
            set
            {
                _StrukturaText = value;
                OnPropertyChanged(nameof(StrukturaText));
            }
        }

        public int SelectedGridIndex
        {
            get
            {
                return _SelectedGridIndex;
            }
            set
            {
                _SelectedGridIndex = value;
                OnPropertyChanged(nameof(SelectedGridIndex));
            }
        }


        /// <summary>
        /// GridTable holds OUTView copies, not the outList objects, so every change to outList has
        /// to be followed by this call to show up. Clearing and refilling keeps the same collection
        /// instance, so the binding is not replaced.
        /// </summary>
        public void LoadingGrid()
        {
            try
            {
                GridTable.Clear();
               
                foreach (var element in outList)
                {
                    var el = new OUTView()
                    {
                        CodePosition = element.CodePosition,
                        OsobUslTrudaCode = element.OsobUslTrudaCode,
                        UslDosrNazn = element.UslDosrNazn,
                    };

                    GridTable.Add(el);
                }
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }


        #endregion


        public string ProfText
        {
            get
            {
                return _ProfText;
            }
            set
            {
                _ProfText = value;
                OnPropertyChanged(nameof(ProfText));
            }
        }

        public decimal RabShtat
        {
            get
            {
                return _RabShtat;
            }
            set
            {
                _RabShtat = value;
                OnPropertyChanged(nameof(RabShtat));
            }
        }
        public int RabFakt
        {
            get
            {
                return _RabFakt;
            }
            set
            {
                _RabFakt = value;
                OnPropertyChanged(nameof(RabFakt));
            }
        }
        public string XarakRabFakt
        {
            get
            {
                return _XarakRabFakt;
            }
            set
            {
                _XarakRabFakt = value;
                OnPropertyChanged(nameof(XarakRabFakt));
            }
        }

        public string NameRab
        {
            get
            {
                return _NameRab;
            }
            set
            {
                _NameRab = value;
                OnPropertyChanged(nameof(NameRab));
            }
        }

        public ObservableCollection<OUTView> GridTable
        {
            get
            {
                return _GridTable;
            }
            set
            {
                _GridTable = value;
                OnPropertyChanged(nameof(GridTable));
            }
        }
        public OUTView SelectedGrid
        {
            get
            {
                return _SelectedGrid;
            }
            set
            {
                _SelectedGrid = value;
                OnPropertyChanged(nameof(SelectedGrid));
            }
        }
        /// <summary>
        /// Display-only row type for the grid. Edits made to it do not reach outList.
        /// </summary>
        public class OUTView
        {
            public string CodePosition { get; set; }
            public string OsobUslTrudaCode { get; set; }            // Код особых условий труда
            public string UslDosrNazn { get; set; }                 // Д-р назначение пенсии по основанию п.п._ п._ ч._ ст.30 
        }
    }
}
