/*
 * Builds the RSW-1 edit form for one report. The constructor reads the shared RSW2014_Stat state
 * (action, year type, the record and the previous record), wires the commands and loads document
 * types and tariff codes from the database. It then builds the year and period lists and fills the
 * form from the record, or from defaults when adding. ApplyTitle is the reverse path, copying the
 * title fields back onto RSWdata. Exceptions in the constructor are logged and swallowed, so the
 * view model can be left half-initialised.
 */
using Avalonia.Controls;
using PU.Models;
using PU.Services;
using PU.Classes;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Reflection;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class RSW2014_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        public decimal? s_122_5 { get { return _s_122_5; } set { _s_122_5 = value; OnPropertyChanged(nameof(s_122_5)); } }

        public decimal? s_123_0 { get { return _s_123_0; } set { _s_123_0 = value; OnPropertyChanged(nameof(s_123_0)); } }

        public decimal? s_123_1 { get { return _s_123_1; } set { _s_123_1 = value; OnPropertyChanged(nameof(s_123_1)); } }


        public RSW2014_EditViewModel(Window mainWindow)
        {
            // The database context and logger are created before the try block so the catch can
            // log. A failure creating either one leaves the constructor.
            db = new pu6Entities();
            log = new Logging();

            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                // Values from RSW2014_Stat take priority; FormsOptions.Action is used only when
                // the static action is null.
                this.action = RSW2014_Stat.Action ?? FormsOptions.Action;
                // A yearType of 0 counts as unset and defaults to the 2014 layout.
                this.yearType = RSW2014_Stat.yearType == 0 ? (short)2014 : RSW2014_Stat.yearType;

                this.RSWdata = RSW2014_Stat.RSWdata ?? new FormsRSW2014_1_1();
                this.RSWdataPrev = RSW2014_Stat.RSWdataPrev;

                this.OnPropertyChanged(nameof(IsAddMode));

                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                CancelBtn = ReactiveCommand.Create(CancelBtn_Click);

                ClearDocTypeBtn = ReactiveCommand.Create(ClearDocType_Click);

                Add2_1Btn = ReactiveCommand.Create(Add2_1_Click);
                Edit2_1Btn = ReactiveCommand.Create(Edit2_1_Click);
                Del2_1Btn = ReactiveCommand.Create(Del2_1_Click);
                Recalc2_1Btn = ReactiveCommand.Create(Recalc2_1_Click);

                Add2_4Btn = ReactiveCommand.Create(Add2_4_Click);
                Edit2_4Btn = ReactiveCommand.Create(Edit2_4_Click);
                Del2_4Btn = ReactiveCommand.Create(Del2_4_Click);

                Add3_4Btn = ReactiveCommand.Create(Add3_4_Click);
                Edit3_4Btn = ReactiveCommand.Create(Edit3_4_Click);
                Del3_4Btn = ReactiveCommand.Create(Del3_4_Click);

                Add4Btn = ReactiveCommand.Create(Add4_Click);
                Edit4Btn = ReactiveCommand.Create(Edit4_Click);
                Del4Btn = ReactiveCommand.Create(Del4_Click);
                Recalc4Btn = ReactiveCommand.Create(Recalc4_Click);

                Add5Btn = ReactiveCommand.Create(Add5_Click);
                Edit5Btn = ReactiveCommand.Create(Edit5_Click);
                Del5Btn = ReactiveCommand.Create(Del5_Click);

                Add6Btn = ReactiveCommand.Create(Add6_Click);
                Edit6Btn = ReactiveCommand.Create(Edit6_Click);
                Del6Btn = ReactiveCommand.Create(Del6_Click);

                docTypes = db.DocumentTypes.OrderBy(x => x.Name).ToList();
                // The codes are kept in the same name order as docTypes, so a selected index here
                // is also an index into docTypes in LoadTitle and ApplyTitle.
                this.ConfirmDocTypeList = new ObservableCollection<string>(docTypes.Select(x => x.Code));

                tariffCodes = db.TariffCode.OrderBy(x => x.Code).ToList();
                // The index in each of these lists is stored as index + 1 (0 → "1"), both for
                // CorrectionType and ConfirmType.
                CorrectionTypeList = new ObservableCollection<string>(new[] { "1", "2", "3" });
                ConfirmTypeList = new ObservableCollection<string>(new[] { "1 - плательщик страховых взносов", "2 - представитель плательщика страховых взносов", "3 - правопреемник" });

                // This must run before LoadTitle, which looks up years in YearsList.
                periodsAvail_upd();

                LoadTitle();
                LoadFields();
                LoadSections();

                // Prior-period values are loaded only when adding, after the fields and sections
                // are set up.
                if(action == "add") { LoadPriorPeriodValues(); }

                // The handler is attached last, so the property assignments made while loading
                // never reach FormFieldChanged.
                this.PropertyChanged += FormFieldChanged;
            }
            catch (Exception ex)
            {
                // For a constructor, GetCurrentMethod().Name is ".ctor", so the entry reads
                // TypeName_.ctor_message.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }


        void periodsAvail_upd()
        {
            // With no period source, availPeriods is emptied and the method returns before
            // YearsList is rebuilt.
            if (Options.RaschetPeriodInternal == null)
            {
                availPeriods = new List<RaschetPeriodContainer>();
                return;
            }

            if (yearType == 2015)
            {
                // The 2015 layout offers 2015 periods with Kvartal 6, 9 or 0, plus every period
                // from 2016 onward.
                availPeriods = Options.RaschetPeriodInternal.Where(x => (x.Year == 2015 && (x.Kvartal == 6 || x.Kvartal == 9 || x.Kvartal == 0)) || x.Year >= 2016).OrderBy(x => x.Year).ToList();
            }
            else
            {
                // The 2014 layout offers all 2014 periods and only Kvartal 3 of 2015.
                availPeriods = Options.RaschetPeriodInternal.Where(x => x.Year == 2014 || (x.Year == 2015 && x.Kvartal == 3)).OrderBy(x => x.Year).ToList();
            }


            // Because availPeriods is sorted by year, the distinct years come out in ascending
            // order; periods 2014/3, 2014/6, 2015/3 give "2014", "2015".
            YearsList = new ObservableCollection<string>(availPeriods.Select(x => x.Year.ToString()).Distinct());
        }

        void periodsList_upd()
        {
            // An out-of-range year index empties both the period data and its display list.
            if (YearSelInd < 0 || YearSelInd >= YearsList.Count)
            {
                periodsOfYear = new List<RaschetPeriodContainer>();
                PeriodsList = new ObservableCollection<string>();
                return;
            }

            short itemVal = 0;
            // If parsing fails, itemVal stays 0, which matches no period and yields empty lists.
            Int16.TryParse(YearsList[YearSelInd], out itemVal);

            periodsOfYear = availPeriods.Where(x => x.Year == itemVal).ToList();
            // The display strings stay index-aligned with periodsOfYear; CurrentQuarter relies on
            // this.
            PeriodsList = new ObservableCollection<string>(periodsOfYear.Select(x => x.Kvartal.ToString() + " - " + x.Name));

            // The old period index is kept if it still fits, else 0, else -1. With an old index of
            // 3 and two new periods, the result is 0.
            PeriodSelInd = _PeriodSelInd >= 0 && _PeriodSelInd < PeriodsList.Count ? _PeriodSelInd : PeriodsList.Count > 0 ? 0 : -1;
        }


        short CurrentYear
        {
            // Returns 0 when no valid year is selected.
            get
            {
                short val = 0;
                if(YearSelInd >= 0 && YearSelInd < YearsList.Count)
                {
                    Int16.TryParse(YearsList[YearSelInd], out val);
                }
                return val;
            }
        }

        byte CurrentQuarter
        {
            get
            {
                if(PeriodSelInd >= 0 && PeriodSelInd < periodsOfYear.Count)
                {
                    return periodsOfYear[PeriodSelInd].Kvartal;
                }
                // This value is returned when the index falls outside periodsOfYear.
                return 20;
            }
        }

        void LoadTitle()
        {
            // editLoad is true only while fields are being filled. It is not reset if an exception
            // leaves this method.
            editLoad = true;

            if (action == "edit")
            {
                CorrectionNum = RSWdata.CorrectionNum;

                // CorrectionType is stored 1-based, so stored 2 selects index 1.
                if (RSWdata.CorrectionNum > 0 && RSWdata.CorrectionType != null)
                    CorrectionTypeSelInd = RSWdata.CorrectionType.Value - 1;

                // IndexOf gives -1 when the stored year is not among the available years.
                // FindIndex below likewise gives -1 for a missing quarter.
                this.YearSelInd = YearsList.IndexOf(RSWdata.Year.ToString());
                this.PeriodSelInd = periodsOfYear.FindIndex(x => x.Kvartal == RSWdata.Quarter);

                WorkStop = (RSWdata.WorkStop == 0 ? false : true);

                // "П" maps to index 0, "У" to 1, and anything else, including null, to -1.
                ReducedRateSelInd = (RSWdata.ReducedRate == "П") ? 0 : (RSWdata.ReducedRate == "У") ? 1 : -1;
                CountEmployers = RSWdata.CountEmployers.HasValue ? RSWdata.CountEmployers.Value : 0;
                CountAverageEmployers = RSWdata.CountAverageEmployers.HasValue ? RSWdata.CountAverageEmployers.Value : 0;
                CountConfirmDoc = RSWdata.CountConfirmDoc ?? 0;
                DateUnderwrite = RSWdata.DateUnderwrite.HasValue ? RSWdata.DateUnderwrite.Value : DateTime.Now;

                // AutoCalc is copied to ManualContributionInput unchanged, and ApplyTitle writes
                // it back the same way.
                ManualContributionInput = RSWdata.AutoCalc ?? false;
                // A stored ConfirmType of 0 falls back to the first entry.
                ConfirmTypeSelInd = RSWdata.ConfirmType > 0 ? RSWdata.ConfirmType - 1 : 0;
                ConfirmLastName = RSWdata.ConfirmLastName;
                ConfirmFirstName = RSWdata.ConfirmFirstName;
                ConfirmMiddleName = RSWdata.ConfirmMiddleName;
                ConfirmOrgName = RSWdata.ConfirmOrgName;

                ConfirmDocName = RSWdata.ConfirmDocName;
                ConfirmDocSerLat = RSWdata.ConfirmDocSerLat;
                ConfirmDocSerRus = RSWdata.ConfirmDocSerRus;
                // The number is shown as text, empty when null. ApplyTitle parses it back.
                ConfirmDocNum = RSWdata.ConfirmDocNum.HasValue ? RSWdata.ConfirmDocNum.Value.ToString() : "";
                ConfirmDocDate = RSWdata.ConfirmDocDate;
                ConfirmDocKemVyd = RSWdata.ConfirmDocKemVyd;
                if (RSWdata.ConfirmDocType_ID.HasValue)
                {
                    // The selection becomes -1 if the stored ID is not among the loaded document
                    // types.
                    ConfirmDocTypeSelInd = docTypes.FindIndex(x => x.ID == RSWdata.ConfirmDocType_ID.Value);
                }
            }
            else
            {
                RSWdata.InsurerID = Options.InsID;
                CorrectionNum = 0;

                YearSelInd = YearsList.IndexOf(DateTime.Now.Year.ToString());

                // If the current year is unavailable, the last and latest year is chosen. An empty
                // list leaves -1.
                if(YearSelInd < 0) { YearSelInd = YearsList.Count - 1; }

                // Looking 45 days back targets the period just ended. Early in a year, that date
                // falls in the previous year, so no period of the selected year matches and index
                // 0 is chosen.
                var reportDate = DateTime.Now.AddDays(-45);

                // A period with a non-zero Kvartal covering the date wins over a Kvartal 0 period
                // covering the same date.
                var cInd = periodsOfYear.FindIndex(x => x.DateBegin <= reportDate && x.DateEnd >= reportDate && x.Kvartal != 0);
                if(cInd < 0)
                    cInd = periodsOfYear.FindIndex(x => x.DateBegin <= reportDate && x.DateEnd >= reportDate && x.Kvartal == 0);

                PeriodSelInd = cInd >= 0 ? cInd : PeriodsList.Count > 0 ? 0 : -1;

                if (Options.getInsurerFIOtoNewForm)
                {
                    var ins = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);
                    // Names are copied only for an insurer with TypePayer 1.
                    if (ins != null && ins.TypePayer == 1)
                    {
                        ConfirmLastName = ins.LastName;
                        ConfirmFirstName = ins.FirstName;
                        ConfirmMiddleName = ins.MiddleName;
                    }
                }
            }

            editLoad = false;
        }

        void ApplyTitle()
        {
            RSWdata.InsurerID = Options.InsID;
            RSWdata.Year = CurrentYear;
            RSWdata.Quarter = CurrentQuarter;
            // A null CorrectionNum is stored as 0.
            RSWdata.CorrectionNum = (byte)(CorrectionNum ?? 0);
            // CorrectionType is kept only for a correction (number above 0) with a selected type.
            // Otherwise it is cleared.
            RSWdata.CorrectionType = RSWdata.CorrectionNum > 0 && CorrectionTypeSelInd >= 0 ? (byte)(CorrectionTypeSelInd + 1) : (byte?)null;
            RSWdata.WorkStop = (byte)(WorkStop == true ? 1 : 0);
            RSWdata.CountEmployers = (long?)CountEmployers;
            RSWdata.CountAverageEmployers = (long?)CountAverageEmployers;
            // The count is clamped to 0–255 before narrowing, so 300 becomes 255 and -5 becomes 0.
            RSWdata.CountConfirmDoc = CountConfirmDoc.HasValue ? (byte)Math.Min(byte.MaxValue, Math.Max(byte.MinValue, CountConfirmDoc.Value)) : (byte?)null;
            RSWdata.DateUnderwrite = DateUnderwrite?.Date;
            RSWdata.AutoCalc = this.ManualContributionInput;
            // For the 2014 layout, ReducedRate is left as it was on the record.
            if(yearType == 2015)
            {
                RSWdata.ReducedRate = (ReducedRateSelInd == 0) ? "П" : (ReducedRateSelInd == 1) ? "У" : null;
            }
            // With no selection, ConfirmType defaults to 1.
            RSWdata.ConfirmType = (byte)(ConfirmTypeSelInd >= 0 ? ConfirmTypeSelInd + 1 : 1);
            RSWdata.ConfirmLastName = ConfirmLastName;
            RSWdata.ConfirmFirstName = ConfirmFirstName;
            RSWdata.ConfirmMiddleName = ConfirmMiddleName;
            RSWdata.ConfirmOrgName = ConfirmOrgName;

            RSWdata.ConfirmDocName = ConfirmDocName;
            RSWdata.ConfirmDocSerLat = ConfirmDocSerLat;
            RSWdata.ConfirmDocSerRus = ConfirmDocSerRus;
            int tmp = 0;
            // Empty or non-numeric text is stored as null.
            RSWdata.ConfirmDocNum = int.TryParse(ConfirmDocNum, out tmp) ? tmp : (long?)null;
            RSWdata.ConfirmDocDate = ConfirmDocDate?.Date;
            RSWdata.ConfirmDocKemVyd = ConfirmDocKemVyd;
            // A selection outside docTypes, including -1, clears the document type.
            RSWdata.ConfirmDocType_ID = ConfirmDocTypeSelInd < 0 || ConfirmDocTypeSelInd >= docTypes.Count ? (long?)null : docTypes[ConfirmDocTypeSelInd].ID;
        }
    }
}
