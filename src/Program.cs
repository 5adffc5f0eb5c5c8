/*
 * Starts the program with one form over one session. The session is read from
 * sessions/BruneiclassifiedCom.json beside the executable, or built with default settings where
 * that file is missing. SaveSession writes the same file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Obsalin
{
	public static class Program
	{
		public const string Code = "BruneiclassifiedCom";

		public static string SessionPath(string code) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sessions", code + ".json");

		/// <summary>The saved session where one exists, else a new one.</summary>
		public static AppSession LoadSession()
		{
			var path = SessionPath(Code);
			return File.Exists(path) ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(path)) : new AppSession(Code, "bruneiclassified.com", new AppSettings());
		}

		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new FrmBruneiclassifiedCom(LoadSession()));
		}
	}
}
