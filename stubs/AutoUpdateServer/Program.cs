// Start of the update service stand-in: AutoUpdateServer.exe <prefix> <files folder> [catalog.json]
// catalog.json is a list of WsSoftwareUpdate (Product, Major/Minor/Patch/RevisionVersion, FileName, UseHttp ...).
using System;
using System.Collections.Generic;
using System.IO;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;
using Newtonsoft.Json;

namespace AutoUpdateServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: AutoUpdateServer <prefix, e.g. http://127.0.0.1:5123/SCC/AutoUpdate/> <files folder> [catalog.json]");
                return 2;
            }
            using (var server = new UpdateServer(args[0], args[1]))
            {
                if (args.Length > 2)
                {
                    foreach (var update in JsonConvert.DeserializeObject<List<WsSoftwareUpdate>>(File.ReadAllText(args[2])))
                    {
                        server.AddFile(update);
                    }
                }
                server.Start();
                Console.WriteLine("Update service listening on " + args[0] + "; press Enter to stop.");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
