/*
 * Edits one tariff code record: its code, start and end dates, and the set of payment categories
 * linked to it. The constructor stores the mode ("add" or "edit") and the list row being edited,
 * then PreLoad seeds the dates and formData and calls UpdateFields. UpdateFields finds the
 * PlatCategoryRaschPer record whose dates contain dateBegin and splits that record's categories
 * into itemsLeft (not linked) and itemsRight (linked). rightBtn and leftBtn move the selected rows
 * between the two lists. saveBtn_Click rebuilds formData's category links from itemsRight, saves
 * through the same db context that loaded formData, and calls CloseAction.
 */
using Avalonia.Controls;
using DynamicData;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Reactive;


namespace PU.ViewModels
{

    public class TariffCodeEditViewModel : ViewModelBase
    {
        /// <summary>
        /// Created in the constructor; it shows validation and error message boxes owned by
        /// _mainWindow.
        /// </summary>
        private IDialogService _dialogService;

        private Logging log = new Logging();

        private Window _mainWindow;

        private TariffCodeFrmViewModel.DataGridItemModel _SelectedDataGridItem;

        public long id { get; set; }

        /// <summary>
        /// "add" or "edit"; it picks the branch in PreLoad and decides whether saveBtn_Click
        /// attaches formData to db. With any other value PreLoad leaves formData null.
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// In edit mode this is the entity tracked by db. In add mode it is a new TariffCode that
        /// is attached only on save.
        /// </summary>
        public TariffCode formData { get; set; }
        /// <summary>
        /// IDs of the categories found linked when the lists were filled; saveBtn_Click resets it
        /// to an empty list.
        /// </summary>
        public List<long> selectedItems { get; set; }
        private int _indexItemsLeft;

        /// <summary>
        /// Assigned by the caller; save and close both call it with no null check, so it must be
        /// set before either command runs.
        /// </summary>
        public Action CloseAction { get; set; }


        /// <summary>
        /// One context serves the view model's whole lifetime, so SaveChanges sees every change
        /// made to the formData it loaded.
        /// </summary>
        pu6Entities db = new pu6Entities();


        private string _code;
        private DateTime? _dateBegin;
        private DateTime? _dateEnd;


        /// <summary>
        /// Categories linked to the code. Its contents are what saveBtn_Click writes as links.
        /// </summary>
        private ObservableCollection<DataGridItem> _itemsRight = new ObservableCollection<DataGridItem>();
        /// <summary>
        /// Categories of the current period that are not linked.
        /// </summary>
        private ObservableCollection<DataGridItem> _itemsLeft = new ObservableCollection<DataGridItem>();

        /// <summary>
        /// Bound to the rows selected in each grid; the move commands read them.
        /// </summary>
        private ObservableCollection<DataGridItem> _selItemsLeft = new ObservableCollection<DataGridItem>();
        private ObservableCollection<DataGridItem> _selItemsRight = new ObservableCollection<DataGridItem>();
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }
        public ReactiveCommand<Unit, Unit> rightBtn { get; }
        public ReactiveCommand<Unit, Unit> leftBtn { get; }


        /// <summary>
        /// Label text shown until UpdateFields replaces it with the period name or clears it.
        /// </summary>
        private string _textRaschet = "Расчетный период";

        public TariffCodeFrmViewModel.DataGridItemModel LoadItem
        {
            get; set;
        }
        /// <summary>
        /// item is the list row to edit and is null for "add". The commands are created before
        /// PreLoad, so if loading throws, the error is only logged and the window still gets
        /// working buttons.
        /// </summary>
        public TariffCodeEditViewModel(Window mainWindow, string action = "", TariffCodeFrmViewModel.DataGridItemModel item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);

                rightBtn = ReactiveCommand.Create(rightBtn_Click);
                leftBtn = ReactiveCommand.Create(leftBtn_Click);

