/*
 * Edits an existing DictionaryKY record, or creates a new one, through four bound text properties.
 * The constructor looks up the record whose ID is in Transport.ID and copies its fields into the
 * text properties. It then sets Transport.ID back to 0. saveBtn_Click writes the text back into
 * the tracked entity, or adds a new entity when no record was found, saves through the same
 * context and closes the window. Failures are logged; save failures are also shown in a message
 * box.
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
	public class KYEditViewModel : ViewModelBase {
		public long id { get; set; }
		public string Action { get; set; }
		public Action CloseAction { get; set; }
		public ReactiveCommand<Unit, Unit> saveBtn { get; }
		public ReactiveCommand<Unit, Unit> cancelBtn { get; }
		public DictionaryKY ky { get; set; }
		/// <summary>
		/// One context serves the whole dialog, so the entity loaded in the constructor stays
		/// tracked until the save.
		/// </summary>
		private pu6Entities db = new pu6Entities();
		private IDialogService _dialogService;
		private Window _mainWindow;
		private Logging log = new Logging ();
		public KYEditViewModel (Window mainWindow, string action = "") {
			try {
				_mainWindow = mainWindow;
				_dialogService = new DialogService ();
				saveBtn = ReactiveCommand.Create (saveBtn_Click);
				cancelBtn = ReactiveCommand.Create (cancelBtn_Click);
				Action = action;
				// When Transport.ID matches no row, ky stays null and the save path inserts a new
				// record instead.
				ky = db.DictionaryKY.Where (x => x.ID == Transport.ID).FirstOrDefault ();
				if (ky != null) {
					codeTextBox = ky.Code;
					kyTextBox = ky.KY;
					groupTextBox = ky.GroupName;
					aktTextBox = ky.AKT;
				}
				// The ID is cleared after use, so another dialog opened later starts empty unless
				// the caller sets the ID again.
				Transport.ID = 0;
			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
			}
		}
		public void saveBtn_Click () {
			try {
				// ky is tracked by this context, so SaveChanges writes the changed
				// fields.
				if (ky != null) {
					ky.Code = codeTextBox;
					ky.KY = kyTextBox;
					ky.GroupName = groupTextBox;
					ky.AKT = aktTextBox;
					db.SaveChanges ();
				} else if (ky == null) {
					// Insert path: the new entity takes its values straight from the four text
					// properties.
					DictionaryKY model = new DictionaryKY { Code = codeTextBox, KY = kyTextBox, GroupName = groupTextBox, AKT = aktTextBox };
					db.DictionaryKY.Add (model);
					// Because ky is assigned before SaveChanges, a second click after a failed
					// save takes the update branch, and this context saves the still-added entity
					// again.
					ky = model;
					db.SaveChanges ();
				}
				_mainWindow.Close ();
			} catch (Exception ex) {
				log.LogError (GetType ().Name + "_" + MethodBase.GetCurrentMethod ().Name + "_" + ex.Message);
				_dialogService.ShowDialog_MessageBox (_mainWindow, "При сохранении данных произошла ошибка!", ex.ToString(), "Ok");

			}
		}
		public void cancelBtn_Click () {
			// CloseAction must be set by whoever opens the dialog; a null delegate throws here.
			CloseAction ();
			
		}
		/// <summary>
		/// Each text property raises its change notification with a literal name, which must match
		/// the property name for bindings to refresh.
		/// </summary>
		private string _codeTextBox;
		public string codeTextBox {
			get {
            	return _codeTextBox;
        	}
        	set {
            	_codeTextBox = value;
            	OnPropertyChanged("codeTextBox");
        	}
		}
		private string _kyTextBox;
		public string kyTextBox {
			get {
            	return _kyTextBox;
        	}
        	set {
            	_kyTextBox = value;
            	OnPropertyChanged("kyTextBox");
        	}
		}
		private string _groupTextBox;
		public string groupTextBox {
			get {
            	return _groupTextBox;
        	}
        	set {
            	_groupTextBox = value;
            	OnPropertyChanged("groupTextBox");
        	}
		}
		private string _aktTextBox;
		public string aktTextBox {
			get {
            	return _aktTextBox;
        	}
        	set {
            	_aktTextBox = value;
            	OnPropertyChanged("aktTextBox");
        	}
		}

	}
}
