/*
 * Backs a window that lists FormsODV_1_2017 records for the insurer in Options.InsID, with three
 * detail grids for the SZV_STAJ, SZV_ISH and SZV_KORR records of the selected form. The
 * constructor builds the commands, checks the access level, clears the header state and fills the
 * master list Grid from the database. It then finds four DataGrid controls by name so selections
 * can be scrolled into view. Setting SelectedFile is the hub: its TypeForm string picks which
 * detail collection is refilled and which tab and buttons are enabled. Add and edit open dialogs
 * after putting the target ID and mode into the shared static Transport.ID and
 * FormsOptions.Action; the dialog's callback reloads the rows and reselects them on the UI
 * dispatcher. Deletes ask for confirmation, remove through the long-lived context, reload and move
 * the selection to the previous row.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PU.ViewModels
{
    /// <summary>
    /// Each detail collection is refilled from the database by its own UpdateXxxGrid method, and
    /// each selection property has a matching index property. The add, edit and delete handlers
    /// keep the selection and its index in step by hand.
    /// </summary>
    public class ODV1_ListViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor and used for every message box and form dialog. Each dialog
        /// receives _mainWindow as its owner.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Owner window from the constructor. It is used as the dialog owner, as the source for
        /// FindControl, and is closed by OnShown when access is denied.
        /// </summary>
        private Window _mainWindow;
        /// <summary>
        /// Long-lived context used by printing, deleting, copying and XML creation. The fill and
        /// copy-to callbacks replace it with a new context. The list-refresh methods read through
        /// fresh contexts of their own, so the values they show are not cached tracked entities.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        /// <summary>
        /// Period lookup table filled by preLoad and searched by UpdateISHGrid and UpdateKorrGrid.
        /// The search matches on Year and Kvartal, and the first matching entry wins.
        /// </summary>
        private List<RaschetPeriodContainer> avail_periods_all = new List<RaschetPeriodContainer>();
        public FormsODV_1_2017 odv1Data { get; set; }

        /// <summary>
        /// IDs of the checked detail rows, handed to the XML dialog and the copy-to dialogs.
        /// CreateXML_Click overwrites it only when at least one row is checked; otherwise the list
        /// keeps its previous contents.
        /// </summary>
        private List<long> staffList_temp = new List<long>();
        /// <summary>
        /// ID of the focused detail row, not of an employee row. CreateXML_Click and the copy-to
        /// buttons set it before opening their dialog.
        /// </summary>
        public long currentStaffId { get; set; }

        private Logging log = new Logging();

        /// <summary>
        /// These start as new, unattached DataGrid instances. The constructor replaces them with
        /// the window's controls whenever an owner is given. FindControl can return null, so every
        /// ScrollIntoView call first checks the grid for null.
        /// </summary>
        public DataGrid grid = new DataGrid();
        public DataGrid grid2 = new DataGrid();
        public DataGrid grid3 = new DataGrid();
        public DataGrid grid4 = new DataGrid();

        /// <summary>
        /// Set to false only by CheckAccessLevel at level 3. OnShown reads it once the window is
        /// visible.
        /// </summary>
        private bool _accessGranted = true;

        /// <summary>
        /// Each command wraps a parameterless handler through ReactiveCommand.Create. All of them
        /// are assigned in the constructor.
        /// </summary>
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ODV1AddBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ODV1EditBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ODV1DelBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> printODV1Btn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> STAJ_Print { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> STAJ_AddFrm { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> STAJ_EditFrm { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> STAJ_Del { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ISH_Print { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ISH_AddFrm { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ISH_EditFrm { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ISH_Del { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> KORR_Print { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> KORR_AddFrm { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> KORR_EditFrm { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> KORR_Del { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SplitInsur { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CreateXML { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Copy_Btn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> fillSzvStajBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> copyToSzvKorrBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> copyToSzvStajDBtn { get; }

        public ODV1_ListViewModel(Window owner)
        {
            // A failure anywhere in setup is logged and swallowed. The view model is then returned
            // with whatever state had been set before the exception.
            try
            {
                _dialogService = new DialogService(); ;
                _mainWindow = owner;
                

                ODV1AddBtn = ReactiveCommand.Create(ODV1AddBtn_Click);
                ODV1EditBtn = ReactiveCommand.Create(ODV1EditBtn_Click);
                ODV1DelBtn = ReactiveCommand.Create(ODV1DelBtn_Click);
                printODV1Btn = ReactiveCommand.Create(printODV1Btn_Click);
                STAJ_Print = ReactiveCommand.Create(STAJ_Print_Click);
                STAJ_AddFrm = ReactiveCommand.Create(STAJ_AddFrm_Click);
                STAJ_EditFrm = ReactiveCommand.Create(STAJ_EditFrm_Click);
                STAJ_Del = ReactiveCommand.Create(STAJ_Del_Click);



                ISH_Print = ReactiveCommand.Create(ISH_Print_Click);
                ISH_AddFrm = ReactiveCommand.Create(ISH_AddFrm_Click);
                ISH_EditFrm = ReactiveCommand.Create(ISH_EditFrm_Click);
                ISH_Del = ReactiveCommand.Create(ISH_Del_Click);
                KORR_Print = ReactiveCommand.Create(KORR_Print_Click);
                KORR_AddFrm = ReactiveCommand.Create(KORR_AddFrm_Click);
                KORR_EditFrm = ReactiveCommand.Create(KORR_EditFrm_Click);
                KORR_Del = ReactiveCommand.Create(KORR_Del_Click);

                SplitInsur = ReactiveCommand.Create(SplitInsur_Click);
                CreateXML = ReactiveCommand.Create(CreateXML_Click);
                Copy_Btn = ReactiveCommand.Create(Copy_Btn_Click);
                fillSzvStajBtn = ReactiveCommand.Create(fillSzvStajBtn_Click);
                copyToSzvKorrBtn = ReactiveCommand.Create(copyToSzvKorrBtn_Click);
                copyToSzvStajDBtn = ReactiveCommand.Create(copyToSzvStajDBtn_Click);

                // The access check runs before any data is loaded, so the enable flags are already
                // correct when the lists first bind. HeaderChange clears the detail collections,
                // and preLoad then fills Grid.
                CheckAccessLevel();
                HeaderChange();
                preLoad();
                UpdateISHGrid();

                if (_mainWindow != null)
                {
                    // These names must match the DataGrid names declared in the window. A missing
                    // name yields null, and scrolling into view is then skipped.
                    grid = _mainWindow.FindControl<DataGrid>("Table1");
                    grid2 = _mainWindow.FindControl<DataGrid>("Table2");
                    grid3 = _mainWindow.FindControl<DataGrid>("Table3");
                    grid4 = _mainWindow.FindControl<DataGrid>("Table4");

                }

                // Deferred so it runs after construction and binding. It selects the last form;
                // through the SelectedFile setter, that synchronously refills the matching detail
                // collection. Each non-empty detail collection then gets its first row selected,
                // with the index set to match. For example, with 5 forms, SelectedFile becomes
                // Grid[4] and SelectedFileIndex becomes 4.
                Dispatcher.UIThread.InvokeAsync(() =>
           {
               if (Grid.Count() > 0)
               {
                   SelectedFile = Grid.Last();
                   SelectedFileIndex = Grid.IndexOf(SelectedFile);
               }
               if (StaffGrid_Col.Count() > 0)
               {
                   SelectedIDSZV_Staj = StaffGrid_Col.First();
                   SZV_Staj_Ind = StaffGrid_Col.IndexOf(SelectedIDSZV_Staj);
               }
               if (StajGrid_Col.Count() > 0)
               {
                   StajGrid_Col_Selected = StajGrid_Col.First();
                   StajGrid_Ind = StajGrid_Col.IndexOf(StajGrid_Col_Selected);
               }
               if (ZpGrid.Count() > 0)
               {
                   SelectedZpGrid = ZpGrid.First();
                   SelectedZpGrid_Ind = ZpGrid.IndexOf(SelectedZpGrid);
               }

           }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                // The log entry combines the type name, the method name and the exception message,
                // joined by underscores.
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Meant to be called by the view once the window is shown. With access denied, it awaits
        /// the warning box and only then closes the window. With access granted, it does nothing.
        /// </summary>
        public async void OnShown()
        {
            if (!_accessGranted)
            {
                await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание!", "Доступ запрещен!", "warning");
                _mainWindow.Close();
            }
        }

        private void CheckAccessLevel()
        {
            // The access level is looked up under the key "ODV1_List". Level 1 changes nothing.
            // Level 2 turns off adding, deleting, XML creation and copying. Level 3 denies access.
            // Any other value leaves every flag at its default of enabled and granted.
            var _accessLevel = Methods.checkUserAccessLevel("ODV1_List");
            switch (_accessLevel)
            {
                case 1:
                    break;
                case 2:
                    AddEnabled = false;
                    DelEnabled = false;
                    XmlEnabled = false;
                    CopyEnabled = false;
                    break;
                case 3:
                    _accessGranted = false;
                    break;
            }
        }

        private bool _addEnabled = true;
        /// <summary>
        /// Bound enable flag. ODV1AddBtn_Click also checks it, so the add action stays blocked even
        /// if a command fires while the button is disabled.
        /// </summary>
        public bool AddEnabled
        {
            get { return _addEnabled; }
            set
            {
                _addEnabled = value;
                OnPropertyChanged("AddEnabled");
            }
        }

        private bool _delEnabled = true;
        /// <summary>
        /// Bound enable flag, also checked at the start of ODV1DelBtn_Click.
        /// </summary>
        public bool DelEnabled
        {
            get { return _delEnabled; }
            set
            {
                _delEnabled = value;
                OnPropertyChanged("DelEnabled");
            }
        }

        private bool _xmlEnabled = true;
        /// <summary>
        /// Bound enable flag, also checked at the start of CreateXML_Click.
        /// </summary>
        public bool XmlEnabled
        {
            get { return _xmlEnabled; }
            set
            {
                _xmlEnabled = value;
                OnPropertyChanged("XmlEnabled");
            }
        }

        private bool _copyEnabled = true;
        /// <summary>
        /// Bound enable flag for the copy button. CheckAccessLevel sets it to false at level 2.
        /// </summary>
        public bool CopyEnabled
        {
            get { return _copyEnabled; }
            set
            {
                _copyEnabled = value;
                OnPropertyChanged("CopyEnabled");
            }
        }
        /// <summary>
        /// Копирование выбранной формы ОДВ-1 в форму ЕФС 2023
        /// </summary>
        public void Copy_Btn_Click()
        {
            // Builds a complete FormsEFS_2023 graph in memory from the selected form and inserts
            // it with a single SaveChanges call. Nothing is written until the whole graph is
            // built. The form itself is left unchanged. Conversion notes are gathered in messages
            // along the way.
            if (SelectedFile != null)
            {
                long odvID = this.SelectedFile.ID;

                

                // ThenInclude follows only one navigation path at a time. FormsSZV_STAJ_2017 is
                // therefore included twice: once to reach StajOsn and then StajLgot, and once to
                // reach Staff. Staff is needed for the name shown in each message.
                FormsODV_1_2017 fodv1 = db.FormsODV_1_2017.Include(x => x.FormsODV_1_5_2017).ThenInclude(x => x.FormsODV_1_5_2017_OUT).Include(x => x.FormsSZV_STAJ_2017).ThenInclude(x => x.StajOsn).ThenInclude(x => x.StajLgot).Include(x => x.FormsSZV_STAJ_2017).ThenInclude(x => x.Staff).FirstOrDefault(x => x.ID == odvID);

                if (fodv1 != null)
                {
                    // A form with no insurer ID, or with an ID of 0 or less, is skipped without
                    // any message.
                    if (fodv1.InsurerID != null && fodv1.InsurerID > 0)
                    {
                        // Holds one warning per conversion problem, and ends with either the
                        // success line or the error line. The number of entries decides which
                        // dialog is shown at the end.
                        List<string> messages = new List<string>();
                        FormsEFS_2023 fEfs = new FormsEFS_2023();
                        fEfs.InsurerID = fodv1.InsurerID.Value;
                        fEfs.DateFilling = fodv1.DateFilling;
                        fEfs.ConfirmDolgn = fodv1.ConfirmDolgn;
                        fEfs.ConfirmFirstName = fodv1.ConfirmFirstName;
                        fEfs.ConfirmLastName = fodv1.ConfirmLastName;
                        fEfs.ConfirmMiddleName = fodv1.ConfirmMiddleName;

                        foreach (var sz in fodv1.FormsSZV_STAJ_2017)
                        {
                            FormsSZV_STAJ_2023 szv = new FormsSZV_STAJ_2023();
                            // Used only as the bracketed prefix of the messages for this record.
                            string fio = String.Join(" ", sz.Staff.LastName, sz.Staff.FirstName, sz.Staff.MiddleName);
                            // TypeInfo 2 maps to Code 2. TypeInfo 1 maps to Code 3, with a
                            // warning. A null TypeInfo maps to Code 1, with a warning. Every other
                            // value, including 0, maps to Code 1 silently. For example, a record
                            // with TypeInfo 1 becomes Code 3 and adds one line to messages.
                            if (sz.TypeInfo == 2)
                            {
                                szv.Code = 2;
                            }
                            else if (sz.TypeInfo == 1)
                            {
                                messages.Add($"[{fio}] Некорректный тип сведений - дополняющая.Преобразован в корректирующий.");
                                szv.Code = 3;
                            }
                            else if (sz.TypeInfo == null)
                            {
                                messages.Add($"[{fio}] Отсутствует тип сведений.Преобразован в исходный.");
                                szv.Code = 1;
                            }
                            else
                            {
                                szv.Code = 1;
                            }

                            // The year is clamped to 2023 or later, with a warning when it is
                            // raised. A record for 2021 becomes 2023 and logs the message; a
                            // record for 2024 is kept as 2024.
                            if (sz.Year < 2023) { messages.Add($"[{fio}] Год не может быть раньше 2023. Преобразован в 2023."); }
                            szv.Year = sz.Year < 2023 ? (short)2023 : sz.Year;

                            // Only the foreign key is copied, so the new record points at the
                            // existing employee row rather than a copy of it.
                            szv.StaffID = sz.StaffID;
                            foreach (var sz_osn in sz.StajOsn)
                            {
                                FormsSZV_STAJ_2023_StajOsn szv_osn = new FormsSZV_STAJ_2023_StajOsn();
                                szv_osn.Number = sz_osn.Number;
                                // A missing begin date is reported but not filled in, so the new
                                // period keeps its default value, and the save is still attempted.
                                if (sz_osn.DateBegin == null)
                                {
                                    messages.Add($"[{fio}][Период №{sz_osn.Number}] Отсутствует Дата начала периода");
                                }
                                else if (sz_osn.DateBegin.Value.Year < 2023)
                                {
                                    messages.Add($"[{fio}][Период №{sz_osn.Number}] Дата начала периода не может быть раньше 2023. Преобразован в 2023 год.");
                                    // Only the year is replaced; month and day are kept, so
                                    // 15.03.2021 becomes 15.03.2023, but 29.02 becomes 28.02.2023.
                                    // The same rule applies to the end date below.
                                    szv_osn.DateBegin = sz_osn.DateBegin.Value.AddYears(2023 - sz_osn.DateBegin.Value.Year);
                                }
                                else
                                {
                                    szv_osn.DateBegin = sz_osn.DateBegin.Value;
                                }

                                // The end date follows the same three cases as the begin date:
                                // missing, raised to 2023, or copied unchanged.
                                if (sz_osn.DateEnd == null)
                                {
                                    messages.Add($"[{fio}][Период №{sz_osn.Number}] Отсутствует Дата окончания периода");
                                }
                                else if (sz_osn.DateEnd.Value.Year < 2023)
                                {
                                    messages.Add($"[{fio}][Период №{sz_osn.Number}] Дата окончания периода не может быть раньше 2023. Преобразован в 2023 год.");
                                    szv_osn.DateEnd = sz_osn.DateEnd.Value.AddYears(2023 - sz_osn.DateEnd.Value.Year);
                                }
                                else
                                {
                                    szv_osn.DateEnd = sz_osn.DateEnd.Value;
                                }

                                // Each privileged-condition row is copied field by field. Three
                                // fields change place. The old TerrUslKoef goes into
                                // TerrUslStavka, while TerrUslKoef is set to 0. Strah1Param and
                                // Strah2Param become Osn1Param and Osn2Param. UslDosrNazn3Param
                                // becomes UslDosrNaznStavka.
                                foreach (var sz_lgot in sz_osn.StajLgot)
                                {
                                    FormsSZV_STAJ_2023_StajLgot szv_lgot = new FormsSZV_STAJ_2023_StajLgot
                                    {
                                        Number = sz_lgot.Number,
                                        TerrUslID = sz_lgot.TerrUslID,
                                        TerrUslKoef = 0,
                                        TerrUslStavka = sz_lgot.TerrUslKoef,
                                        IschislStrahStajOsnID = sz_lgot.IschislStrahStajOsnID,
                                        IschislStrahStajDopID = sz_lgot.IschislStrahStajDopID,
                                        KodVred_OsnID = sz_lgot.KodVred_OsnID,
                                        KodVred_DopID = sz_lgot.KodVred_DopID,
                                        Osn1Param = sz_lgot.Strah1Param,
                                        Osn2Param = sz_lgot.Strah2Param,
                                        OsobUslTrudaID = sz_lgot.OsobUslTrudaID,
                                        UslDosrNaznID = sz_lgot.UslDosrNaznID,
                                        UslDosrNazn1Param = sz_lgot.UslDosrNazn1Param,
                                        UslDosrNazn2Param = sz_lgot.UslDosrNazn2Param,
                                        UslDosrNaznStavka = sz_lgot.UslDosrNazn3Param,
                                    };


                                    // Children are attached through navigation collections rather
                                    // than through IDs. EF then inserts them after their parents
                                    // and fills in the foreign keys when the graph is saved.
                                    szv_osn.FormsSZV_STAJ_2023_StajLgot.Add(szv_lgot);
                                }

                                szv.FormsSZV_STAJ_2023_StajOsn.Add(szv_osn);
                            }

                            fEfs.FormsSZV_STAJ_2023.Add(szv);
                        }
                        //ДНП
                        FormsDNP_2023 dnp = new FormsDNP_2023
                        {
                            Year = fodv1.Year,
                            Code = 1,
                            StaffCountShtat = (int)(fodv1.StaffCountOsobUslShtat ?? 0),
                            StaffCountFakt = (int)(fodv1.StaffCountOsobUslFakt ?? 0)
                        };
                        // The DNP part takes its Year from the form, always uses Code 1, and takes
                        // staff counts from nullable form fields. Null counts become 0 and are
                        // cast to int. Each FormsODV_1_5_2017 row becomes one OSN row, and each of
                        // its OUT rows becomes one OUT row.
                        foreach (var ods in fodv1.FormsODV_1_5_2017)
                        {
                            FormsDNP_2023_OSN odn = new FormsDNP_2023_OSN
                            {
                                Department = ods.Department,
                                Profession = ods.Profession,
                                VidRabotFakt = ods.VidRabotFakt,
                                DocsName = ods.DocsName,
                                StaffCountShtat = ods.StaffCountShtat ?? 0,
                                StaffCountFakt = ods.StaffCountFakt ?? 0,
                            };
                            foreach (var out_ods in ods.FormsODV_1_5_2017_OUT)
                            {
                                FormsDNP_2023_OUT odn_out = new FormsDNP_2023_OUT
                                {
                                    CodePosition = out_ods.CodePosition,
                                };

                                // A non-blank code is checked against the OsobUslTruda codes first
                                // and then against the UslDosrNazn codes, each with its own
                                // database query. The first table that contains it decides which
                                // field receives it. If neither table has the code, a message is
                                // added and both fields stay empty. The OUT row is still added in
                                // every case.
                                if (!string.IsNullOrWhiteSpace(out_ods.OsobUslTrudaCode))
                                {
                                    if (db.OsobUslTruda.Select(x => x.Code).Contains(out_ods.OsobUslTrudaCode))
                                    {
                                        odn_out.OsobUslTrudaCode = out_ods.OsobUslTrudaCode;
                                    }
                                    else if (db.UslDosrNazn.Select(x => x.Code).Contains(out_ods.OsobUslTrudaCode))
                                    {
                                        odn_out.UslDosrNazn = out_ods.OsobUslTrudaCode;
                                    }
                                    else
                                    {
                                        messages.Add($"[ДНП] Не удалось скопировать код особых условий труда/выслуги лет. Проверьте, что справочники синхронизированы.");
                                    }
                                }

                                odn.FormsDNP_2023_OUT.Add(odn_out);
                            }
                            dnp.FormsDNP_2023_OSN.Add(odn);

                        }

                        fEfs.FormsDNP_2023.Add(dnp);

                        // The whole graph goes in through one Add and one SaveChanges. On failure,
                        // the exception text replaces the success line as the last message.
                        try
                        {
                            db.FormsEFS_2023.Add(fEfs);
                            db.SaveChanges();
                            messages.Add("КОПИРОВАНИЕ ЗАВЕРШЕНО УСПЕШНО!");
                        }
                        catch (Exception ex)
                        {
                            messages.Add("Ошибка при копировании записи. " + ex.Message);
                        }

                        // A count of 1 means only the success or error line exists, so a plain box
                        // shows it. Any warnings push the count above 1, and the feedback dialog
                        // then receives the full joined text both as its message and as its
                        // feedback body.
                        if (messages.Count > 1)
                        {
                            _dialogService.ShowDialog_MessageBoxFrmFeedBack(_mainWindow, "Результат копирования", string.Join("\r\n", messages), "Ok", null, string.Join("\r\n", messages));
                        }
                        else
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Копирование", messages.First(), "Ok", null);
                        }
                    }
                }
            }
            else
            {
                // Reached only when no form is selected. A selected form that cannot be loaded, or
                // that has no insurer, shows nothing.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Нет данных для копирования", "Ok", null);
            }
        }

        private void preLoad()
        {
            // The four period tables are appended in a fixed order: the internal table limited to
            // years up to 2018, then the 2017 table, then 2010–2013, then 1996–2009. Lookups take
            // the first match, so a Year and Kvartal pair found in more than one table resolves to
            // the entry from the earlier table.
            foreach (var period in PU.Classes.Options.RaschetPeriodInternal.Where(x => x.Year <= 2018).OrderBy(x => x.Year))
            {
                avail_periods_all.Add(period);
            }
            foreach (var period in PU.Classes.Options.RaschetPeriodInternal2017.OrderBy(x => x.Year))
            {
                avail_periods_all.Add(period);
            }
            foreach (var period in PU.Classes.Options.RaschetPeriodInternal2010_2013.OrderBy(x => x.Year))
            {
                avail_periods_all.Add(period);
            }
            foreach (var period in PU.Classes.Options.RaschetPeriodInternal1996_2009.OrderBy(x => x.Year))
            {
                avail_periods_all.Add(period);
            }
            // A local context hides the field here, so the list reflects rows saved by the
            // dialogs' own contexts instead of entities cached by the long-lived one.
            pu6Entities db = new pu6Entities();
            // Grid is rebuilt with new Table1 objects. SelectedFile keeps pointing at an object
            // from the previous list until a caller selects a row again.
            Grid.Clear();
            List<FormsODV_1_2017> ctx = db.FormsODV_1_2017.Where(x => x.InsurerID == Options.InsID).ToList();
            if (ctx.Count() != 0)
            {
                foreach (FormsODV_1_2017 item in ctx)
                {
                    // TypeInfo 0, 1 and 2 get labels. Null, or any other value, shows an empty
                    // string.
                    string type = "";
                    if (item.TypeInfo != null)
                    {
                        switch (item.TypeInfo.Value)
                        {
                            case 0:
                                type = "Исходная";
                                break;
                            case 1:
                                type = "Корректирующая";
                                break;
                            case 2:
                                type = "Отменяющая";
                                break;
                        }
                    }
                    // TypeForm 1–4 get display labels. The raw number is also stored as a string
                    // in Table1.TypeForm, with "0" when it is null; the SelectedFile setter
                    // switches on that string.
                    string typeform = "";
                    if (item.TypeForm != null)
                    {
                        switch (item.TypeForm.Value)
                        {
                            case 1:
                                typeform = "СЗВ-СТАЖ";
                                break;
                            case 2:
                                typeform = "СЗВ-ИСХ";
                                break;
                            case 3:
                                typeform = "СЗВ-КОРР";
                                break;
                            case 4:
                                typeform = "ОДВ1";
                                break;
                        }
                    }
                    // Every column except ID is turned into a string here. DateFilling is
                    // formatted as dd.MM.yyyy, so 5 March 2018 shows as 05.03.2018.
                    Table1 Tab = new Table1
                    {
                        ID = item.ID,
                        Year = item.Year.ToString(),
                        Code = item.Code.ToString(),
                        TypeInfo = type,
                        TypeFormS = typeform,
                        TypeForm = item.TypeForm == null ? "0" : item.TypeForm.Value.ToString(),
                        StaffCount = item.StaffCount == null ? "0" : item.StaffCount.Value.ToString(),
                        DateFilling = item.DateFilling.ToString("dd.MM.yyyy"),
                    };
                    Grid.Add(Tab);
                }
            }
        }

        private void printODV1Btn_Click()
        {
            // Printing works on the selected form, reloaded with its FormsODV_1_4_2017 rows and
            // its FormsODV_1_5_2017 rows together with their OUT rows.
            if (SelectedFile == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для печати", "Ok", null);
                return;
            }
            FormsODV_1_2017 odv = db.FormsODV_1_2017.Include(x => x.FormsODV_1_4_2017)
                .Include(x => x.FormsODV_1_5_2017).ThenInclude(x => x.FormsODV_1_5_2017_OUT)
                .FirstOrDefault(x => x.ID == SelectedFile.ID);

            if (odv == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Не удалось загрузить данные из базы данных для печати формы", "Ok", null);
                return;
            }

            // The loaded form is stored in the shared static ODV_Stat.ODV2017 and is also passed
            // to the print model as ODV1_Data.
            Classes.ODV_Stat.ODV2017 = odv;

            // Unlike the three detail print methods, which pass a one-item list together with
            // TypeForm and haveODV = false, this prints the form itself with haveODV = true.
            ODV1_PrintViewModel odv1_printModel = new ODV1_PrintViewModel(_mainWindow)
            {
                ODV1_Data = odv,
                haveODV = true
            };

            odv1_printModel.createReport();
        }

        public void STAJ_Print_Click()
        {
            // The selected SZV_STAJ record is reloaded with its section-4 rows, its periods, their
            // privileged rows with TerrUsl, and Staff, then printed as TypeForm 1.
            if (SelectedIDSZV_Staj == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для печати", "Ok", null);
                return;
            }
            FormsSZV_STAJ_2017 odv = this.db.FormsSZV_STAJ_2017.Include(x => x.FormsSZV_STAJ_4_2017).Include(x => x.StajOsn).ThenInclude(x => x.StajLgot).ThenInclude(x => x.TerrUsl).Include(x => x.Staff).FirstOrDefault(x => x.ID == this.SelectedIDSZV_Staj.ID);
            if (odv == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для печати", "Ok", null);
                return;
            }
            ODV1_PrintViewModel odv1_printModel = new ODV1_PrintViewModel(_mainWindow)
            {
                SZV_STAJ_List = new List<FormsSZV_STAJ_2017>() { odv },
                TypeForm = 1,
                haveODV = false
            };
            odv1_printModel.createReport();
        }

        /// <summary>
        /// Callback after the add dialog closes. It refills StaffGrid_Col and selects the last row.
        /// The query has no ordering, so "last" is the last row the database returned.
        /// </summary>
        private void SelectRowAddStaj()
        {
            UpdateStajGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (StaffGrid_Col.Count() > 0)
                {
                    SelectedIDSZV_Staj = StaffGrid_Col.Last();
                    SZV_Staj_Ind = StaffGrid_Col.IndexOf(SelectedIDSZV_Staj);
                }

            }, DispatcherPriority.Normal);
        }
        public void STAJ_AddFrm_Click()
        {

            // The dialog receives no IDs directly. For an add, Transport.ID carries the parent
            // form's ID and FormsOptions.Action says "add", so both are set before the dialog
            // opens.
            if (SelectedFile != null)
            {
                FormsOptions.Action = "add";
                Transport.ID = this.SelectedFile.ID;
                _dialogService.ShowDialog_SZV_STAJ_Edit(_mainWindow, SelectRowAddStaj);
            }
        }

        /// <summary>
        /// Callback after the edit dialog. It refills StaffGrid_Col and then reselects the row at
        /// the same position, because the refill replaced every row object.
        /// </summary>
        private void SelectRowEditStaj(int index)
        {
            UpdateStajGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (StaffGrid_Col.Count() > 0)
                {
                    SelectedIDSZV_Staj = StaffGrid_Col[index];
                    SZV_Staj_Ind = index;
                }
            }, DispatcherPriority.Normal);
        }
        public void STAJ_EditFrm_Click()
        {
            // For an edit, Transport.ID carries the detail record's own ID rather than the form's.
            // The lambda reads SZV_Staj_Ind when the callback runs, not when the button is
            // clicked.
            if (SelectedIDSZV_Staj != null)
            {
                FormsOptions.Action = "edit";
                Transport.ID = SelectedIDSZV_Staj.ID;
                _dialogService.ShowDialog_SZV_STAJ_Edit(_mainWindow, () => { SelectRowEditStaj(SZV_Staj_Ind); });
            }
        }

        /// <summary>
        /// Async so it can await the Yes/No confirmation. Declining, or having nothing selected,
        /// returns before anything is touched.
        /// </summary>
        public async void STAJ_Del_Click()
        {
            if (SelectedIDSZV_Staj == null)
            {
                return;
            }
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "YesNo"))
            {
                return;
            }
            // The position is saved before the grid is rebuilt. Afterwards the selection moves to
            // the previous row. Deleting row 3 selects row 2; deleting row 0 selects the new row
            // 0. If no rows remain, the selection is left as it was.
            int index = SZV_Staj_Ind;
            try
            {
                FormsSZV_STAJ_2017 szvStaj = db.FormsSZV_STAJ_2017.FirstOrDefault(x => x.ID == SelectedIDSZV_Staj.ID);
                if (szvStaj != null)
                {
                    db.FormsSZV_STAJ_2017.Remove(szvStaj);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // An error is reported, but the grid is still refreshed and the reselection still
                // runs.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + ex.Message, "Ok", null);
            }
            UpdateStajGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (StaffGrid_Col.Count() > 0)
                {
                    SZV_Staj_Ind = (index - 1);
                    if (SZV_Staj_Ind < 0)
                    {
                        SZV_Staj_Ind = 0;
                    }
                    SelectedIDSZV_Staj = StaffGrid_Col[SZV_Staj_Ind];
                }
            }, DispatcherPriority.Normal);
        }

        private void UpdateStajGrid()
        {
            // Runs only when the selected form is of TypeForm "1". For any other form,
            // StaffGrid_Col is left as it is.
            if (SelectedFile != null && SelectedFile.TypeForm == "1")
            {
                pu6Entities db2 = new pu6Entities();
                StaffGrid_Col.Clear();
                foreach (FormsSZV_STAJ_2017 item in db2.FormsSZV_STAJ_2017.Include(x => x.Staff).Where(x => x.FormsODV_1_2017_ID == SelectedFile.ID).ToList())
                {
                    string type = "";
                    // The labels here differ from the form-level labels in preLoad: 0, 1 and 2 are
                    // shown differently, and null or any other value shows an empty string.
                    if (item.TypeInfo == 0)
                    {
                        type = "Исходная";
                    }
                    else if (item.TypeInfo.GetValueOrDefault() == 1)
                    {
                        type = "Дополняющая";
                    }
                    else if (item.TypeInfo.GetValueOrDefault() == 2)
                    {
                        type = "Назначение пенсии";
                    }
                    // The name is joined with two spaces before the middle name. InsurerID holds
                    // the result of Utils.ParseSNILS built from InsuranceNumber and ControlNumber,
                    // or an empty string when InsuranceNumber is empty.
                    TableStaj tempEL = new TableStaj
                    {
                        ID = item.ID,
                        ConfirmFIO = item.Staff.LastName + " " + item.Staff.FirstName + "  " + item.Staff.MiddleName,
                        InsurerID = (string.IsNullOrEmpty(item.Staff.InsuranceNumber) ? "" : Utils.ParseSNILS(item.Staff.InsuranceNumber, (short?)item.Staff.ControlNumber.Value)),
                        Year = item.Year,
                        TypeInfo = type,
                        DateFilling = item.DateFilling
                    };
                    StaffGrid_Col.Add(tempEL);
                }
            }
        }

        public void ISH_Print_Click()
        {
            // Same flow as STAJ_Print_Click, but for the selected SZV_ISH record. It includes
            // section-7 rows and section-4 rows with PlatCategory, and prints as TypeForm 2.
            if (StajGrid_Col_Selected == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для печати", "Ok", null);
                return;
            }
            FormsSZV_ISH_2017 szv_ish = db.FormsSZV_ISH_2017.Include(x => x.FormsSZV_ISH_7_2017).Include(x => x.FormsSZV_ISH_4_2017).ThenInclude(x => x.PlatCategory).Include(x => x.Staff).FirstOrDefault(x => x.ID == StajGrid_Col_Selected.ID);
            if (szv_ish == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для печати", "Ok", null);
                return;
            }
            ODV1_PrintViewModel odv1_printModel = new ODV1_PrintViewModel(_mainWindow)
            {
                SZV_ISH_List = new List<FormsSZV_ISH_2017>() { szv_ish },
                TypeForm = 2,
                haveODV = false
            };
            odv1_printModel.createReport();
        }
        private void UpdateISHGrid()
        {
            // Unlike UpdateStajGrid, this does not check TypeForm; it only needs a selected form.
            // It reads through a new context created inline.
            if (SelectedFile != null)
            {
                StajGrid_Col.Clear();
                foreach (FormsSZV_ISH_2017 item in new pu6Entities().FormsSZV_ISH_2017.Include(x => x.Staff).Where(x => x.FormsODV_1_2017_ID == SelectedFile.ID).ToList())
                {
                    // The record's Year and Code are matched to a period's Year and Kvartal. For
                    // example, Year 2017 and Code 3 with a matching entry show as "3 - " followed
                    // by that entry's Name; no match shows the fixed "not determined" text.
                    RaschetPeriodContainer period = avail_periods_all.FirstOrDefault(x => x.Year == item.Year && x.Kvartal == item.Code);
                    ODV1_ListViewModel.Table_ISH ev = new ODV1_ListViewModel.Table_ISH
                    {
                        ID = item.ID,
                        FIO = item.Staff.LastName + " " + item.Staff.FirstName + "  " + item.Staff.MiddleName,
                        Year = item.Year.ToString(),
                        SNILS = Utils.ParseSNILS(item.Staff.InsuranceNumber, item.Staff.ControlNumber),
                        Period = period != null ? (period.Kvartal.ToString() + " - " + period.Name) : "Период не определен",
                        DateFilling = item.DateFilling.ToString("dd.MM.yyyy")
                    };
                    StajGrid_Col.Add(ev);
                }
            }
        }

        private ObservableCollection<Table_KORR> _ZpGrid = new ObservableCollection<Table_KORR>();
        /// <summary>
        /// Holds the Table_KORR rows of the selected form. It is bound to the fourth grid, which
        /// grid4 scrolls.
        /// </summary>
        public ObservableCollection<Table_KORR> ZpGrid
        {
            get { return _ZpGrid; }
            set
            {
                _ZpGrid = value;
                OnPropertyChanged("ZpGrid");
            }
        }

        private Table_KORR _SelectedZpGrid;
        public Table_KORR SelectedZpGrid
        {
            get { return _SelectedZpGrid; }
            set
            {
                _SelectedZpGrid = value;
                OnPropertyChanged("SelectedZpGrid");
                // Scrolling is queued on the dispatcher so it runs after the grid has taken in the
                // new collection contents.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (SelectedZpGrid != null && grid4 != null)
                    {
                        grid4.ScrollIntoView(SelectedZpGrid, null);
                    }
                }, DispatcherPriority.Normal);
            }
        }
        private void UpdateKorrGrid()
        {
            // Each row is labelled by its own TypeInfo mapping: 0, 1 and 2 each get a label, and
            // null or other values show an empty string. Two period lookups are made, one for Year
            // and Code and one for YearKorr and CodeKorr.
            if (SelectedFile != null)
            {
                pu6Entities db2 = new pu6Entities();
                ZpGrid.Clear();
                foreach (FormsSZV_KORR_2017 item in (from x in db2.FormsSZV_KORR_2017.Include(x => x.Staff)
                                                     where x.FormsODV_1_2017_ID == SelectedFile.ID
                                                     select x).ToList())
                {
                    string type = "";
                    if (item.TypeInfo != null)
                    {
                        switch (item.TypeInfo.Value)
                        {
                            case 0:
                                type = "Корректирующая";
                                break;
                            case 1:
                                type = "Отменяющая";
                                break;
                            case 2:
                                type = "Особая";
                                break;
                        }
                    }
                    RaschetPeriodContainer period = avail_periods_all.FirstOrDefault(x => x.Year == item.Year && x.Kvartal == item.Code);
                    RaschetPeriodContainer period_korr = avail_periods_all.FirstOrDefault(x => x.Year == item.YearKorr && x.Kvartal == item.CodeKorr);
                    // The employee's name and SNILS are read through db2.Staff by StaffID, with
                    // one query per FirstOrDefault, rather than through the included Staff
                    // navigation. A null YearKorr shows as an empty string.
                    ODV1_ListViewModel.Table_KORR ev = new ODV1_ListViewModel.Table_KORR
                    {
                        ID = item.ID,
                        GridKorrFIO = db2.Staff.FirstOrDefault(x => x.ID == item.StaffID).LastName + " " + db2.Staff.FirstOrDefault(x => x.ID == item.StaffID).FirstName + " " + db2.Staff.FirstOrDefault(x => x.ID == item.StaffID).MiddleName,
                        GridKorrSNILS = Utils.ParseSNILS(db2.Staff.FirstOrDefault(x => x.ID == item.StaffID).InsuranceNumber, db2.Staff.FirstOrDefault(x => x.ID == item.StaffID).ControlNumber),
                        GridKorrTypeInfo = type,
                        GridKorrKorrYear = item.YearKorr == null ? "" : item.YearKorr.Value.ToString(),
                        GridKorrPeriod = period == null ? "Период не определен" : period.Kvartal.ToString() + " - " + period.Name,
                        GridKorrYear = item.Year.ToString(),
                        GridKorrKorPeriod = period_korr == null ? "Период не определен" : period_korr.Kvartal.ToString() + " - " + period_korr.Name,
                        GridKorrDateFilling = item.DateFilling.ToString("dd.MM.yyyy")
                    };
                    ZpGrid.Add(ev);
                }
            }
        }

        private string _InsurerText;
        public string InsurerText
        {
            get
            {
                return this._InsurerText;
            }
            set
            {
                this._InsurerText = value;
                this.OnPropertyChanged("InsurerText");
            }
        }

        /// <summary>
        /// Refreshes the insurer header text and empties all three detail collections. Grid itself
        /// is left for preLoad to rebuild.
        /// </summary>
        public void HeaderChange()
        {
            InsurerText = Methods.HeaderChange();
            StajGrid_Col.Clear();
            ZpGrid.Clear();
            StaffGrid_Col.Clear();
            
        }


        /// <summary>
        /// Callback from the insurer dialog. Options.InsID may have changed, so the header and the
        /// form list are both reloaded.
        /// </summary>
        public void After_SplitInsur_Click()
        {
            HeaderChange();
            preLoad();
        }

        /// <summary>
        /// Opens the insurer selection dialog, with After_SplitInsur_Click as its callback.
        /// </summary>
        public void SplitInsur_Click()
        {
            _dialogService.ShowDialog_InsurerFrm(_mainWindow, After_SplitInsur_Click);
        }

        private bool _Copy_Btn_Visible;
        /// <summary>
        /// Set to true only when a form of TypeForm "1" is selected, and to false for TypeForm "2",
        /// "3" and "4".
        /// </summary>
        public bool Copy_Btn_Visible
        {
            get
            {
                return this._Copy_Btn_Visible;
            }
            set
            {
                this._Copy_Btn_Visible = value;
                this.OnPropertyChanged("Copy_Btn_Visible");
            }
        }


        /// <summary>
        /// Mirrors SelectRowAddStaj for the SZV_ISH grid: refill, then select the last row the
        /// database returned.
        /// </summary>
        public void SelectRowAddIsh()
        {
            UpdateISHGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (StajGrid_Col.Count() > 0)
                {
                    StajGrid_Col_Selected = StajGrid_Col.Last();
                    StajGrid_Ind = StajGrid_Col.IndexOf(StajGrid_Col_Selected);
                }

            }, DispatcherPriority.Normal);
        }

        public void ISH_AddFrm_Click()
        {
            // As with the other adds, Transport.ID holds the parent form's ID and Action is "add".
            if (SelectedFile != null)
            {
                Transport.ID = SelectedFile.ID;
                FormsOptions.Action = "add";
                _dialogService.ShowDialog_SZV_ISH_Edit(_mainWindow, SelectRowAddIsh);
            }
        }
        /// <summary>
        /// Reselects the edited row by its position after the refill, as SelectRowEditStaj does.
        /// </summary>
        public void SelectRowEditIsh(int index)
        {
            UpdateISHGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (StajGrid_Col.Count() > 0)
                {
                    StajGrid_Col_Selected = StajGrid_Col[index];
                    StajGrid_Ind = index;
                }
            }, DispatcherPriority.Normal);
        }
        public void ISH_EditFrm_Click()
        {
            if (StajGrid_Col_Selected != null)
            {
                // Transport.ID holds the SZV_ISH record's ID. StajGrid_Ind is read when the
                // callback runs.
                Transport.ID = StajGrid_Col_Selected.ID;
                FormsOptions.Action = "edit";
                _dialogService.ShowDialog_SZV_ISH_Edit(_mainWindow, () => { SelectRowEditIsh(StajGrid_Ind); }); ;
            }
        }

        /// <summary>
        /// Same confirm, delete, refresh and step-back sequence as STAJ_Del_Click, applied to
        /// StajGrid_Col and StajGrid_Ind.
        /// </summary>
        public async void ISH_Del_Click()
        {
            if (StajGrid_Col_Selected == null)
            {
                return;
            }
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "YesNo"))
            {
                return;
            }
            int index = StajGrid_Ind;
            try
            {
                FormsSZV_ISH_2017 szvIsh = db.FormsSZV_ISH_2017.FirstOrDefault(x => x.ID == StajGrid_Col_Selected.ID);
                if (szvIsh != null)
                {
                    db.FormsSZV_ISH_2017.Remove(szvIsh);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + ex.Message, "Ok", null);
            }
            UpdateISHGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (StajGrid_Col.Count() > 0)
                {
                    StajGrid_Ind = (index - 1);
                    if (StajGrid_Ind < 0)
                    {
                        StajGrid_Ind = 0;
                    }
                    StajGrid_Col_Selected = StajGrid_Col[StajGrid_Ind];
                }
            }, DispatcherPriority.Normal);
        }
        public void KORR_Print_Click()
        {
            // Prints the selected SZV_KORR record, loaded with its section-5 and section-4 rows,
            // PlatCategory and Staff, as TypeForm 3.
            if (SelectedZpGrid == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для печати", "Ok", null);
                return;
            }
            FormsSZV_KORR_2017 korr = db.FormsSZV_KORR_2017.Include(x => x.FormsSZV_KORR_5_2017).Include(x => x.FormsSZV_KORR_4_2017).Include(x => x.PlatCategory).Include(x => x.Staff).FirstOrDefault(x => x.ID == this.SelectedZpGrid.ID);
            if (korr == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Нет данных для печати", "Ok", null);
                return;
            }
            ODV1_PrintViewModel odv1_printModel = new ODV1_PrintViewModel(_mainWindow)
            {
                SZV_KORR_List = new List<FormsSZV_KORR_2017>() { korr },
                TypeForm = 3,
                haveODV = false
            };
            odv1_printModel.createReport();
        }
        /// <summary>
        /// Mirrors the other add callbacks for ZpGrid.
        /// </summary>
        public void SelectRowAddKorr()
        {
            UpdateKorrGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ZpGrid.Count() > 0)
                {
                    SelectedZpGrid = ZpGrid.Last();
                    SelectedZpGrid_Ind = ZpGrid.IndexOf(SelectedZpGrid);
                }

            }, DispatcherPriority.Normal);
        }
        public void KORR_AddFrm_Click()
        {
            // Transport.ID holds the parent form's ID for the new SZV_KORR record.
            if (SelectedFile != null)
            {
                Transport.ID = SelectedFile.ID;
                FormsOptions.Action = "add";
                _dialogService.ShowDialog_SZV_KORR_Edit(_mainWindow, SelectRowAddKorr);
            }
        }

        /// <summary>
        /// Reselects by position in ZpGrid after UpdateKorrGrid replaces every row.
        /// </summary>
        public void SelectRowEditKorr(int index)
        {
            UpdateKorrGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ZpGrid.Count() > 0)
                {
                    SelectedZpGrid = ZpGrid[index];
                    SelectedZpGrid_Ind = index;
                }
            }, DispatcherPriority.Normal);
        }
        public void KORR_EditFrm_Click()
        {
            if (SelectedZpGrid != null)
            {
                // The callback reads SelectedZpGrid_Ind when it runs, after the edit dialog
                // finishes.
                Transport.ID = SelectedZpGrid.ID;
                FormsOptions.Action = "edit";
                _dialogService.ShowDialog_SZV_KORR_Edit(_mainWindow, () => { SelectRowEditKorr(SelectedZpGrid_Ind); });
            }
        }

        /// <summary>
        /// Same confirm, delete, refresh and step-back sequence as the other detail deletes,
        /// applied to ZpGrid.
        /// </summary>
        public async void KORR_Del_Click()
        {
            if (SelectedZpGrid == null)
            {
                return;
            }
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "YesNo"))
            {
                return;
            }
            int index = SelectedZpGrid_Ind;
            try
            {
                FormsSZV_KORR_2017 szvKorr = db.FormsSZV_KORR_2017.FirstOrDefault(x => x.ID == SelectedZpGrid.ID);
                if (szvKorr != null)
                {
                    db.FormsSZV_KORR_2017.Remove(szvKorr);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + ex.Message, "Ok", null);
            }
            UpdateKorrGrid();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (ZpGrid.Count() > 0)
                {
                    SelectedZpGrid_Ind = (index - 1);
                    if (SelectedZpGrid_Ind < 0)
                    {
                        SelectedZpGrid_Ind = 0;
                    }
                    SelectedZpGrid = ZpGrid[SelectedZpGrid_Ind];
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Callback after a new form is added. It rebuilds Grid and selects its last row, and that
        /// selection fills the matching detail grid through the SelectedFile setter.
        /// </summary>
        private void SelectedRowAdd1()
        {
            preLoad();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (Grid.Count() > 0)
                {
                    SelectedFile = Grid.Last();
                    SelectedFileIndex = Grid.IndexOf(SelectedFile);
                }

            }, DispatcherPriority.Normal);
        }

        public void ODV1AddBtn_Click()
        {
            // Adding needs both the access flag and a chosen insurer; with Options.InsID at 0,
            // nothing happens. No Transport.ID is set, since the new form has no parent.
            if (!AddEnabled) { return; }

            if (Options.InsID != 0)
            {
                FormsOptions.Action = "add";
                _dialogService.ShowDialog_ODV1_Edit(_mainWindow, SelectedRowAdd1);
            }
        }

        /// <summary>
        /// Callback after a form is edited. It selects the form at its old position, then the
        /// SZV_STAJ row at its old position. The SelectedFile setter also queues its own first-row
        /// selection.
        /// </summary>
        private void SelectedRowEdit1(int index, int index2)
        {
            preLoad();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (Grid.Count() > 0)
                {
                    SelectedFile = Grid[index];
                    SelectedFileIndex = index;
                    if (StaffGrid_Col.Count() > 0)
                    {
                        SelectedIDSZV_Staj = StaffGrid_Col[index2];
                        SZV_Staj_Ind = index2;
                    }
                }
            }, DispatcherPriority.Normal);
        }
        public void ODV1EditBtn_Click()
        {
            if (SelectedFile != null)
            {
                FormsOptions.Action = "edit";
                Transport.ID = SelectedFile.ID;
                // Both indices are read when the callback runs, after the edit dialog closes.
                _dialogService.ShowDialog_ODV1_Edit(_mainWindow, () => { SelectedRowEdit1(SelectedFileIndex, SZV_Staj_Ind); });
            }
        }

        public async void ODV1DelBtn_Click()
        {
            // The index is captured before the null check and the confirmation, and is used only
            // for the reselection afterwards.
            if (!DelEnabled) { return; }
            int index = SelectedFileIndex;

            if (SelectedFile == null) { return; }
            if (!await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание! Удаление записи.", "Вы уверены в том, что желаете удалить текущую запись", "YesNo")) { return; }

            try
            {
                long id = SelectedFile.ID;
                // The form is loaded with all five child collections so that each one can be
                // removed explicitly. All of the deletions then go to the database in one
                // SaveChanges, with the parent removed last.
                FormsODV_1_2017 odv1 = db.FormsODV_1_2017.Include(x => x.FormsODV_1_4_2017)
                    .Include(x => x.FormsODV_1_5_2017)
                    .Include(x => x.FormsSZV_ISH_2017)
                    .Include(x => x.FormsSZV_KORR_2017)
                    .Include(x => x.FormsSZV_STAJ_2017)
                    .FirstOrDefault(x => x.ID == id);

                if (odv1 != null)
                {
                    // ToList copies each navigation collection before any removal, so the
                    // collection being looped over is never modified while the loop runs.
                    odv1.FormsODV_1_4_2017.ToList().ForEach(o =>
                    {
                        db.FormsODV_1_4_2017.Remove(o);
                    });
                    odv1.FormsODV_1_5_2017.ToList().ForEach(o =>
                    {
                        db.FormsODV_1_5_2017.Remove(o);
                    });
                    odv1.FormsSZV_ISH_2017.ToList().ForEach(o =>
                    {
                        db.FormsSZV_ISH_2017.Remove(o);
                    });
                    odv1.FormsSZV_KORR_2017.ToList().ForEach(o =>
                    {
                        db.FormsSZV_KORR_2017.Remove(o);
                    });
                    odv1.FormsSZV_STAJ_2017.ToList().ForEach(o =>
                    {
                        db.FormsSZV_STAJ_2017.Remove(o);
                    });
                    db.FormsODV_1_2017.Remove(odv1);
                    db.SaveChanges();
                }
            }

            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При удалении записи произошла ошибка! Код ошибки: " + ex.Message, "Ok", null);
            }

            // Grid is rebuilt even after a failed delete. The queued block then steps back one
            // row, like the detail deletes. For example, deleting row 0 of three selects the new
            // row 0. Each non-empty detail collection is then reset to its first row.
            preLoad();

            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (Grid.Count() > 0)
                {
                    SelectedFileIndex = index - 1;
                    if (SelectedFileIndex < 0)
                    {
                        SelectedFileIndex = 0;
                    }
                    SelectedFile = Grid[SelectedFileIndex];
                    if (StaffGrid_Col.Count() > 0)
                    {
                        SelectedIDSZV_Staj = StaffGrid_Col.First();
                        SZV_Staj_Ind = StaffGrid_Col.IndexOf(SelectedIDSZV_Staj);
                    }
                    if (StajGrid_Col.Count() > 0)
                    {
                        StajGrid_Col_Selected = StajGrid_Col.First();
                        StajGrid_Ind = StajGrid_Col.IndexOf(StajGrid_Col_Selected);
                    }
                    if (ZpGrid.Count() > 0)
                    {
                        SelectedZpGrid = ZpGrid.First();
                        SelectedZpGrid_Ind = ZpGrid.IndexOf(SelectedZpGrid);
                    }
                }
            }, DispatcherPriority.Normal);
        }

        private void CreateXML_Click()
        {
            // Needs the XML flag, at least one form and a selected form. The form entity is
            // reloaded through the long-lived context and handed to the dialog.
            if (!XmlEnabled) { return; }


            if ((Grid.Count() > 0) && SelectedFile != null)
            {
                // The parse turns the ID into a string and back, so _id has the same value as
                // SelectedFile.ID.
                long _id = long.Parse(SelectedFile.ID.ToString());
                FormsODV_1_2017 odvFile = db.FormsODV_1_2017.FirstOrDefault(x => x.ID == _id);
                if (odvFile.TypeForm != null )
                {
                    // TypeForm picks which detail grid supplies the focused ID and the checked
                    // IDs: 1 uses StaffGrid_Col, 2 uses StajGrid_Col, and 3 uses ZpGrid. Any other
                    // value passes the existing currentStaffId and staffList_temp on unchanged.
                    switch (odvFile.TypeForm.Value)
                    {
                        case 1:
                            #region Блок СЗВ-СТАЖ
                            if (StaffGrid_Col.Count() > 0)
                            {
                                if (SelectedIDSZV_Staj != null)
                                {
                                    currentStaffId = long.Parse(SelectedIDSZV_Staj.ID.ToString());
                                }

                                List<long> chk = new List<long>();

                                // staffList_temp is replaced only when some rows are checked. For
                                // example, with rows 7 and 9 checked it becomes [7, 9]; with none
                                // checked it keeps its earlier value.
                                if (StaffGrid_Col.Any(x => x.checkGrid))
                                {
                                    foreach (TableStaj item in StaffGrid_Col.Where(x => x.checkGrid))
                                    {
                                        chk.Add(long.Parse(item.ID.ToString()));
                                    }

                                    staffList_temp = chk;
                                }

                            }
                            #endregion
                            break;
                        case 2:
                            #region Блок СЗВ-ИСХ
                            if (StajGrid_Col.Count() > 0)
                            {
                                if (StajGrid_Col_Selected != null)
                                {
                                    currentStaffId = long.Parse(StajGrid_Col_Selected.ID.ToString());
                                }

                                List<long> chk = new List<long>();

                                if (StajGrid_Col.Any(x => x.checkGrid2))
                                {
                                    foreach (ODV1_ListViewModel.Table_ISH item in StajGrid_Col.Where(x => x.checkGrid2))
                                    {
                                        chk.Add(long.Parse(item.ID.ToString()));
                                    }

                                    staffList_temp = chk;
                                }

                            }
                            #endregion
                            break;
                        case 3:
                            #region Блок СЗВ-КОРР
                            if (ZpGrid.Count() > 0)
                            {
                                if (SelectedZpGrid != null)
                                {
                                    currentStaffId = long.Parse(SelectedZpGrid.ID.ToString());
                                }

                                List<long> chk = new List<long>();

                                if (ZpGrid.Any(x => x.checkGrid3))
                                {
                                    foreach (ODV1_ListViewModel.Table_KORR item in ZpGrid.Where(x => x.checkGrid3))
                                    {
                                        chk.Add(long.Parse(item.ID.ToString()));
                                    }

                                    staffList_temp = chk;
                                }

                            }
                            #endregion
                            break;
                        default:

                            break;
                    }
                }



                _dialogService.ShowDialog_ODV1_CreateXML(_mainWindow, null, odvFile, currentStaffId, staffList_temp);

            }
        }

        public void fillSzvStajBtn_Click()
        {
            // Opens the dialog that fills SZV_STAJ records for the selected form. Afterwards a
            // fresh context replaces db, so later reads through it see the new rows, and the form
            // list is rebuilt.
            if (SelectedFile == null) { return; }

            Transport.ID = SelectedFile.ID;
            _dialogService.ShowDialog_SZV_STAJ_FillStaff(_mainWindow, () =>
            {
                db = new pu6Entities();
                preLoad();
            });
        }

        public void copyToSzvKorrBtn_Click()
        {
            // Needs both a selected form and a selected SZV_STAJ row. The checked-row list is
            // rebuilt on every call and may be empty. The focused row's ID goes in separately, as
            // currentStaffId.
            if (SelectedFile == null || SelectedIDSZV_Staj == null) { return; }

            Transport.ID = SelectedFile.ID;
            currentStaffId = SelectedIDSZV_Staj.ID;
            staffList_temp = (from s in StaffGrid_Col where s.checkGrid select s.ID).ToList<long>();
            _dialogService.ShowDialog_SZV_STAJ_CreateSZVKORR(_mainWindow, () =>
            {
                db = new pu6Entities();
                preLoad();
            }, currentStaffId, staffList_temp);
        }

        public void copyToSzvStajDBtn_Click()
        {
            // Same inputs and the same refresh-afterwards pattern as copyToSzvKorrBtn_Click, but
            // opens the SZV_STAJ_D creation dialog instead.
            if (SelectedFile == null || SelectedIDSZV_Staj == null) { return; }

            Transport.ID = SelectedFile.ID;
            currentStaffId = SelectedIDSZV_Staj.ID;
            staffList_temp = (from s in StaffGrid_Col where s.checkGrid select s.ID).ToList<long>();
            _dialogService.ShowDialog_SZV_STAJ_CreateSZVSTAJD(_mainWindow, () =>
            {
                db = new pu6Entities();
                preLoad();
            }, currentStaffId, staffList_temp);
        }
        #region ModelClasses
        /// <summary>
        /// Display row for the master grid. Every field except ID is preformatted text. TypeForm
        /// holds the raw number as a string, and the SelectedFile setter switches on it.
        /// </summary>
        public class Table1
        {
            public long ID { get; set; }
            public string Year { get; set; }
            public string Code { get; set; }
            public string TypeInfo { get; set; }
            public string TypeFormS { get; set; }
            public string TypeForm { get; set; }
            public string StaffCount { get; set; }
            public string DateFilling { get; set; }
        }

        //СЗВСТАЖ
        public class TableStaj
        {
            /// <summary>
            /// Bound to the row checkbox. CreateXML_Click and both copy-to buttons read it to build
            /// staffList_temp.
            /// </summary>
            public bool checkGrid { get; set; }
            public long ID { get; set; }
            public string ConfirmFIO { get; set; }
            public string InsurerID { get; set; }
            /// <summary>
            /// Year and DateFilling stay typed here, so the view formats them. The other two detail
            /// row types carry them as preformatted strings.
            /// </summary>
            public short Year { get; set; }
            public string TypeInfo { get; set; }
            public DateTime DateFilling { get; set; }
        }

        //СЗВ-ИСХ
        public class Table_ISH
        {
            /// <summary>
            /// Checkbox flag for SZV_ISH rows, read by CreateXML_Click when the form's TypeForm is
            /// 2.
            /// </summary>
            public bool checkGrid2 { get; set; }
            public long ID { get; set; }
            public string FIO { get; set; }
            public string SNILS { get; set; }
            public string Year { get; set; }
            public string Period { get; set; }
            public string DateFilling { get; set; }
        }

        //СЗВ-КОРР
        public class Table_KORR
        {
            /// <summary>
            /// Checkbox flag for SZV_KORR rows, read by CreateXML_Click when the form's TypeForm is
            /// 3.
            /// </summary>
            public bool checkGrid3 { get; set; }
            public long ID { get; set; }
            public string GridKorrFIO { get; set; }
            public string GridKorrSNILS { get; set; }
            public string GridKorrTypeInfo { get; set; }
            public string GridKorrYear { get; set; }
            public string GridKorrPeriod { get; set; }
            public string GridKorrKorrYear { get; set; }
            public string GridKorrKorPeriod { get; set; }
            public string GridKorrDateFilling { get; set; }
        }
        #endregion

        #region Property
        /// <summary>
        /// Tab index chosen by the SelectedFile setter: 0 for TypeForm "1", 1 for "2" and 2 for
        /// "3". For "4" or any other value it is left unchanged.
        /// </summary>
        private int _SelectTabel2;
        public int SelectTabel2
        {
            get { return _SelectTabel2; }
            set
            {
                _SelectTabel2 = value;
                OnPropertyChanged("SelectTabel2");
            }
        }

        private bool _Button1E = true;
        /// <summary>
        /// Enable flags for each detail section's buttons. The setter turns on exactly one of them
        /// for TypeForm "1" to "3", and turns all of them off for "4".
        /// </summary>
        public bool Button1E
        {
            get { return _Button1E; }
            set
            {
                _Button1E = value;
                OnPropertyChanged("Button1E");
            }
        }

        private bool _Button2E = true;
        public bool Button2E
        {
            get { return _Button2E; }
            set
            {
                _Button2E = value;
                OnPropertyChanged("Button2E");
            }
        }

        private bool _Button3E = true;
        public bool Button3E
        {
            get { return _Button3E; }
            set
            {
                _Button3E = value;
                OnPropertyChanged("Button3E");
            }
        }

        private bool _TE1 = true;
        /// <summary>
        /// Enable flags for the detail tables themselves. They follow the same pattern as Button1E
        /// to Button3E.
        /// </summary>
        public bool TE1
        {
            get { return _TE1; }
            set
            {
                _TE1 = value;
                OnPropertyChanged("TE1");
            }
        }

        private bool _TE2 = true;
        public bool TE2
        {
            get { return _TE2; }
            set
            {
                _TE2 = value;
                OnPropertyChanged("TE2");
            }
        }

        private bool _TE3 = true;
        public bool TE3
        {
            get { return _TE3; }
            set
            {
                _TE3 = value;
                OnPropertyChanged("TE3");
            }
        }

        private Table1 _SelectedFile;
        public Table1 SelectedFile
        {
            get { return _SelectedFile; }
            // Every selection change of the master grid passes through here. TypeForm "1", "2" or
            // "3" refills only that form's detail collection and queues the selection of its first
            // row. TypeForm "4" clears all three collections. Any other value, including "0" for a
            // null TypeForm, leaves the flags and collections as they were.
            set
            {
                _SelectedFile = value;
                OnPropertyChanged("SelectedFile");

                if (SelectedFile != null)
                {
                    switch (SelectedFile.TypeForm)
                    {
                        case "1":
                            TE1 = true;
                            TE2 = false;
                            TE3 = false;

                            Button1E = true;
                            Button2E = false;
                            Button3E = false;
                            Copy_Btn_Visible = true;
                            SelectTabel2 = 0;
                            // The refill is synchronous, so the queued block below already sees
                            // the new rows.
                            UpdateStajGrid();
                            Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                if (StaffGrid_Col.Count() > 0)
                                {
                                    SelectedIDSZV_Staj = StaffGrid_Col.First();
                                    SZV_Staj_Ind = StaffGrid_Col.IndexOf(SelectedIDSZV_Staj);
                                }

                            }, DispatcherPriority.Normal);
                            break;

                        case "2":
                            TE1 = false;
                            TE2 = true;
                            TE3 = false;

                            Button1E = false;
                            Button2E = true;
                            Button3E = false;
                            SelectTabel2 = 1;
                            Copy_Btn_Visible = false;
                            UpdateISHGrid();
                            Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                if (StajGrid_Col.Count() > 0)
                                {
                                    StajGrid_Col_Selected = StajGrid_Col.First();
                                    StajGrid_Ind = StajGrid_Col.IndexOf(StajGrid_Col_Selected);
                                }

                            }, DispatcherPriority.Normal);
                            break;

                        case "3":
                            TE1 = false;
                            TE2 = false;
                            TE3 = true;

                            Button1E = false;
                            Button2E = false;
                            Button3E = true;
                            SelectTabel2 = 2;
                            Copy_Btn_Visible = false;
                            UpdateKorrGrid();
                            Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                if (ZpGrid.Count() > 0)
                                {
                                    SelectedZpGrid = ZpGrid.First();
                                    SelectedZpGrid_Ind = ZpGrid.IndexOf(SelectedZpGrid);
                                }

                            }, DispatcherPriority.Normal);
                            break;

                        case "4":
                            TE1 = false;
                            TE2 = false;
                            TE3 = false;

                            Button1E = false;
                            Button2E = false;
                            Button3E = false;
                            Copy_Btn_Visible = false;
                            StaffGrid_Col.Clear();
                            StajGrid_Col.Clear();
                            ZpGrid.Clear();
                            break;

                        default:

                            
                            break;
                    }
                    // Scrolling the master grid is queued so it runs after the detail updates
                    // above. It is skipped when the grid control was not found.
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (SelectedFile != null && grid != null)
                        {
                            grid.ScrollIntoView(SelectedFile, null);
                        }
                    }, DispatcherPriority.Normal);
                }
            }
        }


        private ObservableCollection<Table1> _Grid = new ObservableCollection<Table1>();
        /// <summary>
        /// Master list of forms, rebuilt by preLoad and bound to the first grid.
        /// </summary>
        public ObservableCollection<Table1> Grid
        {
            get { return _Grid; }
            set
            {
                _Grid = value;
                OnPropertyChanged("Grid");
            }
        }

        private int _SelectedFileIndex;
        /// <summary>
        /// Kept in step with SelectedFile by hand in the add, edit and delete flows. The delete and
        /// edit callbacks use it as a position in Grid.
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

        private int _StajGrid_Ind;
        /// <summary>
        /// Position of StajGrid_Col_Selected within StajGrid_Col, which holds the SZV_ISH rows.
        /// </summary>
        public int StajGrid_Ind
        {
            get { return _StajGrid_Ind; }
            set
            {
                _StajGrid_Ind = value;
                OnPropertyChanged("StajGrid_Ind");
            }
        }

        private int _SelectedZpGrid_Ind;
        /// <summary>
        /// Position of SelectedZpGrid within ZpGrid, used to reselect or step back after a refresh.
        /// </summary>
        public int SelectedZpGrid_Ind
        {
            get { return _SelectedZpGrid_Ind; }
            set
            {
                _SelectedZpGrid_Ind = value;
                OnPropertyChanged("SelectedZpGrid_Ind");
            }
        }

        private ObservableCollection<Table_ISH> _StajGrid_Col = new ObservableCollection<Table_ISH>();
        /// <summary>
        /// Holds the Table_ISH rows of the selected form and is scrolled through grid3.
        /// </summary>
        public ObservableCollection<Table_ISH> StajGrid_Col
        {
            get { return _StajGrid_Col; }
            set
            {
                _StajGrid_Col = value;
                OnPropertyChanged("StajGrid_Col");
            }
        }

        private Table_ISH _StajGrid_Col_Selected;
        public Table_ISH StajGrid_Col_Selected
        {
            get { return _StajGrid_Col_Selected; }
            set
            {
                _StajGrid_Col_Selected = value;
                OnPropertyChanged("StajGrid_Col_Selected");
                // Queued so the scroll happens after any pending change to the collection.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (StajGrid_Col_Selected != null && grid3 != null)
                    {
                        grid3.ScrollIntoView(StajGrid_Col_Selected, null);
                    }
                }, DispatcherPriority.Normal);
            }
        }

        private ObservableCollection<TableStaj> _StaffGrid_Col = new ObservableCollection<TableStaj>();
        /// <summary>
        /// Holds the TableStaj rows of the selected form and is scrolled through grid2.
        /// </summary>
        public ObservableCollection<TableStaj> StaffGrid_Col
        {
            get { return _StaffGrid_Col; }
            set
            {
                _StaffGrid_Col = value;
                OnPropertyChanged("StaffGrid_Col");
            }
        }

        /// <summary>
        /// Starts as a blank TableStaj with ID 0 rather than as null, until a real row is selected.
        /// </summary>
        private TableStaj _SelectedIDSZV_Staj = new TableStaj();
        public TableStaj SelectedIDSZV_Staj
        {
            get { return _SelectedIDSZV_Staj; }
            set
            {
                _SelectedIDSZV_Staj = value;
                OnPropertyChanged("SelectedIDSZV_Staj");
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    if (SelectedIDSZV_Staj != null && grid2 != null)
                    {
                        grid2.ScrollIntoView(SelectedIDSZV_Staj, null);
                    }
                }, DispatcherPriority.Normal);
            }
        }

        private int _SZV_Staj_Ind;
        /// <summary>
        /// Position of SelectedIDSZV_Staj within StaffGrid_Col. The edit callbacks for both the
        /// form and SZV_STAJ read it when they run.
        /// </summary>
        public int SZV_Staj_Ind
        {
            get { return _SZV_Staj_Ind; }
            set
            {
                _SZV_Staj_Ind = value;
                OnPropertyChanged("SZV_Staj_Ind");
            }
        }
        #endregion
    }
}
