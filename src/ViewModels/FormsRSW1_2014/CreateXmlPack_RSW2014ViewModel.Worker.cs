/*
 * Drives one pack-forming run for this form. It checks the user's choices, prepares shared lists
 * and lookup data on the calling thread, then hands the work to a BackgroundWorker whose DoWork
 * handler is createPacks. Work code reports back through bw via updateProgressBar and bwCancel,
 * which post UI changes to the Avalonia UI thread. When the run completes, the buttons are
 * re-enabled, db is replaced with a new context, and if noErrors is still set the packs view
 * opens.
 */
using Avalonia.Threading;
using DynamicData;
using PU.Classes;
using PU.Models;
using PU.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using Avalonia.Controls;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class CreateXmlPack_RSW2014ViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Keeps the section 2–5 option and the RSW forms tab in step with includeRSW2014_1, so
        /// neither is usable unless combined RSW-1 forming is selected.
        /// </summary>
        private void includeRSW2014_1_Changed()
        {
            IsCreateRazd_2_5Enabled = includeRSW2014_1;
            IsRSWFormsTabEnabled = includeRSW2014_1;
        }

        private void closeBtn_Click()
        {
            CloseAction?.Invoke();
        }

        private void startBtn_Click()
        {
            // Every result and staff list gets a new instance on each click, so data from an
            // earlier run does not carry over. This happens before validation, so the lists are
            // cleared even when a check below returns early.
            rsw61List = new List<FormsRSW2014_1_Razd_6_1>();
            szv64List = new List<FormsSZV_6_4>();
            szv6List = new List<FormsSZV_6>();
            rsw61List_part = new List<List<FormsRSW2014_1_Razd_6_1>>();
            szv64List_part = new List<List<FormsSZV_6_4>>();
            szv61List_part = new List<List<FormsSZV_6>>();
            szv62List_part = new List<List<FormsSZV_6>>();
            korrPeriods = new List<RaschetPeriodContainer>();
            stajOsn_list = new List<StajOsn>();
            stajLgot_list = new List<StajLgot>();
            razd64_list = new List<FormsRSW2014_1_Razd_6_4>();
            razd66_list = new List<FormsRSW2014_1_Razd_6_6>();
            razd67_list = new List<FormsRSW2014_1_Razd_6_7>();
            StaffList_All_Ishod = new List<Staff>();
            // Any type index above 0 needs corrective periods. Only checked grid rows are copied
            // into korrPeriods as Year/Kvartal pairs. An empty grid or a grid with nothing checked
            // shows the same warning and stops.
            if (TypeInfoDDL_Ind > 0)
            {
                if (KorrPerGrid.Count > 0)
                {
                    if (KorrPerGrid.Any(x => x.CheckBox == true))
                    {
                        foreach (KorrPeriodGridItem a in KorrPerGrid.Where(x => x.CheckBox == true))
                        {
                            korrPeriods.Add(new RaschetPeriodContainer
                            {
                                Year = a.Year,
                                Kvartal = a.Kvartal
                            });
                        }
                    }
                    else
                    {
                        _dialogService.ShowDialog_MessageBox(
                            owner: _mainWindow,
                            title: "Внимание",
                            mainform: "Вы выбрали Тип сведений " + TypeInfoDDL_Text + ". Надо выбрать корректируемые периоды!",
                            type: "Ok"
                        );
                        return;
                    }
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(
                        owner: _mainWindow,
                        title: "Внимание",
                        mainform: "Вы выбрали Тип сведений " + TypeInfoDDL_Text + ". Надо выбрать корректируемые периоды!",
                        type: "Ok"
                    );
                    return;
                }
            }

            // Index 2 needs a non-empty staffList_temp, and index 1 needs a non-zero
            // currentStaffId. Any other index passes without a staff check.
            if ((switchStaffListDDL_Ind == 2 && staffList_temp == null) ||
                (switchStaffListDDL_Ind == 2 && staffList_temp != null && staffList_temp.Count <= 0) ||
                (switchStaffListDDL_Ind == 1 && currentStaffId == 0))
            {
                _dialogService.ShowDialog_MessageBox(
                    owner: _mainWindow,
                    title: "Внимание",
                    mainform: "Пустой список сотрудников для формирования! Необходимо выбрать сотрудников!",
                    type: "Ok"
                );
                return;
            }

            // Combined forming with an empty RSW forms grid is allowed only after a Yes/No prompt.
            // The answer is read from the static MessageOptions.Choise after the dialog call
            // returns.
            if (includeRSW2014_1 && RSWFormsGrid.Count <= 0)
            {
                _dialogService.ShowDialog_MessageBox(
                    owner: _mainWindow,
                    title: "Внимание!",
                    mainform: "Вы выбрали режим совместного формирования пачек Инд.сведений с формой РСВ-1.\r\nУ вас не выбрана ни одна форма РСВ-1!\r\nПачки будут сформированы без формы РСВ-1.\r\nПродолжить?",
                    type: "YesNo"
                );
                if (PU.Classes.MessageOptions.Choise)
                {
                    try
                    {
                        // This try covers only setup and launch on the calling thread. An
                        // exception thrown inside DoWork is caught by BackgroundWorker and does
                        // not reach this catch.
                        createPacksStartBW();
                        return;
                    }
                    catch (Exception e)
                    {
                        _dialogService.ShowDialog_MessageBox(
                            owner: _mainWindow,
                            title: "Ошибка",
                            mainform: "Во время формирования пачек произошла ошибка. Код ошибки: " + e.InnerException,
                            type: "Ok"
                        );
                    }
                }
                else
                {
                    return;
                }

            }
            else
            {
                try
                {
                    createPacksStartBW();
                    return;
                }
                catch (Exception e)
                {
                    _dialogService.ShowDialog_MessageBox(
                        owner: _mainWindow,
                        title: "Ошибка",
                        mainform: "Во время формирования пачек произошла ошибка. Код ошибки: " + e.InnerException,
                        type: "Ok"
                    );
                }
            }
        }

        /// <summary>
        /// Runs for each ReportProgress call and posts the percentage to the UI thread before
        /// setting the bound MainProgressBar.
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                MainProgressBar = e.ProgressPercentage;
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Flags are reset and the buttons are disabled before the worker starts, so a second run
        /// cannot begin while one is active. Payer categories, staj lists and labour-condition
        /// ratings are loaded here on the calling thread, and the worker then reads these preloaded
        /// lists.
        /// </summary>
        private void createPacksStartBW()
        {
            noErrors = true;
            cancel_work = false;
            IsViewPacksEnabled = false;
            IsStartEnabled = false;
            IsCloseEnabled = false;
            PlatCatList = db.PlatCategory.Where(x => x.PlatCategoryRaschPerID == 4).ToList();
            loadStajLists();
            SpecOcenkaUslTruda_list = db.SpecOcenkaUslTruda.ToList();
            bw = new BackgroundWorker();
            bw.DoWork += createPacks;
            bw.ProgressChanged += bw_ProgressChanged;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
            bw.WorkerSupportsCancellation = true;
            bw.WorkerReportsProgress = true;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Success is judged only by noErrors, which bwCancel clears. The event args are not
        /// examined. A new context replaces db after every run, whether or not it succeeded.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            db = new pu6Entities();
            IsViewPacksEnabled = true;
            IsStartEnabled = true;
            IsCloseEnabled = true;
            if (noErrors)
            {
                _dialogService.ShowDialog_MessageBox(
                    owner: _mainWindow,
                    title: "Внимание",
                    mainform: "Пачки сформированы",
                    type: "Ok"
                );
                viewPacks_Click();
            }
        }

        /// <summary>
        /// When cancel_work is already set, the error dialog is skipped. The progress reset, the
        /// label reset, clearing noErrors and the cancel request still happen.
        /// </summary>
        private void bwCancel(string caption, string errMess)
        {
            if (!cancel_work)
            {
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    _dialogService.ShowDialog_MessageBox(
                        owner: _mainWindow,
                        title: caption,
                        mainform: errMess,
                        type: "Ok"
                    );
                }, DispatcherPriority.Normal);
            }
            bw.ReportProgress(0, "0");
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                TitleLabel = "Текущая операция";
            }, DispatcherPriority.Normal);
            noErrors = false;
            // CancelAsync only sets CancellationPending, so the DoWork code must check that flag
            // for the run to stop.
            bw.CancelAsync();
        }

        private void updateProgressBar(int current, int count)
        {
            // The decimal cast keeps the fraction. For example, current 3 of count 8 gives 37.5,
            // which Math.Round turns into 38 (to even), and 1 of 8 gives 12.5, which rounds to 12.
            // A count of 0 throws DivideByZeroException.
            int progressPercentage = (int)Math.Round((decimal)current / count * 100, 0);
            // The current item number goes along as the user state string, but bw_ProgressChanged
            // reads only the percentage.
            bw.ReportProgress(progressPercentage, current.ToString());
        }
    }
}
