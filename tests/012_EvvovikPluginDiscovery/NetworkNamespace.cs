using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Evvovik.Tests.Discovery
{
    /// <summary>
    /// A network namespace that the test makes itself (ip netns add; lo up with multicast; 224.0.0.0/4 via lo),
    /// so multicast never touches the machine's interfaces. Run executes code on a thread that joined it
    /// (setns); sockets made there belong to the namespace. Needs root.
    /// </summary>
    public sealed class NetworkNamespace : IDisposable
    {
        private const int CloneNewNet = 0x40000000;
        private readonly string _name = "evvovik-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int setns(int fd, int nstype);

        [DllImport("libc")]
        private static extern int close(int fd);

        public NetworkNamespace()
        {
            Ip("netns add " + _name);
            Ip("-n " + _name + " link set lo up multicast on");
            Ip("-n " + _name + " route add 224.0.0.0/4 dev lo");
        }

        public void Run(Action action)
        {
            // Each discovery plugin keeps a thread-pool thread in its receive loop; with the other tests
            // running at the same time the pool must not make them wait past the client's discovery window.
            ThreadPool.SetMinThreads(64, 64);
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var fd = open("/var/run/netns/" + _name, 0);
                    if (fd < 0 || setns(fd, CloneNewNet) != 0)
                        throw new InvalidOperationException("setns failed: " + Marshal.GetLastWin32Error());
                    close(fd);
                    action();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.Start();
            thread.Join();
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        public void Dispose()
        {
            Ip("netns del " + _name);
        }

        private static void Ip(string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo("ip", arguments) { UseShellExecute = false, RedirectStandardError = true }))
            {
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("ip " + arguments + ": " + error);
            }
        }
    }
}
