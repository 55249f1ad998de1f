// Start of the registry server stand-in: Evvovik.RegistrationServer.Stub.exe <prefix, e.g. http://127.0.0.1:11009/>
using System;

namespace Evvovik.RegistrationServer.Stub
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Evvovik.RegistrationServer.Stub <prefix, e.g. http://127.0.0.1:11009/>");
                return 2;
            }
            using (var server = new RegistrationServer(args[0]) { Log = Console.Out })
            {
                server.Start();
                Console.WriteLine("Registration service listening on " + args[0] + "; press Enter to stop.");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
