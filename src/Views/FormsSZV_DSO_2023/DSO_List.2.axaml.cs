/*
 * Pointer-press handlers pick one of two view-model actions, opening a file or opening the edit
 * view, depending on which list selections are set; the two handlers differ in which selection
 * they test first.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace PU.Views.FormsSZV_DSO_2023
{
    public partial class DSO_List : Window
    {
        /// <summary>
        /// SelectedFile wins here, so the edit view opens only when no file is selected and both a
        /// DSO file and a second-list file are chosen.
        /// </summary>
        private void PointerPressedHandler(object sender, RoutedEventArgs args)
        {
            if (ViewModel.SelectedFile != null)
            {
                var action = ((DSO_List_ViewModel)DataContext).DSO_Open;
                action();
            }
            else if (ViewModel.SelectedDSOFile != null && ViewModel.DSOFiles2.Count > 0)
            {
                if (ViewModel.SelectedFile2 != null)
                {
                    var action = ((DSO_List_ViewModel)DataContext).DSO_Edit_Open;
                    action();
                }
            }
        }

        /// <summary>
        /// Checks the DSO selection before SelectedFile, the reverse of the first handler.
        /// </summary>
        private void PointerPressedHandler2(object sender, RoutedEventArgs args)
        {
            if (ViewModel.SelectedDSOFile != null && ViewModel.DSOFiles2.Count > 0)
            {
                if (ViewModel.SelectedFile2 != null)
                {
                    var action = ((DSO_List_ViewModel)DataContext).DSO_Edit_Open;
                    action();
                }
                else
                {
                    // Clearing it lets the next press fall through to the SelectedFile branch.
                    ViewModel.SelectedDSOFile = null;
                }
            }
            else if (ViewModel.SelectedFile != null)
            {
                var action = ((DSO_List_ViewModel)DataContext).DSO_Open;
                action();
            }
        }
    }
}
