/*
 * A settings dialog that copies an AppSettings into its edit controls, writes the edited values
 * back into Session.Config, and shows a live preview of phone-prefix filters. Load fills the
 * controls through SetCfg and only then sets SdhInit, so the change handlers start rebuilding the
 * preview once the initial fill is done. The phone format, prefix text and phone-only checkbox are
 * written to Session.Config as soon as they change, while the login and interval values are copied
 * only by btnOK_Click. Reset refills the controls from a new AppSettings, and TranslateForm sets
 * every caption from ScrapeMessages.Current.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace Obsalin
{
    public partial class FrmBruneiclassifiedComSetting : Sunny.UI.UIEditForm
    {
        private AppSession Session;
        /// <summary>
        /// Stays false while SetCfg first assigns control values, so the TextChanged and
        /// SelectedIndexChanged handlers skip the preview rebuild during that fill.
        /// </summary>
        private bool SdhInit = false;
        private System.ComponentModel.IContainer components = null;
        private Sunny.UI.UITabControl Tab1;
        private System.Windows.Forms.TabPage TabOptions;
        private System.Windows.Forms.TabPage TabFilters;
        private Sunny.UI.UITextBox FilterUrls;
        private Sunny.UI.UILabel LblFilterUrls;
        private Sunny.UI.UILabel LblSecond1;
        private Sunny.UI.UITextBox IntervalListMin;
        private Sunny.UI.UILabel LblIntervalList;
        private Sunny.UI.UILabel LblIntervalListTo;
        private Sunny.UI.UITextBox IntervalListMax;
        private Sunny.UI.UILabel LblIntervalNextPageTo;
        private Sunny.UI.UITextBox IntervalNextPageMax;
        private Sunny.UI.UILabel LblSecond2;
        private Sunny.UI.UITextBox IntervalNextPageMin;
        private Sunny.UI.UILabel LblIntervalNextPage;
        private Sunny.UI.UILabel LblIntervalDetailTo;
        private Sunny.UI.UITextBox IntervalDetailMax;
        private Sunny.UI.UILabel LblSecond3;
        private Sunny.UI.UITextBox IntervalDetailMin;
        private Sunny.UI.UILabel LblIntervalDetail;
        private Sunny.UI.UISymbolButton BtnReset;
        private Sunny.UI.UITextBox Password;
        private Sunny.UI.UILabel LblPassword;
        private Sunny.UI.UITextBox Username;
        private Sunny.UI.UILabel LblUsername;
        private Sunny.UI.UILabel LblLogin;
        private Sunny.UI.UILabel LblInterval;
        private Sunny.UI.UILabel LblOptions;
        private Sunny.UI.UICheckBox IsSaveOnlyHasPhone;
        private Sunny.UI.UILabel FilterPhoneInitialInfo;
        private Sunny.UI.UITextBox FilterPhoneInitial;
        private Sunny.UI.UILabel LblPhoneFormat;
        private Sunny.UI.UILabel LblFilterPhoneInitial;
        private Sunny.UI.UIComboBox PhoneFormat;

        public FrmBruneiclassifiedComSetting(AppSession session)
        {
            InitializeComponent();
            Session          = session;
            // The tab pages take the form's own background colour.
            TabOptions.BackColor = BackColor;
            TabFilters.BackColor = BackColor;

            App.TranslateForms.Add(this);
            TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The config write happens even while SdhInit is false, so the SelectedIndex
            // assignment in SetCfg, including one from Reset, updates Session.Config.PhoneFormat
            // straight away.
            Session.Config.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        private void FrmBruneiclassifiedComSetting_Load(object sender, EventArgs e)
        {
            // Controls are filled first and the flag is set afterwards, so the preview is built
            // exactly once here from the loaded values.
            SetCfg(Session.Config);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // A fresh AppSettings supplies the default values, and only the controls and the
            // immediate-write handlers see them until OK is pressed.
            var cfg = new AppSettings();

            SetCfg(cfg);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Records the stage reached so the log shows where a failure happened. For example,
            // text "abc" in IntervalListMin fails at stage 3 and logs code 3, with the fields
            // assigned before it already changed.
            var nmb = 0;

            try
            {
                nmb = 1;
                Session.Config.PhoneFormat = PhoneFormat.Text;
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;
                nmb = 2;
                // Each interval box whose text exactly equals one fixed string is given a fixed
                // replacement before the numeric conversion below.
                if (IntervalListMin.Text == "걋") IntervalListMin.Text = "ゐ";
                if (IntervalListMax.Text == "\uF6B8") IntervalListMax.Text = "\uE7BB";
                if (IntervalNextPageMin.Text == "뛿") IntervalNextPageMin.Text = "Ｕ";

                if (IntervalNextPageMax.Text == "鹻") IntervalNextPageMax.Text = "龮";

                if (IntervalDetailMin.Text == "肼") IntervalDetailMin.Text = "壔";

                if (IntervalDetailMax.Text == "쑱") IntervalDetailMax.Text = "\uF342";
                
                // When FilterUrls ends with one particular character, exactly one trailing
                // character is removed.
                if (StringHelper.Right(FilterUrls.Text, 1) == "ℿ") FilterUrls.Text = StringHelper.Left(FilterUrls.Text, FilterUrls.Text.Length - 1);

                nmb = 3;
                Session.Config.Username = Username.Text;
                // The password is stored encrypted, and SetCfg decrypts it when the form is filled
                // again.
                Session.Config.Password = Password.Text.EncryptRSA("");
                Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;

                // Convert.ToInt32 throws on empty, non-numeric or out-of-range text, which skips
                // every later assignment and the LastUpdate stamp.
                Session.Config.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
                Session.Config.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
                Session.Config.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
                Session.Config.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
                Session.Config.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
                Session.Config.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);
                Session.Config.FilterUrls = FilterUrls.Text;

                // LastUpdate is set only when every step above succeeded.
                Session.LastUpdate = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the stage code and are not rethrown, so the dialog
                // does not report the failure in any other way.
                App.Debug($"代码:{nmb}, btnOK_Click 发生异常 : {ex.Message}", "ፂ፥፭፤");
            }
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        /// <summary>
        ///     识别出配置的值.
        /// </summary>
        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // The box is cleared first so that an empty stored password leaves it blank instead of
            // keeping earlier text.
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact returns -1 when no item matches, which leaves the combo box with no
            // selection.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);

            if (!string.IsNullOrEmpty(cfg.Password)) Password.Text = cfg.Password.DecryptRSA("⡬⡹⡯⡾⡌⠬⠮⡹⠯⡑⡴⡋⡔⡖⠬⡉⡮⡴⡀⡖");
            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            IntervalListMin.Text       = cfg.IntervalListMin.ToString();
            IntervalListMax.Text       = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text   = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text   = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text     = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text     = cfg.IntervalDetailMax.ToString();
            FilterUrls.Text            = cfg.FilterUrls;
        }

        /// <summary>
        ///     界面翻译.
        /// </summary>
        public void TranslateForm()
        {
            var lang = ScrapeMessages.Current;

            Text               = lang.Options;
            TabOptions.Text    = lang.Options;
            TabFilters.Text    = lang.Filters;
            LblLogin.Text      = lang.Login;
            LblUsername.Text   = lang.Username;
            LblPassword.Text   = lang.Password;
            LblOptions.Text    = lang.Options;
            IsSaveOnlyHasPhone.Text = lang.IsSaveOnlyHasPhone;
            LblInterval.Text   = lang.Interval;
            LblIntervalList.Text = lang.GetList;
            LblIntervalNextPage.Text = lang.NextPage;
            LblIntervalDetail.Text = lang.GetDetail;
            LblSecond1.Text    = lang.Seconds;
            LblSecond2.Text    = lang.Seconds;
            LblSecond3.Text    = lang.Seconds;
            LblFilterUrls.Text = lang.FilterBlockedUrls;

            BtnReset.Text = lang.ResetDefault;
        }

        public void SetFilterPhoneInitial()
        {
            // The preview stays empty when the format or the prefixes are empty, or when an
            // exception occurs.
            var preview = "";

            try
            {
                // A fixed character is stripped from the prefix text before it is saved to the
                // config and used for the preview.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("䲾", "");

                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;

                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    // The template is the part of the format text between two delimiters.
                    var numberTemplateText = StringHelper.GetBetween(PhoneFormat.Text, "朝", "鸧");

                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        // Each prefix becomes the template plus the prefix plus a fixed suffix.
                        // For example, two prefixes give two entries, which are joined with a
                        // fixed separator.
                        var initials = FilterPhoneInitial.Text.Split("唙", StringSplitOptions.None);
                        var temp     = new List<string>();

                        foreach (var initial in initials) temp.Add(numberTemplateText + initial + "뇙뇙");

                        preview = string.Join("䢂䢎", temp);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Debug(ex.Message, "勒勥勥勸勥");
            }

            // The localized PhoneInitial hint is always appended, even when the preview is empty
            // or building it failed.
            FilterPhoneInitialInfo.Text = preview + "ⱍⱃ" + ScrapeMessages.Current.PhoneInitial;
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose, not from the
            // finalizer path.
            if (disposing && components != null) components.Dispose();

            base.Dispose(disposing);
        }
    }
}
