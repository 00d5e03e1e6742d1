/*
 * Shows an options page that mirrors a settings store in check boxes, path text boxes and a mode
 * drop-down list. The constructor builds the controls, copies the store into them, sets whether
 * the verbose box is enabled from the loaded auto-start value, and applies flat styling. Read
 * writes the control values back into the same store object and returns it, and refreshes the
 * owning form's toolbar when auto-start or mode changed. Reset reloads from the store to discard
 * edits. In the Lite edition verbose is unchecked with an upgrade notice and is saved as false.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// An extension to the Control class that represents a page of the options dialog.
	/// </summary>
	public class PreferencesPanel : System.Windows.Forms.UserControl, IDataSource
	{
		private System.Windows.Forms.GroupBox generalGroup;
		private System.Windows.Forms.CheckBox enabledCheckBox;
		private System.Windows.Forms.CheckBox useCacheCheckBox;
		private System.Windows.Forms.CheckBox autoStartCheckBox;
		private System.Windows.Forms.CheckBox notificationsCheckBox;
		/// <summary>
		/// Store shared by LoadFromSettings and Read; Read changes this object in place and returns
		/// it.
		/// </summary>
		private SettingsStore2 settings;
		private System.Windows.Forms.CheckBox minimizeToTrayCheckBox;
		private System.Windows.Forms.CheckBox startWithWindowsCheckBox;
		private System.Windows.Forms.GroupBox optionsGroup;
		private System.Windows.Forms.CheckBox startHiddenCheckBox;
		private System.Windows.Forms.TextBox defaultPathTextBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.TextBox lastPathTextBox;
		private System.Windows.Forms.Label defaultPathLabel;
		private System.Windows.Forms.Label lastPathLabel;
		private System.Windows.Forms.ComboBox modeComboBox;
		private System.Windows.Forms.CheckBox verboseCheckBox;
		/// <summary>
		/// Owning form, reached through GetSettings() for the toolbar and the current edition.
		/// </summary>
		private PreferencesForm preferencesForm;
		private System.ComponentModel.Container components = null;

		public PreferencesPanel(SettingsStore2 settings, PreferencesForm form)
		{
			this.settings = settings;
			preferencesForm = form;
			InitializeComponent();
			LoadFromSettings();
			// Run once by hand because the Click handler only fires on user clicks, so the loaded
			// auto-start state would otherwise not affect the verbose box.
			OnAutoStartClick(null, null);
			FlatStyler.ApplyFlatStyleToControls(this.Controls);
			System.GC.Collect();
		}

		#region IDataSource Members
		private void LoadFromSettings()
		{
			enabledCheckBox.Checked = settings.IsEnabled;
			notificationsCheckBox.Checked = settings.ShowNotifications;

			startWithWindowsCheckBox.Checked = settings.StartWithWindows;
			minimizeToTrayCheckBox.Checked = settings.MinimizeToTray;
			useCacheCheckBox.Checked = settings.UseCache;
			autoStartCheckBox.Checked = settings.AutoStart;

			verboseCheckBox.Checked = settings.Verbose;
			startHiddenCheckBox.Checked = settings.StartHidden;

			defaultPathTextBox.Text = settings.DefaultPath;
			lastPathTextBox.Text = settings.LastPath;

			// Mode is narrowed to a byte and used as the list index; the list has six items, so
			// only values 0 to 5 are accepted by SelectedIndex.
			modeComboBox.SelectedIndex = (int)(byte) settings.Mode;
		}

		public void Reset()
		{
			LoadFromSettings();
		}

		/// <summary>
		/// Copies every control into the store. Its side effects on the toolbar happen only when
		/// auto-start or mode actually differs from the stored value.
		/// </summary>
		public object Read()
		{
			SettingsStore2.StartupMode previousMode;

			settings.IsEnabled = enabledCheckBox.Checked;
			settings.ShowNotifications = notificationsCheckBox.Checked;
			settings.StartWithWindows = startWithWindowsCheckBox.Checked;
			settings.MinimizeToTray = minimizeToTrayCheckBox.Checked;
			settings.UseCache = useCacheCheckBox.Checked;

			// Comparing before assigning lets the icon swap run once per real change, not on every
			// save.
			if (settings.AutoStart != autoStartCheckBox.Checked)
			{
				settings.AutoStart = autoStartCheckBox.Checked;
				preferencesForm.GetSettings().SwapImageIcons();
				preferencesForm.GetSettings().ToolBarControl.SetTooltipState(settings.AutoStart);
			}

			previousMode = settings.Mode;
			settings.Mode = (SettingsStore2.StartupMode) (byte) modeComboBox.SelectedIndex;
			// A mode change alone also refreshes the toolbar tooltip state, using the current
			// auto-start value.
			if (previousMode != settings.Mode) {
				preferencesForm.GetSettings().ToolBarControl.SetTooltipState(settings.AutoStart);
			}

			settings.DefaultPath = defaultPathTextBox.Text;
			// Start hidden is saved only if the default path differs from the text box's initial
			// designer text and the box is checked.
			settings.StartHidden = defaultPathTextBox.Text != MessageDialog.DecryptString(299653648, 7) && startHiddenCheckBox.Checked;
			settings.LastPath = lastPathTextBox.Text;
			// Verbose is saved as false in the Lite edition, whatever the box shows.
			settings.Verbose = MainForm2.EditionKind.Lite != preferencesForm.GetSettings().CurrentState && verboseCheckBox.Checked;

			return settings;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Handle UI events
		/// <summary>
		/// Opens the file dialog at the stored default path. After OK, the chosen file goes into
		/// the default path box. The last path box is then filled from the first marker found in
		/// the name. The first marker wins and the second is not checked.
		/// </summary>
		private void OnBrowseClick(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();

			dialog.Filter = CategoryController.DecodeString(1952355437, 3);
			dialog.FileName = settings.DefaultPath;
			if (DialogResult.OK == dialog.ShowDialog(this))
			{
				defaultPathTextBox.Text = dialog.FileName;
				if (-1 != defaultPathTextBox.Text.IndexOf(IconHelper.DecodeStringB(604083438, 0)))
				{
					lastPathTextBox.Text = SettingsPanel.DecodeString(459484609, 4);
					return;
				}
				if (-1 != defaultPathTextBox.Text.IndexOf(FlatStyler.DecodeString(1343916445, 1)))
				{
					lastPathTextBox.Text = IconHelper.DecodeStringB(604083429, 1);
				}
			}
		}

		/// <summary>
		/// Verbose can be changed only while auto-start is checked.
		/// </summary>
		private void OnAutoStartClick(object sender, System.EventArgs e)
		{
			verboseCheckBox.Enabled = autoStartCheckBox.Checked;
		}

		/// <summary>
		/// Returns at once unless the edition is Lite; in Lite it shows the upgrade notice modally
		/// over the settings form and clears the verbose box.
		/// </summary>
		private void CheckVerboseAvailable()
		{
			if (MainForm2.EditionKind.Lite != preferencesForm.GetSettings().CurrentState)
				return;

			new Notice(Notice.NoticeKind.UpgradeRequired).ShowDialog(preferencesForm.GetSettings());
			verboseCheckBox.Checked = false;
		}

		/// <summary>
		/// Mouse down and key down both run the edition check, so any key or button press on the
		/// box triggers it.
		/// </summary>
		private void OnVerboseMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			CheckVerboseAvailable();
		}

		private void OnVerboseKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			CheckVerboseAvailable();
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.generalGroup = new System.Windows.Forms.GroupBox();
			this.notificationsCheckBox = new System.Windows.Forms.CheckBox();
			this.enabledCheckBox = new System.Windows.Forms.CheckBox();
			this.optionsGroup = new System.Windows.Forms.GroupBox();
			this.verboseCheckBox = new System.Windows.Forms.CheckBox();
			this.modeComboBox = new System.Windows.Forms.ComboBox();
			this.lastPathLabel = new System.Windows.Forms.Label();
			this.defaultPathLabel = new System.Windows.Forms.Label();
			this.lastPathTextBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.defaultPathTextBox = new System.Windows.Forms.TextBox();
			this.startHiddenCheckBox = new System.Windows.Forms.CheckBox();
			this.startWithWindowsCheckBox = new System.Windows.Forms.CheckBox();
			this.autoStartCheckBox = new System.Windows.Forms.CheckBox();
			this.minimizeToTrayCheckBox = new System.Windows.Forms.CheckBox();
			this.useCacheCheckBox = new System.Windows.Forms.CheckBox();
			this.generalGroup.SuspendLayout();
			this.optionsGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// generalGroup
			// 
			this.generalGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.notificationsCheckBox,
				this.enabledCheckBox});
			this.generalGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.generalGroup.Location = new System.Drawing.Point(10, 10);
			this.generalGroup.Name = IconHelper.DecodeStringB(604082487, 6);
			this.generalGroup.Size = new System.Drawing.Size(375, 70);
			this.generalGroup.TabIndex = 0;
			this.generalGroup.TabStop = false;
			this.generalGroup.Text = MessageDialog.DecryptString(299651606, 2);
			// 
			// notificationsCheckBox
			// 
			this.notificationsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.notificationsCheckBox.Location = new System.Drawing.Point(10, 43);
			this.notificationsCheckBox.Name = FontHelper.ColumnWidthSetter.DecodeString(703790505, 0);
			this.notificationsCheckBox.Size = new System.Drawing.Size(355, 18);
			this.notificationsCheckBox.TabIndex = 1;
			this.notificationsCheckBox.Text = AboutForm.DecodeString(2059392582, 5);
			// 
			// enabledCheckBox
			// 
			this.enabledCheckBox.Checked = true;
			this.enabledCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.enabledCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.enabledCheckBox.Location = new System.Drawing.Point(10, 20);
			this.enabledCheckBox.Name = CategoryController.DecodeString(1952355372, 5);
			this.enabledCheckBox.Size = new System.Drawing.Size(355, 18);
			this.enabledCheckBox.TabIndex = 0;
			this.enabledCheckBox.Text = IconHelper.DecodeStringA(523395966, 1);
			// 
			// optionsGroup
			// 
			this.optionsGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.verboseCheckBox,
				this.modeComboBox,
				this.lastPathLabel,
				this.defaultPathLabel,
				this.lastPathTextBox,
				this.browseButton,
				this.defaultPathTextBox,
				this.startHiddenCheckBox,
				this.startWithWindowsCheckBox,
				this.autoStartCheckBox,
				this.minimizeToTrayCheckBox,
				this.useCacheCheckBox});
			this.optionsGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optionsGroup.Location = new System.Drawing.Point(10, 90);
			this.optionsGroup.Name = IconHelper.DecodeStringB(604083218, 6);
			this.optionsGroup.Size = new System.Drawing.Size(375, 251);
			this.optionsGroup.TabIndex = 1;
			this.optionsGroup.TabStop = false;
			this.optionsGroup.Text = IconHelper.DecodeStringA(523395932, 6);
			// 
			// verboseCheckBox
			// 
			this.verboseCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.verboseCheckBox.Location = new System.Drawing.Point(10, 223);
			this.verboseCheckBox.Name = MenuController.GetPooledString(1057609245, 0);
			this.verboseCheckBox.Size = new System.Drawing.Size(355, 18);
			this.verboseCheckBox.TabIndex = 9;
			this.verboseCheckBox.Text = SettingsPanel.DecodeString(459484539, 0);
			this.verboseCheckBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnVerboseKeyDown);
			this.verboseCheckBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnVerboseMouseDown);
			// 
			// modeComboBox
			// 
			this.modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.modeComboBox.Items.AddRange(new object[] {
				MenuController.GetPooledString(1057607788, 4),
				FontHelper.ColumnWidthSetter.DecodeString(703790388, 2),
				EditorForm.GetText(1575953372, 0),
				MessageDialog.DecryptString(299654581, 4),
				IconHelper.DecodeStringB(604083270, 5),
				IconHelper.DecodeStringA(523395724, 6)});
			this.modeComboBox.Location = new System.Drawing.Point(265, 198);
			this.modeComboBox.Name = FlatStyler.DecodeString(1343916394, 1);
			this.modeComboBox.Size = new System.Drawing.Size(100, 21);
			this.modeComboBox.TabIndex = 8;
			// 
			// lastPathLabel
			// 
			this.lastPathLabel.Location = new System.Drawing.Point(28, 107);
			this.lastPathLabel.Name = AboutForm.DecodeString(2059391152, 8);
			this.lastPathLabel.Size = new System.Drawing.Size(340, 15);
			this.lastPathLabel.TabIndex = 9;
			this.lastPathLabel.Text = FlatStyler.DecodeString(1343916401, 0);
			this.lastPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// defaultPathLabel
			// 
			this.defaultPathLabel.Location = new System.Drawing.Point(28, 66);
			this.defaultPathLabel.Name = MessageDialog.DecryptString(299653372, 4);
			this.defaultPathLabel.Size = new System.Drawing.Size(340, 15);
			this.defaultPathLabel.TabIndex = 8;
			this.defaultPathLabel.Text = FlatStyler.DecodeString(1343916376, 3);
			this.defaultPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lastPathTextBox
			// 
			this.lastPathTextBox.Location = new System.Drawing.Point(28, 123);
			this.lastPathTextBox.Name = IconHelper.DecodeStringB(604083261, 8);
			this.lastPathTextBox.Size = new System.Drawing.Size(232, 20);
			this.lastPathTextBox.TabIndex = 4;
			this.lastPathTextBox.Text = MessageDialog.DecryptString(299653654, 1);
			// 
			// browseButton
			// 
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.browseButton.Location = new System.Drawing.Point(265, 82);
			this.browseButton.Name = FontHelper.ColumnWidthSetter.DecodeString(703790469, 4);
			this.browseButton.Size = new System.Drawing.Size(100, 20);
			this.browseButton.TabIndex = 3;
			this.browseButton.Text = MenuController.GetPooledString(1057608066, 2);
			this.browseButton.Click += new System.EventHandler(this.OnBrowseClick);
			// 
			// defaultPathTextBox
			// 
			this.defaultPathTextBox.Enabled = false;
			this.defaultPathTextBox.Location = new System.Drawing.Point(28, 82);
			this.defaultPathTextBox.Name = FlatStyler.DecodeString(1343916463, 1);
			this.defaultPathTextBox.Size = new System.Drawing.Size(232, 20);
			this.defaultPathTextBox.TabIndex = 2;
			this.defaultPathTextBox.Text = MessageDialog.DecryptString(299653648, 7);
			// 
			// startHiddenCheckBox
			// 
			this.startHiddenCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.startHiddenCheckBox.Location = new System.Drawing.Point(10, 43);
			this.startHiddenCheckBox.Name = IconHelper.DecodeStringB(604083416, 6);
			this.startHiddenCheckBox.Size = new System.Drawing.Size(355, 18);
			this.startHiddenCheckBox.TabIndex = 1;
			this.startHiddenCheckBox.Text = FlatStyler.DecodeString(1343916426, 2);
			// 
			// startWithWindowsCheckBox
			// 
			this.startWithWindowsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.startWithWindowsCheckBox.Location = new System.Drawing.Point(10, 153);
			this.startWithWindowsCheckBox.Name = FontHelper.ColumnWidthSetter.DecodeString(703787618, 1);
			this.startWithWindowsCheckBox.Size = new System.Drawing.Size(355, 18);
			this.startWithWindowsCheckBox.TabIndex = 5;
			this.startWithWindowsCheckBox.Text = AboutForm.DecodeString(2059392536, 5);
			// 
			// autoStartCheckBox
			// 
			this.autoStartCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.autoStartCheckBox.Location = new System.Drawing.Point(10, 199);
			this.autoStartCheckBox.Name = MessageDialog.DecryptString(299651589, 2);
			this.autoStartCheckBox.Size = new System.Drawing.Size(254, 18);
			this.autoStartCheckBox.TabIndex = 7;
			this.autoStartCheckBox.Text = CategoryController.DecodeString(1952355400, 6);
			this.autoStartCheckBox.Click += new System.EventHandler(this.OnAutoStartClick);
			// 
			// minimizeToTrayCheckBox
			// 
			this.minimizeToTrayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.minimizeToTrayCheckBox.Location = new System.Drawing.Point(10, 176);
			this.minimizeToTrayCheckBox.Name = SettingsPanel.DecodeString(459484427, 0);
			this.minimizeToTrayCheckBox.Size = new System.Drawing.Size(355, 18);
			this.minimizeToTrayCheckBox.TabIndex = 6;
			this.minimizeToTrayCheckBox.Text = IconHelper.DecodeStringB(604083449, 8);
			// 
			// useCacheCheckBox
			// 
			this.useCacheCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.useCacheCheckBox.Location = new System.Drawing.Point(10, 20);
			this.useCacheCheckBox.Name = EditorForm.GetText(1575953353, 8);
			this.useCacheCheckBox.Size = new System.Drawing.Size(355, 18);
			this.useCacheCheckBox.TabIndex = 0;
			this.useCacheCheckBox.Text = SettingsPanel.DecodeString(459484449, 8);
			// 
			// PreferencesPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.optionsGroup,
				this.generalGroup});
			this.Name = MenuController.GetPooledString(1057609268, 4);
			this.Size = new System.Drawing.Size(400, 350);
			this.generalGroup.ResumeLayout(false);
			this.optionsGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		internal static void SetFormVisibility(System.Windows.Forms.Form form, int keyA, int keyB)
		{
			// Activates the form when keyA XOR keyB is 113, for example 112 and 1, and closes it
			// otherwise.
			if ((keyB ^ keyA) == 113)
			{
				form.Activate();
				return;
			}
			form.Close();
		}
		/// <summary>
		/// Returns the system highlight colour.
		/// </summary>
		internal static System.Drawing.Color GetHighlightColor(int keyA, int keyB)
		{
			return System.Drawing.SystemColors.Highlight;
		}
		/// <summary>
		/// Opens the named subkey of key through OpenSubKey.
		/// </summary>
		internal static Microsoft.Win32.RegistryKey OpenRegistryKey(Microsoft.Win32.RegistryKey key, string name, int keyA, int keyB)
		{
			return key.OpenSubKey(name);
		}
		/// <summary>
		/// Returns random.Next(minValue, maxValue).
		/// </summary>
		internal static int NextRandomValue(System.Random random, int minValue, int maxValue, int keyA, int keyB)
		{
			return random.Next(minValue, maxValue);
		}
		internal static int GetMessageValue(ref System.Windows.Forms.Message message, int keyA, int keyB)
		{
			return message.Msg;
		}
		internal static System.Collections.IEnumerator GetCollectionEnumerator(System.Collections.CollectionBase collection, int keyA, int keyB)
		{
			return collection.GetEnumerator();
		}
	}
}
