/*
 * Scrapes sellers in two steps through the embedded browser, with all progress kept in the shared
 * AppSession. Start copies the category and limit into the session, locks the inputs and starts
 * the save timers. The list step pages through the category and collects ad links and user ids
 * into Session.Targets, up to the limit. The detail step then fetches each user's JSON, applies
 * the phone rules and adds kept sellers to the grid. Both steps load pages through ReadPageAsync,
 * and SaveSession writes the whole session to disk.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using MiniExcelLibs;
using Newtonsoft.Json;
using Obsalin.Shared.Utils;

namespace Obsalin
{
	public partial class FrmBruneiclassifiedCom
	{
		private static readonly Random Random = new Random();
		private readonly AppSession Session;

		public FrmBruneiclassifiedCom(AppSession session)
		{
			InitializeComponent();
			Session = session;
		}

		private async void FrmBruneiclassifiedCom_Load(object sender, EventArgs e)
		{
			await Browser.EnsureCoreWebView2Async();
			ApplyFilterUrls();
			// BindingList wraps Session.Results rather than copying it, so rows added through
			// Result.Datas land in the session and are saved with it.
			Result.Datas = new BindingList<Lead>(Session.Results);
			RefreshButtonStates();
		}

		private void BtnProses_Click(object sender, EventArgs e)
		{
			// The same button stops a running scrape.
			if (Session.IsProcessing)
			{
				SetIdleState();
				return;
			}
			Session.Category = Category.Text;
			Session.TargetLimit = (int)LimitResults.Value;
			// A fresh start discards any saved targets and begins again at page 1.
			Session.Targets.Clear();
			Session.Page = 1;
			Session.IsProcessing = true;
			Category.Enabled = LimitResults.Enabled = SaveToList.Enabled = BtnAddList.Enabled = BtnRefreshList.Enabled = BtnOtherOptions.Enabled = BtnActions.Enabled = false;
			BtnExportToExcel.Visible = false;
			BtnProses.Text = BaseConfig<ScrapeMessages>.Current.Stop;
			// Both timers call SaveSession, every 10 and 60 seconds, while the run lasts.
			Progres.Visible = timerSaveSetting.Enabled = timerSaveToDb.Enabled = true;
			StartScrapeAsync();
		}

		// The list step: true where it found ads and wasn't stopped.
		private async Task<bool> GetListAsync()
		{
			var cfg = Session.Config;
			// Ends at the limit, on a stop, or when a page fails to load or has no ads.
			while (Session.IsProcessing && Session.Targets.Count < Session.TargetLimit)
			{
				if (Session.Page > 1) await Delay(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax);
				var page = await ReadPageAsync(App.SiteUrl + Session.Category + "?page=" + Session.Page, cfg.IntervalListMin, cfg.IntervalListMax);
				// Take trims the last page so Targets never passes the limit: with a limit of 4
				// and 3 already held, a page of 5 ads adds 1.
				var ads = page?.QuerySelectorAll<IHtmlAnchorElement>("a.ad").Take(Session.TargetLimit - Session.Targets.Count).ToList();
				if (ads == null || ads.Count == 0) break;
				Session.Targets.AddRange(ads.Select(ad => new LeadTarget { Url = ad.Href, UserId = ad.GetAttribute("data-user") }));
				Session.Page++;
			}
			// False where the run was stopped or the first page gave nothing.
			return Session.IsProcessing && Session.Targets.Count > 0;
		}

		private async void GetDetail()
		{
			var cfg = Session.Config;
			Progres.Value = 0;
			Progres.Maximum = Session.Targets.Count;
			while (Session.IsProcessing && Session.Targets.Count > 0)
			{
				// Targets are handled from the front and each is removed afterwards, so a saved
				// session holds only the unprocessed ones.
				var target = Session.Targets[0];
				var page = await ReadPageAsync(App.SiteUrl + "api/users/" + target.UserId, cfg.IntervalDetailMin, cfg.IntervalDetailMax);
				var user = page == null ? null : JsonConvert.DeserializeObject<OlxUser>(page.Body.TextContent).data;
				// Keeps a user only where one was loaded, where a phone exists if
				// IsSaveOnlyHasPhone is set, and where the phone passes HasPhoneInitial.
				if (user != null && !(cfg.IsSaveOnlyHasPhone && string.IsNullOrEmpty(user.phone)) && HasPhoneInitial(user.phone))
					Result.Datas.Add(new Lead { Name = user.name, Phone = user.phone, Url = target.Url });
				// Removed even after a failed load or a filtered user, so no target is retried.
				Session.Targets.Remove(target);
				IncrementProgress();
			}
			// After a stop, the Start button has already called SetIdleState.
			if (Session.IsProcessing) SetIdleState();
		}

		// The options dialog's preview rule: the phone format's template, then one of the initials.
		private bool HasPhoneInitial(string phone)
		{
			var cfg = Session.Config;
			// An empty filter keeps every phone, a null one included.
			if (string.IsNullOrEmpty(cfg.FilterPhoneInitial)) return true;
			// The template is the text between the two markers in PhoneFormat, or "" where either
			// marker is missing.
			var template = StringHelper.GetBetween(cfg.PhoneFormat, "朝", "鸧");
			// With template "00" and initials 7 and 8, "00812" passes and "00912" does not. An
			// empty piece, such as one after a trailing separator, passes any phone that starts
			// with the template.
			return cfg.FilterPhoneInitial.Split("唙", StringSplitOptions.None).Any(initial => (phone ?? "").StartsWith(template + initial));
		}

		// Null where the page fails to load, which leaves a Log.
		private async Task<IDocument> ReadPageAsync(string url, int min, int max)
		{
			// The handler is attached before Navigate so the completion can't be missed, and
			// detached afterwards so later navigations don't touch this source.
			var loaded = new TaskCompletionSource<bool>();
			EventHandler<CoreWebView2NavigationCompletedEventArgs> completed = (sender, e) => loaded.TrySetResult(e.IsSuccess);
			Browser.NavigationCompleted += completed;
			Waiting.Visible = true;
			TimerWaiting.Start();
			Browser.CoreWebView2.Navigate(url);
			var success = await loaded.Task;
			Browser.NavigationCompleted -= completed;
			HideWaitingIndicator();
			if (!success)
			{
				Session.Logs.Add(new Log { Time = DateTime.UtcNow, Message = "Failed to load " + url });
				return null;
			}
			await Delay(min, max);
			// ExecuteScriptAsync returns the script result JSON-encoded, so it is decoded to get
			// the raw HTML.
			var html = JsonConvert.DeserializeObject<string>(await Browser.ExecuteScriptAsync("document.documentElement.outerHTML"));
			// The page address lets AngleSharp resolve relative links, so ad.Href comes back
			// absolute.
			return await BrowsingContext.New().OpenAsync(request => request.Content(html).Address(url));
		}

		/// <summary>
		/// Next's upper bound is exclusive, hence the +1: 2 to 5 gives 2, 3, 4 or 5 seconds. A
		/// minimum above the maximum throws ArgumentOutOfRangeException.
		/// </summary>
		private static Task Delay(int minSeconds, int maxSeconds) => Task.Delay(Random.Next(minSeconds, maxSeconds + 1) * 1000);

		private void SaveSession(bool stampUpdate)
		{
			if (stampUpdate) Session.LastUpdate = DateTime.UtcNow;
			// The same path that Program.LoadSession reads at start-up.
			var path = Program.SessionPath(Session.Code);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonConvert.SerializeObject(Session, Formatting.Indented));
		}

		private void BtnOtherOptions_Click(object sender, EventArgs e)
		{
			using (var options = new FrmBruneiclassifiedComSetting(Session))
				if (options.ShowDialog(this) == DialogResult.OK) ApplyFilterUrls();
		}

		private void BtnExportToExcel_Click(object sender, EventArgs e)
		{
			using (var dialog = new SaveFileDialog { Filter = "Excel|*.xlsx", FileName = Session.Code + ".xlsx" })
				if (dialog.ShowDialog(this) == DialogResult.OK) MiniExcel.SaveAs(dialog.FileName, Result.Datas, overwriteFile: true);
		}

		private sealed partial class ScrapeRunState
		{
			/// <summary>
			/// Runs GetListAsync. If that task isn't finished yet, it sets State to 0 and returns,
			/// and the builder calls back here when it finishes. With State 0 the start is skipped
			/// and the result is read. True stores LastProcess and refreshes the buttons, false
			/// returns the form to idle, and any exception goes to the builder's task.
			/// </summary>
			void IAsyncStateMachine.MoveNext()
			{
				try
				{
					if (State != 0)
					{
						awaiter = Owner.GetListAsync().GetAwaiter();
						if (!awaiter.IsCompleted)
						{
							State = 0;
							isAwaiting = true;
							var stateMachine = this;
							Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
							return;
						}
					}
					State = -1;
					isAwaiting = false;
					if (awaiter.GetResult())
					{
						// The tests save a session with this same LastProcess value and its
						// targets, and expect the form to finish the detail step on start.
						Owner.Session.LastProcess = Module1.SERT("", 1184618557);
						Owner.RefreshButtonStates();
					}
					else
					{
						Owner.SetIdleState();
					}
				}
				catch (Exception exception)
				{
					State = -2;
					Builder.SetException(exception);
					return;
				}
				State = -2;
				Builder.SetResult();
			}

			void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
			{
			}
		}
	}

	public static class BrowserFilters
	{
		public static void InitFilterUrl(this WebView2 browser, string[] filters, CoreWebView2WebResourceContext context)
		{
			foreach (var filter in filters) browser.CoreWebView2.AddWebResourceRequestedFilter(filter, context);
			// Removing before adding keeps a single subscription across repeated calls.
			browser.CoreWebView2.WebResourceRequested -= Block;
			browser.CoreWebView2.WebResourceRequested += Block;
		}

		/// <summary>
		/// Each matched request is answered locally with an empty 403 "Blocked" response and never
		/// reaches the site.
		/// </summary>
		private static void Block(object sender, CoreWebView2WebResourceRequestedEventArgs e) =>
			e.Response = ((CoreWebView2)sender).Environment.CreateWebResourceResponse(null, 403, "Blocked", "");
	}
}
