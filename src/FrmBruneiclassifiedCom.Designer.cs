using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Sunny.UI;

namespace Obsalin
{
	partial class FrmBruneiclassifiedCom
	{
		private WebView2 Browser;
		private UIComboBox Category, SaveToList;
		private UIIntegerUpDown LimitResults;
		private UISymbolButton BtnAddList, BtnRefreshList, BtnActions, BtnContinue, BtnProses, BtnOtherOptions, BtnExportToExcel;
		private UIProcessBar Progres;
		private UILabel Waiting;
		private UIDataGridView Result;
		private Timer TimerWaiting, timerSaveSetting, timerSaveToDb;

		private void InitializeComponent()
		{
			Category = this.Place(new UIComboBox(), 10, 10, 200);
			LimitResults = this.Place(new UIIntegerUpDown { Maximum = 10000, Value = 10 }, 220, 10, 80);
			SaveToList = this.Place(new UIComboBox(), 310, 10, 150);
			BtnAddList = this.Place(new UISymbolButton { Text = "Add list" }, 470, 8, 90, 27);
			BtnRefreshList = this.Place(new UISymbolButton { Text = "Refresh" }, 570, 8, 90, 27);
			BtnActions = this.Place(new UISymbolButton { Text = "Actions" }, 670, 8, 90, 27);
			BtnContinue = this.Place(new UISymbolButton { Text = "Continue" }, 770, 8, 90, 27);
			BtnProses = this.Place(new UISymbolButton { Text = ScrapeMessages.Current.Start }, 10, 45, 100, 30);
			BtnOtherOptions = this.Place(new UISymbolButton { Text = ScrapeMessages.Current.Options }, 120, 45, 100, 30);
			BtnExportToExcel = this.Place(new UISymbolButton { Text = "Export to Excel", Visible = false }, 230, 45, 130, 30);
			Progres = this.Place(new UIProcessBar { Visible = false }, 370, 50, 300, 20);
			Waiting = this.Place(new UILabel { Text = "Loading...", Visible = false }, 680, 50, 150);
			Result = this.Place(new UIDataGridView { ReadOnly = true, AllowUserToAddRows = false }, 10, 85, 480, 505);
			Browser = this.Place(new WebView2(), 500, 85, 490, 505);
			TimerWaiting = new Timer { Interval = 30000 };
			timerSaveSetting = new Timer { Interval = 10000 };
			timerSaveToDb = new Timer { Interval = 60000 };

			ClientSize = new System.Drawing.Size(1000, 600);
			Text = "bruneiclassified.com";
			Load += FrmBruneiclassifiedCom_Load;
			BtnProses.Click += BtnProses_Click;
			BtnOtherOptions.Click += BtnOtherOptions_Click;
			BtnExportToExcel.Click += BtnExportToExcel_Click;
			TimerWaiting.Tick += (sender, e) => HideWaitingIndicator();
			timerSaveSetting.Tick += (sender, e) => SaveSession(true);
			timerSaveToDb.Tick += (sender, e) => SaveSession(true);
		}
	}
}
