/*
 * Shows KodVred_2 codes filtered by list number and by a text search. For the selected code, a
 * second grid lists the matching KodVred_3 rows. The CodeSeleted and TextCode setters each clear
 * both grids and call UpgradeGrid. The SelectedDataGridItem setter reloads the second grid through
 * dataGrid3_upd and queues selection of its first row. In main-window mode the grid loads
 * directly; otherwise CodeSeleted is taken from Transport.TrasnportID, and its setter does the
 * load.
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
	public class KodVredFrmViewModel : ViewModelBase {
		public long id { get; set; }
		public string Action { get; set; }
		public Action CloseAction { get; set; }
		public ReactiveCommand<Unit, Unit> SlcBtn { get; }
		private pu6Entities db = new pu6Entities();
		private List<KodVred_2> kodVredList2;
		private List<KodVred_3> kodVredList3;
		private IDialogService _dialogService;
		private Window _mainWindow;
		public DataGrid grid = new DataGrid();
		private Logging log = new Logging ();
		private int _Index;
		private int _Index2;
		private bool _visible = true;
		private bool _visible2 = true;
		public KodVredFrmViewModel (Window mainWindow) {
			try {
				_mainWindow = mainWindow;
				_dialogService = new DialogService ();
				
				kodVredList2 = db.KodVred_2.ToList ();
				kodVredList3 = db.KodVred_3.ToList ();
				SlcBtn = ReactiveCommand.Create (SlcBtn_Click);
				
				if (IsMainWindow.isMainWindow) {
					visible = false;
					visible2 = true;
					// CodeSeleted keeps its default of 0 here without running its setter, so the
					// grid is loaded directly; 0 maps to list 1 in UpgradeGrid.
					UpgradeGrid ();
				} else if (!IsMainWindow.isMainWindow) {
					visible = true;
					visible2 = false;
					// Assigning through the property runs the setter, which clears both grids and
					// loads the list.
					CodeSeleted = Transport.TrasnportID;
				}
				// Queued so the first code is selected once the grid is filled; that assignment
				// also fills the second grid.
				Dispatcher.UIThread.InvokeAsync (() => {
					if (DataGridItem.Count () > 0) {
						SelectedDataGridItem = DataGridItem.First ();
						Index = DataGridItem.IndexOf (SelectedDataGridItem);
					}
				}, DispatcherPriority.Normal);
				if (_mainWindow != null) {
                   grid = _mainWindow.FindControl<DataGrid>("Table1");
                }
			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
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
		public int Index2 {
			get {
            	return _Index2;
        	}
        	set {
            	_Index2 = value;
            	OnPropertyChanged("Index2");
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
        public bool visible2 {
			get {
            	return _visible2;
        	}
        	set {
            	_visible2 = value;
            	OnPropertyChanged("visible2");
        	}
        }
        public void SlcBtn_Click () {
			try {
				if (SelectedDataGridItem != null || SelectedDataGridItemDop != null) {
				// The selected code's ID and Code are stored in static members of Transport and
				// OUTFrmView before the window closes.
				Transport.ID = SelectedDataGridItem.ID;
				OUTFrmView.CodePosition = SelectedDataGridItem.Code;
				Transport.NameID = SelectedDataGridItem.Code;
				CloseAction ();
				}
			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
			}
		}
		public void UpgradeGrid () {
			try {
				// The list number is adjusted: CodeSeleted 0 becomes SpisokCode 1 and 1 becomes 2,
				// while other values pass unchanged (2 stays 2). A value outside 0 to 255 makes
				// byte.Parse throw; the exception is logged and the grid stays cleared.
				byte code = byte.Parse (CodeSeleted.ToString ());
				if (code == 0) {
					code = 1;
				}else if (code ==1 ) {
					code = 2;
				}
				var items2 = db.KodVred_2.Where (x => x.SpisokCode == code).ToList ();
				// The text filter runs in memory after the query and uses string.Contains, which
				// is a case-sensitive substring match.
				if (!string.IsNullOrEmpty(TextCode)) {
					items2 = items2.Where(x => x.Code.Contains(TextCode)).ToList();
				}
				// Rows are only appended here, so callers that reload clear DataGridItem first;
				// the setters do.
				if (items2.Count () == 0) {
					DataGridItem.Clear ();
				}
				foreach (var s in items2) {
			  	  DataGridItemModel item = new DataGridItemModel { ID = s.ID, Code = s.Code, Name = s.Name, RazdelCode = s.RazdelCode };
			   	  DataGridItem.Add(item);
			   	}
			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
			}
		}
		private void dataGrid3_upd () {
			try {
				DataGridItemDop.Clear ();
				if (SelectedDataGridItem != null) {
					string str = SelectedDataGridItem.Code;
					// Dependent rows are those KodVred_3 entries whose Code equals the selected
					// code exactly.
					var items3 = db.KodVred_3.Where (x => x.Code == str).ToList ();
					if (DataGridItem.Count > 0 && items3 != null ) {
						foreach (var i in items3) {
							DataGridItemModelDop item = new DataGridItemModelDop {ID = i.ID, DopProf = i.Name};
							DataGridItemDop.Add(item);
						}
					}
				}

			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
			}
		}
		public class DataGridItemModel {
			public long ID {get; set;}
			public string Code {get; set;}
            public string Name {get; set;}
            public string RazdelCode {get; set;}
            public string StajOsn {get; set;}
            public string StajLgot {get; set;}
		}
		public class DataGridItemModelDop {
			public long ID {get; set;}
			public string DopProf {get; set;}
		}
		private ObservableCollection<DataGridItemModel> _DataGridItem = new ObservableCollection<DataGridItemModel>();
        public ObservableCollection<DataGridItemModel> DataGridItem {
            get {
                return _DataGridItem;
            }
            set {
                _DataGridItem = value;
                OnPropertyChanged("DataGridItem");
            }
        }
        private ObservableCollection<DataGridItemModelDop> _DataGridItemDop = new ObservableCollection<DataGridItemModelDop>();
        public ObservableCollection<DataGridItemModelDop> DataGridItemDop {
            get {
                return _DataGridItemDop;
            }
            set {
                _DataGridItemDop = value;
                OnPropertyChanged("DataGridItemDop");
            }
        }
        private DataGridItemModel _SelectedDataGridItem;
        public DataGridItemModel SelectedDataGridItem {
            get {
                return _SelectedDataGridItem;
            }
            set {
                _SelectedDataGridItem = value;
                OnPropertyChanged("SelectedDataGridItem");
                // The dependent grid reloads at once on every selection change, and its first row
                // is selected on the UI thread afterwards.
                dataGrid3_upd ();
				Dispatcher.UIThread.InvokeAsync (() => {
					if (DataGridItemDop.Count () > 0) {
						SelectedDataGridItemDop = DataGridItemDop.First ();
						Index2 = DataGridItemDop.IndexOf (SelectedDataGridItemDop);
					}
				}, DispatcherPriority.Normal);
            }
        }
        private DataGridItemModelDop _SelectedDataGridItemDop;
        public DataGridItemModelDop SelectedDataGridItemDop {
            get {
                return _SelectedDataGridItemDop;
            }
            set {
                _SelectedDataGridItemDop = value;
                OnPropertyChanged("SelectedDataGridItemDop");
            }
        }
        private string _TextCode;
		public string TextCode {
			get {
                return _TextCode;
            }
            set {
            	_TextCode = value;
            	OnPropertyChanged("TextCode");
            	// Every change to the search text clears both grids and queries the database
            	// again.
            	DataGridItemDop.Clear();
            	DataGridItem.Clear();
            	UpgradeGrid();
        	}
		}
		private int _CodeSeleted;
		public int CodeSeleted {
			get {
                return _CodeSeleted;
            }
            set {
            	_CodeSeleted = value;
            	OnPropertyChanged("CodeSeleted");
            	// Changing the list number also clears both grids and reloads them from the
            	// database.
            	DataGridItemDop.Clear();
            	DataGridItem.Clear();
            	UpgradeGrid();
        	}
		}
	}
}
