/*
 * Switches the scraping form between a running state and an idle state, keeps the run flags on
 * Session, and starts the scrape through a hand-built async state machine. RefreshButtonStates
 * resumes a run: it locks the inputs, enables the save timers and calls GetDetail. SetIdleState
 * undoes that, stops both timers, stamps LastUpdate and saves the session. ApplyFilterUrls splits
 * the configured filter list and passes it to the browser for every resource context.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.Web.WebView2.Core;

namespace Obsalin
{
	public partial class FrmBruneiclassifiedCom : FrmWithCallBack
	{
		private void RefreshButtonStates()
		{
			BtnContinue.Visible = false;
			// A run resumes only when the last recorded process equals this marker. Otherwise the
			// only change is hiding the continue button.
			if (Session.LastProcess == Module1.SERT("", 1184618557))
			{
				Category.Enabled = false;
				LimitResults.Enabled = false;
				SaveToList.Enabled = false;
				BtnOtherOptions.Enabled = false;
				BtnActions.Enabled = false;
				Progres.Visible = true;
				BtnExportToExcel.Visible = false;
				Session.IsProcessing = true;
				Session.IsStopScroll = true;
				BtnProses.Text = BaseConfig<ScrapeMessages>.Current.Stop;
				BtnProses.Enabled = true;
				timerSaveSetting.Enabled = true;
				timerSaveToDb.Enabled = true;
				GetDetail();
			}
		}

		private void HideWaitingIndicator()
		{
			TimerWaiting.Stop();
			Waiting.Visible = false;
		}

		private void ApplyFilterUrls()
		{
			if (!string.IsNullOrEmpty(Session.Config.FilterUrls))
			{
				// Because the split uses StringSplitOptions.None, empty entries between separators
				// are kept.
				string separator = Module1.SERT("猁", 294024061);
				Browser.InitFilterUrl(Session.Config.FilterUrls.Split(separator, StringSplitOptions.None), CoreWebView2WebResourceContext.All);
			}
		}

		[AsyncStateMachine(typeof(ScrapeRunState))]
		[DebuggerStepThrough]
		private void StartScrapeAsync()
		{
			ScrapeRunState stateMachine = new ScrapeRunState();
			stateMachine.Builder = AsyncVoidMethodBuilder.Create();
			stateMachine.Owner = this;
			// -1 marks the machine as not yet started. Builder.Start runs it on this thread until
			// its first await.
			stateMachine.State = -1;
			stateMachine.Builder.Start(ref stateMachine);
		}

		private void SetIdleState()
		{
			Session.IsStopScroll = true;
			Session.IsProcessing = false;
			Category.Enabled = true;
			LimitResults.Enabled = true;
			SaveToList.Enabled = true;
			BtnAddList.Enabled = true;
			BtnRefreshList.Enabled = true;
			BtnOtherOptions.Enabled = true;
			BtnActions.Enabled = true;
			BtnProses.Text = BaseConfig<ScrapeMessages>.Current.Start;
			BtnProses.Enabled = true;
			Progres.Visible = false;
			// Export is offered only if at least one result exists.
			BtnExportToExcel.Visible = Result.Datas.Count > 0;
			timerSaveSetting.Enabled = false;
			timerSaveToDb.Enabled = false;
			// LastUpdate is set before saving so the saved session records when the run stopped.
			Session.LastUpdate = DateTime.UtcNow;
			SaveSession(false);
		}

		private void IncrementProgress()
		{
			Progres.Value++;
		}

		private sealed partial class ScrapeRunState : IAsyncStateMachine
		{
			public int State;
			public AsyncVoidMethodBuilder Builder;
			public FrmBruneiclassifiedCom Owner;
			private bool isAwaiting;
			private TaskAwaiter<bool> awaiter;
		}
	}
}
