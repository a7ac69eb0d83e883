/*
 * Adapts delegates to ICommand for WPF bindings. Each constructor sets one execute delegate and at
 * most one predicate, and CanExecute and Execute use whichever was set.
 */
using System;
using System.Windows.Input;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Action<object> _executeWithParameter;
        private readonly Func<bool> _canExecute;
        private readonly Func<object, bool> _canExecuteWithParameter;

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Chains to the two-argument constructor with a null predicate, so CanExecute returns
        /// true.
        /// </summary>
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute)
        {
            _executeWithParameter = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public RelayCommand(Action<object> execute, Func<bool> canExecute)
        {
            _executeWithParameter = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this._executeWithParameter = execute ?? throw new ArgumentNullException(nameof(execute));
            this._canExecuteWithParameter = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // A parameter-taking predicate takes priority; otherwise the parameterless one is
            // used, and with neither the command is always enabled.
            if (_canExecuteWithParameter != null)
                return _canExecuteWithParameter(parameter);
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            // The parameterless action takes priority when set; otherwise the parameter is passed
            // to the other action.
            if (_execute != null)
                _execute();
            else
                _executeWithParameter(parameter);
        }

        /// <summary>
        /// Nothing here raises CanExecuteChanged automatically. Call this after any state the
        /// predicate reads has changed, so bound controls re-query CanExecute.
        /// </summary>
        public void NotifyCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
