/*
 * Adds or edits one MROT row (year, Mrot value and tax base), depending on whether Action is "add"
 * or "edit". Load runs from the constructor and, for an edit, reads the row whose ID is
 * Transport.TrasnportID into the bound properties. saveBtn_Click writes the properties back and
 * closes the window on success. Errors are logged, and save errors are also shown in a message
 * box. With any other Action value, neither load nor save does anything.
 */
using System;
using Avalonia.Controls;
using System.Reflection;
using ReactiveUI;
using PU.Services;
using System.Reactive;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using System.Linq;
using System.Linq.Expressions;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Converters;

namespace PU.ViewModels {
	public class MROTEditViewModel : ViewModelBase {
		public long id { get; set; }
		public string Action { get; set; }
		public Action CloseAction { get; set; }
		public ReactiveCommand<Unit, Unit> saveBtn { get; }
		/// <summary>
		/// For "add" this stays a new, unsaved instance and is not used by the save.
		/// </summary>
		public MROT mrot = new MROT ();
		private decimal _nalogNum;
		private decimal _mrotNum;
		private pu6Entities db = new pu6Entities();
		private IDialogService _dialogService;
		private Window _mainWindow;
		private Logging log = new Logging ();
		public MROTEditViewModel (Window mainWindow, string action = "") {
			try {
				_mainWindow = mainWindow;
				_dialogService = new DialogService ();
				saveBtn = ReactiveCommand.Create (saveBtn_Click);
				Action = action;
				Load ();
			} catch (Exception ex) {
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}
		private void Load () {
			try {
				switch (Action) {
					case "add":
					break;
					case "edit":
						// When no row matches, mrot becomes null and reading mrot.Year throws. The
						// error is logged and the fields keep their defaults.
						mrot = db.MROT.Where (x => x.ID == Transport.TrasnportID).FirstOrDefault ();
						yearNum = mrot.Year;
						nalogNum = mrot.NalogBase;
						mrotNum = mrot.Mrot;
						break;
				}
			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
			}
		}
		public void saveBtn_Click() {
			try {
				switch (Action) {
					case "add":
						MROT model = new MROT{Year = yearNum, Mrot = mrotNum, NalogBase = nalogNum};
						db.MROT.Add(model);
						// If the save fails, the added model is removed from the context before
						// rethrowing, so a retry adds only one new row. The window then stays
						// open.
						try {
							db.SaveChanges();
						} catch {
							db.MROT.Remove(model);
							throw;
						}
						_mainWindow.Close ();
						break;
					case "edit":
						mrot.Year = yearNum;
						mrot.Mrot = mrotNum;
						mrot.NalogBase = nalogNum;
						db.SaveChanges();
						_mainWindow.Close ();
						break;
				}
			} catch (Exception ex) {
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
				_dialogService.ShowDialog_MessageBox(_mainWindow, "При сохранении данных произошла ошибка!", ex.ToString(), "Ok");
			}
		}
		/// <summary>
		/// Starting year shown for a new record until the user changes it.
		/// </summary>
		private short _yearNum = 2014;
		public short yearNum {
			get {
            	return _yearNum;
        	}
        	set {
            	_yearNum = value;
            	OnPropertyChanged("yearNum");
        	}
		}
		public decimal nalogNum {
			get {
            	return _nalogNum;
        	}
        	set {
            	_nalogNum = value;
            	OnPropertyChanged("nalogNum");
        	}
		}
		public decimal mrotNum {
			get {
            	return _mrotNum;
        	}
        	set {
            	_mrotNum = value;
            	OnPropertyChanged("mrotNum");
        	}
		}

	}
}
