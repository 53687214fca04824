/*
 * Backs a window listing the staff members of the insurer in Options.InsID who have at least one
 * FormsADW_1 record, and the commands that act on them. The constructor wires six commands and
 * fills the header text and grid rows through HeaderChange and staffGrid_upd. It then queues a
 * background-priority dispatcher job that selects the first row. Handlers open dialogs through the
 * dialog service, some first setting shared static values such as FormsOptions.Action or
 * Transport.ID, and the close callbacks reload the rows and reselect one. Selection is held in
 * SelectedFile and SelectedFileIndex, which the reload helpers keep in step and scroll the grid
 * to.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform;
using Avalonia.Themes.Fluent;
using Avalonia.Threading;

using DynamicData;


using Microsoft.EntityFrameworkCore;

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
using static PU.Models.Methods;

namespace PU.ViewModels
{
    public class FormsADW1_ListViewModel : ViewModelBase, INotifyPropertyChanged
    {

        /// <summary>
        /// Created in the constructor and used for every dialog and message box this view model
        /// shows.
        /// </summary>
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;

        /// <summary>
        /// Filled by CreateXML_Click with the IDs of rows whose checkGrid box is ticked, or set to
        /// null when none are ticked.
        /// </summary>
        public List<long> staffList_temp{ get; set; }
        /// <summary>
        /// ID of the selected row when CreateXML_Click runs, or 0 when nothing is selected.
        /// </summary>
        public long currentStaffId;

        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        /// <summary>
        /// Replaced in the constructor by the window's Table1 control when a window is given;
        /// scroll calls check it for null because FindControl can return null.
        /// </summary>
        public DataGrid grid = new DataGrid();

        private int _SelectedFileIndex;

        StaffObjects _SelectedFile;

        private string _InsurerText;

        private bool _checkGrid;

        public ReactiveCommand<Unit, Unit> Add_Btn { get; }
        public ReactiveCommand<Unit, Unit> Del_Btn { get; }
        public ReactiveCommand<Unit, Unit> Edit_Btn { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> PrintEFS { get; }
        public ReactiveCommand<Unit, Unit> SplitInsur { get; }

        /// <summary>
        /// Flat display row for the grid, with strings preformatted by staffGrid_upd; checkGrid is
        /// the row's tick box that CreateXML_Click reads.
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
        /// staffGrid_upd clears and refills this same instance, so a grid bound to it sees each
        /// added row.
        /// </summary>
        private ObservableCollection<StaffObjects> _ADW_Insurer = new ObservableCollection<StaffObjects>();

        public FormsADW1_ListViewModel(Avalonia.Controls.Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();

            Add_Btn = ReactiveCommand.Create(Add_Btn_Click);
            Del_Btn = ReactiveCommand.Create(Del_Btn_Click);
            Edit_Btn = ReactiveCommand.Create(Edit_Btn_Click);
            CreateXML = ReactiveCommand.Create(CreateXML_Click);
            PrintEFS = ReactiveCommand.Create(PrintEFS_Click);
            SplitInsur = ReactiveCommand.Create(SplitInsur_Click);

            FormsADW1_List_Load();

            // Posted at Background priority, so it runs after the constructor returns and the rows
            // are already loaded.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ADW_Insurer.Count() > 0)
                {
                    SelectedFile = ADW_Insurer.First();
                    SelectedFileIndex = ADW_Insurer.IndexOf(SelectedFile);
                }
            }, DispatcherPriority.Background);

            // With a null window, grid stays a new DataGrid that is not shown anywhere.
            if (_mainWindow != null)
            {
                grid = _mainWindow.FindControl<DataGrid>("Table1");
            }

        }

        public int SelectedFileIndex
        {
            get => _SelectedFileIndex;
            set
            {
                _SelectedFileIndex = value;
                OnPropertyChanged(nameof(SelectedFileIndex));
            }
        }

        private void FormsADW1_List_Load()
        {
            HeaderChange();
        }

        /// <summary>
        /// Sets the header from Methods.HeaderChange and then reloads the rows, so calling it also
        /// refreshes the grid.
        /// </summary>
        public void HeaderChange()
        {
            InsurerText = Models.Methods.HeaderChange();
            staffGrid_upd();
        }

        public StaffObjects SelectedFile
        {
            get => _SelectedFile;
            set
            {
                _SelectedFile = value;
                OnPropertyChanged(nameof(SelectedFile));
            }
        }
        
        public ObservableCollection<StaffObjects> ADW_Insurer
        {
            get => _ADW_Insurer;
            set
            {
                _ADW_Insurer = value;
                OnPropertyChanged(nameof(ADW_Insurer));
            }
        }


        /// <summary>
        /// Rebuilds ADW_Insurer from the database, one row per matching staff member, in query
        /// order; the selection is not restored here, which is why callers reselect afterwards.
        /// </summary>
        public void staffGrid_upd()
        {
            ADW_Insurer.Clear();

            List<Staff> staffList;

            using (var db = new pu6Entities())
            {
                // Department is included because DepName reads staff.Department after the using
                // block has ended.
                staffList = db.Staff.Include(x => x.Department).Where(x => x.InsurerID == Classes.Options.InsID
                && (x.FormsADW_1.Any())).ToList();
                db.Dispose();
            }

            if (staffList.Any())
            {
                foreach (Staff staff in staffList)
                {
                    string dateBirth = "";
                    // ToShortDateString follows the current culture, so the same date can render
                    // differently on other machines.
                    if (staff.DateBirth != null) dateBirth = staff.DateBirth == null ? "" : ((DateTime)staff.DateBirth).ToShortDateString();

                    // INN "1234567890" becomes "001234567890" and a null or empty INN becomes a
                    // single space; Sex 0 gives "М" and any other non-null value "Ж"; Dismissed 1
                    // gives "У", anything else a space; Num is left at 0.
                    var obj = new StaffObjects
                    {
                        ID = (long)staff.ID,
                        FIO = staff.LastName + " " + staff.FirstName + " " + staff.MiddleName,
                        SNILS = Classes.Utils.ParseSNILS(staff.InsuranceNumber, (short?)staff.ControlNumber),
                        INN = staff.INN != null && staff.INN != "" ? staff.INN.PadLeft(12, '0') : " ",
                        TabelNumber = staff.TabelNumber,
                        Sex = staff.Sex == null ? "" : (staff.Sex == 0 ? "М" : "Ж"),
                        Dismissed = staff.Dismissed == null ? " " : (staff.Dismissed == 1 ? "У" : " "),
                        DateBirth = dateBirth,
                        DepName = staff.DepartmentID == null ? " " : (staff.Department.Code + " " + staff.Department.Name)
                    };

                    ADW_Insurer.Add(obj);
                }
            }
        }

        /// <summary>
        /// Reloads the rows and selects the last one whatever index is passed; it runs as the
        /// callback after the add dialog closes.
        /// </summary>
        public void SelectRow(int index)
        {
            staffGrid_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ADW_Insurer.Count() > 0)
                {
                    SelectedFile = ADW_Insurer.Last();
                    SelectedFileIndex = ADW_Insurer.IndexOf(SelectedFile);

                    if (SelectedFile != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedFile, null);
                    }
                }
            }, DispatcherPriority.Background);
        }

        /// <summary>
        /// Reloads and reselects the row at index; if the reload left fewer rows than index + 1,
        /// the indexer throws on the UI thread.
        /// </summary>
        public void SelectRow2(int index)
        {
            staffGrid_upd();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ADW_Insurer.Count() > 0)
                {
                    SelectedFile = ADW_Insurer[index];
                    SelectedFileIndex = index;

                    if (SelectedFile != null && grid != null)
                    {
                        grid.ScrollIntoView(SelectedFile, null);
                    }
                }
            }, DispatcherPriority.Background);
        }

        public void Add_Btn_Click()
        {
            // An InsID of 0 means no insurer is chosen, and the button does nothing.
            if (Classes.Options.InsID != 0)
            {
                // The anketa dialog reads this static Action to decide between creating and
                // editing.
                Classes.FormsOptions.Action = "add";
                _dialogService.ShowDialog_StaffAnketaEdit(_mainWindow, () =>
                {
                    SelectRow(SelectedFileIndex);
                });
            }
        }

        public void Edit_Btn_Click()
        {
            if (SelectedFile != null)
            {
                Classes.FormsOptions.Action = "edit";
                // Passes the record ID to the edit dialog through static state, so it must be set
                // before the dialog opens.
                Classes.Transport.ID = SelectedFile.ID;
                _dialogService.ShowDialog_StaffAnketaEdit(_mainWindow, () =>
                {
                    SelectRow2(SelectedFileIndex);
                });
            }
            else _dialogService.ShowDialog_MessageBox(_mainWindow, 
                "Внимание!", "Выберите запись!", "Ok");
        }

        /// <summary>
        /// Asks for confirmation, deletes every FormsADW_1 row of the selected staff member (the
        /// staff record itself is untouched), reloads, and selects the row before the removed one.
        /// </summary>
        private void Del_Btn_Click()
        {
            if (SelectedFile == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, 
                    "Внимание", "Нет данных для удаления!", "Ok");
                return;
            }

            _dialogService.ShowDialog_MessageBox(_mainWindow, 
                "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую Форму АДВ-1?", "YesNo",  () =>
            {
                if (!PU.Classes.MessageOptions.Choise) return; // only "Да" deletes
                // SelectedFile is read when the confirmation callback runs, not when the button
                // was pressed.
                long id = long.Parse(SelectedFile.ID.ToString());
                var pu6Context = new pu6Entities();
                try
                {
                    int pos = SelectedFileIndex;
                    // ExecuteSqlRaw turns the {0} placeholder into a database parameter holding
                    // id.
                    pu6Context.Database.ExecuteSqlRaw("DELETE FROM FormsADW_1 WHERE ([StaffID] = {0})", id);

                    // After the delete, this staff member no longer matches the FormsADW_1 filter
                    // and drops out of the list.
                    staffGrid_upd();

                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (ADW_Insurer.Count() > 0)
                        {
                            // If the row at position 3 was deleted, position 2 is selected;
                            // deleting row 0 gives -1, which is raised back to 0.
                            SelectedFileIndex = pos - 1;
                            if (SelectedFileIndex < 0)
                            {
                                SelectedFileIndex = 0;
                            }
                            SelectedFile =
                                ADW_Insurer[SelectedFileIndex];

                            if (SelectedFile != null && grid != null)
                            {
                                grid.ScrollIntoView(SelectedFile, null);
                            }
                        }
                    }, DispatcherPriority.Background);
                }
                catch (Exception ex)
                {
                    // Any failure in the delete or reload is shown with the exception message
                    // instead of propagating.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, 
                        "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + ex.Message, "Ok");
                }
            });
        }

        private void CreateXML_Click()
        {
            currentStaffId = SelectedFile == null ? 0 : SelectedFile.ID;

            // Ticked rows are collected independently of the selected row; both are passed to the
            // XML dialog.
            staffList_temp = ADW_Insurer.Where(x => x.checkGrid).Select(x => x.ID).ToList();

            // An empty selection is passed as null rather than as an empty list.
            if (!staffList_temp.Any()) staffList_temp = null;

            _dialogService.ShowDialog_CreateXmlPack_ADW1(_mainWindow, null, currentStaffId, staffList_temp);
        }

        /// <summary>
        /// Sets Transport.ID from the selected row, builds the report, and opens the resulting PDF
        /// with the platform viewer; on other systems nothing is opened, and any exception is
        /// logged as TypeName_MethodName_message.
        /// </summary>
        private void PrintEFS_Click()
        {
            try
            {
                if (SelectedFile == null)
                {
                    // This repeats the outer check, so it is always true here.
                    if (SelectedFile == null)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Нет данных для печати", "Ok");
                        return;
                    }
                }
                if (SelectedFile != null) Classes.Transport.ID = SelectedFile.ID;

                var report = new ADW1_PrintViewModel();
                report.createReport(_mainWindow);
                string PdfFileName = report.OpenPDF();

                if (OperatingSystem.IsWindows())
                {
                    // UseShellExecute opens the PDF with the default application associated with
                    // the file type.
                    Process.Start(new ProcessStartInfo()
                    {
                        FileName = PdfFileName,
                        UseShellExecute = true
                    });
                }
                else if (OperatingSystem.IsLinux())
                {
                    // On Linux the file opened is this fixed path under the application directory,
                    // not the PdfFileName returned by OpenPDF.
                    string _pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "ADW1.pdf");

                    var _si = new ProcessStartInfo()
                    {
                        FileName = "okular",
                        Arguments = "\"" + _pdf + "\"",
                        UseShellExecute = false
                    };
                    Process.Start(_si);
                    // Writes the launched command line to the console.
                    Console.WriteLine(_si.FileName + " " + _si.Arguments);
                };
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Wraps each "/"-separated segment that contains a space in single quotes and rejoins them
        /// with a leading "/"; "/home/my docs/a.pdf" becomes "/home/'my docs'/a.pdf".
        /// </summary>
        public string Shielding(string path)
        {
            StringBuilder tmpPath = new StringBuilder("/");
            string result = "";

            var arrPath = path.Split("/");

            // Creating dictionary and adding directories with a space.
            Dictionary<int, string> forChanging = new Dictionary<int, string>();
            // Records the index of each segment containing a space so the rebuild can swap in the
            // quoted form.
            foreach (var obj in arrPath.Select((value, index) => new { value, index })
                .Where(x => x.value.Contains(" ")))
            {
                forChanging.Add(obj.index, obj.value);
            }

            if (forChanging.Count > 0)
            {
                // Shielding directories after converting.
                foreach (var e in forChanging)
                {
                    forChanging[e.Key] = "'" + e.Value + "'";
                }

                // Connecting directory.
                foreach (var obj in arrPath.Select((value, index) => new { value, index }))
                {
                    // Skips only the empty first segment produced by a leading "/", since the
                    // builder already starts with one; empty segments from "//" later in the path
                    // are kept.
                    if (obj.value == "" && obj.index == 0) { continue; }

                    // True - we have directory like "/directory/with space" after shielding.
                    if (forChanging.ContainsKey(obj.index))
                    {
                        tmpPath.Append(forChanging[obj.index]);
                    }
                    else
                    {
                        // False - we have directory like "/directory/with_space" or "/directory".
                        tmpPath.Append(obj.value);
                    }
                    tmpPath.Append("/");
                }

                // Creating final path.
                result = tmpPath.ToString();
                // TrimEnd removes every trailing "/", so a relative input such as "a b/c" comes
                // back as "/'a b'/c".
                if (result.EndsWith("/")) { result = result.TrimEnd('/'); }
            }
            else
            {
                // Paths without spaces are returned unchanged, including relative ones without a
                // leading "/".
                result = path;
            }

            return result;
        }

        public void After_SplitInsur_Click()
        {
            // HeaderChange already reloads the rows, so the next call loads them a second time.
            HeaderChange();
            staffGrid_upd();
        }

        private void SplitInsur_Click()
        {
            // The callback runs after the insurer dialog closes and refreshes the header and rows
            // for the insurer then chosen.
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, () => {After_SplitInsur_Click();});
        }

        public string InsurerText
        {
            get => _InsurerText;
            set
            {
                _InsurerText = value;
                OnPropertyChanged(nameof(InsurerText));
            }
        }
        /// <summary>
        /// View-model-level flag, separate from each row's StaffObjects.checkGrid, which is what
        /// CreateXML_Click reads.
        /// </summary>
        public bool checkGrid
        {
            get => _checkGrid;
            set
            {
                _checkGrid = value;
                OnPropertyChanged(nameof(checkGrid));

            }
        }

    }
}
