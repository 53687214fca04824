/*
 * Opens the application's windows modally over an owner window, one method per window. Most
 * methods follow the same path: build the window, passing constructor arguments when it needs
 * data, attach a Closed handler that runs the caller's callback, then call ShowDialog and return
 * without waiting. A few windows get their input from static slots shared across the program
 * instead of arguments. These are FormsOptions, Transport and MessageOptions, and they are written
 * just before the window is built and stay set after it closes. Results come back as a bare close
 * notification, as a value read from the window's view model when it closes, or, for message
 * boxes, as the MessageOptions.Choise flag turned into a bool.
 */
using System;
using System.Collections.Generic;
using Avalonia.Controls;
using System.Threading.Tasks;

namespace PU.Services;

/// <summary>
/// Реализация IDialogService: открытие окон приложения поверх окна-владельца.
/// </summary>
internal class DialogService : IDialogService
{
    // 12.1. StaffEdit(action, insId, staffData, callback)
    public void ShowDialog_StaffEdit(Window owner, string action, long insId, Models.Staff staffData, System.Action<Models.Staff> callback)
    {
        // None of the methods in this class await ShowDialog. Each method returns as soon as the
        // window is shown, and the caller hears of the close only through the handler attached to
        // Closed. Every call creates a new window instance, and none is reused.
        // The editor reads its task from FormsOptions when it is built: the action, and for an edit
        // the staff member's ID. A new staff member goes to the given insurer.
        Classes.FormsOptions.Action = action;
        // With no staffData, as when adding, the ID stored is 0; with a record whose ID is 57 it
        // is 57. Both this value and Action must already be in FormsOptions when the next line
        // constructs the editor, so these assignments have to stay above it.
        Classes.FormsOptions.FormsInsID = staffData?.ID ?? 0;
        var dlg = new Views.StaffEdit();
        // The cast expects the editor's constructor to have set a StaffEditViewModel as
        // DataContext already. A DataContext of any other type makes this cast throw, and a null
        // one leaves vm null, so the first use of vm.staff fails.
        var vm = (ViewModels.StaffEditViewModel)dlg.DataContext;
        // The test is exact and case-sensitive. For "add", or for "Edit" with a capital, the staff
        // record is tied to insId; only "edit" leaves InsurerID as the editor set it.
        if (action != "edit") vm.staff.InsurerID = insId;
        // The handler is attached before ShowDialog, so it is already in place however soon the
        // window closes. The null-conditional call allows the caller to pass no callback. The
        // callback gets the edited staff record, or null when a new one was not saved.
        dlg.Closed += (_, _) => callback?.Invoke(vm.staff.ID != 0 ? vm.staff : null);
        dlg.ShowDialog(owner);
    }

    // 12.2. SZV_6_4_Edit(action, staff, szv, callback)
    public void ShowDialog_SZV_6_4_Edit(Window owner, string action, Models.Staff staff, Models.FormsSZV_6_4 szv, System.Action<bool> callback)
    {
        // Unlike StaffEdit, this editor gets all its input through its view model's constructor,
        // including the window itself, and nothing goes through FormsOptions.
        var dlg = new Views.FormsSZV_6_4_2013.SZV_6_4_Edit();
        // callback is handed to the view model rather than tied to Closed, so when it runs, and
        // whether it gets true or false, is decided there and not in this service.
        dlg.DataContext = new ViewModels.SZV_6_4_EditViewModel(dlg, action, staff, szv, callback);
        dlg.Closed += (_, _) => { };
        dlg.ShowDialog(owner);
    }

    // 12.3. SZV_6_Edit(action, staff, szv, callback)
    public void ShowDialog_SZV_6_Edit(Window owner, string action, Models.Staff staff, Models.FormsSZV_6 szv, System.Action<bool> callback)
    {
        // Built the same way as the SZV-6-4 editor: window, action, staff, form and callback all
        // go into the view model. No handler is attached to Closed here, so the caller hears back
        // only through what that view model does with callback.
        var dlg = new Views.FormsSZV_6_2010.SZV_6_Edit();
        dlg.DataContext = new ViewModels.SZV_6_EditViewModel(dlg, action, staff, szv, callback);
        dlg.ShowDialog(owner);
    }

    // 12.4. StajList (форма SZV_6_4_StajList)
    public void ShowDialog_StajList(Window owner, Models.FormsSZV_6_4 szv_6_4, string parentName)
    {
        // A null form has no ID to select stage rows by, so the user gets a warning box and no
        // list window is opened. The box's empty close action means nothing follows its dismissal,
        // and the method returns at once.
        if (szv_6_4 == null)
        { ShowDialog_MessageBox(owner, "Внимание!", "Нет данных для просмотра стажа.", "warning", () => { }); return; }
        // The list shows and saves the StajOsn rows whose named key column holds the form's ID;
        // the SZV-6 and SPW-2 overloads open it on their own column.
        var dlg = new Views.FormsSZV_6_4_2013.DopFunc.SZV_6_4_StajList(nameof(Models.StajOsn.FormsSZV_6_4_ID), szv_6_4.ID);
        // No close handler and no callback are attached, so the caller is not told when the list
        // closes; parentName is not passed to the window.
        dlg.ShowDialog(owner);
    }

