using System;
using Avalonia.Controls;

namespace PU.Services;

/// <summary>
/// The methods of IDialogService whose parameters are row types of the dictionary view models;
/// the file is in the build whenever those view models are.
/// </summary>
public partial interface IDialogService
{
    void ShowDialog_CategoryEdit(Window owner, System.Action onClosed, string action = "", ViewModels.CategoryFrmViewModel.DataGridItemModel? item = null);
    void ShowDialog_DictionEdit2(Window owner, System.Action onClosed, string action = "", ViewModels.Diction2ViewModel.DataGridItemModel? item = null);
    void ShowDialog_DopTariffFrmEdit(Window owner, System.Action onClosed, string action = "", ViewModels.DopTariffFrmViewModel.GridItem? item = null);
    void ShowDialog_TariffCodeEdit(Window owner, System.Action onClosed, string action = "", ViewModels.TariffCodeFrmViewModel.DataGridItemModel? item = null);
}
