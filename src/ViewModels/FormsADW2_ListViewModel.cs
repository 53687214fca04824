/*
 * Runs a screen with two linked grids. "Table1" lists the staff of the insurer in Options.InsID,
 * and "Table2" lists the FormsADW_2 records of whichever employee is selected. Assigning
 * SelectedFile_Staff reloads the forms list and picks its first form, so most refreshes run
 * staffGrid_upd, then a selection, then adw2Grid_upd. Add, edit and delete handlers open dialogs
 * or run deletes, reload the affected list, and post the reselection to the UI dispatcher. Context
 * for the editors travels through the shared statics Transport.ID and FormsOptions.Action, which
 * are set before each dialog opens. Printing builds a PDF of the selected form and opens it
 * through the shell on Windows or with okular on Linux.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using MimeKit;
using MimeKit.Text;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Text;
using static PU.ViewModels.FormsADW2_ListViewModel;

namespace PU.ViewModels
{
    public class FormsADW2_ListViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor. Every message box and editor in this model goes through it,
        /// with _mainWindow as the owner.
        /// </summary>
        IDialogService _dialogService;
        /// <summary>
        /// May be null. The grid lookup in the constructor is skipped then, and grid and grid2 keep
        /// their placeholder instances.
        /// </summary>
        Window _mainWindow;
        /// <summary>
        /// Receives the exceptions caught in Print_Click. No other handler here logs.
        /// </summary>
        private Logging log = new Logging();
        /// <summary>
        /// Replaced in the constructor by the control named "Table1" when a window is given.
        /// FindControl can return null, so each scroll call checks grid first.
        /// </summary>
        public DataGrid grid = new DataGrid();
        /// <summary>
        /// Same as grid, for "Table2": the forms grid scrolled by the SelectedFile setter and after
        /// a form is deleted.
        /// </summary>
        public DataGrid grid2 = new DataGrid();
        /// <summary>
        /// Set by CreateXML_Click to the selected employee's ID, or to 0 when none is selected,
        /// then handed to the XML package dialog.
        /// </summary>
        public long currentStaffId;
        /// <summary>
        /// Holds the IDs of the ticked employee rows for the last XML package, in grid order, or
        /// null when no row was ticked.
        /// </summary>
        public List<long> staffList_temp { get; set; }
        /// <summary>
        /// Commands ending in _A act on the forms list; the others act on the staff list. Each
        /// wraps one click handler and is created in the constructor.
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
        /// Order matters here. The commands are created first, then the header and staff list are
        /// loaded, then the grids are looked up. The initial selection comes last and is posted to
        /// the UI dispatcher, so it runs after the constructor has returned.
        /// </summary>
        public FormsADW2_ListViewModel(Window mainWindow)
        {

            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
            Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
            Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);
            Add_Btn_A = ReactiveCommand.Create(Add_Btn_A_Click);
            Del_Btn_A = ReactiveCommand.Create(Del_Btn_A_Click);
            Edit_Btn_A = ReactiveCommand.Create(Edit_Btn_A_Click);
            //создание XML
            CreateXML = ReactiveCommand.Create(CreateXML_Click);
            Print = ReactiveCommand.Create(Print_Click);
            SplitInsur = ReactiveCommand.Create(SplitInsur_Click);

            // Fills InsurerText and the staff list before any selection exists, so the forms list
            // is still empty at this point.
            FormsADW2_List_Load();
            if (_mainWindow != null)
            {
                grid = _mainWindow.FindControl<DataGrid>("Table1");
                grid2 = _mainWindow.FindControl<DataGrid>("Table2");
            }
            // Selects the last employee, which loads that employee's forms through the
            // SelectedFile_Staff setter. With 3 employees SelectedFileIndex becomes 2. The first
            // form is then selected, so SelectedFileIndex2 is 0 whenever that employee has forms.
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
        /// Row index of the selected employee, kept by hand next to SelectedFile_Staff. Setting it
        /// changes no selection. Del_Btn_Click and the employee edit callback read it to put the
        /// selection back after a reload.
        /// </summary>
        public int SelectedFileIndex
        {
            get { return _SelectedFileIndex; }
            set
            {
                _SelectedFileIndex = value;
                OnPropertyChanged("SelectedFileIndex");
            }
        }
        int _SelectedFileIndex;
        /// <summary>
        /// Row index of the selected form, kept next to SelectedFile in the same way. Form deletion
        /// moves it one row up, and the form edit callback restores it.
        /// </summary>
        public int SelectedFileIndex2
        {
            get { return _SelectedFileIndex2; }
            set
            {
                _SelectedFileIndex2 = value;
                OnPropertyChanged("SelectedFileIndex2");
            }
        }
        int _SelectedFileIndex2;
        /// <summary>
        /// Runs HeaderChange, which sets the header text and fills the staff list.
        /// </summary>
        void FormsADW2_List_Load()
        {
            HeaderChange();
        }
        /// <summary>
        /// Asks for Yes/No confirmation, then deletes the selected employee. Afterward it reloads
        /// the staff list and selects the row above the deleted one.
        /// </summary>
        void Del_Btn_Click()
        {
            if (SelectedFile_Staff == null)
                return;
            // DeleteStaff takes a list of IDs, so the single selected ID is wrapped in a one-item
            // list.
            List<long> id = new List<long>();
            long idRow = long.Parse(SelectedFile_Staff.ID.ToString());
            id.Add(idRow);
            // The lambda runs when the message box closes. The user's answer is read from the
            // shared MessageOptions.Choise.
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "YesNo",
                () =>
              {
                  if (!PU.Classes.MessageOptions.Choise) return; // only "Да" deletes
                  PU.Models.pu6Entities DB = new Models.pu6Entities();

                  try
                  {
                      // A null or empty result means success. Any other text is shown as the error
                      // code, and the list is still reloaded and reselected below.
                      string res = PU.Models.Methods.DeleteStaff(id);
                      if (!String.IsNullOrEmpty(res))
                      {
                          _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код исключения: " + res, "Ok", null);
                      }
                      // Captured before staffGrid_upd clears and refills ADW_Insurer_Staff.
                      var indForRow = SelectedFileIndex;
                      staffGrid_upd();
                      Dispatcher.UIThread.InvokeAsync(() =>
                      {
                          if (ADW_Insurer_Staff.Count() > 0)
                          {
                              // Moves one row up. Deleting row 3 selects row 2, the row that came
                              // before it. Deleting row 0 stays on row 0, which now holds the next
                              // employee. The result is at most one less than a previously valid
                              // index, so it fits the reloaded list.
                              SelectedFileIndex = indForRow - 1;
                              if (SelectedFileIndex < 0)
                                  SelectedFileIndex = 0;
                              // Setting SelectedFile_Staff reloads the forms for that employee and
                              // selects its first form. The following lines only bring
                              // SelectedFileIndex2 in line with that choice.
                              SelectedFile_Staff = ADW_Insurer_Staff[SelectedFileIndex];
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
                      // Exceptions from DeleteStaff or from the reload are shown in a message box
                      // and not rethrown, so the screen stays open.
                      _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + e.Message, "Ok", null);
                  }
              });
        }

        /// <summary>
        /// Builds an XML package. With no employee selected the current employee ID is 0, so
        /// "current record" finds no employee.
        /// </summary>
        void CreateXML_Click()
        {
            if (SelectedFile_Staff != null)
                currentStaffId = SelectedFile_Staff.ID;
            else
                currentStaffId = 0;

            List<long> staffList = new List<long>();
            // The list of checked employees is built only when at least one row is checked.
            // Otherwise null is passed.
            if (ADW_Insurer_Staff.Any(x => x.checkGrid == true))
            {
                // Collects the IDs in the order the rows appear in ADW_Insurer_Staff.
                foreach (StaffObjects item in ADW_Insurer_Staff.Where(x => x.checkGrid == true))
                {
                    staffList.Add(item.ID);
                }
                staffList_temp = staffList;
            }
            else
                staffList_temp = null;

            _dialogService.ShowDialog_CreateXmlPack_ADW2(_mainWindow, null, currentStaffId, staffList_temp);
        }
        /// <summary>
        /// Callback after the form editor closes in add mode. It reloads the selected employee's
        /// forms and selects the last row of the reloaded list.
        /// </summary>
        public void SelectRowAdd2(int index)
        {
            adw2Grid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                // Both lists are checked because the forms list is filled only while an employee
                // is selected.
                if (ADW_Insurer_Staff.Count() > 0 && ADW_Insurer.Count() > 0)
                {
                    SelectedFile = ADW_Insurer.Last();
                    SelectedFileIndex2 = ADW_Insurer.IndexOf(SelectedFile);
                }
            }, DispatcherPriority.Normal);
        }
        /// <summary>
        /// Opens the form editor for a new form of the selected employee, with the number after the
        /// highest existing one. Nothing opens while no employee is selected.
        /// </summary>
        public void Add_Btn_A_Click()
        {
            if (ADW_Insurer_Staff.Count > 0 && SelectedFile_Staff != null)
            {
                // Transport.ID and FormsOptions.Action are shared statics that the editor
                // receives, so both are set before the dialog opens.
                FormsOptions.Action = "add";
                Transport.ID = SelectedFile_Staff.ID;
                short num1 = 1;
                if (ADW_Insurer.Any())
                {
                    // The next number is the highest Num plus one: forms numbered 1, 2 and 5 give
                    // 6, and an empty list keeps 1. Rows whose Num was null were loaded as 0, so
                    // they never raise the maximum.
                    num1 = (short)(ADW_Insurer.Max(x => x.Num) + 1);
                }
                _dialogService.ShowDialog_FormsADW2_Edit(_mainWindow, num1, () =>
                {
                    // SelectedFileIndex2 is read when the editor closes, not when the button is
                    // pressed.
                    SelectRowAdd2(SelectedFileIndex2);
                });
            }
        }
        /// <summary>
        /// Callback after the form editor closes in edit mode. It reloads the forms and reselects
        /// the row at the same position, so index must still be below the reloaded count.
        /// </summary>
        public void SelectRowEdit2(int index)
        {
            adw2Grid_upd();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ADW_Insurer_Staff.Count() > 0 && ADW_Insurer.Count() > 0)
                {
                    SelectedFile = ADW_Insurer[index];
                    SelectedFileIndex2 = index;
                }
            }, DispatcherPriority.Normal);
        }
        /// <summary>
        /// Opens the form editor for the selected form. Nothing happens unless both an employee and
        /// a form are selected.
        /// </summary>
        public void Edit_Btn_A_Click()
        {
            if ((SelectedFile_Staff != null) && (SelectedFile != null))
            {
                Transport.ID = SelectedFile_Staff.ID;
                FormsOptions.Action = "edit";
                // Add_Btn_A_Click passes the next form number in this argument. Here it carries
                // the form's ID cast to int, with FormsOptions.Action set to "edit" and the
                // employee in Transport.ID.
                _dialogService.ShowDialog_FormsADW2_Edit(_mainWindow, (int)SelectedFile.ID, () =>
                {
                    SelectRowEdit2(SelectedFileIndex2);
                });
            }
        }
        /// <summary>
        /// Asks for confirmation, then deletes the selected form with one SQL statement. Afterward
        /// it reloads the forms of the same employee and selects the row above.
        /// </summary>
        public void Del_Btn_A_Click()
        {

            if (SelectedFile == null)
                return;
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "YesNo",
              () =>
              {
                  if (!PU.Classes.MessageOptions.Choise) return; // only "Да" deletes
                  // Read inside the callback, so it is the form that is selected when the message
                  // box closes.
                  long id = long.Parse(SelectedFile.ID.ToString());

                  PU.Models.pu6Entities DB = new Models.pu6Entities();

                  try
                  {
                      var indForRow = SelectedFileIndex2;
                      // ExecuteSqlRaw turns the {0} placeholder into a database parameter that
                      // carries id, instead of writing the value into the SQL text.
                      DB.Database.ExecuteSqlRaw("DELETE FROM FormsADW_2 WHERE ([ID] = {0})", id);
                      DB.SaveChanges();

                      // Reloads only the forms list. The staff list and the employee selection are
                      // left untouched.
                      adw2Grid_upd();
                      Dispatcher.UIThread.InvokeAsync(() =>
                      {
                          if (ADW_Insurer.Count() > 0)
                          {
                              // Same one-row-up rule as employee deletion. Removing row 2 selects
                              // row 1, and removing row 0 stays on row 0.
                              SelectedFileIndex2 = indForRow - 1;
                              if (SelectedFileIndex2 < 0)
                                  SelectedFileIndex2 = 0;
                              SelectedFile = ADW_Insurer[SelectedFileIndex2];
                              grid2.ScrollIntoView(ADW_Insurer, null);
                          }
                      }, DispatcherPriority.Normal);
                  }
                  catch (Exception e)
                  {
                      _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + e.Message, "Ok", null);
                  }
              });
        }

        /// <summary>
        /// Builds and opens a PDF for the selected form. With no form selected it shows a notice.
        /// With Options.InsID equal to 0 it does nothing.
        /// </summary>
        void Print_Click()
        {
            try
            {
                if (SelectedFile == null)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Нет данных для печати", "Ok", null);
                    return;
                }
                if (Options.InsID != 0)
                {
                    if (SelectedFile != null)
                        Transport.ID = SelectedFile.ID;
                    ADW2_PrintViewModel stf = new ADW2_PrintViewModel();
                    stf.createReport(_mainWindow);
                    // OpenPDF supplies the path used on Windows. The Linux branch opens a fixed
                    // file under the application's base directory instead.
                    string path = stf.OpenPDF();

                    // On platforms other than Windows and Linux, the report is built but no viewer
                    // is started.
                    if (OperatingSystem.IsWindows())
                    {
                        // UseShellExecute lets the shell open the file with the application
                        // registered for PDF files.
                        Process.Start(new ProcessStartInfo()
                        {
                            FileName = path,
                            UseShellExecute = true
                        });
                    }
                    else if (OperatingSystem.IsLinux())
                    {
                        string actualPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW2.pdf");
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.FileName = "okular";
                        // Quotes the path so that a base directory containing spaces reaches the
                        // viewer as one argument.
                        startInfo.Arguments = "\"" + actualPath + "\"";
                        // With shell execution off, okular is started directly as a program found
                        // through the PATH.
                        startInfo.UseShellExecute = false;
                        Process.Start(startInfo);
                        Console.WriteLine(startInfo.FileName + " " + startInfo.Arguments);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, as ClassName_MethodName_message. The user sees no
                // dialog.
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }
        /// <summary>
        /// Wraps each path segment that contains a space in single quotes and joins the segments
        /// again with "/". For example, "/home/u/My Docs/a.pdf" becomes "/home/u/'My Docs'/a.pdf".
        /// A path without spaces is returned unchanged.
        /// </summary>
        public string Shielding(string path)
        {
            // The output always starts with "/" once any segment has a space, so a relative input
            // such as "a b/c" becomes "/'a b'/c".
            StringBuilder outputPath = new StringBuilder("/");
            string outPath = "";
            string[] tmpPath = path.Split(@"/");
            var dicSpace = new Dictionary<int, string>();
            // Pairs each segment with its position, so the quoted copies can be put back in the
            // same place.
            var withSpace = tmpPath.Select((value, index) => new { value, index }).Where(x => x.value.Contains(" ")).ToList();
            if (withSpace.Count > 0)
            {
                foreach (var item in withSpace)
                {
                    dicSpace.Add(item.index, item.value);
                }
                // Iterates over a ToList copy because the loop writes to dicSpace, and changing a
                // dictionary while enumerating it directly throws.
                foreach (var item in dicSpace.ToList())
                {
                    dicSpace[item.Key] = "'" + item.Value + "'";
                }
                // Skips only the empty first segment that a leading "/" produces, since the
                // builder already starts with "/". Any other empty segment, such as the one from
                // "//", is kept.
                foreach (var item in tmpPath.Select((value, index) => new { value, index }))
                {
                    if (item.value == "" && item.index == 0)
                        continue;
                    if (dicSpace.ContainsKey(item.index))
                        outputPath.Append(dicSpace[item.index]);
                    else
                        outputPath.Append(item.value);
                    outputPath.Append("/");
                }
                outPath = outputPath.ToString();
                // TrimEnd removes every trailing slash. So "/a b/" first builds "/'a b'//" and
                // ends as "/'a b'".
                if (outPath.EndsWith("/"))
                    outPath = outPath.TrimEnd('/');
            }
            else
                outPath = path;
            return outPath;
        }
        /// <summary>
        /// Callback after the insurer dialog closes. It rebuilds the header text and the staff list
        /// from the current Options.InsID.
        /// </summary>
        public void After_SplitInsur_Click()
        {
            HeaderChange();
            staffGrid_upd();
        }
        void SplitInsur_Click()
        {
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, After_SplitInsur_Click);
        }

        /// <summary>
        /// Sets the header from Methods.HeaderChange and reloads the staff list. SelectedFile_Staff
        /// is not reassigned here, so it can still hold a row object from before the reload.
        /// </summary>
        public void HeaderChange()
        {
            InsurerText = Methods.HeaderChange();
            staffGrid_upd();
        }
        #region ---  ----
        /// <summary>
        /// Assigning an employee drives the forms level. The field is stored first because
        /// adw2Grid_upd reads SelectedFile_Staff. Then the forms are reloaded, the first form (or
        /// none) is selected, and a scroll to the employee is posted.
        /// </summary>
        public StaffObjects SelectedFile_Staff
        {
            get { return _SelectedFile_Staff; }
            set
            {
                _SelectedFile_Staff = value;
                OnPropertyChanged("SelectedFile_Staff");
                // When the value is null adw2Grid_upd empties the forms list.
                adw2Grid_upd();
                /// переход к выбранной строке может привести к ошибке если ни  одной строки еще не отображает
                if (ADW_Insurer.Count() > 0)
                {
                    SelectedFile = ADW_Insurer.First();
                }
                else
                    SelectedFile = null;
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    // grid is null when FindControl found no "Table1".
                    if ((SelectedFile_Staff != null) && (grid != null))
                    { 
                        grid.ScrollIntoView(SelectedFile_Staff, null);
                    }
                }, DispatcherPriority.Normal);
            }
        }
        StaffObjects _SelectedFile_Staff;
        
        /// <summary>
        /// Bound to the staff grid. staffGrid_upd clears and refills this same instance, so the
        /// setter runs only when the whole collection is replaced.
        /// </summary>
        public ObservableCollection<StaffObjects> ADW_Insurer_Staff
        {
            get { return _ADW_Insurer_Staff; }
            set
            {
                _ADW_Insurer_Staff = value;
                OnPropertyChanged("ADW_Insurer_Staff");
            }
        }
        ObservableCollection<StaffObjects> _ADW_Insurer_Staff = new ObservableCollection<StaffObjects>();
        /// <summary>
        /// Setting the selected form stores it, raises the notification and posts a scroll of grid2
        /// to that row. Nothing is reloaded.
        /// </summary>
        public FormsADW_2s SelectedFile
        {
            get { return _SelectedFile; }
            set
            {
                _SelectedFile = value;
                OnPropertyChanged("SelectedFile");
                /// переход к выбранной строке может привести к ошибке если ни  одной строки еще не отображает
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if ((SelectedFile != null) && (grid2 != null))
                        grid2.ScrollIntoView(SelectedFile, null);
                }, DispatcherPriority.Normal);
            }
        }
        FormsADW_2s _SelectedFile;
        /// <summary>
        /// Bound to the forms grid. adw2Grid_upd clears and refills this instance for the selected
        /// employee.
        /// </summary>
        public ObservableCollection<FormsADW_2s> ADW_Insurer
        {
            get { return _ADW_Insurer; }
            set
            {
                _ADW_Insurer = value;
                OnPropertyChanged("ADW_Insurer");
            }
        }
        ObservableCollection<FormsADW_2s> _ADW_Insurer = new ObservableCollection<FormsADW_2s>();
        #endregion
        #region  ----
        /// <summary>
        /// Rebuilds the staff rows for Options.InsID from a new pu6Entities context. Department is
        /// included because DepName reads its Code and Name.
        /// </summary>
        public void staffGrid_upd()
        {
            ADW_Insurer_Staff.Clear();
            PU.Models.pu6Entities DB = new Models.pu6Entities();
            StaffObjects staffObjects;
            List<Staff> StaffBase = DB.Staff.Include(x => x.Department).Where(x => x.InsurerID == Options.InsID).ToList();
            List<string> MyList = new List<string>();
            if (StaffBase.Any())
            {
                foreach (var item in StaffBase)
                {
                    // Uses the current culture's short date pattern. A null date gives an empty
                    // string.
                    string dateBirth = "";
                    if (item.DateBirth != null)
                        dateBirth = item.DateBirth == null ? "" : item.DateBirth.Value.ToShortDateString();
                    // Name parts are joined by single spaces, so a missing middle name leaves a
                    // trailing space. INN is left-padded with zeros to 12 characters, e.g.
                    // "1234567890" becomes "001234567890", and a null or empty INN shows " ". Sex
                    // 0 shows "М", any other value "Ж", and null shows empty. Dismissed 1 shows
                    // "У", anything else " ". The department shows its code and name, or " " when
                    // there is no DepartmentID.
                    staffObjects = new StaffObjects
                    {
                        ID = item.ID,

                        FIO = item.LastName + " " + item.FirstName + " " + item.MiddleName,
                        SNILS = Utils.ParseSNILS(item.InsuranceNumber, (short?)item.ControlNumber),
                        INN = !String.IsNullOrEmpty(item.INN) ? item.INN.PadLeft(12, '0') : " ",
                        TabelNumber = item.TabelNumber,
                        Sex = item.Sex == null ? "" : (item.Sex == 0 ? "М" : "Ж"),
                        Dismissed = item.Dismissed == null ? " " : ((item.Dismissed == 1) ? "У" : " "),
                        DateBirth = dateBirth,
                        DepName = (item.DepartmentID == null) ? " " : item.Department.Code + " " + item.Department.Name,
                    };
                    ADW_Insurer_Staff.Add(staffObjects);
                }
            }
        }

        //Заполняем например список  ADW_Insurer    (класс FormsADW_2s)
        public void adw2Grid_upd()
        {
            // Cleared first, so the forms grid ends up empty when no employee is selected or the
            // ID is 0.
            ADW_Insurer.Clear();
            if (SelectedFile_Staff != null)
            {
                PU.Models.pu6Entities DB = new Models.pu6Entities();
                FormsADW_2s formsADW_2s;
                long staffID = 0;
                staffID = Convert.ToInt64(SelectedFile_Staff.ID);
                if (staffID != 0)
                {
                    // Loads only the FormsADW_2 rows whose StaffID equals the selected employee's
                    // ID, through a new context each call.
                    List<FormsADW_2> BaseFormsADW_2 = DB.FormsADW_2.Where(x => x.StaffID == staffID).ToList();
                    if (BaseFormsADW_2.Any())
                    {
                        foreach (var item in BaseFormsADW_2)
                        {
                            // A null Num shows as 0 and null dates as empty strings. DispatchPFR
                            // is always empty when filled from here.
                            formsADW_2s = new FormsADW_2s()
                            {
                                ID = item.ID,
                                Num = item.Num == null ? 0 : (int)item.Num,
                                DateFilling = item.DateFilling == null ? "" : item.DateFilling.Value.ToShortDateString(),
                                DateUpdate = item.DateUpdate == null ? "" : item.DateUpdate.Value.Date.ToShortDateString(),
                                DispatchPFR = "",
                            };
                            ADW_Insurer.Add(formsADW_2s);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Header text produced by Methods.HeaderChange, refreshed by HeaderChange.
        /// </summary>
        public string InsurerText
        {
            get { return _InsurerText; }
            set
            {
                _InsurerText = value;
                OnPropertyChanged("InsurerText");
            }
        }
        string _InsurerText;
        #endregion
        /// <summary>
        /// Callback after the employee editor closes in add mode. It reloads the staff list and
        /// selects the last row, whose setter then loads that employee's forms.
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
        /// <summary>
        /// Opens the employee editor in add mode only while an insurer is chosen, i.e.
        /// Options.InsID is not 0. Transport.ID is left as it was.
        /// </summary>
        public void Add_Btn_Click()
        {
            if (Options.InsID != 0)
            {
                FormsOptions.Action = "add";
                _dialogService.ShowDialog_StaffAnketaEdit(_mainWindow, () =>
                {
                    SelectRowAdd1(SelectedFileIndex);
                });
            }
        }
        /// <summary>
        /// Callback after the employee editor closes in edit mode. It reloads the staff list and
        /// restores both selections by position. Selecting the employee first picks its first form
        /// through the setter, and index2 then replaces that choice.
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

                    // index and index2 are positions taken when the editor closed, so they assume
                    // the reloaded lists keep the same order.
                    if (ADW_Insurer.Count() > 0)
                    {
                        SelectedFile = ADW_Insurer[index2];
                        SelectedFileIndex2 = index2;
                    }
                }
            }, DispatcherPriority.Normal);

        }
        /// <summary>
        /// Opens the employee editor for the selected employee, or asks the user to choose a record
        /// when none is selected.
        /// </summary>
        public void Edit_Btn_Click()
        {
            PU.Models.pu6Entities DB = new PU.Models.pu6Entities();

            if (SelectedFile_Staff != null)
            {
                FormsOptions.Action = "edit";
                // The editor receives the employee through Transport.ID. Both selection indexes
                // are read again when it closes.
                Transport.ID = SelectedFile_Staff.ID;
                _dialogService.ShowDialog_StaffAnketaEdit(_mainWindow, () =>
                {
                    SelectRowEdit1(SelectedFileIndex, SelectedFileIndex2);
                });
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Выберите запись!", "Ok", null);
            }
        }

        #region---------  ----------
        /// <summary>
        /// Each property in this region stores its value and raises PropertyChanged under its own
        /// name for the bound view. None of them reloads a list or changes a selection.
        /// </summary>
        public bool checkGrid
        {
            get { return _checkGrid; }
            set { _checkGrid = value; OnPropertyChanged("checkGrid"); }
        }
        bool _checkGrid;
        public string Faq
        {
            get { return _Faq; }
            set
            {
                _Faq = value;
                OnPropertyChanged("Faq");
            }
        }
        string _Faq;

        /// <summary>
        /// isVisTabelNumber, IsVisTabelNumber_, isVisINN, isVisINN_ and isVisDismissed_ start true.
        /// isVisDay, isVisMonth and isVisYear further down start false.
        /// </summary>
        public bool isVisTabelNumber
        {
            get { return _isVisTabelNumber; }
            set
            {
                _isVisTabelNumber = value;
                OnPropertyChanged("isVisTabelNumber");
            }
        }
        bool _isVisTabelNumber = true;
        public bool IsVisTabelNumber_
        {
            get { return _IsVisTabelNumber_; }
            set
            {
                _IsVisTabelNumber_ = value;
                OnPropertyChanged("IsVisTabelNumber_");
            }
        }
        bool _IsVisTabelNumber_ = true;
        public bool isVisINN
        {
            get { return _isVisINN; }
            set
            {
                _isVisINN = value;
                OnPropertyChanged("isVisINN");
            }
        }
        bool _isVisINN = true;
        public bool isVisINN_
        {
            get { return _isVisINN_; }
            set
            {
                _isVisINN_ = value;
                OnPropertyChanged("isVisINN_");
            }
        }
        bool _isVisINN_ = true;
        public bool isVisDismissed_
        {
            get { return _isVisDismissed_; }
            set
            {
                _isVisDismissed_ = value;
                OnPropertyChanged("isVisDismissed_");
            }
        }
        bool _isVisDismissed_ = true;
        public string TabelNumber_
        {
            get { return _TabelNumber_; }
            set
            {
                _TabelNumber_ = value;
                OnPropertyChanged("TabelNumber_");
            }
        }

        string _TabelNumber_;
        public string INN_
        {
            get { return _INN_; }
            set
            {
                _INN_ = value;
                OnPropertyChanged("INN_");
            }
        }

        string _INN_;
        public string Dismissed_
        {
            get { return _Dismissed_; }
            set
            {
                _Dismissed_ = value;
                OnPropertyChanged("Dismissed_");
            }
        }

        string _Dismissed_;
        public string LastName_
        {
            get { return _LastName_; }
            set
            {
                _LastName_ = value;
                OnPropertyChanged("LastName_");
            }
        }

        string _LastName_;
        public string FirstName_
        {
            get { return _FirstName_; }
            set
            {
                _FirstName_ = value;
                OnPropertyChanged("FirstName_");
            }
        }

        string _FirstName_;
        public string MiddleName_
        {
            get { return _MiddleName_; }
            set
            {
                _MiddleName_ = value;
                OnPropertyChanged("MiddleName_");
            }
        }

        string _MiddleName_;
        /// <summary>
        /// These are two separate flags; setting one does not clear the other.
        /// </summary>
        public bool SexMRadioButton
        {
            get { return _SexMRadioButton; }
            set
            {
                _SexMRadioButton = value;
                OnPropertyChanged("SexMRadioButton");
            }
        }
        public bool SexFRadioButton
        {
            get { return _SexFRadioButton; }
            set
            {
                _SexFRadioButton = value;
                OnPropertyChanged("SexFRadioButton");
            }
        }
        bool _SexMRadioButton;
        bool _SexFRadioButton;

        public bool DateOs_CheckBox
        {
            get { return _DateOs_CheckBox; }
            set
            {
                _DateOs_CheckBox = value;
                OnPropertyChanged("DateOs_CheckBox");
            }
        }

        bool _DateOs_CheckBox;
        /// <summary>
        /// A nullable date, so an empty box is held as null rather than a default date.
        /// </summary>
        public DateTime? DateBirth_MaskedEditBox
        {
            get { return _DateBirth_MaskedEditBox; }
            set
            {
                _DateBirth_MaskedEditBox = value;
                OnPropertyChanged("DateBirth_MaskedEditBox");
            }
        }

        DateTime? _DateBirth_MaskedEditBox;
        /// <summary>
        /// The day, month and year parts are plain ints that start at 0.
        /// </summary>
        public int DayOs_TextBox
        {
            get { return _DayOs_TextBox; }
            set
            {
                _DayOs_TextBox = value;
                OnPropertyChanged("DayOs_TextBox");
            }
        }

        int _DayOs_TextBox;
        public int MonthOs_TextBox
        {
            get { return _MonthOs_TextBox; }
            set
            {
                _MonthOs_TextBox = value;
                OnPropertyChanged("MonthOs_TextBox");
            }
        }

        int _MonthOs_TextBox;
        public int YearOs_TextBox
        {
            get { return _YearOs_TextBox; }
            set
            {
                _YearOs_TextBox = value;
                OnPropertyChanged("YearOs_TextBox");
            }
        }

        int _YearOs_TextBox;
        public string DepCode_
        {
            get { return _DepCode_; }
            set
            {
                _DepCode_ = value;
                OnPropertyChanged("DepCode_");
            }
        }

        string _DepCode_;
        public string DepName_
        {
            get { return _DepName_; }
            set
            {
                _DepName_ = value;
                OnPropertyChanged("DepName_");
            }
        }

        string _DepName_;

        public string Phone
        {
            get { return _Phone; }
            set
            {
                _Phone = value;
                OnPropertyChanged("Phone");
            }
        }

        string _Phone;


        /// <summary>
        /// The isAnnul flags start true, while AnnulFam, AnnulIm, AnnulOt and AnnulINN start false.
        /// </summary>
        public bool isAnnulFam
        {
            get { return _isAnnulFam; }
            set
            {
                _isAnnulFam = value;
                OnPropertyChanged("isAnnulFam");
            }
        }
        bool _isAnnulFam = true;
        public bool isAnnulIm
        {
            get { return _isAnnulIm; }
            set
            {
                _isAnnulIm = value;
                OnPropertyChanged("isAnnulIm");
            }
        }
        bool _isAnnulIm = true;
        public bool isAnnulOt
        {
            get { return _isAnnulOt; }
            set
            {
                _isAnnulOt = value;
                OnPropertyChanged("isAnnulOt");
            }
        }
        bool _isAnnulOt = true;
        public bool isAnnulINN
        {
            get { return _isAnnulINN; }
            set
            {
                _isAnnulINN = value;
                OnPropertyChanged("isAnnulINN");
            }
        }
        bool _isAnnulINN = true;

        public bool AnnulFam
        {
            get { return _AnnulFam; }
            set
            {
                _AnnulFam = value;
                OnPropertyChanged("AnnulFam");
            }
        }

        bool _AnnulFam;
        public bool AnnulIm
        {
            get { return _AnnulIm; }
            set
            {
                _AnnulIm = value;
                OnPropertyChanged("AnnulIm");
            }
        }

        bool _AnnulIm;
        public bool AnnulOt
        {
            get { return _AnnulOt; }
            set
            {
                _AnnulOt = value;
                OnPropertyChanged("AnnulOt");
            }
        }

        bool _AnnulOt;
        public bool AnnulINN
        {
            get { return _AnnulINN; }
            set
            {
                _AnnulINN = value;
                OnPropertyChanged("AnnulINN");
            }
        }

        bool _AnnulINN;

        public bool isInnText
        {
            get { return _isInnText; }
            set
            {
                _isInnText = value;
                OnPropertyChanged("isInnText");
            }
        }

        bool _isInnText;
        public bool isDayOs_TextBox
        {
            get { return _isDayOs_TextBox; }
            set
            {
                _isDayOs_TextBox = value;
                OnPropertyChanged("isDayOs_TextBox");
            }
        }

        bool _isDayOs_TextBox;
        public bool isMonthOs_TextBox
        {
            get { return _isMonthOs_TextBox; }
            set
            {
                _isMonthOs_TextBox = value;
                OnPropertyChanged("isMonthOs_TextBox");
            }
        }

        bool _isMonthOs_TextBox;
        public bool isYearOs_TextBox
        {
            get { return _isYearOs_TextBox; }
            set
            {
                _isYearOs_TextBox = value;
                OnPropertyChanged("isYearOs_TextBox");
            }
        }

        bool _isYearOs_TextBox;

        public bool isVisDay
        {
            get { return _isVisDay; }
            set
            {
                _isVisDay = value;
                OnPropertyChanged("isVisDay");
            }
        }

        bool _isVisDay;
        public bool isVisMonth
        {
            get { return _isVisMonth; }
            set
            {
                _isVisMonth = value;
                OnPropertyChanged("isVisMonth");
            }
        }

        bool _isVisMonth;
        public bool isVisYear
        {
            get { return _isVisYear; }
            set
            {
                _isVisYear = value;
                OnPropertyChanged("isVisYear");
            }
        }

        bool _isVisYear;

        public int selType_PlaceBirth
        {
            get { return _selType_PlaceBirth; }
            set
            {
                _selType_PlaceBirth = value;
                OnPropertyChanged("selType_PlaceBirth");
            }
        }

        int _selType_PlaceBirth;

        public string innText
        {
            get { return _innText; }
            set
            {
                _innText = value;
                OnPropertyChanged("innText");
            }
        }

        string _innText;
        public string Punkt
        {
            get { return _Punkt; }
            set
            {
                _Punkt = value;
                OnPropertyChanged("Punkt");
            }
        }

        string _Punkt;
        public string Distr
        {
            get { return _Distr; }
            set
            {
                _Distr = value;
                OnPropertyChanged("Distr");
            }
        }

        string _Distr;
        public string Region
        {
            get { return _Region; }
            set
            {
                _Region = value;
                OnPropertyChanged("Region");
            }
        }

        string _Region;
        public string Country
        {
            get { return _Country; }
            set
            {
                _Country = value;
                OnPropertyChanged("Country");
            }
        }

        string _Country;
        public string Citizenship
        {
            get { return _Citizenship; }
            set
            {
                _Citizenship = value;
                OnPropertyChanged("Citizenship");
            }
        }

        string _Citizenship;
        public string Reg_Index
        {
            get { return _Reg_Index; }
            set
            {
                _Reg_Index = value;
                OnPropertyChanged("Reg_Index");
            }
        }

        string _Reg_Index;
        public string Reg_Addr
        {
            get { return _Reg_Addr; }
            set
            {
                _Reg_Addr = value;
                OnPropertyChanged("Reg_Addr");
            }
        }

        string _Reg_Addr;
        public string Fakt_Index
        {
            get { return _Fakt_Index; }
            set
            {
                _Fakt_Index = value;
                OnPropertyChanged("Fakt_Index");
            }
        }

        string _Fakt_Index;
        public string ConfirmDocType
        {
            get { return _ConfirmDocType; }
            set
            {
                _ConfirmDocType = value;
                OnPropertyChanged("ConfirmDocType");
            }
        }

        string _ConfirmDocType;
        public string ConfirmDocName
        {
            get { return _ConfirmDocName; }
            set
            {
                _ConfirmDocName = value;
                OnPropertyChanged("ConfirmDocName");
            }
        }

        string _ConfirmDocName;
        public string ConfirmDocSerLat
        {
            get { return _ConfirmDocSerLat; }
            set
            {
                _ConfirmDocSerLat = value;
                OnPropertyChanged("ConfirmDocSerLat");
            }
        }

        string _ConfirmDocSerLat;
        public string ConfirmDocSerRus
        {
            get { return _ConfirmDocSerRus; }
            set
            {
                _ConfirmDocSerRus = value;
                OnPropertyChanged("ConfirmDocSerRus");
            }
        }

        string _ConfirmDocSerRus;
        public string ConfirmDocNum
        {
            get { return _ConfirmDocNum; }
            set
            {
                _ConfirmDocNum = value;
                OnPropertyChanged("ConfirmDocNum");
            }
        }

        string _ConfirmDocNum;
        public DateTime? ConfirmDocDateMaskedEditBox
        {
            get { return _ConfirmDocDateMaskedEditBox; }
            set
            {
                _ConfirmDocDateMaskedEditBox = value;
                OnPropertyChanged("ConfirmDocDateMaskedEditBox");
            }
        }

        DateTime? _ConfirmDocDateMaskedEditBox;
        public string ConfirmDocKemVydPodr
        {
            get { return _ConfirmDocKemVydPodr; }
            set
            {
                _ConfirmDocKemVydPodr = value;
                OnPropertyChanged("ConfirmDocKemVydPodr");
            }
        }

        string _ConfirmDocKemVydPodr;
        public string ConfirmDocKemVyd
        {
            get { return _ConfirmDocKemVyd; }
            set
            {
                _ConfirmDocKemVyd = value;
                OnPropertyChanged("ConfirmDocKemVyd");
            }
        }

        string _ConfirmDocKemVyd;
        public string AktNum
        {
            get { return _AktNum; }
            set
            {
                _AktNum = value;
                OnPropertyChanged("AktNum");
            }
        }

        string _AktNum;
        public DateTime? AktDateMaskedEditBox
        {
            get { return _AktDateMaskedEditBox; }
            set
            {
                _AktDateMaskedEditBox = value;
                OnPropertyChanged("AktDateMaskedEditBox");
            }
        }

        DateTime? _AktDateMaskedEditBox;
        public string AktOrg
        {
            get { return _AktOrg; }
            set
            {
                _AktOrg = value;
                OnPropertyChanged("AktOrg");
            }
        }

        string _AktOrg;

        public DateTime? selDate
        {
            get { return _selDate; }
            set
            {
                _selDate = value;
                OnPropertyChanged("selDate");
            }
        }
        DateTime? _selDate;
        void saveBtn_Click()
        {
        }
        void depBtn_Click()
        {
        }
        void CountryBtn_Click()
        {
        }
        /// <summary>
        /// Opens the address editor without a close callback, so nothing in this model reloads when
        /// it closes.
        /// </summary>
        public void AddressEditor_Btn_Click()
        {
            _dialogService.ShowDialog_AddressEditor(_mainWindow, null);
        }
        void Reg_Addr_Copy_to_Fakt_btn_Click()
        {
        }
        void Fakt_Addr_Edit_btn_Click()
        {
        }
        void Fakt_Addr_Copy_to_Reg_btn_Click()
        {
        }
        void ConfirmDocTypeBtn_Click()
        {
        }
        #endregion

        /// <summary>
        /// One row of the staff grid. checkGrid holds the row's tick that CreateXML_Click reads.
        /// staffGrid_upd fills ID, FIO, SNILS, INN, TabelNumber, Sex, Dismissed, DateBirth and
        /// DepName; the other properties keep their defaults here.
        /// </summary>
        public class StaffObjects
        {
            public bool checkGrid { get; set; }
            public long ID { get; set; }
            public int Num { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string INN { get; set; }
            public long? TabelNumber { get; set; }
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

        /// <summary>
        /// One row of the forms grid. ID is the FormsADW_2 key used for editing, printing and
        /// deletion, and Num feeds the next-number rule in Add_Btn_A_Click. The dates are held as
        /// strings already formatted by adw2Grid_upd.
        /// </summary>
        public class FormsADW_2s
        {
            public long ID { get; set; }
            public int Num { get; set; }
            public string DispatchPFR { get; set; }
            public string DateFilling { get; set; }
            public string DateUpdate { get; set; }
        }
    }
}