    // 12.5. StajList
    public void ShowDialog_StajList(Window owner, Models.FormsSZV_6 szv_6, string parentName)
    {
        // There is no null guard here: a null szv_6 passes a null key value, and what the list
        // does with that depends on SZV_6_4_StajList. The Title in the object initializer is
        // assigned after the constructor has run, so it replaces any title the window sets itself.
        var dlg = new Views.FormsSZV_6_4_2013.DopFunc.SZV_6_4_StajList(nameof(Models.StajOsn.FormsSZV_6_ID), szv_6?.ID) { Title = "Стаж - Форма СЗВ-6" };
        dlg.ShowDialog(owner);
    }

    // StajList of an RSW-1 section 6 record (saved, ID != 0)
    public void ShowDialog_StajList(Window owner, long razd6_1ID)
    {
        // razd6_1ID goes in unchecked as the value for the section 6 key column. An unsaved record
        // carries ID 0, which is why the note above the method asks for a saved one.
        var dlg = new Views.FormsSZV_6_4_2013.DopFunc.SZV_6_4_StajList(nameof(Models.StajOsn.FormsRSW2014_1_Razd_6_1_ID), razd6_1ID) { Title = "Стаж - РСВ-1, раздел 6" };
        dlg.ShowDialog(owner);
    }

