using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
	partial class FrmBruneiclassifiedComSetting
	{
		private void InitializeComponent()
		{
			Tab1 = this.Place(new UITabControl(), 0, 0, 470, 370);
			TabOptions = new TabPage();
			TabFilters = new TabPage();
			Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });

			LblLogin = TabOptions.Place(new UILabel(), 10, 10, 300);
			LblUsername = TabOptions.Place(new UILabel(), 20, 40, 100);
			Username = TabOptions.Place(new UITextBox(), 130, 40, 200);
			LblPassword = TabOptions.Place(new UILabel(), 20, 70, 100);
			Password = TabOptions.Place(new UITextBox { UseSystemPasswordChar = true }, 130, 70, 200);
			LblOptions = TabOptions.Place(new UILabel(), 10, 105, 300);
			IsSaveOnlyHasPhone = TabOptions.Place(new UICheckBox(), 20, 130, 400);
			LblInterval = TabOptions.Place(new UILabel(), 10, 165, 300);
			LblIntervalList = TabOptions.Place(new UILabel(), 20, 195, 100);
			IntervalListMin = TabOptions.Place(new UITextBox(), 130, 195, 50);
			LblIntervalListTo = TabOptions.Place(new UILabel { Text = "-" }, 185, 195, 15);
			IntervalListMax = TabOptions.Place(new UITextBox(), 205, 195, 50);
			LblSecond1 = TabOptions.Place(new UILabel(), 260, 195, 100);
			LblIntervalNextPage = TabOptions.Place(new UILabel(), 20, 225, 100);
			IntervalNextPageMin = TabOptions.Place(new UITextBox(), 130, 225, 50);
			LblIntervalNextPageTo = TabOptions.Place(new UILabel { Text = "-" }, 185, 225, 15);
			IntervalNextPageMax = TabOptions.Place(new UITextBox(), 205, 225, 50);
			LblSecond2 = TabOptions.Place(new UILabel(), 260, 225, 100);
			LblIntervalDetail = TabOptions.Place(new UILabel(), 20, 255, 100);
			IntervalDetailMin = TabOptions.Place(new UITextBox(), 130, 255, 50);
			LblIntervalDetailTo = TabOptions.Place(new UILabel { Text = "-" }, 185, 255, 15);
			IntervalDetailMax = TabOptions.Place(new UITextBox(), 205, 255, 50);
			LblSecond3 = TabOptions.Place(new UILabel(), 260, 255, 100);
			BtnReset = TabOptions.Place(new UISymbolButton(), 20, 295, 150, 30);

			LblFilterUrls = TabFilters.Place(new UILabel(), 10, 10, 300);
			FilterUrls = TabFilters.Place(new UITextBox { Multiline = true, ScrollBars = ScrollBars.Vertical }, 10, 35, 440, 150);
			LblPhoneFormat = TabFilters.Place(new UILabel { Text = "Phone format" }, 10, 200, 110);
			PhoneFormat = TabFilters.Place(new UIComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 130, 200, 250);
			PhoneFormat.Items.Add(new AppSettings().PhoneFormat);
			LblFilterPhoneInitial = TabFilters.Place(new UILabel { Text = "Phone initial" }, 10, 230, 110);
			FilterPhoneInitial = TabFilters.Place(new UITextBox(), 130, 230, 250);
			FilterPhoneInitialInfo = TabFilters.Place(new UILabel(), 10, 260, 440, 60);

			ClientSize = new System.Drawing.Size(470, 400);
			StartPosition = FormStartPosition.CenterParent;
			btnOK.Click += btnOK_Click;
			Load += FrmBruneiclassifiedComSetting_Load;
			BtnReset.Click += BtnReset_Click;
			IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
			PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
			FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
		}
	}
}
