/*
 * Lists the current insurer's employees who appear in SZV-TD or e-TD form rows. For the selected
 * employee it fills three child grids: personnel events, statements and forms. Load_Staff fills
 * the employee list. Setting SelectedFile runs one database query whose result feeds all three
 * child builders, and each builder refills an observable collection and rewrites its tab caption
 * with a count. Selections go through Dispatcher jobs at Loaded priority so they land after the
 * bound grids have their items. Opening a record, printing and XML export pass identifiers on
 * through static option classes and a dialog service, and one Entity Framework context serves
 * every query until the staff editor's callback replaces it.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Models.ModelView;
using PU.Services;
using PU.Views;
using PU.Views.FormsSZV_TD;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;

namespace PU.ViewModels
{
    public class STD_R_ListViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        /// <summary>
        /// One context is shared by every query in this view model, so entities it has already
        /// loaded are reused across reloads; StaffDetails swaps in a fresh one after an edit.
        /// </summary>
        Models.pu6Entities db = new Models.pu6Entities();
        Models.MethodsNonStatic methodsNonStatic = new Models.MethodsNonStatic();
        private Window _mainWindow;
        PU.Classes.Props props = new Classes.Props();
        private Services.Logging log = new Services.Logging();
        private Dictionary<int, int> keyValues = new Dictionary<int, int>();

        /// <summary>
        /// Each grid starts as a detached DataGrid and is replaced in the constructor by the
        /// control named Table1 to Table4 when a window is given. Table1 shows employees, Table2
        /// events, Table3 statements and Table4 forms.
        /// </summary>
        public DataGrid grid = new DataGrid();
        public DataGrid grid2 = new DataGrid();
        public DataGrid grid3 = new DataGrid();
        public DataGrid grid4 = new DataGrid();
        /// <summary>
        /// Builds the view model for the given window; a null window skips the grid lookup, and
        /// dialogs are then shown with a null owner.
        /// </summary>
        public STD_R_ListViewModel(Window mainWindow)
        {
            // Any exception here is only logged as type name, method name and message, so a
            // failure inside choose leaves the commands below unassigned while the object is still
            // created.
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                // choose loads the employee list at once but queues its selection, so the counts
                // that selection writes to the tab captions arrive after the "(0)" defaults set
                // below.
                choose();

                SplitInsur = ReactiveCommand.Create(HeaderChange);
                CreateXML = ReactiveCommand.Create(CreateXML_Click);
                Print = ReactiveCommand.CreateFromTask(Print_Click);
                OpenStaff = ReactiveCommand.Create(StaffDetails);
                OpenChild = ReactiveCommand.Create(OpenChild_Click);

                Tab1_Text = "Мероприятия (0)";
                Tab2_Text = "Заявления (0)";
                Tab3_Text = "СЗВ-ТД (0)";
                if (_mainWindow != null)
                {
                    grid = (DataGrid)this._mainWindow.FindControl<DataGrid>("Table1");
                    grid2 = (DataGrid)this._mainWindow.FindControl<DataGrid>("Table2");
                    grid3 = (DataGrid)this._mainWindow.FindControl<DataGrid>("Table3");
                    grid4 = (DataGrid)this._mainWindow.FindControl<DataGrid>("Table4");
                }
            }
            catch (Exception ex) { log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message); }
        }
        /// <summary>
        /// Prints the selected employee with their statements, their forms and only the events
        /// whose Select box is still ticked, then shows the resulting PDF in a way that depends on
        /// the operating system.
        /// </summary>
        public async Task Print_Click()
        {
            if (SelectedFile == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для печати", "Ok");
                return;
            }

            var pdf = await new ViewModels.STD_R_PrintViewModel().StartPrint(SelectedFile,
                                                                        StaffGrid_Col2.ToList(),
                                                                        StaffGrid_Col3.ToList(),
                                                                        StaffGrid_Col.Where(x => x.Select).ToList());
            // A null or empty path from the print view model means nothing was produced, so
            // nothing is opened.
            if (string.IsNullOrEmpty(pdf)) return;

            if (OperatingSystem.IsWindows())
            {
                var checkOSVersion = new PU.Services.CheckOSVersion();
                // If the version string does not parse, val stays 0 and falls into the branch
                // below that opens the file with the system's default program.
                int.TryParse(checkOSVersion.Windows(), out int val);

                // Version 7 itself takes this branch, so the built-in viewer is used only for
                // versions above 7; on systems other than Windows and Linux nothing is opened at
                // all.
                if (val <= 7)
                {
                    if (System.IO.File.Exists($"{pdf}"))
                    {
                        // UseShellExecute lets the shell pick the program registered for PDF files
                        // instead of trying to run the file itself.
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo($"{pdf}")
                        {
                            UseShellExecute = true
                        });
                    }
                    else
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Программа по умолчанию для PDF файла не найдена", "Ok");
                    }
                }
                else if (val >= 7)
                {
                    _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pdf);
                }
            }
            else if (OperatingSystem.IsLinux()) _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pdf);
        }
        /// <summary>
        /// Hands the selected employee's ID to the XML pack dialog through the static Transport.ID,
        /// which must be set before the dialog is shown.
        /// </summary>
        public void CreateXML_Click()
        {
            if (SelectedFile != null)
            {
                Classes.Transport.ID = SelectedFile.ID;
                _dialogService.ShowDialog_SZV_R_CreateXmlPack(_mainWindow, null);
            }
            else _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для выгрузки", "Ok");
        }

        private int _SelectedFileIndex;
        /// <summary>
        /// Row index of the selected employee in the first grid, set by choose alongside
        /// SelectedFile.
        /// </summary>
        public int SelectedFileIndex { get { return _SelectedFileIndex; } set { _SelectedFileIndex = value; OnPropertyChanged("SelectedFileIndex"); } }

        /// <summary>
        /// Employee rows for the first grid; Load_Staff clears and refills this same instance
        /// instead of replacing it.
        /// </summary>
        private ObservableCollection<Table1> _STD_R_List = new ObservableCollection<Table1>();
        public ObservableCollection<Table1> STD_R_List { get { return _STD_R_List; } set { _STD_R_List = value; OnPropertyChanged("STD_R_List"); } }

        private Table1 _SelectedFile;
        /// <summary>
        /// Setting an employee reloads all three child grids for that employee and then queues a
        /// job at Loaded priority that selects the first row of each non-empty child grid and
        /// records its index, after the grids have taken the new items. Setting null reloads with
        /// staff ID 0, which empties the grids unless rows with that ID exist.
        /// </summary>
        public Table1 SelectedFile
        { get { return _SelectedFile; } set { _SelectedFile = value; OnPropertyChanged("SelectedFile"); if (SelectedFile != null) { FullChildsGridViews(SelectedFile.ID); Dispatcher.UIThread.InvokeAsync(() => { if (StaffGrid_Col.Count() > 0) { SelectedSZV_TD = StaffGrid_Col.First(); Index2 = StaffGrid_Col.IndexOf(SelectedSZV_TD); } if (StaffGrid_Col2.Count() > 0) { SelectedSZV_TD2 = StaffGrid_Col2.First(); Index3 = StaffGrid_Col2.IndexOf(SelectedSZV_TD2); } if (StaffGrid_Col3.Count() > 0) { SelectedSZV_TD3 = StaffGrid_Col3.First(); Index4 = StaffGrid_Col3.IndexOf(SelectedSZV_TD3); } }, DispatcherPriority.Loaded); } else FullChildsGridViews(0); } }

        private DataTable _Childs;
        /// <summary>
        /// Childs is not filled anywhere in this class; the child grids are fed by the three
        /// collections below.
        /// </summary>
        public DataTable Childs { get { return _Childs; } set { _Childs = value; OnPropertyChanged("Childs"); } }

        private ObservableCollection<Table3> _StaffGrid_Col3 = new ObservableCollection<Table3>();
        /// <summary>
        /// Form rows for the fourth grid, filled by Update_Table4; the nested class Table3 is the
        /// row shape of grid Table4.
        /// </summary>
        public ObservableCollection<Table3> StaffGrid_Col3
        { get { return _StaffGrid_Col3; } set { _StaffGrid_Col3 = value; OnPropertyChanged("StaffGrid_Col3"); } }

        private Table3 _SelectedSZV_TD3;
        public Table3 SelectedSZV_TD3
        { get { return _SelectedSZV_TD3; } set { _SelectedSZV_TD3 = value; OnPropertyChanged("SelectedSZV_TD3"); } }

        private ObservableCollection<Table2> _StaffGrid_Col2 = new ObservableCollection<Table2>();
        /// <summary>
        /// Statement rows for the third grid, filled by Update_Table3; the nested class Table2 is
        /// the row shape of grid Table3.
        /// </summary>
        public ObservableCollection<Table2> StaffGrid_Col2
        { get { return _StaffGrid_Col2; } set { _StaffGrid_Col2 = value; OnPropertyChanged("StaffGrid_Col2"); } }

        private Table2 _SelectedSZV_TD2;
        public Table2 SelectedSZV_TD2
        { get { return _SelectedSZV_TD2; } set { _SelectedSZV_TD2 = value; OnPropertyChanged("SelectedSZV_TD2"); } }

        private ObservableCollection<StaffEventGridViewModel> _StaffGrid_Col = new ObservableCollection<StaffEventGridViewModel>();
        /// <summary>
        /// Event rows for the second grid. Print_Click reads each item's Select flag to decide
        /// which events are printed.
        /// </summary>
        public ObservableCollection<StaffEventGridViewModel> StaffGrid_Col
        { get { return _StaffGrid_Col; } set { _StaffGrid_Col = value; OnPropertyChanged("StaffGrid_Col"); } }

        private StaffEventGridViewModel _SelectedSZV_TD;
        public StaffEventGridViewModel SelectedSZV_TD
        { get { return _SelectedSZV_TD; } set { _SelectedSZV_TD = value; OnPropertyChanged("SelectedSZV_TD"); } }

        /// <summary>
        /// Loads every form row of one employee in a single query, eagerly including the form, the
        /// e-TD form, the events with their type, dismissal reason and GPH dictionaries, and the
        /// employee with department, insurer, country and status. The three builders then read only
        /// these loaded navigations, so a builder that needs more data needs another Include here.
        /// </summary>
        private void FullChildsGridViews(long staff)
        {
            var forms = db.FormsSZV_TD_2020_Staff
                .Include(x => x.FormsSZV_TD_2020).ThenInclude(x => x.FormsSZV_TD_2020_Staff)
                .Include(x => x.FormsSZV_TD_2020_Staff_Events).ThenInclude(x => x.FormsSZV_TD_2020_TypesOfEvents)
                .Include(x => x.FormsSZV_TD_2020_Staff_Events).ThenInclude(x => x.DictionaryReasonFired)
                .Include(x => x.FormsSZV_TD_2020_Staff_Events).ThenInclude(x => x.DictionaryGPH)
                .Include(x => x.Staff).ThenInclude(x => x.Department)
                .Include(x => x.Staff).ThenInclude(x => x.Insurer)
                .Include(x => x.Staff).ThenInclude(x => x.Countries)
                .Include(x => x.Staff).ThenInclude(x => x.DictionaryStatusZL)
                .Include(x => x.FormsEFS_2023).ThenInclude(x => x.FormsSZV_TD_2020_Staff)
                .Where(e => e.StaffID == staff)
                .ToList();

            // The three builders are independent; each clears and refills its own collection and
            // sets its own tab caption from the same list.
            FullGridViewStaffEvent(forms);

            FullGridViewSZV_TD(forms);

            FullGridViewStatments(forms);
        }

        /// <summary>
        /// Builds the forms grid. A row with an old-format form contributes that form, a row with
        /// only an e-TD form contributes the e-TD form, a row with both contributes just the old
        /// one, and a row with neither contributes nothing.
        /// </summary>
        private void FullGridViewSZV_TD(List<FormsSZV_TD_2020_Staff> forms)
        {
            List<SZVTDGridViewModel> formsout = forms
                                                    .Where(s => s.FormsSZV_TD_2020 != null)
                                                    .Select(item => new SZVTDGridViewModel(item.FormsSZV_TD_2020)).ToList();

            foreach (var item in forms
                                    .Where(x => x.FormsSZV_TD_2020 == null && x.FormsEFS_2023 != null)
                                    .Select(x => new SZVTDGridViewModel(x.FormsEFS_2023)))
            {
                formsout.Add(item);
            }

            // Newest first: by year descending, then by month descending within a year.
            List<SZVTDGridViewModel> items = formsout
                        .OrderByDescending(y => y.Year)
                        .ThenByDescending(m => m.Month)
                        .ToList();

            Update_Table4(items);
            // The caption counts formsout, which has the same number of entries as the sorted list
            // shown.
            Tab3_Text = $"СЗВ-ТД ({formsout.Count().ToString()})";
        }
        /// <summary>
        /// Converts form models to display rows, keeping the raw filling date beside its dd.MM.yyyy
        /// text and writing an empty string for a missing year.
        /// </summary>
        public void Update_Table4(List<SZVTDGridViewModel> forms)
        {
            // The bound collection is cleared and refilled in place, so a view bound to
            // StaffGrid_Col3 keeps the same instance and sees each removal and addition.
            StaffGrid_Col3.Clear();
            foreach (var item in forms)
            {
                Table3 table4 = new Table3()
                {
                    ID = item.ID,
                    Year = item.Year == null ? "" : item.Year.ToString(),
                    Month = item.Month,
                    DateFilling = item.DateFilling.ToString("dd.MM.yyyy"),
                    DateFillingValue = item.DateFilling,
                    Count = item.Count.ToString(),
                    HeadPost = item.HeadPost,
                    HeadFIO = item.HeadFIO
                };
                StaffGrid_Col3.Add(table4);
            }
        }
        /// <summary>
        /// Each form row can give up to two statements: one with type 0 when ZayavOProdoljDate is
        /// set and one with type 1 when ZayavOPredostDate is set. Both carry the form row's ID, not
        /// a statement ID. A row with both dates appears twice with the same ID, and OpenStatement
        /// opens the same form row for either.
        /// </summary>
        private void FullGridViewStatments(List<FormsSZV_TD_2020_Staff> forms)
        {
            var formsout = new List<StatementGridViewModel>();
            foreach (var item in forms)
            {
                if (item.ZayavOProdoljDate != null)
                {
                    // Value is safe here only because the date was just checked for null; the
                    // statement's state may itself be null.
                    formsout.Add(new StatementGridViewModel(item.ID, 0, item.ZayavOProdoljDate.Value, item.ZayavOProdoljState));
                }
                if (item.ZayavOPredostDate != null)
                {
                    formsout.Add(new StatementGridViewModel(item.ID, 1, item.ZayavOPredostDate.Value, item.ZayavOPredostState));
                }
            }
            // Latest statement first; on equal dates, entries are ordered by Name descending.
            var items = formsout
                        .OrderByDescending(y => y.Date)
                        .ThenByDescending(m => m.Name)
                        .ToList();
            Update_Table3(items);
            Tab2_Text = $"Заявления ({formsout.Count().ToString()})";
        }
        /// <summary>
        /// Copies statement models into display rows, keeping the raw date and the raw type and
        /// state bytes beside their display text.
        /// </summary>
        public void Update_Table3(List<StatementGridViewModel> forms)
        {
            StaffGrid_Col2.Clear();
            foreach (var item in forms)
            {
                Table2 table3 = new Table2()
                {
                    ID = item.ID,
                    Name = item.Name,
                    Status = item.Status,
                    Date = item.Date.ToString("dd.MM.yyyy"),
                    DateValue = item.Date,
                    _name = item._name,
                    _status = item._status
                };
                StaffGrid_Col2.Add(table3);
            }
        }


        /// <summary>
        /// Collects the events of every form row: first from rows with an old-format form, ordered
        /// by that form's filling date, then from rows that have only an e-TD form, ordered by the
        /// e-TD filling date. Within each form the events are newest first. The final sort by event
        /// date replaces this order, except that OrderBy is stable, so events with the same date
        /// keep their collection order.
        /// </summary>
        private void FullGridViewStaffEvent(List<FormsSZV_TD_2020_Staff> forms)
        {
                        List<StaffEventGridViewModel> formsout = new List<StaffEventGridViewModel>();
            int npp = 0;
            // Мероприятия
            foreach (var s in forms.Where(w => w.FormsSZV_TD_2020 != null).OrderBy(o => o.FormsSZV_TD_2020.DateFilling))
            {
                // The index passed to Select is not used; each event becomes one row object.
                formsout.AddRange(s.FormsSZV_TD_2020_Staff_Events.OrderByDescending(o => o.DateOfEvent).ToList().Select((ev, i) => new StaffEventGridViewModel(ev)));
            }

            // Мероприятия из е-ТД
            foreach (var f in forms.Where(w => w.FormsSZV_TD_2020 == null && w.FormsEFS_2023_ID != null).OrderBy(o => o.FormsEFS_2023.DateFilling))
            {
                formsout.AddRange(f.FormsSZV_TD_2020_Staff_Events.OrderByDescending(o => o.DateOfEvent).ToList().Select((ev, i) => new StaffEventGridViewModel(ev)));
            }

            // The OrderBy copy holds the same row objects, so numbering it also numbers formsout.
            // Events dated in January, March and February get 1, 3 and 2, and the grid lists them
            // as 1, 2, 3.
            formsout.OrderBy(d=>d.DateOfEventValue).ToList().ForEach(o => { npp++; o.Number = npp; });

            var items = formsout
                .OrderBy(d => d.DateOfEventValue)
                .ToList();

            Update_Table2(items);

            Tab1_Text = $"Мероприятия ({formsout.Count().ToString()})";
        }
        /// <summary>
        /// Adds the event models themselves, not copies, so their Select flags and numbers are the
        /// ones Print_Click later reads.
        /// </summary>
        public void Update_Table2(List<StaffEventGridViewModel> forms)
        {
            StaffGrid_Col.Clear();
            foreach (var item in forms)
            {
                StaffGrid_Col.Add(item);
            }
        }

        /// <summary>
        /// Reloads the employee grid with every employee who has a form row whose old-format or
        /// e-TD form belongs to the insurer in Options.InsID. Distinct lists an employee from
        /// several forms once, and the rows are sorted by FIO and numbered from 1 in that order.
        /// </summary>
        public void Load_Staff()
        {
            STD_R_List.Clear();
            int i = 1;
            foreach (var item in db.FormsSZV_TD_2020_Staff
                                    .Include(i => i.FormsSZV_TD_2020)
                                    .Include(i => i.FormsEFS_2023)
                                    .Include(i => i.Staff).ThenInclude(s => s.Department)
                                    .Include(i => i.Staff).ThenInclude(s => s.Countries)
                                    .Include(i => i.Staff).ThenInclude(s => s.DictionaryStatusZL)
                                    .Where(i => i.FormsSZV_TD_2020.InsurerID == Classes.Options.InsID || i.FormsEFS_2023.InsurerID == Classes.Options.InsID)
                                    .Select(s => s.Staff)
                                    .Distinct()
                                    .ToList()
                                    .Select(item => new StaffGridViewModel(item))
                                    .OrderBy(x => x.FIO)
                                    .ToList()
                                    )
            {
                // A missing tab number or birth date becomes an empty string, while DateBirthValue
                // keeps the raw nullable date.
                STD_R_List.Add(new Table1()
                {
                    ID = item.ID,
                    Num = i,
                    FIO = item.FIO,
                    LastName = item.LastName,
                    FirstName = item.FirstName,
                    MiddleName = item.MiddleName,
                    SNILS = item.SNILS,
                    INN = item.INN,
                    TabelNumber = item.TabelNumber == null ? "" : item.TabelNumber.ToString(),
                    Sex = item.Sex,
                    Dismissed = item.Dismissed,
                    DateBirth = item.DateBirth == null ? "" : item.DateBirth.Value.ToString("dd.MM.yyyy"),
                    DateBirthValue = item.DateBirth,
                    DepName = item.DepName
                });
                i++;
            }
        }

        /// <summary>
        /// Display row for the employee grid. It raises no change events of its own, which is why
        /// StaffDetails announces its edits through the view model's properties.
        /// </summary>
        public class Table1
        {
            public long ID { get; set; }
            public int Num { get; set; }
            public string FIO { get; set; }
            public string LastName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string SNILS { get; set; }
            public string INN { get; set; }
            public string TabelNumber { get; set; }
            public string Sex { get; set; }
            public string Dismissed { get; set; }
            public string DateBirth { get; set; }
            public DateTime? DateBirthValue { get; set; }
            public string DepName { get; set; }
        }
        /// <summary>
        /// Display row for the forms grid (Table4): text fields for showing, plus DateFillingValue
        /// holding the raw date.
        /// </summary>
        public class Table3
        {
            public long ID { get; set; }
            public string Year { get; set; }
            public string Month { get; set; }
            public string DateFilling { get; set; }
            public DateTime DateFillingValue { get; set; }
            public string Count { get; set; }
            public string HeadPost { get; set; }
            public string HeadFIO { get; set; }
        }
        /// <summary>
        /// Display row for the statements grid (Table3). _name is the statement type, 0 or 1 as set
        /// in FullGridViewStatments, and _status is its nullable state.
        /// </summary>
        public class Table2
        {
            public long ID { get; set; }
            public string Name { get; set; }
            public string Date { get; set; }
            public DateTime DateValue { get; set; }
            public string Status { get; set; }
            public byte _name { get; set; }
            public byte? _status { get; set; }

        }
        /// <summary>
        /// Event row for the events grid. Its constructor turns a stored event into display
        /// strings, and Select starts ticked so every event is printed unless the user clears it.
        /// </summary>
        public class StaffEventGridViewModel
        {
            public StaffEventGridViewModel()
            {
                Select = true;
            }

            /// <summary>
            /// Expects FormsSZV_TD_2020_TypesOfEvents to be loaded, since its Name is read without
            /// a null check. FullChildsGridViews includes it, as well as the reason and GPH
            /// dictionaries read here.
            /// </summary>
            public StaffEventGridViewModel(FormsSZV_TD_2020_Staff_Events staffevent)
            {
                Select = true;
                ID = staffevent.ID;
                UUID = staffevent.UUID;
                Number = 0;
                DateOfEventValue = staffevent.DateOfEvent;
                DateOfEvent = staffevent.DateOfEvent.ToString("dd.MM.yyyy");
                // Type 3 appends both registration numbers to the type name, separated by spaces.
                Svedenia = staffevent.FormsSZV_TD_2020_TypesOfEvents.Name + (staffevent.TypesOfEvents_ID == 3 ? " " + staffevent.RegNum1 + " " + staffevent.RegNum2 : "");
                // Event types 9 and 10 show no labour function; all others use the lines built by
                // TrudFunctionToString.
                TrudFunction = staffevent.TypesOfEvents_ID == 9 || staffevent.TypesOfEvents_ID == 10 ? "" : TrudFunctionToString(staffevent);
                // The prefix is the GPH code when that dictionary is set, else KodVypFunc if it is
                // not blank. The suffix is the OKZ code, or KodVypFunc when the OKZ code is empty.
                // With no GPH, KodVypFunc "K" and OKZ "O", the result is "K O".
                KodVypFunction = (staffevent.DictionaryGPH != null ? staffevent.DictionaryGPH.Code + " " : (!string.IsNullOrWhiteSpace(staffevent.KodVypFunc) ? staffevent.KodVypFunc + " " : "")) + (string.IsNullOrEmpty(staffevent.KodVypFuncOKZ) ? staffevent.KodVypFunc : staffevent.KodVypFuncOKZ);
                // Type 10 shows no dismissal reason. Otherwise it joins the dictionary code, the
                // free-text reason and the article text from PrichUvolnToString, each only when
                // present.
                PrichUvoln = staffevent.TypesOfEvents_ID == 10 ? "" : $"{(staffevent.DictionaryReasonFired != null ? "Код: " + staffevent.DictionaryReasonFired.Code + " " : "")}{(!string.IsNullOrEmpty(staffevent.Prichina) ? "Причина: " + staffevent.Prichina : "")}{PrichUvolnToString(staffevent)}";
                OsnNameFull = OsnNameToString(staffevent);
                // The second basis goes below a blank line only when OsnName2 is set. OsnDate and
                // OsnNumber use the same test, so their lines stay aligned with the names.
                OsnName = staffevent.OsnName1 + (!string.IsNullOrEmpty(staffevent.OsnName2) ? "\r\n\r\n" + staffevent.OsnName2 : "");
                OsnDate = (staffevent.OsnDate1.HasValue ? staffevent.OsnDate1.Value.ToShortDateString() : "") + (!string.IsNullOrEmpty(staffevent.OsnName2) ? "\r\n\r\n" + (staffevent.OsnDate2.HasValue ? staffevent.OsnDate2.Value.ToShortDateString() : "") : "");
                OsnNumber = (!string.IsNullOrEmpty(staffevent.OsnNum1) ? "№" + staffevent.OsnNum1.Trim() : "") + (!string.IsNullOrEmpty(staffevent.OsnSer1) ? " Серия: " + staffevent.OsnSer1.Trim() : "") + (!string.IsNullOrEmpty(staffevent.OsnName2) ? "\r\n\r\n№ " + staffevent.OsnNum2?.Trim() + (!string.IsNullOrEmpty(staffevent.OsnSer2) ? " Серия: " + staffevent.OsnSer2.Trim() : "") : "");
                // An annulled event shows "X", with the annulment date on the next line when it is
                // known; other events show nothing.
                PriznakOtmeni = (staffevent.Annuled.HasValue && staffevent.Annuled.Value ? "X" + (staffevent.AnnuleDate.HasValue ? "\r\n" + staffevent.AnnuleDate.Value.ToShortDateString() : "") : "");
                NorthRegion = staffevent.NorthRegion;

            }
            /// <summary>
            /// Joins the labour function parts with line breaks, skipping empty ones. The part-time
            /// field always adds an entry, so when it is blank an empty line appears. Position "X",
            /// no other parts and a start date give "X", an empty line, then "с - " with the date.
            /// </summary>
            private string TrudFunctionToString(FormsSZV_TD_2020_Staff_Events item)
            {
                List<string> spisok = new List<string>();
                if (!string.IsNullOrEmpty(item.Dolgn))
                    spisok.Add(item.Dolgn);

                if (!string.IsNullOrEmpty(item.VydPoruchRaboty))
                    spisok.Add(item.VydPoruchRaboty);

                if (!string.IsNullOrEmpty(item.Department))
                    spisok.Add(item.Department);

                if (!string.IsNullOrEmpty(item.Svedenia))
                    spisok.Add(item.Svedenia);

                spisok.Add(!string.IsNullOrWhiteSpace(item.Sovmestitel) ? "" + item.Sovmestitel : "");

                if (item.DateFrom != null)
                    spisok.Add("с - " + item.DateFrom.Value.ToShortDateString());

                if (item.DateTo != null)
                    spisok.Add("по - " + item.DateTo.Value.ToShortDateString());
                return string.Join("\r\n", spisok);
            }
            /// <summary>
            /// When Statya or Punkt is set, only the labour code article form is used; if just
            /// Punkt is set, this still yields an empty string. Otherwise the separate basis fields
            /// are collected, reversed and comma-joined after a line break. Article "81" and point
            /// "3" give a line break and then "Пункт 3,Статья 81".
            /// </summary>
            private string PrichUvolnToString(FormsSZV_TD_2020_Staff_Events item)
            {
                var statya = string.IsNullOrEmpty(item.Statya) && string.IsNullOrEmpty(item.Punkt) ? false : true;
                List<string> spisok = new List<string>();
                string outstring = "";
                if (statya)
                {
                    if (!string.IsNullOrEmpty(item.Statya))
                    {
                        spisok.Add("\r\nСтатья " + item.Statya.Trim());
                        if (!string.IsNullOrEmpty(item.Punkt)) spisok.Add("Пункт " + item.Punkt.Trim() + " Трудового кодекса РФ");
                        else spisok.Add(" Трудового кодекса РФ");
                    }
                    outstring = string.Join("", spisok);
                }
                else
                {
                    // The basis name is used only when no dictionary reason is set, since the
                    // caller already shows that reason's code.
                    if (item.DictionaryReasonFired == null && !string.IsNullOrEmpty(item.OsnUvolName)) spisok.Add(item.OsnUvolName.Trim());
                    if (!string.IsNullOrEmpty(item.OsnUvolStartya)) spisok.Add("Статья " + item.OsnUvolStartya.Trim());
                    if (!string.IsNullOrEmpty(item.OsnUvolChyast)) spisok.Add("Часть " + item.OsnUvolChyast.Trim());
                    if (!string.IsNullOrEmpty(item.OsnUvolPunkt)) spisok.Add("Пункт " + item.OsnUvolPunkt.Trim());
                    if (!string.IsNullOrEmpty(item.OsnUvolPodPunkt)) spisok.Add("Подпункт " + item.OsnUvolPodPunkt.Trim());
                    if (!string.IsNullOrEmpty(item.OsnUvolParagraph)) spisok.Add("Абзац " + item.OsnUvolParagraph.Trim());

                    if (spisok.Count > 0)
                    {
                        spisok.Reverse();
                        outstring = "\r\n" + string.Join(",", spisok);
                    }
                }
                return outstring;
            }
            /// <summary>
            /// Formats the first basis and, when the second has a name, appends it after a blank
            /// line; the formatting of each basis comes from
            /// StaffEventReasonGridViewModel.ToString.
            /// </summary>
            private string OsnNameToString(FormsSZV_TD_2020_Staff_Events staffevent)
            {
                var reason1 = new StaffEventReasonGridViewModel
                {
                    Name = staffevent.OsnName1,
                    Date = staffevent.OsnDate1,
                    Number = staffevent.OsnNum1,
                    Series = staffevent.OsnSer1
                };
                var reason2 = new StaffEventReasonGridViewModel
                {
                    Name = staffevent.OsnName2,
                    Date = staffevent.OsnDate2,
                    Number = staffevent.OsnNum2,
                    Series = staffevent.OsnSer2
                };
                return reason1.ToString() + (!string.IsNullOrEmpty(reason2.Name) ? "\r\n\r\n" + reason2.ToString() : "");
            }

            /// <summary>
            /// Set to true here and again in both constructors, so a new row is always ticked.
            /// </summary>
            public bool Select { get; set; } = true;  
            public Guid UUID { get; set; }
            public long ID { get; set; }
            public int Number { get; set; }
            public string DateOfEvent { get; set; }
            public DateTime DateOfEventValue { get; set; }
            public string Svedenia { get; set; }
            public string NorthRegion { get; set; }
            public string TrudFunction { get; set; }
            public string KodVypFunction { get; set; }
            public string PrichUvoln { get; set; }
            public string OsnNameFull { get; set; }
            public string OsnName { get; set; }
            public string OsnNumber { get; set; }
            public string OsnDate { get; set; }
            public string PriznakOtmeni { get; set; }
        }

        /// <summary>
        /// Reloads the employee list only. The selection and child grids are left as they are,
        /// unlike choose.
        /// </summary>
        public void Load()
        {
            Load_Staff();
        }

        /// <summary>
        /// Refreshes the insurer caption, reloads the employees and queues selection of the first
        /// one, which loads its child grids through the SelectedFile setter. When the list is
        /// empty, the child grids are reloaded with ID 0 so they empty out.
        /// </summary>
        public void choose()
        {
            InsurerText = Methods.HeaderChange();
            Load_Staff();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (STD_R_List.Count > 0)
                {
                    SelectedFile = STD_R_List.First();
                    SelectedFileIndex = STD_R_List.IndexOf(SelectedFile);
                }
                else
                {
                    SelectedFile = null;
                    FullChildsGridViews(0);
                }
            }, DispatcherPriority.Loaded);
        }
        /// <summary>
        /// Opens the insurer dialog and hands it choose as the callback that rebuilds this view for
        /// a new insurer.
        /// </summary>
        public void HeaderChange()
        {
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, choose);
        }

        /// <summary>
        /// Opens the staff editor for the selected employee. The static FormsOptions values tell
        /// the editor to edit this ID, and the callback then refreshes the same row object from the
        /// database.
        /// </summary>
        public void StaffDetails()
        {
            if (SelectedFile == null) return;
            var id = SelectedFile.ID;
            PU.Classes.FormsOptions.Action = "edit";
            PU.Classes.FormsOptions.FormsInsID = id;
            _dialogService.ShowDialog_StaffEdit(_mainWindow, () =>
            {
                // A new context is needed because the old one would hand back the entities it
                // already tracks, not the values the editor just saved. All later queries here use
                // this new context.
                db = new pu6Entities();
                var model = db.Staff
                            .Include(c => c.Countries)
                            .Include(c => c.Department)
                            .Include(c => c.DictionaryStatusZL)
                            .Where(x => x.ID == id)
                            .FirstOrDefault();
                // If the employee no longer exists, the row is left unchanged.
                if (model == null) return;
                StaffGridViewModel staff = new StaffGridViewModel(model);
                SelectedFile.INN = staff.INN;
                SelectedFile.Sex = staff.Sex;
                SelectedFile.TabelNumber = staff.TabelNumber.HasValue ? staff.TabelNumber.ToString() : "";
                SelectedFile.SNILS = staff.SNILS;
                SelectedFile.DateBirth = staff.DateBirth.HasValue ? staff.DateBirth.Value.ToString("dd.MM.yyyy") : "";
                SelectedFile.DateBirthValue = staff.DateBirth;
                SelectedFile.Dismissed = staff.Dismissed;
                SelectedFile.DepName = staff.DepName;
                SelectedFile.LastName = staff.LastName;
                SelectedFile.FirstName = staff.FirstName;
                SelectedFile.MiddleName = staff.MiddleName;
                SelectedFile.FIO = staff.FIO;
                // Table1 has no change notification, so the changed row is announced through these
                // two properties instead.
                OnPropertyChanged("SelectedFile");
                OnPropertyChanged("STD_R_List");
            });
        }
        /// <summary>
        /// Opens the form row behind the selected statement, read-only. The ID is the form row's
        /// own ID, as set in FullGridViewStatments.
        /// </summary>
        public void OpenStatement()
        {
            if (SelectedSZV_TD2 == null) return;
            var id = SelectedSZV_TD2.ID;
            var formsszveFS = db.FormsSZV_TD_2020_Staff.Where(x => x.ID == id).FirstOrDefault();
            if (formsszveFS == null) return;
            PU.Classes.FormsOptions.Action = "edit";
            PU.Classes.FormsOptions.efsID = id;
            // "Old" marks a row that belongs to an old-format form; a row with only an e-TD form
            // passes null.
            PU.Classes.FormsOptions.TypeTD = formsszveFS.FormsSZV_TD_2020_ID.HasValue ? "Old" : null;

            var dialog = new SZV_TD_EditStaff();
            if (dialog.vm != null) dialog.vm.IsReadOnlyForm = true;
            dialog.ShowDialog(_mainWindow);
        }
        /// <summary>
        /// Opens the selected event read-only. The editor receives the event's form row through
        /// SZV_TD_Stat.formsSZV and the event's position within that row's event collection.
        /// </summary>
        public void OpenEvent()
        {
            if (SelectedSZV_TD == null) return;
            var id = SelectedSZV_TD.ID;
            var event1 = db.FormsSZV_TD_2020_Staff_Events
                         .Include(x => x.FormsSZV_TD_2020_Staff).ThenInclude(x => x.FormsSZV_TD_2020)
                         .Include(x => x.FormsSZV_TD_2020_Staff).ThenInclude(x => x.FormsSZV_TD_2020_Staff_Events)
                         .Where(f => f.ID == id).FirstOrDefault();
            // Without its form row the event cannot be located for the editor, so nothing is
            // opened.
            if (event1 == null || event1.FormsSZV_TD_2020_Staff == null) return;
            
            SZV_TD_Stat.formsSZV = event1.FormsSZV_TD_2020_Staff;

            // The position is taken within the collection as loaded here. If the event is not
            // found there, nothing is opened rather than handing the editor an index of -1.
            var Rowindex = event1.FormsSZV_TD_2020_Staff.FormsSZV_TD_2020_Staff_Events.ToList().FindIndex(x => x.ID == id);
            if (Rowindex < 0) return;
            FormsOptions.RowIndex = Rowindex;
            PU.Classes.FormsOptions.Action = "edit";
            PU.Classes.FormsOptions.TypeTD = (SZV_TD_Stat.formsSZV.FormsSZV_TD_2020_ID.HasValue) ? "Old" : null;
            var dialog = new SZV_TD_EditStaff_Event();
            // ReadOnlyStart is called only when the dialog's DataContext is the expected view
            // model.
            if (dialog.DataContext is SZV_TD_EditStaff_EventViewModel vm) vm.ReadOnlyStart();
            dialog.ShowDialog(_mainWindow);
        }
        public void OpenSZV_TD()
        {
            // The forms grid holds form IDs, so the employee's row in the selected form is looked up
            // (an e-TD form only where the row has no old-format form, as the grid lists them) and
            // opened read-only, as a statement is.
            if (SelectedSZV_TD3 == null || SelectedFile == null) return;
            var id = SelectedSZV_TD3.ID;
            var staffId = SelectedFile.ID;
            var formsszveFS = db.FormsSZV_TD_2020_Staff.Where(x => x.StaffID == staffId && (x.FormsSZV_TD_2020_ID == id || (x.FormsSZV_TD_2020_ID == null && x.FormsEFS_2023_ID == id))).FirstOrDefault();
            if (formsszveFS == null) return;
            PU.Classes.FormsOptions.Action = "edit";
            // As with statements, the editor gets the form row's ID, not the form ID stored in the
            // grid.
            PU.Classes.FormsOptions.efsID = formsszveFS.ID;
            PU.Classes.FormsOptions.TypeTD = formsszveFS.FormsSZV_TD_2020_ID.HasValue ? "Old" : null;

            var dialog = new SZV_TD_EditStaff();
            if (dialog.vm != null) dialog.vm.IsReadOnlyForm = true;
            dialog.ShowDialog(_mainWindow);
        }
        /// <summary>
        /// Opens the selected record of whichever child tab is active; the tab index must match the
        /// order of the tabs (events, statements, forms), and any other value does nothing.
        /// </summary>
        public void OpenChild_Click()
        {
            switch (SelectedTab)
            {
                case 0: // "Мероприятия"
                    OpenEvent();
                    break;
                case 1: // "Заявления";
                    OpenStatement();
                    break;
                case 2: // "СЗВ-ТД";
                    OpenSZV_TD();
                    break;
                default: break;
            }
        }

        private string _Tab1_Text;
        /// <summary>
        /// Caption of the events tab, rewritten with the event count whenever an employee is
        /// loaded.
        /// </summary>
        public string Tab1_Text { get { return _Tab1_Text; } set { _Tab1_Text = value; OnPropertyChanged("Tab1_Text"); } }

        
        private string _Tab2_Text;
        public string Tab2_Text { get { return _Tab2_Text; } set { _Tab2_Text = value; OnPropertyChanged("Tab2_Text"); } }

        private string _Tab3_Text;
        public string Tab3_Text { get { return _Tab3_Text; } set { _Tab3_Text = value; OnPropertyChanged("Tab3_Text"); } }

        private string _InsurerText;
        /// <summary>
        /// Insurer caption, refreshed by choose from Methods.HeaderChange.
        /// </summary>
        public string InsurerText { get { return _InsurerText; } set { _InsurerText = value; OnPropertyChanged("InsurerText"); } }

        /// <summary>
        /// Выбранная линия в таблице 1
        /// </summary>
        private int _Index;
        public int Index { get { return _Index; } set { _Index = value; OnPropertyChanged("Index"); } }

        /// <summary>
        /// Выбранная линия в таблице 2
        /// </summary>
        private int _Index2;
        public int Index2 { get { return _Index2; } set { _Index2 = value; OnPropertyChanged("Index2"); } }

        /// <summary>
        /// Выбранная линия в таблице 3
        /// </summary>
        private int _Index3;
        public int Index3 { get { return _Index3; } set { _Index3 = value; OnPropertyChanged("Index3"); } }
        /// <summary>
        /// Выбранная линия в таблице 4
        /// </summary>
        private int _Index4;
        public int Index4 { get { return _Index4; } set { _Index4 = value; OnPropertyChanged("Index4"); } }

        /// <summary>
        /// Текущая вкладка
        /// </summary>
        private int _SelectedTab;
        /// <summary>
        /// Index of the active child tab, read by OpenChild_Click.
        /// </summary>
        public int SelectedTab { get { return _SelectedTab; } set { _SelectedTab = value; OnPropertyChanged("SelectedTab"); } }

        private object _SelectedTabItem;
        public object SelectedTabItem { get { return _SelectedTabItem; } set { _SelectedTabItem = value; OnPropertyChanged("SelectedTabItem"); } }


        /// <summary>
        /// Runs HeaderChange to pick another insurer; like the commands below, it is created in the
        /// constructor.
        /// </summary>
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> Print { get; }
        public ReactiveCommand<Unit, Unit> OpenStaff { get; }
        /// <summary>
        /// Opens the selected record of the active child tab through OpenChild_Click.
        /// </summary>
        public ReactiveCommand<Unit, Unit> OpenChild { get; }
    }
}