    // 12.6. RaschDonachSum (id)
    public void ShowDialog_RaschDonachSumSZV64(Window owner, System.Action callback)
    {
        // The list view model is taken from the owner window, not passed in. If owner is null or
        // its DataContext is some other type, the as-cast yields null and the calculation window
        // is constructed with null.
        var vm = owner?.DataContext as ViewModels.SZV_6_4_ListViewModel;
        var dlg = new Views.FormsSZV_6_4_2013.DopFunc.RaschDonachSumSZV64(vm);
        // callback takes no arguments, so the caller learns only that the window closed, not what
        // was calculated in it.
        dlg.Closed += (_, _) => callback?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.7. RSW2014_Print
    public void ShowDialog_RSW2014_Print(Window owner, List<Models.FormsSZV_6_4> szvList)
    {
        ShowDialog_MessageBox(owner, "Информация", "Форма RSW2014_Print ещё не создана в Avalonia-проекте.", "info", () => { });
    }

    // 12.7. Confirm-диалоги — в Avalonia реализуются сервисом (MessageBox)
    public void ShowConfirmDialog(Window owner, string message, string title, System.Action<bool> callback)
    {
        // Post queues the lambda on Avalonia's UI thread and returns at once. ShowConfirmDialog
        // therefore returns before the box is shown and may be called from a thread other than the
        // UI thread; the answer arrives only through callback.
        Avalonia.Threading.Dispatcher.UIThread.Post(async () =>
        {
            // Note the swap: this method takes message before title, while
            // ShowDialog_MessageBoxAsync takes title first, so a call ShowConfirmDialog(w,
            // "Delete?", "Confirm", cb) shows a box titled "Confirm" with the text "Delete?". The
            // type string "question" is passed to the box unchanged.
            var answer = await ShowDialog_MessageBoxAsync(owner, title, message, "question");
            // answer is the MessageOptions.Choise value read when the box closed; with no callback
            // given, the answer is dropped.
            callback?.Invoke(answer);
        });
    }

    // 12.8. RSW2014_Edit
    public void ShowDialog_RSW2014_Edit(Window owner, System.Action onClosed)
    {
        // From here the class repeats one shape: construct the window, hook onClosed to Closed,
        // show it over owner. onClosed carries no data, so any result of these windows has to
        // reach the caller by some other route than this call.
        var dlg = new Views.FormsRSW1_2014.RSW2014_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.9. RSW2014_Copy
    public void ShowDialog_RSW2014_Copy(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.RSW2014_Copy();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.10. RSW2014_Filling
    public void ShowDialog_RSW2014_Filling(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.RSW2014_Filling();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.11. CreateXmlPack_RSW2014
    public void ShowDialog_CreateXmlPack_RSW2014(Window owner, System.Action onClosed, long currentStaffId = 0, System.Collections.Generic.List<long> staffList_temp = null)
    {
        // A null staffList_temp is replaced with an empty list, so this pack window always
        // receives a list object. The ADW, SZV-STAJ, SPW2 and ODV1 pack windows further down
        // instead receive null as passed. currentStaffId is 0 when the caller leaves it out.
        var dlg = new Views.FormsRSW1_2014.CreateXmlPack_RSW2014(currentStaffId, staffList_temp ?? new System.Collections.Generic.List<long>());
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.12. Раздел 6 — основной
    public void ShowDialog_RSW2014_6(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_6.RSW2014_6();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    /// <summary>
    /// Copy window for section 6. It lives in the DopFunc folder rather than Razd_6 but is opened
    /// the same way, with only a close notification.
    /// </summary>
    public void ShowDialog_RSW2014_6_Copy(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.DopFunc.RSW2014_6_Copy();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.13. Раздел 2.1
    public void ShowDialog_RSW2014_2_1_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_2.RSW2014_2_1_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    /// <summary>
    /// Filling window for section 2.1; like the section editor above it receives no record from the
    /// caller through this call.
    /// </summary>
    public void ShowDialog_RSW2014_2_1_Filling(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_2.RSW2014_2_1_Filling();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.14. Раздел 2.4
    public void ShowDialog_RSW2014_2_4_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_2.RSW2014_2_4_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.15. Раздел 2.5 — список выплат
    public void ShowDialog_RSW2014_2_5_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_2.RSW2014_2_5_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.16. Раздел 3.4
    public void ShowDialog_RSW2014_3_4_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_3.RSW2014_3_4_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.17. Раздел 4
    public void ShowDialog_RSW2014_4_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_4.RSW2014_4_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.18. Раздел 5
    public void ShowDialog_RSW2014_5_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_5.RSW2014_5_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.19. Раздел 6.4
    public void ShowDialog_RSW2014_6_4_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_6.RSW2014_6_4_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.20. Раздел 6.6
    public void ShowDialog_RSW2014_6_6_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_6.RSW2014_6_6_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.21. Раздел 6.7
    public void ShowDialog_RSW2014_6_7_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.Razd_6.RSW2014_6_7_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // 12.22. Вспомогательные функции RSW1-2014

    public void ShowDialog_RSW2014_RaschDonachSum(Window owner, System.Action onClosed)
    {
        // The RSW-1 helper windows from here to PereschetNachVznos take no arguments, so none of
        // them receives any data from the caller through this service; they differ only in which
        // window is built.
        var dlg = new Views.FormsRSW1_2014.DopFunc.RaschDonachSum();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2014_ProverkaNalStaj(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.DopFunc.ProverkaNalStaj();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2014_CopyStaj(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.DopFunc.CopyStaj();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2014_ProsmotrStaj(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.DopFunc.ProsmotrStaj();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2014_ProsmotrVyplat(Window owner, System.Action onClosed, string action)
    {
        // Action goes into the same static FormsOptions slot that ShowDialog_StaffEdit writes.
        // Opening either window replaces the value the other left, and the value stays in place
        // after this window closes.
        Classes.FormsOptions.Action = action;
        var dlg = new Views.FormsRSW1_2014.DopFunc.ProsmotrVyplat();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2014_DeleteIndSved(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.DopFunc.DeleteIndSved();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2014_PereschetItogSum(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.DopFunc.PereschetItogSum();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2014_PereschetNachVznos(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.DopFunc.PereschetNachVznos();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_PredPensZapros_CreateXML(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsPredPens.PredPensZapros_CreateXML();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_PredPensZapros_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsPredPens.PredPensZapros_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_PredPensZapros_EditStaff(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsPredPens.PredPensZapros_EditStaff();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_POPD(Window owner, System.Action onClosed)
    {
        // Delegates with a null path, which the overload below handles the same way as an empty or
        // blank one.
        ShowDialog_POPD(owner, onClosed, null);
    }

    public void ShowDialog_POPD(Window owner, System.Action onClosed, string? inputFilePath)
    {
        // IsNullOrWhiteSpace sends null, "" and "   " to the parameterless constructor. Any other
        // text, such as "in.xml", goes to the constructor that takes a path, with no check here
        // that the file exists.
        var dlg = string.IsNullOrWhiteSpace(inputFilePath)
            ? new Views.Service.POPD()
            : new Views.Service.POPD(inputFilePath);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_R_CreateXmlPack(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSTD_R.SZV_R_CreateXmlPack();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_6_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_6_2010.SZV_6_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2014_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.RSW2014_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2_2014_List(Window owner, System.Action onClosed, short year = 2014)
    {
        // year defaults to 2014 when left out; as a short, a caller holding an int has to cast it,
        // as in (short)2015.
        var dlg = new Views.FormsRSW2_2014.RSW2_2014_List(year);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2_2014_Edit(Window owner, System.Action onClosed, string action = "", Models.FormsRSW2014_2_1? data = null, short yearT = 2014)
    {
        // action defaults to "", data to null and yearT to 2014, and all three reach the editor's
        // constructor unchanged; the caller gets only a close notification, not the edited data.
        var dlg = new Views.FormsRSW2_2014.RSW2_2014_Edit(action, data, yearT);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RSW2_2014_2_Edit(Window owner, System.Action<Models.FormsRSW2014_2_2?> onClosed, string? action, Models.FormsRSW2014_2_2? data, bool autoCalc, short calcYear, long numRec, List<long>? nums)
    {
        // The dialog is kept in a typed local rather than as a plain Window so that the close
        // handler can reach its vm field after the window has closed.
        var dialog = new Views.FormsRSW2_2014.RSW2_2014_2_Edit(action, data, autoCalc, calcYear, numRec, nums);
        // The result is chosen at close time: only when vm is present and SaveClicked is true does
        // the callback get formData. A null vm or a close without saving gives null, so the caller
        // can treat null as no saved data.
        dialog.Closed += (_, _) => onClosed?.Invoke(dialog.vm?.SaveClicked == true ? dialog.vm.formData : null);
        dialog.ShowDialog(owner);
    }

    public void ShowDialog_RSW2_2014_3_Edit(Window owner, System.Action<Models.FormsRSW2014_2_3?> onClosed, string? action, Models.FormsRSW2014_2_3? data, bool autoCalc, short calcYear, short yearT, long numRec, List<long>? nums)
    {
        // Takes calcYear and yearT as two separate years, where the section 2 editor above has
        // only calcYear; all seven values are passed in the same order they are received.
        var dialog = new Views.FormsRSW2_2014.RSW2_2014_3_Edit(action, data, autoCalc, calcYear, yearT, numRec, nums);
        dialog.Closed += (_, _) => onClosed?.Invoke(dialog.vm?.SaveClicked == true ? dialog.vm.formData : null);
        dialog.ShowDialog(owner);
    }

    public void ShowDialog_CreateXmlPack_RSW2_2014(Window owner, System.Action onClosed, Models.FormsRSW2014_2_1 data)
    {
        // data goes straight to the pack window's constructor; the service does not check it.
        var dlg = new Views.FormsRSW2_2014.CreateXmlPack_RSW2_2014(data);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RW3_2015_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRW3_2015.RW3_2015_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RW3_2015_Edit(Window owner, System.Action onClosed, string action = "", Models.FormsRW3_2015? rwData = null)
    {
        var dlg = new Views.FormsRW3_2015.RW3_2015_Edit(action, rwData);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RW3_2015_3_Edit(Window owner, System.Action<Models.FormsRW3_2015_Razd_3?> onClosed, string action = "", Models.FormsRW3_2015_Razd_3? formData = null)
    {
        var dialog = new Views.FormsRW3_2015.RW3_2015_3_Edit(action, formData);
        // Same close rule as the RSW-2 editors: formData is handed back only after SaveClicked
        // became true, otherwise null. With the defaults, action is "" and the editor starts from
        // a null record.
        dialog.Closed += (_, _) => onClosed?.Invoke(dialog.vm?.SaveClicked == true ? dialog.vm.formData : null);
        dialog.ShowDialog(owner);
    }

    public void ShowDialog_CreateXmlPack_RW3_2015(Window owner, System.Action onClosed, Models.FormsRW3_2015 rwData)
    {
        var dlg = new Views.FormsRW3_2015.CreateXmlPack_RW3_2015(rwData);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SPW2_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSPW2_2014.SPW2_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_PredPensZapros_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsPredPens.PredPensZapros_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_PredPensSpravka_ImportXML(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsPredPens.PredPensSpravka_ImportXML();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_6_4_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_6_4_2013.SZV_6_4_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_STD_R_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSTD_R.STD_R_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_LoginNPassword(Window owner, System.Action onClosed)
    {
        var dlg = new Views.UserAccess.LoginNPasswordFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_EFS_Copy(Window owner, System.Action onClosed, long id, int type)
    {
        // id and type pass unchanged to the copy window, which alone decides what they select.
        var dlg = new Views.FormsEFS.EFS_Copy(id, type);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_TD_Copy(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_TD.SZV_TD_Copy();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSW3_Copy(Window owner, System.Action onClosed, string NUMBERPAYMENT, int Year, DateTime? DATEPAYMENT, DateTime? DATEEXECUTPAYMENT, DateTime? DateFilling, long id)
    {
        // The six copy values are passed to DSW3_Copy in the order received. The three dates are
        // nullable, so a missing payment, execution or filling date reaches the window as null.
        var dlg = new Views.FormsDSW3.DSW3_Copy(NUMBERPAYMENT, Year, DATEPAYMENT, DATEEXECUTPAYMENT, DateFilling, id);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_M_2016_Copy(Window owner, System.Action onClosed, int year, int month, string type, long id)
    {
        // year, month, type and id go to the copy window in the same order they are received.
        var dlg = new Views.FormsSZVM_2016.SZV_M_2016_Copy(year, month, type, id);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_LoginFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.UserAccess.LoginFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_XMLViewer(Window owner, System.Action onClosed, string path)
    {
        var dlg = new Views.Viewers.XMLViewer(path);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_PDFViewer(Window owner, System.Action onClosed, string path)
    {
        var dlg = new Views.Viewers.PDFViewer(path);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_rsw2014packs(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsRSW1_2014.rsw2014packs();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_CreateXmlPack_ADW1(Window owner, System.Action onClosed, long currentStaffId = 0, List<long>? staffList_temp = null)
    {
        // staffList_temp is passed as is, so a caller that leaves it out hands the window null,
        // unlike the RSW-1 pack method, which substitutes an empty list.
        var dlg = new Views.FormsADW_1.CreateXmlPack_ADW1(currentStaffId, staffList_temp);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_CreateXmlPack_ADW2(Window owner, System.Action onClosed, long currentStaffId = 0, List<long>? staffList_temp = null)
    {
        var dlg = new Views.FormsADW_2.CreateXmlPack_ADW2(currentStaffId, staffList_temp);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_CreateXmlPack_ADW3(Window owner, System.Action onClosed, long currentStaffId = 0, List<long>? staffList_temp = null)
    {
        var dlg = new Views.FormsADW_3.CreateXmlPack_ADW3(currentStaffId, staffList_temp);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSO_CreateXml(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_DSO_2023.DSO_CreateXml();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_TD_CreateXmlPack(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_TD.SZV_TD_CreateXmlPack();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSO_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_DSO_2023.DSO_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSOLFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_DSO_2023.DSOLFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSOYFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_DSO_2023.DSOYFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_DSO_EditStaff(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_DSO_2023.SZV_DSO_EditStaff();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSO_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_DSO_2023.DSO_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_KORR_5_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_KORR.SZV_KORR_5_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_KORR_4_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_KORR.SZV_KORR_4_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_StajLgot(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Staj.StajLgot();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_StajOsn(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Staj.StajOsn();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_ISH_7_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_ISH.SZV_ISH_7_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_STAJ_5_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_STAJ.SZV_STAJ_5_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_ISH_4_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_ISH.SZV_ISH_4_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_TD_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_TD.SZV_TD_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_M_CreateXmlPack(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZVM_2016.SZV_M_CreateXmlPack();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_M_2016_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZVM_2016.SZV_M_2016_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_M_2016_EditStaff(Window owner, System.Action onClosed, System.Action onClosed2)
    {
        var dlg = new Views.FormsSZVM_2016.SZV_M_2016_EditStaff();
        // Two independent callbacks hang on the same Closed event. Event handlers run in the order
        // they were added, so onClosed runs before onClosed2, and if onClosed throws, onClosed2 is
        // not reached.
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.Closed += (_, _) => onClosed2?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_M_2016_FillStaff(Window owner, System.Action onClosed, System.Action onClosed2)
    {
        var dlg = new Views.FormsSZVM_2016.SZV_M_2016_FillStaff();
        // Same two-callback order as the EditStaff window above: onClosed first, then onClosed2.
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.Closed += (_, _) => onClosed2?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_TD_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_TD.SZV_TD_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_M_2016_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZVM_2016.SZV_M_2016_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSW3_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsDSW3.DSW3_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSW3_FillStaff(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsDSW3.DSW3_FillStaff();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSW3_EditStaff(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsDSW3.DSW3_EditStaff();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSW3_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsDSW3.DSW3_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSW3_CreateXML(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsDSW3.DSW3_CreateXML();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_FormsADW2_Edit(Window owner, int i, System.Action onClosed)
    {
        // i is passed unchanged to the editor's constructor; this method gives it no meaning of
        // its own.
        var dlg = new Views.FormsADW_2.FormsADW2_Edit(i);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_FormsADW3_Edit(Window owner, int i, System.Action onClosed)
    {
        var dlg = new Views.FormsADW_3.FormsADW3_Edit(i);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_ISH_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_ISH.SZV_ISH_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_KORR_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_KORR.SZV_KORR_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_STAJ_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_STAJ.SZV_STAJ_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_STAJ_FillStaff(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_STAJ.SZV_STAJ_FillStaff();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_STAJ_CreateSZVKORR(Window owner, System.Action onClosed, long currentStaffId = 0, System.Collections.Generic.List<long>? staffList_temp = null)
    {
        // currentStaffId defaults to 0 and staffList_temp to null; both reach the window as given.
        var dlg = new Views.FormsSZV_STAJ.SZV_STAJ_CreateSZVKORR(currentStaffId, staffList_temp);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_STAJ_CreateSZVSTAJD(Window owner, System.Action onClosed, long currentStaffId = 0, System.Collections.Generic.List<long>? staffList_temp = null)
    {
        var dlg = new Views.FormsSZV_STAJ.SZV_STAJ_CreateSZVSTAJD(currentStaffId, staffList_temp);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ODV1_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsODV1.ODV1_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ODV1_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsODV1.ODV1_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ODV_1_4_edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsODV1.ODV_1_4_edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ODV_1_5_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsODV1.ODV_1_5_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ODV_1_5_OUT_Edit(Window owner, System.Action onClosed, Models.FormsODV_1_5_2017_OUT? Item = null)
    {
        // Item defaults to null, which the editor receives unchanged.
        var dlg = new Views.FormsODV1.ODV_1_5_OUT_Edit(Item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ODV1_CreateXML(Window owner, System.Action onClosed, Models.FormsODV_1_2017? odv1Data = null, long currentStaffId = 0, System.Collections.Generic.List<long>? staffList_temp = null)
    {
        // All three data arguments are optional; with none given the window gets null, 0 and null.
        var dlg = new Views.FormsODV1.ODV1_CreateXML(odv1Data, currentStaffId, staffList_temp);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_StaffAnketaEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.StaffAnketaEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_AddressEditor(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsADW_1.AddressEditor();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_FormsADW1_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsADW_1.FormsADW1_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_FormsADW2_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsADW_2.FormsADW2_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_FormsADW3_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsADW_3.FormsADW3_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ErrorFrm(Window owner, System.Action onClosed, System.Collections.Generic.List<Models.ErrList> list)
    {
        // The error list is passed as the same object the caller holds, and the window shows it;
        // the caller learns only that it closed.
        var dlg = new Views.Import.ErrorFrm(list);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_FeedBack(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Service.FeedBack();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_EFS_List(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.EFS_List();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_EFS_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.EFS_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_EFS_CreateXml(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.EFS_CreateXml();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_EFS_DNP_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.Dnp.EFS_DNP_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_OsnFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.Dnp.OsnFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_OUTFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.Dnp.OUTFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSW_Edit(Window owner, System.Action onClosed, System.Collections.Generic.List<string> info, Models.FormsDSW_2023_Staff? item)
    {
        // info and item go to the editor unchanged; item may be null.
        var dlg = new Views.FormsEFS.Dsw.DSW_Edit(info, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DSW_Fill(Window owner, System.Action onClosed, System.Collections.Generic.List<string> info)
    {
        var dlg = new Views.FormsEFS.Dsw.DSW_Fill(info);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_EFS_DSW_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.Dsw.EFS_DSW_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_EFS_OSS_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.Oss.EFS_OSS_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ISV_Edit(Window owner, System.Action onClosed, Models.FormsOSS_2023_ISV? item)
    {
        var dlg = new Views.FormsEFS.Oss.ISV_Edit(item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_OVED_Edit(Window owner, System.Action onClosed, Models.FormsOSS_2023_VED? item)
    {
        var dlg = new Views.FormsEFS.Oss.OVED_Edit(item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_EFS_STAJ_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.Staj.EFS_STAJ_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_StajLgotFrm(Window owner, System.Action onClosed, Models.FormsSZV_STAJ_2023_StajLgot? osn = null, System.Collections.Generic.List<Models.FormsSZV_STAJ_2023_StajOsn>? osn2 = null, int osn_index = 0, int number = 0)
    {
        // All four data parameters are optional; with none given the window is built with null,
        // null, 0 and 0.
        var dlg = new Views.FormsEFS.Staj.StajLgotFrm(osn, osn2, osn_index, number);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_StajOsnFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.Staj.StajOsnFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_EFS_ZP_Edit(Window owner, System.Action onClosed, string action = "", Models.ZPObject? item = null)
    {
        // action defaults to "" and item to null; the ZP editors that follow take the same pair of
        // optional arguments.
        var dlg = new Views.FormsEFS.ZP.EFS_ZP_Edit(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ZP_Edit(Window owner, System.Action onClosed, string action = "", Models.FormsZP_Razd_1_ZP? item = null)
    {
        var dlg = new Views.FormsEFS.ZP.ZP_Edit(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ZP_Schr_Edit(Window owner, System.Action onClosed, string action = "", Models.FormsZP_Razd_1_ZP_schr? item = null)
    {
        var dlg = new Views.FormsEFS.ZP.ZP_Schr_Edit(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ZP_SOUZ_Edit(Window owner, System.Action onClosed, string action = "", Models.FormsZP_Razd_1_ZP_souz? item = null)
    {
        var dlg = new Views.FormsEFS.ZP.ZP_SOUZ_Edit(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ZP_Staff_Edit(Window owner, System.Action onClosed, string action = "", Models.FormsZP_Razd_1_Staff? item = null)
    {
        var dlg = new Views.FormsEFS.ZP.ZP_Staff_Edit(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ZP_Vipl_Edit(Window owner, System.Action onClosed, string action = "", Models.FormsZP_Razd_1_ZP_vipl? item = null)
    {
        var dlg = new Views.FormsEFS.ZP.ZP_Vipl_Edit(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ZP_Zvan_Edit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsEFS.ZP.ZP_Zvan_Edit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_TD_EditStaff(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FormsSZV_TD.SZV_TD_EditStaff();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SZV_TD_EditStaff_Event(Window owner, System.Action onClosed, System.Collections.Generic.List<Models.FormsSZV_TD_2020_Staff_Events> list)
    {
        // The events list is passed as the caller's own object, not a copy made here.
        var dlg = new Views.FormsSZV_TD.SZV_TD_EditStaff_Event(list);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_AboutBox(Window owner, System.Action onClosed)
    {
        var dlg = new Views.AboutBox();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DepartmentsEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.DepartmentsEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DepartmentsFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.DepartmentsFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_FaqBox(Window owner, System.Action onClosed)
    {
        var dlg = new Views.FaqBox();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    /// <summary>
    /// onClosed may be left out here; the null-conditional call in the handler then does nothing
    /// when the window closes.
    /// </summary>
    public void ShowDialog_HistoryBox(Window owner, System.Action onClosed = null)
    {
        var dlg = new Views.HistoryBox();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_InsurerEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.InsurerEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    /// <summary>
    /// Same optional onClosed as HistoryBox: leaving it out means nothing runs on close.
    /// </summary>
    public void ShowDialog_InsurerFrm(Window owner, System.Action onClosed = null)
    {
        var dlg = new Views.InsurerFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_StaffEdit(Window owner, System.Action onClosed)
    {
        // This overload writes nothing to FormsOptions and reads no result back. The editor
        // therefore starts with whatever Action and FormsInsID were last stored, for example by
        // the other ShowDialog_StaffEdit overload or, for Action, by
        // ShowDialog_RSW2014_ProsmotrVyplat.
        var dlg = new Views.StaffEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_StaffFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.StaffFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_UpdateDict(Window owner, System.Action onClosed)
    {
        var dlg = new Views.UpdateDict();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ImportMain(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Import.ImportMain();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ImportXML(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Import.ImportXML();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_Administration(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Service.Administration();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_AdministrationEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Service.AdministrationEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_BackupRestoreDB(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Service.BackupRestoreDB();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_BaseManager(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Service.BaseManager();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_BaseManagerEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Service.BaseManagerEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_FormSQLScript(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Service.FormSQLScript();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_KLADRFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Service.KLADRFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_MessageBoxFrmFeedBack(Window owner, string title, string mainform, string type, System.Action onClosed, string body)
    {
        // The constructor takes body last, after type, while this method takes onClosed before
        // body; onClosed is hooked to Closed rather than passed to the window.
        var dlg = new Views.MessageBox.MessageBoxFrmFeedBack(title, mainform, type, body);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // MessageBoxFrm — диалог с ответом (возвращается bool)
    public Task<bool> ShowDialog_MessageBoxAsync(Window owner, string title, string mainform, string type)
    {
        // Each call gets its own TaskCompletionSource, and its Task is what the caller awaits.
        var tcs = new TaskCompletionSource<bool>();
        // Both flags are cleared before the box is built, so a true left in Choise by an earlier
        // box cannot become this box's answer. If the box closes without setting Choise, the
        // answer is false.
        Classes.MessageOptions.Choise = false;
        Classes.MessageOptions.Canceled = false;
        var dlg = new Views.MessageBox.MessageBoxFrm(title, mainform, type);
        dlg.Closed += (_, _) =>
        {
            try
            {
                var result = Classes.MessageOptions.Choise;
                // Choise is read only when Closed fires. TrySetResult does not throw if the task
                // is already complete, so a second Closed would keep the first answer.
                tcs.TrySetResult(result);
            }
            catch (Exception) { }
        };
        // The task returned by ShowDialog is discarded. The returned task completes only from the
        // Closed handler, so a caller awaiting it waits as long as the box stays open.
        dlg.ShowDialog(owner);
        return tcs.Task;
    }

    // Без возвращения результата
    public void ShowDialog_MessageBox(Window owner, string title, string mainform, string type = "", System.Action onClosed = null)
    {
        // This box reports no answer. Callers that need the user's choice use
        // ShowDialog_MessageBoxAsync, which reads MessageOptions.Choise on close; callers that read
        // it in onClosed see this box's answer, as the flags are reset first there too.
        Classes.MessageOptions.Choise = false;
        Classes.MessageOptions.Canceled = false;
        // type defaults to "", and the box receives it as given.
        var dlg = new Views.MessageBox.MessageBoxFrm(title, mainform, type);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    // CategoryEdit
    public void ShowDialog_CategoryEdit(Window owner, System.Action onClosed, string action = "",
                                        ViewModels.CategoryFrmViewModel.DataGridItemModel? item = null)
    {
        // action defaults to "" and item to null; both go to the editor unchanged.
        var dlg = new Views.Dictionaries.CategoryEdit(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_CategoryFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.CategoryFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_Diction(Window owner, System.Action onClosed, string name = "")
    {
        // name defaults to ""; the Diction2 and Diction3 windows below take it the same way.
        var dlg = new Views.Dictionaries.Diction(name);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_Diction2(Window owner, System.Action onClosed, string name = "")
    {
        var dlg = new Views.Dictionaries.Diction2(name);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_Diction3(Window owner, System.Action onClosed, string name = "")
    {
        var dlg = new Views.Dictionaries.Diction3(name);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DictionEdit(Window owner, System.Action onClosed, string name = "", string action = "")
    {
        // The editor takes its table from FormsOptions.DictionarieAction and edits the row whose ID
        // is in Transport.ID; "add" starts from no row, whatever ID another window left there.
        if (name != "") Classes.FormsOptions.DictionarieAction = name;
        if (action == "add") Classes.Transport.ID = 0;
        // An empty name keeps the table stored by the previous call, so a call without a name
        // after one with name "X" opens table "X" again. Any action other than exactly "add"
        // leaves Transport.ID as it was.
        var dlg = new Views.Dictionaries.DictionEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DictionEdit2(Window owner, System.Action onClosed, string action = "", ViewModels.Diction2ViewModel.DataGridItemModel? item = null)
    {
        // action and item go to the editor unchanged; with the defaults it gets "" and null.
        var dlg = new Views.Dictionaries.DictionEdit2(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DocTypes(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.DocTypes();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DocTypesEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.DocTypesEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DolgnFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.DolgnFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DopTariffFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.DopTariffFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_DopTariffFrmEdit(Window owner, System.Action onClosed, string action = "", ViewModels.DopTariffFrmViewModel.GridItem? item = null)
    {
        // action defaults to "" and item to null, both passed unchanged.
        var dlg = new Views.Dictionaries.DopTariffFrmEdit(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_KodVred(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.KodVred();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_KYEdit(Window owner, System.Action onClosed, string action = "")
    {
        // Only action reaches the editor; this method passes no row to it.
        var dlg = new Views.Dictionaries.KYEdit(action);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_KYFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.KYFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_MROTEdit(Window owner, System.Action onClosed, string action = "")
    {
        // As with KYEdit, only action is passed; with the default it is "".
        var dlg = new Views.Dictionaries.MROTEdit(action);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_MROTFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.MROTFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_OKZFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.OKZFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_PlatCategoryFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.PlatCategoryFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_PlatCategoryFrmEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.PlatCategoryFrmEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RaschetPeriodFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.RaschetPeriodFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_RaschetPeriodFrmEdit(Window owner, System.Action onClosed, string action = "")
    {
        var dlg = new Views.Dictionaries.RaschetPeriodFrmEdit(action);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ReasonFiredEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.ReasonFiredEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ReasonFiredFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.ReasonFiredFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SpecOcenkaDopTariff(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.SpecOcenkaDopTariff();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SpecOcenkaDopTariffEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.SpecOcenkaDopTariffEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_TariffCodeEdit(Window owner, System.Action onClosed, string action = "", ViewModels.TariffCodeFrmViewModel.DataGridItemModel? item = null)
    {
        var dlg = new Views.Dictionaries.TariffCodeEdit(action, item);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_TariffCodeFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.TariffCodeFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_TariffCodeRW3Edit(Window owner, System.Action onClosed, string action = "")
    {
        var dlg = new Views.Dictionaries.TariffCodeRW3Edit(action);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_TariffCodeRW3Frm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.TariffCodeRW3Frm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_TariffPlatFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.TariffPlatFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_TariffPlatFrmEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.TariffPlatFrmEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_TypeOfEventsEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.TypeOfEventsEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_TypesOfEventsFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.TypesOfEventsFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ViplataEdit(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.ViplataEdit();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_ViplatiFrm(Window owner, System.Action onClosed)
    {
        var dlg = new Views.Dictionaries.ViplatiFrm();
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_SPW2_Edit(Window owner, System.Action onClosed, string? action = "", Models.Staff? staff = null, Models.FormsSPW2? formData = null)
    {
        // The constructor takes staff first and action second, the reverse of this method's order.
        // The ! only silences the nullable warning, so an explicit null action still reaches the
        // window as null, while leaving the argument out gives "".
        var dlg = new Views.FormsSPW2_2014.SPW2_Edit(staff, action!, formData);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_StajList(Window owner, System.Action onClosed, Models.FormsSPW2? spw2 = null, string parentName = "")
    {
        // Same list window as the SZV overloads, keyed on FormsSPW2_ID. A null spw2 yields a null
        // key value. Unlike those overloads, this one reports the close through onClosed.
        var dlg = new Views.FormsSZV_6_4_2013.DopFunc.SZV_6_4_StajList(nameof(Models.StajOsn.FormsSPW2_ID), spw2?.ID) { Title = "Стаж - Форма СПВ-2" };
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_CreateXmlPack_SPW2(Window owner, System.Action onClosed, long currentStaffId = 0, List<long>? staffList_temp = null)
    {
        // staffList_temp is passed as received, null included; currentStaffId is 0 when left out.
        var dlg = new Views.FormsSPW2_2014.CreateXmlPack_SPW2_2014(currentStaffId, staffList_temp);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }

    public void ShowDialog_StaffPrint(Window owner, System.Action onClosed, long currentStaffId = 0, System.Collections.Generic.List<long>? staffList_checked = null, System.Collections.Generic.List<long>? staffList_current = null, string action = "staff", string formParent = "")
    {
        // action defaults to "staff" and formParent to "". Both lists may be null and are passed
        // as given, and currentStaffId is 0 when left out.
        var dlg = new Views.StaffPrint(currentStaffId, staffList_checked, staffList_current, action, formParent);
        dlg.Closed += (_, _) => onClosed?.Invoke();
        dlg.ShowDialog(owner);
    }
}
