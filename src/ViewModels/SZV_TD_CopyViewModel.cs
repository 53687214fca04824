/*
 * Copies an existing SZV-TD form, with its staff, their events and their annulled-event records,
 * into a new form whose signer, filling date and assignee come from this window. The source ID is
 * taken from Transport.ID. Load reads the source without tracking to pre-fill those fields, and
 * ComboBoxItems builds the assignee list. SaveBtn_Click validates the input, and savingForm then
 * re-reads the source in a fresh context with its nested collections and inserts a new object
 * graph. When the view's Annuled flag is set, copied events that were not already annulled are
 * marked annulled with AnnulDate.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Models.ModelView;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.IO;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace PU.ViewModels
{
	public class SZV_TD_CopyViewModel : ViewModelBase
	{
		/// <summary>
		/// The source form ID, set in Load and read again by savingForm.
		/// </summary>
		public long efsID = 0;
		private IDialogService _dialogService;
		private Window _mainWindow;

		private ObservableCollection<InsurerViewModel> _InsurerList;
		public List<long> szvtdStaffListIds { get; set; }
		public ReactiveCommand<Unit, Unit> SaveBtn { get; }
		public List<long> zpListIds { get; set; }

		/// <summary>
		/// This context serves only Load and the insurer list; savingForm opens its own.
		/// </summary>
		pu6Entities db = new pu6Entities();
		private Logging log = new Logging();
		private ObservableCollection<Insurerlist> _ListCombo = new ObservableCollection<Insurerlist>();
		private Insurerlist _SelectedInsurerIndex;
		private int _Year;
		private bool _Annuled;
		private DateTime? _DateFilling;
		public FormsSZV_TD_2020 SZV { get; set; }
		public string action { get; set; }
		/// <summary>
		/// The validation colours start as "Gray"; validation only ever sets them to "Red".
		/// </summary>
		private string _DateUnderwriteColor = "Gray";
		private string _ConfirmLastNameColor = "Gray";
		private string _ConfirmFirstNameColor = "Gray";
		private string _ConfirmDolgn = "";
		private string _ConfirmLastName = "";
		private string _ConfirmFirstName = "";
		private string _ConfirmMiddleName = "";
		/// <summary>
		/// The annul date applied to copied events when Annuled is set; it defaults to today.
		/// </summary>
		private DateTime? _AnnulDate = DateTime.Now.Date;
		public SZV_TD_CopyViewModel(Window mainWindow)
		{
			try
			{
				_mainWindow = mainWindow;
				_dialogService = new DialogService();
				action = FormsOptions.Action;
				Load();
				SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
			}
			catch (Exception ex)
			{
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}
		private void Load()
		{
			try
			{
				DateFilling = DateTime.Now.Date;
				// If no insurer matches Options.InsID, First throws and the catch below logs it,
				// leaving the fields below at their defaults.
				var ins = db.Insurer.First(x => x.ID == Options.InsID);
				
				efsID = Transport.ID;
				SZV = db.FormsSZV_TD_2020.AsNoTracking().Where(x => x.ID == efsID).FirstOrDefault();

				ConfirmDolgn = SZV.ConfirmDolgn ?? "";
				ConfirmLastName = SZV.ConfirmLastName ?? "";
				ConfirmFirstName = SZV.ConfirmFirstName ?? "";
				ConfirmMiddleName = SZV.ConfirmMiddleName ?? "";
				// The source's filling date replaces today's; if the source's is null, validation
				// will flag the date field.
				DateFilling = SZV.DateFilling;
				ComboBoxItems();
			}
			catch (Exception ex)
			{
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}

		public ObservableCollection<Insurerlist> ListCombo
		{
			get
			{
				return _ListCombo;
			}
			set
			{
				_ListCombo = value;

				OnPropertyChanged("ListCombo");
			}
		}
		public void ComboBoxItems()
		{
			try
			{
				// The insurers are materialised first, so InsurerViewModel is constructed in
				// memory rather than translated into the query.
				var insList = db.Insurer.ToList().Select(ins => new InsurerViewModel(ins)).ToList();
				InsurerList = new ObservableCollection<InsurerViewModel>(insList);

				// Index 0 is a placeholder meaning no assignee, and savingForm turns it into a
				// null AssigneeID.
				ListCombo.Clear();
				ListCombo.Add(new Insurerlist()
				{
					ID = 0,
					Drop = "Страхователь не выбран"
				});
				foreach (var lst in InsurerList)
				{
					var dd = new Insurerlist()
					{
						ID = lst.ID,
						Drop = lst.DropDownName.ToString()
					};
					ListCombo.Add(dd);
				}

				// The source's assignee is preselected; an assignee ID that is not in the list
				// leaves the selection null, which is also saved as no assignee.
				SelectedInsurerIndex = SZV.AssigneeID != null
					? ListCombo.Where(x => x.ID == SZV.AssigneeID.Value).FirstOrDefault()
					: ListCombo.Where(x => x.ID == 0).FirstOrDefault();
			}
			catch (Exception ex)
			{
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}

		public ObservableCollection<InsurerViewModel> InsurerList
		{
			get
			{
				return _InsurerList;
			}
			set
			{
				_InsurerList = value;
				OnPropertyChanged("InsurerList");
			}
		}

		public Insurerlist SelectedInsurerIndex
		{
			get
			{
				return _SelectedInsurerIndex;
			}
			set
			{
				_SelectedInsurerIndex = value;
				OnPropertyChanged("SelectedInsurerIndex");
			}
		}
		public Action CloseAction { get; set; }

		#region Работа с формами

		private void savingForm()
		{
			try
			{
				using (pu6Entities db = new pu6Entities())
				{
					// With lazy loading off, only the collections named in the Include calls are
					// loaded, so the copy sees exactly those.
					db.ChangeTracker.LazyLoadingEnabled = false;
					// Both Include/ThenInclude pairs start from the staff collection, so each
					// staff row arrives with its events and its annulled events.
					var sss = db.FormsSZV_TD_2020
						.AsNoTracking()
						.Include(x => x.FormsSZV_TD_2020_Staff)
						.ThenInclude(x => x.FormsSZV_TD_2020_Staff_Events)
						.Include(x => x.FormsSZV_TD_2020_Staff)						
						.ThenInclude(x => x.FormsSZV_TD_2020_Staff_AnnuledEvents)
						.FirstOrDefault(x => x.ID == efsID);
					// If the source has gone, the method returns silently and the window stays
					// open.
					if (sss == null)
						return;

					// Year, Month, Annuled and AnnulDate come from the source, not from this view
					// model's Year and Annuled. DateFilling.Value is non-null because validation
					// has already passed.
					var newForm = new FormsSZV_TD_2020()
					{
						InsurerID = sss.InsurerID,
						Year = sss.Year,
						Month = sss.Month,
						Annuled = sss.Annuled,
						AnnulDate = sss.AnnulDate,                        
						DateFilling = DateFilling.Value,
						ConfirmLastName = ConfirmLastName ?? "",
						ConfirmFirstName = ConfirmFirstName ?? "",
						ConfirmMiddleName = ConfirmMiddleName ?? "",
						ConfirmDolgn = ConfirmDolgn ?? "",
						AssigneeID = (SelectedInsurerIndex != null && SelectedInsurerIndex.ID > 0) ? SelectedInsurerIndex.ID : (long?)null
					};

					foreach (var k in sss.FormsSZV_TD_2020_Staff)
					{
						// The parent keys are null here because EF fills them from the navigation
						// collections when the graph is saved.
						FormsSZV_TD_2020_Staff f_staff = new FormsSZV_TD_2020_Staff()
						{
							FormsSZV_TD_2020_ID = null,
							FormsEFS_2023_ID=null,
							StaffID = k.StaffID,
							ZayavOProdoljDate = k.ZayavOProdoljDate,
							ZayavOProdoljState = k.ZayavOProdoljState,
							ZayavOPredostDate = k.ZayavOPredostDate,
							ZayavOPredostState = k.ZayavOPredostState
						};

						foreach (var t in k.FormsSZV_TD_2020_Staff_Events)
						{
							// Only a copy made with Annuled set annuls events, and only those not
							// annulled already. For example, with Annuled true an unannulled event
							// gets true and AnnulDate (or today), while an already annulled event
							// keeps its own flag and date.
							var sourceAnnulled = (t.Annuled != null && t.Annuled.Value);
							var AnnuledParam = Annuled && !sourceAnnulled;
							var items  = f_staff.FormsSZV_TD_2020_Staff_Events;
							// UUIDs are copied unchanged, so the new form's events carry the same
							// identifiers as the source's.
							items.Add(new FormsSZV_TD_2020_Staff_Events()
							{
								UUID = t.UUID,
								TypesOfEvents_ID = t.TypesOfEvents_ID,
								DateOfEvent = t.DateOfEvent,
								Sovmestitel = t.Sovmestitel,
								Svedenia = t.Svedenia,
								Dolgn = t.Dolgn,
								Department = t.Department,
								Statya = t.Statya,
								Punkt = t.Punkt,
								OsnUvolName = t.OsnUvolName,
								OsnUvolStartya = t.OsnUvolStartya,
								OsnUvolChyast = t.OsnUvolChyast,
								OsnUvolPunkt = t.OsnUvolPunkt,
								OsnUvolPodPunkt = t.OsnUvolPodPunkt,
								OsnUvolParagraph = t.OsnUvolParagraph,
								Prichina = t.Prichina,
								Annuled = AnnuledParam ? true : t.Annuled,
								AnnuleDate = AnnuledParam ? (AnnulDate?.Date ?? DateTime.Now.Date) : t.AnnuleDate,
								VydPoruchRaboty = t.VydPoruchRaboty,
								KodVypFunc = t.KodVypFunc,
								NorthRegion = t.NorthRegion,
								DateFrom = t.DateFrom,
								OsnName1 = t.OsnName1,
								OsnDate1 = t.OsnDate1,
								OsnNum1 = t.OsnNum1,
								OsnSer1 = t.OsnSer1,
								OsnName2 = t.OsnName2,
								OsnDate2 = t.OsnDate2,
								OsnNum2 = t.OsnNum2,
								OsnSer2 = t.OsnSer2,
								KodVypFuncOKZ = t.KodVypFuncOKZ,
								DateTo = t.DateTo,
								PrichinaID = (t.PrichinaID ?? 0) > 0 ? t.PrichinaID : null,
								GPHID = (t.GPHID ?? 0) > 0 ? t.GPHID : null,
								RegNum1 = t.RegNum1,
								RegNum2 = t.RegNum2
							});							
						}

						// Annulled-event entries are copied with just their UUID and date.
						foreach (var p in k.FormsSZV_TD_2020_Staff_AnnuledEvents)
						{
							f_staff.FormsSZV_TD_2020_Staff_AnnuledEvents.Add(new FormsSZV_TD_2020_Staff_AnnuledEvents()
							{
								UUID_Annuled = p.UUID_Annuled,
								Date_Annuled = p.Date_Annuled
							});
						}
						newForm.FormsSZV_TD_2020_Staff.Add(f_staff);
					}

					// Adding the root adds the whole new graph, one SaveChanges inserts it all,
					// and the window closes only after that succeeds.
					db.FormsSZV_TD_2020.Add(newForm);
					db.SaveChanges();
					_mainWindow.Close();
				}
			}
			catch (DbUpdateException e)
			{
				// The inner message is appended on a new line only when one exists.
				string inner = (e.InnerException != null) ? e.InnerException.Message : "";
				_dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка при копировании Формы СЗВ-ТД! Код ошибки: ", e.Message + (string.IsNullOrEmpty(inner) ? "" : " \n" + inner), "Ok", null);
			}
			catch (Exception ex)
			{
				// Any other error is only logged, and the window stays open.
				log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
			}
		}
		#endregion

		public void SaveBtn_Click()
		{
			// When validation fails, nothing is saved and only the field colours change.
			if (validation())
			{
				savingForm();
				return;
			}
		}
		private bool validation()
		{
			var flag = true;
			if (DateFilling == null)
			{
				DateUnderwriteColor = "Red";
				flag = false;
			}
			// This fails only when both names are empty; either one alone is enough.
			if (string.IsNullOrEmpty(ConfirmLastName) && string.IsNullOrEmpty(ConfirmFirstName))
			{
				ConfirmLastNameColor = "Red";
				ConfirmFirstNameColor = "Red";
				flag = false;
			}
			return flag;
		}

		#region Свойства элеменов формы
		public string DateUnderwriteColor
		{
			get
			{
				return _DateUnderwriteColor;
			}
			set
			{
				_DateUnderwriteColor = value;
				OnPropertyChanged("DateUnderwriteColor");
			}
		}
		public string ConfirmLastNameColor
		{
			get
			{
				return _ConfirmLastNameColor;
			}
			set
			{
				_ConfirmLastNameColor = value;
				OnPropertyChanged("ConfirmLastNameColor");
			}
		}
		public string ConfirmFirstNameColor
		{
			get
			{
				return _ConfirmFirstNameColor;
			}
			set
			{
				_ConfirmFirstNameColor = value;
				OnPropertyChanged("ConfirmFirstNameColor");
			}
		}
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
		public bool Annuled
		{
			get
			{
				return _Annuled;
			}
			set
			{
				_Annuled = value;
				OnPropertyChanged("Annuled");
			}
		}
		public string ConfirmLastName
		{
			get
			{
				return _ConfirmLastName;
			}
			set
			{
				_ConfirmLastName = value;
				OnPropertyChanged("ConfirmLastName");
			}
		}
		public string ConfirmFirstName
		{
			get
			{
				return _ConfirmFirstName;
			}
			set
			{
				_ConfirmFirstName = value;
				OnPropertyChanged("ConfirmFirstName");
			}
		}
		public string ConfirmMiddleName
		{
			get
			{
				return _ConfirmMiddleName;
			}
			set
			{
				_ConfirmMiddleName = value;
				OnPropertyChanged("ConfirmMiddleName");
			}
		}
		public DateTime? DateFilling
		{
			get
			{
				return _DateFilling;
			}
			set
			{
				_DateFilling = value;
				OnPropertyChanged("DateFilling");
			}
		}
		public DateTime? AnnulDate
		{
			get
			{
				return _AnnulDate;
			}
			set
			{
				_AnnulDate = value;
				OnPropertyChanged("AnnulDate");
			}
		}


		/// <summary>
		/// ToString returns Drop for display; ID 0 is reserved for the "not chosen" entry.
		/// </summary>
		public class Insurerlist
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
