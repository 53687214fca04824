/*
 * Backs a window that adds or edits one FormsSPW2 record for a staff member. It fills the year,
 * quarter, type and correction-period lists from Options.RaschetPeriodInternal and the TypeInfo
 * table, and binds them to the selection properties. On save it validates the selections, copies
 * them into formData and writes that record through its own pu6Entities context. The constructor
 * checks the access level, then LoadData fills the lists and, for an edit, restores the saved
 * values while _loading stops the setters from reloading the lists they depend on. After loading,
 * changing the year, the type or the correction year in the UI rebuilds the lists that depend on
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Runtime.CompilerServices;
using System.Reflection;
using Avalonia.Controls;
using PU.Models;
using PU.Services;
using PU.Views;
using PU.Classes;
using ReactiveUI;
using TypeInfo = PU.Models.TypeInfo;

namespace PU.ViewModels
{
    public class SPW2_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private readonly Window _mainWindow;
        private IDialogService _dialogService;
        /// <summary>
        /// One context per view model: the TypeInfos list, PlatCat lookups, the uniqueness checks
        /// and the saved entity all go through it.
        /// </summary>
        private readonly pu6Entities db = new pu6Entities();
        /// <summary>
        /// Stays true until a save succeeds; CloseWindow uses it to null formData, so after a close
        /// without a successful save formData is null.
        /// </summary>
        private bool cleanData = true;
        /// <summary>
        /// True only inside LoadData; it stops the year setters from rebuilding quarter lists while
        /// LoadData sets the selections in its own order.
        /// </summary>
        private bool _loading;
        private string _staffFio;
        private DateTime? _dateComposite;
        private DateTime? _dateFilling;
        private TypeInfo _selectedTypeInfo;
        private RaschetPeriodContainer _selectedYear;
        private RaschetPeriodContainer _selectedQuarter;
        private RaschetPeriodContainer _selectedKorrYear;
        private RaschetPeriodContainer _selectedKorrQuarter;
        private string _platCategoryText;
        private bool _existsInsurOPS;
        private bool _existsInsurDop;
        private bool _saveEnabled = true;
        private bool _accessDenied;
        /// <summary>
        /// Shared by all four uniqueness checks in Validate.
        /// </summary>
        private const string UniquenessError =
            "Ошибка! Нарушение уникальности записей. Для данного сотрудника уже есть запись Формы СПВ-2 с указанными параметрами Календарного года, Отчетного периода и Категории плательщика.";

        public string action { get; set; }
        public FormsSPW2 formData { get; set; }
        public Staff staff { get; set; }
        public PlatCategory PlatCat { get; set; }

        // selection sources
        public ObservableCollection<TypeInfo> TypeInfos { get; set; }
        public ObservableCollection<RaschetPeriodContainer> Years { get; set; }
        public ObservableCollection<RaschetPeriodContainer> Quarters { get; set; }
        public ObservableCollection<RaschetPeriodContainer> KorrYears { get; set; }
        public ObservableCollection<RaschetPeriodContainer> KorrQuarters { get; set; }

        // selection bindings
        public string StaffFio { get { return _staffFio; } set { _staffFio = value; OnPropertyChanged("StaffFio"); } }
        public DateTime? DateComposite
        {
            get { return _dateComposite; }
            set { _dateComposite = value; OnPropertyChanged("DateComposite"); }
        }

        public DateTime? DateFilling
        {
            get { return _dateFilling; }
            set { _dateFilling = value; OnPropertyChanged("DateFilling"); }
        }

        public TypeInfo SelectedTypeInfo
        {
            get { return _selectedTypeInfo; }
            set
            {
                // Every type change rebuilds the correction lists through ChangeTypeInfo, which
                // also clears any correction year and quarter already chosen.
                _selectedTypeInfo = value;
                OnPropertyChanged("SelectedTypeInfo");
                // IsCorrectionEnabled is computed from this property, so the binding must be told
                // separately.
                OnPropertyChanged("IsCorrectionEnabled");
                ChangeTypeInfo();
            }
        }

        public RaschetPeriodContainer SelectedYear
        {
            get { return _selectedYear; }
            set
            {
                _selectedYear = value;
                OnPropertyChanged("SelectedYear");
                // Outside loading, a new year reloads Quarters and keeps the previous quarter
                // number if the new year has it.
                if (!_loading)
                    LoadQuarters(true);
            }
        }

        public RaschetPeriodContainer SelectedQuarter
        {
            get { return _selectedQuarter; }
            set { _selectedQuarter = value; OnPropertyChanged("SelectedQuarter"); }
        }

        public RaschetPeriodContainer SelectedKorrYear
        {
            get { return _selectedKorrYear; }
            set
            {
                _selectedKorrYear = value;
                OnPropertyChanged("SelectedKorrYear");
                // Same pattern as SelectedYear, applied to the correction quarter list.
                if (!_loading)
                    LoadKorrQuarters(true);
            }
        }

        public RaschetPeriodContainer SelectedKorrQuarter
        {
            get { return _selectedKorrQuarter; }
            set
            {
                _selectedKorrQuarter = value;
                OnPropertyChanged("SelectedKorrQuarter");
            }
        }

        /// <summary>
        /// Types whose ID is above 1 need a correction year and quarter; Validate, GetValues and
        /// ChangeTypeInfo use the same "ID &gt; 1" test.
        /// </summary>
        public bool IsCorrectionEnabled => SelectedTypeInfo != null && SelectedTypeInfo.ID > 1;

        public string PlatCategoryText { get { return _platCategoryText; } set { _platCategoryText = value; OnPropertyChanged("PlatCategoryText"); } }

        public bool ExistsInsurOPS
        {
            get { return _existsInsurOPS; }
            // The text property is computed from this flag, so both names are raised.
            set { _existsInsurOPS = value; OnPropertyChanged("ExistsInsurOPS"); OnPropertyChanged("ExistsInsurOPSText"); }
        }

        public bool ExistsInsurDop
        {
            get { return _existsInsurDop; }
            set { _existsInsurDop = value; OnPropertyChanged("ExistsInsurDop"); OnPropertyChanged("ExistsInsurDopText"); }
        }

        /// <summary>
        /// Display strings for the two flags; their leading spaces are part of the shown text.
        /// </summary>
        public string ExistsInsurOPSText => ExistsInsurOPS ? "  Да" : "  Нет";
        public string ExistsInsurDopText => ExistsInsurDop ? "  Да" : "  Нет";

        public bool SaveEnabled
        {
            get { return _saveEnabled; }
            set { _saveEnabled = value; OnPropertyChanged("SaveEnabled"); }
        }

        /// <summary>
        /// Set only by CheckAccessLevel; OnShown acts on it.
        /// </summary>
        public bool AccessDenied => _accessDenied;

        // commands
        public ReactiveCommand<Unit, Unit> SaveCommand { get; }
        public ReactiveCommand<Unit, Unit> CloseCommand { get; }
        public ReactiveCommand<Unit, Unit> SelectPlatCategoryCommand { get; }

        public SPW2_EditViewModel(Window window, Staff currentStaff, string currentAction, FormsSPW2 currentFormData)
        {
            _mainWindow = window;
            _dialogService = new DialogService();
            staff = currentStaff;
            action = currentAction;
            formData = currentFormData;

            SaveCommand = ReactiveCommand.Create(SaveData);
            CloseCommand = ReactiveCommand.Create(CloseWindow);
            SelectPlatCategoryCommand = ReactiveCommand.Create(OpenPlatCategoryDialog);

            // Loads every TypeInfo row at once; LoadData and the edit restore look types up in
            // this list by name or ID.
            TypeInfos = new ObservableCollection<TypeInfo>(db.TypeInfo.ToList());

            // These collections must exist before LoadData, because LoadData and the selection
            // setters clear and refill them.
            Years = new ObservableCollection<RaschetPeriodContainer>();
            Quarters = new ObservableCollection<RaschetPeriodContainer>();
            KorrYears = new ObservableCollection<RaschetPeriodContainer>();
            KorrQuarters = new ObservableCollection<RaschetPeriodContainer>();

            // Runs before LoadData so SaveEnabled is already set while the form fills.
            CheckAccessLevel();
            LoadData();
        }

        public void OnShown()
        {
            // The constructor only records the denial; the message and the close happen here, once
            // the window has been shown.
            if (_accessDenied)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Доступ запрещен!", "warning");
                _mainWindow.Close();
            }
        }

        private void CheckAccessLevel()
        {
            var level = Methods.checkUserAccessLevel("SPW2_Edit");
            // Levels other than 2 and 3 leave SaveEnabled true and access allowed.
            switch (level)
            {
                case 2:
                    // только просмотр — запретить сохранение
                    SaveEnabled = false;
                    break;
                case 3:
                    // нет доступа
                    _accessDenied = true;
                    SaveEnabled = false;
                    break;
            }
        }

        private void LoadData()
        {
            _loading = true;
            // Joins the three name parts with single spaces; with no staff the field is empty.
            StaffFio = staff != null ? staff.LastName + " " + staff.FirstName + " " + staff.MiddleName : "";
            PlatCategoryText = "Категория плательщика - не определена... Нажмите для выбора";

            // permissible years: 2014 .. current year
            int year = DateTime.Now.Year;
            // Offers only years from 2014 to the current year, each year once and in ascending
            // order, whatever the number of periods per year in Options.RaschetPeriodInternal.
            foreach (var rp in Options.RaschetPeriodInternal.Where(x => x.Year >= 2014 && x.Year <= year).OrderBy(x => x.Year).Select(x => x.Year).ToList().Distinct())
            {
                Years.Add(new RaschetPeriodContainer { Year = rp, Name = rp.ToString() });
            }

            // Only "add" and "edit" with a non-null formData load values; any other action leaves
            // the lists filled but nothing selected except the year list.
            if (action == "add")
            {
                formData = new FormsSPW2();
                DateFilling = DateTime.Now;

                // Picks the current year, or the latest offered year if the current one has no
                // periods.
                var currentYear = Years.FirstOrDefault(x => x.Year == DateTime.Now.Year) ?? Years.OrderByDescending(x => x.Year).FirstOrDefault();
                SelectedYear = currentYear;
                // Called directly because the SelectedYear setter skips LoadQuarters while
                // _loading is true; without preserve it selects the first quarter, which the lines
                // below then replace.
                LoadQuarters(false);

                if (SelectedYear != null)
                {
                    // DateTime.Now может сработать до наступления 1 числа, так что отнимаем 45 дней
                    var dt = DateTime.Now.AddDays(-45);

                    // A period with a nonzero Kvartal is preferred; a Kvartal of 0 covering the
                    // date is used only if none matches.
                    var targetQ = Options.RaschetPeriodInternal.FirstOrDefault(x => x.DateBegin <= dt && x.DateEnd >= dt && x.Year == SelectedYear.Year && x.Kvartal != 0)
                                  ?? Options.RaschetPeriodInternal.FirstOrDefault(x => x.DateBegin <= dt && x.DateEnd >= dt && x.Year == SelectedYear.Year && x.Kvartal == 0);

                    if (targetQ != null)
                    {
                        var found = Quarters.FirstOrDefault(x => x.Kvartal == targetQ.Kvartal);
                        SelectedQuarter = found ?? Quarters.OrderByDescending(x => x.Kvartal).FirstOrDefault();
                    }
                    else
                    {
                        SelectedQuarter = Quarters.OrderByDescending(x => x.Kvartal).FirstOrDefault();
                    }
                }

                // Setting the type runs ChangeTypeInfo, which clears the correction lists and, for
                // a type above 1, fills the correction years.
                SelectedTypeInfo = TypeInfos.FirstOrDefault(x => x.Name == "Исходная");
            }
            else if (action == "edit" && formData != null)
            {
                DateComposite = formData.DateComposit;
                DateFilling = formData.DateFilling;

                // The stored flags are nullable numbers; null and 0 both read as false, any other
                // value as true.
                ExistsInsurOPS = formData.ExistsInsurOPS != null && formData.ExistsInsurOPS != 0;
                ExistsInsurDop = formData.ExistsInsurDop != null && formData.ExistsInsurDop != 0;

                // If the saved year is outside the offered range, no year is selected and Quarters
                // stays empty.
                SelectedYear = Years.FirstOrDefault(x => x.Year == formData.Year);

                LoadQuarters(false);

                SelectedQuarter = Quarters.FirstOrDefault(x => x.Kvartal == formData.Quarter);

                // The setter already runs ChangeTypeInfo, and the next line runs it again; each
                // run clears the correction lists and then selects the saved correction year and
                // quarter.
                SelectedTypeInfo = TypeInfos.FirstOrDefault(x => x.ID == formData.TypeInfoID);
                ChangeTypeInfo();

                // The saved correction quarter is selected again here, after ChangeTypeInfo; a
                // Kvartal missing from KorrQuarters leaves it null.
                if (formData.TypeInfoID > 1)
                {
                    if (formData.QuarterKorr != null)
                    {
                        SelectedKorrQuarter =
                            KorrQuarters.FirstOrDefault(x => x.Kvartal == formData.QuarterKorr.Value);
                    }
                }

                PlatCat = formData.PlatCategory;
                // Falls back to a lookup by ID when the navigation property is not loaded; an ID
                // of 0 means no category was saved.
                if (PlatCat == null && formData.PlatCategoryID != null && formData.PlatCategoryID.Value != 0)
                {
                    PlatCat = db.PlatCategory.FirstOrDefault(x => x.ID == formData.PlatCategoryID.Value);
                }

                if (PlatCat != null)
                {
                    PlatCategoryText = PlatCat.Code + "   " + PlatCat.FullName;
                }
            }

            // From here on, year changes made in the UI reload their quarter lists.
            _loading = false;
        }

        /// <summary>
        /// Builds a new container rather than adding the source item, and puts the quarter number
        /// before the name; Kvartal 3 with Name "X" becomes "3 - X".
        /// </summary>
        private RaschetPeriodContainer CopyPeriod(RaschetPeriodContainer item)
        {
            return new RaschetPeriodContainer
            {
                Year = item.Year,
                Kvartal = item.Kvartal,
                Name = item.Kvartal.ToString() + " - " + item.Name,
                DateBegin = item.DateBegin,
                DateEnd = item.DateEnd
            };
        }

        /// <summary>
        /// With preserve true, the quarter number selected before the reload is kept if the new
        /// year has it. The code treats 20 as "no saved quarter".
        /// </summary>
        private void LoadQuarters(bool preserve)
        {
            byte prevQ = 20;
            if (preserve && SelectedQuarter != null)
                prevQ = SelectedQuarter.Kvartal;

            // Clearing first means a null year leaves an empty list but does not reset
            // SelectedQuarter itself.
            Quarters.Clear();

            if (SelectedYear == null)
                return;

            // Every period of the year is listed, including any with Kvartal 0, in the order
            // Options.RaschetPeriodInternal holds them.
            foreach (var item in Options.RaschetPeriodInternal.Where(x => x.Year == SelectedYear.Year))
            {
                Quarters.Add(CopyPeriod(item));
            }

            if (Quarters.Count == 0) return;

            // restore if possible or pick first
            if (prevQ != 20 && Quarters.Any(x => x.Kvartal == prevQ))
                SelectedQuarter = Quarters.First(x => x.Kvartal == prevQ);
            else
                SelectedQuarter = Quarters.First();
        }

        /// <summary>
        /// Works like LoadQuarters, but only for years up to the current one, and with an extra
        /// branch that restores the saved correction quarter during an edit.
        /// </summary>
        private void LoadKorrQuarters(bool preserve)
        {
            byte prevKorrQ = 20;
            if (preserve && SelectedKorrQuarter != null)
                prevKorrQ = SelectedKorrQuarter.Kvartal;

            KorrQuarters.Clear();
            if (SelectedKorrYear == null)
                return;

            foreach (var q in Options.RaschetPeriodInternal.Where(x => x.Year <= DateTime.Now.Year).Where(x => x.Year == SelectedKorrYear.Year))
            {
                KorrQuarters.Add(CopyPeriod(q));
            }

            if (KorrQuarters.Count == 0) return;

            // Only the non-preserving call made from ChangeTypeInfo during an edit takes this
            // branch. It selects the saved correction quarter, or the first one if that number is
            // not in the list.
            if (formData != null && formData.QuarterKorr != null && action == "edit" && !preserve)
            {
                SelectedKorrQuarter = KorrQuarters.FirstOrDefault(x => x.Kvartal == (formData.QuarterKorr ?? 0))
                                      ?? KorrQuarters.First();
                return;
            }

            if (prevKorrQ != 20 && KorrQuarters.Any(x => x.Kvartal == prevKorrQ))
                SelectedKorrQuarter = KorrQuarters.First(x => x.Kvartal == prevKorrQ);
            else
                SelectedKorrQuarter = KorrQuarters.First();
        }

        private void ChangeTypeInfo()
        {
            // The correction selections are reset before the type is checked, so switching to a
            // type of 1 or a missing type leaves the correction lists empty and nothing selected.
            KorrYears.Clear();
            KorrQuarters.Clear();
            SelectedKorrYear = null;
            SelectedKorrQuarter = null;

            if (!IsCorrectionEnabled)
                return;

            // Unlike Years, there is no 2014 lower bound; every year up to the current one with
            // periods is offered.
            foreach (var y in Options.RaschetPeriodInternal.Where(x => x.Year <= DateTime.Now.Year).OrderBy(x => x.Year).Select(x => x.Year).Distinct())
            {
                KorrYears.Add(new RaschetPeriodContainer { Year = y, Name = y.ToString() });
            }

            // For an add nothing is selected here, so the LoadKorrQuarters call below finds a null
            // correction year and returns with an empty list.
            if (action == "edit" && formData?.YearKorr != null)
            {
                SelectedKorrYear = KorrYears.FirstOrDefault(x => x.Year == formData.YearKorr);
            }

            // Called directly because ChangeTypeInfo runs inside LoadData with _loading true, when
            // the SelectedKorrYear setter does not reload the list.
            LoadKorrQuarters(false);
        }

        private void OpenPlatCategoryDialog()
        {
            // The flag is cleared while the dialog is open and put back to its old value in the
            // callback.
            var wasMain = IsMainWindow.isMainWindow;
            IsMainWindow.isMainWindow = false;
            _dialogService.ShowDialog_PlatCategoryFrm(_mainWindow, () =>
            {
                IsMainWindow.isMainWindow = wasMain;
                // The dialog's choice is read from Transport.TrasnportID; a value of 0 keeps the
                // current PlatCat unchanged.
                if (Transport.TrasnportID != 0)
                {
                    PlatCat = db.PlatCategory.FirstOrDefault(x => x.ID == Transport.TrasnportID);
                }
                if (formData == null) formData = new FormsSPW2();
                // Written at once so formData reflects the choice even before saving; 0 is stored
                // when no category is chosen.
                formData.PlatCategoryID = (PlatCat == null ? 0 : PlatCat.ID);
                // Shows Code and Name here, while LoadData shows Code and FullName for a saved
                // category.
                PlatCategoryText = PlatCat != null ? PlatCat.Code + "   " + PlatCat.Name : "Категория плательщика - не определена... Нажмите для выбора";
            });
        }

        private void SaveData()
        {
            // With access level 2 or 3 the command does nothing.
            if (!SaveEnabled) return;

            var errors = Validate();
            if (errors.Any())
            {
                // Each error is shown as its own message box, one after another.
                foreach (var error in errors)
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка заполнения", error, "error");
                return;
            }

            // GetValues can throw, for example when SelectedTypeInfo is null; valid stays false
            // then and nothing is written.
            bool valid = false;
            try
            {
                GetValues();
                valid = true;
            }
            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка. Ошибка при сборе данных формы. Код ошибки: " + ex.Message, "error");
            }

            if (!valid) return;

            if (action == "add")
            {
                try
                {
                    db.FormsSPW2.Add(formData);
                    db.SaveChanges();
                    // Cleared before Close so CloseWindow's rule does not discard formData; this
                    // path closes the window directly and does not call CloseWindow.
                    cleanData = false;
                    _mainWindow.Close();
                }
                catch (Exception ex)
                {
                    // Shows the inner exception when there is one, otherwise the exception itself,
                    // converted to text.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных Формы СПВ-2 произошла ошибка. Код ошибки: " + (ex.InnerException ?? ex), "error");
                }
            }
            else if (action == "edit")
            {
                // Loads the tracked copy of the record from this context, so the values can be
                // copied onto an entity the context already tracks.
                var editable = db.FormsSPW2.FirstOrDefault(x => x.ID == formData.ID);
                try
                {
                    // GetSetMethod with no arguments returns only public setters. Properties with
                    // virtual setters are skipped, so only properties with public non-virtual
                    // setters are copied.
                    var nnn = (from p in typeof(FormsSPW2).GetProperties(
                                   BindingFlags.NonPublic | BindingFlags.Instance |
                                   BindingFlags.Public) where p.GetSetMethod() != null && !p.GetSetMethod().IsVirtual select p).ToArray();
                    var stringArray = Array.ConvertAll(nnn, field => field.Name);
                    foreach (var variable in stringArray)
                    {
                        // Leading underscores are stripped before looking the property up again by
                        // name; a name that then matches nothing is skipped.
                        string var = variable.TrimStart('_');
                        PropertyInfo prop = formData.GetType().GetProperty(var);
                        if (prop != null)
                        {
                            var propValue = prop.GetValue(formData, null);
                            editable.GetType().GetProperty(var)?.SetValue(editable, propValue, null);
                        }
                    }
                    // Marks the whole entity modified, so every column is written, not only the
                    // changed ones.
                    db.Entry(editable).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                    db.SaveChanges();
                    cleanData = false;
                    _mainWindow.Close();
                }
                catch (Exception exc)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных Формы СПВ-2 произошла ошибка. Код ошибки: " + exc.Message, "error");
                }
            }
        }

        /// <summary>
        /// Date and category errors are all collected. A missing year, quarter, correction year or
        /// correction quarter returns at once, so the uniqueness check runs only when every period
        /// is chosen.
        /// </summary>
        private List<string> Validate()
        {
            var errors = new List<string>();
            if (!DateComposite.HasValue)
                errors.Add("Необходимо указать предполагаемую дату установления трудовой пенсии");
            if (!DateFilling.HasValue)
                errors.Add("Необходимо указать дату заполнения");

            if (PlatCat == null)
                errors.Add("Необходимо выбрать Категорию плательщика");

            // A missing type counts as 0, which takes the correction branch of the uniqueness
            // check below with yk 0 and qk 20.
            long TypeInfoID = SelectedTypeInfo?.ID ?? 0;
            short y = 0;
            byte q = 20;
            short yk = 0;
            byte qk = 20;

            if (SelectedYear != null)
            {
                y = SelectedYear.Year;
                if (SelectedQuarter != null)
                {
                    q = SelectedQuarter.Kvartal;
                }
                else
                {
                    errors.Add("Необходимо выбрать Отчетный период");
                    return errors;
                }
            }
            else
            {
                errors.Add("Необходимо выбрать Год");
                return errors;
            }

            if (TypeInfoID > 1)
            {
                if (SelectedKorrYear != null)
                {
                    yk = SelectedKorrYear.Year;
                    if (SelectedKorrQuarter != null)
                    {
                        qk = SelectedKorrQuarter.Kvartal;
                    }
                    else
                    {
                        errors.Add("Необходимо выбрать Корректируемый Отчетный период");
                        return errors;
                    }
                }
                else
                {
                    errors.Add("Необходимо выбрать Корректируемый Год");
                    return errors;
                }
            }

            // A record saved without a category stores 0, so it matches another record that also
            // has none.
            long PlatCategoryID = PlatCat == null ? 0 : PlatCat.ID;

            if (action == "add")
            {
                // For type 1 the correction fields do not affect uniqueness; for any other type
                // the same year and quarter may repeat with a different correction period.
                if (TypeInfoID == 1)
                {
                    if (db.FormsSPW2.Any(x => x.StaffID == staff.ID && x.Year == y && x.Quarter == q && x.PlatCategoryID == PlatCategoryID && x.TypeInfoID == TypeInfoID))
                        errors.Add(UniquenessError);
                }
                else
                {
                    if (db.FormsSPW2.Any(x => x.StaffID == staff.ID && x.Year == y && x.Quarter == q && x.YearKorr == yk && x.QuarterKorr == qk && x.PlatCategoryID == PlatCategoryID && x.TypeInfoID == TypeInfoID))
                        errors.Add(UniquenessError);
                }
            }
            else if (action == "edit")
            {
                if (TypeInfoID == 1)
                {
                    // An edit excludes its own row, so saving it unchanged does not clash with
                    // itself.
                    if (db.FormsSPW2.Any(x => x.StaffID == staff.ID && x.Year == y && x.Quarter == q && x.PlatCategoryID == PlatCategoryID && x.TypeInfoID == TypeInfoID && x.ID != formData.ID))
                        errors.Add(UniquenessError);
                }
                else
                {
                    if (db.FormsSPW2.Any(x => x.StaffID == staff.ID && x.Year == y && x.Quarter == q && x.YearKorr == yk && x.QuarterKorr == qk && x.PlatCategoryID == PlatCategoryID && x.TypeInfoID == TypeInfoID && x.ID != formData.ID))
                        errors.Add(UniquenessError);
                }
            }

            return errors;
        }

        /// <summary>
        /// Copies the selections into formData; it expects Validate to have passed, since a null
        /// SelectedTypeInfo or SelectedYear throws here.
        /// </summary>
        private void GetValues()
        {
            if (DateFilling.HasValue)
                formData.DateFilling = DateFilling.Value;

            if (DateComposite.HasValue)
                formData.DateComposit = DateComposite.Value;

            formData.TypeInfoID = SelectedTypeInfo.ID;
            formData.Year = SelectedYear.Year;
            if (SelectedQuarter != null)
            {
                formData.Quarter = SelectedQuarter.Kvartal;
            }
            formData.PlatCategoryID = (PlatCat == null ? 0 : PlatCat.ID);

            // Types of 1 or below have their correction fields set to null, so values left from an
            // earlier type are not saved.
            if (formData.TypeInfoID > 1)
            {
                if (SelectedKorrYear != null)
                    formData.YearKorr = SelectedKorrYear.Year;

                if (SelectedQuarter != null)
                {
                    formData.QuarterKorr = SelectedKorrQuarter?.Kvartal;
                }
            }
            else
            {
                formData.YearKorr = null;
                formData.QuarterKorr = null;
            }

            // Stored as 1 or 0, the inverse of the test LoadData applies when reading them.
            formData.ExistsInsurOPS = (byte)(ExistsInsurOPS ? 1 : 0);
            formData.ExistsInsurDop = (byte)(ExistsInsurDop ? 1 : 0);
            formData.StaffID = staff.ID;
            // Every save stamps the record with the current staff member and Options.InsID,
            // whatever they held before.
            formData.InsurerID = Options.InsID;
        }

        private void CloseWindow()
        {
            // After a close without a successful save formData is null; after a save it holds the
            // written record.
            if (cleanData)
                formData = null;
            _mainWindow.Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers in this class pass the property name as a string, so CallerMemberName fills in
        /// the name only when none is given.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
