/*
 * Wraps a task-returning delegate as a WPF ICommand: Execute awaits the protected virtual
 * executeAsync, which by default awaits the stored delegate, so subclasses can override that step.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.Commands
{
    public class AsyncRelayCommand : ICommand
    {
        #region Fields
        protected readonly Predicate<object> canExecute;

        protected Func<object, Task> asyncExecute;
        #endregion
        #region Constructors

        public AsyncRelayCommand(Func<object, Task> execute) : this(execute, null)
        {
        }

        public AsyncRelayCommand(Func<object, Task> asyncExecute, Predicate<object> canExecute)
        {
            this.asyncExecute = asyncExecute;
            this.canExecute = canExecute;
        }
        #endregion

        #region ICommand Members

        public event EventHandler CanExecuteChanged
        {
            // No raise method exists; listeners are re-queried whenever WPF's CommandManager
            // suggests it.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // A null predicate, as the one-argument constructor passes, leaves the command always
            // enabled.
            return canExecute == null || canExecute(parameter);
        }

        /// <summary>
        /// Execute returns to the caller at the first await, because ICommand's signature is void.
        /// </summary>
        public async void Execute(object parameter)
        {
            await executeAsync(parameter);
        }

        protected virtual async Task executeAsync(object parameter)
        {
            await asyncExecute(parameter);
        }
        #endregion
    }
}
