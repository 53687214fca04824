/*
 * Lists all DictionaryKY rows in an observable grid and supports adding, editing, deleting,
 * refreshing and picking a row. dataGrid_upd rebuilds DataGrid from a fresh context each time it
 * runs. The add and edit buttons open the KYEdit dialog with a callback that reloads the list and
 * reselects a row: the last row after an add, the same position after an edit. Selection changes
 * after a reload are queued on the UI thread, so SelectedDataGrid and Index are set after the new
 * items are in place.
 */
using System;
using Avalonia.Controls;
using System.Reflection;
using ReactiveUI;
using PU.Services;
using System.Reactive;
using Avalonia.Threading;
using PU.Classes;
using System.Collections.ObjectModel;
using PU.Models;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Converters;

namespace PU.ViewModels {
	public class KYFrmViewModel : ViewModelBase {
		public string Action { get; set; }
		public Action CloseAction { get; set; }
		public ReactiveCommand<Unit, Unit> SltBtn { get; }
		public ReactiveCommand<Unit, Unit> addBtn { get; }
		public ReactiveCommand<Unit, Unit> editBtn { get; }
		public ReactiveCommand<Unit, Unit> delBtn { get; }
		public ReactiveCommand<Unit, Unit> syncBtn { get; }
		private pu6Entities db = new pu6Entities();
		private IDialogService _dialogService;
		private Window _mainWindow;
		/// <summary>
		/// When a window is given, this is replaced by its Table1 control, which the reselect code
		/// scrolls to the chosen row.
		/// </summary>
		public DataGrid grid = new DataGrid();
		private Logging log = new Logging();
		private int _Index;
		private bool _visible = true;
		private bool _visible2 = true;
		public KYFrmViewModel (Window mainWindow) {
			try {
				_mainWindow = mainWindow;
				_dialogService = new DialogService ();
				SltBtn = ReactiveCommand.Create (SltBtn_Click);
				addBtn = ReactiveCommand.Create (addBtn_Click);
				editBtn = ReactiveCommand.Create (editBtn_Click);
				delBtn = ReactiveCommand.Create (delBtn_Click);
				syncBtn = ReactiveCommand.Create (syncBtn_Click);
				KYFrm_Load();
				
				// The flags visible and visible2 are always set to opposite values, chosen by the
				// shared IsMainWindow flag.
				if (IsMainWindow.isMainWindow) {
					visible = false;
					visible2 = true;
				} else if (!IsMainWindow.isMainWindow) {
					visible = true;
					visible2 = false;
				}
				// Queued on the UI thread so that the first row is selected after the grid has its
				// items.
				Dispatcher.UIThread.InvokeAsync (() => {
					if (DataGrid.Count () > 0) {
						SelectedDataGrid = DataGrid.First ();
						Index = DataGrid.IndexOf (SelectedDataGrid);
					}
				}, DispatcherPriority.Normal);
				if (_mainWindow != null) {
                   grid = _mainWindow.FindControl<DataGrid>("Table1");
                }
			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
			}
		}
		public bool visible {
			get {
            	return _visible;
        	}
        	set {
            	_visible = value;
            	OnPropertyChanged("visible");
        	}
		}
		public int Index {
			get {
            	return _Index;
        	}
        	set {
            	_Index = value;
            	OnPropertyChanged("Index");
        	}
        }
        public bool visible2 {
			get {
            	return _visible2;
        	}
        	set {
            	_visible2 = value;
            	OnPropertyChanged("visible2");
        	}
		}
		public void SltBtn_Click () {
			try {
				// If nothing is selected, reading the ID throws, the exception is logged, and
				// CloseAction is not called.
				Zp_EDit_ID.DictionaryKYID = _SelectedDataGrid.ID;
				// The chosen ID and the save flag are left in static members before the window
				// closes.
				FormsOptions.isSaveBtn = true;
				CloseAction();
			} catch (Exception ex) {
				log.LogError (GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}
		private void KYFrm_Load () {
			dataGrid_upd ();
		}

		/// <summary>
		/// The index argument is not read; after reloading, this always selects the last row.
		/// </summary>
		public void SelectRow(int index) {
			dataGrid_upd ();
			Dispatcher.UIThread.InvokeAsync (() => {
				if (DataGrid.Count () > 0) {
					SelectedDataGrid = DataGrid.Last ();
					Index = DataGrid.IndexOf (SelectedDataGrid);
					if (SelectedDataGrid != null && grid != null) {
					   grid.ScrollIntoView(SelectedDataGrid, null);
					}
				}
			}, DispatcherPriority.Normal);
		}
		private void addBtn_Click () {
			// Passed as the dialog callback, so the list reloads after the edit window is used.
			_dialogService.ShowDialog_KYEdit (_mainWindow, () => SelectRow(Index) ,"add");
		}
		public void SelectRow2(int index) {
			dataGrid_upd ();
			Dispatcher.UIThread.InvokeAsync (() => {
				if (DataGrid.Count () > 0) {
					// Reselects by position, so the same row index is shown after the list is
					// rebuilt.
					Index = index;
					SelectedDataGrid = DataGrid[Index];
					if (SelectedDataGrid != null && grid != null) {
					   grid.ScrollIntoView(SelectedDataGrid, null);
					}
				}
			}, DispatcherPriority.Normal);
		}
		public void editBtn_Click () {
			if(SelectedDataGrid != null){
				// The edit dialog reads this ID in its constructor and resets it to 0.
				Transport.ID = SelectedDataGrid.ID;
				// The lambda reads Index when the callback runs, not when the dialog opens.
				_dialogService.ShowDialog_KYEdit (_mainWindow, () => SelectRow2(Index) ,"edit");
				
			}
		}
		private void delBtn_Click () {
			try {
				if (SelectedDataGrid != null) {
					// The position is captured before the reload. The previous row is then
					// selected: deleting row 3 selects row 2, and deleting row 0 gives -1, which
					// is clamped to 0.
					int I = Index;
					// The deletion goes through the field context, while the reload below reads
					// from a new context.
					db.DictionaryKY.Remove (db.DictionaryKY.Where (x => x.ID == _SelectedDataGrid.ID).FirstOrDefault ());
					db.SaveChanges ();
					dataGrid_upd ();
					Dispatcher.UIThread.InvokeAsync (() => {
						if (DataGrid.Count () > 0) {
							Index = I-1;
							if (Index < 0) {
								Index = 0;
							}
							SelectedDataGrid = DataGrid[Index];
							if (SelectedDataGrid != null && grid != null) {
								grid.ScrollIntoView(SelectedDataGrid, null);
							}
						}
					}, DispatcherPriority.Normal);
				}
			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
			}
		}
		private void syncBtn_Click () {
			dataGrid_upd();
		}
		private void dataGrid_upd () {
			try {
				DataGrid.Clear ();
				// This local context hides the field. A new context per refresh avoids getting
				// back entities the field context already tracks with older values.
				var db = new pu6Entities ();
				var items = db.DictionaryKY.ToList ();
				foreach (var bl in items) {
					// GroupName is shown as Proff and AKT as LawAct.
					GridModel m = new GridModel{ID = bl.ID, KY = bl.KY, Proff = bl.GroupName, Code = bl.Code, LawAct = bl.AKT };
					DataGrid.Add (m);
				}
			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
			}
		}

		/// <summary>
		/// Reloads clear and refill this same instance rather than replacing it, so the bound
		/// collection stays the same object.
		/// </summary>
		private ObservableCollection<GridModel> _DataGrid = new ObservableCollection<GridModel> ();

		public ObservableCollection<GridModel> DataGrid {
			get {
				return _DataGrid;
			}
			set {
				_DataGrid = value;
				OnPropertyChanged ("DataGrid");
			}
		}
		private GridModel _SelectedDataGrid;

		public GridModel SelectedDataGrid {
			get {
				return _SelectedDataGrid;
			}
			set {
				_SelectedDataGrid = value;
				OnPropertyChanged ("SelectedDataGrid");
			}
		}
		public class GridModel {
			public long ID { get; set; }
			public string Code { get; set; }
			public string KY { get; set; }
			public string Proff { get; set; }
		    public string LawAct { get; set; }
		}
	}
}
