/*
 * Shared plumbing for the forms. App holds static program state: the site URL from the application
 * config, a form list and a console debug line. BaseConfig<T> gives each settings type one
 * instance, read once from T.json beside the program, and ScrapeMessages uses it for UI captions
 * with English defaults. Layout.Place sizes a control and adds it to a parent in one call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Obsalin
{
	public static class App
	{
		public static List<Form> TranslateForms { get; } = new List<Form>();

		public static string SiteUrl { get; set; } = ConfigurationManager.AppSettings["SiteUrl"];

		public static void Debug(string message, string tag) => Console.WriteLine($"[{tag}] {message}");
	}

	/// <summary>One T, read from T.json beside the program where that file exists, else T's defaults.</summary>
	public class BaseConfig<T> where T : new()
	{
		/// <summary>
		/// Built once per T on first use. A file that fails to parse surfaces there as a
		/// TypeInitializationException.
		/// </summary>
		public static T Current { get; } = Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(T).Name + ".json"));

		private static T Load(string path) => File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
	}

	public class ScrapeMessages : BaseConfig<ScrapeMessages>
	{
		public string Start { get; set; } = "Start";
		public string Stop { get; set; } = "Stop";
		public string Options { get; set; } = "Options";
		public string Filters { get; set; } = "Filters";
		public string Login { get; set; } = "Login";
		public string Username { get; set; } = "Username";
		public string Password { get; set; } = "Password";
		public string IsSaveOnlyHasPhone { get; set; } = "Save only sellers with a phone";
		public string Interval { get; set; } = "Intervals";
		public string GetList { get; set; } = "Get list";
		public string NextPage { get; set; } = "Next page";
		public string GetDetail { get; set; } = "Get detail";
		public string Seconds { get; set; } = "seconds";
		public string FilterBlockedUrls { get; set; } = "Blocked URLs";
		public string ResetDefault { get; set; } = "Reset default";
		public string PhoneInitial { get; set; } = "Phone initials to keep";
	}

	public class FrmWithCallBack : Sunny.UI.UIForm { }

	public static class Layout
	{
		/// <summary>
		/// Returns the control as its own type, so the designer can create, configure, place and
		/// assign it in one expression.
		/// </summary>
		public static T Place<T>(this Control parent, T control, int x, int y, int width, int height = 23) where T : Control
		{
			control.SetBounds(x, y, width, height);
			parent.Controls.Add(control);
			return control;
		}
	}
}
