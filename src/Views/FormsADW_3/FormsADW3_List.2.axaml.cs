/*
 * Code-behind for a window that lists the application rows of one selected record. Its add, edit
 * and delete buttons either open EditADW3_List dialogs or remove rows from the SQLite database.
 * Button clicks reach handlerAsync, which reads the grid selection into SelectedRows and maps the
 * button to an editor code. handlerEditOrAdd then calls handlerNullList to pick an application and
 * load its staff rows, and opens the editor for the first selected row. _selectedFile,
 * _selectedFile2 and the Parameters_P7L values ADW3_Stat and ADW3_CountEntry are shared state that
 * these calls read and rewrite, and they decide which path is taken.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Avalonia.Media;
using Avalonia.Markup.Xaml;
using PU.Models;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PU.Views.FormsADW_3;

public partial class FormsADW3_List : Window
{
    /// <summary>
    /// Each of these three setters casts with as, so assigning a value of another type stores null
    /// instead of throwing.
    /// </summary>
    public object SelectedFile
    {
        get => _selectedFile;
        set => _selectedFile = value as PP7_List; 
    }

    public object SelectedFile2
    {
        get => _selectedFile2;
        set => _selectedFile2 = value as ADW3_List;
    }

    public object SelectedFile_Staff
    {
        get => _selectedFile_Staff;
        set => _selectedFile_Staff = value as ADW_Insurer_Staff;
    }

    /// <summary>
    /// Waits 150 ms, then runs the editor path with code 31 and no staff check. The delay
    /// continuation may run off the UI thread, so the call is posted to the dispatcher unless it is
    /// already on it.
    /// </summary>
    private void PointerPressedHandler(object? sender, RoutedEventArgs e)
    {
        Task.Delay(150).ContinueWith(_ =>
        {
            if (Dispatcher.UIThread.CheckAccess())
                handlerEditOrAdd("31");
            else
                Dispatcher.UIThread.Post(() => handlerEditOrAdd("31"));
        });
    }
    
    /// <summary>
    /// Same delayed pattern with a = 32, which handlerEditOrAdd turns into 33, and b = 31. An
    /// application must therefore be chosen and have at least one staff row before the editor
    /// opens.
    /// </summary>
    private void PointerPressedHandler2(object? sender, RoutedEventArgs e)
    {
        Task.Delay(150).ContinueWith(_ =>
        {
            if (Dispatcher.UIThread.CheckAccess())
                handlerEditOrAdd("32", "31");
            else
                Dispatcher.UIThread.Post(() => handlerEditOrAdd("32", "31"));
        });
    }

    /// <summary>
    /// async void: callers do not wait for the dialog to close, which is why they return right
    /// after calling it.
    /// </summary>
    private async void ShowError(string message)
    {
        var dialog = new MessageBoxWindow(message, "Ошибка");
        await dialog.ShowDialog(this);
    }
    
    /// <summary>
    /// Only a Yes result runs onConfirm; any other result, including closing the dialog, runs
    /// onDecline.
    /// </summary>
    private async void ShowConfirmation(string message, Action onConfirm, Action onDecline)
    {
        var dialog = new MessageBoxWindow(message, "ПУ", MessageBoxButtons.YesNo);
        await dialog.ShowDialog(this);

        if (dialog.Result == MessageBoxResult.Yes)
            onConfirm();
        else
            onDecline();
    }

    /// <summary>
    /// Opens EditADW3_List for the first selected row with code a, after ADW3_CountEntry and b
    /// decide whether the entry may be worked on here. With b = 31 and CountEntry null or 0, flag
    /// is set, a becomes 33, CountEntry is stored as 0 and ADW3_Stat as 44. With b empty and
    /// CountEntry 2, flag is set and the loop later stores CountEntry 1 and ADW3_Stat 49. With b
    /// empty and CountEntry 1, an error is shown instead.
    /// </summary>
    private async void handlerEditOrAdd(string a, string b = "")
    {
        if (a == "32") a = "33";
        // Opens the picker with code b even when b is empty; the staff list it returns is handed
        // to the final editor.
        var listPup = await handlerNullList(b);
        // The at-least-one-staff rule applies only when the caller passed b.
        if (b != "")
        {
            if (listPup == null || listPup.Count == 0)
            {
                ShowError($"Необходимо, чтобы у страхователя был хотя бы один сотрудник!");
                return;
            }
        }
        
        // Created before any read below, so the later property writes never hit a null
        // Parameters_P7L.
        if (_selectedFile!.Parameters_P7L == null) _selectedFile.Parameters_P7L = new();
        string val = "";
        bool[] flag = { false };
        // val is captured once here, so the status changes made below do not alter which branch
        // the row loop takes.
        if (_selectedFile!.Parameters_P7L!.ADW3_Stat != null) val = _selectedFile.Parameters_P7L!.ADW3_Stat.ToString()!;

        if (val.Contains("46"))
        {
            // Asks again for an application, now with code a; the returned list is discarded and
            // only _selectedFile2 matters.
            if (_selectedFile2 == null) await handlerNullList(a);
            if (_selectedFile2 != null)
            {
                if (_selectedFile!.Parameters_P7L.ADW3_CountEntry == 0 || _selectedFile!.Parameters_P7L.ADW3_CountEntry == null)
                {
                    if (b == "32" || b == "31")
                    {
                        flag[0] = true;
                        a = "33";
                        _selectedFile.Parameters_P7L.ADW3_CountEntry = 0;
                        _selectedFile.Parameters_P7L.ADW3_Stat = 44;
                    }
                }
                else if (_selectedFile.Parameters_P7L.ADW3_CountEntry == 1)
                {
                    // Entries counted as 1 are refused when b is 32 or empty; with b = 31 they
                    // continue with flag set.
                    if (b == "32" || b =="")
                    {
                        ShowError($"Работать с записью этого типа можно только из пункта АДВ-3!");
                        return;
                    }

                    if (b == "31") flag[0] = true;
                }
                else if (_selectedFile.Parameters_P7L.ADW3_CountEntry == 2)
                {
                    // For entries counted as 2 the rule is reversed: b = 31 is refused and every
                    // other b continues with flag set.
                    if (b == "32" || b =="")
                    {
                        flag[0] = true;
                    }
                    else if (b == "31")
                    {
                        ShowError($"Работать с записью этого типа можно только из пункта «Застрахованные лица(строки заявления АДВ-3)»!");
                        return;
                    }
                    else flag[0] = true;
                }
            }
        }
        
        // Both branches break after the first row, so at most one editor opens however many rows
        // are selected, and none opens when SelectedRows is empty.
        foreach (dynamic selectedRow in SelectedRows)
        {
            var val2 = selectedRow.Registration as IDictionary<string, object>;
            if (val.Contains("46"))
            {
                // Only the call without b promotes a flagged entry to CountEntry 1 and ADW3_Stat
                // 49, and this happens before the editor is created.
                if (b == "" && flag[0])
                {
                    _selectedFile.Parameters_P7L.ADW3_CountEntry = 1;
                    _selectedFile.Parameters_P7L.ADW3_Stat = 49;
                }

                var parameters = new Dictionary<string, object>
                    { { "_selectedFile", _selectedFile }, { "_selectedFile2", _selectedFile2! }, { "listPup", listPup! } };
                var insurerAdw3Window = new EditADW3_List(a, parameters);
                // The editor's view model is filtered by the ID taken from the row's Registration
                // dictionary.
                insurerAdw3Window.DataContext = new ADW3_List_ViewModel($"ID = {val2!["ID"]}");
                // ShowDialog is not awaited, so this method finishes while the editor is still
                // open.
                insurerAdw3Window.ShowDialog(this);
                break;
            }
            else
            {
                var parameters = new Dictionary<string, object>
                    { { "_selectedFile", _selectedFile }, { "_selectedFile2", _selectedFile2! }, { "listPup", listPup! } };
                var insurerAdw3Window = new EditADW3_List(a, parameters);
                insurerAdw3Window.DataContext = new ADW3_List_ViewModel($"ID = {val2!["ID"]}");
                insurerAdw3Window.ShowDialog(this);
                break;
            }

        }        
    }
    
    /// <summary>
    /// Opens the editor with code a and no staff list, then loads the staff rows of the chosen
    /// application once the editor is closed. The list comes back null both when nothing is chosen
    /// and when the application has no staff rows.
    /// </summary>
    private async Task<List<IDictionary<string, object>>?> handlerNullList(string a)
    {
        List<IDictionary<string, object>>? listPup;
        if (_selectedFile != null)
        {
            var parameters = new Dictionary<string, object>
                { { "_selectedFile", _selectedFile }, { "_selectedFile2", _selectedFile2! }, { "listPup", null! } };
            var insurerAdw3Window = new EditADW3_List(a, parameters);
            await insurerAdw3Window.ShowDialog(this);
            // Read after the dialog closes, so a status the editor set decides whether its
            // selection is kept.
            var val = _selectedFile.Parameters_P7L.ADW3_Stat;
            if (val != null)
            {
                // The first selected row of the closed editor becomes the chosen application; with
                // no selection this sets null.
                if (val.ToString()!.Contains("46")) _selectedFile2 = insurerAdw3Window.SelectedRows!.FirstOrDefault();
            }
        }
        
        // When the status lacks 46, the dialog does not replace _selectedFile2, so a value from an
        // earlier call drives the query.
        if (_selectedFile2 != null)
        {
            string sqlExpression =
                "SELECT * FROM ADW_Insurer_Staff WHERE ADW3_ID = @ADW3_ID ORDER BY ID";

            using (var connection = new SQLiteConnection($"Data Source={Connect_BD.Data_BD};Version=3;"))
            {
                connection.Open();
                using (var command = new SQLiteCommand(sqlExpression, connection))
                {
                    // Staff rows link to an application through ADW3_ID, which is matched against
                    // the chosen application's ID.
                    command.Parameters.AddWithValue("@ADW3_ID", _selectedFile2!.ID);
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            DataTable dt = new DataTable();
                            dt.Load(reader);
                            // Each DataRow becomes a dictionary from column name to value, and the
                            // rows keep the ORDER BY ID order. For example, a row with columns ID
                            // and ADW3_ID gives a dictionary with two entries.
                            listPup = dt.AsDataView()
                                .ToTable(false)
                                .AsEnumerable()
                                .Select(e => e.Table.Columns
                                    .OfType<DataColumn>()
                                    .ToDictionary(x => x.ColumnName, x => e[x.ColumnName]))
                                .ToList<IDictionary<string, object>>();
                        }
                        else listPup = null;
                        
                        reader.Close();
                    }
                }
                connection.Close();
                connection.Dispose();
            }
        }
        else listPup = null;
        
        return listPup;
    }

    /// <summary>
    /// Treats every element of column as a regular expression and returns true when any one matches
    /// text, ignoring case; an empty array gives false.
    /// </summary>
    private bool handlerDefaultOrEmpty(string[] column, string text) => 
        column.Any(t => Regex.Match(text, t, RegexOptions.IgnoreCase).Success);

    /// <summary>
    /// Shared click handler for the add, edit and delete buttons. Its body is posted to the UI
    /// thread and is skipped while _isExecuting is set.
    /// </summary>
    private void handlerAsync(object? sender, RoutedEventArgs e)
    {
        Dispatcher.UIThread.Post(() =>
        {
            if (_isExecuting) 
                return;

            // Falls back to an empty list when Table1 is missing or its selection is not an IList,
            // and the empty list then ends the handler.
            SelectedRows = this.FindControl<DataGrid>("Table1")?.SelectedItems as IList ?? new List<object>();
            if (SelectedRows.Count == 0 || sender is not Button button) return;
            
            // The button name without its EFS_Edit_ prefix; for example, EFS_Edit_Edit gives Edit.
            var p = $"{button.Name}".Substring("EFS_Edit_".Length);
            // dict_["33"] holds two parallel arrays: the position of p in Item1 picks the editor
            // code at the same position in Item2. The delete button also takes this path when
            // ShowConfirm is false.
            if (button.Name != "EFS_Edit_Del" || !ShowConfirm) handlerEditOrAdd(dict_["33"].Item2[Array.IndexOf(dict_["33"].Item1, p)]);
            else
            {
                // A list holding a single record cannot lose it here; the message sends the user
                // to delete the whole file instead.
                if (_list!.Count == 1)
                {
                    ShowError("Невозможно удалить единственную запись. Пожалуйста, удалите файл.");
                    return;
                }
                
                ShowConfirmation("Данное действие безвозвратно. Продолжить?", async () =>
                {
                    var nextBtn2 = false;
                    // Only the first selected row is examined, because every path through the loop
                    // body returns or breaks.
                    foreach (dynamic selectedRow in SelectedRows)
                    {
                        var val = selectedRow.Registration as IDictionary<string, object>;

                        if (_selectedFile?.ID == null)
                        {
                            ShowError($"Ошибка записи");
                            return;
                        }

                        if (_selectedFile?.Parameters_P7L == null) _selectedFile!.Parameters_P7L = new();
                        // When the status contains 44 and a file name is set, deletion is replaced
                        // by a reset. The file name, status, count and year-month fields are
                        // cleared and written back, and the record itself stays.
                        if (_selectedFile?.Parameters_P7L?.ADW3_Stat != null && _selectedFile?.Parameters_P7L?.Name_File_d != null)
                        {
                            var val2 = _selectedFile!.Parameters_P7L.ADW3_Stat.ToString();

                            if (val2!.Contains("44"))
                            {
                                _selectedFile.Parameters_P7L.Name_File_d = null;
                                _selectedFile.Parameters_P7L.ADW3_Stat = null;
                                _selectedFile.Parameters_P7L.ADW3_CountEntry = null;
                                _selectedFile.Parameters_P7L.ADW3_Year_Month = null;
                                
                                var sqlExpression =
                                    "UPDATE PU_Reg_PlSp_7_List SET Registration = @Registration WHERE ID = @ID";

                                await using (var connection = new SQLiteConnection($"Data Source={Connect_BD.Data_BD};Version=3;"))
                                {
                                    await connection.OpenAsync();
                                    await using (var command = new SQLiteCommand(sqlExpression, connection))
                                    {
                                        // Nulls are left out of the JSON, so the cleared fields
                                        // are dropped from the stored Registration text rather
                                        // than written as null.
                                        command.Parameters.AddWithValue("@Registration", JsonSerializer.Serialize(_selectedFile.Parameters_P7L, new JsonSerializerOptions
                                        {
                                            WriteIndented = false,
                                            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                                            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
                                        }));
                                        command.Parameters.AddWithValue("@ID", _selectedFile!.ID);
                                        await command.ExecuteNonQueryAsync();
                                    }
                                }
                                
                                // Refreshes the list and returns, which skips the DELETE
                                // statements below.
                                BtnClick("Update");
                                return;
                            }
                        }

                        nextBtn2 = true;
                        
                        break;
                    }

                    // nextBtn2 is set whenever the loop body runs without returning, so this
                    // message appears only if the loop made no iteration.
                    if (!nextBtn2)
                    {
                        ShowError($"Перед удалением, удалите и сохраните все строки заявления АДВ-3!");
                        return;
                    }
                    
                    // Deletion uses _selectedFile.ID, not the selected row. The record is removed,
                    // together with the staff rows whose ADW3_ID equals that same ID.
                    string sqlExpression2 = "DELETE FROM PU_Reg_PlSp_7_List WHERE ID = @ID";
                    string sqlExpression3 = "DELETE FROM ADW_Insurer_Staff WHERE ADW3_ID = @ID";

                    await using (var connection = new SQLiteConnection($"Data Source={Connect_BD.Data_BD};Version=3;"))
                    {
                        await connection.OpenAsync();

                        await using (var command2 = new SQLiteCommand(sqlExpression2, connection))
                        {
                            command2.Parameters.AddWithValue("@ID", _selectedFile!.ID);
                            await command2.ExecuteNonQueryAsync();
                        }
                        
                        await using (var command3 = new SQLiteCommand(sqlExpression3, connection))
                        {
                            command3.Parameters.AddWithValue("@ID", _selectedFile!.ID);
                            await command3.ExecuteNonQueryAsync();
                        }
                    }

                    BtnClick("Update");
                }, () => { });

            }
        });
    }

    /// <summary>
    /// Parameters_P7L must be set on the record passed in, because it is dereferenced before any
    /// null check.
    /// </summary>
    public FormsADW3_List(PP7_List selectedFile)
    {
        InitializeComponent();

        var b = selectedFile.Parameters_P7L!.ADW3_Stat;
        if (b != null)
        {
            // A status containing 46 hides Table1 and shows Table2, although handlerAsync still
            // reads its selection from Table1.
            if (b.ToString()!.Contains("46"))
            {
                var page1 = this.FindControl<DataGrid>("Table1");
                if (page1 != null) page1.IsVisible = false;

                var page2 = this.FindControl<DataGrid>("Table2");
                if (page2 != null) page2.IsVisible = true;
            }
        }
        
        // The view model is filtered to this record's ID, and the cast below requires it to be a
        // PU_Reg_ViewModel.
        ViewModel = new PU_Reg_ViewModel($"ID = {selectedFile.ID}");
        _viewModel = ((PU_Reg_ViewModel)ViewModel!);
        this.DataContext = ViewModel;
        
        // Unlike the parameterless constructor, this one attaches no button handlers.
        _selectedFile = selectedFile;

        // Focus moves to the grid on the UI thread after a 450 ms delay.
        Task.Delay(450).ContinueWith(_ =>
        {
            if (Dispatcher.UIThread.CheckAccess()) FocusOnDataGrid();
            else Dispatcher.UIThread.Post(FocusOnDataGrid);
        });
    }
    
    public FormsADW3_List()
    {
        InitializeComponent();
        
        // A null filter is passed here, unlike the other constructor, which filters by record ID.
        ViewModel = new ADW3_List_ViewModel(null);
        this.DataContext = ViewModel;

        // FindControl gives null for a missing button, and ?. then skips attaching the handler.
        this.FindControl<Button>("EFS_Edit_Add")?.AddHandler(Button.ClickEvent, handlerAsync, RoutingStrategies.Bubble);
        this.FindControl<Button>("EFS_Edit_Edit")?.AddHandler(Button.ClickEvent, handlerAsync, RoutingStrategies.Bubble);
        this.FindControl<Button>("EFS_Edit_Del")?.AddHandler(Button.ClickEvent, handlerAsync, RoutingStrategies.Bubble);
        
        Task.Delay(450).ContinueWith(_ =>
        {
            if (Dispatcher.UIThread.CheckAccess()) FocusOnDataGrid();
            else Dispatcher.UIThread.Post(FocusOnDataGrid);
        });
    }
}
