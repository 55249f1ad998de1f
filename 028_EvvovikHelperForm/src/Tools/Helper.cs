using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using Evvovik.Server.Api;
using Evvovik.Server.Api.Dto;
using ServerApi = Evvovik.Server.Api;

namespace Evvovik.Helper.Tools
{
	/// <summary>
	/// The helper's work beside its form: it reads the arguments, finds the launchers (scan units)
	/// registered at the registry server, lets the user choose one when there are several, asks it
	/// for the patient's scan, checks for the scan file (again every PermanentCheckTime seconds while
	/// PermanentCheck is on), fetches it into the output file's folder and writes the result file.
	/// IsFinish then lets the form close.
	/// </summary>
	public static class Helper
	{
		public class LauncherData
		{
			public string Name { get; set; }

			/// <summary>The launcher's "self" link, e.g. http://host:11011/evvovik.gc/launcher/api/launcher.</summary>
			public string RequestUri { get; set; }
		}

		/// <summary>Set by Program.Main: -dixd -input.ini -output.ini [true|false].</summary>
		public static string[] Arguments { get; set; } = new string[0];

		public static bool PermanentCheck { get; set; }

		/// <summary>Seconds between two checks for the scan file.</summary>
		public static int PermanentCheckTime { get; set; } = 5;

		public static Form.MainForm Parent { get; set; }

		public static bool IsFinish { get; set; }

		/// <summary>True while the form shows the choice of units; its OK button clears it.</summary>
		public static bool WaitForUser { get; set; }

		public static void StartByThread()
		{
			IsFinish = false;
			new Thread(Run) { IsBackground = true }.Start();
		}

		private static void Run()
		{
			// The form is changed through Invoke, so its window must exist first.
			while (!Parent.IsHandleCreated)
				Thread.Sleep(50);

			string file = null;
			string error = null;
			try
			{
				error = RequestScan(out file);
				if (error != null)
					Parent.WriteLine(error, System.Drawing.Color.Red, System.Drawing.Color.White);
			}
			catch (Exception e)
			{
				// Also when the form has been closed (its exit message) while the helper was working.
				WebApiHelper.Logger.Fatal(e);
				error = error ?? e.Message;
			}

			Parent.WriteOutputFile(error == null, error, file);
			IsFinish = true;
		}

		/// <summary>Null when the scan file was fetched, else the error.</summary>
		private static string RequestScan(out string file)
		{
			file = null;
			var args = Arguments;
			if (args.Length < 3 || args.Length > 4 || !args[0].Equals("-dixd", StringComparison.OrdinalIgnoreCase) ||
				!args[1].StartsWith("-") || !args[2].StartsWith("-"))
			{
				Parent.ShowErrorArguments();
				return "error, check the arguments!";
			}

			Parent.Outputfile = args[2].Substring(1);
			WebApiHelper.OutputPath = Path.GetDirectoryName(Path.GetFullPath(Parent.Outputfile));
			if (args.Length == 4 && args[3].Equals("true", StringComparison.OrdinalIgnoreCase))
				Parent.ShowVisible(true);

			// "key = value" lines named as the launcher's scan data (Id, Firstname, Lastname, Birthday,
			// ProductName, ...); section lines are skipped.
			var patient = File.ReadAllLines(args[1].Substring(1)).Select(line => line.Split(new[] { '=' }, 2))
				.Where(pair => pair.Length == 2).ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());

			var launchers = FindLaunchers();
			if (launchers.Length == 0)
				return "No CEREC unit found";

			var launcher = launchers[0];
			if (launchers.Length > 1)
			{
				WaitForUser = true;
				Parent.ShowComboBox(launchers);
				while (WaitForUser)
					Thread.Sleep(100);
				Parent.ShowVisible(true);
				launcher = Parent.LauncherData;
				if (launcher == null)
					return "No CEREC unit chosen";
			}

			var id = Parent.WriteLine("Request scan from " + launcher.Name);
			var address = ServerApi.WebApiHelper.RequestScan(launcher.RequestUri + "/requestscan", patient);
			if (string.IsNullOrEmpty(address))
			{
				Parent.SetResult(ServerApi.WebApiHelper.LastError, id);
				return ServerApi.WebApiHelper.LastError;
			}
			Parent.SetResult("ok", id);

			// The answer is the scan's getscan address; fileexists takes the same name and answers the
			// address of the file once the scan program has written it.
			var check = address.Replace("/getscan?", "/fileexists?");
			string found;
			while (true)
			{
				id = Parent.WriteLine("Check for the scan file");
				found = ServerApi.WebApiHelper.FileExists<string>(check);
				Parent.SetResult(found != null ? "ok" : "not found", id);
				if (found != null || !PermanentCheck)
					break;
				Thread.Sleep(PermanentCheckTime * 1000);
				// "Stop Permanent Check" ends the checks here, after the wait.
				if (!PermanentCheck)
					break;
			}
			if (found == null)
				return "No scan file found";

			file = found.Substring(found.IndexOf("?name=", StringComparison.Ordinal) + 6);
			id = Parent.WriteLine("Get scan file " + file);
			if (!ServerApi.WebApiHelper.GetScan(found, Path.Combine(WebApiHelper.OutputPath, Path.GetFileName(file))))
			{
				Parent.SetResult(ServerApi.WebApiHelper.LastError, id);
				return ServerApi.WebApiHelper.LastError;
			}
			Parent.SetResult("ok", id);
			return null;
		}

		/// <summary>The launchers' scan services (LauncherController) registered at the registry server.</summary>
		private static LauncherData[] FindLaunchers()
		{
			using (var register = new ServiceRegister
			{
				ServerIpAddress = ConfigurationManager.AppSettings["Evvovik:ServerIpAddress"],
				ServerPort = Convert.ToInt32(ConfigurationManager.AppSettings["Evvovik:ServerPort"])
			})
			{
				var services = register.GetServices() ?? new List<ServiceRegisterDto>();
				return services.Where(service => service.Name == "LauncherController")
					.Select(service => new LauncherData
					{
						Name = service.DisplayName ?? service.Name,
						RequestUri = service.Links?.Items?.FirstOrDefault(link => link.Name == "self")?.Href
					})
					.Where(launcher => launcher.RequestUri != null).ToArray();
			}
		}
	}
}
