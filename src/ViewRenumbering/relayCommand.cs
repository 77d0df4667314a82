/*
 * Wraps a delegate, plus an optional predicate, as a WPF ICommand so that controls can bind to
 * methods. CanExecuteChanged is forwarded to CommandManager.RequerySuggested, so WPF re-runs
 * CanExecute on its own when input or focus changes, and the command never raises the event
 * itself.
 */
using System;
using System.Windows.Input;

namespace ViewRenumbering
{
    public class relayCommand : ICommand
    {
        #region Fields

        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        #endregion // Fields

        #region Constructors

        public relayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public relayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A command built without a predicate is always executable.
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion // ICommand Members
    }
}
