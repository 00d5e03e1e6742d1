/*
 * Binds a UserSettings2 object to a settings panel: a check box that enables two group boxes, a
 * combo box filled with RasApi entry names, two text fields and two numeric text fields. The
 * constructor builds the controls, loads the entry names, copies the settings into the controls
 * through Reset, and then syncs the enabled state. Read writes the control values back into the
 * same settings object and returns it. Choosing a combo entry restores the stored text values only
 * for the saved entry. The static helpers at the end return a member of their first argument and
 * ignore the int arguments.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	public class NumberInputPanel : System.Windows.Forms.UserControl, 
		IDataSource
	{
		public const string NumericPrompt = "Please enter a numeric value to go on.";

		private System.Windows.Forms.CheckBox useDialUpCheckBox;

		private System.Windows.Forms.Label entryLabel;

		private System.Windows.Forms.Label userNameLabel;

		private System.Windows.Forms.Label passwordLabel;

		private System.Windows.Forms.Label zoomLevelLabel;

		private System.Windows.Forms.Label zoomLevelUnitLabel;

		private System.Windows.Forms.Label refreshIntervalLabel;

		private System.Windows.Forms.Label refreshIntervalUnitLabel;

		private System.Windows.Forms.ComboBox entryComboBox;

		private System.Windows.Forms.TextBox userNameTextBox;

		private System.Windows.Forms.TextBox passwordTextBox;

		private System.Windows.Forms.TextBox zoomLevelTextBox;

		private System.Windows.Forms.TextBox refreshIntervalTextBox;

		/// <summary>
		/// Shared with the caller. Reset reads from this object, and Read writes into it and
		/// returns this same instance.
		/// </summary>
		private UserSettings2 settings;

		private System.Windows.Forms.GroupBox dialUpGroupBox;

		private System.Windows.Forms.GroupBox numbersGroupBox;

		private PreferencesForm preferencesForm;

		private System.ComponentModel.Container components = null;

		public NumberInputPanel(UserSettings2 settings, PreferencesForm owner)
		{
			this.settings = settings;
			preferencesForm = owner;
			this.InitializeComponent();
			// Entry names are loaded before Reset, so the saved name can match a loaded item when
			// Reset assigns the text of this DropDownList combo.
			this.LoadEntryNames();
			this.Reset();
			// CheckedChanged fires only when the value changes, so a setting of false would never
			// raise it. The handler is called directly, and it ignores both null arguments.
			this.OnUseDialUpCheckedChanged(null, null);
		}

		private void LoadEntryNames()
		{
			string[] entryNames;
			entryNames = RasApi.GetEntryNames();
			// A null array gives an empty list, and null names in it are skipped.
			if (entryNames != null)
			{
				string[] names;
				int index;
				names = entryNames;
				for (index = 0; index < names.Length; index++)
				{
					string entryName;
					entryName = names[index];
					if (entryName != null)
					{
						entryComboBox.Items.Add(entryName);
					}
				}
			}
		}

		public object Read()
		{
			try
			{
				settings.IsEnabled = useDialUpCheckBox.Checked;
				settings.LastFilePath = entryComboBox.Text;
				settings.LastFolderPath = userNameTextBox.Text;
				settings.Profile = passwordTextBox.Text;
				// Focus moves to each numeric box before it is parsed, so if parsing throws, the
				// box at fault is the active control when the message appears.
				base.ActiveControl = zoomLevelTextBox;
				settings.ZoomLevel = MessageBoxHelper.ႰႤ(zoomLevelTextBox.Text, 880, 832);
				base.ActiveControl = refreshIntervalTextBox;
				settings.RefreshInterval = MessageBoxHelper.ႰႤ(refreshIntervalTextBox.Text, 833, 881);
			}
			catch (Exception ex)
			{
				// Fields assigned before the failure keep their new values. The rethrow lets the
				// caller know that reading failed.
				MessageBox.Show(preferencesForm, IconHelper.DecodeStringA(523398508,5), preferencesForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				throw ex;
			}
			return settings;
		}

		public void Reset()
		{
			useDialUpCheckBox.Checked = settings.IsEnabled;
			entryComboBox.Text = settings.LastFilePath;
			// The user name and password are restored only when the trimmed entry text differs
			// from the value returned by DecryptString.
			if (!CategoryController.IsEqualString(PatternRule.TrimText(entryComboBox.Text, 120, 97), MessageDialog.DecryptString(299653655, 0), 790, 828))
			{
				userNameTextBox.Text = settings.LastFolderPath;
				passwordTextBox.Text = settings.Profile;
			}
			zoomLevelTextBox.Text = settings.ZoomLevel.ToString();
			refreshIntervalTextBox.Text = settings.RefreshInterval.ToString();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.useDialUpCheckBox = new System.Windows.Forms.CheckBox();
			this.dialUpGroupBox = new System.Windows.Forms.GroupBox();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.userNameTextBox = new System.Windows.Forms.TextBox();
			this.entryComboBox = new System.Windows.Forms.ComboBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.userNameLabel = new System.Windows.Forms.Label();
			this.entryLabel = new System.Windows.Forms.Label();
			this.numbersGroupBox = new System.Windows.Forms.GroupBox();
			this.refreshIntervalTextBox = new System.Windows.Forms.TextBox();
			this.zoomLevelTextBox = new System.Windows.Forms.TextBox();
			this.refreshIntervalUnitLabel = new System.Windows.Forms.Label();
			this.refreshIntervalLabel = new System.Windows.Forms.Label();
			this.zoomLevelUnitLabel = new System.Windows.Forms.Label();
			this.zoomLevelLabel = new System.Windows.Forms.Label();
			this.dialUpGroupBox.SuspendLayout();
			this.numbersGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// useDialUpCheckBox
			// 
			this.useDialUpCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.useDialUpCheckBox.Location = new System.Drawing.Point(10, 15);
			this.useDialUpCheckBox.Name = EditorForm.GetText(1575956263,0);
			this.useDialUpCheckBox.Size = new System.Drawing.Size(375, 24);
			this.useDialUpCheckBox.TabIndex = 0;
			this.useDialUpCheckBox.Text = SettingsPanel.DecodeString(459481480,8);
			this.useDialUpCheckBox.CheckedChanged += new System.EventHandler(this.OnUseDialUpCheckedChanged);
			// 
			// dialUpGroupBox
			// 
			this.dialUpGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.passwordTextBox,
				this.userNameTextBox,
				this.entryComboBox,
				this.passwordLabel,
				this.userNameLabel,
				this.entryLabel});
			this.dialUpGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dialUpGroupBox.Location = new System.Drawing.Point(10, 44);
			this.dialUpGroupBox.Name = EditorForm.GetText(1575956443,8);
			this.dialUpGroupBox.Size = new System.Drawing.Size(375, 116);
			this.dialUpGroupBox.TabIndex = 1;
			this.dialUpGroupBox.TabStop = false;
			this.dialUpGroupBox.Text = FlatStyler.DecodeString(1343915713,4);
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Location = new System.Drawing.Point(115, 81);
			this.passwordTextBox.Name = MenuController.GetPooledString(1057609800,7);
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(205, 20);
			this.passwordTextBox.TabIndex = 5;
			this.passwordTextBox.Text = MessageDialog.DecryptString(299653651,4);
			// 
			// userNameTextBox
			// 
			this.userNameTextBox.Location = new System.Drawing.Point(115, 51);
			this.userNameTextBox.Name = MenuController.GetPooledString(1057609827,4);
			this.userNameTextBox.Size = new System.Drawing.Size(205, 20);
			this.userNameTextBox.TabIndex = 4;
			this.userNameTextBox.Text = MessageDialog.DecryptString(299653652,3);
			// 
			// entryComboBox
			// 
			this.entryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.entryComboBox.Location = new System.Drawing.Point(115, 20);
			this.entryComboBox.Name = IconHelper.DecodeStringA(523398485,7);
			this.entryComboBox.Size = new System.Drawing.Size(205, 21);
			this.entryComboBox.TabIndex = 3;
			this.entryComboBox.SelectedIndexChanged += new System.EventHandler(this.OnEntrySelectedIndexChanged);
			// 
			// passwordLabel
			// 
			this.passwordLabel.Location = new System.Drawing.Point(10, 76);
			this.passwordLabel.Name = IconHelper.DecodeStringA(523397081,5);
			this.passwordLabel.TabIndex = 2;
			this.passwordLabel.Text = MessageDialog.DecryptString(299653352,7);
			this.passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// userNameLabel
			// 
			this.userNameLabel.Location = new System.Drawing.Point(10, 48);
			this.userNameLabel.Name = AboutForm.DecodeString(2059391161,1);
			this.userNameLabel.TabIndex = 1;
			this.userNameLabel.Text = CategoryController.DecodeString(1952356538,1);
			this.userNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// entryLabel
			// 
			this.entryLabel.Location = new System.Drawing.Point(10, 20);
			this.entryLabel.Name = MessageDialog.DecryptString(299653373,5);
			this.entryLabel.TabIndex = 0;
			this.entryLabel.Text = FontHelper.ColumnWidthSetter.Ⴐ(703787123,7);
			this.entryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numbersGroupBox
			// 
			this.numbersGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.refreshIntervalTextBox,
				this.zoomLevelTextBox,
				this.refreshIntervalUnitLabel,
				this.refreshIntervalLabel,
				this.zoomLevelUnitLabel,
				this.zoomLevelLabel});
			this.numbersGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.numbersGroupBox.Location = new System.Drawing.Point(10, 170);
			this.numbersGroupBox.Name = MessageDialog.DecryptString(299651559,1);
			this.numbersGroupBox.Size = new System.Drawing.Size(375, 85);
			this.numbersGroupBox.TabIndex = 2;
			this.numbersGroupBox.TabStop = false;
			this.numbersGroupBox.Text = MenuController.GetPooledString(1057610140,3);
			// 
			// refreshIntervalTextBox
			// 
			this.refreshIntervalTextBox.Location = new System.Drawing.Point(221, 50);
			this.refreshIntervalTextBox.Name = IconHelper.DecodeStringA(523398451,6);
			this.refreshIntervalTextBox.Size = new System.Drawing.Size(48, 20);
			this.refreshIntervalTextBox.TabIndex = 5;
			this.refreshIntervalTextBox.Text = MessageDialog.DecryptString(299653648,7);
			// 
			// zoomLevelTextBox
			// 
			this.zoomLevelTextBox.Location = new System.Drawing.Point(221, 20);
			this.zoomLevelTextBox.Name = AboutForm.DecodeString(2059393239,7);
			this.zoomLevelTextBox.Size = new System.Drawing.Size(48, 20);
			this.zoomLevelTextBox.TabIndex = 4;
			this.zoomLevelTextBox.Text = MessageDialog.DecryptString(299653663,8);
			// 
			// refreshIntervalUnitLabel
			// 
			this.refreshIntervalUnitLabel.Location = new System.Drawing.Point(274, 48);
			this.refreshIntervalUnitLabel.Name = IconHelper.DecodeStringB(604082403,8);
			this.refreshIntervalUnitLabel.Size = new System.Drawing.Size(94, 23);
			this.refreshIntervalUnitLabel.TabIndex = 3;
			this.refreshIntervalUnitLabel.Text = EditorForm.GetText(1575956478,2);
			this.refreshIntervalUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// refreshIntervalLabel
			// 
			this.refreshIntervalLabel.Location = new System.Drawing.Point(10, 48);
			this.refreshIntervalLabel.Name = IconHelper.DecodeStringB(604082372,4);
			this.refreshIntervalLabel.Size = new System.Drawing.Size(206, 23);
			this.refreshIntervalLabel.TabIndex = 2;
			this.refreshIntervalLabel.Text = EditorForm.GetText(1575956466,4);
			this.refreshIntervalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// zoomLevelUnitLabel
			// 
			this.zoomLevelUnitLabel.Location = new System.Drawing.Point(274, 20);
			this.zoomLevelUnitLabel.Name = SettingsPanel.DecodeString(459483633,6);
			this.zoomLevelUnitLabel.Size = new System.Drawing.Size(94, 23);
			this.zoomLevelUnitLabel.TabIndex = 1;
			this.zoomLevelUnitLabel.Text = EditorForm.GetText(1575956372,2);
			this.zoomLevelUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// zoomLevelLabel
			// 
			this.zoomLevelLabel.Location = new System.Drawing.Point(10, 20);
			this.zoomLevelLabel.Name = EditorForm.GetText(1575952408,3);
			this.zoomLevelLabel.Size = new System.Drawing.Size(206, 23);
			this.zoomLevelLabel.TabIndex = 0;
			this.zoomLevelLabel.Text = EditorForm.GetText(1575956365,3);
			this.zoomLevelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// NumberInputPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.numbersGroupBox,
				this.dialUpGroupBox,
				this.useDialUpCheckBox});
			this.Name = EditorForm.GetText(1575956386,7);
			this.Size = new System.Drawing.Size(400, 350);
			this.dialUpGroupBox.ResumeLayout(false);
			this.numbersGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void OnUseDialUpCheckedChanged(object sender, System.EventArgs e)
		{
			dialUpGroupBox.Enabled = useDialUpCheckBox.Checked;
			// Both group boxes follow the check box, so the numeric fields are disabled along with
			// the entry fields.
			numbersGroupBox.Enabled = useDialUpCheckBox.Checked;
		}

		private void OnEntrySelectedIndexChanged(object sender, System.EventArgs e)
		{
			// If the selection goes back to the saved entry, its stored values return. Any other
			// entry clears both boxes, so its fields start empty instead of showing the saved
			// entry's values.
			if (CategoryController.IsEqualString(entryComboBox.Text, settings.LastFilePath, 662, 700))
			{
				userNameTextBox.Text = settings.LastFolderPath;
				passwordTextBox.Text = settings.Profile;
			}
			else {
				userNameTextBox.Text = null;
				passwordTextBox.Text = null;
			}
		}
		internal static System.Windows.Forms.ListViewItem.ListViewSubItemCollection GetSubItems(System.Windows.Forms.ListViewItem item, int key1, int key2)
		{
			return item.SubItems;
		}
		internal static Microsoft.Win32.RegistryKey OpenRegistrySubKey(Microsoft.Win32.RegistryKey key, string name, bool writable, int key1, int key2)
		{
			return key.OpenSubKey(name, writable);
		}
		internal static bool IsChecked(System.Windows.Forms.RadioButton button, int key1, int key2)
		{
			return button.Checked;
		}
		internal static System.Collections.ICollection GetKeys(System.Collections.Hashtable table, int key1, int key2)
		{
			return table.Keys;
		}
		internal static System.Net.ICredentials GetCredentials(System.Net.WebProxy proxy, int key1, int key2)
		{
			return proxy.Credentials;
		}

	}
}
