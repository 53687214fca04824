/*
 * Backs the insurer picker window: it loads every insurer from the database into Files and shows
 * them through the filtered FilesView, and it loads the employees of the highlighted row into
 * Staff and the filtered StaffView. Highlighting a row (SelectedFile) only reloads its staff. The
 * current insurer in Options.InsID changes only when selectBtn_Click confirms the choice, saves
 * settings and closes the window through CloseAction. After each reload of the insurer list, a
 * dispatcher callback reselects the row whose ID equals Options.InsID and stores its position in
 * Index. Edit dialogs get their target through the static FormsOptions and call back to reload the
 * list they changed.
 */
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Threading;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Windows.Input;

using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Models.ModelView;

namespace PU.ViewModels
{
    public class InsurerFrmViewModel : ViewModelBase
    {
        /// <summary>
        /// Every catch block writes "TypeName_MethodName_Message" through this logger and then
        /// carries on without rethrowing.
        /// </summary>
        private Logging log = new Logging();
        /// <summary>
        /// Row shape for the insurer grid, flattened from an Insurer entity by dataGrid_upd so the
        /// grid and FilterInsurer work on plain strings with no nulls.
        /// </summary>
        public class insListTemp
        {
            /// <summary>
            /// Database ID of the insurer; 0 is treated throughout as "no insurer".
            /// </summary>
            public long ID { get; set; }
            public bool CheckBox { get; set; }
            public string Name { get; set; }
            public string RegNum { get; set; }
            public string INN { get; set; }

            public string DolgnFIO { get; set; }
            public string Dolgn { get; set; }
        }
        /// <summary>
        /// Source list behind FilesView; it is cleared and refilled in place so the view wrapping
        /// it stays valid across reloads.
        /// </summary>
        public ObservableCollection<insListTemp> Files { get; set; } = new();

        MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
        public ReactiveCommand<Unit, Unit> ShowInsurerEdit { get; }
        public ReactiveCommand<Unit, Unit> ShowInsurerEditChange { get; }
        public ReactiveCommand<Unit, Unit> selectBtn { get; }
        public ReactiveCommand<Unit, Unit> delBtn { get; }
        public ReactiveCommand<Unit, Unit> AddStaffCmd { get; }
        public ReactiveCommand<Unit, Unit> EditStaffCmd { get; }
        public ReactiveCommand<Unit, Unit> DeleteStaffCmd { get; }
        public ReactiveCommand<Unit, Unit> PrintStaffCmd { get; }
        public ReactiveCommand<Unit, Unit> FillBtnCmd { get; }
        public ReactiveCommand<Unit, Unit> ClearStaffSearchCmd { get; }
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        public long InsID { get; set; } = 0;
        public String action { get; set; }
        private String currentReg { get; set; }
        public ICommand selectBtn2 { get; }
        private string _searchText = string.Empty;
        public Action CloseAction { get; set; }
        /// <summary>
        /// Setting the text reruns FilterInsurer over Files through FilesView.Refresh.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                FilesView?.Refresh();
            }
        }
        public DataGridCollectionView? FilesView { get; set; }
        private insListTemp _selectedFile;
        /// <summary>
        /// LoadStaff runs on every assignment, even when the same row is set again, because
        /// RaiseAndSetIfChanged only skips the change notification.
        /// </summary>
        public insListTemp SelectedFile
        {
            get => _selectedFile;
            set
            {
                this.RaiseAndSetIfChanged(ref _selectedFile, value);
                LoadStaff();
            }
        }

        public ObservableCollection<StaffGridViewModel> Staff { get; set; } = new();
        public DataGridCollectionView? StaffView { get; set; }
        private StaffGridViewModel? _selectedStaff;
        public StaffGridViewModel? SelectedStaff
        {
            get => _selectedStaff;
            set => this.RaiseAndSetIfChanged(ref _selectedStaff, value);
        }
        private string _staffSearchText = string.Empty;
        /// <summary>
        /// A null value is stored as empty text, and nothing happens unless the text actually
        /// changes.
        /// </summary>
        public string StaffSearchText
        {
            get => _staffSearchText;
            set
            {
                var nv = value ?? string.Empty;
                if (_staffSearchText != nv)
                {
                    _staffSearchText = nv;
                    OnPropertyChanged(nameof(StaffSearchText));
                    // HasStaffSearchText is computed from the same field, so it needs its own
                    // notification whenever the text changes.
                    OnPropertyChanged(nameof(HasStaffSearchText));
                    StaffView?.Refresh();
                }
            }
        }
        public bool HasStaffSearchText => !string.IsNullOrWhiteSpace(_staffSearchText);
        /// <summary>
        /// Uses the staff form's matching rule on FIO and SNILS, so both windows filter employees
        /// the same way.
        /// </summary>
        private bool FilterStaff(object item)
        {
            if (item is not StaffGridViewModel s)
                return false;
            return StaffFrmViewModel.MatchesStaffSearch(s.FIO, s.SNILS, StaffSearchText);
        }

        /// <summary>
        /// Keeps a row when the trimmed search text appears, ignoring case, in any of Name, RegNum,
        /// INN, Dolgn or DolgnFIO. For example, " 77 " becomes "77" and keeps any row whose
        /// formatted RegNum contains 77. Empty or whitespace text keeps every row, and any object
        /// that is not an insListTemp is dropped.
        /// </summary>
        private bool FilterInsurer(object o)
        {
            if (o is insListTemp i)
            {
                if (string.IsNullOrWhiteSpace(SearchText))
                    return true;

                var search = SearchText.Trim();

                bool nameMatches = i.Name != null && i.Name.Contains(search, StringComparison.OrdinalIgnoreCase);
                bool regNumMatches = i.RegNum != null && i.RegNum.Contains(search, StringComparison.OrdinalIgnoreCase);
                bool innMatches = i.INN != null && i.INN.Contains(search, StringComparison.OrdinalIgnoreCase);
                bool dolgnMatches = i.Dolgn != null && i.Dolgn.Contains(search, StringComparison.OrdinalIgnoreCase);
                bool dolgnFIOMatches = i.DolgnFIO != null && i.DolgnFIO.Contains(search, StringComparison.OrdinalIgnoreCase);

                return nameMatches || regNumMatches || innMatches || dolgnMatches || dolgnFIOMatches;
            }
            return false;
        }

        public InsurerFrmViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;

                _dialogService = new DialogService();

                // Files is filled before the view wraps it, and later reloads flow through the
                // same collection.
                dataGrid_upd();
                FilesView = new DataGridCollectionView(Files);
                FilesView.Filter = FilterInsurer;

                StaffView = new DataGridCollectionView(Staff);
                StaffView.Filter = FilterStaff;

                this.selectBtn = ReactiveCommand.Create(this.selectBtn_Click);
                this.ShowInsurerEdit = ReactiveCommand.Create(this.ShowInsurerEdit_Click);
                this.ShowInsurerEditChange = ReactiveCommand.Create(this.ShowInsurerEditChange_Click);
                this.delBtn = ReactiveCommand.Create(this.delBtn_Click);
                this.AddStaffCmd = ReactiveCommand.Create(this.AddStaff_Click);
                this.EditStaffCmd = ReactiveCommand.Create(this.EditStaff_Click);
                this.DeleteStaffCmd = ReactiveCommand.Create(this.DeleteStaff_Click);
                this.PrintStaffCmd = ReactiveCommand.Create(this.PrintStaff_Click);
                this.FillBtnCmd = ReactiveCommand.Create(this.FillBtn_Click);
                this.ClearStaffSearchCmd = ReactiveCommand.Create(() => { StaffSearchText = string.Empty; });

                // The reselection is queued on the dispatcher rather than run inline. When no row
                // has ID Options.InsID, SelectedFile becomes null, which leaves Staff empty, and
                // Index becomes -1.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (Files.Count() > 0)
                    {
                        SelectedFile = Files.Where(x => x.ID == Options.InsID).FirstOrDefault();
                        Index = Files.IndexOf(SelectedFile);
                    }
                });
            }
            catch (Exception ex)
            {
                // Inside the constructor the logged method name is the constructor's, not a
                // command's.
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }


        private int _Index;

        /// <summary>
        /// Row position of the reselected insurer, set after every reselection and raised so the
        /// bound grid can follow it.
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set
            { _Index = value; OnPropertyChanged(nameof(Index)); }
        }

        private void delBtn_Click()
        {
            try
            {
                // When DeleteInsurer returns non-empty text, InsID is reset to 0. The list is
                // reloaded and reselected by Options.InsID either way.
                if (!string.IsNullOrEmpty(Methods.DeleteInsurer(new List<long> { SelectedFile.ID })))
                {
                    this.InsID = 0;
                }
                dataGrid_upd();
                Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (Files.Count() > 0)
                        {
                            SelectedFile = Files.Where(x => x.ID == Options.InsID).FirstOrDefault();
                            Index = Files.IndexOf(SelectedFile);
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reloads insurers and reselects the current one from Options.InsID; the index argument is
        /// not read.
        /// </summary>
        public void SelectRow2(int index)
        {
            dataGrid_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (Files.Count() > 0)
                    {
                        SelectedFile = Files.Where(x => x.ID == Options.InsID).FirstOrDefault();
                        Index = Files.IndexOf(SelectedFile);
                    }
                }, DispatcherPriority.Normal
            );
        }
        public void ShowInsurerEditChange_Click()
        {
            if (SelectedFile != null)
            {
                long insId = SelectedFile.ID;
                if (insId != 0)
                {
                    // The insurer ID and the "edit" action go to the dialog through static
                    // FormsOptions slots, so they must be set before ShowDialog_InsurerEdit is
                    // called.
                    FormsOptions.FormsInsID = insId;
                    FormsOptions.Action = "edit";

                    _dialogService.ShowDialog_InsurerEdit(_mainWindow, () =>
                    {
                        // After the dialog closes, the list is rebuilt and the row for
                        // Options.InsID is selected, not necessarily the row that was edited.
                        SelectRow2(Index);

                    });
                }
            }
        }
        public void SelectRow(int index)
        {
            dataGrid_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (Files.Count() > 0)
                    {
                        SelectedFile = Files.Where(x => x.ID == Options.InsID).FirstOrDefault();
                        Index = Files.IndexOf(SelectedFile);
                    }
                }, DispatcherPriority.Normal
            );
        }

        public void ShowInsurerEdit_Click()
        {
            // Only the action is set for adding; FormsOptions.FormsInsID keeps whatever value it
            // had.
            FormsOptions.Action = "add";

            _dialogService.ShowDialog_InsurerEdit(_mainWindow, () =>
            {
                SelectRow(Index);
            });
        }

        public void selectBtn_Click()
        {
            try
            {
                // A fresh context each time, so the Insurer row reflects the database at the
                // moment of the click.
                pu6Entities context = new pu6Entities();

                this.InsID = SelectedFile.ID;
                var insData = context.Insurer.FirstOrDefault(x => x.ID == InsID);

                // Folders are matched on the raw RegNum from the database. With no match,
                // CurrentInsurerFolders gets the new RegNum and no paths.
                if (Options.InsurerFolders != null && Options.InsurerFolders.Any(x => x.regnum == insData.RegNum))
                {
                    var foler = Options.InsurerFolders.FirstOrDefault(x => x.regnum == insData.RegNum);

                    Options.CurrentInsurerFolders.regnum = foler.regnum;
                    Options.CurrentInsurerFolders.importPath = foler.importPath;
                    Options.CurrentInsurerFolders.exportPath = foler.exportPath;
                }
                else
                {
                    Options.CurrentInsurerFolders.regnum = insData.RegNum;
                    Options.CurrentInsurerFolders.importPath = null;
                    Options.CurrentInsurerFolders.exportPath = null;
                }


                // The confirmed insurer becomes the global current one before writeSetting runs
                // and the window closes.
                Options.InsID = this.InsID;

                // Сохранение настроек
                methodsNonStatic.writeSetting();

                CloseAction.Invoke();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds Files from every Insurer row. Payer type 0 shows NameShort, else Name, else "".
        /// Other types show "Last First Middle", so a missing MiddleName still leaves a trailing
        /// space, e.g. "Ivanov Ivan ". RegNum is shown formatted by ParseRegNum, and the other
        /// fields turn null into "".
        /// </summary>
        public void dataGrid_upd()
        {
            try
            {
                // The query finishes before Files.Clear, so a failing query leaves the old list in
                // place; a failure while adding can leave Files partly filled.
                List<Insurer> t = new pu6Entities().Insurer.ToList();

                Files.Clear();
                foreach (Insurer p in t)
                {
                    Files.Add(new insListTemp
                    {
                        ID = p.ID,
                        CheckBox = false,
                        Name = p.TypePayer == 0 ? 
                                 (
                                    p.NameShort != null ? p.NameShort :
                                    p.Name != null ? p.Name :
                                    ""
                                  ) : 
                                  p.LastName + " " +
                                  p.FirstName + " " +
                                  (p.MiddleName != null ? p.MiddleName : ""),
                        RegNum = !string.IsNullOrEmpty(p.RegNum) ? Classes.Utils.ParseRegNum(p.RegNum) : "",
                        INN = p.INN != null ? p.INN : "",
                        Dolgn = p.BossDolgn != null ? p.BossDolgn : "",
                        DolgnFIO = p.BossFIO != null ? p.BossFIO : ""

                    });
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Clears Staff first, so when no insurer is highlighted (null or ID 0) the staff grid ends
        /// up empty rather than showing the previous insurer's staff.
        /// </summary>
        private void LoadStaff()
        {
            try
            {
                Staff.Clear();

                if (SelectedFile == null || SelectedFile.ID == 0)
                    return;

                // Only employees whose InsurerID equals the highlighted insurer are loaded, each
                // wrapped in a StaffGridViewModel.
                List<Models.Staff> t = new pu6Entities().Staff.Where(x => x.InsurerID == SelectedFile.ID).ToList();

                foreach (Models.Staff p in t)
                {
                    StaffGridViewModel x = new StaffGridViewModel(p);
                    Staff.Add(x);
                }
                // Reapplies FilterStaff so the current staff search also applies to the freshly
                // loaded rows.
                StaffView?.Refresh();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }

        private void AddStaff_Click()
        {
            try
            {
                if (SelectedFile == null || SelectedFile.ID == 0)
                {
                    _dialogService.ShowDialog_MessageBox(
                        _mainWindow,
                        "Ошибка!",
                        "Необходимо выбрать страхователя!",
                        "Ok");
                    return;
                }

                // The new employee goes to the highlighted insurer; the current insurer
                // (Options.InsID) changes only through «Выбрать».
                _dialogService.ShowDialog_StaffEdit(_mainWindow, "add", SelectedFile.ID, null, _ =>
                {
                    // The callback's argument is ignored; the staff of the highlighted insurer are
                    // reloaded from the database.
                    LoadStaff();
                });
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }

        private void EditStaff_Click()
        {
            try
            {
                // Editing works on the highlighted staff row only; ticked check boxes play no part
                // here.
                if (SelectedStaff == null || SelectedStaff.ID == 0)
                {
                    _dialogService.ShowDialog_MessageBox(
                        _mainWindow,
                        "Ошибка!",
                        "Необходимо выбрать сотрудника!",
                        "Ok");
                    return;
                }

                // The staff ID goes through the FormsInsID slot with the "edit" action, the same
                // static slots the insurer edit dialog uses.
                FormsOptions.FormsInsID = SelectedStaff.ID;
                FormsOptions.Action = "edit";

                _dialogService.ShowDialog_StaffEdit(_mainWindow, () =>
                {
                    LoadStaff();
                });
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Ticked rows win over the highlighted row. With rows 5 and 9 ticked and row 3
        /// highlighted, only [5, 9] are deleted. The highlighted row is used only when nothing is
        /// ticked.
        /// </summary>
        private void DeleteStaff_Click()
        {
            try
            {
                // Получаем выбранных сотрудников
                var selectedStaff = Staff.Where(s => s.checkGrid).ToList();

                // Сначала проверяем, есть ли выбранные чекбоксы
                List<long> staffId;
                if (selectedStaff.Any())
                {
                    staffId = selectedStaff.Select(s => s.ID).ToList();
                }
                else
                {
                    // Если нет выбранных чекбоксов, проверяем выбранную строку
                    if(SelectedStaff == null || SelectedStaff.ID == 0)
                    {
                        _dialogService.ShowDialog_MessageBox(
                            _mainWindow,
                            "Внимание!",
                            "Выберите сотрудников для удаления (отметьте чекбоксы или выделите строку в таблице)!",
                            "Ok");

                        return;
                    }
                    staffId = new List<long> { SelectedStaff.ID };
                }

                string res = Methods.DeleteStaff(staffId);
                // An empty result from DeleteStaff means success and the grid is reloaded. Any
                // other text is shown to the user as the exception code, and the grid is left as
                // it was.
                if (string.IsNullOrEmpty(res))
                {
                    LoadStaff();
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(
                        _mainWindow,
                        "Внимание!",
                        $"При удалении данных произошла ошибка. Код исключения: {res}",
                        "Ok");
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());

                // Unlike the other handlers, an unexpected exception here is shown to the user as
                // well as logged.
                _dialogService.ShowDialog_MessageBox(
                    _mainWindow,
                    "Ошибка!",
                    $"Произошла непредвиденная ошибка при удалении сотрудников.",
                    "Ok");
            }
        }

        private void PrintStaff_Click()
        {
            if (SelectedFile == null || SelectedFile.ID == 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Необходимо выбрать страхователя!", "Ok");
                return;
            }
            // The print window reads the highlighted insurer from Options.InsID, which gets the current
            // one back when it closes; it gets the ticked rows and the rows the staff search leaves visible.
            long insId = Options.InsID;
            Options.InsID = SelectedFile.ID;
            // A highlighted staff ID of 0 is passed when no staff row is highlighted. The visible
            // IDs come from enumerating StaffView, so they follow the current staff filter, while
            // the ticked IDs come from all of Staff.
            _dialogService.ShowDialog_StaffPrint(_mainWindow, () => Options.InsID = insId, SelectedStaff?.ID ?? 0,
                Staff.Where(s => s.checkGrid).Select(s => s.ID).ToList(),
                StaffView.Cast<StaffGridViewModel>().Select(s => s.ID).ToList(), "staff", "InsurerFrm");
        }

        private void FillBtn_Click()
        {
        }
    }
}
