using Avalonia;
using Avalonia.Controls;
using ReactiveUI;
using PU.Models;
using System;
using System.Linq;
using System.Reactive;
using System.Collections.ObjectModel;
using Microsoft.EntityFrameworkCore;
using Avalonia.Interactivity;
using PU.Classes;
using Avalonia.Controls.Primitives;
using Avalonia.VisualTree;

namespace PU.ViewModels.FormsRSW1_2014
{
	public partial class RSW2014_EditViewModel : ViewModelBase
	{
		/// <summary>
		/// Copies each listed view-model field into the same-named property of RSWdata, then rounds
		/// every amount in place. Only the fields assigned here are updated; any other property
		/// keeps whatever RSWdata already held. The cast lines below fill properties that accept
		/// long? from view-model fields that are assigned through an explicit conversion.
		/// </summary>
		void ApplyFields()
		{
			RSWdata.s_100_0 = s_100_0;
			RSWdata.s_100_1 = s_100_1;
			RSWdata.s_100_2 = s_100_2;
			RSWdata.s_100_3 = s_100_3;
			RSWdata.s_100_4 = s_100_4;
			RSWdata.s_100_5 = s_100_5;
			RSWdata.s_110_0 = s_110_0;
			RSWdata.s_110_3 = s_110_3;
			RSWdata.s_110_4 = s_110_4;
			RSWdata.s_110_5 = s_110_5;
			RSWdata.s_111_0 = s_111_0;
			RSWdata.s_111_3 = s_111_3;
			RSWdata.s_111_4 = s_111_4;
			RSWdata.s_111_5 = s_111_5;
			RSWdata.s_112_0 = s_112_0;
			RSWdata.s_112_3 = s_112_3;
			RSWdata.s_112_4 = s_112_4;
			RSWdata.s_112_5 = s_112_5;
			RSWdata.s_113_0 = s_113_0;
			RSWdata.s_113_3 = s_113_3;
			RSWdata.s_113_4 = s_113_4;
			RSWdata.s_113_5 = s_113_5;
			RSWdata.s_114_0 = s_114_0;
			RSWdata.s_114_3 = s_114_3;
			RSWdata.s_114_4 = s_114_4;
			RSWdata.s_114_5 = s_114_5;
			RSWdata.s_120_0 = s_120_0;
			RSWdata.s_120_1 = s_120_1;
			RSWdata.s_120_2 = s_120_2;
			RSWdata.s_120_3 = s_120_3;
			RSWdata.s_120_4 = s_120_4;
			RSWdata.s_120_5 = s_120_5;
			RSWdata.s_121_0 = s_121_0;
			RSWdata.s_121_1 = s_121_1;
			RSWdata.s_130_0 = s_130_0;
			RSWdata.s_130_1 = s_130_1;
			RSWdata.s_130_2 = s_130_2;
			RSWdata.s_130_3 = s_130_3;
			RSWdata.s_130_4 = s_130_4;
			RSWdata.s_130_5 = s_130_5;
			RSWdata.s_140_0 = s_140_0;
			RSWdata.s_140_1 = s_140_1;
			RSWdata.s_140_2 = s_140_2;
			RSWdata.s_140_3 = s_140_3;
			RSWdata.s_140_4 = s_140_4;
			RSWdata.s_140_5 = s_140_5;
			RSWdata.s_141_0 = s_141_0;
			RSWdata.s_141_1 = s_141_1;
			RSWdata.s_141_2 = s_141_2;
			RSWdata.s_141_3 = s_141_3;
			RSWdata.s_141_4 = s_141_4;
			RSWdata.s_141_5 = s_141_5;
			RSWdata.s_142_0 = s_142_0;
			RSWdata.s_142_1 = s_142_1;
			RSWdata.s_142_2 = s_142_2;
			RSWdata.s_142_3 = s_142_3;
			RSWdata.s_142_4 = s_142_4;
			RSWdata.s_142_5 = s_142_5;
			RSWdata.s_143_0 = s_143_0;
			RSWdata.s_143_1 = s_143_1;
			RSWdata.s_143_2 = s_143_2;
			RSWdata.s_143_3 = s_143_3;
			RSWdata.s_143_4 = s_143_4;
			RSWdata.s_143_5 = s_143_5;
			RSWdata.s_144_0 = s_144_0;
			RSWdata.s_144_1 = s_144_1;
			RSWdata.s_144_2 = s_144_2;
			RSWdata.s_144_3 = s_144_3;
			RSWdata.s_144_4 = s_144_4;
			RSWdata.s_144_5 = s_144_5;
			RSWdata.s_150_0 = s_150_0;
			RSWdata.s_150_1 = s_150_1;
			RSWdata.s_150_2 = s_150_2;
			RSWdata.s_150_3 = s_150_3;
			RSWdata.s_150_4 = s_150_4;
			RSWdata.s_150_5 = s_150_5;
			RSWdata.s_220_0 = s_220_0;
			RSWdata.s_220_1 = s_220_1;
			RSWdata.s_220_2 = s_220_2;
			RSWdata.s_220_3 = s_220_3;
			RSWdata.s_221_0 = s_221_0;
			RSWdata.s_221_1 = s_221_1;
			RSWdata.s_221_2 = s_221_2;
			RSWdata.s_221_3 = s_221_3;
			RSWdata.s_223_0 = s_223_0;
			RSWdata.s_223_1 = s_223_1;
			RSWdata.s_223_2 = s_223_2;
			RSWdata.s_223_3 = s_223_3;
			RSWdata.s_224_0 = s_224_0;
			RSWdata.s_224_1 = s_224_1;
			RSWdata.s_224_2 = s_224_2;
			RSWdata.s_224_3 = s_224_3;
			RSWdata.s_225_0 = (long?)s_225_0;
			RSWdata.s_225_1 = (long?)s_225_1;
			RSWdata.s_225_2 = (long?)s_225_2;
			RSWdata.s_225_3 = (long?)s_225_3;
			RSWdata.s_230_0 = s_230_0;
			RSWdata.s_230_1 = s_230_1;
			RSWdata.s_230_2 = s_230_2;
			RSWdata.s_230_3 = s_230_3;
			RSWdata.s_231_0 = s_231_0;
			RSWdata.s_231_1 = s_231_1;
			RSWdata.s_231_2 = s_231_2;
			RSWdata.s_231_3 = s_231_3;
			RSWdata.s_233_0 = s_233_0;
			RSWdata.s_233_1 = s_233_1;
			RSWdata.s_233_2 = s_233_2;
			RSWdata.s_233_3 = s_233_3;
			RSWdata.s_234_0 = s_234_0;
			RSWdata.s_234_1 = s_234_1;
			RSWdata.s_234_2 = s_234_2;
			RSWdata.s_234_3 = s_234_3;
			RSWdata.s_235_0 = (long?)s_235_0;
			RSWdata.s_235_1 = (long?)s_235_1;
			RSWdata.s_235_2 = (long?)s_235_2;
			RSWdata.s_235_3 = (long?)s_235_3;
			RSWdata.s_321_0 = (long?)s_321_0;
			RSWdata.s_321_1 = (long?)s_321_1;
			RSWdata.s_321_2 = (long?)s_321_2;
			RSWdata.s_321_3 = (long?)s_321_3;
			RSWdata.s_322_0 = (long?)s_322_0;
			RSWdata.s_322_1 = (long?)s_322_1;
			RSWdata.s_322_2 = (long?)s_322_2;
			RSWdata.s_322_3 = (long?)s_322_3;
			RSWdata.s_331_0 = (long?)s_331_0;
			RSWdata.s_331_1 = (long?)s_331_1;
			RSWdata.s_331_2 = (long?)s_331_2;
			RSWdata.s_331_3 = (long?)s_331_3;
			RSWdata.s_332_0 = (long?)s_332_0;
			RSWdata.s_332_1 = (long?)s_332_1;
			RSWdata.s_332_2 = (long?)s_332_2;
			RSWdata.s_332_3 = (long?)s_332_3;
			RSWdata.s_334_0 = s_334_0;
			RSWdata.s_334_1 = s_334_1;
			RSWdata.s_334_2 = s_334_2;
			RSWdata.s_334_3 = s_334_3;
			RSWdata.s_335_0 = s_335_0;
			RSWdata.s_335_1 = s_335_1;
			RSWdata.s_335_2 = s_335_2;
			RSWdata.s_335_3 = s_335_3;
			RSWdata.s_341_0 = s_341_0;
			RSWdata.s_341_1 = s_341_1;
			RSWdata.s_342_0 = s_342_0;
			RSWdata.s_342_1 = s_342_1;
			RSWdata.s_344_0 = (long?)s_344_0;
			RSWdata.s_344_1 = (long?)s_344_1;
			RSWdata.s_345_0 = s_345_0;
			RSWdata.s_345_1 = s_345_1;
			RSWdata.s_351_0 = s_351_0;
			RSWdata.s_351_1 = s_351_1;
			RSWdata.s_361_0 = s_361_0;
			RSWdata.s_362_0 = s_362_0;
			RSWdata.s_371_0 = s_371_0;
			RSWdata.s_371_1 = s_371_1;
			RSWdata.s_372_0 = s_372_0;
			RSWdata.s_372_1 = s_372_1;
			RSWdata.s_373_0 = s_373_0;
			RSWdata.s_373_1 = s_373_1;
			RSWdata.s_374_0 = s_374_0;
			RSWdata.s_374_1 = s_374_1;
			RSWdata.s_501_0_0 = s_501_0_0;
			RSWdata.s_501_0_1 = s_501_0_1;
			RSWdata.s_501_0_2 = s_501_0_2;
			RSWdata.s_501_0_3 = s_501_0_3;
			RSWdata.s_501_1_0 = s_501_1_0;
			RSWdata.s_501_1_1 = s_501_1_1;
			RSWdata.s_501_1_2 = s_501_1_2;
			RSWdata.s_501_1_3 = s_501_1_3;
			RSWdata.s_122_0 = s_122_0;
			RSWdata.s_122_1 = s_122_1;
			RSWdata.s_122_2 = s_122_2;
			RSWdata.s_122_3 = s_122_3;
			RSWdata.s_122_4 = s_122_4;
			RSWdata.s_122_5 = s_122_5;
			RSWdata.s_123_0 = s_123_0;
			RSWdata.s_123_1 = s_123_1;

			// округление
			foreach (var x in typeof(FormsRSW2014_1_1).GetProperties().Where(x => x.PropertyType == typeof(decimal?) && x.Name.StartsWith("s_", StringComparison.Ordinal)))
			{
				// Rounding covers every decimal? property of FormsRSW2014_1_1 whose name starts
				// with "s_", not just those assigned above. Nulls stay null. AwayFromZero turns
				// 12.345 into 12.35 and -0.005 into -0.01, where the default mode would give 12.34
				// and 0.00.
				var value = (decimal?)x.GetValue(RSWdata);
				if(value!=null)
					x.SetValue(RSWdata, Math.Round(value.Value, 2, MidpointRounding.AwayFromZero));
			}
		}

