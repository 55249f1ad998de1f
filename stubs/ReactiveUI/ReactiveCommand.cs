// Stands for ReactiveUI 6's ReactiveCommand/IReactiveCommand (not served): an ICommand whose executions
// are observed; Create() passes the parameter on, CreateAsyncTask runs a task and passes its result on.
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ReactiveUI
{
    public interface IReactiveCommand : ICommand
    {
    }

    public interface IReactiveCommand<out T> : IReactiveCommand, IObservable<T>
    {
    }

    public class ReactiveCommand<T> : IReactiveCommand<T>
    {
        private readonly Func<object, Task<T>> _executeAsync;
        private readonly Subject<T> _results = new Subject<T>();

        public ReactiveCommand(Func<object, Task<T>> executeAsync)
        {
            _executeAsync = executeAsync;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ExecuteAsyncTask(parameter);
        }

        /// <summary>
        /// Runs the command and hands its result to the subscribers, on the caller's synchronization
        /// context where there is one (the UI thread); the task ends after them.
        /// </summary>
        public async Task<T> ExecuteAsyncTask(object parameter = null)
        {
            var result = await _executeAsync(parameter);
            _results.OnNext(result);
            return result;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _results.Subscribe(observer);
        }
    }

    public static class ReactiveCommand
    {
        public static ReactiveCommand<object> Create()
        {
            return new ReactiveCommand<object>(p => Task.FromResult(p));
        }

        public static ReactiveCommand<TResult> CreateAsyncTask<TResult>(Func<object, Task<TResult>> executeAsync)
        {
            return new ReactiveCommand<TResult>(executeAsync);
        }

        public static ReactiveCommand<Unit> CreateAsyncTask(Func<object, Task> executeAsync)
        {
            return new ReactiveCommand<Unit>(async p => { await executeAsync(p).ConfigureAwait(false); return Unit.Default; });
        }
    }
}
