using System;
using System.Windows.Forms;

namespace Evvovik.Helper.Form
{
	internal static class Program
	{
		/// <summary>
		/// Arguments: -dixd -[Path]input.ini -[Path]output.ini [true|false] (see MainForm.ShowErrorArguments).
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			Tools.Helper.Arguments = args;
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
