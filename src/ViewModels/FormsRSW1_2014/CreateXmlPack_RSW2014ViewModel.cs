/*
 * Prepares the window that builds XML packs for the 2014-family report, and shows the report forms
 * of the current insurer for the chosen year and quarter. The constructor creates the commands and
 * calls Load, which fills the year, quarter, staff-scope, sorting and info-type lists, picks a
 * year and rebuilds its quarters, then applies saved window settings and a saved pack number.
 * Choosing a year rebuilds the quarter list, and choosing a quarter refills the forms grid from
 * the entity context held in the db field. Save_Settings writes back the same control keys that
 * Load reads. TryClose saves them once, and first asks for confirmation when the background worker
 * is busy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using PU.Models;
using System.ComponentModel;
using PU.Services;
using ReactiveUI;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class CreateXmlPack_RSW2014ViewModel : ViewModelBase
    {
        /// <summary>
        /// Zero means no current record is given; Load picks the current-record scope only when
        /// this is non-zero and no staff list was passed.
        /// </summary>
        public long currentStaffId = 0;
        /// <summary>
        /// Set by TryClose just before bwCancel when the user agrees to close while the worker is
        /// running.
        /// </summary>
        private bool cancel_work = false;
        /// <summary>
        /// True for the whole of Load, and also reset before Load's early return when no years are
        /// found.
        /// </summary>
        bool _loading = false;
        IDialogService _dialogService;
        Window _mainWindow;
        /// <summary>
        /// Once TryClose has set this, later calls return true at once, without asking again or
        /// saving settings a second time.
        /// </summary>
        private bool _closeConfirmed = false;

        /// <summary>
        /// Read by dataGrid_upd; TryClose disposes it only on the busy-worker branch.
        /// </summary>
        pu6Entities db = new pu6Entities();
        pfrXMLEntities dbxml = new pfrXMLEntities();
        BackgroundWorker bw = new BackgroundWorker();
        /// <summary>
        /// Kept in the same order as TypeInfoDDL_Items, so TypeInfoDDL_Text can turn the selected
        /// index straight into its label.
        /// </summary>
        private string[] typeInfoItems = new string[] { "Исходные", "Корректирующие", "Отменяющие", "Все сведения" };
        XNamespace pfr = "http://schema.pfr.ru";

        int yearType = 2014;
        bool noErrors = true;
        string _formName = "CreateXmlPack_RSW2014";

        List<PlatCategory> PlatCatList = new List<PlatCategory>();
        List<TerrUsl> TerrUsl_list = new List<TerrUsl>();
        List<OsobUslTruda> OsobUslTruda_list = new List<OsobUslTruda>();
        List<KodVred_2> KodVred_2_list = new List<KodVred_2>();
        List<IschislStrahStajOsn> IschislStrahStajOsn_list = new List<IschislStrahStajOsn>();
        List<IschislStrahStajDop> IschislStrahStajDop_list = new List<IschislStrahStajDop>();
        List<UslDosrNazn> UslDosrNazn_list = new List<UslDosrNazn>();
        List<SpecOcenkaUslTruda> SpecOcenkaUslTruda_list = new List<SpecOcenkaUslTruda>();
        
        List<FormsRSW2014_1_Razd_6_1> rsw61List = new List<FormsRSW2014_1_Razd_6_1>();
        List<FormsSZV_6_4> szv64List = new List<FormsSZV_6_4>();
        List<FormsSZV_6> szv6List = new List<FormsSZV_6>();

        List<List<FormsRSW2014_1_Razd_6_1>> rsw61List_part = new List<List<FormsRSW2014_1_Razd_6_1>>();
        List<List<FormsSZV_6_4>> szv64List_part = new List<List<FormsSZV_6_4>>();
        List<List<FormsSZV_6>> szv61List_part = new List<List<FormsSZV_6>>();
        List<List<FormsSZV_6>> szv62List_part = new List<List<FormsSZV_6>>();

        List<RaschetPeriodContainer> korrPeriods = new List<RaschetPeriodContainer>();

        List<StajOsn> stajOsn_list = new List<StajOsn>();
        List<StajLgot> stajLgot_list = new List<StajLgot>();

        List<FormsRSW2014_1_Razd_6_4> razd64_list = new List<FormsRSW2014_1_Razd_6_4>();
        List<FormsRSW2014_1_Razd_6_6> razd66_list = new List<FormsRSW2014_1_Razd_6_6>();
        List<FormsRSW2014_1_Razd_6_7> razd67_list = new List<FormsRSW2014_1_Razd_6_7>();

        public List<long> staffList_temp { get; set; }
        List<Staff> StaffList_All_Ishod = new List<Staff>();
        private ObservableCollection<DropList> _Year_Items = new ObservableCollection<DropList>();
        private DropList _Year_Sel;
        private string _Year_Text = "";

        private ObservableCollection<DropList> _Quarter_Items = new ObservableCollection<DropList>();
        private DropList _Quarter_Sel;

        private ObservableCollection<DropList> _switchStaffListDDL_Items = new ObservableCollection<DropList>();
        private int _switchStaffListDDL_Ind;
        private DropList _switchStaffListDDL_Sel;

        private ObservableCollection<DropList> _TypeInfoDDL_Items = new ObservableCollection<DropList>();
        private int _TypeInfoDDL_Ind;
        private DropList _TypeInfoDDL_Sel;
        public string TypeInfoDDL_Text
        {
            get
            {
                // An index outside the array, such as -1 or 4, gives an empty string instead of
                // throwing.
                if (TypeInfoDDL_Ind < 0 || TypeInfoDDL_Ind >= typeInfoItems.Length)
                {
                    return "";
                }
                return typeInfoItems[TypeInfoDDL_Ind];
            }
        }

        private ObservableCollection<DropList> _sortingDDL_Items = new ObservableCollection<DropList>();
        private int _sortingDDL_Ind;
        private DropList _sortingDDL_Sel;
        private bool _includeRSW2014_1 = true;
        private bool _createRazd_2_5 = true;
        private decimal _numFrom = (decimal)1;
        private DateTime? _DateUnderwrite = DateTime.Now.Date;

        Logging log = new Logging();

        public ObservableCollection<RSWFormGridRow> RSWFormsGrid { get; } = new ObservableCollection<RSWFormGridRow>();
        private RSWFormGridRow _SelectedRSWForm;

        private bool _filterKorrPeriod;
        public ObservableCollection<KorrPeriodGridItem> KorrPerGrid { get; } = new ObservableCollection<KorrPeriodGridItem>();

        private decimal _yearFilterFrom = (decimal)2010;
        private decimal _yearFilterTo = (decimal)2010;

        private double _MainProgressBar;
        private string _TitleLabel = "Текущая операция";

        private bool _IsKorrPeriodTabEnabled;

        private bool _IsYearFilterFromEnabled;

        private bool _IsYearFilterToEnabled;

        private bool _IsStartEnabled = true;

        private bool _IsViewPacksEnabled = true;

        private bool _IsCloseEnabled = true;

        public Action CloseAction { get; set; }

        private bool _IsRSWFormsTabEnabled = true;

        private bool _IsCreateRazd_2_5Enabled = true;

        public ReactiveCommand<Unit, Unit> startBtn { get; }
        public ReactiveCommand<Unit, Unit> viewPacksBtn { get; }
        public ReactiveCommand<Unit, Unit> updateRSWListBtn { get; }
        public ReactiveCommand<Unit, Unit> invertBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        /// <summary>
        /// The commands are created before Load runs. Any exception from Load is logged with the
        /// type and method name and then swallowed, which leaves the view model partly filled.
        /// </summary>
        public CreateXmlPack_RSW2014ViewModel(Window mainWindow, long StaffId = 0, List<long> staffList = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                startBtn = ReactiveCommand.Create(startBtn_Click);
                viewPacksBtn = ReactiveCommand.Create(viewPacks_Click);
                updateRSWListBtn = ReactiveCommand.Create(updateRSWListBtn_Click);
                invertBtn = ReactiveCommand.Create(invertBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);
                currentStaffId = StaffId;
                staffList_temp = staffList;
                Load();
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }
        private void Load()
        {
            _loading = true;
            // The IDs 0 to 2 equal the list positions, so the index saved by Save_Settings maps
            // straight back to an item.
            switchStaffListDDL_Items.Add(new DropList { ID = 0, Drop = "По всем записям" });
            switchStaffListDDL_Items.Add(new DropList { ID = 1, Drop = "По текущей записи" });
            switchStaffListDDL_Items.Add(new DropList { ID = 2, Drop = "По выделенным записям" });
            // Scope choice: a non-empty staff list wins with index 2; otherwise a non-zero staff
            // id gives 1; otherwise the index keeps its default 0 (all records).
            if (staffList_temp != null && staffList_temp.Any())
            {
                switchStaffListDDL_Ind = 2;
            }
            else if (currentStaffId != 0)
            {
                switchStaffListDDL_Ind = 1;
            }
            switchStaffListDDL_Sel = switchStaffListDDL_Items[switchStaffListDDL_Ind];

            sortingDDL_Items.Add(new DropList { ID = 0, Drop = "Фамилия Имя Отчество" });
            sortingDDL_Items.Add(new DropList { ID = 1, Drop = "Страховой номер" });
            sortingDDL_Items.Add(new DropList { ID = 2, Drop = "Табельный номер" });

            // The sorting index is still at its default 0 here, so the first option stays selected
            // unless saved settings change it below.
            sortingDDL_Sel = sortingDDL_Items[sortingDDL_Ind];

            TypeInfoDDL_Items.Add(new DropList { ID = 0, Drop = "Исходные" });
            TypeInfoDDL_Items.Add(new DropList { ID = 1, Drop = "Корректирующие" });
            TypeInfoDDL_Items.Add(new DropList { ID = 2, Drop = "Отменяющие" });
            TypeInfoDDL_Items.Add(new DropList { ID = 3, Drop = "Все сведения" });
            TypeInfoDDL_Sel = TypeInfoDDL_Items[TypeInfoDDL_Ind];

            DateUnderwrite = DateTime.Now.Date;

            includeRSW2014_1 = true;
            createRazd_2_5 = true;

            IsRSWFormsTabEnabled = true;
            IsCreateRazd_2_5Enabled = true;

            // Only periods from 2014 to 2018 are offered, one entry per year, in ascending order.
            var rp = PU.Classes.Options.RaschetPeriodInternal.Where(x => (x.Year >= 2014 && x.Year <= 2018)).OrderBy(x => x.Year);
            Year_Items.Clear();
            foreach (var i in rp.Select(x => x.Year).Distinct())
            {
                Year_Items.Add(new DropList { ID = i, Drop = i.ToString() });
            }
            // With no periods, Load returns before selecting a year, restoring settings or calling
            // the final handlers.
            if (Year_Items.Count == 0)
            {
                _loading = false;
                return;
            }

            // The current calendar year is preferred; if it is not listed, the highest listed year
            // is used. For example, if the current year is after 2018, the selection falls back to
            // 2018.
            if (Year_Items.Any(x => x.Drop == System.DateTime.Now.Year.ToString()))
            {
                Year_Sel = Year_Items.First(x => x.Drop == System.DateTime.Now.Year.ToString());
            }
            else
            {
                Year_Sel = Year_Items.OrderByDescending(x => x.ID).First();
            }

            // The quarter list must be built for the chosen year before the saved "Quarter" value
            // is looked up in Quarter_Items below.
            Year_SelectedIndexChanged();

            // The settings record is looked up by window title first, and by form name only when
            // no title match exists.
            if (Classes.Options.formParams.Any(x => x.name == _mainWindow.Title || x.name == _formName))
            {
                FormParams rec = Classes.Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Title)
                    ?? Classes.Options.formParams.FirstOrDefault(x => x.name == _formName);
                // The empty catch means a failure stops applying the remaining saved values, but
                // Load still goes on to the pack number and the handlers.
                try
                {
                    foreach (WindowData wd in rec.windowData)
                    {
                        switch (wd.control)
                        {
                            case "Year":
                                // A saved year is applied only if it is still listed, and the
                                // quarters are rebuilt again for it. Save_Settings writes "Year"
                                // before "Quarter", so the saved quarter is then matched against
                                // the new year's list.
                                if (Year_Items.Any(x => x.Drop == wd.value))
                                {
                                    Year_Sel = Year_Items.Single(x => x.Drop == wd.value);
                                    Year_SelectedIndexChanged();
                                }
                                break;
                            case "Quarter":
                                if (Quarter_Items.Any(x => x.ID.ToString() == wd.value))
                                {
                                    Quarter_Sel = Quarter_Items.Single(x => x.ID.ToString() == wd.value);
                                    Quarter_SelectedIndexChanged();
                                }
                                break;
                            case "createRazd_2_5":
                                createRazd_2_5 = wd.value == "true";
                                break;
                            case "includeRSW2014_1":
                                includeRSW2014_1 = wd.value == "true";
                                break;


                            case "switchStaffListDDL":
                                int prop;
                                // An unparsable value leaves prop at 0. The raw index is stored
                                // even when it is out of range, but the selected item changes only
                                // for an in-range value.
                                int.TryParse(wd.value, out prop);
                                switchStaffListDDL_Ind = prop;
                                if (prop >= 0 && prop < switchStaffListDDL_Items.Count)
                                {
                                    switchStaffListDDL_Sel = switchStaffListDDL_Items[prop];
                                }
                                break;
                            case "sortingDDL":
                                int.TryParse(wd.value, out prop);
                                sortingDDL_Ind = prop;
                                if (prop >= 0 && prop < sortingDDL_Items.Count)
                                {
                                    sortingDDL_Sel = sortingDDL_Items[prop];
                                }
                                break;
                            case "TypeInfoDDL":
                                int.TryParse(wd.value, out prop);
                                TypeInfoDDL_Ind = prop;
                                if (prop >= 0 && prop < TypeInfoDDL_Items.Count)
                                {
                                    TypeInfoDDL_Sel = TypeInfoDDL_Items[prop];
                                }
                                break;
                        }
                    }
                }
                catch { }
            }

            // When this option is on, the last saved pack number replaces the default 1; if
            // reading it fails, the default stays.
            if (Classes.Options.saveLastPackNum)
            {
                try
                {
                    Classes.Props props = new Classes.Props();
                    numFrom = props.getPackNum(_formName);
                }
                catch { }
            }

            // The dependent handlers are run once here so that the correction-period filter, the
            // correction tab state and the include option match the restored values.
            filterKorrPeriod_Changed();
            TypeInfoDDL_SelectedIndexChanged();
            includeRSW2014_1_Changed();

            _loading = false;
        }

        /// <summary>
        /// Saves the pack number when that option is on, then always saves the window's control
        /// values and writes the settings.
        /// </summary>
        public void Save_Settings()
        {
            Classes.Props props = new Classes.Props();
            if (Classes.Options.saveLastPackNum)
            {
                // If Year_Text is not a number, TryParse stores year 0.
                short year = 0;
                short.TryParse(Year_Text, out year);
                // 12 is stored when no quarter is selected. If the quarter ID text does not fit in
                // a byte, TryParse sets the value to 0 instead.
                byte quarter = 12;
                if (Quarter_Sel != null)
                {
                    byte.TryParse(Quarter_Sel.ID.ToString(), out quarter);
                }
                // numFrom is cast to int, so any fractional part is dropped, for example 5.7 is
                // saved as 5.
                numPackSettings ps = new numPackSettings
                {
                    FormName = _formName,
                    Number = (int)numFrom,
                    Year = year,
                    Quarter = quarter
                };
                props.setPackNum(ps);
            }
            // The control keys must match the case labels in Load. Year is added before Quarter so
            // that, on restore, the quarter is found in the rebuilt list.
            List<WindowData> wd_list = new List<WindowData>();
            if (!String.IsNullOrEmpty(Year_Text))
            {
                wd_list.Add(new WindowData
                {
                    control = "Year",
                    value = Year_Text
                });
            }
            if (Quarter_Sel != null)
            {
                wd_list.Add(new WindowData
                {
                    control = "Quarter",
                    value = Quarter_Sel.ID.ToString()
                });
            }

            // Booleans are stored as the strings "true" and "false", which Load compares against
            // "true".
            wd_list.Add(new WindowData
            {
                control = "includeRSW2014_1",
                value = includeRSW2014_1 ? "true" : "false"
            });
            wd_list.Add(new WindowData
            {
                control = "createRazd_2_5",
                value = createRazd_2_5 ? "true" : "false"
            });

            wd_list.Add(new WindowData
            {
                control = "switchStaffListDDL",
                value = switchStaffListDDL_Ind.ToString()
            });

            wd_list.Add(new WindowData
            {
                control = "sortingDDL",
                value = sortingDDL_Ind.ToString()
            });

            wd_list.Add(new WindowData
            {
                control = "TypeInfoDDL",
                value = TypeInfoDDL_Ind.ToString()
            });

            // Stored against the main window; Load finds the record by window title or by form
            // name.
            props.setFormParams(_mainWindow, wd_list);
            new MethodsNonStatic().writeSetting();
        }
        /// <summary>
        /// Returns false only when the worker is busy and the user declines the dialog. The answer
        /// is read from Classes.MessageOptions.Choise after the dialog is shown.
        /// </summary>
        public bool TryClose()
        {
            if (_closeConfirmed)
            {
                return true;
            }
            if (bw.IsBusy)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow,
                    "Предупреждение", "Вы уверены, что хотите закрыть окно и прервать формирование пачек?", "YesNo");
                if (!Classes.MessageOptions.Choise)
                {
                    return false;
                }
                cancel_work = true;
                bwCancel("", "");
                // The context is disposed only on this branch; otherwise it stays open.
                db.Dispose();
            }
            Save_Settings();
            _closeConfirmed = true;
            return true;
        }

        /// <summary>
        /// 20 marks that no quarter was selected before the change.
        /// </summary>
        private void Year_SelectedIndexChanged()
        {
            byte quarter = 20;
            if (Quarter_Sel != null)
            {
                // If the ID text does not fit in a byte, TryParse sets quarter to 0, not 20.
                byte.TryParse(Quarter_Sel.ID.ToString(), out quarter);
            }
            Quarter_Items.Clear();
            // The correction-period filter handler runs before the quarter list is refilled.
            filterKorrPeriod_Changed();
            short year;
            // If Year_Text is not a number, the quarter list stays empty and Quarter_Sel is not
            // changed here.
            if (Int16.TryParse(Year_Text, out year))
            {
                foreach (PU.Models.RaschetPeriodContainer i in PU.Classes.Options.RaschetPeriodInternal.Where(x => (x.Year == year)).ToList())
                {
                    Quarter_Items.Add(new DropList { ID = i.Kvartal, Drop = i.Kvartal.ToString() + " - " + i.Name });
                }
                if (Quarter_Items.Count() > 0)
                {
                    DateTime dt = DateTime.Now.Date;
                    Models.RaschetPeriodContainer rp = null;
                    // A period for this year that contains today and has a non-zero Kvartal is
                    // preferred; a Kvartal 0 period is used only when no such period exists.
                    if (PU.Classes.Options.RaschetPeriodInternal.Any(x => (x.DateBegin <= dt && x.DateEnd >= dt && x.Year == year && x.Kvartal != 0)))
                    {
                        rp = PU.Classes.Options.RaschetPeriodInternal.FirstOrDefault(x => (x.DateBegin <= dt && x.DateEnd >= dt && x.Year == year && x.Kvartal != 0));
                    }
                    else {
                        rp = PU.Classes.Options.RaschetPeriodInternal.FirstOrDefault(x => (x.DateBegin <= dt && x.DateEnd >= dt && x.Year == year && x.Kvartal == 0));
                    }
                    // Priority: keep the previous quarter if the new year has it, then the quarter
                    // of today's period, then the first quarter. For example, with quarter 3
                    // chosen in 2015, switching to 2016 keeps quarter 3 if 2016 lists it.
                    if (quarter != 20 && Quarter_Items.Any(x => x.ID.ToString() == quarter.ToString()))
                    {
                        Quarter_Sel = Quarter_Items.FirstOrDefault(x => x.ID.ToString() == quarter.ToString());
                    }
                    else if (rp != null && Quarter_Items.Any(x => x.ID.ToString() == rp.Kvartal.ToString()))
                    {
                        Quarter_Sel = Quarter_Items.FirstOrDefault(x => x.ID.ToString() == rp.Kvartal.ToString());
                    }
                    else
                    {
                        Quarter_Sel = Quarter_Items.FirstOrDefault();
                    }
                }
            }
        }
        /// <summary>
        /// Joins the 2010-2013 periods with the internal periods before 2017, skipping either
        /// source when it is null.
        /// </summary>
        public void korrPerGrid_upd()
        {
            List<RaschetPeriodContainer> list = new List<RaschetPeriodContainer>();
            if (PU.Classes.Options.RaschetPeriodInternal2010_2013 != null)
            {
                foreach (RaschetPeriodContainer rp in PU.Classes.Options.RaschetPeriodInternal2010_2013)
                {
                    list.Add(rp);
                }
            }
            if (PU.Classes.Options.RaschetPeriodInternal != null)
            {
                foreach (RaschetPeriodContainer rp in PU.Classes.Options.RaschetPeriodInternal.Where(x => (x.Year < 2017)))
                {
                    list.Add(rp);
                }
            }
            // The year range is inclusive, and the casts to short drop any fraction. For example,
            // a range from 2012 to 2014 keeps the periods of 2012, 2013 and 2014.
            if (filterKorrPeriod == true)
            {
                short yFrom = (short)yearFilterFrom;
                short yTo = (short)yearFilterTo;
                list = list.Where(x => (x.Year >= yFrom && x.Year <= yTo)).ToList();
            }
            KorrPerGrid.Clear();
            foreach (RaschetPeriodContainer rp in list)
            {
                // Each period becomes a row that starts unchecked; the grid is cleared and fully
                // rebuilt on each call.
                KorrPerGrid.Add(new KorrPeriodGridItem
                {
                    Year = rp.Year,
                    Kvartal = rp.Kvartal,
                    Name = rp.Name,
                    DateBegin = rp.DateBegin,
                    DateEnd = rp.DateEnd,
                    CheckBox = false
                }); ;
            }
        }
        void Quarter_SelectedIndexChanged()
        {
            dataGrid_upd();
        }
        /// <summary>
        /// Any index above 0 enables the correction-period tab; index 0, or a negative index,
        /// disables it.
        /// </summary>
        void TypeInfoDDL_SelectedIndexChanged()
        {
            bool flag = true;
            if (TypeInfoDDL_Ind > 0)
            {
                flag = true;
            }
            else
            {
                flag = false;
            }

            IsKorrPeriodTabEnabled = flag;
        }
        /// <summary>
        /// Every form of the current insurer is loaded first; the year and quarter filters are then
        /// applied in memory.
        /// </summary>
        public void dataGrid_upd()
        {
            var formList = db.FormsRSW2014_1_1.Where(x => x.InsurerID == PU.Classes.Options.InsID).ToList();
            RSWFormsGrid.Clear();
            short year;
            // If Year_Text is not a number, the year filter is skipped, but the quarter filter
            // still applies.
            if (Int16.TryParse(Year_Text, out year))
            {
                formList = formList.Where(x => x.Year == year).ToList();
            }

            // With no selected quarter, or an ID that does not parse as a byte, the grid is left
            // empty after the Clear above.
            if (Quarter_Sel != null)
            {
                byte quarter;
                if (byte.TryParse(Quarter_Sel.ID.ToString(), out quarter))
                {
                    formList = formList.Where(x => x.Quarter == quarter).ToList();
                    if (formList.Count() != 0)
                    {
                        foreach (FormsRSW2014_1_1 f in formList)
                        {
                            // Period shows "quarter - name" when a matching period exists, or the
                            // fallback text otherwise. Null sums are shown as 0.
                            RSWFormsGrid.Add(new RSWFormGridRow()
                            {
                                ID = f.ID,
                                Year = f.Year,
                                Period = PU.Classes.Options.RaschetPeriodInternal.Any(x => (x.Year == f.Year && x.Kvartal == f.Quarter))
                                    ? f.Quarter + " - " + PU.Classes.Options.RaschetPeriodInternal.FirstOrDefault(x => (x.Year == f.Year && x.Kvartal == f.Quarter)).Name
                                    : "Период не определен",
                                KorrNum = f.CorrectionNum,
                                OPS = (f.s_110_0 == null) ? 0 : f.s_110_0.Value,
                                OMS = (f.s_110_5 == null) ? 0 : f.s_110_5.Value,
                                dopTar1 = (f.s_110_3 == null) ? 0 : f.s_110_3.Value,
                                dopTar2 = (f.s_110_4 == null) ? 0 : f.s_110_4.Value,
                            }) ;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the grid with the current year and quarter, which picks up forms changed since
        /// the last load.
        /// </summary>
        void updateRSWListBtn_Click()
        {
            dataGrid_upd();
        }
    }
}