                Action = action;
                LoadItem = item;
                PreLoad();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void saveBtn_Click()
        {
            try
            {
                // Neither an empty nor a null code passes this check.
                if (!String.IsNullOrEmpty(code))
                {
                    // When dateBegin is null the lifted comparison is false, so a missing start
                    // date passes. A begin one day after the end is rejected.
                    if (dateEnd != null && dateBegin > dateEnd)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка сохранения", "Дата начала не может быть больше даты окончания!", "Ok");
                        return;
                    }

                    selectedItems = new List<long>();
                    formData.Code = code;

                    if (dateBegin != null)
                    {
                        formData.DateBegin = dateBegin.Value;
                    }
                    else
                    {
                        formData.DateBegin = null;
                    }
                    if (dateEnd != null)
                    {
                        // The value is formatted and parsed back with the current culture, and
                        // .Date truncates the result to midnight.
                        formData.DateEnd = DateTime.Parse(dateEnd.Value.ToString()).Date;
                    }
                    else
                    {
                        formData.DateEnd = null;
                    }
                    // Links to categories shown in either list are rebuilt from itemsRight. A link
                    // to a category outside the current period shows in neither list, so it is kept.
                    var shownIds = itemsLeft.Concat(itemsRight).Select(x => x.id).ToList();
                    // ToList takes a snapshot first, so removing links does not alter the
                    // collection being enumerated.
                    foreach (var link in formData.TariffCodePlatCat.Where(x => x.PlatCategoryID.HasValue && shownIds.Contains(x.PlatCategoryID.Value)).ToList())
                    {
                        formData.TariffCodePlatCat.Remove(link);
                    }
                    if (itemsRight.Any())
                    {
                        foreach (var item in itemsRight)
                        {
                            // Only PlatCategoryID is set; adding the link to the navigation
                            // collection ties it to formData.
                            TariffCodePlatCat TariffCodePlatCat = new TariffCodePlatCat() { PlatCategoryID = item.id };
                            formData.TariffCodePlatCat.Add(TariffCodePlatCat);
                        }
                    }

                    // Only a new record is attached. An edited one is already tracked from
                    // PreLoad.
                    if (Action == "add")
                    {
                        db.TariffCode.Add(formData);
                    }

                    // Inserts the new record or updates it, along with the added and removed link
                    // rows. A failure shows the full exception text and leaves the window open.
                    db.SaveChanges();
                    // Reached only after a successful save.
                    CloseAction();
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка сохранения", "Поле \"Код\" должно быть заполнено!", "Ok");
                    return;
                }

            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка сохранения", ex.ToString(), "Ok");
            }
        }

        private void closeBtn_Click()
        {
            CloseAction();
        }

        /// <summary>
        /// Uses the DynamicData range extensions. Rows are added on the right before they are
        /// removed on the left, and the right list keeps insertion order.
        /// </summary>
        private void rightBtn_Click()
        {
            try
            {
                if (itemsLeft != null && selItemsLeft != null)
                {
                    itemsRight.Add(selItemsLeft);
                    itemsLeft.RemoveMany(selItemsLeft);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        private void leftBtn_Click()
        {
            try
            {
                if (itemsRight != null && selItemsRight != null)
                {
                    itemsLeft.Add(selItemsRight);

                    itemsRight.RemoveMany(selItemsRight);
                    // The collection is replaced with one sorted by Code so that returned rows
                    // take their place again. The setter raises the notification that rebinds the
                    // grid.
                    itemsLeft = new ObservableCollection<DataGridItem>(itemsLeft.OrderBy(x => x.Code.ToString()));
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// In "add" mode both dates become today. In "edit" mode the code and dates come from the
        /// list row, and dateEnd stays null when the row has no end date.
        /// </summary>
        public void PreLoad()
        {
            try
            {
                switch (Action)
                {
                    case "add":
                        dateBegin = DateTime.Now.Date;
                        dateEnd = DateTime.Now.Date;
                        formData = new TariffCode();
                        break;
                    case "edit":
                        code = LoadItem.Code;
                        // The record is loaded here so it is tracked even when no period matches.
                        formData = db.TariffCode.Include(x => x.TariffCodePlatCat).Where(x => x.ID == LoadItem.id).FirstOrDefault();
                        dateBegin = LoadItem.DateBegin;
                        if (LoadItem.DateEnd.HasValue)
                        {
                            dateEnd = LoadItem.DateEnd.Value;
                        }
                        break;
                }

                // Runs in both modes, so the category lists always match the dateBegin just set.
                UpdateFields();

            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Both lists are cleared first, so any exit below leaves them empty or refilled, never
        /// mixed with the previous contents.
        /// </summary>
        private void UpdateFields()
        {
            try
            {
                itemsLeft?.Clear();
                itemsRight?.Clear();

                // No dateBegin, or dates up to 1990, load no categories and leave both lists empty.
                if (dateBegin.HasValue && dateBegin.Value.Year > 1990)
                {
                    // Matches a period that has no end and starts on or before dateBegin, or a
                    // closed period containing dateBegin inclusively. If several overlap,
                    // FirstOrDefault takes the first one the database returns.
                    PlatCategoryRaschPer period = db.PlatCategoryRaschPer.Include(x => x.PlatCategory).FirstOrDefault(x => (!x.DateEnd.HasValue && x.DateBegin.Value <= dateBegin.Value || x.DateBegin.Value <= dateBegin.Value && dateBegin.Value <= x.DateEnd.Value));
                    if (LoadItem != null)
                    {
                        // Re-queries the edited record through the same context together with its
                        // links.
                        formData = db.TariffCode.Include(x => x.TariffCodePlatCat).Where(x => x.ID == LoadItem.id).FirstOrDefault();
                    }
                    // With no period, both lists stay empty. A later save then builds an empty
                    // shownIds, so it removes no links and adds none.
                    if (period == null)
                    {
                        textRaschet = "";
                        return;
                    }
                    textRaschet = period.NAME;

                    // Only categories with a positive ID are offered.
                    var platCategory = period.PlatCategory.Where(y => y.ID > 0).AsEnumerable();


                    // Worked example: the period has categories 1, 2 and 3, and the code is linked
                    // to 2. Then itemsRight and selectedItems hold 2, and itemsLeft holds 1 and 3.
                    if (formData != null && formData.TariffCodePlatCat.Any())
                    {
                        List<long> existList = formData.TariffCodePlatCat.Select(y => y.PlatCategoryID.Value).ToList();
                        var linkedCategories = platCategory.Where(x => existList.Contains(x.ID)).AsEnumerable();

                        platCategory = platCategory.Where(x => !existList.Contains(x.ID)).AsEnumerable();
                        selectedItems = new List<long>();
                        foreach (var itm in linkedCategories)
                        {
                            DataGridItem item = new DataGridItem()
                            {
                                id = itm.ID,
                                Code = itm.Code,
                            };
                            itemsRight.Add(item);
                            selectedItems.Add(itm.ID);
                        }
                    }

                    // Filled in the period's category order; leftBtn is what sorts the list by
                    // Code.
                    foreach (PlatCategory dtrow in platCategory)
                    {
                        DataGridItem item = new DataGridItem()
                        {
                            id = dtrow.ID,
                            Code = dtrow.Code,
                        };
                        itemsLeft.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Each setter raises OnPropertyChanged with a literal name, which must match the property
        /// name for bindings to refresh.
        /// </summary>
        public ObservableCollection<DataGridItem> itemsRight
        {
            get => _itemsRight;
            set { _itemsRight = value; OnPropertyChanged("itemsRight"); }
        }
        public ObservableCollection<DataGridItem> itemsLeft
        {
            get => _itemsLeft;

            set { _itemsLeft = value; OnPropertyChanged("itemsLeft"); }
        }

        public ObservableCollection<DataGridItem> selItemsLeft
        {
            get => _selItemsLeft;

            set { _selItemsLeft = value; OnPropertyChanged("selItemsLeft"); }
        }
        public ObservableCollection<DataGridItem> selItemsRight
        {
            get => _selItemsRight;

            set { _selItemsRight = value; OnPropertyChanged("selItemsRight"); }
        }



        public TariffCodeFrmViewModel.DataGridItemModel SelectedDataGridItem
        {
            get { return _SelectedDataGridItem; }
            set { _SelectedDataGridItem = value; OnPropertyChanged("SelectedDataGridItem"); }
        }
        public int indexItemsLeft
        {
            get => _indexItemsLeft;

            set { _indexItemsLeft = value; OnPropertyChanged("indexItemsLeft"); }
        }

        public string code
        {
            get => _code;
            set { _code = value; OnPropertyChanged("code"); }
        }


        public string textRaschet
        {
            get => _textRaschet;
            set { _textRaschet = value; OnPropertyChanged("textRaschet"); }
        }

        public DateTime? dateBegin
        {
            get => _dateBegin;
            set { _dateBegin = value; OnPropertyChanged("dateBegin"); }
        }
        public DateTime? dateEnd
        {
            get => _dateEnd;
            set { _dateEnd = value; OnPropertyChanged("dateEnd"); }
        }



        /// <summary>
        /// A row in either category list; only id and Code are filled here. ToString returns Code,
        /// so a control that shows the object itself displays the code.
        /// </summary>
        public class DataGridItem
        {
            public long id { get; set; }
            public string Code { get; set; }
            public DateTime? DateBegin { get; set; }
            public DateTime? DateEnd { get; set; }
            public string PlatCatList { get; set; }
            public override string ToString()
            {
                return Code;
            }
        }

    }


}
