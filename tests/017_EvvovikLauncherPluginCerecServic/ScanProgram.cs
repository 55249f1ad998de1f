using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using Evvovik.Tests.Launcher;
using Newtonsoft.Json;
using Xunit;

namespace Evvovik.Tests.CerecService
{
    /// <summary>
    /// A scan program of this machine (a shell script that writes its arguments to args.txt)
    /// configured in the launcher under a product name of its own: &lt;folder&gt;/bin/scan.sh, whose
    /// transfer folder is &lt;folder&gt;/Data/Transfer.
    /// </summary>
    internal sealed class ScanProgram
    {
        public const string Api = LauncherFixture.AppDomainAddress + "api/launcher/";

        public ScanProgram(HttpClient client)
        {
            Product = "Scan" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Folder = Path.Combine(Path.GetTempPath(), "evvovik-" + Product);
            Directory.CreateDirectory(Path.Combine(Folder, "bin"));
            var script = Path.Combine(Folder, "bin", "scan.sh");
            File.WriteAllText(script, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$(dirname \"$0\")/args.txt\"\n");
            Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
            var config = new { Name = Product, Path = script, Versionnumber = "1.0", Modifiedbyuser = true };
            Assert.True(client.PostAsync(Api + "config", Json(config)).Result.IsSuccessStatusCode);
        }

        public string Product { get; }

        public string Folder { get; }

        public string Transfer => Path.Combine(Folder, "Data", "Transfer");

        public static StringContent Json(object value)
        {
            return new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
        }

        public object Patient(string id)
        {
            return new { Id = id, Firstname = "Ann", Lastname = "Lee", Birthday = "1980-01-02", Company = "dol3d", ProductName = Product };
        }

        /// <summary>The arguments the program was started with, one a line (waits for its start).</summary>
        public string Arguments()
        {
            var file = Path.Combine(Folder, "bin", "args.txt");
            for (var i = 0; i < 50 && !File.Exists(file); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(100);
            var text = File.ReadAllText(file);
            File.Delete(file);
            return text;
        }
    }
}
