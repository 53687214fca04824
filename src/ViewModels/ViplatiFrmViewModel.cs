/*
 * Drives a list window for the DictionaryViplati table. Rows are read through a new pu6Entities
 * context into DataGridItem, and commands let the user reload, add, edit, delete or choose a row.
 * Add and edit pass the target ID to the edit dialog through the static Transport.ID; the dialog's
 * callback reloads the list and reselects a row. Delete waits for a Yes/No box whose answer
 * arrives in MessageOptions.Choise. Choose copies the row into the static DictionariesModel fields
 * and calls CloseAction. After each reload, the row selection is posted to the UI dispatcher, and
 * the grid named Table1 is scrolled to it when found.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using PU.Services;
using PU.Models;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Runtime.CompilerServices;
using System.IO;
using System.Xml.Serialization;
using Avalonia.Media;
using System.Reflection;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using PU.Classes;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace PU.ViewModels
{
    public class ViplatiFrmViewModel : ViewModelBase
    {
        private Logging log = new Logging();
        private IDialogService _dialogService;
        private Window _mainWindow;

        public string Action { get; set; }

        public Action CloseAction { get; set; }

        /// <summary>
        /// Mirrors the position of SelectedDataGridItem in DataGridItem; the refresh methods always
        /// set both together.
        /// </summary>
        private int _Index;

        
        public ReactiveCommand<Unit, Unit> chooseBtn { get; }
        public ReactiveCommand<Unit, Unit> syncBtn { get; }
        public ReactiveCommand<Unit, Unit> addBtn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }
        public ReactiveCommand<Unit, Unit> editBtn { get; }

        /// <summary>
        /// Starts as a detached grid and is replaced in the constructor by the window's Table1
        /// control. FindControl can return null, which is why each scroll step checks it first.
        /// </summary>
        public DataGrid grid = new DataGrid();

        private bool _visible = true;

        /// <summary>
        /// Plain row copied from a DictionaryViplati entity, so the grid holds values detached from
        /// the short-lived context that read them.
        /// </summary>
        public class DataGridItemModel
        {
            public long ID { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public string CodeFull { get; set; }
        }

        private ObservableCollection<DataGridItemModel> _DataGridItem = new ObservableCollection<DataGridItemModel>();
        private DataGridItemModel _SelectedDataGridItem;
        public ViplatiFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                //Button
                chooseBtn = ReactiveCommand.Create(chooseBtn_Click);
                syncBtn = ReactiveCommand.Create(syncBtn_Click);
                addBtn = ReactiveCommand.Create(addBtn_Click);
                delBtn = ReactiveCommand.Create(delBtn_Click);
                editBtn = ReactiveCommand.Create(editBtn_Click);
                // The list is filled before the selection step below, which reads it.
                dataGrid_upd();
                //добавляем кнопки при открытии в качестве гл. формы
                if (IsMainWindow.isMainWindow)
                {
                    visible = false;
                    visible2 = true;
                }
                else if (!IsMainWindow.isMainWindow)
                {
                    visible = true;
                    visible2 = false;
                }

                // Selecting the first row goes through the UI dispatcher at Normal priority. An
                // empty table leaves nothing selected and Index at 0.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (DataGridItem.Count() > 0)
                    {
                        SelectedDataGridItem = DataGridItem.First();
                        Index = DataGridItem.IndexOf(SelectedDataGridItem);

                    }
                }, DispatcherPriority.Normal);

                if (_mainWindow != null)
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                return;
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

        /// <summary>
        /// Does nothing without a selection. Otherwise it publishes ID, Code and Name (not
        /// CodeFull) through DictionariesModel, then closes the form, so CloseAction must already
        /// be assigned.
        /// </summary>
        public void chooseBtn_Click()
        {
            if (SelectedDataGridItem == null)
                return;

            DictionariesModel.ID = SelectedDataGridItem.ID;
            DictionariesModel.ITEM1 = SelectedDataGridItem.Code;
            DictionariesModel.ITEM2 = SelectedDataGridItem.Name;

            CloseAction();
        }

        public bool visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
                OnPropertyChanged(nameof(visible));
            }
        }

        private bool _visible2 = true;
        public bool visible2
        {
            get
            {
                return _visible2;
            }
            set
            {
                _visible2 = value;
                OnPropertyChanged(nameof(visible2));
            }
        }

        
        private void syncBtn_Click()
        {
            dataGrid_upd();
        }

        /// <summary>
        /// Reloads, then selects the last row of the freshly read list and scrolls the grid to it.
        /// Row order is whatever the query returned. This is the add dialog's completion callback.
        /// </summary>
        public void SelectRow(int index)
        {
            dataGrid_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGridItem.Count() > 0)
                {
                    SelectedDataGridItem = DataGridItem.Last();
                    Index = DataGridItem.IndexOf(SelectedDataGridItem);
                    if (SelectedDataGridItem != null)
                    {
                        if (grid != null)
                            grid.ScrollIntoView(SelectedDataGridItem, null);
                    }
                }

            }, DispatcherPriority.Normal);
        }

        private void addBtn_Click()
        {
            Action = "add";
            // The edit window loads the row whose ID is in Transport.ID, so a new row starts with
            // none rather than the one edited last.
            Transport.ID = 0;

            // The lambda is handed to the dialog service as its completion callback; it reloads
            // the grid and selects the last row.
            _dialogService.ShowDialog_ViplataEdit(_mainWindow,() =>
            {
                SelectRow(Index);
            });
        }

        /// <summary>
        /// Asks for confirmation only when a row is selected. The actual delete happens in
        /// afterDelBtn_Click, which is passed as the message box callback.
        /// </summary>
        private void delBtn_Click()
        {
            if (SelectedDataGridItem != null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Уверены что хотите удалить текущую запись?", "YesNo", afterDelBtn_Click);
                return;
            }
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для удаления!", "Ok", null);
        }

        private void afterDelBtn_Click()
        {
            // MessageOptions.Choise holds the answer from the Yes/No box just shown; No simply
            // returns.
            if (MessageOptions.Choise)
            {
                try
                {
                    // The old position is saved before the reload so the selection can move to the
                    // row above the deleted one. Example: deleting the row at index 3 selects
                    // index 2; deleting index 0 clamps to 0, the new first row.
                    int st = Index;

                    // A fresh context finds the entity by the selected ID, removes it and saves.
                    // Any exception from these steps is logged and shown as a deletion error.
                    pu6Entities context = new pu6Entities();

                    context.DictionaryViplati.Remove(context.DictionaryViplati.FirstOrDefault(x => x.ID == SelectedDataGridItem.ID));
                    context.SaveChanges();

                    dataGrid_upd();

                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (DataGridItem.Count() > 0)
                        {
                            Index = st - 1;
                            if (Index < 0)
                            {
                                Index = 0;
                            }
                            SelectedDataGridItem = DataGridItem[Index];
                            if (SelectedDataGridItem != null)
                            {
                                if (grid != null)
                                    grid.ScrollIntoView(SelectedDataGridItem, null);
                            }
                        }

                    }, DispatcherPriority.Normal);
                }
                catch (Exception ex)
                {
                    log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При удалении данных произошла ошибка!", "Ok", null);
                    return;
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Used after an edit: reloads and reselects the row at the given position, so the edited
        /// record stays highlighted if the order is unchanged.
        /// </summary>
        public void SelectRow2(int index)
        {
            dataGrid_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataGridItem.Count() > 0)
                {
                    Index = index;
                    SelectedDataGridItem = DataGridItem[Index];
                    if (SelectedDataGridItem != null)
                    {
                        if (grid != null)
                            grid.ScrollIntoView(SelectedDataGridItem, null);
                    }
                }

            }, DispatcherPriority.Normal);
        }

        public void editBtn_Click()
        {
            if (SelectedDataGridItem != null)
            {
                Action = "edit";
                // The edit dialog learns which record to load through the static Transport.ID, and
                // its callback restores the same position with SelectRow2.
                Transport.ID = SelectedDataGridItem.ID;

                _dialogService.ShowDialog_ViplataEdit(_mainWindow,() =>
                {
                    SelectRow2(Index);
                });
                return;
            }
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Выберите строку для редактирования!", "Ok", null);
        }

        /// <summary>
        /// Clears the bound collection in place rather than replacing it, then copies every
        /// DictionaryViplati row from a new context. Because the clear comes first, a failed query
        /// leaves the grid empty or partly filled, and the error is only logged.
        /// </summary>
        private void dataGrid_upd()
        {
            try
            {
                DataGridItem.Clear();

                IEnumerable<DictionaryViplati> mass = new pu6Entities().DictionaryViplati.ToList();
                foreach (DictionaryViplati obj in mass)
                {
                    DataGridItemModel P = new DataGridItemModel()
                    {
                        ID = obj.ID,
                        Code = obj.Code,
                        Name = obj.Name,
                        CodeFull = obj.CodeFull
                    };
                    DataGridItem.Add(P);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                return;
            }
        }

        /// <summary>
        /// The constructor and dataGrid_upd change this collection in place. Assigning a new
        /// collection through the setter also raises a change notification.
        /// </summary>
        public ObservableCollection<DataGridItemModel> DataGridItem
        {
            get => _DataGridItem;
            set
            {
                _DataGridItem = value;
                OnPropertyChanged(nameof(DataGridItem));
            }
        }

        public DataGridItemModel SelectedDataGridItem
        {
            get => _SelectedDataGridItem;
            set
            {
                _SelectedDataGridItem = value;
                OnPropertyChanged(nameof(SelectedDataGridItem));
            }
        }
    }
}
