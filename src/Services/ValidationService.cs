/*
 * Collects validation messages and shows them together in one message box. Show does not empty the
 * list, so messages stay until Remove or Clear.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Input;

namespace PU.Services
{
    public class ValidationService
    {
        IDialogService _dialogService = null;
        public List<string> list { get; set; } = null;
        public ValidationService()
        {
            _dialogService = new DialogService();
            list = new List<string>();
        }

        public void Show(Window _mainwindow)
        {
            string error = "";
            foreach (var item in list)
            {
                // Two messages A and B give "• A\n\n• B\n\n".
                error += $"• {item}" + "\n\n";
            }
            _dialogService.ShowDialog_MessageBox(_mainwindow, "Внимание", error, "Ok", null);
        }
        public void Add(string val)
        {
            list.Add(val);
        }
        public void Remove(string val)
        {
            // Remove deletes only the first equal entry, so a message added twice stays once.
            list?.Remove(val);
        }
        public void Clear()
        {
            list.Clear();
        }
    }
}
