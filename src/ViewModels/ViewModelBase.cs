/*
 * Re-declaring PropertyChanged with new and listing INotifyPropertyChanged again makes bindings
 * receive the events OnPropertyChanged raises; CallerMemberName fills in the property name.
 */
using Avalonia.Controls;
using ReactiveUI;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PU.ViewModels
{
    public class ViewModelBase : ReactiveObject, INotifyPropertyChanged
    {
        public new event PropertyChangedEventHandler PropertyChanged;

        protected new virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