		void ClearDocType_Click()
		{
			// An index of -1 means no document type is chosen.
			ConfirmDocTypeSelInd = -1;
		}

		void getPrevData()
		{
			// Cleared first so that every early return below leaves no stale previous report
			// behind.
			RSWdataPrev = null;
			if (Options.inputTypeRSW1 != 1)
				return;
			var year = CurrentYear;
			var quarter = CurrentQuarter;
			// Year 0 or quarter 20 is treated as no period chosen, so there is nothing to look up.
			if (year == 0 || quarter == 20)
				return;
			// Quarter codes run 3, 6, 9, 0 within a year, with 0 as the year-end report. For
			// example, 2015/6 looks up 2015/3, and 2015/3 looks up 2014/0. Any other code keeps
			// 20, which the query then searches for as is.
			byte prevQuarter = 20;
			// !!! учитывается, что текущий отчет за последний месяц квартала
			if (quarter == 6)
				prevQuarter = 3;
			else if (quarter == 9)
				prevQuarter = 6;
			else if (quarter == 0)
				prevQuarter = 9;
			else if (quarter == 3)
			{
				prevQuarter = 0;
				year--;
			}

			// Among several corrections of that period, the highest CorrectionNum wins. The result
			// is null when none exists.
			RSWdataPrev = db.FormsRSW2014_1_1
				.Where(x => x.Year == year &&
					x.Quarter == prevQuarter &&
					x.InsurerID == Options.InsID)
				.OrderByDescending(x => x.CorrectionNum)
				.FirstOrDefault();
		}

