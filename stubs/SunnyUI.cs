// Stand-in for the Sunny.UI control library, which the package registry doesn't serve:
// each control is a thin subclass of its Windows Forms twin, with only what this program uses.
using System.Collections;
using System.Windows.Forms;

namespace Sunny.UI
{
	public class UIForm : Form { }

	public class UIEditForm : UIForm
	{
		protected Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
		protected Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

		public UIEditForm()
		{
			var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
			buttons.Controls.AddRange(new Control[] { btnOK, btnCancel });
			Controls.Add(buttons);
		}
	}

	public class UITabControl : TabControl { }
	public class UITextBox : TextBox { }
	public class UILabel : Label { }
	public class UISymbolButton : Button { }
	public class UICheckBox : CheckBox { }
	public class UIComboBox : ComboBox { }
	public class UIProcessBar : ProgressBar { }
	public class UIIntegerUpDown : NumericUpDown { }

	public class UIDataGridView : DataGridView
	{
		/// <summary>The rows the grid shows.</summary>
		public IList Datas { get => (IList)DataSource; set => DataSource = value; }
	}
}
