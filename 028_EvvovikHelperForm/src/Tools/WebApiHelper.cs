using NLog;

namespace Evvovik.Helper.Tools
{
	/// <summary>
	/// The helper's log and the folder the scan file is fetched into; the calls to the launchers are
	/// those of Evvovik.Server.Api.WebApiHelper.
	/// </summary>
	public static class WebApiHelper
	{
		public static Logger Logger { get; } = LogManager.GetLogger("Evvovik.Helper");

		/// <summary>The output file's folder, set by Helper from the arguments.</summary>
		public static string OutputPath { get; set; }
	}
}
