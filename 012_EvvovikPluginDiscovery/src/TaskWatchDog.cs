using System.Threading;

namespace Evvovik.Plugin.Discovery
{
    /// <summary>
    /// Counts the receive tasks that are running in this process.
    /// </summary>
    public class TaskWatchDog
    {
        private static int _running;

        public void Increment()
        {
            LoggerFactory.Trace("Receive tasks running: {0}", Interlocked.Increment(ref _running));
        }

        public void Decrement()
        {
            LoggerFactory.Trace("Receive tasks running: {0}", Interlocked.Decrement(ref _running));
        }
    }
}
