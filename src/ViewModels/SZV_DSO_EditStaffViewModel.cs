/*
 * Backs an Avalonia window that adds or edits one staff entry of an SZV-DSO record, which holds
 * twelve decimal sums and one of two alternative period tables. Load reads the mode from
 * FormsOptions.Action. In add mode it starts blank objects; in edit mode it loads the stored
 * record and both child collections through this view model's own Entity Framework context. Rows
 * are added and edited in dialogs opened through the dialog service, and those dialogs share
 * Static_FormsSZV_DSO_Staff and FormsOptions with this class. The updatetable methods rebuild the
 * grids from that shared object, and SaveToDB_Click validates, copies the sums and the chosen
 * table into DSO_Staff, saves and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using PU.Models;
using PU.Services;
using Avalonia.Controls;
using ReactiveUI;
using System.Reflection;
using PU.Classes;
using Microsoft.EntityFrameworkCore;
using static PU.Classes.DSO_Stat;

namespace PU.ViewModels
{
	public class SZV_DSO_EditStaffViewModel : ViewModelBase
	{
		#region private utilits
		private IDialogService _dialogService;
		public ReactiveCommand<Unit, Unit> AddBtn_Table1 { get; }
		public ReactiveCommand<Unit, Unit> EditBtn_Table1 { get; }
		public ReactiveCommand<Unit, Unit> DelBtn_Table1 { get; }

		public ReactiveCommand<Unit, Unit> AddBtn_Table2 { get; }
		public ReactiveCommand<Unit, Unit> EditBtn_Table2 { get; }
		public ReactiveCommand<Unit, Unit> DelBtn_Table2 { get; }

		public ReactiveCommand<Unit, Unit> StaffFrm { get; }
		public ReactiveCommand<Unit, Unit> SaveToDB { get; }

		Window _mainWindow;

		/// <summary>
		/// One context serves the whole life of the view model: the record loaded in edit mode
		/// stays tracked here, and SaveToDB_Click adds or marks the entity on this same context.
		/// </summary>
		private pu6Entities db = new pu6Entities();
		Logging log = new Logging();
		public ValidationService val = new ValidationService();
		#endregion
		#region public property

		public Staff staff { get; set; }

		/// <summary>
		/// Entity that gets saved. In edit mode it is the same object as Static_FormsSZV_DSO_Staff.
		/// In add mode it is a separate object that only receives the shared child collections in
		/// GetValues.
		/// </summary>
		public FormsSZV_DSO_Staff DSO_Staff { get; set; }

		/// <summary>
		/// Copied from FormsOptions.Action once in Load; only "add" and "edit" change what Load and
		/// SaveToDB_Click do.
		/// </summary>
		public string action { get; set; }
		public long? SZVTD_ID { get; set; }
		public long? EFS_ID { get; set; }
		#endregion

		#region private property
		private string _MiddleName;
		private bool _selecttypeEnalbe1;
		private bool _selecttypeEnalbe2;
		/// <summary>
		/// 0 selects the first table and 1 the second; the selecttype setter keeps the two enable
		/// flags in step with it.
		/// </summary>
		private int _selecttype;
		private string _FirstName = "";
		private string _LastName = "";
		private string _SNILS = "";
		private string _DATEBIRTH = "";
		private bool _isStaffFrm = true;
		private string _Tabel;
		private int _IndexTable1;
		private int _IndexTable2;
		private ObservableCollection<Table1> _ItemTable1 = new ObservableCollection<Table1>();
		private Table1 _SelectedItemTable1 = new Table1();
		private ObservableCollection<Table2> _ItemTable2 = new ObservableCollection<Table2>();
		private Table2 _SelectedItemTable2 = new Table2();
		private decimal _Sum1;
		private decimal _Sum2;
		private decimal _Sum3;
		private decimal _Sum4;
		private decimal _Sum5;
		private decimal _Sum6;
		private decimal _Sum7;
		private decimal _Sum8;
		private decimal _Sum9;
		private decimal _Sum10;
		private decimal _Sum11;
		private decimal _Sum12;
		#endregion


		/// <summary>
		/// The commands are created before Load, so the bindings exist even when loading fails. Any
		/// exception is logged and swallowed, and the window stays open with whatever state was
		/// already set.
		/// </summary>
		public SZV_DSO_EditStaffViewModel(Window mainWindow)
		{
			try
			{
				_mainWindow = mainWindow;
				_dialogService = new DialogService();

				AddBtn_Table1 = ReactiveCommand.Create(AddBtn_Table1_Click);
				EditBtn_Table1 = ReactiveCommand.Create(EditBtn_Table1_CLick);
				DelBtn_Table1 = ReactiveCommand.Create(DelBtn_Table1_Click);

				AddBtn_Table2 = ReactiveCommand.Create(AddBtn_Table2_Click);
				EditBtn_Table2 = ReactiveCommand.Create(EditBtn_Table2_CLick);
				DelBtn_Table2 = ReactiveCommand.Create(DelBtn_Table2_Click);

				StaffFrm = ReactiveCommand.Create(StaffFrm_Open);
				SaveToDB = ReactiveCommand.Create(SaveToDB_Click);

				Load();
			}
			catch (Exception ex)
			{
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}

		}

		#region Button clicks
		/// <summary>
		/// Rebuilds the first grid from the shared collection, so the display rows hold no state of
		/// their own. PP 1 shows as subparagraph "а" and any other value as "б". Total joins hours
		/// and minutes; for example, Hours 5 and Minutes 30 give "5 ,30".
		/// </summary>
		public void updatetable1()
		{
			ItemTable1.Clear();
			foreach (var item in Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsol.ToList())
			{
				var res = new Table1()
				{
					PP = (item.PP == 1) ? "пп. \"а\"" : "пп. \"б\"",
					DateFrom = item.DateFrom.ToString("dd.MM.yyyy"),
					DateTo = item.DateTo.ToString("dd.MM.yyyy"),
					Total = $"{item.Hours} ,{item.Minutes}"
				};
				ItemTable1.Add(res);
			}
		}

		/// <summary>
		/// Rebuilds the second grid the same way. PP values 1, 2 and 3 map to fixed labels, and any
		/// other value shows an empty string.
		/// </summary>
		public void updatetable2()
		{
			ItemTable2.Clear();
			foreach (var item in Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsoy.ToList())
			{
				var Prof = "";
				if (item.PP == 1) { Prof = "Ведущая"; }
				else if (item.PP == 2) { Prof = "Неведущая"; }
				else if (item.PP == 3) { Prof = "По Списку №1"; }
				var res = new Table2()
				{
					Proffesion = Prof,
					DateFrom = item.DateFrom.ToString("dd.MM.yyyy"),
					DateTo = item.DateTo.ToString("dd.MM.yyyy")
				};
				ItemTable2.Add(res);
			}
		}

		public void AddBtn_Table1_Click()
		{
			// The dialog reads its mode from this shared static rather than from a parameter, so
			// the mode must be set before the dialog opens.
			FormsOptions.Action = "add";
			_dialogService.ShowDialog_DSOLFrm(_mainWindow, updatetable1);
		}
		public void EditBtn_Table1_CLick()
		{
			// Returns when nothing is selected (index -1) or when the index is left over from rows
			// that were removed.
			if (IndexTable1 < 0 || IndexTable1 >= Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsol.Count) return;
			FormsOptions.Action = "edit";
			// The dialog finds the row by position. That position matches the grid because the
			// grid is rebuilt in the collection's enumeration order.
			FormsOptions.RowIndex = IndexTable1;
			_dialogService.ShowDialog_DSOLFrm(_mainWindow, updatetable1);

		}
		public void DelBtn_Table1_Click()
		{
			// The snapshot list gives access by position, since the collection is only enumerated
			// here. The item itself is then removed from the shared collection.
			var list = Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsol.ToList();
			if (IndexTable1 < 0 || IndexTable1 >= list.Count) return;
			Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsol.Remove(list[IndexTable1]);
			// Refreshing here keeps ItemTable1, which Validation counts, in step with the removal.
			updatetable1();
		}
		public void AddBtn_Table2_Click()
		{
			FormsOptions.Action = "add";
			_dialogService.ShowDialog_DSOYFrm(_mainWindow, updatetable2);
		}
		public void EditBtn_Table2_CLick()
		{
			// Same range guard as for the first table, applied to the second collection.
			if (IndexTable2 < 0 || IndexTable2 >= Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsoy.Count) return;
			FormsOptions.Action = "edit";
			FormsOptions.RowIndex = IndexTable2;
			_dialogService.ShowDialog_DSOYFrm(_mainWindow, updatetable2);
		}
		public void DelBtn_Table2_Click()
		{
			var list = Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsoy.ToList();
			if (IndexTable2 < 0 || IndexTable2 >= list.Count) return;
			Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsoy.Remove(list[IndexTable2]);
			updatetable2();
		}
		#endregion

		private void Load()
		{
			action = FormsOptions.Action;

			try
			{
				switch (action)
				{
					case "add":
						// Creates a fresh shared object for the dialogs and a separate entity to
						// save. FormsOptions.ID ties the new entry to its parent record.
						Static_FormsSZV_DSO_Staff = new FormsSZV_DSO_Staff();
						DSO_Staff = new FormsSZV_DSO_Staff();
						DSO_Staff.FormsSZV_DSO_ID = FormsOptions.ID;
						selecttype = 0;
						break;
					case "edit":
						// Both child collections are included, so the grids and dialogs see the
						// existing rows. Transport.ID selects which record is loaded.
						DSO_Staff = db.FormsSZV_DSO_Staff.Include(x => x.FormsSZV_DSO_Dsoy).Include(x => x.FormsSZV_DSO_Dsol).Where(x => x.ID == Transport.ID).FirstOrDefault();
						Static_FormsSZV_DSO_Staff = DSO_Staff;
						// The table type is inferred from the stored rows: any first-table row
						// selects 0, otherwise 1 is chosen.
						if (DSO_Staff.FormsSZV_DSO_Dsol.Any())
						{
							selecttype = 0;
						}
						else
						{
							selecttype = 1;
						}

						// All four calls read DSO_Staff, so they must run after it has been
						// assigned above.
						updateStaffInfo();
						updatetable1();
						updatetable2();
						InserValues();
						break;
				}
			}
			catch (Exception ex)
			{
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}

		/// <summary>
		/// Copies the twelve stored sums into the bindable properties; GetValues does the reverse.
		/// </summary>
		public void InserValues()
		{
			Sum1 = DSO_Staff.Sum1;
			Sum2 = DSO_Staff.Sum2;
			Sum3 = DSO_Staff.Sum3;
			Sum4 = DSO_Staff.Sum4;
			Sum5 = DSO_Staff.Sum5;
			Sum6 = DSO_Staff.Sum6;
			Sum7 = DSO_Staff.Sum7;
			Sum8 = DSO_Staff.Sum8;
			Sum9 = DSO_Staff.Sum9;
			Sum10 = DSO_Staff.Sum10;
			Sum11 = DSO_Staff.Sum11;
			Sum12 = DSO_Staff.Sum12;
		}

		public void GetValues()
		{
			DSO_Staff.Sum1 = Sum1;
			DSO_Staff.Sum2 = Sum2;
			DSO_Staff.Sum3 = Sum3;
			DSO_Staff.Sum4 = Sum4;
			DSO_Staff.Sum5 = Sum5;
			DSO_Staff.Sum6 = Sum6;
			DSO_Staff.Sum7 = Sum7;
			DSO_Staff.Sum8 = Sum8;
			DSO_Staff.Sum9 = Sum9;
			DSO_Staff.Sum10 = Sum10;
			DSO_Staff.Sum11 = Sum11;
			DSO_Staff.Sum12 = Sum12;
			// Only the chosen table is kept on the saved entity, and the other collection is set
			// to null. For a new entry, this is where the rows added through the dialogs reach
			// DSO_Staff.
			if (selecttype == 0)
			{
				DSO_Staff.FormsSZV_DSO_Dsol = Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsol;
				DSO_Staff.FormsSZV_DSO_Dsoy = null;
			}
			else if (selecttype == 1)
			{
				DSO_Staff.FormsSZV_DSO_Dsoy = Static_FormsSZV_DSO_Staff.FormsSZV_DSO_Dsoy;
				DSO_Staff.FormsSZV_DSO_Dsol = null;
			}
		}

		/// <summary>
		/// Gathers every message before returning, so the user sees all problems at once. The
		/// tables are checked through the display lists, which the updatetable methods keep equal
		/// in count to the shared collections.
		/// </summary>
		public bool Validation()
		{
			var result = true;
			val.Clear();
			if (staff == null)
			{
				val.Add("Сотрудник не выбран");
				result = false;
			}
			if (selecttype == 0)
			{
				if (ItemTable1 == null || ItemTable1.Count() == 0)
				{
					val.Add("\"ДСОЛ\" не заполнен");
					result = false;
				}
			}
			if (selecttype == 1)
			{
				if (ItemTable2 == null || ItemTable2.Count() == 0)
				{
					val.Add("\"ДСОУ\" не заполнен");
					result = false;
				}
			}
			return result;
		}

		public void SaveToDB_Click()
		{
			try
			{
				// When validation fails, nothing is written and the collected messages are shown
				// over the window.
				if (Validation())
				{
					GetValues();
					switch (action)
					{
						case "add":
							// A new entity is added together with its child rows. An edited entity
							// is marked Modified on the context that loaded it.
							db.FormsSZV_DSO_Staff.Add(DSO_Staff);
							break;
						case "edit":
							db.Entry(DSO_Staff).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
							break;
						default:
							break;
					}
					// The window closes only after SaveChanges returns. An exception skips the
					// close and is only logged.
					db.SaveChanges();
					_mainWindow.Close();

				}
				else
				{
					val.Show(_mainWindow);
				}
			}
			catch (Exception ex)
			{
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}

		/// <summary>
		/// Also serves as the staff dialog's callback. In add mode it reads the chosen staff from
		/// FormsOptions.StaffID; otherwise it uses the staff already linked to DSO_Staff. When no
		/// staff row matches, no field changes.
		/// </summary>
		private void updateStaffInfo()
		{
			if (action == "add")
			{
				staff = db.Staff.Where(x => x.ID == FormsOptions.StaffID).FirstOrDefault();
			}
			else
			{
				staff = db.Staff.Where(x => x.ID == DSO_Staff.StaffID).FirstOrDefault();
			}
			if (staff != null)
			{
				try
				{
					LastName = staff.LastName;
					FirstName = staff.FirstName;
					MiddleName = staff.MiddleName;
					// A null ControlNumber is left to ParseSNILS, which works the control number out
					// from the insurance number.
					SNILS = !string.IsNullOrEmpty(staff.InsuranceNumber) ? Utils.ParseSNILS(staff.InsuranceNumber, staff.ControlNumber) : "";
					DATEBIRTH = staff.DateBirth.HasValue ? staff.DateBirth.Value.ToString("dd.MM.yyyy") : "";
					// Links the chosen staff to the entry that will be saved.
					DSO_Staff.StaffID = staff.ID;
				}
				catch (Exception ex)
				{
					log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
				}
			}

		}

		public void StaffFrm_Open()
		{
			// Passes updateStaffInfo as the callback, so the name, insurance number and birth date
			// fields are reloaded from the database.
			_dialogService.ShowDialog_StaffFrm(_mainWindow, updateStaffInfo);
		}

		#region Property

		public string MiddleName
		{
			get { return _MiddleName; }
			set
			{
				_MiddleName = value;
				OnPropertyChanged("MiddleName");
			}
		}

		public bool selecttypeEnalbe1
		{
			get { return _selecttypeEnalbe1; }
			set
			{
				_selecttypeEnalbe1 = value;
				OnPropertyChanged("selecttypeEnalbe1");
			}
		}
		public bool selecttypeEnalbe2
		{
			get { return _selecttypeEnalbe2; }
			set
			{
				_selecttypeEnalbe2 = value;
				OnPropertyChanged("selecttypeEnalbe2");
			}
		}

		/// <summary>
		/// Values other than 0 and 1 leave both enable flags as they were.
		/// </summary>
		public int selecttype
		{
			get { return _selecttype; }
			set
			{
				_selecttype = value;
				OnPropertyChanged("selecttype");
				if (selecttype == 0)
				{
					selecttypeEnalbe1 = true;
					selecttypeEnalbe2 = false;
				}
				else if (selecttype == 1)
				{
					selecttypeEnalbe1 = false;
					selecttypeEnalbe2 = true;
				}
			}
		}
		public string FirstName
		{
			get { return _FirstName; }
			set
			{
				_FirstName = value;
				OnPropertyChanged("FirstName");
			}
		}

		public string LastName
		{
			get { return _LastName; }
			set
			{
				_LastName = value;
				OnPropertyChanged("LastName");
			}
		}

		public string SNILS
		{
			get { return _SNILS; }
			set
			{
				_SNILS = value;
				OnPropertyChanged("SNILS");
			}
		}

		public string DATEBIRTH
		{
			get { return _DATEBIRTH; }
			set
			{
				_DATEBIRTH = value;
				OnPropertyChanged("DATEBIRTH");
			}
		}

		public bool isStaffFrm
		{
			get { return _isStaffFrm; }
			set
			{
				_isStaffFrm = value;
				OnPropertyChanged("isStaffFrm");
			}
		}

		public string Tabel
		{
			get { return _Tabel; }
			set
			{
				_Tabel = value;
				OnPropertyChanged("Tabel");
			}
		}

		public int IndexTable1
		{
			get { return _IndexTable1; }
			set
			{
				_IndexTable1 = value;
				OnPropertyChanged("IndexTable1");
			}
		}

		public int IndexTable2
		{
			get { return _IndexTable2; }
			set
			{
				_IndexTable2 = value;
				OnPropertyChanged("IndexTable2");
			}
		}

		public ObservableCollection<Table1> ItemTable1
		{
			get { return _ItemTable1; }
			set
			{
				_ItemTable1 = value;
				OnPropertyChanged("ItemTable1");
			}
		}
		public Table1 SelectedItemTable1
		{
			get { return _SelectedItemTable1; }
			set
			{
				_SelectedItemTable1 = value;
				OnPropertyChanged("SelectedItemTable1");
			}
		}

		public ObservableCollection<Table2> ItemTable2
		{
			get { return _ItemTable2; }
			set
			{
				_ItemTable2 = value;
				OnPropertyChanged("ItemTable2");
			}
		}
		public Table2 SelectedItemTable2
		{
			get { return _SelectedItemTable2; }
			set
			{
				_SelectedItemTable2 = value;
				OnPropertyChanged("SelectedItemTable2");
			}
		}


		public decimal Sum1
		{
			get { return _Sum1; }
			set
			{
				_Sum1 = value;
				OnPropertyChanged("Sum1");
			}
		}

		public decimal Sum2
		{
			get { return _Sum2; }
			set
			{
				_Sum2 = value;
				OnPropertyChanged("Sum2");
			}
		}

		public decimal Sum3
		{
			get { return _Sum3; }
			set
			{
				_Sum3 = value;
				OnPropertyChanged("Sum3");
			}
		}

		public decimal Sum4
		{
			get { return _Sum4; }
			set
			{
				_Sum4 = value;
				OnPropertyChanged("Sum4");
			}
		}

		public decimal Sum5
		{
			get { return _Sum5; }
			set
			{
				_Sum5 = value;
				OnPropertyChanged("Sum5");
			}
		}

		public decimal Sum6
		{
			get { return _Sum6; }
			set
			{
				_Sum6 = value;
				OnPropertyChanged("Sum6");
			}
		}
		public decimal Sum7
		{
			get { return _Sum7; }
			set
			{
				_Sum7 = value;
				OnPropertyChanged("Sum7");
			}
		}

		public decimal Sum8
		{
			get { return _Sum8; }
			set
			{
				_Sum8 = value;
				OnPropertyChanged("Sum8");
			}
		}

		public decimal Sum9
		{
			get { return _Sum9; }
			set
			{
				_Sum9 = value;
				OnPropertyChanged("Sum9");
			}
		}

		public decimal Sum10
		{
			get { return _Sum10; }
			set
			{
				_Sum10 = value;
				OnPropertyChanged("Sum10");
			}
		}

		public decimal Sum11
		{
			get { return _Sum11; }
			set
			{
				_Sum11 = value;
				OnPropertyChanged("Sum11");
			}
		}

		public decimal Sum12
		{
			get { return _Sum12; }
			set
			{
				_Sum12 = value;
				OnPropertyChanged("Sum12");
			}
		}

		#endregion


		#region Model _Table1, _Table2
		/// <summary>
		/// Display-only row for the first grid, built by updatetable1; IsSelected, RowNumber and ID
		/// are never set in this class.
		/// </summary>
		public class Table1
		{
			public bool IsSelected { get; set; }
			public int RowNumber { get; set; }
			public long ID { get; set; }
			public string PP { get; set; }
			public string DateFrom { get; set; }
			public string DateTo { get; set; }
			public string Total { get; set; }
		}

		/// <summary>
		/// Display-only row for the second grid, built by updatetable2; unlike Table1 it carries no
		/// hours total.
		/// </summary>
		public class Table2
		{
			public bool IsSelected { get; set; }
			public int RowNumber { get; set; }
			public long ID { get; set; }
			public string Proffesion { get; set; }
			public string DateFrom { get; set; }
			public string DateTo { get; set; }
		}
		#endregion
	}
}
