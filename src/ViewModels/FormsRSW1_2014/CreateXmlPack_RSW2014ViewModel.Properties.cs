/*
 * Holds the bindable state of the RSW 2014 XML pack form. Each property stores a backing field and
 * calls OnPropertyChanged with its own name, and some setters also run a change handler. The
 * selection properties of the drop-down lists copy the chosen item's ID into a matching index
 * property. The _loading flag keeps the year and quarter handlers from running. Changes to the
 * correction-period filter rebuild that grid. The two click handlers either put the period and
 * insurer into static state and open the packs dialog, or flip every check box in the
 * correction-period grid.
 */
using Avalonia.Controls;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class CreateXmlPack_RSW2014ViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Options._Year выпадающее значение Года
        /// </summary>
        public ObservableCollection<DropList> Year_Items
        {
            get { return _Year_Items; }
            set
            {
                // Only replacing the whole collection is announced here; items added to or removed
                // from the collection are reported by ObservableCollection itself.
                _Year_Items = value;
                OnPropertyChanged("Year_Items");
            }
        }
        /// <summary>
        /// Keeps Year_Text in step with the selection: a chosen item's Drop text is copied, and a
        /// null selection blanks the text, so the combo box never shows an old year.
        /// </summary>
        public DropList Year_Sel
        {
            get { return _Year_Sel; }
            set
            {
                _Year_Sel = value;
                if (value != null)
                {
                    Year_Text = value.Drop;
                }
                else
                {
                    Year_Text = "";
                }

                OnPropertyChanged("Year_Sel");
                // While _loading is true, the new selection is stored and announced but
                // Year_SelectedIndexChanged is not run, so filling the list or restoring a saved
                // choice does not start the change logic.
                if (!_loading)
                {
                    Year_SelectedIndexChanged();
                }
            }
        }
        /// <summary>
        /// Текст для комбобокса Options._Year выпадающее значение Года
        /// </summary>
        public string Year_Text
        {
            get { return _Year_Text; }
            set
            {
                _Year_Text = value;
                OnPropertyChanged("Year_Text");
            }
        }

        /// <summary>
        /// Options._Quarter выпадающее значение квартала
        /// </summary>
        public ObservableCollection<DropList> Quarter_Items
        {
            get { return _Quarter_Items; }
            set
            {
                _Quarter_Items = value;
                OnPropertyChanged("Quarter_Items");
            }
        }
        /// <summary>
        /// Works like Year_Sel without a text copy: Quarter_SelectedIndexChanged runs only when
        /// _loading is false.
        /// </summary>
        public DropList Quarter_Sel
        {
            get { return _Quarter_Sel; }
            set
            {
                _Quarter_Sel = value;
                OnPropertyChanged("Quarter_Sel");
                if (!_loading)
                {
                    Quarter_SelectedIndexChanged();
                }
            }
        }

        /// <summary>
        /// DropList выпадающее значение использования списков
        /// </summary>
        public ObservableCollection<DropList> switchStaffListDDL_Items
        {
            get { return _switchStaffListDDL_Items; }
            set
            {
                _switchStaffListDDL_Items = value;
                OnPropertyChanged("switchStaffListDDL_Items");
            }
        }
        /// <summary>
        /// Holds the ID of the selected staff-list item, not its position in
        /// switchStaffListDDL_Items; the selection setter writes it, and setting it directly leaves
        /// the selection as it was.
        /// </summary>
        public int switchStaffListDDL_Ind
        {
            get { return _switchStaffListDDL_Ind; }
            set
            {
                _switchStaffListDDL_Ind = value;
                OnPropertyChanged("switchStaffListDDL_Ind");
            }
        }
        public DropList switchStaffListDDL_Sel
        {
            get { return _switchStaffListDDL_Sel; }
            set
            {
                _switchStaffListDDL_Sel = value;
                // A null selection leaves the index at its last value. The ID is cast to int, so
                // an item with ID 1 gives index 1 wherever it sits in the list.
                if (value != null) switchStaffListDDL_Ind = (int)value.ID;
                OnPropertyChanged("switchStaffListDDL_Sel");
            }
        }

        /// <summary>
        /// DropList выпадающее значение видов информации
        /// </summary>
        public ObservableCollection<DropList> TypeInfoDDL_Items
        {
            get { return _TypeInfoDDL_Items; }
            set
            {
                _TypeInfoDDL_Items = value;
                OnPropertyChanged("TypeInfoDDL_Items");
            }
        }
        public int TypeInfoDDL_Ind
        {
            get { return _TypeInfoDDL_Ind; }
            set
            {
                _TypeInfoDDL_Ind = value;
                // The handler runs after the new index is stored and before the change is
                // announced. Unlike the year and quarter handlers, it does not check _loading, so
                // it runs on every assignment.
                TypeInfoDDL_SelectedIndexChanged();
                OnPropertyChanged("TypeInfoDDL_Ind");
            }
        }
        public DropList TypeInfoDDL_Sel
        {
            get { return _TypeInfoDDL_Sel; }
            set
            {
                _TypeInfoDDL_Sel = value;
                // A non-null item therefore sets TypeInfoDDL_Ind first, which runs
                // TypeInfoDDL_SelectedIndexChanged, and only then is TypeInfoDDL_Sel announced; a
                // null item runs no handler.
                if (value != null) TypeInfoDDL_Ind = (int)value.ID;
                OnPropertyChanged("TypeInfoDDL_Sel");
            }
        }

        /// <summary>
        /// DropList выпадающее значение типа сортировки
        /// </summary>
        public ObservableCollection<DropList> sortingDDL_Items
        {
            get { return _sortingDDL_Items; }
            set
            {
                _sortingDDL_Items = value;
                OnPropertyChanged("sortingDDL_Items");
            }
        }
        public int sortingDDL_Ind
        {
            get { return _sortingDDL_Ind; }
            set
            {
                _sortingDDL_Ind = value;
                OnPropertyChanged("sortingDDL_Ind");
            }
        }
        public DropList sortingDDL_Sel
        {
            get { return _sortingDDL_Sel; }
            set
            {
                _sortingDDL_Sel = value;
                // Same pattern as the staff-list selection: a non-null item's ID becomes
                // sortingDDL_Ind, and a null one leaves the index unchanged.
                if (value != null) sortingDDL_Ind = (int)value.ID;
                OnPropertyChanged("sortingDDL_Sel");
            }
        }

        public bool includeRSW2014_1
        {
            get { return _includeRSW2014_1; }
            set
            {
                _includeRSW2014_1 = value;
                // includeRSW2014_1_Changed runs with the new value already stored and before
                // listeners are told, so it reads the new state.
                includeRSW2014_1_Changed();
                OnPropertyChanged("includeRSW2014_1");
            }
        }
        public bool createRazd_2_5
        {
            get { return _createRazd_2_5; }
            set
            {
                _createRazd_2_5 = value;
                OnPropertyChanged("createRazd_2_5");
            }
        }
        public decimal numFrom
        {
            get { return _numFrom; }
            set
            {
                _numFrom = value;
                OnPropertyChanged("numFrom");
            }
        }
        /// <summary>
        /// Nullable, so the form can hold no date at all; a null value is announced like any other.
        /// </summary>
        public DateTime? DateUnderwrite
        {
            get { return _DateUnderwrite; }
            set
            {
                _DateUnderwrite = value;
                OnPropertyChanged("DateUnderwrite");
            }
        }

        /// <summary>
        /// Возвращает или задает выбранные данные РСВ в текущий момент
        /// </summary>
        public RSWFormGridRow SelectedRSWForm
        {
            get { return _SelectedRSWForm; }
            set
            {
                _SelectedRSWForm = value;
                OnPropertyChanged("SelectedRSWForm");
            }
        }

        // Фильтрация корректирующих периодов
        public bool filterKorrPeriod
        {
            get { return _filterKorrPeriod; }
            set
            {
                _filterKorrPeriod = value;
                // The handler runs after the field is stored, so it sees the new flag.
                filterKorrPeriod_Changed();
                OnPropertyChanged("filterKorrPeriod");
            }
        }
        /// <summary>
        /// Enables both year boundary inputs exactly when filtering is on, then rebuilds the grid,
        /// so switching the filter off also refreshes the grid with the bounds disabled.
        /// </summary>
        void filterKorrPeriod_Changed()
        {
            IsYearFilterFromEnabled = filterKorrPeriod;
            IsYearFilterToEnabled = filterKorrPeriod;
            korrPerGrid_upd();
        }

        public decimal yearFilterFrom
        {
            get { return _yearFilterFrom; }
            set
            {
                _yearFilterFrom = value;
                // The grid is rebuilt on every assignment, before the change is announced;
                // assigning 2010 rebuilds it with 2010 already stored in _yearFilterFrom.
                korrPerGrid_upd();
                OnPropertyChanged("yearFilterFrom");
            }
        }
        /// <summary>
        /// Does the same grid rebuild as the yearFilterFrom setter, without changing the stored
        /// bound.
        /// </summary>
        void yearFilterFrom_Changed()
        {
            korrPerGrid_upd();
        }

        public decimal yearFilterTo
        {
            get { return _yearFilterTo; }
            set
            {
                _yearFilterTo = value;
                // Same order as the lower bound: store the value, rebuild the grid, then announce
                // it.
                korrPerGrid_upd();
                OnPropertyChanged("yearFilterTo");
            }
        }
        void yearFilterTo_Changed()
        {
            korrPerGrid_upd();
        }

        public string TitleLabel
        {
            get { return _TitleLabel; }
            set
            {
                _TitleLabel = value;
                OnPropertyChanged("TitleLabel");
            }
        }

        /// <summary>
        /// Позиционный индикатор выполнения операции
        /// </summary>
        public double MainProgressBar
        {
            get { return _MainProgressBar; }
            set
            {
                // No range check is made, so any value written here reaches the view as it is.
                _MainProgressBar = value;
                OnPropertyChanged("MainProgressBar");
            }
        }

        /// <summary>
        /// Возвращает или задает значение, показывающее, доступен ли элемент управления для взаимодействия с пользователем
        /// </summary>
        public bool IsStartEnabled
        {
            get { return _IsStartEnabled; }
            set
            {
                _IsStartEnabled = value;
                OnPropertyChanged("IsStartEnabled");
            }
        }

        /// <summary>
        /// Возвращает или задает значение, определяющее, доступна ли кнопка просмотра уже созданных пакетов
        /// </summary>
        public bool IsViewPacksEnabled
        {
            get { return _IsViewPacksEnabled; }
            set
            {
                _IsViewPacksEnabled = value;
                OnPropertyChanged("IsViewPacksEnabled");
            }
        }

        /// <summary>
        /// Возвращает или задает значение, показывающее, доступен ли элемент управления для взаимодействия с пользователем
        /// </summary>
        public bool IsCloseEnabled
        {
            get { return _IsCloseEnabled; }
            set
            {
                _IsCloseEnabled = value;
                OnPropertyChanged("IsCloseEnabled");
            }
        }

        /// <summary>
        /// Возвращает или задает значение, показывающее, доступен ли элемент управления для взаимодействия с пользователем
        /// </summary>
        public bool IsRSWFormsTabEnabled
        {
            get { return _IsRSWFormsTabEnabled; }
            set
            {
                _IsRSWFormsTabEnabled = value;
                OnPropertyChanged("IsRSWFormsTabEnabled");
            }
        }

        /// <summary>
        /// Возвращает или задает значение, показывающее, доступен ли элемент управления для взаимодействия с пользователем
        /// </summary>
        public bool IsKorrPeriodTabEnabled
        {
            get { return _IsKorrPeriodTabEnabled; }
            set
            {
                _IsKorrPeriodTabEnabled = value;
                OnPropertyChanged("IsKorrPeriodTabEnabled");
            }
        }


        /// <summary>
        /// Возвращает или задает значение, показывающее, доступен ли элемент управления для взаимодействия с пользователем
        /// </summary>
        public bool IsCreateRazd_2_5Enabled
        {
            get { return _IsCreateRazd_2_5Enabled; }
            set
            {
                _IsCreateRazd_2_5Enabled = value;
                OnPropertyChanged("IsCreateRazd_2_5Enabled");
            }
        }
        public bool IsYearFilterFromEnabled
        {
            get { return _IsYearFilterFromEnabled; }
            set
            {
                _IsYearFilterFromEnabled = value;
                OnPropertyChanged("IsYearFilterFromEnabled");
            }
        }
        public bool IsYearFilterToEnabled
        {
            get { return _IsYearFilterToEnabled; }
            set
            {
                _IsYearFilterToEnabled = value;
                OnPropertyChanged("IsYearFilterToEnabled");
            }
        }

        void viewPacks_Click()
        {
            // The year item's ID goes through its text form into Int16: an ID of 2014 becomes
            // 2014, no selection gives 0, and text outside the Int16 range makes Parse throw.
            Classes.DSW3_CreateXML_Stat.Year = Year_Sel != null ? Int16.Parse(Year_Sel.ID.ToString()) : (Int16)0;
            // The quarter ID is parsed into Byte the same way, so an ID above 255 throws; no
            // selection gives 0.
            Classes.DSW3_CreateXML_Stat.Quarter = Quarter_Sel != null ? Byte.Parse(Quarter_Sel.ID.ToString()) : (Byte)0;
            Classes.DSW3_CreateXML_Stat.InsurerID = Classes.Options.InsID;
            // All four static values are written before the dialog is shown.
            Classes.DSW3_CreateXML_Stat.FormatType = "rsw2014";
            _dialogService.ShowDialog_rsw2014packs((Window)_mainWindow, null);
        }

        /// <summary>
        /// Flips every row's check box in KorrPerGrid: checked rows become unchecked and the rest
        /// become checked; an empty grid is left as it is.
        /// </summary>
        void invertBtn_Click()
        {
            foreach (var item in KorrPerGrid)
            {
                item.CheckBox = !item.CheckBox;
            }
        }

        #region Tools
        /// <summary>
        /// Groups three optional IDs with StajOsnID, which is not nullable and so reads as 0 until
        /// it is set.
        /// </summary>
        class stajLgotCont
        {
            public long? OsobUslTrudaID { get; set; }
            public long? IschislStrahStajOsnID { get; set; }
            public long? UslDosrNaznID { get; set; }
            public long StajOsnID { get; set; }
        }

        partial class stajOsnCont
        {
            /// <summary>
            /// This link ID may be null, unlike ID, which defaults to 0.
            /// </summary>
            public long? FormsRSW2014_1_Razd_6_1_ID { get; set; }
            public long ID { get; set; }
        }

        /// <summary>
        /// Pairs an ID with an Int16 Y and a byte Q; none of them is nullable, so an unset instance
        /// reads 0 in all three.
        /// </summary>
        class razd66Period
        {
            public long ID { get; set; }
            public Int16 Y { get; set; }
            public byte Q { get; set; }
        }
        #endregion
    }
}
