/*
 * Backs a window with two linked grids: the employees of the current insurer, loaded from the
 * Staff table by Classes.Options.InsID, and the ADW-3 forms of the selected employee, loaded from
 * FormsADW_3 by StaffID. Choosing an employee through the SelectedFile_Staff setter reloads the
 * form list and selects its first form, so the two collections always follow one selection. Button
 * commands open dialogs through IDialogService and pass their context in static fields
 * (Classes.FormsOptions.Action, Classes.Transport.ID), which must be set before each dialog opens.
 * When a dialog closes, its callback reloads the affected grid and restores the selection by index
 * on the UI dispatcher. Deletion, XML packet creation, PDF printing and insurer switching are
 * handled in the same way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU;
using PU.Models;
using System.Linq;
using PU.Services;
using Avalonia.Controls;
using ReactiveUI;
using System.Reactive;
using System.IO;
using Avalonia.Platform;
using Avalonia;
using PU.Classes;
using System.Text;
using System.Diagnostics;

namespace PU.ViewModels
{
    /// <summary>
    /// View model for the employee and ADW-3 form lists. Most public properties are plain bound
    /// values; the selection properties and the two refresh methods carry the logic that keeps both
    /// grids consistent.
    /// </summary>
    public class FormsADW3_ListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor rather than passed in. Every dialog in this class is opened
        /// through it, with _mainWindow as the owner.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Filled only by CreateXML_Click, with the selected employee's ID or 0 when no employee is
        /// selected, and then passed to the XML packet dialog.
        /// </summary>
        public long currentStaffId;
        private readonly PU.Services.Logging log = new Logging();
        /// <summary>
        /// Placeholder grids that the constructor replaces with the window's "Table1" and "Table2"
        /// controls when a window is given. FindControl can return null, which is why the selection
        /// setters check the grids for null before scrolling.
        /// </summary>
        public DataGrid grid = new DataGrid();
        public DataGrid grid2 = new DataGrid();
        /// <summary>
        /// May be null. It is passed as the owner of every dialog and is used to look up the two
        /// grids.
        /// </summary>
        private readonly Window _mainWindow;
        private bool _isVisTabelNumber = true;
        private bool _IsVisTabelNumber_ = true;
        private bool _isVisINN = true;
        private bool _isVisINN_ = true;
        private bool _isVisDismissed_ = true;
        /// <summary>
        /// IDs of the employee rows whose checkGrid box is ticked. CreateXML_Click sets it to null
        /// when no row is ticked, so the dialog receives either a non-empty list or null.
        /// </summary>
        public List<Int64> staffList_temp { get; set; }

        private bool _isAnnulFam = true;
        private bool _isAnnulIm = true;
        private bool _isAnnulOt = true;
        private bool _isAnnulINN = true;


        /// <summary>
        /// Current employee row. Its setter drives the reload of the form list.
        /// </summary>
        private StaffObjects _SelectedFile_Staff;
        /// <summary>
        /// The refresh methods clear and refill this instance in place rather than replacing it, so
        /// the grid bound to it keeps the same collection.
        /// </summary>
        private ObservableCollection<StaffObjects> _ADW_Insurer_Staff = new ObservableCollection<StaffObjects>();
        private FormsADW_3s _SelectedFile;
        /// <summary>
        /// Same in-place rule as the employee collection: adw3Grid_upd clears it and adds rows to
        /// it.
        /// </summary>
        private ObservableCollection<FormsADW_3s> _ADW_Insurer = new ObservableCollection<FormsADW_3s>();

        private string _InsurerText;
        private string _Faq;
        private string _TabelNumber_;
        private string _INN_;
        private string _Dismissed_;
        private string _LastName_;
        private string _FirstName_;
        private string _MiddleName_;

        private bool _SexMRadioButton;
        private bool _SexFRadioButton;
        private bool _DateOs_CheckBox;
        private DateTime? _DateBirth_MaskedEditBox;
        private int _DayOs_TextBox;
        private int _MonthOs_TextBox;
        private int _YearOs_TextBox;

        private string _DepCode_;
        private string _DepName_;

        private string _Phone;

        private bool _AnnulFam = false;
        private bool _AnnulIm = false;
        private bool _AnnulOt = false;
        private bool _AnnulINN = false;

        private bool _isInnText;
        private bool _isDayOs_TextBox;
        private bool _isMonthOs_TextBox;
        private bool _isYearOs_TextBox;
        private bool _isVisDay;
        private bool _isVisMonth;
        private bool _isVisYear;

        private int _selType_PlaceBirth;

        private string _innText;

        private string _Punkt;
        private string _Distr;
        private string _Region;
        private string _Country;
        private string _Citizenship;
        private string _Reg_Index;
        private string _Reg_Addr;
        private string _Fakt_Index;

        private string _ConfirmDocType;
        private string _ConfirmDocName;
        private string _ConfirmDocSerLat;
        /// <summary>
        /// Row positions of the selected employee and the selected form. Dialog callbacks use them
        /// to reselect the same or a neighbouring row after a reload. Both start at 0.
        /// </summary>
        private int _SelectedFileIndex = 0;
        private int _SelectedFileIndex2 = 0;
        private string _ConfirmDocSerRus;
        private string _ConfirmDocNum;
        private DateTime? _ConfirmDocDateMaskedEditBox;
        private string _ConfirmDocKemVydPodr;
        private string _ConfirmDocKemVyd;
        private string _AktNum;
        private DateTime? _AktDateMaskedEditBox;
        private string _AktOrg;
        private DateTime? _selDate;
        /// <summary>
        /// Window-level flag. The per-row tick that CreateXML_Click reads is
        /// StaffObjects.checkGrid, not this field.
        /// </summary>
        private bool _checkGrid=false;

        /// <summary>
        /// Like the other bound properties below, the setter stores the value and raises
        /// OnPropertyChanged without comparing it to the old value, so assigning the same value
        /// still notifies the view.
        /// </summary>
        public bool isVisTabelNumber
        {
            get => _isVisTabelNumber;
            set
            {
                _isVisTabelNumber = value;
                OnPropertyChanged();
            }
        }
        public bool IsVisTabelNumber_
        {
            get => _IsVisTabelNumber_;
            set
            {
                _IsVisTabelNumber_ = value;
                OnPropertyChanged();
            }
        }
        public bool isVisINN
        {
            get => _isVisINN;
            set
            {
                _isVisINN = value;
                OnPropertyChanged();
            }
        }
        public bool isVisINN_
        {
            get => _isVisINN_;
            set
            {
                _isVisINN_ = value;
                OnPropertyChanged();
            }
        }
        public bool isVisDismissed_
        {
            get => _isVisDismissed_;
            set
            {
                _isVisDismissed_ = value;
                OnPropertyChanged();
            }
        }
        public string TabelNumber_
        {
            get => _TabelNumber_;
            set
            {
                _TabelNumber_ = value;
                OnPropertyChanged();
            }
        }
        public string INN_
        {
            get => _INN_;
            set
            {
                _INN_ = value;
                OnPropertyChanged();
            }
        }
        public string Dismissed_
        {
            get => _Dismissed_;
            set
            {
                _Dismissed_ = value;
                OnPropertyChanged();
            }
        }
        public string LastName_
        {
            get => _LastName_;
            set
            {
                _LastName_ = value;
                OnPropertyChanged();
            }
        }
        public string FirstName_
        {
            get => _FirstName_;
            set
            {
                _FirstName_ = value;
                OnPropertyChanged();
            }
        }
        public string MiddleName_
        {
            get => _MiddleName_;
            set
            {
                _MiddleName_ = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The two sex flags are independent properties. Nothing in this class makes them exclusive
        /// of each other.
        /// </summary>
        public bool SexMRadioButton
        {
            get => _SexMRadioButton;
            set
            {
                _SexMRadioButton = value;
                OnPropertyChanged();
            }
        }
        public bool SexFRadioButton
        {
            get => _SexFRadioButton;
            set
            {
                _SexFRadioButton = value;
                OnPropertyChanged();
            }
        }
        public bool DateOs_CheckBox
        {
            get => _DateOs_CheckBox;
            set
            {
                _DateOs_CheckBox = value;
                OnPropertyChanged();
            }
        }
        public DateTime? DateBirth_MaskedEditBox
        {
            get => _DateBirth_MaskedEditBox;
            set
            {
                _DateBirth_MaskedEditBox = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The day, month and year values are ints, so they hold 0 until they are set.
        /// </summary>
        public int DayOs_TextBox
        {
            get => _DayOs_TextBox;
            set
            {
                _DayOs_TextBox = value;
                OnPropertyChanged();
            }
        }
        public int MonthOs_TextBox
        {
            get => _MonthOs_TextBox;
            set
            {
                _MonthOs_TextBox = value;
                OnPropertyChanged();
            }
        }
        public int YearOs_TextBox
        {
            get => _YearOs_TextBox;
            set
            {
                _YearOs_TextBox = value;
                OnPropertyChanged();
            }
        }
        public string DepCode_
        {
            get => _DepCode_;
            set
            {
                _DepCode_ = value;
                OnPropertyChanged();
            }
        }
        public string DepName_
        {
            get => _DepName_;
            set
            {
                _DepName_ = value;
                OnPropertyChanged();
            }
        }
        public string Phone
        {
            get => _Phone;
            set
            {
                _Phone = value;
                OnPropertyChanged();
            }
        }
        public bool isAnnulFam
        {
            get => _isAnnulFam;
            set
            {
                _isAnnulFam = value;
                OnPropertyChanged();
            }
        }
        public bool isAnnulIm
        {
            get => _isAnnulIm;
            set
            {
                _isAnnulIm = value;
                OnPropertyChanged();
            }
        }
        public bool isAnnulOt
        {
            get => _isAnnulOt;
            set
            {
                _isAnnulOt = value;
                OnPropertyChanged();
            }
        }
        public bool isAnnulINN
        {
            get => _isAnnulINN;
            set
            {
                _isAnnulINN = value;
                OnPropertyChanged();
            }
        }
        public bool AnnulFam
        {
            get => _AnnulFam;
            set
            {
                _AnnulFam = value;
                OnPropertyChanged();
            }
        }
        public bool AnnulIm
        {
            get => _AnnulIm;
            set
            {
                _AnnulIm = value;
                OnPropertyChanged();
            }
        }
        public bool AnnulOt
        {
            get => _AnnulOt;
            set
            {
                _AnnulOt = value;
                OnPropertyChanged();
            }
        }
        public bool AnnulINN
        {
            get => _AnnulINN;
            set
            {
                _AnnulINN = value;
                OnPropertyChanged();
            }
        }
        public bool isInnText
        {
            get => _isInnText;
            set
            {
                _isInnText = value;
                OnPropertyChanged();
            }
        }
        public bool isDayOs_TextBox
        {
            get => _isDayOs_TextBox;
            set
            {
                _isDayOs_TextBox = value;
                OnPropertyChanged();
            }
        }
        public bool isMonthOs_TextBox
        {
            get => _isMonthOs_TextBox;
            set
            {
                _isMonthOs_TextBox = value;
                OnPropertyChanged();
            }
        }
        public bool isYearOs_TextBox
        {
            get => _isYearOs_TextBox;
            set
            {
                _isYearOs_TextBox = value;
                OnPropertyChanged();
            }
        }
        public bool isVisDay
        {
            get => _isVisDay;
            set
            {
                _isVisDay = value;
                OnPropertyChanged();
            }
        }
        public bool isVisMonth
        {
            get => _isVisMonth;
            set
            {
                _isVisMonth = value;
                OnPropertyChanged();
            }
        }
        public bool isVisYear
        {
            get => _isVisYear;
            set
            {
                _isVisYear = value;
                OnPropertyChanged();
            }
        }
        public int selType_PlaceBirth
        {
            get => _selType_PlaceBirth;
            set
            {
                _selType_PlaceBirth = value;
                OnPropertyChanged();
            }
        }
        public string innText
        {
            get => _innText;
            set
            {
                _innText = value;
                OnPropertyChanged();
            }
        }
        public string Punkt
        {
            get => _Punkt;
            set
            {
                _Punkt = value;
                OnPropertyChanged();
            }
        }
        public string Distr
        {
            get => _Distr;
            set
            {
                _Distr = value;
                OnPropertyChanged();
            }
        }
        public string Region
        {
            get => _Region;
            set
            {
                _Region = value;
                OnPropertyChanged();
            }
        }
        public string Country
        {
            get => _Country;
            set
            {
                _Country = value;
                OnPropertyChanged();
            }
        }
        public string Citizenship
        {
            get => _Citizenship;
            set
            {
                _Citizenship = value;
                OnPropertyChanged();
            }
        }
        public string Reg_Index
        {
            get => _Reg_Index;
            set
            {
                _Reg_Index = value;
                OnPropertyChanged();
            }
        }
        public string Reg_Addr
        {
            get => _Reg_Addr;
            set
            {
                _Reg_Addr = value;
                OnPropertyChanged();
            }
        }
        public string Fakt_Index
        {
            get => _Fakt_Index;
            set
            {
                _Fakt_Index = value;
                OnPropertyChanged();
            }
        }
        public string ConfirmDocType
        {
            get => _ConfirmDocType;
            set
            {
                _ConfirmDocType = value;
                OnPropertyChanged();
            }
        }
        public string ConfirmDocName
        {
            get => _ConfirmDocName;
            set
            {
                _ConfirmDocName = value;
                OnPropertyChanged();
            }
        }
        public string ConfirmDocSerLat
        {
            get => _ConfirmDocSerLat;
            set
            {
                _ConfirmDocSerLat = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Setting the index does not change SelectedFile_Staff. The callers in this class assign
        /// both the row and its index together.
        /// </summary>
        public int SelectedFileIndex
        {
            get => _SelectedFileIndex;
            set
            {
                _SelectedFileIndex = value;
                OnPropertyChanged();
            }
        }
        public int SelectedFileIndex2
        {
            get => _SelectedFileIndex2;
            set
            {
                _SelectedFileIndex2 = value;
                OnPropertyChanged();
            }
        }
        public string ConfirmDocSerRus
        {
            get => _ConfirmDocSerRus;
            set
            {
                _ConfirmDocSerRus = value;
                OnPropertyChanged();
            }
        }
        public string ConfirmDocNum
        {
            get => _ConfirmDocNum;
            set
            {
                _ConfirmDocNum = value;
                OnPropertyChanged();
            }
        }
        public DateTime? ConfirmDocDateMaskedEditBox
        {
            get => _ConfirmDocDateMaskedEditBox;
            set
            {
                _ConfirmDocDateMaskedEditBox = value;
                OnPropertyChanged();
            }
        }
        public string ConfirmDocKemVydPodr
        {
            get => _ConfirmDocKemVydPodr;
            set
            {
                _ConfirmDocKemVydPodr = value;
                OnPropertyChanged();
            }
        }
        public string ConfirmDocKemVyd
        {
            get => _ConfirmDocKemVyd;
            set
            {
                _ConfirmDocKemVyd = value;
                OnPropertyChanged();
            }
        }
        public string AktNum
        {
            get => _AktNum;
            set
            {
                _AktNum = value;
                OnPropertyChanged();
            }
        }
        public DateTime? AktDateMaskedEditBox
        {
            get => _AktDateMaskedEditBox;
            set
            {
                _AktDateMaskedEditBox = value;
                OnPropertyChanged();
            }
        }
        public string AktOrg
        {
            get => _AktOrg;
            set
            {
                _AktOrg = value;
                OnPropertyChanged();
            }
        }
        public DateTime? selDate
        {
            get => _selDate;
            set
            {
                _selDate = value;
                OnPropertyChanged();
            }
        }
        public bool checkGrid
        {
            get => _checkGrid;
            set
            {
                _checkGrid = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Each command wraps a synchronous handler and has no can-execute condition, so the
        /// buttons are always enabled. Each handler checks its own selection before acting.
        /// </summary>
        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }
        public ReactiveCommand<Unit, Unit> Add_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn_A { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> Print { get; }
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }
        /// <summary>
        /// The order of steps matters. Commands are created first. The load then fills the employee
        /// list. The grids are looked up next, and the initial selection is posted to the
        /// dispatcher last, so the scrolls it triggers find the real grid controls.
        /// </summary>
        public FormsADW3_ListViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
            Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
            Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);

            Add_Btn_A = ReactiveCommand.Create(Add_Btn_A_Click);
            Del_Btn_A = ReactiveCommand.Create(Del_Btn_A_Click);
            Edit_Btn_A = ReactiveCommand.Create(Edit_Btn_A_Click);
            CreateXML = ReactiveCommand.Create(CreateXML_Click);
            Print = ReactiveCommand.Create(Print_Click);
            SplitInsur = ReactiveCommand.Create(SplitInsur_Click);

            // HeaderChange sets the insurer header text and calls staffGrid_upd, so
            // ADW_Insurer_Staff is filled before the posted selection runs.
            FormsADW3_List_Load();
            if (_mainWindow is not null)
            {
                grid = _mainWindow.FindControl<DataGrid>("Table1");
                grid2 = _mainWindow.FindControl<DataGrid>("Table2");
            }

            // Runs after the constructor returns. It selects the last employee; for example, with
            // 3 employees it picks the one at index 2. The SelectedFile_Staff setter has already
            // reloaded and selected forms at that point, and the block then reassigns the first
            // form so that SelectedFileIndex2 matches it.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ADW_Insurer_Staff.Count() > 0)
                {
                    SelectedFile_Staff = ADW_Insurer_Staff.Last();
                    SelectedFileIndex = ADW_Insurer_Staff.IndexOf(SelectedFile_Staff);

                    if (ADW_Insurer.Count > 0)
                    {
                        SelectedFile = ADW_Insurer.First();
                        SelectedFileIndex2 = ADW_Insurer.IndexOf(SelectedFile);
                    }
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Initial load. It delegates entirely to HeaderChange, which refreshes both the header and
        /// the employee grid.
        /// </summary>
        private void FormsADW3_List_Load()
        {
            HeaderChange();
        }

        #region Команды кнопок

        /// <summary>
        /// Удаление работника из отчёта
        /// </summary>
        private void Del_Btn_Click()
        {
            // Without a selected employee there is nothing to delete and no dialog is shown.
            if (SelectedFile_Staff == null)
                return;
            //id - является id застрахованного лица а не id формы АДВ
            List<long> id = new List<long>();
            // The ID is already a long. The string round trip yields the same value, which is
            // wrapped in a one-item list because DeleteStaff takes a list.
            long s = long.Parse(SelectedFile_Staff.ID.ToString());
            id.Add(s);
            // The callback runs after the message box closes. The user's answer is read from the
            // static PU.Classes.MessageOptions.Choise rather than from a return value.
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "YesNo", () =>
            {
                if (!PU.Classes.MessageOptions.Choise) return; // only "Да" deletes
                var db = new pu6Entities();
                try
                {
                    // The row position is captured before the reload, because staffGrid_upd clears
                    // and rebuilds the collection.
                    int index = SelectedFileIndex;
                    // DeleteStaff reports failure as a non-empty string instead of throwing. Its
                    // text is shown to the user, and the grid is still refreshed afterwards.
                    string result = Models.Methods.DeleteStaff(id);
                    if (!string.IsNullOrEmpty(result))
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код исключения: " + result, "Ok");
                    }
                    staffGrid_upd();
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (ADW_Insurer_Staff.Count() > 0)
                        {
                            // Selects the row above the deleted one. For example, deleting index 3
                            // selects index 2, and deleting index 0 gives -1, which is clamped
                            // back to 0.
                            SelectedFileIndex = index - 1;
                            if (SelectedFileIndex < 0) SelectedFileIndex = 0;
                            SelectedFile_Staff = ADW_Insurer_Staff[SelectedFileIndex];
                            // The assignment to SelectedFile_Staff has already reloaded
                            // ADW_Insurer for the new employee. This step only reselects its first
                            // form and syncs the form index.
                            if (ADW_Insurer.Count > 0)
                            {
                                SelectedFile = ADW_Insurer.First();
                                SelectedFileIndex2 = ADW_Insurer.IndexOf(SelectedFile);
                            }
                        }
                    }, DispatcherPriority.Normal);

                }
                catch (Exception e)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + e.Message, "Ok");
                }
            });
        }

        /// <summary>
        /// Формирование XML c пакетом для АДВ-3
        /// </summary>
        private void CreateXML_Click()
        {
            // Without a selection, currentStaffId is 0, so "current record" finds no employee.
            if (SelectedFile_Staff != null)
            {
                currentStaffId = SelectedFile_Staff.ID;
            }
            else
                currentStaffId = 0;
            // Builds the list from ticked rows only. For example, ticked rows with IDs 5 and 8
            // give [5, 8], and when nothing is ticked the list is replaced by null.
            List<Int64> idList = new List<long>();
            // получаем checkGrid == true и формируем ids
            if (ADW_Insurer_Staff.Any(x => x.checkGrid))
            {
                foreach (var ADW_Insure in ADW_Insurer_Staff.Where(x => x.checkGrid))
                {
                    idList.Add(ADW_Insure.ID);
                }
                staffList_temp = idList;

            }
            else
                staffList_temp = null;
            // The dialog receives both the current employee ID (0 when none is selected) and the
            // ticked list, so it can work either on the current record or on the ticked records.
            _dialogService.ShowDialog_CreateXmlPack_ADW3(_mainWindow, null, currentStaffId, staffList_temp);
        }

        /// <summary>
        /// Выбор добавленной формы по работнику
        /// </summary>
        public void SelectRowAdd2(int index)
        {
            // Reloads the forms of the current employee, then posts the selection of the last row
            // of the reloaded list. The index argument is not read.
            adw3Grid_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ADW_Insurer_Staff.Count() > 0 && ADW_Insurer.Count > 0)
                {
                    SelectedFile = ADW_Insurer.Last();
                    SelectedFileIndex2 = ADW_Insurer.IndexOf(SelectedFile);
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Добавление формы АДВ-3 по работнику
        /// </summary>
        public void Add_Btn_A_Click()
        {
            // Forms can only be added while an employee is selected. The employee id is passed to
            // the edit dialog through Transport.ID.
            if (ADW_Insurer_Staff.Count > 0 && SelectedFile_Staff != null)
            {
                Classes.FormsOptions.Action = "add";
                Classes.Transport.ID = SelectedFile_Staff.ID;
                // The next form number is one more than the largest existing Num. For example,
                // existing numbers 1, 2 and 4 give 5, and an empty list gives 1. The result is
                // narrowed to short.
                short Num = 1;
                if (ADW_Insurer.Any()) { Num = (short)(ADW_Insurer.Max(x => x.Num) + 1); }
                // When the dialog closes, the callback reloads the form grid and selects its last
                // row.
                _dialogService.ShowDialog_FormsADW3_Edit(_mainWindow, Num, () =>
                {
                    SelectRowAdd2(SelectedFileIndex2);
                });
            }

        }
        /// <summary>
        /// Reloads the forms of the current employee and reselects the row at the given index. The
        /// index must be within the reloaded list for the indexer to succeed.
        /// </summary>
        public void SelectRowEdit2(int index)
        {
            adw3Grid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ADW_Insurer_Staff.Count() > 0 && ADW_Insurer.Count > 0)
                {
                    SelectedFile = ADW_Insurer[index];
                    SelectedFileIndex2 = index;
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Редактирование записи по работнику
        /// </summary>
        public void Edit_Btn_A_Click()
        {
            if (SelectedFile != null)
            {
                // For editing, Transport.ID carries the form's own ID, whereas adding carries the
                // employee's ID. The edit dialog tells the two apart by FormsOptions.Action.
                Classes.Transport.ID = SelectedFile.ID;
                Classes.FormsOptions.Action = "edit";
                // The long form ID is cast to int and passed in the same argument slot that
                // Add_Btn_A_Click uses for the new form number.
                _dialogService.ShowDialog_FormsADW3_Edit(_mainWindow, (int)SelectedFile.ID, () =>
                {
                    SelectRowEdit2(SelectedFileIndex2);
                });
            }
        }
        /// <summary>
        /// Удаление записи по работнику
        /// </summary>
        public void Del_Btn_A_Click()
        {
            if (SelectedFile == null)
                return;
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "YesNo", () =>
            {
                if (!PU.Classes.MessageOptions.Choise) return; // only "Да" deletes
                // The form ID is taken inside the callback, so it uses whatever form is selected
                // when the message box closes.
                long s = long.Parse(SelectedFile.ID.ToString());
                var db = new pu6Entities();

                try
                {
                    int index = SelectedFileIndex2;
                    // EF Core's ExecuteSqlRaw turns the {0} placeholder into a database parameter,
                    // so the ID is not spliced into the SQL text. The row is deleted directly,
                    // without loading it into the context.
                    var res = db.Database.ExecuteSqlRaw(@"DELETE FROM FormsADW_3 WHERE ([ID] = {0})", s);
                    db.SaveChanges();

                    // Reloads the forms of the still-selected employee and then selects the row
                    // above the deleted one. For example, deleting index 2 selects index 1, and
                    // index 0 stays at 0. If no forms remain, nothing is selected.
                    adw3Grid_upd();
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (ADW_Insurer.Count() > 0)
                        {
                            SelectedFileIndex2 = index - 1;
                            if (SelectedFileIndex2 < 0) SelectedFileIndex2 = 0;
                            SelectedFile = ADW_Insurer[SelectedFileIndex2];
                            grid2.ScrollIntoView(ADW_Insurer, null);
                        }
                    }, DispatcherPriority.Normal);


                }
                catch (Exception e)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + e.Message, "Ok");
                }
            });
        }
        /// <summary>
        /// Открытие формы для просмотра отчёта в PDF  формате
        /// </summary>
        private void Print_Click()
        {
            try
            {
                // Printing needs a selected form and a non-empty form list. Otherwise a notice is
                // shown and nothing else happens.
                if (SelectedFile == null || ADW_Insurer.Count() == 0)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Нет данных для печати", "Ok");
                    return;
                }

                if (SelectedFile != null && ADW_Insurer.Count() != 0)
                {
                    // The form ID reaches the report through the static Transport.ID. createReport
                    // builds the report, and OpenPDF returns the path used on Windows.
                    Classes.Transport.ID = SelectedFile.ID;
                    var repFormsADW3 = new ADW3_PrintViewModel();
                    repFormsADW3.createReport(_mainWindow);
                    var path = repFormsADW3.OpenPDF();
                    if (OperatingSystem.IsWindows())
                    {
                        // With UseShellExecute the file opens in whatever application the system
                        // associates with PDF files.
                        Process.Start(new ProcessStartInfo { FileName = path, UseShellExecute = true });
                    }
                    else if ((OperatingSystem.IsLinux()))
                    {
                        // On Linux the path is built from the application base directory and a
                        // fixed file name, not from the path returned by OpenPDF. It is quoted
                        // and handed to okular directly without a shell.
                        var temp_path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW3.pdf");
                        var processInfo = new System.Diagnostics.ProcessStartInfo("okular", "\"" + temp_path + "\"");
                        processInfo.UseShellExecute = false;
                        System.Diagnostics.Process.Start(processInfo);

                        // Writes the exact command line to the console.
                        Console.WriteLine(processInfo.FileName + " " + processInfo.Arguments);
                    }
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Нет данных для печати", "Ok");
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or opening the report is written to the log as
                // "ClassName_MethodName_message" and is not shown to the user.
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }

        /// <summary>
        /// Метод экранирования спец. символов
        /// </summary>
        public string Shielding(string path)
        {
            // Rebuilds a '/'-separated path so that every segment containing a space is wrapped in
            // single quotes. The builder starts with "/", so the output is always rooted, even for
            // a relative input such as "a b/c", which becomes "/'a b'/c".
            StringBuilder shieldedPath = new StringBuilder("/");
            string temp1 = ""; //Временная переменная проверки 
            // A null path throws here. A rooted path splits into an empty first segment, for
            // example "/opt/My Reports/x.pdf" gives "", "opt", "My Reports", "x.pdf".
            string[] pathArray = path.Split("/");
            Dictionary<int, string> wordsWithSpace = new Dictionary<int, string>();

            //Находим в пути слова содержащие пробелы
            foreach (var currentPathArray in pathArray.Select((value, index) => new { value, index }).Where(x => x.value.Contains(" ")))
            {
                // Segment positions are recorded so that the quoted text can be substituted at the
                // same position when the path is rebuilt.
                wordsWithSpace.Add(currentPathArray.index, currentPathArray.value);
            }
            // A path with no spaces in any segment is returned unchanged.
            if (wordsWithSpace.Count > 0)
            {
                //Добавляем кавычки для слов содержащих пробелы
                foreach (var shieldPathArray in wordsWithSpace)
                {
                    wordsWithSpace[shieldPathArray.Key] = "'" + shieldPathArray.Value + "'";
                }
                //Генерируем наш новый путь
                foreach (var defShieldedPath in pathArray.Select((value, index) => new { value, index }))
                {
                    // The empty segment produced by the leading slash is skipped, because the
                    // builder already starts with "/".
                    if (defShieldedPath.value == "" && defShieldedPath.index == 0)
                    {

                    }
                    else
                    {
                        if (wordsWithSpace.ContainsKey(defShieldedPath.index))
                        {
                            shieldedPath.Append(wordsWithSpace[defShieldedPath.index]);
                        }
                        else
                        {
                            shieldedPath.Append(defShieldedPath.value);
                        }
                        shieldedPath.Append("/");
                    }
                }
                // For the example above, the builder holds "/opt/'My Reports'/x.pdf/" at this
                // point.
                temp1 = shieldedPath.ToString();
                //Проверяем не достигли ли мы не нужного слеша и удаляем его

                if (temp1.EndsWith("/"))
                {
                    // TrimEnd removes every trailing slash, so an input ending in "/" also loses
                    // its own trailing slash. For example, "/a b/" becomes "/'a b'".
                    temp1 = temp1.TrimEnd('/');
                }
            }
            else
            {
                temp1 = path;
            }
            return temp1;
        }
        /// <summary>
        /// Отображает текущие ИП и ЮЛ пользователя
        /// </summary>
        public void After_SplitInsur_Click()
        {
            HeaderChange();
            staffGrid_upd();

        }
        private void SplitInsur_Click()
        {
            // The insurer dialog calls After_SplitInsur_Click when it closes. That refreshes the
            // header and the employee list, both of which depend on the chosen insurer in
            // Classes.Options.InsID.
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, After_SplitInsur_Click);
        }

        #endregion
        #region Грид с информацией о плательщике
        public string InsurerText
        {
            get => _InsurerText;
            set
            {
                _InsurerText = value;
                OnPropertyChanged();
            }
        }
        public void HeaderChange()
        {
            // The header text is built by Models.Methods.HeaderChange. The employee grid is then
            // reloaded, because its filter depends on the same insurer.
            InsurerText = Models.Methods.HeaderChange();
            staffGrid_upd();
        }
        #endregion
        #region Грид с анкетными данными
        public StaffObjects SelectedFile_Staff
        {
            get => _SelectedFile_Staff;
            // Selecting an employee reloads the form list and picks its first form. When the value
            // is null, adw3Grid_upd empties the list. Scrolling is posted to the dispatcher so it
            // runs after the grid has applied the new selection.
            set
            {
                _SelectedFile_Staff = value;
                OnPropertyChanged();
                adw3Grid_upd();
                if (ADW_Insurer.Count > 0)
                {
                    SelectedFile = ADW_Insurer.First();
                }
                else
                    SelectedFile = null;
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (SelectedFile_Staff != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedFile_Staff, null);
                    }
                }, DispatcherPriority.Normal);
            }
        }
        public ObservableCollection<StaffObjects> ADW_Insurer_Staff
        {
            get => _ADW_Insurer_Staff;
            set
            {
                _ADW_Insurer_Staff = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Обновление грида с анкетными данными
        /// </summary>
        public void staffGrid_upd()
        {
            // Each call opens a new context and rebuilds the list from scratch. Department is
            // included so that DepName can read the department's code and name, and only employees
            // of Classes.Options.InsID are loaded.
            ADW_Insurer_Staff.Clear();
            var result = new pu6Entities().Staff.Include(x => x.Department).Where(x => x.InsurerID == Classes.Options.InsID).ToList();
            List<string> SNILS_BUF = new List<string>();

            if (result.Any())
            {
                foreach (var Qwery in result)
                {
                    string _DateBirth = "";
                    // The birth date uses the current culture's short date format, and a missing
                    // date gives an empty string.
                    if (Qwery.DateBirth != null) { _DateBirth = Qwery.DateBirth.HasValue ? Qwery.DateBirth.Value.ToShortDateString() : ""; }
                    // Fields are stored as display text. For example, INN "123" becomes
                    // "000000000123" and an empty INN becomes a single space. Sex 0 gives "М", any
                    // other value gives "Ж", and null gives "". Dismissed 1 gives "У", and
                    // anything else gives a space.
                    var staff = new StaffObjects()
                    {
                        ID = Qwery.ID,
                        FIO = Qwery.LastName + " " + Qwery.FirstName + " " + Qwery.MiddleName,
                        SNILS = Classes.Utils.ParseSNILS(Qwery.InsuranceNumber, Qwery.ControlNumber),
                        INN = !string.IsNullOrEmpty(Qwery.INN) ? Qwery.INN.PadLeft(12, '0') : " ",
                        TabelNumber = Qwery.TabelNumber,
                        Sex = Qwery.Sex.HasValue ? Qwery.Sex.Value == 0 ? "М" : "Ж" : "",
                        Dismissed = Qwery.Dismissed.HasValue ? Qwery.Dismissed.Value == 1 ? "У" : " " : " ",
                        DateBirth = _DateBirth,
                        DepName = Qwery.DepartmentID.HasValue ? Qwery.Department.Code + " " + Qwery.Department.Name : " ",
                    };
                    ADW_Insurer_Staff.Add(staff);
                }
            }
        }
        #endregion
        #region
        public FormsADW_3s SelectedFile
        {
            get => _SelectedFile;
            set
            {
                _SelectedFile = value;
                OnPropertyChanged();
                // The scroll is posted so that it runs after the grid has applied the new
                // selection. It is skipped when the selection is null or the second grid was not
                // found.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (SelectedFile != null && grid2 is not null)
                    {
                        grid2.ScrollIntoView(SelectedFile, null);
                    }
                }, DispatcherPriority.Normal);
            }
        }
        public ObservableCollection<FormsADW_3s> ADW_Insurer
        {
            get => _ADW_Insurer;
            set
            {
                _ADW_Insurer = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Rebuilds the form rows of the selected employee. With no selection, or with employee id
        /// 0, the list is cleared and stays empty.
        /// </summary>
        public void adw3Grid_upd()
        {
            // The list is cleared first, so a null selection or an employee ID of 0 leaves it
            // empty.
            ADW_Insurer.Clear();
            if (SelectedFile_Staff != null)
            {
                Int64 staffID = 0;
                staffID = Convert.ToInt64(SelectedFile_Staff.ID);
                var context = new pu6Entities();
                if (staffID != 0)
                {
                    // The query has no ordering, so rows appear in the order the database returns
                    // them. This is the order that the "last row" selection after adding relies
                    // on.
                    var result = context.FormsADW_3.Where(x => x.StaffID == staffID);
                    foreach (var Qwery in result)
                    {
                        // A null Num is shown as 0, and DispatchPFR is always empty here. Both
                        // dates are formatted as short dates, and DateUpdate drops its time part
                        // first.
                        var form = new FormsADW_3s()
                        {
                            ID = Qwery.ID,
                            Num = Qwery.Num.HasValue ? (int)Qwery.Num.Value : 0,
                            DispatchPFR = "",
                            DateFilling = Qwery.DateFilling.HasValue ? Qwery.DateFilling.Value.ToShortDateString() : "",
                            DateUpdate = Qwery.DateUpdate.HasValue ? Qwery.DateUpdate.Value.Date.ToShortDateString() : "",

                        };
                        ADW_Insurer.Add(form);

                    }
                }
            }
        }
        #endregion
        #region Добавление анкетных данных застрахованного лица
        /// <summary>
        /// Reloads the employees and selects the last row once the reload has been applied. The
        /// index argument is not read.
        /// </summary>
        public void SelectRowAdd1(int index)
        {
            staffGrid_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ADW_Insurer_Staff.Count() > 0)
                {
                    SelectedFile_Staff = ADW_Insurer_Staff.Last();
                    SelectedFileIndex = ADW_Insurer_Staff.IndexOf(SelectedFile_Staff);
                }
            }, DispatcherPriority.Normal);
        }
        public void Add_Btn_Click()
        {
            // Adding an employee is only offered while an insurer is chosen, that is, while
            // Classes.Options.InsID is not 0.
            if (Classes.Options.InsID != 0)
            {
                Classes.FormsOptions.Action = "add";
                _dialogService.ShowDialog_StaffAnketaEdit(_mainWindow, () =>
                {
                    SelectRowAdd1(SelectedFileIndex);
                });
            }

        }
        #endregion
        #region  Редактирование анкетных данных застрахованного лица
        /// <summary>
        /// Restores both selections after an employee edit. Assigning SelectedFile_Staff reloads
        /// the forms and picks the first one, and the saved form index then overrides that choice.
        /// Both indexes must be within their reloaded lists.
        /// </summary>
        public void SelectRowEdit1(int index, int index2)
        {
            staffGrid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ADW_Insurer_Staff.Count() > 0)
                {
                    SelectedFile_Staff = ADW_Insurer_Staff[index];
                    SelectedFileIndex = index;
                    if (ADW_Insurer.Count > 0)
                    {
                        SelectedFile = ADW_Insurer[index2];
                        SelectedFileIndex2 = index2;
                    }

                }
            }, DispatcherPriority.Normal);

        }
        public void Edit_Btn_Click()
        {
            if (SelectedFile_Staff != null)
            {
                var db = new pu6Entities();
                Classes.FormsOptions.Action = "edit";
                // For an employee edit, Transport.ID carries the employee's ID, and the dialog
                // reads it together with the "edit" action.
                Classes.Transport.ID = SelectedFile_Staff.ID;
                _dialogService.ShowDialog_StaffAnketaEdit(_mainWindow, () =>
                {
                    SelectRowEdit1(SelectedFileIndex, SelectedFileIndex2);
                });
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Выберите запись!", "Ok");
            }

        }
        private void saveBtn_Click()
        {
        }
        #endregion
        #region Класс для отображения полей грида FormsADW_3s
        /// <summary>
        /// Row shape for the form grid. Dates are preformatted strings, so the grid sorts them as
        /// text.
        /// </summary>
        public class FormsADW_3s
        {
            public Int64 ID { get; set; }
            public int Num { get; set; }
            public string DispatchPFR { get; set; }
            public string DateFilling { get; set; }
            public string DateUpdate { get; set; }
        }
        #endregion
        #region Класс для отображения полей грида StaffObjects
        /// <summary>
        /// Row shape for the employee grid. staffGrid_upd fills ID, FIO, SNILS, INN, TabelNumber,
        /// Sex, Dismissed, DateBirth and DepName, and leaves the other fields unset. checkGrid is
        /// the per-row tick that CreateXML_Click collects.
        /// </summary>
        public class StaffObjects
        {
            public bool checkGrid { get; set; } = false;
            public Int64 ID { get; set; }
            public int Num { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string INN { get; set; }
            public Int64? TabelNumber { get; set; }
            public string Sex { get; set; }
            public string Dismissed { get; set; }
            public string DateBirth { get; set; }
            public string Period { get; set; }
            public string TypeInfo { get; set; }
            public string KorrPeriod { get; set; }
            public string InsReg { get; set; }
            public string InsName { get; set; }
            public string DepName { get; set; }
        }
        #endregion

        #region Старые команды
        private void depBtn_Click()
        {
        }
        private void CountryBtn_Click()
        {

        }
        public void AddressEditor_Btn_Click()
        {
            // Opens the address editor with null as its second argument.
            _dialogService.ShowDialog_AddressEditor(_mainWindow, null);
        }
        private void Reg_Addr_Copy_to_Fakt_btn_Click()
        {

        }
        private void Fakt_Addr_Edit_btn_Click()
        {
        }
        private void Fakt_Addr_Copy_to_Reg_btn_Click()
        {

        }

        private void ConfirmDocTypeBtn_Click()
        {

        }



        public string Faq
        {
            get => _Faq;
            set
            {
                _Faq = value;
                // Raises the notification with the name passed explicitly rather than through the
                // caller's member name as the other setters do.
                OnPropertyChanged("Faq");
            }

        }

        #endregion

    }
}
