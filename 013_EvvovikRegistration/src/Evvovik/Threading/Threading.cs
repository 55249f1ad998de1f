// Evvovik.Threading is not in the code base; written from the calls of Heartbeat and ServiceProvider.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Evvovik.Threading
{
    public interface IPeriodicTask
    {
        void Start();

        Task Stop();
    }

    public interface IPeriodicTaskFactory
    {
        IPeriodicTask Create(TimeSpan interval, Func<CancellationToken, Task> action);
    }

    public class PeriodicTaskFactory : IPeriodicTaskFactory
    {
        public IPeriodicTask Create(TimeSpan interval, Func<CancellationToken, Task> action)
        {
            return new PeriodicTask(interval, action);
        }
    }

    /// <summary>
    /// Runs the action at once and then after each interval until stopped. Stop returns the
    /// running loop; called from inside the action it returns at once, since the loop cannot end
    /// before the action does.
    /// </summary>
    public class PeriodicTask : IPeriodicTask
    {
        private static readonly AsyncLocal<PeriodicTask> _running = new AsyncLocal<PeriodicTask>();
        private readonly TimeSpan _interval;
        private readonly Func<CancellationToken, Task> _action;
        private readonly object _lock = new object();
        private CancellationTokenSource _cts;
        private Task _loop = Task.CompletedTask;

        public PeriodicTask(TimeSpan interval, Func<CancellationToken, Task> action)
        {
            _interval = interval;
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        public void Start()
        {
            lock (_lock)
            {
                if (_cts != null)
                {
                    throw new InvalidOperationException("The periodic task is running already.");
                }

                _cts = new CancellationTokenSource();
                var token = _cts.Token;
                _loop = Task.Run(() => Loop(token));
            }
        }

        public Task Stop()
        {
            lock (_lock)
            {
                _cts?.Cancel();
                _cts = null;
                return _running.Value == this ? Task.CompletedTask : _loop;
            }
        }

        private async Task Loop(CancellationToken token)
        {
            _running.Value = this;
            while (!token.IsCancellationRequested)
            {
                await _action(token);
                try
                {
                    await Task.Delay(_interval, token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
        }
    }
}
