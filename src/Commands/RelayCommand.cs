/*
 * Adapts two delegates to the WPF ICommand interface: Execute runs the given action and CanExecute
 * returns the given predicate's result. Each passes the command parameter through unchanged.
 */
using System;
using System.Windows.Input;

namespace PU.Commands
{
    public class RelayCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;
        private Action<object> _Excute { get; set; }
        private Predicate<object> _CanExcute { get; set; }

        public RelayCommand(Action<object> ExcuteMethod, Predicate<object> CanExcuteMethod)
        {
            this._Excute = ExcuteMethod;
            this._CanExcute = CanExcuteMethod;
        }

        public bool CanExecute(object parameter)
        {
            // WPF enables a control bound to this command only while this returns true.
            return this._CanExcute(parameter);
        }

        public void Execute(object parameter)
        {
            this._Excute(parameter);
        }

    }
}
