/*
 * Gets a named event shared across processes, either creating it when it is missing or polling
 * until another process creates it or a time budget runs out.
 */
using System.Security.Principal;
using System.Threading;

namespace Brarario.Setup.Launcher
{
    static public class NamedEvents
    {
        static public EventWaitHandle OpenOrCreate(string name, bool initialState, EventResetMode mode)
        {
            EventWaitHandle ewh = null;
            try
            {
                ewh = EventWaitHandle.OpenExisting(name);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                ewh = new EventWaitHandle(initialState, mode, name);
            }
            return ewh;
        }

        static public EventWaitHandle OpenOrWait(string name, int timeout)
        {
            EventWaitHandle ewh = null;
            int counter = 0;
            // counter grows by 50 per failed attempt, so a timeout of 30000 allows up to 601
            // attempts; only the sleeps are counted, so real waiting can run longer.
            while (ewh == null && counter <= timeout)
            {
                try
                {
                    ewh = EventWaitHandle.OpenExisting(name);
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    // retry after 50 milliseconds until the timeout is reached
                    counter += 50;
                    Thread.Sleep(50);
                }
            }

            // Null here means the timeout passed without the event appearing.
            return ewh;
        }
    }
}
