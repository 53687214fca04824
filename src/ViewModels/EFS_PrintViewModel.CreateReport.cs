/*
 * Builds a single PDF from the stored report entry in EFS_Print_static.EFS_Data and then shows it
 * to the user. It reads the personnel event, service-length, salary, contribution-payment and OSS
 * rows tied to that entry from the database context db. It checks that the insurer and OSS data
 * are complete, and any failed check shows a message and stops before a file is written. It then
 * builds report parts and adds their pages, in a fixed order, to one XtraReport. That report is
 * exported to a temp folder, and the file is opened by the shell or an in-app viewer depending on
 * the OS.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using Avalonia.Controls;
using System.IO.Compression;
using System.ComponentModel;
using Avalonia;
using Avalonia.Platform;
using Avalonia.Media.Imaging;
using System.Drawing.Printing;
using DevExpress.XtraReports.Native;
using DevExpress.XtraReports.Parameters;
using Microsoft.EntityFrameworkCore;
using System.Data;
using Microsoft.Extensions.Logging;
using Avalonia.Threading;
using DevExpress.XtraPrinting;




namespace PU.ViewModels
{
    public partial class EFS_PrintViewModel : ViewModelBase, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Runs as async void, so the caller cannot await it or see its exceptions. Any failure is
        /// caught below and only logged.
        /// </summary>
        public async void createReport(Avalonia.Controls.Window _mainwindow)
        {
            try
            {
                // A fresh dialog service is made on each call. Every warning, error and viewer
                // below goes through it, with the passed window as owner.
                _dialogService = new DialogService();
                var _mainWindow = _mainwindow;
                // The insurer is taken from Options.InsID, not from the entry itself. The
                // OrgTypeID, OKFS and OKOGU checks below read this loaded object.
                EFS_Data = EFS_Print_static.EFS_Data;
                EFS_Data.Insurer = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);
                string pathtemp = "";

                // The temp path is set only on Windows and Linux; both branches give
                // BaseDirectory/Temp/Reports.
                if (OperatingSystem.IsWindows())
                        pathtemp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");
                else if (OperatingSystem.IsLinux())
                        pathtemp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports");

                // Rep_Book only collects pages from the part reports. The using block disposes it
                // on every exit, including the early returns after failed checks.
                using (XtraReport Rep_Book = new XtraReport())
                {
                    ins = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);

                    // regNum is stored in a field for the report builders, which are called later
                    // without it as an argument.
                    regNum = Utils.ParseRegNum(ins.RegNum);

                    if (EFS_Data != null)
                    {
                        // All navigation data the report parts read is loaded eagerly here, and
                        // each list is sorted by last, first and middle name. The Include chains
                        // control which related objects are filled in; an object left out would be
                        // null when the parts read it.
                        SZV_TD_2020_List = db.FormsSZV_TD_2020_Staff.Where(x => x.FormsEFS_2023_ID == EFS_Data.ID)
                       .Include(x => x.FormsSZV_TD_2020)
                       .Include(x => x.Staff)
                       .ThenInclude(x => x.Department)
                       .Include(x => x.Staff)
                       .ThenInclude(x => x.DictionaryStatusZL)
                       .Include(x => x.FormsEFS_2023)
                       .Include(x => x.FormsSZV_TD_2020_Staff_AnnuledEvents)
                       .Include(x => x.FormsSZV_TD_2020_Staff_Events)
                       .ThenInclude(x => x.FormsSZV_TD_2020_TypesOfEvents)
                       .Include(x => x.FormsSZV_TD_2020_Staff_Events)
                       .ThenInclude(x => x.DictionaryReasonFired)
                       .Include(x => x.FormsSZV_TD_2020_Staff_Events)
                       .ThenInclude(x => x.DictionaryGPH)
                       .Include(x => x.Staff)
                       .ThenInclude(x => x.Countries)
                       .OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName).ThenBy(x => x.Staff.MiddleName).ToList();

                        STAJ_LIST = db.FormsSZV_STAJ_2023.Where(x => x.FormsEFS_2023_ID == EFS_Data.ID)
                      .Include(x => x.FormsSZV_STAJ_2023_StajOsn)
                      .ThenInclude(x => x.FormsSZV_STAJ_2023_StajLgot)
                      .ThenInclude(x => x.TerrUsl)
                      .Include(x => x.FormsSZV_STAJ_2023_StajOsn)
                      .ThenInclude(x => x.FormsSZV_STAJ_2023_StajLgot)
                      .ThenInclude(x => x.IschislStrahStajDop)
                      .Include(x => x.FormsSZV_STAJ_2023_StajOsn)
                      .ThenInclude(x => x.FormsSZV_STAJ_2023_StajLgot)
                      .ThenInclude(x => x.SpecOcenkaUslTruda)
                      .Include(x => x.FormsSZV_STAJ_2023_StajOsn)
                      .ThenInclude(x => x.FormsSZV_STAJ_2023_StajLgot)
                      .ThenInclude(x => x.UslDosrNazn)
                      .Include(x => x.FormsSZV_STAJ_2023_StajOsn)
                      .ThenInclude(x => x.FormsSZV_STAJ_2023_StajLgot)
                      .ThenInclude(x => x.OsobUslTruda)
                      .Include(x => x.FormsSZV_STAJ_2023_StajOsn)
                      .ThenInclude(x => x.FormsSZV_STAJ_2023_StajLgot)
                      .ThenInclude(x => x.KodVred_2)
                      .Include(x => x.FormsSZV_STAJ_2023_StajOsn)
                      .ThenInclude(x => x.FormsSZV_STAJ_2023_StajLgot)
                      .ThenInclude(x => x.IschislStrahStajOsn)
                      .Include(x => x.Staff)
                      .ThenInclude(x => x.Countries)
                      .Include(x => x.Staff)
                      .ThenInclude(x => x.DictionaryStatusZL)
                      .OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName).ThenBy(x => x.Staff.MiddleName).ToList();

                        // The filter on FormsZP_Razd_1.FormsEFS_2023_ID comes after the Include
                        // calls, and EF applies it to the whole query. Rows are sorted by person,
                        // then by year, month and type, so one person's periods stay together in
                        // time order.
                        SIOZP_LIST = db.FormsZP_Razd_1_Staff
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.DictionaryPost)
                       .Include(x => x.Staff)
                       .ThenInclude(x => x.DictionaryStatusZL)
                       .Include(x => x.Staff)
                       .ThenInclude(x => x.Countries)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.DictionaryCategory)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.SpecOcenkaUslTruda)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.FormsZP_Razd_1_ZP_souz)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.DictionaryKY)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.Department)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.FormsZP_Razd_1_ZP_schr)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.FormsZP_Razd_1_ZP_vipl)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.FormsZP_Razd_1_ZP_zvan)
                       .ThenInclude(x => x.DictionaryZvUch)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.FormsZP_Razd_1_ZP_zvan)
                       .ThenInclude(x => x.DictionaryZvPoch)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .ThenInclude(x => x.FormsZP_Razd_1_ZP_vipl)
                       .ThenInclude(x => x.DictionaryViplati)
                       .Include(x => x.FormsZP_Razd_1)
                       .ThenInclude(x => x.FormsEFS_2023)
                       .ThenInclude(x => x.Insurer)
                       .ThenInclude(x => x.DictionaryOrgType)
                       .Where(x => x.FormsZP_Razd_1.FormsEFS_2023_ID == EFS_Data.ID)
                       .Include(x => x.FormsZP_Razd_1_ZP)
                       .OrderBy(x => x.Staff.LastName).ThenBy(x => x.Staff.FirstName).ThenBy(x => x.Staff.MiddleName).ThenBy(x => x.FormsZP_Razd_1.Year).ThenBy(x => x.FormsZP_Razd_1.Month).ThenBy(x => x.FormsZP_Razd_1.Type).ToList();
                        
                        var STAJStaff = STAJ_LIST.Select(x => x.Staff);
                        var SIOZPSTaff = SIOZP_LIST.Select(x => x.Staff);
                        // Staff_List merges the people from all three lists into one set with no
                        // duplicates, using the Staff type's equality. Someone in both the event
                        // and salary lists therefore appears once in section 1.
                        Staff_List = SZV_TD_2020_List.Select(x => x.Staff).Union(STAJStaff).Union(SIOZPSTaff).Distinct().OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ThenBy(x => x.MiddleName).ToList();

                        // The DNP and DSW lists below are read only for this entry and sorted by
                        // period and payment fields, so the report parts get rows in a fixed
                        // order.
                        DNP_LIST = db.FormsDNP_2023.Where(x => x.FormsEFS_2023_ID == EFS_Data.ID)
                        .Include(x => x.FormsDNP_2023_OSN)
                        .ThenInclude(x => x.FormsDNP_2023_OUT)
                        .Include(x => x.FormsDNP_2023_OSN)
                        .OrderBy(x => x.Year).ThenBy(x => x.YearKor).ThenBy(x => x.Code).ToList();

                        DSW_LIST = db.FormsDSW_2023.Where(x => x.FormsEFS_2023_ID == EFS_Data.ID)
                     .Include(x => x.FormsDSW_2023_Staff)
                     .OrderBy(x => x.YEAR).ThenBy(x => x.DATEPAYMENT).ThenBy(x => x.NUMBERPAYMENT).ToList();

                        // The DSW query does not include Staff. Each staff row therefore gets its
                        // person attached with Find, one lookup per row, before ConvertDSW reads
                        // it.
                        foreach (var jrn in DSW_LIST)
                        {
                            foreach (var jrn2 in jrn.FormsDSW_2023_Staff)
                            {
                                jrn2.Staff = db.Staff.Find(jrn2.StaffID);
                            }
                        }

                        OSS_LIST = db.FormsOSS_2023.Where(x => x.FormsEFS_2023_ID == EFS_Data.ID)
                         .Include(x => x.FormsOSS_2023_VED)
                         .Include(x => x.FormsOSS_2023_ISV)
                         .Include(x => x.FormsOSS_2023_RPO)
                         .Include(x => x.DictionaryKvartal)
                         .Include(x => x.DictionaryOBType)
                         .OrderBy(x => x.Year).ThenBy(x => x.DictionaryKvartal.Code).ThenBy(x => x.KorNum).ToList();
                    }

                    // The three insurer fields are required only when salary rows exist. Each
                    // check shows which field is missing and returns before any report is built.
                    if (SIOZP_LIST.Count() > 0)
                    {
                        if (EFS_Data.Insurer.OrgTypeID == null)
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow , "Внимание!", "Для выгрузки СЗПГос в Форме ЕФС-1 для страхователя необходимо указать обязательное поле 'Тип организации'! Для заполнения перейдите в справочник страхователей.", "Ok");
                       
                            return;
                        }
                        if (EFS_Data.Insurer.OKFS == "" || EFS_Data.Insurer.OKFS == null)
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Для выгрузки СЗПГос в Форме ЕФС-1 для страхователя необходимо указать обязательное поле 'Код ОКФС'! Для заполнения перейдите в справочник страхователей.", "Ok");
                       
                            return;
                        }
                        if (EFS_Data.Insurer.OKOGU == "" || EFS_Data.Insurer.OKOGU == null)
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Для выгрузки СЗПГос в Форме ЕФС-1 для страхователя необходимо указать обязательное поле 'Код ОКОГУ'! Для заполнения перейдите в справочник страхователей.", "Ok");
                       
                            return;
                        }
                    }

                    if (OSS_LIST.Count() > 0)
                    {
                        // Only the first OSS entry is checked. With the sort above, that is the
                        // one with the lowest year, then quarter code, then correction number.
                        var jr = OSS_LIST.First();
                        if (jr.FormsOSS_2023_VED.Any())
                        {
                            // When activity rows exist, at least one must have SKE false. For
                            // example, two rows that are both SKE true fail this check.
                            if (!jr.FormsOSS_2023_VED.Any(x => x.SKE == false))
                            {
                                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Для выгрузки ОСС (Раздел 2 формы ЕФС-1) при заполнении сведений об облагаемой базе требуется указать данные Основного ВЭД.", "Ok");
                       
                                return;
                            }
                        }

                        // The OSS part cannot be produced without medical-examination result rows,
                        // so their absence stops the export.
                        if (!jr.FormsOSS_2023_RPO.Any())
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Для выгрузки ОСС (Раздел 2 формы ЕФС-1) отсутствуют сведения о результатах мед. осмотров!", "Ok");
                       
                            return;

                        }
                    }

                
                    // Entities are turned into the flat row types that the section reports take.
                    // This happens only after all checks have passed.
                    List<staffTable> stafflist = Staff_List.Select(x => ConvertStaff(x)).ToList();
                    List<dnpTable> dnpList = DNP_LIST.Select(x => ConvertDNP(x)).ToList();
                    List<dswTable> dswList = DSW_LIST.Select(x => ConvertDSW(x)).ToList();

                    // The title report must run CreateDocument before its Pages exist. Without
                    // that call, AddRange would copy nothing.
                    var Report = EFS_Report();
                    Report.CreateDocument();

                    // Pages are added in this order: title, section 1 (when there is staff), the
                    // DNP/DSW part (when either list has rows), then both OSS parts. The order of
                    // the AddRange calls is the page order in the PDF.
                    Rep_Book.Pages.AddRange(Report.Pages);

                    if (stafflist.Count > 0)
                    {
                        var report1 = EFSrazdel1(stafflist);
                        Rep_Book.Pages.AddRange(report1.Pages);
                    }

                    if (dnpList.Count > 0 || dswList.Count > 0)
                    {
                        var report123 = EFSrazdel123(dnpList, dswList);
                        Rep_Book.Pages.AddRange(report123.Pages);
                    }

                    if (OSS_LIST.Count() > 0)
                    {
                        // Both OSS parts get index 0, which matches the single first entry checked
                        // above. The second part also gets the window so it can show dialogs.
                        var report2 = EFSrazdel2(0);
                        Rep_Book.Pages.AddRange(report2.Pages);

                        var report21 = EFSrazdel21(0, _mainWindow);
                        Rep_Book.Pages.AddRange(report21.Pages);
                    }

                    // The temp folder is created when it is missing, because the PDF export needs
                    // an existing directory.
                    if (!Directory.Exists(pathtemp))
                    {
                        Directory.CreateDirectory(pathtemp);
                    }
                    string destFile = System.IO.Path.Combine(pathtemp, "report.pdf");
                    
                    // pathpdf is set before the export and is read after the using block, once
                    // Rep_Book has been disposed.
                    pathpdf = destFile;
                    await Rep_Book.ExportToPdfAsync(destFile);
                }

                if (OperatingSystem.IsWindows())
                {
                    var osVersion = new PU.Services.CheckOSVersion();
                    int iwin = 0;
                    // If the OS version string does not parse, iwin stays 0 and takes the branch
                    // for 7 and below, which opens the file through the shell.
                    Int32.TryParse(osVersion.Windows(), out iwin);

                    // For version 7 and below, the PDF opens in the system's default handler.
                    // Every higher value goes to the in-app PDF viewer.
                    if (iwin <= 7)
                    {
                        if (File.Exists(pathpdf))
                        {
                            // UseShellExecute is needed so the OS picks the program associated
                            // with .pdf files.
                            System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = pathpdf, UseShellExecute = true });
                        }
                        else
                        {
                            // This error is shown when the exported file is not found at pathpdf.
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Программа по умолчанию для PDF файла не найдена", "Ok");
                        }
                    }
                    else
                        if (iwin >= 7)
                    {
                        _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pathpdf);
                    }
                }
                else if(OperatingSystem.IsLinux())
                {
                    // On Linux the in-app viewer is always used, with no version check.
                    _dialogService.ShowDialog_PDFViewer(_mainWindow, null, pathpdf);
                }

            }
            catch (Exception ex)
            {
                // The log entry joins the type name, method name and exception message. The stack
                // trace is not logged, and the user sees no dialog for these failures.
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
    }
}
