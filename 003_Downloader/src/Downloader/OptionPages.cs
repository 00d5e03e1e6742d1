using System.Drawing;
using System.Windows.Forms;

namespace Downloader
{
	/// <summary>
	/// First page of the options dialog: the general options (AppHost.Options).
	/// </summary>
	public partial class SettingsPanel : UserControl, IValueSource
	{
		private MainForm mainForm;
		private CheckBox renameCheck;

		public SettingsPanel(MainForm owner)
		{
			mainForm = owner;
			renameCheck = new CheckBox();
			renameCheck.Location = new Point(12, 12);
			renameCheck.Size = new Size(360, 24);
			renameCheck.Text = "Rename media files after the title of their web page";
			renameCheck.Checked = owner.Options.Options.bv;
			Controls.Add(renameCheck);
			Dock = DockStyle.Fill;
		}

		public object GetValue()
		{
			mainForm.Options.Options.bv = renameCheck.Checked;
			return mainForm.Options.Options.bv;
		}
	}

	/// <summary>
	/// Second page of the options dialog: the main window's own options, saved with its layout.
	/// </summary>
	public partial class ControlCasts : UserControl, IValueSource
	{
		private MainForm mainForm;
		private CheckBox topMostCheck;

		public ControlCasts(MainForm owner)
		{
			mainForm = owner;
			topMostCheck = new CheckBox();
			topMostCheck.Location = new Point(12, 12);
			topMostCheck.Size = new Size(360, 24);
			topMostCheck.Text = "Keep the window above other windows";
			topMostCheck.Checked = owner.TopMost;
			Controls.Add(topMostCheck);
			Dock = DockStyle.Fill;
		}

		public object GetValue()
		{
			mainForm.TopMost = topMostCheck.Checked;
			return mainForm.TopMost;
		}
	}
}
