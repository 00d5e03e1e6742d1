using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// General options page: which browsers hand their links to the program, and whether entered
	/// addresses are remembered. The statics write the browser integration switches; each
	/// ComponentId stands for one browser, in the order BrowserDetector lists them.
	/// </summary>
	public partial class ComponentSelector : UserControl, IDataSource
	{
		public enum ComponentId : byte
		{
			Client,
			Server,
			Tools,
			Samples,
			Runtime,
			Plugins,
			Templates
		}

		private GroupBox browsersGroupBox;
		private CheckBox[] browserCheckBoxes;
		private GroupBox historyGroupBox;
		private CheckBox historyCheckBox;
		private BrowserDetector options;
		private PreferencesForm preferencesForm;
		private Container components = null;

		public ComponentSelector(BrowserDetector options, PreferencesForm preferencesForm)
		{
			this.options = options;
			this.preferencesForm = preferencesForm;
			InitializeComponent();
			LoadValues();
			FlatStyler.ApplyFlatStyleToControls(Controls);
			GC.Collect();
		}

		private static bool[] GetFlags(BrowserDetector detector)
		{
			return new bool[] {
				detector.InternetExplorerEnabled,
				detector.FirefoxEnabled,
				detector.ChromeEnabled,
				detector.SafariEnabled,
				detector.MozillaEnabled,
				detector.NetscapeEnabled,
				detector.OperaEnabled};
		}

		private void LoadValues()
		{
			bool[] flags = GetFlags(options);
			for (int i = 0; i < flags.Length; i++)
				browserCheckBoxes[i].Checked = flags[i];
			historyCheckBox.Checked = options.WriteEnabled;
		}

		public void Reset()
		{
			LoadValues();
		}

		/// <summary>
		/// The integration switches are written only when a browser box changed.
		/// </summary>
		public object Read()
		{
			bool[] old = GetFlags(options);
			options.InternetExplorerEnabled = browserCheckBoxes[0].Checked;
			options.FirefoxEnabled = browserCheckBoxes[1].Checked;
			options.ChromeEnabled = browserCheckBoxes[2].Checked;
			options.SafariEnabled = browserCheckBoxes[3].Checked;
			options.MozillaEnabled = browserCheckBoxes[4].Checked;
			options.NetscapeEnabled = browserCheckBoxes[5].Checked;
			options.OperaEnabled = browserCheckBoxes[6].Checked;
			options.WriteEnabled = historyCheckBox.Checked;
			bool[] flags = GetFlags(options);
			for (int i = 0; i < flags.Length; i++)
			{
				if (flags[i] != old[i])
				{
					ApplyOptions(options, false, true);
					break;
				}
			}
			return options;
		}

		/// <summary>
		/// Writes one browser's integration switch. Writing needs administrator rights; a failure
		/// is reported when showError is set and gives false.
		/// </summary>
		public static bool ApplyComponentChange(ComponentId component, bool enable, bool showError)
		{
			try
			{
				BrowserDetector.WriteRegistryValue(component, enable);
				return true;
			}
			catch (Exception e)
			{
				if (showError)
					MessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
		}

		/// <summary>
		/// Writes the switches of all browsers from the detector's flags, stopping at the first
		/// failure so one error is shown at most. With saveList set, the detector's own values
		/// (history switch and list) are saved too.
		/// </summary>
		public static void ApplyOptions(BrowserDetector detector, bool saveList, bool showError)
		{
			bool[] flags = GetFlags(detector);
			for (int i = 0; i < flags.Length; i++)
			{
				if (!ApplyComponentChange((ComponentId)i, flags[i], showError))
					break;
			}
			if (saveList)
				detector.SaveBrowserList();
		}

		/// <summary>
		/// Turns the integration off for every browser.
		/// </summary>
		public static void RegisterComponents(bool showError)
		{
			for (int i = 0; i <= (int)ComponentId.Templates; i++)
			{
				if (!ApplyComponentChange((ComponentId)i, false, showError))
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			string[] names = new string[] {
				BrowserDetector.InternetExplorerName,
				BrowserDetector.MozillaFirefoxName,
				BrowserDetector.GoogleChromeName,
				BrowserDetector.SafariName,
				BrowserDetector.MozillaName,
				BrowserDetector.NetscapeName,
				BrowserDetector.OperaName};
			this.browsersGroupBox = new System.Windows.Forms.GroupBox();
			this.browserCheckBoxes = new System.Windows.Forms.CheckBox[names.Length];
			this.historyGroupBox = new System.Windows.Forms.GroupBox();
			this.historyCheckBox = new System.Windows.Forms.CheckBox();
			this.browsersGroupBox.SuspendLayout();
			this.historyGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// browserCheckBoxes
			// 
			for (int i = 0; i < names.Length; i++)
			{
				CheckBox box = new System.Windows.Forms.CheckBox();
				box.FlatStyle = System.Windows.Forms.FlatStyle.System;
				box.Location = new System.Drawing.Point(10, 20 + i * 22);
				box.Name = "browserCheckBox" + i;
				box.Size = new System.Drawing.Size(355, 20);
				box.TabIndex = i;
				box.Text = names[i];
				this.browserCheckBoxes[i] = box;
			}
			// 
			// browsersGroupBox
			// 
			this.browsersGroupBox.Controls.AddRange(this.browserCheckBoxes);
			this.browsersGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.browsersGroupBox.Location = new System.Drawing.Point(10, 10);
			this.browsersGroupBox.Name = "browsersGroupBox";
			this.browsersGroupBox.Size = new System.Drawing.Size(375, 185);
			this.browsersGroupBox.TabIndex = 0;
			this.browsersGroupBox.TabStop = false;
			this.browsersGroupBox.Text = "Capture download links from these browsers";
			// 
			// historyCheckBox
			// 
			this.historyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.historyCheckBox.Location = new System.Drawing.Point(10, 20);
			this.historyCheckBox.Name = "historyCheckBox";
			this.historyCheckBox.Size = new System.Drawing.Size(355, 20);
			this.historyCheckBox.TabIndex = 0;
			this.historyCheckBox.Text = "Remember the addresses entered in the add-URL dialog";
			// 
			// historyGroupBox
			// 
			this.historyGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {this.historyCheckBox});
			this.historyGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.historyGroupBox.Location = new System.Drawing.Point(10, 205);
			this.historyGroupBox.Name = "historyGroupBox";
			this.historyGroupBox.Size = new System.Drawing.Size(375, 50);
			this.historyGroupBox.TabIndex = 1;
			this.historyGroupBox.TabStop = false;
			this.historyGroupBox.Text = "History";
			// 
			// ComponentSelector
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.historyGroupBox,
				this.browsersGroupBox});
			this.Name = "ComponentSelector";
			this.Size = new System.Drawing.Size(400, 350);
			this.browsersGroupBox.ResumeLayout(false);
			this.historyGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
