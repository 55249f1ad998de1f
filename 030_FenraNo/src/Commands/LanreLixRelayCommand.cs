/*
 * Wraps two delegates as an ICommand: Execute calls the action, and CanExecute calls the predicate
 * or answers true when there is none.
 */
using System;
using System.Windows.Input;

namespace FenraNo.Commands
{
    /// <summary>
    /// A command that relays Execute and CanExecute to delegates; a null canExecute means always executable.
    /// </summary>
    public class LanreLixRelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public LanreLixRelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers go to CommandManager.RequerySuggested, so CanExecute is re-queried whenever
            // WPF suggests it, not when the command itself changes.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter) => execute(parameter);
    }
}
