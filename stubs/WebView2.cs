// Stand-in for WebView2's runtime (Edge), which doesn't exist here: the package's names for the members this program
// calls. It renders nothing: Navigate fetches the page over HTTP; ExecuteScriptAsync answers with its source as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;

namespace Microsoft.Web.WebView2.Core
{
	public enum CoreWebView2WebResourceContext { All }

	public class CoreWebView2WebResourceResponse { }

	public class CoreWebView2Environment
	{
		/// <summary>
		/// This stub ignores every argument and returns an empty object; WebView2 builds a response
		/// with the given status, reason and headers.
		/// </summary>
		public CoreWebView2WebResourceResponse CreateWebResourceResponse(Stream Content, int StatusCode, string ReasonPhrase, string Headers) => new CoreWebView2WebResourceResponse();
	}

	public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
	{
		public CoreWebView2WebResourceResponse Response { get; set; }
	}

	public class CoreWebView2NavigationCompletedEventArgs : EventArgs
	{
		public bool IsSuccess { get; internal set; }
	}

	public class CoreWebView2
	{
		private static readonly HttpClient Http = new HttpClient();
		private readonly List<Regex> filters = new List<Regex>();
		internal string Source = "";
		internal Action<CoreWebView2NavigationCompletedEventArgs> Completed;

		public CoreWebView2Environment Environment { get; } = new CoreWebView2Environment();

		public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;

		/// <summary>
		/// The context is ignored here, whereas WebView2 also filters by resource context.
		/// </summary>
		public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext ResourceContext) =>
			filters.Add(new Regex("^" + Regex.Escape(uri).Replace(@"\*", ".*") + "$"));

		public async void Navigate(string uri)
		{
			var request = new CoreWebView2WebResourceRequestedEventArgs();
			if (filters.Exists(f => f.IsMatch(uri))) WebResourceRequested?.Invoke(this, request);
			var success = false;
			Source = "";
			if (request.Response == null)
				try { Source = await Http.GetStringAsync(uri); success = true; }
				catch (HttpRequestException) { }
			Completed(new CoreWebView2NavigationCompletedEventArgs { IsSuccess = success });
		}
	}
}

namespace Microsoft.Web.WebView2.WinForms
{
	public class WebView2 : Control
	{
		public CoreWebView2 CoreWebView2 { get; private set; }

		public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

		public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
		{
			// The environment is ignored and the call completes at once, unlike WebView2, which
			// starts its browser process asynchronously.
			if (CoreWebView2 == null) CoreWebView2 = new CoreWebView2 { Completed = e => NavigationCompleted?.Invoke(this, e) };
			return Task.CompletedTask;
		}

		public Task<string> ExecuteScriptAsync(string script) => Task.FromResult(JsonConvert.SerializeObject(CoreWebView2.Source));
	}
}
