/*
 * Shows the EFS-1 forms of the current insurer (Options.InsID) and, for the chosen form, six
 * detail grids: SZV-TD staff rows, SZV-STAJ records, section 1 ZP rows, DNP, DSW and OSS records.
 * Setting SelectedFile reloads every detail grid from a new database context and resets keyValues,
 * which holds one remembered row position per tab; the SelectedTab setter reads that position back
 * when the user switches tabs. Add, edit and delete handlers pass their parameters to dialogs
 * through the static FormsOptions and Transport holders. Each dialog gets a callback (AddSelect,
 * EditSelect or SelectLast) that reloads the affected grid and moves the selection; deletions call
 * DeleteSelect directly. Selection changes are queued on the Avalonia UI dispatcher so they run
 * after the reload that comes before them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;

namespace PU.ViewModels;

/// <summary>
/// Raises change notifications in two ways: most properties call OnPropertyChanged, while
/// SelectedFile uses ReactiveUI's RaiseAndSetIfChanged.
/// </summary>
public class EFS_ListViewModel : ViewModelBase, INotifyPropertyChanged
{
    /// <summary>
    /// Long-lived context for this view model. Each delete handler replaces it with a new instance
    /// after removing records, so later reads through it (the quarter lookup in ossGrid_upd, the
    /// print lookup, the staff-existence check in the search callback) start with nothing tracked.
    /// The grid loaders instead open their own context on every call.
    /// </summary>
    private pu6Entities db = new pu6Entities();

    private int _Index2;
    /// <summary>
    /// Row index in the SZV-TD staff grid, which is tab 0; Index3 to Index7 follow for tabs 1 to 5.
    /// The setter records the value in keyValues under whatever SelectedTab is at that moment, not
    /// under a fixed tab. It skips negative values such as -1, which a grid reports when nothing is
    /// selected.
    /// </summary>
    public int Index2
    {
        get => _Index2;
        set
        {
            _Index2 = value;
            OnPropertyChanged(nameof(Index2));
            if (Index2 >= 0)
                SetValue(SelectedTab, Index2);
        }
    }

    private int _Index3;
    /// <summary>
    /// Row index in the SZV-STAJ grid (tab 1); it records its value the same way as Index2.
    /// </summary>
    public int Index3
    {
        get => _Index3;
        set
        {
            _Index3 = value;
            OnPropertyChanged(nameof(Index3));
            if (Index3 >= 0)
                SetValue(SelectedTab, Index3);
        }
    }
    private int _Index4;
    /// <summary>
    /// Row index in the section 1 ZP grid (tab 2); it records its value the same way as Index2.
    /// </summary>
    public int Index4
    {
        get => _Index4;
        set
        {
            _Index4 = value;
            OnPropertyChanged(nameof(Index4));
            if (Index4 >= 0)
                SetValue(SelectedTab, Index4);
        }
    }

    private int _Index5;
    /// <summary>
    /// Row index in the DNP grid (tab 3); it records its value the same way as Index2.
    /// </summary>
    public int Index5
    {
        get => _Index5;
        set
        {
            _Index5 = value;
            OnPropertyChanged(nameof(Index5));
            if (Index5 >= 0)
                SetValue(SelectedTab, Index5);
        }
    }

    private int _Index6;
    /// <summary>
    /// Row index in the DSW grid (tab 4); it records its value the same way as Index2.
    /// </summary>
    public int Index6
    {
        get => _Index6;
        set
        {
            _Index6 = value;
            OnPropertyChanged(nameof(Index6));
            if (Index6 >= 0)
                SetValue(SelectedTab, Index6);
        }
    }

    private int _Index7;
    /// <summary>
    /// Row index in the OSS grid (tab 5); it records its value the same way as Index2.
    /// </summary>
    public int Index7
    {
        get => _Index7;
        set
        {
            _Index7 = value;
            OnPropertyChanged(nameof(Index7));
            if (Index7 >= 0)            
                SetValue(SelectedTab, Index7);
        }
    }



    /// <summary>
    /// Commands bound from the view. The constructor creates each one from the matching handler
    /// below; until then they are null.
    /// </summary>
    public ReactiveCommand<Unit, Unit> selectBtn { get; }
    public ReactiveCommand<Unit, Unit> UpdatFormBtn { get; }
    public ReactiveCommand<Unit, Unit> EFCFrm { get; }
    public ReactiveCommand<Unit, Unit> SZV_TD_EditStaffFrm { get; }
    public ReactiveCommand<Unit, Unit> SZV_TD_EditStaffFrmEdit { get; }
    public ReactiveCommand<Unit, Unit> SZV_TD_EditStaffFrmDel { get; }
    public ReactiveCommand<Unit, Unit> EFS_STAJ_EditFrm { get; }
    public ReactiveCommand<Unit, Unit> EFS_STAJ_EditFrmEdit { get; }
    public ReactiveCommand<Unit, Unit> EFS_STAJ_EditDel { get; }
    public ReactiveCommand<Unit, Unit> EFS_Edit_Open { get; }
    public ReactiveCommand<Unit, Unit> EFS_Edit_Edit { get; }
    public ReactiveCommand<Unit, Unit> EFS_Edit_Del { get; }
    public ReactiveCommand<Unit, Unit> EFS_ZP_EditFrm { get; }
    public ReactiveCommand<Unit, Unit> EFS_ZP_EditFrmEdit { get; }
    public ReactiveCommand<Unit, Unit> EFS_ZP_EditFrmDel { get; }
    public ReactiveCommand<Unit, Unit> EFS_DNP_EditFrm { get; }
    public ReactiveCommand<Unit, Unit> EFS_DNP_Del { get; }
    public ReactiveCommand<Unit, Unit> EFS_DNP_Edit_Edit_Frm { get; }
    public ReactiveCommand<Unit, Unit> EFS_DSW_EditFrm { get; }
    public ReactiveCommand<Unit, Unit> EFS_DSW_EditFrmEdit { get; }
    public ReactiveCommand<Unit, Unit> EFS_DSW_EditFrmDel { get; }
    public ReactiveCommand<Unit, Unit> EFS_OSS_EditFrm { get; }
    public ReactiveCommand<Unit, Unit> SplitInsur { get; }
    public ReactiveCommand<Unit, Unit> CreateXML { get; }
    public ReactiveCommand<Unit, Unit> EFS_OSS_AddFrm { get; }
    public ReactiveCommand<Unit, Unit> EFS_OSS_EditFrmDel { get; }
    public ReactiveCommand<Unit, Unit> dnpEditBtn { get; }
    /// <summary>
    /// Created with CreateFromTask because PrintEFS_Click returns a Task. The async void delete
    /// handlers are wrapped with plain Create, so those commands finish at the handler's first
    /// await.
    /// </summary>
    public ReactiveCommand<Unit, Unit> PrintEFS { get; }


    /// <summary>
    /// Used by the SelectedFile setter to write the chosen form ID to settings.
    /// </summary>
    private MethodsNonStatic methodsNonStatic = new MethodsNonStatic();
    private Props props = new Props();
    private Logging log = new Logging();
    public Action OpenModalAction { get; set; }
    /// <summary>
    /// Remembered row index for each tab, keyed 0 to 5 in the order of the SelectedTab cases.
    /// NewValue fills all six keys with 0, SetValue overwrites one key, and the SelectedTab setter
    /// reads a key back. All six keys must therefore exist before a tab change is handled, which is
    /// why the constructor ends with NewValue.
    /// </summary>
    private Dictionary<int, int> keyValues = new Dictionary<int, int>();




    #region Grid

    /// <summary>
    /// Each field starts as a new DataGrid that is not attached to any window. When a window is
    /// passed, the constructor replaces them with the controls named Table1 to Table7, and the
    /// selection helpers call ScrollIntoView on them. grid is the form list; grid2 to grid7 match
    /// tabs 0 to 5.
    /// </summary>
    public DataGrid grid = new DataGrid();
    public DataGrid grid2 = new DataGrid();
    public DataGrid grid3 = new DataGrid();
    public DataGrid grid4 = new DataGrid();
    public DataGrid grid5 = new DataGrid();
    public DataGrid grid6 = new DataGrid();
    public DataGrid grid7 = new DataGrid();

    /// <summary>
    /// Callback for the add dialogs. It reloads the grid of the current tab, selects the last row,
    /// scrolls to it and records its index. The work is queued on the UI dispatcher, so it runs
    /// after the callback returns. Which row comes last depends on each loader's order: last name
    /// for staff rows, full name for SZV-STAJ rows, and unsorted query order for the other grids.
    /// </summary>
    public void AddSelect()
    {
        switch (SelectedTab)
        {
            case 0:

                // Reload and selection run together in one queued step, so the selection always
                // sees the reloaded collection.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    SZVTD_Grid();
                    if (StaffGrid_Col.Count() > 0)
                    {
                        SelectedIDSZV_TD = StaffGrid_Col.Last();
                        Index2 = StaffGrid_Col.IndexOf(SelectedIDSZV_TD);
                        grid2.ScrollIntoView(SelectedIDSZV_TD, null);
                        // Records the same pair that the Index2 setter has already stored.
                        SetValue(SelectedTab, Index2);
                    }
                }, DispatcherPriority.Normal);
                break;

            case 1:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    stajGrid_upd();
                    if (StajGrid_Col.Count() > 0)
                    {
                        StajGrid_Col_Selected = StajGrid_Col.Last();
                        Index3 = StajGrid_Col.IndexOf(StajGrid_Col_Selected);
                        grid3.ScrollIntoView(StajGrid_Col_Selected, null);
                        SetValue(SelectedTab, Index3);
                    }
                }, DispatcherPriority.Normal);
                break;

            case 2:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    zpGrid_upd();
                    if (ZpGrid.Count() > 0)
                    {
                        SelectedZpGrid = ZpGrid.Last();
                        Index4 = ZpGrid.IndexOf(SelectedZpGrid);
                        grid4.ScrollIntoView(SelectedZpGrid, null);
                        SetValue(SelectedTab, Index4);
                    }
                }, DispatcherPriority.Normal);
                break;

            case 3:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    dnpGrid_upd();
                    if (DnpGrid.Count() > 0)
                    {
                        DnpGrid_Selected = DnpGrid.Last();
                        Index5 = DnpGrid.IndexOf(DnpGrid_Selected);
                        grid5.ScrollIntoView(DnpGrid_Selected, null);
                        SetValue(SelectedTab, Index5);
                    }
                }, DispatcherPriority.Normal);
                break;

            case 4:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    dswGrid_upd();
                    if (DswGrid.Count() > 0)
                    {
                        SelectedDswGrid = DswGrid.Last();
                        Index6 = DswGrid.IndexOf(SelectedDswGrid);
                        grid6.ScrollIntoView(SelectedDswGrid, null);
                        SetValue(SelectedTab, Index6);
                    }
                }, DispatcherPriority.Normal);
                break;

            case 5:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    ossGrid_upd();
                    if (OssGrid.Count() > 0)
                    {
                        OssGrid_Selected = OssGrid.Last();
                        Index7 = OssGrid.IndexOf(OssGrid_Selected);
                        grid7.ScrollIntoView(OssGrid_Selected, null);
                        SetValue(SelectedTab, Index7);
                    }
                }, DispatcherPriority.Normal);
                break;
        }
    }

    /// <summary>
    /// Callback for the edit dialogs. It keeps the current tab's row position across the reload, so
    /// the edited row stays highlighted as long as the reload returns rows in the same order.
    /// Example: editing row 3 of 5 reloads the five rows and selects index 3 again.
    /// </summary>
    public void EditSelect()
    {
        switch (SelectedTab)
        {
            case 0:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    // The position is captured inside the queued step but before the reload, so it
                    // survives whatever the reload does to the selection.
                    int RowIndex1 = Index2;
                    SZVTD_Grid();
                    if (StaffGrid_Col.Count() > 0)
                    {
                        Index2 = RowIndex1;
                        // The saved index is used as it is, without being clamped to the new row
                        // count.
                        SelectedIDSZV_TD = StaffGrid_Col[Index2];
                        grid2.ScrollIntoView(SelectedIDSZV_TD, null);
                        SetValue(SelectedTab, Index2);
                    }
                }, DispatcherPriority.Normal);

                break;

            case 1:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex2 = Index3;
                    stajGrid_upd();
                    if (StajGrid_Col.Count() > 0)
                    {
                        Index3 = RowIndex2;
                        StajGrid_Col_Selected = StajGrid_Col[Index3];
                        grid3.ScrollIntoView(StajGrid_Col_Selected, null);
                        SetValue(SelectedTab, Index3);
                    }
                }, DispatcherPriority.Normal);
                break;

            case 2:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex3 = Index4;
                    zpGrid_upd();
                    if (ZpGrid.Count() > 0)
                    {
                        Index4 = RowIndex3;
                        SelectedZpGrid = ZpGrid[Index4];
                        grid4.ScrollIntoView(SelectedZpGrid, null);
                        SetValue(SelectedTab, Index4);
                    }
                }, DispatcherPriority.Normal);
                break;

            case 3:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex4 = Index5;
                    dnpGrid_upd();
                    if (DnpGrid.Count() > 0)
                    {
                        Index5 = RowIndex4;
                        DnpGrid_Selected = DnpGrid[Index5];
                        grid5.ScrollIntoView(DnpGrid_Selected, null);
                        SetValue(SelectedTab, Index5);
                    }
                }, DispatcherPriority.Normal);
                break;

            case 4:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex5 = Index6;
                    dswGrid_upd();
                    if (DswGrid.Count() > 0)
                    {
                        Index6 = RowIndex5;
                        SelectedDswGrid = DswGrid[Index6];
                        grid6.ScrollIntoView(SelectedDswGrid, null);
                        SetValue(SelectedTab, Index6);
                    }
                }, DispatcherPriority.Normal);
                break;

            case 5:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex6 = Index7;
                    ossGrid_upd();
                    if (OssGrid.Count() > 0)
                    {
                        Index7 = RowIndex6;
                        OssGrid_Selected = OssGrid[Index7];
                        grid7.ScrollIntoView(OssGrid_Selected, null);
                        SetValue(SelectedTab, Index7);
                    }
                }, DispatcherPriority.Normal);
                break;
        }
    }

    /// <summary>
    /// Called after deletion. It reloads the current tab's grid and selects the row just above the
    /// old position, clamped into the new list. Example with 5 rows: deleting index 3 leaves 4 rows
    /// and selects index 2. Deleting index 0 gives -1, which is clamped to 0. If several ticked
    /// rows were removed from old index 4 and 2 rows remain, 3 is clamped to 1.
    /// </summary>
    public void DeleteSelect()
    {
        switch (SelectedTab)
        {
            case 0:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    // Old index minus one, read before the reload replaces the rows.
                    int RowIndex1 = Index2 - 1;
                    SZVTD_Grid();
                    // An empty grid after the reload leaves the selection and the recorded index
                    // unchanged.
                    if (StaffGrid_Col.Count() > 0)
                    {
                        Index2 = RowIndex1;
                        // Clamp first to the first row, then to the last row of the reloaded list.
                        if (Index2 < 0)
                            Index2 = 0;
                        if (Index2 >= StaffGrid_Col.Count)
                            Index2 = StaffGrid_Col.Count - 1;
                        SelectedIDSZV_TD = StaffGrid_Col[Index2];
                        grid2.ScrollIntoView(SelectedIDSZV_TD, null);
                        SetValue(SelectedTab, Index2);
                    }
                }, DispatcherPriority.Normal);

                break;

            case 1:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex2 = Index3 - 1;
                    stajGrid_upd();
                    if (StajGrid_Col.Count() > 0)
                    {
                        Index3 = RowIndex2;
                        if (Index3 < 0)
                            Index3 = 0;
                        if (Index3 >= StajGrid_Col.Count)
                            Index3 = StajGrid_Col.Count - 1;
                        StajGrid_Col_Selected = StajGrid_Col[Index3];
                        grid3.ScrollIntoView(StajGrid_Col_Selected, null);
                        SetValue(SelectedTab, Index3);
                    }
                }, DispatcherPriority.Normal);

                break;

            case 2:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex3 = Index4 - 1;
                    zpGrid_upd();
                    if (ZpGrid.Count() > 0)
                    {
                        Index4 = RowIndex3;
                        if (Index4 < 0)
                            Index4 = 0;
                        if (Index4 >= ZpGrid.Count)
                            Index4 = ZpGrid.Count - 1;
                        SelectedZpGrid = ZpGrid[Index4];
                        grid4.ScrollIntoView(SelectedZpGrid, null);
                        SetValue(SelectedTab, Index4);
                    }
                }, DispatcherPriority.Normal);

                break;

            case 3:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex4 = Index5 - 1;
                    dnpGrid_upd();
                    if (DnpGrid.Count() > 0)
                    {
                        Index5 = RowIndex4;
                        if (Index5 < 0)
                            Index5 = 0;
                        if (Index5 >= DnpGrid.Count)
                            Index5 = DnpGrid.Count - 1;
                        DnpGrid_Selected = DnpGrid[Index5];
                        grid5.ScrollIntoView(DnpGrid_Selected, null);
                        SetValue(SelectedTab, Index5);
                    }
                }, DispatcherPriority.Normal);

                break;

            case 4:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex5 = Index6 - 1;
                    dswGrid_upd();
                    if (DswGrid.Count() > 0)
                    {
                        Index6 = RowIndex5;
                        if (Index6 < 0)
                            Index6 = 0;
                        if (Index6 >= DswGrid.Count)
                            Index6 = DswGrid.Count - 1;
                        SelectedDswGrid = DswGrid[Index6];
                        grid6.ScrollIntoView(SelectedDswGrid, null);
                        SetValue(SelectedTab, Index6);
                    }
                }, DispatcherPriority.Normal);

                break;

            case 5:

                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    int RowIndex6 = Index7 - 1;
                    ossGrid_upd();
                    if (OssGrid.Count() > 0)
                    {
                        Index7 = RowIndex6;
                        if (Index7 < 0)
                            Index7 = 0;
                        if (Index7 >= OssGrid.Count)
                            Index7 = OssGrid.Count - 1;
                        OssGrid_Selected = OssGrid[Index7];
                        grid7.ScrollIntoView(OssGrid_Selected, null);
                        SetValue(SelectedTab, Index7);
                    }
                }, DispatcherPriority.Normal);

                break;
        }
    }



    /// <summary>
    /// Queues selection of the first row in every detail grid and sets each matching index
    /// property; empty grids are skipped. Each index setter records its value under the current
    /// SelectedTab. Every first row has index 0, so the recorded value stays 0.
    /// </summary>
    public void CurrentRowStart()
    {
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (StaffGrid_Col.Count() > 0)
            {
                SelectedIDSZV_TD = StaffGrid_Col.First();
                Index2 = StaffGrid_Col.IndexOf(SelectedIDSZV_TD);
            }

            if (StajGrid_Col.Count() > 0)
            {
                StajGrid_Col_Selected = StajGrid_Col.First();
                Index3 = StajGrid_Col.IndexOf(StajGrid_Col_Selected);
            }

            if (ZpGrid.Count() > 0)
            {
                SelectedZpGrid = ZpGrid.First();
                Index4 = ZpGrid.IndexOf(SelectedZpGrid);
            }

            if (DnpGrid.Count() > 0)
            {
                DnpGrid_Selected = DnpGrid.First();
                Index5 = DnpGrid.IndexOf(DnpGrid_Selected);
            }

            if (DswGrid.Count() > 0)
            {
                SelectedDswGrid = DswGrid.First();
                Index6 = DswGrid.IndexOf(SelectedDswGrid);
            }

            if (OssGrid.Count() > 0)
            {
                OssGrid_Selected = OssGrid.First();
                Index7 = OssGrid.IndexOf(OssGrid_Selected);
            }
        }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Resets the remembered position of all six tabs to row 0, then queues selection of each
    /// grid's first row. Clear comes first because Dictionary.Add throws on a key that already
    /// exists. In the SelectedFile setter this runs before the grid reloads there, but the queued
    /// selection runs after them and sees the new rows.
    /// </summary>
    public void NewValue()
    {
        keyValues.Clear();

        for (int i = 0; i < 6; i++)
        {
            keyValues.Add(i, 0);
        }

        CurrentRowStart();
    }

    /// <summary>
    /// Indexer assignment adds the key when it is missing and overwrites it otherwise, so any tab
    /// number is accepted.
    /// </summary>
    public void SetValue(int tab, int index)
    {
        keyValues[tab] = index;
    }

    #endregion Grid


    #region Copy
    /// <summary>
    /// Opens the copy dialog for the selected form in mode 1 and reloads the form list when the
    /// dialog closes. Copy_Btn2_Click and Copy_Btn3_Click differ only in passing 2 and 3. Nothing
    /// happens when no form is selected.
    /// </summary>
    public void Copy_Btn1_Click()
    {
        if (SelectedFile != null)
        {
            _dialogService.ShowDialog_EFS_Copy(_mainWindow, () =>
            {
                efsGrid_upd();
            }, SelectedFile.ID, 1);
        }
    }
    public void Copy_Btn2_Click()
    {
        if (SelectedFile != null)
        {
            _dialogService.ShowDialog_EFS_Copy(_mainWindow, () =>
            {
                efsGrid_upd();
            }, SelectedFile.ID, 2);
        }
    }
    public void Copy_Btn3_Click()
    {
        if (SelectedFile != null)
        {
            _dialogService.ShowDialog_EFS_Copy(_mainWindow, () =>
            {
                efsGrid_upd();
            }, SelectedFile.ID, 3);
        }
    }
    #endregion Copy

    #region CopyEFS1
    /// <summary>
    /// Opens the form editor in add mode with copyEfs set and the selected form's ID as the source.
    /// When the editor closes, SelectLast selects the last form in the reloaded list.
    /// </summary>
    public void CopyEFS_Click()
    {
        if (SelectedFile == null)
        {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Нет данных для копирования!", "Ok");
            return;
        }

        // This class sets the copy flag here and does not clear it anywhere.
        FormsOptions.copyEfs = true;
        FormsOptions.Action = "add";
        FormsOptions.efsID = SelectedFile.ID;

        _dialogService.ShowDialog_EFS_Edit(_mainWindow, SelectLast);
    }
    #endregion CopyEFS1

    /// <summary>
    /// Deletes OSS records: every row whose check box is ticked, or the highlighted row when none
    /// is ticked. The user confirms with the count shown, each ID is deleted through Methods, and
    /// DeleteSelect then reloads the current tab one row higher. The handler is async void, so an
    /// exception after the await is caught and logged here rather than reaching the caller.
    /// </summary>
    public async void EFS_OSS_EditFrmDel_Click()
    {
        try
        {
            // Берём записи сразу из OssGrid (у которых IsSelected == true)
            var idsToDelete = OssGrid
                .Where(x => x.IsSelected.GetValueOrDefault())
                .Select(x => x.ID)
                .ToList();

            // Если не выбрано ни одной записи чекбоксом, то попробуем использовать выбранную строку
            if (!idsToDelete.Any() && OssGrid_Selected != null)
            {
                idsToDelete.Add(OssGrid_Selected.ID);
            }

            // Nothing ticked and nothing highlighted: show a message and stop without asking for
            // confirmation.
            if (!idsToDelete.Any())
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать запись для удаления!", "Ok");
                return;
            }

            // With the highlighted-row fallback the count shown is 1.
            bool result = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Подтверждение", $"Вы уверены, что хотите удалить {idsToDelete.Count} записей?", "YesNo");
            if (result == false)
                return;

            foreach (var id in idsToDelete)
            {
                // Records are deleted one at a time. An exception stops the loop, keeps the
                // deletions already made and skips the reload below.
                Methods.DeleteEfsOSS(id);
            }

            db.ChangeTracker.DetectChanges();

            // Replaced after deletion so later reads through db start from a context with nothing
            // tracked.
            db = new pu6Entities();

            DeleteSelect();
        }
        catch (Exception ex)
        {
            log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod()!.Name}_{ex.Message}");
        }
    }
    /// <summary>
    /// Opens the DNP editor for the highlighted row and passes its ID in Transport.ID. EditSelect
    /// then restores the same row position.
    /// </summary>
    public void EFS_DNP_Edit_Edit_Frm_Click()
    {
        if (DnpGrid_Selected != null)
        {
            Transport.ID = DnpGrid_Selected.ID;
            FormsOptions.Action = "edit";
            _dialogService.ShowDialog_EFS_DNP_Edit(_mainWindow, EditSelect);
        }
    }
    /// <summary>
    /// Same tick-or-highlight deletion flow as the OSS handler, applied to DNP records through
    /// DeleteEfsDNP.
    /// </summary>
    public async void EFS_DNP_Del_Click()
    {
        try
        {
            var idsToDelete = DnpGrid
                .Where(x => x.IsSelected.GetValueOrDefault())
                .Select(x => x.ID)
                .ToList();

            if (!idsToDelete.Any() && DnpGrid_Selected != null)
            {
                idsToDelete.Add(DnpGrid_Selected.ID);
            }

            if (!idsToDelete.Any())
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать запись для удаления!", "Ok");
                return;
            }

            bool result = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Подтверждение", $"Вы уверены, что хотите удалить {idsToDelete.Count} записей?", "YesNo");
            if (result == false)
                return;

            foreach (var id in idsToDelete)
            {
                Methods.DeleteEfsDNP(id);
            }

            db.ChangeTracker.DetectChanges();

            db = new pu6Entities();

            DeleteSelect();
        }
        catch (Exception ex)
        {
            log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod()!.Name}_{ex.Message}");
        }
    }

    /// <summary>
    /// Builds the print report for the selected form and opens the resulting PDF. The form row is
    /// read through the long-lived db and stored in the static EFS_Print_static.EFS_Data before the
    /// print view model is created. On Windows the path returned by OpenPDF opens with the program
    /// the shell associates with it. On Linux, okular is started on a fixed report.pdf path; on any
    /// other system nothing is opened.
    /// </summary>
    public async Task PrintEFS_Click()
    {
        try
        {
            // An InsID of 0 means no insurer has been chosen.
            if (Options.InsID == 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать Страхователя!", "Ok");
                return;
            }

            if (SelectedFile == null)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Нет данных для печати", "Ok");
                return;
            }

            if (Options.InsID != 0 && SelectedFile != null)
            {
                long iD = SelectedFile.ID;
                EFS_Print_static.EFS_Data = db.FormsEFS_2023.FirstOrDefault(x => x.ID == iD);
                EFS_PrintViewModel eFS_PrintViewModel = new EFS_PrintViewModel(_mainWindow);
                // createReport must run before OpenPDF, which returns the path used on Windows.
                eFS_PrintViewModel.createReport(_mainWindow);

                var text = eFS_PrintViewModel.OpenPDF();

                if (OperatingSystem.IsWindows())
                {
                    // UseShellExecute lets the operating system choose the program registered for
                    // the file type.
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = @text,
                        UseShellExecute = true
                    });
                }
                else if (OperatingSystem.IsLinux())
                {
                    // Built from the application base directory, independently of the value
                    // returned by OpenPDF.
                    string tempPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Reports", "report.pdf");
                    // The process is started without a shell, so Arguments wraps the plain path in
                    // double quotes.

                    ProcessStartInfo psi = new ProcessStartInfo
                    {
                        FileName = "okular",
                        Arguments = $"\"{tempPath}\"",
                        UseShellExecute = false
                    };

                    Process.Start(psi);

                    // Writes the launched command line to the console.
                    Console.WriteLine($"{psi.FileName} {psi.Arguments}");
                }
            }
        }
        catch (Exception ex)
        {
            log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod()!.Name}_{ex.Message}");
        }
    }

    /// <summary>
    /// Wraps each '/'-separated segment that contains a space in single quotes and joins the path
    /// again. Example: "/home/u/My Docs/r.pdf" splits into "", "home", "u", "My Docs", "r.pdf".
    /// Segment 3 becomes "'My Docs'", the leading empty segment is skipped because the builder
    /// already starts with "/", and the trailing "/" is trimmed, giving "/home/u/'My Docs'/r.pdf".
    /// A path without spaces is returned unchanged.
    /// </summary>
    public string Shielding(string path)
    {
        StringBuilder replace = new StringBuilder("/");
        string fin = "";
        var s = path.Split("/");
        // Local map from segment index to segment text; it hides the keyValues field inside this
        // method.
        Dictionary<int, string> keyValues = new Dictionary<int, string>();
        foreach (var item in s.Select((value, index) => new { value, index }).Where(x => x.value.Contains(" ")))
        {
            keyValues.Add(item.index, item.value);
        }

        if (keyValues.Count > 0)
        {
            foreach (var item in keyValues)
            {
                keyValues[item.Key] = "'" + item.Value + "'";
            }

            foreach (var item in s.Select((value, index) => new { value, index }))
            {
                // Only an empty first segment, produced by a leading '/', is dropped. A relative
                // path such as "a b/c" comes back as "/'a b'/c", and an inner "//" is kept.
                if (item.value == "" && item.index == 0)
                    continue;
                else
                {
                    if (keyValues.ContainsKey(item.index))
                        replace.Append(keyValues[item.index]);
                    else
                        replace.Append(item.value);

                    replace.Append("/");
                }
            }

            fin = replace.ToString();
            // Every segment is followed by '/', so the last one leaves a trailing slash. TrimEnd
            // also removes any further slashes at the end.
            if (fin.EndsWith("/"))
            {
                fin = fin.TrimEnd('/');
            }
        }
        else
        {
            fin = path;
        }

        return fin;
    }

    #region Заполняет строки
    public void Load()
    {

    }
    #endregion Заполняет строки

    #region ЕФС-1  грид
    //создает список EFS1_Insurer
    private ObservableCollection<EFSGridViewModel> _EFS1_Insurer = new ObservableCollection<EFSGridViewModel>();
    #endregion ЕФС-1 грид

    #region ЕФС-2
    private void dnpEditBtn_Click()
    {
    }
    /// <summary>
    /// Opens the OSS editor in add mode for the selected form and allows at most one OSS record per
    /// form. If the OSS grid already has a row, a message is shown and no dialog opens. A selected
    /// form with a non-zero ID is required. Afterwards AddSelect reloads the current tab and
    /// selects its last row.
    /// </summary>
    private void EFS_OSS_AddFrm_Click()
    {
        if (SelectedFile != null && SelectedFile.ID != 0)
        {
            if (OssGrid != null && OssGrid.Count > 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Эта пачка ЕФС-1 уже содержит сведения о начисленных страховых взносах на обязательное социальное страхование от несчастных случаев на производстве и профессиональных заболеваний", "Ok");
                return;
            }

            FormsOptions.efsID = SelectedFile.ID;
            FormsOptions.Action = "add";

            _dialogService.ShowDialog_EFS_OSS_Edit(_mainWindow, AddSelect);
        }
    }
    #endregion ЕФС-2

    #region Insurer
    /// <summary>
    /// Runs when the insurer dialog closes. HeaderChange comes first because it refreshes the
    /// header and reloads the form list, and every detail loader except SZVTD_Grid uses form ID 0
    /// while that list is empty. staffGrid_upd then copies Options.EFS_ID into the selected form
    /// object before the six detail grids reload.
    /// </summary>
    public void After_SplitInsur_Click()
    {
        HeaderChange();
        staffGrid_upd();
        SZVTD_Grid();
        stajGrid_upd();
        zpGrid_upd();
        dnpGrid_upd();
        dswGrid_upd();
        ossGrid_upd();
    }
    public void SplitInsur_Click()
    {
        // Opens the insurer chooser; all refreshing happens in the callback.
        _dialogService.ShowDialog_InsurerFrm(_mainWindow, After_SplitInsur_Click);
    }
    #endregion Insurer

    #region ЕФС-2 раздел 3
    /// <summary>
    /// Opens the DSW editor for the highlighted row. The row ID goes in FormsOptions.ID here, while
    /// the OSS and DNP editors receive Transport.ID. EditSelect restores the row position
    /// afterwards. A null row or an ID of 0 opens nothing.
    /// </summary>
    public void EFS_DSW_Edit()
    {
        if (SelectedDswGrid != null && SelectedDswGrid.ID != 0)
        {
            FormsOptions.ID = SelectedDswGrid.ID;
            FormsOptions.Action = "edit";

            _dialogService.ShowDialog_EFS_DSW_Edit(_mainWindow, EditSelect);
        }
    }
    /// <summary>
    /// Same deletion flow as the OSS handler, with two differences. The highlighted-row fallback
    /// also requires a non-zero ID. Each ID is narrowed with Convert.ToInt32, which throws
    /// OverflowException for values outside the int range, and that exception is logged.
    /// </summary>
    public async void EFS_DSW_EditFrmDel_Click()
    {
        try
        {
            var idsToDelete = DswGrid
                .Where(x => x.IsSelected.GetValueOrDefault())
                .Select(x => x.ID)
                .ToList();

            if (!idsToDelete.Any() && SelectedDswGrid != null && SelectedDswGrid.ID != 0)
            {
                idsToDelete.Add(SelectedDswGrid.ID);
            }

            if (!idsToDelete.Any())
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать запись для удаления!", "Ok");
                return;
            }

            bool result = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Подтверждение", $"Вы уверены, что хотите удалить {idsToDelete.Count} записей?", "YesNo");
            if (result == false)
                return;

            foreach (var id in idsToDelete)
            {
                Methods.DeleteEfsDSW(Convert.ToInt32(id));
            }

            db.ChangeTracker.DetectChanges();

            db = new pu6Entities();

            DeleteSelect();
        }
        catch (Exception ex)
        {
            log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod()!.Name}_{ex.Message}");
        }
    }
    /// <summary>
    /// Opens the DNP editor in add mode for the selected form and allows at most one DNP record per
    /// form. An existing row produces a message instead of the dialog.
    /// </summary>
    public void EFS_DNP_EditFrm_Click()
    {
        if (SelectedFile != null && SelectedFile.ID != 0)
        {
            if (DnpGrid != null && DnpGrid.Count > 0)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Эта пачка ЕФС-1 уже содержит сведения о досрочном назначении пенсии", "Ok");
                return;
            }

            FormsOptions.efsID = SelectedFile.ID;
            FormsOptions.Action = "add";

            _dialogService.ShowDialog_EFS_DNP_Edit(_mainWindow, AddSelect);
        }
    }
    /// <summary>
    /// Unlike DNP and OSS, DSW records have no per-form limit, so the editor always opens when a
    /// form with a non-zero ID is selected.
    /// </summary>
    public void EFS_DSW_EditFrm_Click()
    {
        if (SelectedFile != null && SelectedFile.ID != 0)
        {
            FormsOptions.efsID = SelectedFile.ID;
            FormsOptions.Action = "add";

            _dialogService.ShowDialog_EFS_DSW_Edit(_mainWindow, AddSelect);
        }
    }
    #endregion ЕФС-2 раздел 3

    #region ЕФС-2 разделы 4 и 5
    /// <summary>
    /// Opens the OSS editor for the highlighted row, passing its ID in Transport.ID, and restores
    /// the row position afterwards.
    /// </summary>
    public void EFS_OSS_EditFrm_Click()
    {
        if (OssGrid_Selected != null)
        {
            Transport.ID = OssGrid_Selected.ID;
            FormsOptions.Action = "edit";

            _dialogService.ShowDialog_EFS_OSS_Edit(_mainWindow, EditSelect);
        }
    }
    #endregion ЕФС-2 разделы 4 и 5

    #region ЕФС-1 раздел 1
    /// <summary>
    /// Opens the section 1 ZP editor in add mode for the selected form; it needs at least one form
    /// in the list. The form ID is cast to int before it is stored. The third argument is "" here
    /// and "edit" in the edit handler.
    /// </summary>
    public void EFS_ZP_EditFrm_Click()
    {
        if (EFS1_Insurer.Count > 0)
        {
            if (SelectedFile == null)
                return;

            var efsId = (int)SelectedFile.ID;

            FormsOptions.efsID = efsId;
            FormsOptions.Action = "add";

            _dialogService.ShowDialog_EFS_ZP_Edit(_mainWindow, AddSelect, "");
        }
    }
    /// <summary>
    /// Edit mode: the highlighted row's ID goes in FormsOptions.ID, and EditSelect keeps the row
    /// position when the dialog closes.
    /// </summary>
    public void EFS_ZP_EditFrmEdit_Click()
    {
        if (SelectedZpGrid != null)
        {
            FormsOptions.Action = "edit";
            FormsOptions.ID = SelectedZpGrid.ID;

            _dialogService.ShowDialog_EFS_ZP_Edit(_mainWindow, EditSelect, "edit");
        }
    }
    /// <summary>
    /// Same tick-or-highlight deletion flow, applied to section 1 ZP records through DeleteEfsZP.
    /// </summary>
    public async void EFS_ZP_EditFrmDel_Click()
    {
        try
        {
            var idsToDelete = ZpGrid
                .Where(x => x.IsSelected.GetValueOrDefault())
                .Select(x => x.ID)
                .ToList();

            if (!idsToDelete.Any() && SelectedZpGrid != null)
            {
                idsToDelete.Add(SelectedZpGrid.ID);
            }

            if (!idsToDelete.Any())
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать запись для удаления!", "Ok");
                return;
            }

            bool result = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Подтверждение", $"Вы уверены, что хотите удалить {idsToDelete.Count} записей?", "YesNo");
            if (result == false)
                return;

            foreach (var id in idsToDelete)
            {
                Methods.DeleteEfsZP(id);
            }

            db.ChangeTracker.DetectChanges();

            db = new pu6Entities();

            DeleteSelect();
        }
        catch (Exception ex)
        {
            log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod()!.Name}_{ex.Message}");
        }
    }
    /// <summary>
    /// Same tick-or-highlight deletion flow, applied to SZV-STAJ records through DeleteEfsStaj.
    /// </summary>
    public async void EFS_STAJ_EditDel_Click()
    {
        try
        {
            var idsToDelete = StajGrid_Col
                .Where(x => x.IsSelected.GetValueOrDefault())
                .Select(x => x.ID)
                .ToList();

            if (!idsToDelete.Any() && StajGrid_Col_Selected != null)
            {
                idsToDelete.Add(StajGrid_Col_Selected.ID);
            }

            if (!idsToDelete.Any())
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать запись для удаления!", "Ok");
                return;
            }

            bool result = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Подтверждение", $"Вы уверены, что хотите удалить {idsToDelete.Count} записей?", "YesNo");
            if (result == false)
                return;

            foreach (var id in idsToDelete)
            {
                Methods.DeleteEfsStaj(id);
            }

            db.ChangeTracker.DetectChanges();

            db = new pu6Entities();

            DeleteSelect();
        }
        catch (Exception ex)
        {
            log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod()!.Name}_{ex.Message}");
        }
    }
    /// <summary>
    /// Acts only when the SZV-STAJ grid has rows; if no row is highlighted, a message is shown. The
    /// row ID is cast to int and passed in Transport.ID.
    /// </summary>
    public void EFS_STAJ_EditFrmEdit_Click()
    {
        try
        {
            if (StajGrid_Col.Count > 0)
            {
                if (StajGrid_Col_Selected == null)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать запись!", "Ok");
                    return;
                }

                Transport.ID = (int)StajGrid_Col_Selected.ID;
                FormsOptions.Action = "edit";
                _dialogService.ShowDialog_EFS_STAJ_Edit(_mainWindow, EditSelect);
            }
        }
        catch (Exception ex)
        {
            log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod()!.Name}_{ex.Message}");
        }
    }
    /// <summary>
    /// In add mode Transport.ID carries the selected form's ID, not a row ID; the edit handler puts
    /// a row ID there.
    /// </summary>
    public void EFS_STAJ_EditFrm_Click()
    {
        if (SelectedFile != null && SelectedFile.ID != 0)
        {
            Transport.ID = SelectedFile.ID;
            FormsOptions.Action = "add";
            _dialogService.ShowDialog_EFS_STAJ_Edit(_mainWindow, AddSelect);
        }
    }
    /// <summary>
    /// Reloads the form list and copies Options.EFS_ID into the selected form object; the detail
    /// grids are not reloaded here.
    /// </summary>
    public void UpdatFormBtn_Click()
    {
        EFS1_Insurer.Clear();
        efsGrid_upd();
        staffGrid_upd();
    }

    /// <summary>
    /// Same tick-or-highlight deletion flow, applied to SZV-TD staff rows through DeleteEfsTD.
    /// </summary>
    public async void SZV_TD_EditStaffFrmDel_Click()
    {
        try
        {
            var idsToDelete = StaffGrid_Col
                .Where(x => x.IsSelected.GetValueOrDefault())
                .Select(x => x.ID)
                .ToList();

            if (!idsToDelete.Any() && SelectedIDSZV_TD != null)
            {
                idsToDelete.Add(SelectedIDSZV_TD.ID);
            }

            if (!idsToDelete.Any())
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать запись для удаления!", "Ok");
                return;
            }

            bool result = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Подтверждение", $"Вы уверены, что хотите удалить {idsToDelete.Count} записей?", "YesNo");
            if (result == false)
                return;

            foreach (var id in idsToDelete)
            {
                Methods.DeleteEfsTD(id);
            }

            db.ChangeTracker.DetectChanges();
            db = new pu6Entities();


            DeleteSelect();
        }
        catch (Exception ex)
        {
            log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod()!.Name}_{ex.Message}");
        }
    }
    /// <summary>
    /// Deletes the selected form after the user confirms, reloads the list synchronously and queues
    /// selection of the row above the old one, clamped at 0. Example: deleting the form at index 2
    /// selects index 1; deleting index 0 selects index 0. The queued step runs only when forms
    /// remain.
    /// </summary>
    public async void EFS_Edit_Del_Click()
    {
        if (SelectedFile == null)
        {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Нет данных для удаления!", "Ok");
            return;
        }

        bool result = await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Подтверждение", $"Вы уверены, что хотите удалить выбранную Форму ЕФС-1?", "YesNo");
        if (result == false)
            return;


        // Captured before the deletion and reload change the selection.
        int RowIndex = SelectedFileIndex;   //index - number row since zero

        Transport.ID = SelectedFile.ID;
        Methods.DeleteEFS(SelectedFile.ID);

        EFS1_Insurer.Clear();

        efsGrid_upd();

        Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (EFS1_Insurer.Count() > 0)
            {
                SelectedFileIndex = RowIndex - 1;
                if (SelectedFileIndex < 0)
                    SelectedFileIndex = 0;
                SelectedFile = EFS1_Insurer[SelectedFileIndex];
                grid.ScrollIntoView(SelectedFile, null);
            }
        }, DispatcherPriority.Normal);
    }
    //создает файл xml на основе данных в таблице
    public void CreateXML_Click()
    {
        // A form must be selected before any IDs are collected.
        if (SelectedFile == null)
        {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать страхователя!", "Ok");
            return;
        }

        // Collects the ticked row IDs of each detail grid into Transport.TransportDictID under
        // td_ids, staj_ids, zp_ids, dnp_ids, dsv_ids and oss_ids, then opens the XML dialog
        // without a callback. Only ticked rows count and the highlighted row is ignored, so a grid
        // with nothing ticked contributes an empty list. Every call overwrites all six keys.
        FormsOptions.efsID = SelectedFile.ID;

        //получить список выбранных записей из таблицы Сотрудники
        var td_ids = StaffGrid_Col
            .Where(x => x.IsSelected.GetValueOrDefault())
            .Select(x => x.ID)
            .ToList();

        Transport.TransportDictID["td_ids"] = td_ids;

        //получить список выбранных записей из таблицы Стаж             
        var staj_ids = StajGrid_Col
            .Where(x => x.IsSelected.GetValueOrDefault())
            .Select(x => x.ID)
            .ToList();

        Transport.TransportDictID["staj_ids"] = staj_ids;

        //получить список выбранных записей из таблицы Раздел 1        
        var zp_ids = ZpGrid
            .Where(x => x.IsSelected.GetValueOrDefault())
            .Select(x => x.ID)
            .ToList();

        Transport.TransportDictID["zp_ids"] = zp_ids;

        //получить список выбранных записей из таблицы Раздел 2        
        var dnp_ids = DnpGrid
            .Where(x => x.IsSelected.GetValueOrDefault())
            .Select(x => x.ID)
            .ToList();

        Transport.TransportDictID["dnp_ids"] = dnp_ids;

        //получить список выбранных записей из таблицы Раздел 3        
        var dsv_ids = DswGrid
            .Where(x => x.IsSelected.GetValueOrDefault())
            .Select(x => x.ID)
            .ToList();

        Transport.TransportDictID["dsv_ids"] = dsv_ids;

        //получить список выбранных записей из таблицы Раздел 4        
        var oss_ids = OssGrid
            .Where(x => x.IsSelected.GetValueOrDefault())
            .Select(x => x.ID)
            .ToList();

        Transport.TransportDictID["oss_ids"] = oss_ids;



        _dialogService.ShowDialog_EFS_CreateXml(_mainWindow, null);

    }
    #endregion ЕФС-1 раздел 1


    #region ЕФС-1
    /// <summary>
    /// Reloads the form list synchronously, then queues selection of the row at index and scrolls
    /// to it. The index is used as given.
    /// </summary>
    public void SelectRow2(int index)
    {
        efsGrid_upd();

        Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (EFS1_Insurer.Count() > 0)
            {
                SelectedFileIndex = index;
                SelectedFile = EFS1_Insurer[SelectedFileIndex];
                grid.ScrollIntoView(SelectedFile, null);
            }
        }, DispatcherPriority.Normal);
    }
    /// <summary>
    /// The callback reads SelectedFileIndex when the editor closes, not when it opens, and selects
    /// that row in the reloaded list.
    /// </summary>
    public void EFS_Edit_Edit_Open_Click()
    {
        if (SelectedFile != null)
        {
            FormsOptions.Action = "edit";
            FormsOptions.efsID = SelectedFile.ID;

            _dialogService.ShowDialog_EFS_Edit(_mainWindow, () => { SelectRow2(SelectedFileIndex); });
        }
    }
    /// <summary>
    /// Reloads the form list, then queues selection of its last row. The list is sorted by filling
    /// date, newest first, so the last row is the form with the earliest date.
    /// </summary>
    public void SelectLast()
    {
        efsGrid_upd();

        Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (EFS1_Insurer.Count() > 0)
            {
                SelectedFile = EFS1_Insurer.Last();
                SelectedFileIndex = EFS1_Insurer.IndexOf(SelectedFile);
                grid.ScrollIntoView(SelectedFile, null);
            }
        }, DispatcherPriority.Normal);
    }


    public void SelectRow(int index)
    {
    }

    /// <summary>
    /// Opens the form editor in add mode only when an insurer is chosen; otherwise it shows a
    /// message.
    /// </summary>
    public void EFS_Edit_Open_Click()
    {
        if (Options.InsID != 0)
        {
            FormsOptions.Action = "add";
            _dialogService.ShowDialog_EFS_Edit(_mainWindow, SelectLast);
        }
        else
        {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать Страхователя!", "Ok");
        }
    }
    #endregion

    #region Страхователь

    private long _InsID;
    /// <summary>
    /// Setting this clears and reloads the form list. efsGrid_upd filters by the static
    /// Options.InsID, not by this property.
    /// </summary>
    public long InsID
    {
        get => _InsID;
        set
        {
            _InsID = value;
            OnPropertyChanged(nameof(InsID));


            EFS1_Insurer.Clear();

            efsGrid_upd();
        }
    }

    public void SetInsIDFromInsurerViewModel(long insID)
    {
        // Обновляем значение InsID при получении сообщения от InsurerViewModel
        InsID = insID;
    }

    /// <summary>
    /// Rows of the form grid. Its Count also decides, in most detail loaders, whether the selected
    /// form's ID or 0 is used.
    /// </summary>
    public ObservableCollection<EFSGridViewModel> EFS1_Insurer
    {
        get => _EFS1_Insurer;
        set
        {
            _EFS1_Insurer = value;
            OnPropertyChanged(nameof(EFS1_Insurer));
        }
    }


    private bool _ClearSearchVisible;
    /// <summary>
    /// Shows the clear-search control while the list is filtered by a staff member.
    /// After_SearchStaff_Click sets it and ClearSearchStaff_Click resets it.
    /// </summary>
    public bool ClearSearchVisible
    {
        get => _ClearSearchVisible;
        set { _ClearSearchVisible = value; OnPropertyChanged(nameof(ClearSearchVisible)); }
    }

    /// <summary>
    /// Staff ID of the active filter, with 0 meaning no filter; efsGrid_upd writes it on every
    /// reload.
    /// </summary>
    private long _searchStaffId;
    public ReactiveCommand<Unit, Unit> SearchStaff { get; }
    /// <summary>
    /// FormsOptions.StaffID is set to 0 before the dialog opens, so the callback can tell whether
    /// someone was picked: a value still 0 afterwards means no choice.
    /// </summary>
    public void SearchStaff_Click()
    {
        try
        {
            FormsOptions.StaffID = 0;

            _dialogService.ShowDialog_StaffFrm(_mainWindow, After_SearchStaff_Click);
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }
    /// <summary>
    /// Filters only when the chosen ID exists in Staff; otherwise the list and the clear control
    /// stay as they were.
    /// </summary>
    private void After_SearchStaff_Click()
    {
        try
        {
            if (FormsOptions.StaffID != 0)
            {
                if (db.Staff.Any(x => x.ID == FormsOptions.StaffID))
                {
                    efsGrid_upd(FormsOptions.StaffID);
                    ClearSearchVisible = true;
                }
            }
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    public ReactiveCommand<Unit, Unit> ClearSearchStaff { get; }
    /// <summary>
    /// Removes the staff filter and reloads the full list.
    /// </summary>
    public void ClearSearchStaff_Click()
    {
        ClearSearchVisible = false;
        _searchStaffId = 0;
        efsGrid_upd(0);
    }

    /// <summary>
    /// Rebuilds EFS1_Insurer from a new context: the forms of Options.InsID, newest DateFilling
    /// first, with related rows loaded for the staff filter. With staff_id 0 every form is listed.
    /// Otherwise a form is kept only if the person appears in its SZV-TD rows, its SZV-STAJ rows,
    /// or the staff rows of its section 1 ZP or DSW records.
    /// </summary>
    public void efsGrid_upd(long staff_id = 0)
    {
        try
        {
            _searchStaffId = staff_id;

            pu6Entities db1 = new pu6Entities();

            // Cleared before the query, so a failing query leaves the list empty and the error is
            // logged.
            EFS1_Insurer.Clear();

            var formsEfs = db1.FormsEFS_2023
                .Include(x => x.FormsZP_Razd_1)
                .Include(x => x.FormsDSW_2023)
                .Include(x => x.FormsSZV_STAJ_2023)
                .Include(x => x.FormsSZV_TD_2020_Staff)
                    .Include(x => x.Assignee)
                    .Where(x => x.InsurerID == Options.InsID)
                .OrderByDescending(x => x.DateFilling)
                .ToList();

            // Numbering counts only the rows that are kept. Example: with three forms and the
            // middle one filtered out, the rows are numbered 1 and 2.
            var RowNumber = 1;

            foreach (var item in formsEfs)
            {
                if (staff_id != 0)
                {
                    // The IDs of this form's ZP and DSW records drive two extra database queries
                    // per form, which run only while a staff filter is active.
                    List<long> zp_ids = item.FormsZP_Razd_1.Select(x => x.ID).ToList();
                    List<long> dsw_ids = item.FormsDSW_2023.Select(x => x.ID).ToList();

                    // A form passes the filter if any one of the four checks matches.
                    if (!(item.FormsSZV_TD_2020_Staff.Any(x => x.StaffID == staff_id)
                        || item.FormsSZV_STAJ_2023.Any(x => x.StaffID == staff_id)
                        || db1.FormsZP_Razd_1_Staff.Where(x => zp_ids.Contains(x.FormsZP_Razd_1_ID)).Select(x => x.StaffID).ToList().Contains(staff_id)
                        || db1.FormsDSW_2023_Staff.Where(x => dsw_ids.Contains(x.FormsDSW_2023_ID)).Select(x => x.StaffID).ToList().Contains(staff_id)))
                        continue;
                }

                string assignee;
                // Assignee text: TypePayer 0 uses NameShort, or Name when NameShort is empty. Any
                // other TypePayer joins last, first and middle name with spaces. A form without an
                // assignee shows an empty string.
                if (item.Assignee != null)
                {
                    if (item.Assignee.TypePayer == 0)
                    {
                        if (!String.IsNullOrEmpty(item.Assignee.NameShort))
                        {
                            assignee = item.Assignee.NameShort;
                        }
                        else
                        {
                            assignee = item.Assignee.Name;
                        }
                    }
                    else
                    {
                        assignee = item.Assignee.LastName + " " + item.Assignee.FirstName + " " + item.Assignee.MiddleName;
                    }
                }
                else
                {
                    assignee = "";
                }

                // DateFilling is shown as text with a two-digit day and month and a four-digit
                // year, separated by dots.
                EFSGridViewModel g = new EFSGridViewModel
                {
                    RowNumber = RowNumber++,
                    ID = item.ID,
                    Assignee = assignee,
                    DateFilling = item.DateFilling.ToString("dd.MM.yyyy"),
                };

                EFS1_Insurer.Add(g);
            }
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }
    #endregion

    #region Heder
    /// <summary>
    /// Position of the selected form in EFS1_Insurer. The delete and edit callbacks read it to
    /// decide which row to select after a reload.
    /// </summary>
    private int _SelectedFileIndex;
    public int SelectedFileIndex
    {
        get => _SelectedFileIndex;
        set
        {
            _SelectedFileIndex = value;
            OnPropertyChanged(nameof(SelectedFileIndex));
        }
    }

    /// <summary>
    /// Header text before an insurer is chosen; HeaderChange replaces it.
    /// </summary>
    private string _insurerText = "Страхователь не выбран";
    public string InsurerText
    {
        get => _insurerText;
        set
        {
            _insurerText = value;
            OnPropertyChanged(nameof(InsurerText));
        }
    }
    //для выделения выбранной записи в таблице
    private EFSGridViewModel _selectedFile = new EFSGridViewModel();
    /// <summary>
    /// Choosing a form drives the whole view. A non-null value resets the tab positions, and all
    /// six detail grids always reload for the new form. Setting the same object again still runs
    /// the reloads, because only the change notification is skipped.
    /// </summary>
    public EFSGridViewModel SelectedFile
    {
        get => _selectedFile;
        set
        {
            this.RaiseAndSetIfChanged(ref _selectedFile, value);

            if (SelectedFile != null)
            {
                if (SelectedFile.ID != 0)
                {
                    // A non-zero ID is saved as both the current and the last selected form and
                    // written to settings. ID 0, as on the empty object the constructor assigns,
                    // is not saved.
                    Options.EFS_ID = (int)SelectedFile.ID;
                    Options.LastSelectedID = (int)SelectedFile.ID;
                    methodsNonStatic.writeSetting();
                }
                // The reset happens before the reloads below, but the first-row selection it
                // queues runs after them.
                NewValue();
            }

            // The grids reload even for null, in which case the loaders use form ID 0.
            SZVTD_Grid();
            stajGrid_upd();
            zpGrid_upd();
            dnpGrid_upd();
            dswGrid_upd();
            ossGrid_upd();
        }
    }

    private StaffObject _SelectedIDSZV_TD;
    /// <summary>
    /// Highlighted SZV-TD staff row; it raises a notification only when a different object is
    /// assigned.
    /// </summary>
    public StaffObject SelectedIDSZV_TD
    {
        get => _SelectedIDSZV_TD;
        set
        {
            if (_SelectedIDSZV_TD != value)
            {
                _SelectedIDSZV_TD = value;
                OnPropertyChanged(nameof(SelectedIDSZV_TD));
            }

        }
    }


    //обновляет шапку, сгруппирована, чтобы можно было вызывать и в ручную (в других классах)
    public void HeaderChange()
    {
        InsurerText = Methods.HeaderChange();

        efsGrid_upd();
    }


    #endregion Heder

    #region SVZ-TD
    private ObservableCollection<StaffObject> _StaffGrid_Col = new ObservableCollection<StaffObject>();
    /// <summary>
    /// Rows of the SZV-TD staff grid, rebuilt in place by SZVTD_Grid.
    /// </summary>
    public ObservableCollection<StaffObject> StaffGrid_Col
    {
        get => _StaffGrid_Col;
        set
        {
            _StaffGrid_Col = value;
            OnPropertyChanged(nameof(StaffGrid_Col));
        }
    }

    /// <summary>
    /// Reloads nothing. It only copies Options.EFS_ID into the ID of the selected form object. When
    /// that object was picked from EFS1_Insurer it is the list row itself, so the row's ID changes
    /// too. Changing the ID does not run the SelectedFile setter, so no grid reloads.
    /// </summary>
    public void staffGrid_upd()
    {
        if (SelectedFile != null)
        {
            SelectedFile.ID = Options.EFS_ID;
        }
    }

    /// <summary>
    /// Loads the selected form's SZV-TD staff rows from a new context, ordered by last name, and
    /// rebuilds StaffGrid_Col with row numbers starting at 1. Unlike the other detail loaders it
    /// ignores EFS1_Insurer.Count; only a null SelectedFile gives form ID 0.
    /// </summary>
    public void SZVTD_Grid()
    {
        try
        {
            pu6Entities db1 = new pu6Entities();

            long efsId = 0;
            if (SelectedFile != null)
                efsId = SelectedFile.ID;

            var formsTd = db1.FormsSZV_TD_2020_Staff
                .Include(x => x.Staff)
                .Where(x => x.FormsEFS_2023_ID == efsId)
                .OrderBy(x => x.Staff.LastName)
                .ToList();

            if (formsTd != null)
            {
                StaffGrid_Col.Clear();
                var RowNumber = 1;
                foreach (var item in formsTd)
                {
                    string dateBirth = "";
                    // Birth date is shown in the current culture's short date format, or as an
                    // empty string when unknown.
                    if (item.Staff != null && item.Staff.DateBirth.HasValue)
                        dateBirth = item.Staff.DateBirth.Value.ToShortDateString();

                    // INN is left-padded with zeros to 12 characters, so "1234567890" becomes
                    // "001234567890", and is a single space when empty. Sex 0 shows "М", any other
                    // value "Ж", and no value "". Dismissed 1 shows "У"; anything else shows a
                    // space.
                    StaffObject g = new StaffObject
                    {
                        RowNumber = RowNumber++,
                        ID = item.ID,
                        FIO = item.Staff.LastName + " " + item.Staff.FirstName + " " + item.Staff.MiddleName,
                        SNILS = Utils.ParseSNILS(item.Staff.InsuranceNumber, item.Staff.ControlNumber),
                        INN = !String.IsNullOrEmpty(item.Staff.INN) ? item.Staff.INN.PadLeft(12, '0') : " ",
                        TabelNumber = item.Staff.TabelNumber,
                        Sex = item.Staff.Sex.HasValue ? (item.Staff.Sex.Value == 0 ? "М" : "Ж") : "",
                        Dismissed = item.Staff.Dismissed.HasValue ? (item.Staff.Dismissed.Value == 1 ? "У" : " ") : " ",
                        DateBirth = dateBirth,
                        DepName = item.Staff.DepartmentID.HasValue
                            ? (item.Staff.Department != null ? item.Staff.Department.Code + " " + item.Staff.Department.Name : " ")
                            : " ",
                        IsSelected = false,
                    };

                    StaffGrid_Col.Add(g);
                }
            }
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    /// <summary>
    /// Opens the SZV-TD staff editor in add mode for the selected form; at least one form must be
    /// listed. TypeTD is cleared first.
    /// </summary>
    public void OpenSZV_TD_EditStaffFrm()
    {
        try
        {
            if (EFS1_Insurer.Count > 0)
            {
                if (SelectedFile == null)
                    return;

                var efsId = (int)SelectedFile.ID;

                FormsOptions.TypeTD = null;
                FormsOptions.efsID = efsId;
                FormsOptions.Action = "add";

                _dialogService.ShowDialog_SZV_TD_EditStaff(_mainWindow, AddSelect);
            }
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }

    /// <summary>
    /// Edit mode: the highlighted row's ID, cast to int, is passed in FormsOptions.efsID, and
    /// EditSelect keeps the position afterwards. With no row highlighted a message is shown
    /// instead.
    /// </summary>
    public void OpenSZV_TD_EditStaffFrmEdit()
    {
        try
        {
            if (StaffGrid_Col.Count > 0)
            {
                if (SelectedIDSZV_TD == null)
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Сохранение", "Необходимо выбрать сотрудника!", "Ok");
                    return;
                }

                long id = (int)SelectedIDSZV_TD.ID;

                FormsOptions.TypeTD = null;
                FormsOptions.efsID = id;
                FormsOptions.Action = "edit";

                _dialogService.ShowDialog_SZV_TD_EditStaff(_mainWindow, EditSelect);
            }
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }
    #endregion SVZ-TD

    #region SVZ-STAJ
    private ObservableCollection<StajObject> _StajGrid_Col = new ObservableCollection<StajObject>();
    /// <summary>
    /// Rows of the SZV-STAJ grid, rebuilt in place by stajGrid_upd.
    /// </summary>
    public ObservableCollection<StajObject> StajGrid_Col
    {
        get => _StajGrid_Col;
        set
        {
            _StajGrid_Col = value;
            OnPropertyChanged(nameof(StajGrid_Col));
        }
    }

    private StajObject _StajGrid_Col_Selected = new StajObject();
    /// <summary>
    /// Starts as an empty object rather than null, so handlers that only check for null see a row
    /// before the user picks one.
    /// </summary>
    public StajObject StajGrid_Col_Selected
    {
        get => _StajGrid_Col_Selected;
        set
        {
            _StajGrid_Col_Selected = value;
            OnPropertyChanged(nameof(StajGrid_Col_Selected));
        }
    }

    /// <summary>
    /// Reads the form's SZV-STAJ records with staff and their base and preferential periods loaded,
    /// then maps them to StajObject in memory. The rows are sorted by the built FIO text and
    /// numbered after sorting, so row numbers follow name order. Form ID is 0 when the form list is
    /// empty or no form is selected.
    /// </summary>
    public void stajGrid_upd()
    {
        try
        {
            var efsId = 0;
            if (EFS1_Insurer.Count > 0)
                efsId = SelectedFile == null ? 0 : (int)SelectedFile.ID;

            var formsSzvStaj = new pu6Entities().FormsSZV_STAJ_2023
                .Include(x => x.Staff)
                .Include(X => X.FormsSZV_STAJ_2023_StajOsn)
                    .ThenInclude(y => y.FormsSZV_STAJ_2023_StajLgot)
                .Where(x => x.FormsEFS_2023_ID == efsId)
                .ToList()
                .Select(item => {
                    string code;
                    // Code 1 is initial, 2 is pension assignment, 3 is corrective and 4 is
                    // cancelling; any other value shows empty.
                    switch (item.Code)
                    {
                        case 1:
                            code = "Исходная";
                            break;
                        case 2:
                            code = "Назначение пенсии";
                            break;
                        case 3:
                            code = "Корректирующая";
                            break;
                        case 4:
                            code = "Отменяющая";
                            break;
                        default:
                            code = "";
                            break;
                    }

                    // A record without staff shows an empty FIO and SNILS and a space for INN. An
                    // empty FIO sorts before every named row.
                    StajObject staj = new StajObject
                    {
                        ID = item.ID,
                        FIO = item.Staff != null ? item.Staff.LastName + " " + item.Staff.FirstName + " " + item.Staff.MiddleName : "",
                        SNILS = item.Staff != null ? Utils.ParseSNILS(item.Staff.InsuranceNumber, item.Staff.ControlNumber) : "",
                        INN = !String.IsNullOrEmpty(item.Staff?.INN) ? item.Staff.INN.PadLeft(12, '0') : " ",
                        Code = code,
                        Year = item.Year.ToString() ?? "",
                        YearKor = (item.YearKor.HasValue ? item.YearKor.Value.ToString() : "") ?? "",
                        IsSelected = false,
                    };
                    return staj;
                })
                .OrderBy(x => x.FIO)
                .ToList();

            StajGrid_Col.Clear();
            var rowNumber = 1;
            foreach (var item in formsSzvStaj)
            {
                item.RowNumber = rowNumber++;
                StajGrid_Col.Add(item);
            }
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }
    #endregion SVZ-STAJ

    #region ЕФС-1 раздел 1
    private ObservableCollection<ZPObject> _ZpGrid = new ObservableCollection<ZPObject>();
    /// <summary>
    /// Rows of the section 1 ZP grid, rebuilt in place by zpGrid_upd.
    /// </summary>
    public ObservableCollection<ZPObject> ZpGrid
    {
        get => _ZpGrid;
        set
        {
            _ZpGrid = value;
            OnPropertyChanged(nameof(ZpGrid));
        }
    }

    private ZPObject _SelectedZpGrid = new ZPObject();
    /// <summary>
    /// Starts as an empty object rather than null, like the SZV-STAJ selection.
    /// </summary>
    public ZPObject SelectedZpGrid
    {
        get => _SelectedZpGrid;
        set
        {
            _SelectedZpGrid = value;
            OnPropertyChanged(nameof(SelectedZpGrid));
        }
    }

    /// <summary>
    /// Reads the form's section 1 ZP records from a new context in query order and rebuilds ZpGrid
    /// with row numbers starting at 1. Form ID is 0 when the form list is empty or no form is
    /// selected.
    /// </summary>
    public void zpGrid_upd()
    {
        try
        {
            var efsId = 0;
            if (EFS1_Insurer.Count > 0)
                efsId = SelectedFile == null ? 0 : (int)SelectedFile.ID;

            var formsZpRazd_1 = new pu6Entities().FormsZP_Razd_1
                .Where(x => x.FormsEFS_2023_ID == efsId)
                .ToList();

            // Maps month numbers 1 to 12 to display labels. A Month outside that range throws in
            // the lookup, and the catch logs it, keeping the rows added before it.
            Dictionary<byte, string> month_str = new Dictionary<byte, string>
            {
                { 1, "01 - январь" },
                { 2, "02 - февраль" },
                { 3, "03 - март" },
                { 4, "04 - апрель" },
                { 5, "05 - май" },
                { 6, "06 - июнь" },
                { 7, "07 - июль" },
                { 8, "08 - август" },
                { 9, "09 - сентябрь" },
                { 10, "10 - октябрь" },
                { 11, "11 - ноябрь" },
                { 12, "12 - декабрь" }
            };

            ZpGrid.Clear();
            var RowNumber = 1;
            foreach (var item in formsZpRazd_1)
            {
                string type;
                // Type 1 is initial, 2 corrective and 3 cancelling. Value 2 means corrective here
                // but pension assignment in the SZV-STAJ codes.
                switch (item.Type)
                {
                    case 1:
                        type = "Исходная";
                        break;
                    case 2:
                        type = "Корректирующая";
                        break;
                    case 3:
                        type = "Отменяющая";
                        break;
                    default:
                        type = "";
                        break;
                }

                // A correction year or month of null or 0 shows empty. Example: Month 3 with
                // Month_KO 0 shows "03 - март" and an empty correction month.
                ZPObject g = new ZPObject
                {
                    RowNumber = RowNumber++,
                    ID = item.ID,
                    Type = type,
                    Year = item.Year.ToString(),
                    YearKor = (item.Year_KO == null || item.Year_KO == 0 ? "" : item.Year_KO.ToString()) ?? "",
                    Month = month_str[item.Month],
                    MonthKor = (item.Month_KO == null || item.Month_KO == 0 ? "" : month_str[(byte)item.Month_KO]) ?? "",
                    IsSelected = false,
                };

                ZpGrid.Add(g);
            }

        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }
    #endregion ЕФС-1 раздел 1

    #region ЕФС-2 раздел 2
    private ObservableCollection<DNPObject> _DnpGrid = new ObservableCollection<DNPObject>();
    /// <summary>
    /// Rows of the DNP grid, rebuilt in place by dnpGrid_upd.
    /// </summary>
    public ObservableCollection<DNPObject> DnpGrid
    {
        get => _DnpGrid;
        set
        {
            _DnpGrid = value;
            OnPropertyChanged(nameof(DnpGrid));
        }
    }

    private DNPObject _DnpGrid_Selected;
    /// <summary>
    /// Starts as null, unlike the SZV-STAJ, ZP and OSS selections.
    /// </summary>
    public DNPObject DnpGrid_Selected
    {
        get => _DnpGrid_Selected;
        set
        {
            _DnpGrid_Selected = value;
            OnPropertyChanged(nameof(DnpGrid_Selected));
        }
    }


    /// <summary>
    /// Reads the form's DNP records in query order and rebuilds DnpGrid. Code 1 is initial, 2
    /// corrective and 3 cancelling; a null YearKor shows empty.
    /// </summary>
    public void dnpGrid_upd()
    {
        try
        {
            var efsId = 0;
            if (EFS1_Insurer.Count > 0)
                efsId = SelectedFile == null ? 0 : (int)SelectedFile.ID;

            var formsDnp = new pu6Entities().FormsDNP_2023
                .Where(x => x.FormsEFS_2023_ID == efsId)
                .ToList();

            DnpGrid.Clear();

            var RowNumber = 1;

            foreach (var item in formsDnp)
            {
                string code;
                switch (item.Code)
                {
                    case 1:
                        code = "Исходная";
                        break;
                    case 2:
                        code = "Корректирующая";
                        break;
                    case 3:
                        code = "Отменяющая";
                        break;
                    default:
                        code = "";
                        break;
                }
                DNPObject g = new DNPObject
                {
                    RowNumber = RowNumber++,
                    ID = item.ID,
                    Code = code,
                    Year = item.Year.ToString(),
                    YearKor = (item.YearKor == null ? "" : item.YearKor.ToString()) ?? "",
                    Shtat = item.StaffCountShtat.ToString(),
                    Fakt = item.StaffCountFakt.ToString(),
                    IsSelected = false,
                };

                DnpGrid.Add(g);
            }
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }
    #endregion ЕФС-2 раздел 2

    #region ЕФС-2 раздел 3
    private ObservableCollection<DSW2023> _DswGrid = new ObservableCollection<DSW2023>();
    /// <summary>
    /// Rows of the DSW grid, rebuilt in place by dswGrid_upd.
    /// </summary>
    public ObservableCollection<DSW2023> DswGrid
    {
        get => _DswGrid;
        set
        {
            _DswGrid = value;
            OnPropertyChanged(nameof(DswGrid));
        }
    }


    private DSW2023 _SelectedDswGrid;
    /// <summary>
    /// Starts as null; the DSW edit and delete handlers check both null and ID 0.
    /// </summary>
    public DSW2023 SelectedDswGrid
    {
        get => _SelectedDswGrid;
        set
        {
            _SelectedDswGrid = value;
            OnPropertyChanged(nameof(SelectedDswGrid));
        }
    }

    private int _SelectedTab;
    /// <summary>
    /// Tabs 0 to 5 are SZV-TD, SZV-STAJ, ZP section 1, DNP, DSW and OSS. Switching tabs queues
    /// restoring that tab's remembered row from keyValues and sets the index property again, which
    /// records the value under the new tab. Example: if row 4 was recorded for tab 2, returning to
    /// tab 2 selects ZpGrid[4]. An empty grid keeps its selection.
    /// </summary>
    public int SelectedTab
    {
        get => _SelectedTab;
        set {
            _SelectedTab = value;
            OnPropertyChanged(nameof(SelectedTab));
            switch (SelectedTab)
            {
                case 0:
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (StaffGrid_Col.Count() > 0)
                        {
                            SelectedIDSZV_TD = StaffGrid_Col[keyValues[0]];
                            Index2 = StaffGrid_Col.IndexOf(SelectedIDSZV_TD);
                        }
                    }, DispatcherPriority.Normal);
                    break;
                case 1:
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (StajGrid_Col.Count() > 0)
                        {
                            StajGrid_Col_Selected = StajGrid_Col[keyValues[1]];
                            Index3 = StajGrid_Col.IndexOf(StajGrid_Col_Selected);
                        }
                    }, DispatcherPriority.Normal);
                    break;
                case 2:
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (ZpGrid.Count() > 0)
                        {
                            SelectedZpGrid = ZpGrid[keyValues[2]];
                            Index4 = ZpGrid.IndexOf(SelectedZpGrid);
                        }
                    }, DispatcherPriority.Normal);
                    break;
                case 3:
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (DnpGrid.Count() > 0)
                        {
                            DnpGrid_Selected = DnpGrid[keyValues[3]];
                            Index5 = DnpGrid.IndexOf(DnpGrid_Selected);
                        }
                    }, DispatcherPriority.Normal);
                    break;
                case 4:
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (DswGrid.Count() > 0)
                        {
                            SelectedDswGrid = DswGrid[keyValues[4]];
                            Index6 = DswGrid.IndexOf(SelectedDswGrid);
                        }
                    }, DispatcherPriority.Normal);
                    break;
                case 5:
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        if (OssGrid.Count() > 0)
                        {
                            OssGrid_Selected = OssGrid[keyValues[5]];
                            Index7 = OssGrid.IndexOf(OssGrid_Selected);
                        }
                    }, DispatcherPriority.Normal);
                    break;
            }
        }
    }
    /// <summary>
    /// Reads the form's DSW records with their staff rows loaded and rebuilds DswGrid with row
    /// numbers starting at 1. Dates are shown in the current culture's short date format.
    /// </summary>
    public void dswGrid_upd()
    {
        try
        {
            var efsId = 0;
            if (EFS1_Insurer.Count > 0)
                efsId = SelectedFile == null ? 0 : (int)SelectedFile.ID;

            var formsDsw = new pu6Entities().FormsDSW_2023
                .Include(s => s.FormsDSW_2023_Staff)
                .Where(x => x.FormsEFS_2023_ID == efsId)
                .ToList();

            DswGrid.Clear();
            var RowNumber = 1;
            foreach (var item in formsDsw)
            {
                // Sum adds employer and payer fees over all staff rows, with null treated as 0.
                // Example: staff rows (100, null) and (50, 25) give 175. A record without staff
                // rows sums to 0.
                DSW2023 g = new DSW2023
                {
                    RowNumber = RowNumber++,
                    ID = item.ID,
                    Year = item.YEAR.ToString(),
                    NumInYear = item.NUM.ToString(),
                    Number = item.NUMBERPAYMENT,
                    DatePay = item.DATEPAYMENT.ToShortDateString(),
                    DateEx = item.DATEEXECUTPAYMENT.ToShortDateString(),
                    Sum = Utils.decToStr(item.FormsDSW_2023_Staff.Sum(x => (decimal?)((x.SUMFEEPFR_EMPLOYERS ?? 0) + (x.SUMFEEPFR_PAYER ?? 0)))),
                    IsSelected = false,
                };
                DswGrid.Add(g);
            }
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }
    #endregion ЕФС-2 раздел 3

    #region ЕФС-2 разделы 4 и 5
    private ObservableCollection<OSSObject> _OssGrid = new ObservableCollection<OSSObject>();
    /// <summary>
    /// Rows of the OSS grid, rebuilt in place by ossGrid_upd.
    /// </summary>
    public ObservableCollection<OSSObject> OssGrid
    {
        get => _OssGrid;
        set
        {
            _OssGrid = value;
            OnPropertyChanged(nameof(OssGrid));
        }
    }

    private OSSObject _OssGrid_Selected = new OSSObject();
    /// <summary>
    /// Starts as an empty object rather than null.
    /// </summary>
    public OSSObject OssGrid_Selected
    {
        get => _OssGrid_Selected;
        set
        {
            _OssGrid_Selected = value;
            OnPropertyChanged(nameof(OssGrid_Selected));
        }
    }

    /// <summary>
    /// Rebuilds OssGrid from the form's OSS records. The grid is cleared before the query, so a
    /// failure leaves it empty and the error is logged.
    /// </summary>
    public void ossGrid_upd()
    {
        try
        {
            OssGrid.Clear();

            var efsId = 0;
            if (EFS1_Insurer.Count > 0)
                efsId = SelectedFile == null ? 0 : (int)SelectedFile.ID;

            var formsOss = new pu6Entities().FormsOSS_2023
                .Where(x => x.FormsEFS_2023_ID == efsId)
                .ToList();
            var RowNumber = 1;
            foreach (var item in formsOss)
            {
                // The quarter label is the Code and Name of the DictionaryKvartal row with the
                // matching KvartalID, read through the long-lived db with two Single calls. Single
                // throws when that ID has no row or more than one, which the catch logs.
                OSSObject item1 = new OSSObject
                {
                    RowNumber = RowNumber++,
                    ID = item.ID,
                    Year = item.Year.ToString(),
                    Kvartal = db.DictionaryKvartal.Single(x => x.ID == item.KvartalID).Code + " - " + db.DictionaryKvartal.Single(x => x.ID == item.KvartalID).Name,
                    Korr = item.KorNum,
                    IsSelected = false,
                };

                OssGrid.Add(item1);
            }
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }
    #endregion ЕФС-2 раздел 4

    public ReactiveCommand<Unit, Unit> Copy_Btn1 { get; }
    public ReactiveCommand<Unit, Unit> Copy_Btn2 { get; }
    public ReactiveCommand<Unit, Unit> Copy_Btn3 { get; }
    public ReactiveCommand<Unit, Unit> CopyEFS { get; }


    /// <summary>
    /// The order of steps matters. Window and dialog service are stored first. SelectedFile then
    /// gets an empty object with ID 0, which resets the tab positions and loads empty detail grids.
    /// HeaderChange loads the form list, and each section loads its grid before its commands are
    /// created. Selecting the first form is queued, so its full detail reload happens after
    /// construction.
    /// </summary>
    public EFS_ListViewModel(Avalonia.Controls.Window mainWindow)
    {
        try
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();

            // Goes through the setter on purpose, so the tab keys and all detail grids are set up
            // before anything else reads them.
            SelectedFile = new EFSGridViewModel();

            HeaderChange();

            #region SVZ-TD
            staffGrid_upd();
            SZVTD_Grid();
            SZV_TD_EditStaffFrm = ReactiveCommand.Create(OpenSZV_TD_EditStaffFrm);
            SZV_TD_EditStaffFrmEdit = ReactiveCommand.Create(OpenSZV_TD_EditStaffFrmEdit);
            SZV_TD_EditStaffFrmDel = ReactiveCommand.Create(SZV_TD_EditStaffFrmDel_Click);
            #endregion SVZ-TD

            #region ЕФС-1

            EFS_Edit_Open = ReactiveCommand.Create(EFS_Edit_Open_Click);
            EFS_Edit_Edit = ReactiveCommand.Create(EFS_Edit_Edit_Open_Click);
            CreateXML = ReactiveCommand.Create(CreateXML_Click);
            EFS_Edit_Del = ReactiveCommand.Create(EFS_Edit_Del_Click);

            UpdatFormBtn = ReactiveCommand.Create(UpdatFormBtn_Click);

            #region SVZ-STAJ
            stajGrid_upd();
            EFS_STAJ_EditFrm = ReactiveCommand.Create(EFS_STAJ_EditFrm_Click);
            EFS_STAJ_EditFrmEdit = ReactiveCommand.Create(EFS_STAJ_EditFrmEdit_Click);
            EFS_STAJ_EditDel = ReactiveCommand.Create(EFS_STAJ_EditDel_Click);
            #endregion SVZ-STAJ

            #region ЕФС-1 раздел 1

            zpGrid_upd();
            EFS_ZP_EditFrm = ReactiveCommand.Create(EFS_ZP_EditFrm_Click);
            EFS_ZP_EditFrmEdit = ReactiveCommand.Create(EFS_ZP_EditFrmEdit_Click);
            EFS_ZP_EditFrmDel = ReactiveCommand.Create(EFS_ZP_EditFrmDel_Click);
            #endregion ЕФС-1 раздел 1
            #endregion ЕФС-1

            #region ЕФС-2
            #region ЕФС-2 раздел 2
            dnpGrid_upd();
            EFS_DNP_EditFrm = ReactiveCommand.Create(EFS_DNP_EditFrm_Click);
            EFS_DNP_Del = ReactiveCommand.Create(EFS_DNP_Del_Click);
            EFS_DNP_Edit_Edit_Frm = ReactiveCommand.Create(EFS_DNP_Edit_Edit_Frm_Click);
            #endregion ЕФС-2 раздел 2

            #region ЕФС-2 раздел 3
            dswGrid_upd();
            EFS_DSW_EditFrm = ReactiveCommand.Create(EFS_DSW_EditFrm_Click);
            EFS_DSW_EditFrmDel = ReactiveCommand.Create(EFS_DSW_EditFrmDel_Click);
            EFS_DSW_EditFrmEdit = ReactiveCommand.Create(EFS_DSW_Edit);
            #endregion ЕФС-2 раздел 3

            #region ЕФС-2 разделы 4 и 5

            ossGrid_upd();
            EFS_OSS_EditFrm = ReactiveCommand.Create(EFS_OSS_EditFrm_Click);
            EFS_OSS_AddFrm = ReactiveCommand.Create(EFS_OSS_AddFrm_Click);
            EFS_OSS_EditFrmDel = ReactiveCommand.Create(EFS_OSS_EditFrmDel_Click);
            #endregion ЕФС-2 разделы 4 и 5
            #endregion ЕФС-2

            SplitInsur = ReactiveCommand.Create(SplitInsur_Click);

            dnpEditBtn = ReactiveCommand.Create(dnpEditBtn_Click);
            PrintEFS = ReactiveCommand.CreateFromTask(PrintEFS_Click);

            Copy_Btn1 = ReactiveCommand.Create(Copy_Btn1_Click);
            Copy_Btn2 = ReactiveCommand.Create(Copy_Btn2_Click);
            Copy_Btn3 = ReactiveCommand.Create(Copy_Btn3_Click);
            CopyEFS = ReactiveCommand.Create(CopyEFS_Click);


            SearchStaff = ReactiveCommand.Create(SearchStaff_Click);
            ClearSearchStaff = ReactiveCommand.Create(ClearSearchStaff_Click);



            //select
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                // Assigning the first form runs the SelectedFile setter, which reloads all six
                // detail grids for it.
                if (EFS1_Insurer.Count() > 0)
                {
                    SelectedFile = EFS1_Insurer.First();
                    SelectedFileIndex = EFS1_Insurer.IndexOf(SelectedFile);
                }
            }, DispatcherPriority.Normal);




            // Without a window the grid fields keep their detached controls, and ScrollIntoView
            // acts on those.
            if (_mainWindow != null)
            {
                grid = _mainWindow.FindControl<DataGrid>("Table1");
                grid2 = _mainWindow.FindControl<DataGrid>("Table2");
                grid3 = _mainWindow.FindControl<DataGrid>("Table3");
                grid4 = _mainWindow.FindControl<DataGrid>("Table4");
                grid5 = _mainWindow.FindControl<DataGrid>("Table5");
                grid6 = _mainWindow.FindControl<DataGrid>("Table6");
                grid7 = _mainWindow.FindControl<DataGrid>("Table7");
            }



            // Guarantees keys 0 to 5 exist in keyValues before any tab switch reads them.
            NewValue();
        }
        catch (Exception ex)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
        }
    }


    #region ListBox
    /// <summary>
    /// Created in the constructor; every dialog and message box goes through it, with _mainWindow
    /// as owner.
    /// </summary>
    private IDialogService _dialogService;
    /// <summary>
    /// Stays null when the constructor receives no window.
    /// </summary>
    private Window _mainWindow = null;

    #endregion

    /// <summary>
    /// One row of the form list. Each setter raises PropertyChanged only when the value actually
    /// changes, and CallerMemberName supplies the property name.
    /// </summary>
    public class EFSGridViewModel : INotifyPropertyChanged
    {
        private long _id;
        public long ID
        {
            get => _id;
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged();
                }
            }
        }

        private long _RowNumber;
        public long RowNumber
        {
            get => _RowNumber;
            set
            {
                if (_RowNumber != value)
                {
                    _RowNumber = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Holds a DateTime, while efsGrid_upd fills only the text property DateFilling.
        /// </summary>
        private DateTime _dateFilling2;
        public DateTime DateFilling2
        {
            get => _dateFilling2;
            set
            {
                if (_dateFilling2 != value)
                {
                    _dateFilling2 = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _dateFilling;
        public string DateFilling
        {
            get => _dateFilling;
            set
            {
                if (_dateFilling != value)
                {
                    _dateFilling = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _assignee;
        public string Assignee
        {
            get => _assignee;
            set
            {
                if (_assignee != value)
                {
                    _assignee = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _isSelected;
        /// <summary>
        /// Plain bool tick state. The detail row types use a nullable IsSelected that the delete
        /// and XML handlers read with GetValueOrDefault, so null counts as not ticked.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