		void LoadPriorPeriodValues()
		{
			// No seeding happens when input type is 2 or no period is chosen.
			if (Options.inputTypeRSW1 == 2 || CurrentYear == 0 || CurrentQuarter == 20)
				return;

			try
			{
				// The flag stays true while fields are overwritten and totals rebuilt. The finally
				// block clears it even if a query or recalculation throws.
				recalculating = true;

				if (CurrentYear >= 2015 && CurrentQuarter == 3)
				{
					var prev = db.FormsRSW2014_1_1.Where(x => x.Year == (CurrentYear - 1) &&
						x.Quarter == 0 &&
						x.InsurerID == Options.InsID)
						.OrderByDescending(x => x.CorrectionNum)
						.FirstOrDefault();
					if (prev != null)
					{
						s_100_0 =  prev.s_150_0 ?? 0;
						s_100_1 =  prev.s_150_1 ?? 0;
						s_100_2 =  prev.s_150_2 ?? 0;
						s_100_3 =  prev.s_150_3 ?? 0;
						s_100_4 =  prev.s_150_4 ?? 0;
						s_100_5 =  prev.s_150_5 ?? 0;
					}
				}
				else if (CurrentYear >= 2015 && CurrentQuarter != 3 && RSWdataPrev != null)
				{
						s_100_0 = RSWdataPrev.s_100_0 ?? s_100_0;
						s_100_1 = RSWdataPrev.s_100_1 ?? s_100_1;
						s_100_2 = RSWdataPrev.s_100_2 ?? s_100_2;
						s_100_3 = RSWdataPrev.s_100_3 ?? s_100_3;
						s_100_4 = RSWdataPrev.s_100_4 ?? s_100_4;
						s_100_5 = RSWdataPrev.s_100_5 ?? s_100_5;
				}
				// These calls run even when no prior data was found, so totals always reflect the
				// current field values.
				RecalculateSection2_2();
				RecalculateSection2_3();
				RecalculateSection1Contributions();
				RecalculateMainSectionTotals();
			}
			finally
			{
				recalculating = false;
			}
		}

