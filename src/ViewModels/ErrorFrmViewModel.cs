/*
 * Builds one display text from a list of error entries for an error window, with two lines per
 * entry, and exposes it as a bindable property that raises change notification whenever it is set.
 */
using Avalonia.Controls;
using PU.Models;
using PU.Services;
using System.Collections.Generic;


namespace PU.ViewModels
{
    public class ErrorFrmViewModel : ViewModelBase
    {
        #region Class_members
        private IDialogService? _dialogService;
        private Window? _mainWindow;
        private string? _text = "";
        #endregion
        public ErrorFrmViewModel(Window mainwondow, List<ErrList> list)
        {
            _mainWindow = mainwondow;
            foreach (ErrList err in list)
            {
                // Each entry appends its name, a line break, a fixed label, the control value
                // padded on the right to at least 10 characters (for example "5" gains nine
                // spaces) and the type. Every append goes through the setter, so a notification
                // fires once per entry.
                text += err.name + "\r\nНомер в пачке " + err.control.PadRight(10, ' ') + err.type + "\r\n";
            }
        }

        #region Properties

        public string? text
        {
            get => _text;
            set
            {
                _text = value;
                OnPropertyChanged(nameof(text));
            }
        }

       
        #endregion
    }
}
