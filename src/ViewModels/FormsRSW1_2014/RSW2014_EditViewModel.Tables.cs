/*
 * Builds the display rows for the section grids of the RSW-2014 edit form from the entity lists,
 * and runs the add, edit, delete and recalculation commands for sections 2.1, 2.4 and 3.4. Each
 * *_upd method rebuilds its ObservableCollection of formatted strings from the matching RSW_* list
 * and then restores the selected row by ID. Commands pass data to child dialogs through the static
 * RSW2014_Stat holder, which PrepareChild fills first. Dialog callbacks then rebuild the affected
 * table, and for sections 2.1 and 2.4 they also call Calc. Deletes remove the entity from the
 * in-memory list and, if it has a nonzero ID, from the shared db context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using PU.Models;
using Avalonia.Controls.Primitives;
using DynamicData;
using ReactiveUI;
using System.Reactive;
using PU.Classes;
using Avalonia.Controls;
using PU.Views;
using Avalonia.Interactivity;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Xml.Serialization;
using Avalonia;
using Avalonia.Collections;
using Microsoft.EntityFrameworkCore;
using Avalonia.Media;

namespace PU.ViewModels.FormsRSW1_2014
{
	public partial class RSW2014_EditViewModel : ViewModelBase, INotifyPropertyChanged
	{
		#region Обновление таблиц
		private void Table2_4_upd()
		{
			// Remembers the selected row's ID so the same record can be reselected after the
			// collection is rebuilt. If that ID no longer exists, FirstOrDefault leaves the
			// selection null.
			long selID = Table2_4_Selected != null ? Table2_4_Selected.ID : 0;
			Table2_4 = new ObservableCollection<Table2_4Class>();
			foreach (var c in RSW_2_4_List)
			{
				string s = "";
				if (c.FilledBase != null)
				{
					// FilledBase codes 0, 1 and 2 map to text, and any other value or null leaves
					// the column empty.
					if (c.FilledBase == 0) s = "спецоценки";
					else if (c.FilledBase == 1) s = "аттестации рабочих мест";
					else if (c.FilledBase == 2) s = "спецоценки и аттестации рабочих мест";
				}
				Table2_4.Add(new Table2_4Class
				{
					ID = c.ID,
					CodeBase = (c.CodeBase == null) ? "" : ((byte)c.CodeBase).ToString(),
					FilledBase = s,
					O4 = Convert.ToDecimal(c.s_244_0).ToString("N2"),
					B34 = Convert.ToDecimal(c.s_250_0).ToString("N2"),
					B33 = Convert.ToDecimal(c.s_256_0).ToString("N2"),
					B32 = Convert.ToDecimal(c.s_262_0).ToString("N2"),
					B31 = Convert.ToDecimal(c.s_268_0).ToString("N2"),
				});
			}
			Table2_4_Selected = Table2_4.FirstOrDefault(x => x.ID == selID);
		}
		private void Table3_4_upd()
		{
			long selID = Table3_4_Selected != null ? Table3_4_Selected.ID : 0;
			Table3_4 = new ObservableCollection<Table3_4Class>();
			foreach (var c in RSW_3_4_List)
			{
				Table3_4.Add(new Table3_4Class
				{
					ID = c.ID,
					NumOrd = (c.NumOrd == null) ? "" : ((long)c.NumOrd).ToString(),
					OKWED = c.OKWED,
					NameOKWED = c.NameOKWED,
					Income = Convert.ToDecimal(c.Income ?? 0).ToString("N2"),
					RateIncome = Convert.ToDecimal(c.RateIncome ?? 0).ToString("N5")
				});
			}
			Table3_4_Selected = Table3_4.FirstOrDefault(x => x.ID == selID);
			// Raises change notifications for the two total properties so that bindings re-read
			// them after the rows change.
			OnPropertyChanged("IncomeTotal3_4");
			OnPropertyChanged("RateIncomeTotal3_4");
		}
		private void Table4_upd()
		{
			long selID = Table4_Selected != null ? Table4_Selected.ID : 0;
			Table4 = new ObservableCollection<Table4Class>();
			foreach (var c in RSW_4_List)
			{
				Table4.Add(new Table4Class
				{
					ID = c.ID,
					NumOrd = (c.NumOrd == null) ? "" : ((long)c.NumOrd).ToString(),
					CodeBase = (c.CodeBase == null) ? "" : ((byte)c.CodeBase).ToString(),
					Period = ((c.MonthPer == null) ? "" : ((byte)c.MonthPer).ToString("00")) + "." + ((c.YearPer == null) ? "" : ((short)c.YearPer).ToString()),
					Strah2014 = Convert.ToDecimal(c.Strah2014 ?? 0).ToString("N2"),
					Strah2013 = Convert.ToDecimal(c.Strah2013 ?? 0).ToString("N2"),
					Nakop2013 = Convert.ToDecimal(c.Nakop2013 ?? 0).ToString("N2"),
					Dop1 = Convert.ToDecimal(c.Dop1 ?? 0).ToString("N2"),
					Dop2 = Convert.ToDecimal(c.Dop2 ?? 0).ToString("N2"),
					Dop21 = Convert.ToDecimal(c.Dop21 ?? 0).ToString("N2"),
					OMS = Convert.ToDecimal(c.OMS ?? 0).ToString("N2"),
				});
			}
			Table4_Selected = Table4.FirstOrDefault(x => x.ID == selID);
		}
		private void Table5_upd()
		{
			long selID = Table5_Selected != null ? Table5_Selected.ID : 0;
			Table5 = new ObservableCollection<Table5Class>();
			foreach (var c in RSW_5_List)
			{
				Table5.Add(new Table5Class
				{
					ID = c.ID,
					NumOrd = (c.NumOrd == null) ? "" : ((long)c.NumOrd).ToString(),
					Insurance = c.Insurance,
					SumPay = Convert.ToDecimal(c.SumPay ?? 0).ToString("N2"),
					SumPay_0 = Convert.ToDecimal(c.SumPay_0 ?? 0).ToString("N2"),
					SumPay_1 = Convert.ToDecimal(c.SumPay_1 ?? 0).ToString("N2"),
					SumPay_2 = Convert.ToDecimal(c.SumPay_2 ?? 0).ToString("N2"),
				});
			}
			Table5_Selected = Table5.FirstOrDefault(x => x.ID == selID);
		}
		private void Table6_upd()
		{
			long selID = Table6_Selected != null ? Table6_Selected.ID : 0;
			Table6 = new ObservableCollection<Table6Class>();
			foreach (var c in RSW_6_1_List)
			{
				Table6.Add(new Table6Class
				{
					ID = c.ID,
					FIO = ((c.Staff != null) ? $"{c.Staff.LastName} {c.Staff.FirstName} {c.Staff.MiddleName}" : ""),
					SNILS = ((c.Staff != null) ? Utils.ParseSNILS(c.Staff.InsuranceNumber, c.Staff.ControlNumber) : ""),
					TabelNumber = (c.Staff?.TabelNumber != null) ? ((long)c.Staff.TabelNumber).ToString() : "",
					Sex = (c.Staff == null || c.Staff.Sex == null) ? "" : (c.Staff.Sex == 0 ? "М" : "Ж"),
					Dismissed = (((int?)c.Staff?.Dismissed ?? 0) == 1 ? "У" : ""),
					DateBirth = ((c.Staff?.DateBirth != null) ? ((DateTime)c.Staff.DateBirth).ToShortDateString() : ""),
					TypeInfo = c.TypeInfo != null ? c.TypeInfo.Name : "",
					Year = c.Year.ToString(),
					KorrPeriod = GetPeriodName(c.YearKorr, c.QuarterKorr),
					SumOPS = (c.SumFeePFR ?? 0).ToString("N2"),
				});
			}
			Table6_Selected = Table6.FirstOrDefault(x => x.ID == selID);
		}

		/// <summary>
		/// Returns "quarter - name" when Options.RaschetPeriodInternal has an entry with the same
		/// year and quarter. It returns an empty string when the year is null or 0, the quarter is
		/// null, the list is null, or nothing matches.
		/// </summary>
		string GetPeriodName(short? year, byte? quarter)
		{
			if (year == null || year == 0 || quarter == null) return "";

			string name = Options.RaschetPeriodInternal?.FirstOrDefault(x => x.Year == year.Value && x.Kvartal == quarter.Value)?.Name;
			if (name != null) return $"{quarter.Value} - {name}";

			return "";
		}

		private void RefreshSection6()
		{
			// A year of 0 or a quarter value of 20 skips the database query and shows an empty
			// section 6 table.
			if (CurrentYear == 0 || CurrentQuarter == 20)
			{
				RSW_6_1_List = new List<FormsRSW2014_1_Razd_6_1>();
			}
			else
			{
				// Queries through the view model's shared db context. Staff and TypeInfo are
				// included because Table6_upd reads both for display.
				RSW_6_1_List = db.FormsRSW2014_1_Razd_6_1.Include(x => x.Staff).Include(x => x.TypeInfo)
					.Where(x => x.InsurerID == Options.InsID && x.Year == CurrentYear && x.Quarter == CurrentQuarter).OrderBy(x => x.ID).ToList();
			}
			Table6_upd();
		}
		private void RefreshSection6AfterChildDialog()
		{
			// Uses a separate short-lived context with AsNoTracking, so the rows come straight
			// from the database rather than from entities already tracked by the shared context.
			// Table6_upd runs inside the using block while that context is still open.
			using (var db = new pu6Entities())
			{
				RSW_6_1_List = db.FormsRSW2014_1_Razd_6_1.AsNoTracking().Include(x => x.Staff).Include(x => x.TypeInfo).Where(x => x.InsurerID == Options.InsID && x.Year == CurrentYear && x.Quarter == CurrentQuarter).OrderBy(x => x.ID).ToList();
				Table6_upd();
			}
		}

		#endregion

		/// <summary>
		/// Resets Saved so that a dialog closed without saving is ignored, and maps yearType 2012
		/// to 2014. The list assignments share the same list objects with the child dialog; they
		/// are not copies.
		/// </summary>
		private void PrepareChild()
		{
			RSW2014_Stat.Saved = false;
			RSW2014_Stat.yearType = yearType == 2012 ? (short)2014 : yearType;
			RSW2014_Stat.Year = CurrentYear;
			RSW2014_Stat.Quarter = CurrentQuarter;
			RSW2014_Stat.CorrectionNum = CorrectionNum != null ? (byte)CorrectionNum : (byte)0;
			RSW2014_Stat.RSW_2_1_List = RSW_2_1_List;
			RSW2014_Stat.RSW_2_4_List = RSW_2_4_List;
			RSW2014_Stat.RSW_3_4_List = RSW_3_4_List;
			RSW2014_Stat.RSW_4_List = RSW_4_List;
			RSW2014_Stat.RSW_5_List = RSW_5_List;
		}

		private void NoSelection()
		{
			_dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбрана запись", "Ok", null);
		}
		/// <summary>
		/// deleteAction runs only if the user answers Yes. The method is async void, so callers
		/// continue before the answer arrives.
		/// </summary>
		private async void ConfirmSectionDelete(Action deleteAction)
		{
			if (await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", $"Вы уверены в том, что желаете удалить текущую запись?", "YesNo"))
				deleteAction?.Invoke();
		}

		#region Раздел 2.1
		private void Add2_1_Click()
		{
			PrepareChild();
			// The "add" mode is temporary, and the callback restores Action to the view model's
			// action field whether or not the record was saved.
			RSW2014_Stat.Action = "add";
			RSW2014_Stat.Razd_2_1 = new FormsRSW2014_1_Razd_2_1
			{
				InsurerID = Options.InsID,
				Year = (short)CurrentYear,
				Quarter = (byte)CurrentQuarter,
				CorrectionNum = RSW2014_Stat.CorrectionNum,
				AutoCalc = false,
			};
			_dialogService.ShowDialog_RSW2014_2_1_Edit(_mainWindow, () =>
			{
				// The new entity joins the list only when the dialog set Saved and left a record.
				// Calc then recomputes the dependent values.
				if (RSW2014_Stat.Saved && RSW2014_Stat.Razd_2_1 != null)
				{
					RSW_2_1_List.Add(RSW2014_Stat.Razd_2_1);
					Table2_1_upd();
					Calc();
				}
				RSW2014_Stat.Action = action;
			});
		}
		private void Edit2_1_Click()
		{
			if (Table2_1_Selected == null) { NoSelection(); return; }
			// The grid row holds only formatted strings, so the entity is looked up in the list by
			// the row's ID. If it is missing, the method does nothing.
			var ed = RSW_2_1_List.FirstOrDefault(x => x.ID == Table2_1_Selected.ID);
			if (ed == null) return;
			PrepareChild();
			RSW2014_Stat.Action = "edit";
			RSW2014_Stat.Razd_2_1 = ed;
			_dialogService.ShowDialog_RSW2014_2_1_Edit(_mainWindow, () =>
			{
				// The callback does not check Saved. It rebuilds the rows from the list, which
				// holds the same object that was handed to the dialog.
				Table2_1_upd();
				Calc();
				RSW2014_Stat.Action = action;
			});
		}
		private void Del2_1_Click()
		{
			if (Table2_1_Selected == null) { NoSelection(); return; }
			var ed = RSW_2_1_List.FirstOrDefault(x => x.ID == Table2_1_Selected.ID);
			if (ed == null) { return; }

			ConfirmSectionDelete(() =>
			{
				RSW_2_1_List.Remove(ed);
				// An ID of 0 marks a record that has no database row, so it is only dropped from
				// the list. Otherwise it is also removed from the shared db context.
				if (ed.ID != 0)
				{
					db.FormsRSW2014_1_Razd_2_1.Remove(ed);
				}
				Table2_1_upd();
				Calc();
			});
		}
		private void Recalc2_1_Click()
		{
			PrepareChild();
			// Setting the list to null marks the dialog's result as empty, so the callback exits
			// without changes if the dialog did not supply a new list.
			RSW2014_Stat.RSW_2_1_List = null;
			_dialogService.ShowDialog_RSW2014_2_1_Filling(_mainWindow, () =>
			{
				if (RSW2014_Stat.RSW_2_1_List == null) return;
				// Stored records (ID not 0) that are absent from the dialog's new list are removed
				// from the context before the in-memory list is replaced.
				db.FormsRSW2014_1_Razd_2_1.RemoveRange(RSW_2_1_List.Where(x => x.ID != 0 && !RSW2014_Stat.RSW_2_1_List.Contains(x)).ToList());
				RSW_2_1_List.Clear();
				foreach (var c in RSW2014_Stat.RSW_2_1_List)
				{
					// Collects public and non-public instance properties whose setter exists and
					// is not virtual.
					PropertyInfo[] propertyInfoArray = typeof(FormsRSW2014_1_Razd_2_1).GetProperties(
						BindingFlags.NonPublic |
						BindingFlags.Public |
						BindingFlags.Instance).Where(p => p.GetSetMethod() != null && !p.GetSetMethod().IsVirtual).ToArray();
					foreach (var p in propertyInfoArray)
					{
						// Leading underscores are trimmed, and only names starting with "s_" are
						// processed. The matching public property is then looked up on the item.
						var pName = p.Name.TrimStart('_');

						if (!pName.StartsWith("s_")) continue;

						var tarProp = c.GetType().GetProperty(pName);
						if (tarProp == null) continue;

						var tarValue = tarProp.GetValue(c, null);
						// Extracts a short type name. For Nullable<decimal>, the full name is
						// "System.Nullable`1[[System.Decimal, ...]]", which is cut to
						// "System.Decimal, ...", then split on the comma and the dot to give
						// "decimal". A plain "System.Decimal" also yields "decimal".
						var str = tarProp.PropertyType.FullName ?? "";
						if (str.Contains("["))
							str = str.Substring(str.IndexOf('[') + 2, str.Length - str.IndexOf('[') - 4);
						str = str.Split(',')[0].Split('.')[1].ToLower();
						switch (str)
						{
							case "decimal":
								// Rounds to two places away from zero, for example 10.125 becomes
								// 10.13, and writes 0 where the value was null.
								tarProp.SetValue(c, tarValue != null ? Math.Round((decimal)tarValue, 2, MidpointRounding.AwayFromZero) : 0M, null);
								break;
						}
					}
					RSW_2_1_List.Add(c);
				}
				Table2_1_upd();
				Calc();
			});
		}
		#endregion

		#region Раздел 2.4
		/// <summary>
		/// Same add flow as section 2.1, but it works on section 2.4 entities and refreshes the 2.4
		/// table.
		/// </summary>
		private void Add2_4_Click()
		{
			PrepareChild();
			RSW2014_Stat.Action = "add";
			RSW2014_Stat.Razd_2_4 = new FormsRSW2014_1_Razd_2_4
			{
				InsurerID = Options.InsID,
				Year = (short)CurrentYear,
				Quarter = (byte)CurrentQuarter,
				CorrectionNum = RSW2014_Stat.CorrectionNum,
				AutoCalc = false,
			};
			_dialogService.ShowDialog_RSW2014_2_4_Edit(_mainWindow, () =>
			{
				if (RSW2014_Stat.Saved && RSW2014_Stat.Razd_2_4 != null)
				{
					RSW_2_4_List.Add(RSW2014_Stat.Razd_2_4);
					Table2_4_upd();
					Calc();
				}
				RSW2014_Stat.Action = action;
			});
		}
		private void Edit2_4_Click()
		{
			if (Table2_4_Selected == null) { NoSelection(); return; }
			var ed = RSW_2_4_List.FirstOrDefault(x => x.ID == Table2_4_Selected.ID);
			if (ed == null) return;
			PrepareChild();
			RSW2014_Stat.Action = "edit";
			RSW2014_Stat.Razd_2_4 = ed;
			_dialogService.ShowDialog_RSW2014_2_4_Edit(_mainWindow, () =>
			{
				Table2_4_upd();
				Calc();
				RSW2014_Stat.Action = action;
			});
		}
		private void Del2_4_Click()
		{
			if (Table2_4_Selected == null) { NoSelection(); return; }
			// The lookup by the selected row's ID must succeed before confirmation is asked, so a
			// stale selection silently does nothing.
			var ed = RSW_2_4_List.FirstOrDefault(x => x.ID == Table2_4_Selected.ID);
			if (ed == null) { return; }

			ConfirmSectionDelete(() =>
			{
				RSW_2_4_List.Remove(ed);
				if (ed.ID != 0)
				{
					db.FormsRSW2014_1_Razd_2_4.Remove(ed);
				}
				Table2_4_upd();
				Calc();
			});
		}
		#endregion

		#region Раздел 3.4
		private void Add3_4_Click()
		{
			PrepareChild();
			RSW2014_Stat.Action = "add";
			RSW2014_Stat.RSW_3_4_List = RSW_3_4_List;
			RSW2014_Stat.Razd_3_4 = new FormsRSW2014_1_Razd_3_4
			{
				InsurerID = Options.InsID,
				Year = (short)CurrentYear,
				Quarter = (byte)CurrentQuarter,
				CorrectionNum = RSW2014_Stat.CorrectionNum,
				NumOrd = RSW_3_4_List.Any(x => x.NumOrd != null) ? ((long)RSW_3_4_List.Where(x => x.NumOrd != null).Max(x => x.NumOrd) + 1) : 1,
			};
			_dialogService.ShowDialog_RSW2014_3_4_Edit(_mainWindow, () =>
			{
				if (RSW2014_Stat.Saved && RSW2014_Stat.Razd_3_4 != null)
				{
					RSW_3_4_List.Add(RSW2014_Stat.Razd_3_4);
					// Unlike sections 2.1 and 2.4, section 3.4 changes only rebuild the table and
					// the totals notifications, without calling Calc.
					Table3_4_upd();
				}
				RSW2014_Stat.Action = action;
			});
		}
		private void Edit3_4_Click()
		{
			if (Table3_4_Selected == null) { NoSelection(); return; }
			var ed = RSW_3_4_List.FirstOrDefault(x => x.ID == Table3_4_Selected.ID);
			if (ed == null) return;
			PrepareChild();
			RSW2014_Stat.Action = "edit";
			RSW2014_Stat.RSW_3_4_List = RSW_3_4_List;
			RSW2014_Stat.Razd_3_4 = ed;
			_dialogService.ShowDialog_RSW2014_3_4_Edit(_mainWindow, () =>
			{
				// The table is rebuilt even if the dialog was cancelled, because the entity object
				// was passed to the dialog directly.
				Table3_4_upd();
				RSW2014_Stat.Action = action;
			});
		}
		#endregion

	}
}
