/*
 * Lists Dolgn rows as ID/Name copies and lets the user add, rename, delete or pick one. The
 * constructor creates three commands and sets visibility from IsMainWindow.isMainWindow and
 * IsMainWindow.fromStaff. It then calls LoadForm and queues selection of the first row. Add_Btn
 * inserts a row named from TextBox, or, when TextBox is empty, saves the name edited on the
 * selected row. Del_Btn deletes the selected row. CheckEdit publishes the selected name and ID
 * through static fields and calls CloseAction, which the owner must set first. All reads and
 * writes share the instance's db context, so after a failed save the catch blocks call Remove or
 * Attach on that context to deal with the entity.
 */
using Avalonia.Controls;
using ReactiveUI;
using System;
using System.Reflection;
using System.Reactive;
using PU.Services;
using PU.Models;
using DynamicData;
using System.Collections.ObjectModel;
using System.Linq;
using PU.Classes;
using Avalonia.Threading;

namespace PU.ViewModels
{
    public class DolgnFrmEditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        public long id { get; set; }
        public string Action { get; set; }
        public Action CloseAction { get; set; }
        /// <summary>
        /// Kept for the life of the form, so entities loaded by LoadForm or the commands stay
        /// tracked between commands.
        /// </summary>
        private Models.pu6Entities db = new pu6Entities();
        private Services.Logging log = new Services.Logging();
        private Window _mainWindow;
        private bool _visible = true;
        private bool _visible2 = true;
        private int _Index;
        private string _TextBox;
        private Dolgn _SelectedItems;
        public ReactiveCommand<Unit, Unit> CheckEdit { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        /// <summary>
        /// Holds fresh, untracked Dolgn copies made by LoadForm, not the entities tracked by db;
        /// edits in the grid change only these copies.
        /// </summary>
        private ObservableCollection<Dolgn> _Grid = new ObservableCollection<Dolgn>();
        public bool visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                OnPropertyChanged("visible");
            }
        }
        public DolgnFrmEditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
                Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
                CheckEdit = ReactiveCommand.Create(CheckEdit_Click);
                // Three cases: main window opened from staff shows both parts, main window
                // otherwise hides visible, and any other opener shows both. visible2 is true in
                // every branch.
                if (IsMainWindow.isMainWindow && IsMainWindow.fromStaff)
                {
                    this.visible = true;
                    this.visible2 = true;
                }
                else if (IsMainWindow.isMainWindow)
                {
                    this.visible = false;
                    this.visible2 = true;
                }
                else
                {
                    this.visible = true;
                    this.visible2 = true;
                }
                LoadForm();
                // Runs after the constructor returns when built on the UI thread; with no rows
                // nothing is selected.
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (Grid.Count() > 0)
                    {
                        SelectedItems = Grid.First();
                        Index = Grid.IndexOf(SelectedItems);
                    }
                }, Avalonia.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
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
        public bool visible2
        {
            get { return _visible2; }
            set
            {
                _visible2 = value;
                OnPropertyChanged("visible2");
            }
        }
        /// <summary>
        /// Copies only ID and Name into new objects, so Add_Btn_Click has to copy a renamed value
        /// back to the tracked entity by ID. A failed query leaves Grid empty and is logged.
        /// </summary>
        public void LoadForm()
        {
            try
            {
                this.Grid.Clear();
                System.Collections.Generic.List<Models.Dolgn> list = db.Dolgn.ToList();
                foreach (Models.Dolgn item in list)
                {
                    Dolgn dataGridItem = new Dolgn();
                    dataGridItem.ID = item.ID;
                    dataGridItem.Name = item.Name;
                    this.Grid.Add(dataGridItem);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
               
        public void Add_Btn_Click()
        {
            try
            {
                // An empty or null TextBox selects rename mode: the name typed on the selected
                // grid copy is written to the tracked entity with the same ID. With no selection,
                // reading SelectedItems.ID throws and the outer catch logs it.
                if (this.TextBox == "" || this.TextBox == null)
                {
                    var pU = db.Dolgn.FirstOrDefault(x => x.ID == this.SelectedItems.ID);
                    if (pU != null)
                    {
                        pU.Name = this.SelectedItems.Name;
                        db.SaveChanges();
                    }
                    // Grid is not reloaded in this branch; the selection moves to the last row,
                    // not to the renamed one.
                    Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (Grid.Count() > 0)
                        {
                            SelectedItems = Grid.Last();
                            Index = Grid.IndexOf(SelectedItems);
                        }
                    }, Avalonia.Threading.DispatcherPriority.Normal);
                }
                else if (this.TextBox != "" || this.TextBox != null)
                {
                    // Only Name is set on the new entity.
                    var pU = new Dolgn {Name = this.TextBox};
                    db.Dolgn.Add(pU);
                    try
                    {
                        db.SaveChanges();
                        // Clearing TextBox switches the next Add click back to rename mode.
                        this.TextBox = "";
                        // The query has no ordering, so the queued step selects whichever row the
                        // reload returns last and treats it as the new row.
                        LoadForm();
                        Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            if (Grid.Count() > 0)
                            {
                                SelectedItems = Grid.Last();
                                Index = Grid.IndexOf(SelectedItems);
                            }
                        }, Avalonia.Threading.DispatcherPriority.Normal);
                    }
                    catch (Exception ex)
                    {
                        // Removing an entity that was added but not saved takes it back out of the
                        // shared context, so a later SaveChanges on db does not try to insert it
                        // again.
                        db.Dolgn.Remove(pU);
                        log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Does nothing without a selection. The selected Name goes to OsnFrmView.OsnID and the ID
        /// to Transport.ID before CloseAction runs. If CloseAction was never set, calling it throws
        /// and the error is logged.
        /// </summary>
        public void CheckEdit_Click()
        {
            try
            {
                if (this.SelectedItems != null)
                {
                    OsnFrmView.OsnID = this.SelectedItems.Name;
                    Classes.Transport.ID = this.SelectedItems.ID;
                    CloseAction();
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Finds the tracked entity by the selected copy's ID, deletes it and reloads Grid. If no
        /// entity matches, Remove receives null and throws, and the outer catch logs it.
        /// </summary>
        private void Del_Btn_Click()
        {
            try
            {
                if (this.SelectedItems != null)
                {
                    var pU = this.db.Dolgn.Where(x => x.ID == this.SelectedItems.ID).FirstOrDefault();
                    this.db.Dolgn.Remove(pU);
                    try
                    {
                        db.SaveChanges();
                        this.LoadForm();
                    }
                    catch (Exception ex)
                    {
                        // After a failed save the entity is attached again to the shared context
                        // and the error is logged; Grid is not reloaded.
                        this.db.Dolgn.Attach(pU);
                        log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Also acts as the mode switch for Add_Btn_Click: empty or null means rename, any text
        /// means insert.
        /// </summary>
        public string TextBox
        {
            get { return _TextBox; }
            set
            {
                _TextBox = value;
                OnPropertyChanged("TextBox");
            }
        }
        public ObservableCollection<Dolgn> Grid
        {
            get { return _Grid; }
            set
            {
                _Grid = value;
                OnPropertyChanged("Grid");
            }
        }
        public Dolgn SelectedItems
        {
            get { return _SelectedItems; }
            set
            {
                _SelectedItems = value;
                OnPropertyChanged("SelectedItems");
            }
        }
    }
}