		void LoadSections()
		{
			// An InsurerID of 0 on the entity falls back to the insurer in Options.
			var insID = RSWdata.InsurerID != 0 ? RSWdata.InsurerID : Options.InsID;
			var year = RSWdata.Year;
			var quarter = RSWdata.Quarter;
			var corr = RSWdata.CorrectionNum;
			// Only in edit mode are sections 2.1 to 5 read, matched to this exact correction
			// number. Otherwise those lists keep their current contents.
			if (action == "edit")
			{
				RSW_2_1_List = db.FormsRSW2014_1_Razd_2_1.Where(x => x.InsurerID == insID && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr).ToList();
				RSW_2_4_List = db.FormsRSW2014_1_Razd_2_4.Where(x => x.InsurerID == insID && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr).ToList();
				RSW_3_4_List = db.FormsRSW2014_1_Razd_3_4.Where(x => x.InsurerID == insID && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr).OrderBy(x => x.NumOrd).ToList();
				RSW_4_List = db.FormsRSW2014_1_Razd_4.Where(x => x.InsurerID == insID && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr).OrderBy(x => x.NumOrd).ToList();
				RSW_5_List = db.FormsRSW2014_1_Razd_5.Where(x => x.InsurerID == insID && x.Year == year && x.Quarter == quarter && x.CorrectionNum == corr).OrderBy(x => x.NumOrd).ToList();
			}
			// Section 6.1 is always reloaded, by CurrentYear and CurrentQuarter rather than by
			// correction number. Staff and TypeInfo are loaded eagerly with it.
			RSW_6_1_List = db.FormsRSW2014_1_Razd_6_1.Include(x => x.Staff).Include(x => x.TypeInfo).Where(x => x.InsurerID == insID && x.Year == CurrentYear && x.Quarter == CurrentQuarter).OrderBy(x => x.ID).ToList();

			// The display tables are rebuilt only after all lists are filled, since each is built
			// from its list.
			Table2_1_upd();
			Table2_4_upd();
			Table3_4_upd();
			Table4_upd();
			Table5_upd();
			Table6_upd();
		}

		void Table2_1_upd()
		{
			// The selected row's ID is remembered (0 if none) before the collection is replaced,
			// then used to reselect the row. A row that no longer exists leaves nothing selected.
			var selID = Table2_1_Selected != null ? Table2_1_Selected.ID : 0;
			Table2_1 = new ObservableCollection<Table2_1Class>();
			foreach (var item in RSW_2_1_List)
			{
				// A missing tariff ID or an unknown code shows as an empty string.
				var tariffCode = item.TariffCodeID != null ? tariffCodes.FirstOrDefault(x => x.ID == item.TariffCodeID.Value) : null;
				// Null amounts show as 0.00 in N2 format. OMS comes from s_214_0 when yearType is
				// 2015 and from s_215_0 otherwise.
				Table2_1.Add(new Table2_1Class
				{
					ID = item.ID,
					TariffCode = tariffCode != null ? tariffCode.Code : "",
					OPSLessBase = (item.s_205_0 ?? 0).ToString("N2"),
					OPSMoreBase = (item.s_206_0 ?? 0).ToString("N2"),
					OMS = (yearType == 2015 ? (item.s_214_0 ?? 0) : (item.s_215_0 ?? 0)).ToString("N2")
				});
			}
			Table2_1_Selected = Table2_1.FirstOrDefault(x => x.ID == selID);
		}
	}
}
