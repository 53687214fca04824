/*
 * Adds SZV-STAJ records for an insurer's staff to an existing form, which is looked up by
 * Transport.ID. The constructor loads that form, sets the year from it, resets the shared template
 * ODV_Stat.STAJ2017 and fills in the signer from the insurer card. The section-5 add, edit and
 * delete commands change the period list on that template, and the edit dialog is given UpdateGrid
 * as its callback so the grid copy is rebuilt afterwards. Start copies the template's periods into
 * each new record and commits everything with a single SaveChanges on the context the form was
 * loaded from.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PU.Classes;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
	public class SZV_STAJ_FillStaffViewModel : ViewModelBase
	{
		private IDialogService _dialogService;
		private Window _mainWindow;
		public ReactiveCommand<Unit, Unit> razd5_addBtn { get; }
		public ReactiveCommand<Unit, Unit> razd5_editBtn { get; }
		public ReactiveCommand<Unit, Unit> razd5_delBtn { get; }
		public ReactiveCommand<Unit, Unit> loadRukBtn { get; }
		public ReactiveCommand<Unit, Unit> startBtn { get; }
		public ReactiveCommand<Unit, Unit> closeBtn { get; }
		public Action CloseAction { get; set; }

		public FormsSZV_STAJ_4_2017 formsSZV_STAJ_4_2017 = new FormsSZV_STAJ_4_2017();
		/// <summary>
		/// One context lives as long as the view model; odv is tracked by it, so the changes
		/// startBtn_addBtn makes to odv are saved along with the new records.
		/// </summary>
		readonly pu6Entities db = new pu6Entities();
		private Logging log = new Logging();

		private DateTime? _DateFillingMaskedEditBox;
		public DateTime? DateFillingMaskedEditBox
		{
			get
			{
				return _DateFillingMaskedEditBox;
			}
			set
			{
				_DateFillingMaskedEditBox = value;
				OnPropertyChanged("DateFillingMaskedEditBox");
			}
		}
		private int _staffGridView_Ind;
		public int staffGridView_Ind
		{
			get
			{
				return _staffGridView_Ind;
			}
			set
			{
				_staffGridView_Ind = value;
				OnPropertyChanged("staffGridView_Ind");
			}
		}
		/// <summary>
		/// TypeInfo_Ind is clamped at 0 before the byte cast, so a selection index of -1 is stored
		/// as type 0.
		/// </summary>
		private int _TypeInfo_Ind;
		public int TypeInfo_Ind
		{
			get
			{
				return _TypeInfo_Ind;
			}
			set
			{
				_TypeInfo_Ind = value;
				OnPropertyChanged("TypeInfo_Ind");
			}
		}
		private DropList _TypeInfo;
		public DropList TypeInfo
		{
			get
			{
				return _TypeInfo;
			}
			set
			{
				_TypeInfo = value;
				OnPropertyChanged("TypeInfo");
			}
		}
		private int _Year;
		public int Year
		{
			get
			{
				return _Year;
			}
			set
			{
				_Year = value;
				OnPropertyChanged("Year");
			}
		}
		private bool _OPSFeeNachCheckBox;
		public bool OPSFeeNachCheckBox
		{
			get
			{
				return _OPSFeeNachCheckBox;
			}
			set
			{
				_OPSFeeNachCheckBox = value;
				OnPropertyChanged("OPSFeeNachCheckBox");
			}
		}
		private bool _DopTarFeeNachCheckBox;
		public bool DopTarFeeNachCheckBox
		{
			get
			{
				return _DopTarFeeNachCheckBox;
			}
			set
			{
				_DopTarFeeNachCheckBox = value;
				OnPropertyChanged("DopTarFeeNachCheckBox");
			}
		}
		private int _SZV_STAJ_4_Grid_Ind;
		public int SZV_STAJ_4_Grid_Ind
		{
			get
			{
				return _SZV_STAJ_4_Grid_Ind;
			}
			set
			{
				_SZV_STAJ_4_Grid_Ind = value;
				OnPropertyChanged("SZV_STAJ_4_Grid_Ind");
			}
		}
		private FormsSZV_STAJ_4_2017 _SZV_STAJ_4_Grid = new FormsSZV_STAJ_4_2017();
		public FormsSZV_STAJ_4_2017 SZV_STAJ_4_Grid
		{
			get
			{
				return _SZV_STAJ_4_Grid;
			}
			set
			{
				_SZV_STAJ_4_Grid = value;
				OnPropertyChanged("SZV_STAJ_4_Grid");
			}
		}
		private ObservableCollection<FormsSZV_STAJ_4_2017> _SZV_STAJ_4_Grid_Items = new ObservableCollection<FormsSZV_STAJ_4_2017>();
		public ObservableCollection<FormsSZV_STAJ_4_2017> SZV_STAJ_4_Grid_Items
		{
			get
			{
				return _SZV_STAJ_4_Grid_Items;
			}
			set
			{
				_SZV_STAJ_4_Grid_Items = value;
				OnPropertyChanged("SZV_STAJ_4_Grid_Items");
			}
		}
		private string _ConfirmDolgn;
		public string ConfirmDolgn
		{
			get
			{
				return _ConfirmDolgn;
			}
			set
			{
				_ConfirmDolgn = value;
				OnPropertyChanged("ConfirmDolgn");
			}
		}
		private string _ConfirmFIO;
		public string ConfirmFIO
		{
			get
			{
				return _ConfirmFIO;
			}
			set
			{
				_ConfirmFIO = value;
				OnPropertyChanged("ConfirmFIO");
			}
		}
		/// <summary>
		/// When this is false, staff with Dismissed == 1 are left out of the fill.
		/// </summary>
		private bool _DismissedCheckBox;
		public bool DismissedCheckBox
		{
			get
			{
				return _DismissedCheckBox;
			}
			set
			{
				_DismissedCheckBox = value;
				OnPropertyChanged("DismissedCheckBox");
			}
		}
		/// <summary>
		/// Only the value 1 makes startBtn_addBtn overwrite the form's StaffCount; any other index
		/// leaves it unchanged.
		/// </summary>
		private int _updateODV1_DDL_Ind;
		public int updateODV1_DDL_Ind
		{
			get
			{
				return _updateODV1_DDL_Ind;
			}
			set
			{
				_updateODV1_DDL_Ind = value;
				OnPropertyChanged("updateODV1_DDL_Ind");
			}
		}
		private Staff _staffGridView;
		public Staff staffGridView
		{
			get
			{
				return _staffGridView;
			}
			set
			{
				_staffGridView = value;
				OnPropertyChanged("staffGridView");
			}
		}


		public SZV_STAJ_FillStaffViewModel(Window mainWindow)
		{
			try
			{
				_mainWindow = mainWindow;
				_dialogService = new DialogService();
				razd5_addBtn = ReactiveCommand.Create(razd5_addBtn_Click);
				razd5_editBtn = ReactiveCommand.Create(razd5_editBtn_Click);
				razd5_delBtn = ReactiveCommand.Create(razd5_delBtn_Click);
				loadRukBtn = ReactiveCommand.Create(loadRukBtn_Click);
				startBtn = ReactiveCommand.Create(startBtn_addBtn);
				closeBtn = ReactiveCommand.Create(closeBtn_addBtn);
				// The form to fill is Transport.ID; the contribution periods are kept on a template
				// record in ODV_Stat.STAJ2017, which SZV_STAJ_5_Edit edits.
				odv = db.FormsODV_1_2017.FirstOrDefault(x => x.ID == Transport.ID);
				// If no form matches, the year falls back to the current year, and startBtn_addBtn
				// later returns at once.
				Year = odv?.Year ?? DateTime.Now.Year;
				DateFillingMaskedEditBox = DateTime.Today;
				// A fresh template is created each time the window opens, so periods entered in an
				// earlier session are not carried over; this must happen before any section-5
				// dialog opens.
				ODV_Stat.STAJ2017 = new FormsSZV_STAJ_2017();
				loadRukBtn_Click(); }catch (Exception ex){
				// Errors are only logged, so the window still opens with whatever was set before
				// the failure.
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);}
		}

		private FormsODV_1_2017 odv;

		/// <summary>
		/// Rebuilds the grid's collection from the template in the template's enumeration order, so
		/// a grid row index matches a position in the template collection.
		/// </summary>
		private void UpdateGrid()
		{
			SZV_STAJ_4_Grid_Items = new ObservableCollection<FormsSZV_STAJ_4_2017>(ODV_Stat.STAJ2017.FormsSZV_STAJ_4_2017);
		}

		private void razd5_addBtn_Click()
		{
			// The mode is a static flag that is set before the shared dialog opens.
			FormsOptions.Action = "add";
			_dialogService.ShowDialog_SZV_STAJ_5_Edit(_mainWindow, UpdateGrid);
		}

		public void razd5_editBtn_Click()
		{
			// A value of -1 (no row selected) or a stale index past the end makes the command do
			// nothing.
			if (SZV_STAJ_4_Grid_Ind < 0 || SZV_STAJ_4_Grid_Ind >= SZV_STAJ_4_Grid_Items.Count) return;
			FormsOptions.Action = "edit";
			ODV_Stat.INDEX = SZV_STAJ_4_Grid_Ind;
			_dialogService.ShowDialog_SZV_STAJ_5_Edit(_mainWindow, UpdateGrid);
		}

		private void razd5_delBtn_Click()
		{
			if (SZV_STAJ_4_Grid_Ind < 0 || SZV_STAJ_4_Grid_Ind >= SZV_STAJ_4_Grid_Items.Count) return;
			// The grid collection holds the template's own objects, not copies, so Remove finds
			// the selected row by reference.
			ODV_Stat.STAJ2017.FormsSZV_STAJ_4_2017.Remove(SZV_STAJ_4_Grid_Items[SZV_STAJ_4_Grid_Ind]);
			UpdateGrid();
		}

		/// <summary>
		/// The signer is taken from the insurer card.
		/// </summary>
		private void loadRukBtn_Click()
		{
			Insurer ins = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);
			// With no matching insurer, the signer fields keep their current values.
			if (ins == null) return;
			ConfirmDolgn = ins.BossDolgn;
			ConfirmFIO = ins.BossFIO;
		}

		/// <summary>
		/// Adds an SZV-STAJ record to the form for every employee of the insurer who has none in it
		/// yet (dismissed employees only when DismissedCheckBox is set), with the year, type, fee
		/// flags and contribution periods entered here. The form's signer takes the one entered
		/// here, and with "Обновить количество ЗЛ" its staff count becomes the number of records.
		/// </summary>
		private void startBtn_addBtn()
		{
			// With no form loaded there is nothing to attach records to, and no message is shown.
			if (odv == null) return;
			try
			{
				// Staff IDs that already have a record in this form; excluding them lets the fill
				// run again without creating duplicates.
				var have = db.FormsSZV_STAJ_2017.Where(x => x.FormsODV_1_2017_ID == odv.ID).Select(x => x.StaffID).ToList();
				var staff = db.Staff.Where(x => x.InsurerID == odv.InsurerID && !have.Contains(x.ID) && (DismissedCheckBox || x.Dismissed != 1)).ToList();
				// The loop only queues inserts in the context; nothing reaches the database until
				// SaveChanges below.
				foreach (Staff st in staff)
				{
					var szv = new FormsSZV_STAJ_2017
					{
						FormsODV_1_2017_ID = odv.ID,
						InsurerID = odv.InsurerID ?? Options.InsID,
						StaffID = st.ID,
						Year = (short)Year,
						TypeInfo = (byte)Math.Max(TypeInfo_Ind, 0),
						DateFilling = DateFillingMaskedEditBox ?? DateTime.Today,
						DateComposit = DateTime.Now,
						Dismissed = st.Dismissed == 1,
						OPSFeeNach = (byte)(OPSFeeNachCheckBox ? 1 : 0),
						DopTarFeeNach = (byte)(DopTarFeeNachCheckBox ? 1 : 0)
					};
					// Each record gets new period objects that copy just the dates and fee, so no
					// period row is shared between records or with the template.
					foreach (FormsSZV_STAJ_4_2017 r in ODV_Stat.STAJ2017.FormsSZV_STAJ_4_2017)
						szv.FormsSZV_STAJ_4_2017.Add(new FormsSZV_STAJ_4_2017 { DNPO_DateFrom = r.DNPO_DateFrom, DNPO_DateTo = r.DNPO_DateTo, DNPO_Fee = r.DNPO_Fee });
					db.FormsSZV_STAJ_2017.Add(szv);
				}
				if (!string.IsNullOrWhiteSpace(ConfirmFIO))
				{
					// The name is split on spaces: "A B C D" gives last name A, first name B and
					// middle name "C D", while "A" alone gives first name "" and middle name "".
					string[] fio = ConfirmFIO.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					odv.ConfirmLastName = fio.ElementAtOrDefault(0) ?? "";
					odv.ConfirmFirstName = fio.ElementAtOrDefault(1) ?? "";
					odv.ConfirmMiddleName = string.Join(" ", fio.Skip(2));
				}
				// A null position keeps the one already stored on the form.
				odv.ConfirmDolgn = ConfirmDolgn ?? odv.ConfirmDolgn;
				// The new count is the existing records plus the added ones; for example, 3
				// existing and 5 added gives 8.
				if (updateODV1_DDL_Ind == 1) odv.StaffCount = have.Count + staff.Count;
				db.SaveChanges();
				// Pressing Ok on the result message closes the window, and a count of 0 means
				// every eligible employee already had a record.
				_dialogService.ShowDialog_MessageBox(_mainWindow, "Заполнение", "Добавлено записей СЗВ-СТАЖ: " + staff.Count, "Ok", () => _mainWindow.Close());
			}
			catch (Exception ex)
			{
				// The inner exception's message is preferred because it carries the database's own
				// error text when there is one.
				_dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При заполнении формы произошла ошибка: " + (ex.InnerException?.Message ?? ex.Message), "Ok", null);
			}
		}

		private void closeBtn_addBtn()
		{
			_mainWindow.Close();
		}

		#region Windows actions
		/// <summary>
		/// ToString returns Drop so that list controls display the text rather than the type name.
		/// </summary>
		public class DropList
		{
			public long ID { get; set; }
			public string Drop { get; set; }
			public override string ToString()
			{
				return Drop;
			}
		}
		#endregion
	}
}
