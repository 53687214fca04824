/*
 * Routes each menu command to the dialog service call that opens the matching window, always with
 * the main window as owner. The constructor creates one DialogService and binds Open to
 * Open_Click, which switches on the menu item's string; a string with no case opens nothing.
 * Dictionary windows go through Dictionary, which raises the static IsMainWindow.isMainWindow flag
 * before the window is built. EndDictionary is passed as the close callback, so the flag drops
 * again when that window closes. Other windows get a null callback, except the base manager, whose
 * callback refreshes the active database title.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Services;
using ReactiveUI;
using System;
using System.Reactive;

namespace PU.ViewModels
{
    /// <summary>
    /// View model of the main window: its menu opens every list, dictionary, form and service
    /// window through the dialog service, with the main window as owner.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once in the constructor and used by every case of Open_Click, so all windows
        /// opened from the menu share one service instance.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Owner passed to every dialog and the window that Exit closes; when it is null, Exit does
        /// nothing because of the null-conditional call.
        /// </summary>
        private Window _mainWindow;

        /// <summary>
        /// Opens the window named by the menu item's CommandParameter.
        /// </summary>
        public ReactiveCommand<string, Unit> Open { get; }

        public ReactiveCommand<Unit, Unit> Exit { get; }

        /// <summary>
        /// Both commands exist only after this constructor runs, and they both capture the window
        /// given here.
        /// </summary>
        public MainWindowViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            // Each execution runs Open_Click synchronously with the CommandParameter string of the
            // menu item that fired it.
            Open = ReactiveCommand.Create<string>(Open_Click);
            Exit = ReactiveCommand.Create(() => _mainWindow?.Close());
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so a parameter that differs in any character from
        /// every case label falls through without opening a window.
        /// </summary>
        public void Open_Click(string name)
        {
            switch (name)
            {
                // Файл
                case "BaseManager": _dialogService.ShowDialog_BaseManager(_mainWindow, () => (_mainWindow as Views.MainWindow)?.UpdateActiveDbTitle()); break;
                // A null callback means the service has nothing to run when this window closes.
                case "BackupRestoreDB": _dialogService.ShowDialog_BackupRestoreDB(_mainWindow, null); break;
                case "UpdateDict": _dialogService.ShowDialog_UpdateDict(_mainWindow, null); break;
                case "FormSQLScript": _dialogService.ShowDialog_FormSQLScript(_mainWindow, null); break;
                // Справочники (opened from the menu they are in edit mode)
                case "InsurerFrm": _dialogService.ShowDialog_InsurerFrm(_mainWindow, null); break;
                // Each dictionary call is wrapped in a lambda so that Dictionary can set the flag
                // before the window is created; calling the service directly would build the
                // window while the flag still held its old value.
                case "StaffFrm": Dictionary(() => _dialogService.ShowDialog_StaffFrm(_mainWindow, EndDictionary)); break;
                case "DepartmentsFrm": Dictionary(() => _dialogService.ShowDialog_DepartmentsFrm(_mainWindow, EndDictionary)); break;
                case "TariffPlatFrm": Dictionary(() => _dialogService.ShowDialog_TariffPlatFrm(_mainWindow, EndDictionary)); break;
                case "TariffCodeFrm": Dictionary(() => _dialogService.ShowDialog_TariffCodeFrm(_mainWindow, EndDictionary)); break;
                case "DopTariffFrm": Dictionary(() => _dialogService.ShowDialog_DopTariffFrm(_mainWindow, EndDictionary)); break;
                case "SpecOcenkaDopTariff": Dictionary(() => _dialogService.ShowDialog_SpecOcenkaDopTariff(_mainWindow, EndDictionary)); break;
                case "TariffCodeRW3Frm": Dictionary(() => _dialogService.ShowDialog_TariffCodeRW3Frm(_mainWindow, EndDictionary)); break;
                case "MROTFrm": Dictionary(() => _dialogService.ShowDialog_MROTFrm(_mainWindow, EndDictionary)); break;
                case "RaschetPeriodFrm": Dictionary(() => _dialogService.ShowDialog_RaschetPeriodFrm(_mainWindow, EndDictionary)); break;
                case "ReasonFiredFrm": Dictionary(() => _dialogService.ShowDialog_ReasonFiredFrm(_mainWindow, EndDictionary)); break;
                case "TypesOfEventsFrm": Dictionary(() => _dialogService.ShowDialog_TypesOfEventsFrm(_mainWindow, EndDictionary)); break;
                case "OKZFrm": Dictionary(() => _dialogService.ShowDialog_OKZFrm(_mainWindow, EndDictionary)); break;
                case "CategoryFrm": Dictionary(() => _dialogService.ShowDialog_CategoryFrm(_mainWindow, EndDictionary)); break;
                case "KYFrm": Dictionary(() => _dialogService.ShowDialog_KYFrm(_mainWindow, EndDictionary)); break;
                case "KodVred": Dictionary(() => _dialogService.ShowDialog_KodVred(_mainWindow, EndDictionary)); break;
                case "DolgnFrm": Dictionary(() => _dialogService.ShowDialog_DolgnFrm(_mainWindow, EndDictionary)); break;
                case "PlatCategoryFrm": Dictionary(() => _dialogService.ShowDialog_PlatCategoryFrm(_mainWindow, EndDictionary)); break;
                case "ViplatiFrm": Dictionary(() => _dialogService.ShowDialog_ViplatiFrm(_mainWindow, EndDictionary)); break;
                case "DocTypes": Dictionary(() => _dialogService.ShowDialog_DocTypes(_mainWindow, EndDictionary)); break;
                case "Diction3":
                    // Diction3 takes its table from FormsOptions.DictionarieAction, as the forms set it.
                    FormsOptions.DictionarieAction = "DictionaryOKWED";
                    // The assignment comes before the open call so the value is already in place
                    // when ShowDialog_Diction3 runs.
                    Dictionary(() => _dialogService.ShowDialog_Diction3(_mainWindow, EndDictionary)); break;
                case "TerrUsl":
                case "IschislStrahStajOsn":
                case "IschislStrahStajDop":
                case "UslDosrNazn":
                case "OsobUslTruda":
                case "VidTrudDeyat":
                case "SpecOcenkaUslTruda":
                    // These seven names share one generic window; the case name itself is passed
                    // as the third argument and selects which dictionary it shows.
                    Dictionary(() => _dialogService.ShowDialog_Diction(_mainWindow, EndDictionary, name)); break;
                case "DictionaryOrgType":
                case "DictionaryPost":
                case "DictionaryZvUch":
                case "DictionaryCategoryIP":
                case "DictionaryZvPoch":
                case "Countries":
                case "DictionaryStatusZL":
                    // Same pattern as above, but for the second generic dictionary window and its
                    // own set of names.
                    Dictionary(() => _dialogService.ShowDialog_Diction2(_mainWindow, EndDictionary, name)); break;
                // Формы
                case "SZV_M_2016_List": _dialogService.ShowDialog_SZV_M_2016_List(_mainWindow, null); break;
                case "SZV_TD_List": _dialogService.ShowDialog_SZV_TD_List(_mainWindow, null); break;
                case "STD_R_List": _dialogService.ShowDialog_STD_R_List(_mainWindow, null); break;
                case "EFS_List": _dialogService.ShowDialog_EFS_List(_mainWindow, null); break;
                case "DSO_List": _dialogService.ShowDialog_DSO_List(_mainWindow, null); break;
                case "DSW3_List": _dialogService.ShowDialog_DSW3_List(_mainWindow, null); break;
                case "FormsADW1_List": _dialogService.ShowDialog_FormsADW1_List(_mainWindow, null); break;
                case "FormsADW2_List": _dialogService.ShowDialog_FormsADW2_List(_mainWindow, null); break;
                case "FormsADW3_List": _dialogService.ShowDialog_FormsADW3_List(_mainWindow, null); break;
                case "PredPensZapros_List": _dialogService.ShowDialog_PredPensZapros_List(_mainWindow, null); break;
                case "PredPensSpravka_ImportXML": _dialogService.ShowDialog_PredPensSpravka_ImportXML(_mainWindow, null); break;
                // Формы прошлых лет
                case "ODV1_List": _dialogService.ShowDialog_ODV1_List(_mainWindow, null); break;
                case "RSW2014_List": _dialogService.ShowDialog_RSW2014_List(_mainWindow, null); break;
                // The same service method serves two menu items; only the year argument differs,
                // 2014 here and 2015 on the next line.
                case "RSW2_2014_List": _dialogService.ShowDialog_RSW2_2014_List(_mainWindow, null, 2014); break;
                case "RSW2_2015_List": _dialogService.ShowDialog_RSW2_2014_List(_mainWindow, null, 2015); break;
                case "RW3_2015_List": _dialogService.ShowDialog_RW3_2015_List(_mainWindow, null); break;
                case "SPW2_List": _dialogService.ShowDialog_SPW2_List(_mainWindow, null); break;
                case "SZV_6_4_List": _dialogService.ShowDialog_SZV_6_4_List(_mainWindow, null); break;
                case "SZV_6_List": _dialogService.ShowDialog_SZV_6_List(_mainWindow, null); break;
                case "RSW2014_RaschDonachSum": _dialogService.ShowDialog_RSW2014_RaschDonachSum(_mainWindow, null); break;
                case "RSW2014_ProverkaNalStaj": _dialogService.ShowDialog_RSW2014_ProverkaNalStaj(_mainWindow, null); break;
                case "RSW2014_CopyStaj": _dialogService.ShowDialog_RSW2014_CopyStaj(_mainWindow, null); break;
                case "RSW2014_ProsmotrStaj": _dialogService.ShowDialog_RSW2014_ProsmotrStaj(_mainWindow, null); break;
                // This window takes an extra string argument, and it is opened from the menu with
                // an empty string.
                case "RSW2014_ProsmotrVyplat": _dialogService.ShowDialog_RSW2014_ProsmotrVyplat(_mainWindow, null, ""); break;
                case "RSW2014_DeleteIndSved": _dialogService.ShowDialog_RSW2014_DeleteIndSved(_mainWindow, null); break;
                case "RSW2014_PereschetItogSum": _dialogService.ShowDialog_RSW2014_PereschetItogSum(_mainWindow, null); break;
                case "RSW2014_PereschetNachVznos": _dialogService.ShowDialog_RSW2014_PereschetNachVznos(_mainWindow, null); break;
                case "RSW2014_6_Copy": _dialogService.ShowDialog_RSW2014_6_Copy(_mainWindow, null); break;
                // Печать
                case "StaffPrint": _dialogService.ShowDialog_StaffPrint(_mainWindow, null); break;
                // Импорт
                case "ImportXML": _dialogService.ShowDialog_ImportXML(_mainWindow, null); break;
                case "ImportMain": _dialogService.ShowDialog_ImportMain(_mainWindow, null); break;
                // Сервис
                case "Administration": _dialogService.ShowDialog_Administration(_mainWindow, null); break;
                case "POPD": _dialogService.ShowDialog_POPD(_mainWindow, null); break;
                case "KLADRFrm": _dialogService.ShowDialog_KLADRFrm(_mainWindow, null); break;
                // Помощь
                case "FaqBox": _dialogService.ShowDialog_FaqBox(_mainWindow, null); break;
                case "FeedBack": _dialogService.ShowDialog_FeedBack(_mainWindow, null); break;
                case "AboutBox": _dialogService.ShowDialog_AboutBox(_mainWindow, null); break;
            }
        }

        /// <summary>
        /// Dictionaries read IsMainWindow.isMainWindow when they are built: true shows their edit
        /// buttons instead of the pick button. The flag goes back to false when the window closes.
        /// </summary>
        private void Dictionary(Action open)
        {
            // The flag is static, so it is shared by every dictionary window; it has to be set
            // before open() runs because the window reads it while it is being built.
            IsMainWindow.isMainWindow = true;
            open();
        }

        private void EndDictionary()
        {
            // Runs as the close callback of each dictionary window opened through Dictionary,
            // returning the flag to false so dictionaries opened from other windows show their
            // pick button.
            IsMainWindow.isMainWindow = false;
        }
    }
}
