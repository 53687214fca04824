/*
 * Shows the payment categories of one settlement period in a grid, opens an edit dialog for the
 * selected row and, when used as a picker, hands the chosen ID back. The combo box index drives
 * the query: setting ComboxItem reloads ItemsGrid through PreLoad and then, in an action queued on
 * the UI dispatcher, selects the first row. When the edit dialog closes, its callback runs
 * SelectRow, which reloads the list, reselects the row at the kept Index and scrolls the grid to
 * it. The chosen category is passed on through the static Transport class.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class PlatCategoryFrmViewModel : ViewModelBase
    {
        IDialogService _dialogService;
        Avalonia.Controls.Window _mainWindow;
        public ReactiveCommand<Unit, Unit> ShowEdit { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public Action CloseAction { get; set; }
        private int _Index;/*- в таблице (используется чтоб не слетала позиция курсора)*/
        private Logging log = new Logging();
        public Avalonia.Controls.DataGrid grid = new(); /*Для градусника в таблице*/
        private ObservableCollection<PlatCategory> _ItemsGrid = new ObservableCollection<PlatCategory>();/*Список для построения таблицы */
        private PlatCategory _SelectedItemGrid;/*Выделенный элемент таблицы*/
        private int _ComboxItem;/* Номер фильтра для таблички*/
        private bool _isSaveBtn = true;/* видимость кнопки выбор*/

        public PlatCategoryFrmViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                PreLoad();

                // When IsMainWindow.isMainWindow is set, isSaveBtn is switched off, so the window
                // only browses categories and hands nothing back.
                if (IsMainWindow.isMainWindow)
                {
                    isSaveBtn = false;
                }
                // Queued on the UI thread so that the first row is selected only after the grid
                // has taken the freshly loaded items; with an empty list nothing is selected and
                // Index stays 0.
                Dispatcher.UIThread.InvokeAsync(() =>
                {

                    if (ItemsGrid.Count() > 0)
                    {

                        SelectedItemGrid = ItemsGrid.First();
                        Index = ItemsGrid.IndexOf(SelectedItemGrid);
                    }

                }, DispatcherPriority.Default);


                if (_mainWindow != null)
                {

                    // SelectRow scrolls the grid named Table1; if this lookup returns null, the
                    // scroll is skipped.
                    grid = _mainWindow.FindControl<Avalonia.Controls.DataGrid>("Table1");

                }

                // The commands are created after the load and the lookup; if anything above
                // throws, the catch only logs it and both commands stay null.
                ShowEdit = ReactiveCommand.Create(ShowEdit_Click);
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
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

        /// <summary>
        /// Picker result: stores the selected category's ID in Transport.TrasnportID and closes the
        /// window; with no row selected it returns and the window stays open.
        /// </summary>
        public void SaveBtn_Click()
        {
            if (SelectedItemGrid == null) { return; }
            Transport.TrasnportID = (int)SelectedItemGrid.ID;
            _mainWindow.Close();

        }



        public void PreLoad()
        {
            try
            {
                // Cleared first, so a failed query leaves an empty grid rather than the rows of
                // the previously chosen period.
                ItemsGrid.Clear();
                // Maps the zero-based combo index to the period ID used as the filter: index 0
                // queries PlatCategoryRaschPerID 1, and index 2 queries 3.
                long id = (long)(ComboxItem + 1);
                // A new context for each load means each reload reads the current database rows,
                // including values the edit dialog has saved.
                var Items = new pu6Entities().PlatCategory.Where(x => x.PlatCategoryRaschPerID == id).ToList();


                foreach (PlatCategory item in Items)
                {
                    PlatCategory Grid = new PlatCategory();
                    Grid.ID = item.ID;
                    Grid.Code = item.Code;
                    Grid.Name = item.Name;
                    Grid.DateBegin = item.DateBegin;
                    Grid.DateEnd = item.DateEnd;
                    ItemsGrid.Add(item);
                }
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }

        /// <summary>
        /// Reloads the current period and reselects the row at index; index must still fall inside
        /// the reloaded list, or the indexer throws inside the queued action.
        /// </summary>
        public void SelectRow(int index)
        {

            PreLoad();
            // таблица строится не мгновенно, нужно проверить наполнение и только тогда выделять курсор
            Dispatcher.UIThread.InvokeAsync(() =>
            {

                if (ItemsGrid.Count() > 0)
                {
                    Index = index;
                    SelectedItemGrid = ItemsGrid[Index];

                    if (SelectedItemGrid != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedItemGrid, null);
                    }
                }
          
            }, DispatcherPriority.Default);

        }
        /// <summary>
        /// Hands the selected row's ID to the edit dialog through Transport.ID; an ID of 0 leaves
        /// the previous Transport.ID in place. With no row selected, reading the ID throws, the
        /// catch logs it and no dialog opens.
        /// </summary>
        public void ShowEdit_Click()
        {
            try
            {
                long id = SelectedItemGrid.ID;
                if (id != 0) { Transport.ID = id; }

                _dialogService.ShowDialog_PlatCategoryFrmEdit(_mainWindow, () =>
                {


                    // Runs when the dialog closes: reloads the list and puts the cursor back on
                    // the row that was being edited.
                    SelectRow(Index);
                });
            }
            catch (Exception ex)
            {

                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }
        public ObservableCollection<PlatCategory> ItemsGrid
        {
            get { return _ItemsGrid; }
            set
            {
                _ItemsGrid = value;
                OnPropertyChanged("ItemsGrid");
            }
        }
        public PlatCategory SelectedItemGrid
        {
            get { return _SelectedItemGrid; }
            set
            {
                // Assigning the row that is already selected raises no notification.
                if (_SelectedItemGrid != value)
                {
                    _SelectedItemGrid = value;

                    OnPropertyChanged("SelectedItemGrid");
                }
            }
        }

        public int ComboxItem
        {
            get { return _ComboxItem; }
            set
            {
                _ComboxItem = value;

                OnPropertyChanged("ComboxItem");
                // Changing the filter reloads the grid at once, then selects the new list's first
                // row; if the new list is empty, the old selection stays.
                PreLoad();


                Dispatcher.UIThread.InvokeAsync(() =>
                {

                    if (ItemsGrid.Count() > 0)
                    {

                        SelectedItemGrid = ItemsGrid.First();
                        Index = ItemsGrid.IndexOf(SelectedItemGrid);
                    }

                }, DispatcherPriority.Default);
            }
        }

        public bool isSaveBtn
        {
            get { return _isSaveBtn; }
            set
            {
                _isSaveBtn = value;
                OnPropertyChanged("isSaveBtn");
            }
        }
    }
}
