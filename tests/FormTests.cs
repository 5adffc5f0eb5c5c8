/*
 * xUnit tests that drive the real forms against a Python site stub on port 8766, which is started
 * for each test and killed in Dispose, with SiteUrl pointed at it. Private controls are reached by
 * reflection and driven by setting text or calling PerformClick. WaitUntil pumps the message loop,
 * so awaits posted to the WinForms context resume on the test thread. Tests run one at a time
 * because they share the port, Console output and the session file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obsalin;
using Obsalin.Shared.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FormTests : IDisposable
{
	/// <summary>
	/// Four folders above the build output; stubs/ is found from here.
	/// </summary>
	private static readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../..");
	private readonly Process site = Process.Start(new ProcessStartInfo("python3", Path.Combine(Root, "stubs/site.py") + " 8766") { UseShellExecute = false });

	public FormTests()
	{
		SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
		App.SiteUrl = "http://127.0.0.1:8766/";
		// Polls until the site stub accepts connections.
		WaitUntil(() => { try { new TcpClient("127.0.0.1", 8766).Close(); return true; } catch (SocketException) { return false; } });
	}

	public void Dispose()
	{
		site.Kill();
		site.WaitForExit();
	}

	private static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

	private static void WaitUntil(Func<bool> done)
	{
		// Polls every 10 ms for up to 30 seconds while handling window messages; the final assert
		// turns a timeout into a failure.
		for (var end = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents();
		Assert.True(done());
	}

	/// <summary>
	/// Every interval is 0, so Delay(0, 0) waits 0 ms.
	/// </summary>
	private static AppSettings NoDelays() => new AppSettings { IntervalListMin = 0, IntervalListMax = 0, IntervalNextPageMin = 0, IntervalNextPageMax = 0, IntervalDetailMin = 0, IntervalDetailMax = 0 };

	private static string[] Sellers(params string[] ids)
	{
		var users = JObject.Parse(File.ReadAllText(Path.Combine(Root, "stubs/site.json")))["users"];
		// Builds each seller as "name phone", the same form the assertions build from Lead.Name
		// and Lead.Phone.
		return ids.Select(id => users[id]["name"] + " " + users[id]["phone"]).ToArray();
	}

	[Fact]
	public void OptionsDialogShowsAndSavesTheSettings()
	{
		var session = new AppSession("test", "test", new AppSettings { IntervalListMax = 7 });
		using (var dialog = new FrmBruneiclassifiedComSetting(session))
		{
			dialog.Show();
			Assert.Equal("7", Field<TextBox>(dialog, "IntervalListMax").Text);
			Field<TextBox>(dialog, "Password").Text = "secret";
			Field<TextBox>(dialog, "IntervalDetailMax").Text = "9";
			Field<TextBox>(dialog, "FilterPhoneInitial").Text = "8";
			Assert.StartsWith("8", Field<Label>(dialog, "FilterPhoneInitialInfo").Text);
			Field<Button>(dialog, "btnOK").PerformClick();
		}
		Assert.Equal(new object[] { 7, 9, "8" }, new object[] { session.Config.IntervalListMax, session.Config.IntervalDetailMax, session.Config.FilterPhoneInitial });
		// The stored password differs from what was typed, yet reopening the dialog shows it as
		// typed again. Reset then brings the list maximum back to 5.
		Assert.NotEqual("secret", session.Config.Password);
		using (var dialog = new FrmBruneiclassifiedComSetting(session))
		{
			dialog.Show();
			Assert.Equal("secret", Field<TextBox>(dialog, "Password").Text);
			Field<Button>(dialog, "BtnReset").PerformClick();
			Assert.Equal("5", Field<TextBox>(dialog, "IntervalListMax").Text);
		}
	}

	[Fact]
	public void OptionsDialogLeavesADebugLineForAnIntervalThatIsNoNumber()
	{
		var session = new AppSession("test", "test", new AppSettings());
		var output = new StringWriter();
		// Redirecting Console captures App.Debug's "[tag] message" line; the unparsable value
		// leaves the default 1 in place.
		Console.SetOut(output);
		using (var dialog = new FrmBruneiclassifiedComSetting(session))
		{
			dialog.Show();
			Field<TextBox>(dialog, "IntervalListMin").Text = "x";
			Field<Button>(dialog, "btnOK").PerformClick();
		}
		Assert.Contains("btnOK_Click", output.ToString());
		Assert.Equal(1, session.Config.IntervalListMin);
	}

	[Fact]
	public void ARunCollectsTheSellersOfACategoryUpToTheLimit()
	{
		// With no saved file, LoadSession builds a fresh default session.
		File.Delete(Program.SessionPath(Program.Code));
		var session = Program.LoadSession();
		session.Config = NoDelays();
		session.Config.FilterPhoneInitial = "";
		session.Config.IsSaveOnlyHasPhone = true;
		// This pattern must block the detail request for user 2, making it the single failed-load
		// Log. With a phone required, only sellers 1 and 4 are expected among the first four ads.
		session.Config.FilterUrls = "*/api/users/2";
		using (var form = new FrmBruneiclassifiedCom(session))
		{
			form.Show();
			Field<ComboBox>(form, "Category").Text = "cars";
			Field<NumericUpDown>(form, "LimitResults").Value = 4;
			Field<Button>(form, "BtnProses").PerformClick();
			WaitUntil(() => !session.IsProcessing);
			Assert.True(Field<Button>(form, "BtnExportToExcel").Visible);
		}
		Assert.Equal(Sellers("1", "4"), session.Results.Select(lead => lead.Name + " " + lead.Phone));
		Assert.EndsWith("/api/users/2", session.Logs.Single().Message);
	}

	[Fact]
	public void ARunLeftInItsDetailStepGoesOnWhenTheProgramStartsAgain()
	{
		// Reproduces a session saved after the list step, with two targets left. The initial
		// filter "8" is expected to drop user 2, and on Show the form must finish the detail step
		// by itself.
		var saved = new AppSession(Program.Code, "test", NoDelays()) { LastProcess = Module1.SERT("", 1184618557) };
		saved.Config.FilterPhoneInitial = "8";
		saved.Targets.Add(new LeadTarget { UserId = "2" });
		saved.Targets.Add(new LeadTarget { UserId = "4" });
		Directory.CreateDirectory(Path.GetDirectoryName(Program.SessionPath(Program.Code)));
		File.WriteAllText(Program.SessionPath(Program.Code), JsonConvert.SerializeObject(saved));
		var session = Program.LoadSession();
		using (var form = new FrmBruneiclassifiedCom(session))
		{
			form.Show();
			WaitUntil(() => !session.IsProcessing);
		}
		// Reading the session back from disk also checks that the finished run was saved.
		Assert.Equal(Sellers("4"), Program.LoadSession().Results.Select(lead => lead.Name + " " + lead.Phone));
	}
}
