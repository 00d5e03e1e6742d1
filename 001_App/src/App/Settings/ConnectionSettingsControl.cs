/*
 * A settings page that copies connection values from a shared UserSettings object into its
 * controls and writes them back after checking them. The constructor calls Reset, which runs
 * LoadValues to fill the controls from the settings. Read parses each control back into the same
 * settings object and returns it. On bad input, Read focuses the failing control, shows a message
 * and rethrows. When the preferences form reports the Lite edition, the channel choice is held to
 * the first three entries, both while the user selects and when the values are read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Settings
{
	public partial class ConnectionSettingsControl : System.Windows.Forms.UserControl, IDataSource
	{
		public const string InvalidSettingMessage = "The connection setting field is invalid.  Please enter a non-negative value to go on.";

		/// <summary>
		/// Preset values behind powerComboBox: item i+1 maps to OptionValues[i], so the 11 entries
		/// cover items 1 to 11 of the 13. Item 0 and the last item have no entry here.
		/// </summary>
		protected readonly uint[] OptionValues = { 14400, 28800, 33600, 56000, 64000, 128000, 256000, 300000, 512000, 1500000, 10000000 };
		private System.Windows.Forms.GroupBox accessPointGroupBox;
		private System.Windows.Forms.ComboBox powerComboBox;
		private System.Windows.Forms.TextBox powerTextBox;
		private System.Windows.Forms.Label unitLabel;
		private System.Windows.Forms.GroupBox tcpIpGroupBox;
		private System.Windows.Forms.Label localIpLabel;
		private System.Windows.Forms.Label dotLabel2;
		private System.Windows.Forms.Label dotLabel1;
		private System.Windows.Forms.TextBox ipPart1TextBox;
		private System.Windows.Forms.TextBox ipPart2TextBox;
		private System.Windows.Forms.TextBox ipPart3TextBox;
		private System.ComponentModel.Container components;
		private UserSettings settings;
		private System.Windows.Forms.Label channelLabel;
		private System.Windows.Forms.ComboBox channelComboBox;
		private System.Windows.Forms.Label portLabel;
		private System.Windows.Forms.NumericUpDown portNumericUpDown;
		private System.Windows.Forms.GroupBox serverGroupBox;
		private PreferencesForm preferencesForm;

		#region Ctor and Dtor
		
		public ConnectionSettingsControl(UserSettings settings, PreferencesForm preferencesForm)
		{
			this.settings = settings;
			this.preferencesForm = preferencesForm;
			InitializeComponent();

			this.Reset();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.accessPointGroupBox = new System.Windows.Forms.GroupBox();
			this.unitLabel = new System.Windows.Forms.Label();
			this.powerTextBox = new System.Windows.Forms.TextBox();
			this.powerComboBox = new System.Windows.Forms.ComboBox();
			this.channelLabel = new System.Windows.Forms.Label();
			this.channelComboBox = new System.Windows.Forms.ComboBox();
			this.tcpIpGroupBox = new System.Windows.Forms.GroupBox();
			this.ipPart3TextBox = new System.Windows.Forms.TextBox();
			this.ipPart2TextBox = new System.Windows.Forms.TextBox();
			this.ipPart1TextBox = new System.Windows.Forms.TextBox();
			this.dotLabel1 = new System.Windows.Forms.Label();
			this.dotLabel2 = new System.Windows.Forms.Label();
			this.localIpLabel = new System.Windows.Forms.Label();
			this.serverGroupBox = new System.Windows.Forms.GroupBox();
			this.portNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.portLabel = new System.Windows.Forms.Label();
			this.accessPointGroupBox.SuspendLayout();
			this.tcpIpGroupBox.SuspendLayout();
			this.serverGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.portNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// accessPointGroupBox
			// 
			this.accessPointGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.unitLabel,
            this.powerTextBox,
            this.powerComboBox,
            this.channelLabel,
            this.channelComboBox});
			this.accessPointGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.accessPointGroupBox.Location = new System.Drawing.Point(10, 10);
			this.accessPointGroupBox.Name = "accessPointGroupBox";
			this.accessPointGroupBox.Size = new System.Drawing.Size(375, 85);
			this.accessPointGroupBox.TabIndex = 0;
			this.accessPointGroupBox.TabStop = false;
			this.accessPointGroupBox.Text = "Access Point Setting";
			// 
			// unitLabel
			// 
			this.unitLabel.Location = new System.Drawing.Point(340, 20);
			this.unitLabel.Name = "unitLabel";
			this.unitLabel.Size = new System.Drawing.Size(25, 21);
			this.unitLabel.TabIndex = 2;
			this.unitLabel.Text = "dBm";
			this.unitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// powerTextBox
			// 
			this.powerTextBox.Location = new System.Drawing.Point(235, 20);
			this.powerTextBox.Name = "powerTextBox";
			this.powerTextBox.ReadOnly = true;
			this.powerTextBox.TabIndex = 1;
			this.powerTextBox.Text = "Automatic";
			this.powerTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// powerComboBox
			// 
			this.powerComboBox.Items.AddRange(new object[] {
            EditorForm.GetText(1575955591, 8),
            IconHelper.DecodeStringA(523395968, 3),
            MessageDialog.DecryptString(299651975, 2),
            FontHelper.ColumnWidthSetter.DecodeString(703787719, 6),
            IconHelper.DecodeStringB(604085047, 4),
            EditorForm.GetText(1575955617, 4),
            IconHelper.DecodeStringA(523395980, 7),
            MessageDialog.DecryptString(299651982, 3),
            FontHelper.ColumnWidthSetter.DecodeString(703787740, 5),
            FlatStyler.DecodeString(1343916265, 1),
            IconHelper.DecodeStringB(604085032, 1),
            SettingsPanel.DecodeString(459481781, 7),
            EditorForm.GetText(1575955806, 6)});
			this.powerComboBox.Location = new System.Drawing.Point(10, 20);
			this.powerComboBox.MaxDropDownItems = 13;
			this.powerComboBox.Name = "powerComboBox";
			this.powerComboBox.Size = new System.Drawing.Size(215, 21);
			this.powerComboBox.TabIndex = 0;
			this.powerComboBox.Text = EditorForm.GetText(1575955596, 3);
			this.powerComboBox.SelectedIndexChanged += new System.EventHandler(this.OnPowerSelectedIndexChanged);
			// 
			// channelLabel
			// 
			this.channelLabel.Font = new System.Drawing.Font(FontHelper.ColumnWidthSetter.DecodeString(703789211, 5), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.channelLabel.Location = new System.Drawing.Point(10, 50);
			this.channelLabel.Name = "channelLabel";
			this.channelLabel.Size = new System.Drawing.Size(150, 20);
			this.channelLabel.TabIndex = 2;
			this.channelLabel.Text = "Scanning Channel";
			this.channelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// channelComboBox
			// 
			this.channelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.channelComboBox.Items.AddRange(new object[] {
            CategoryController.DecodeString(1952356033, 0),
            AboutForm.DecodeString(2059393074, 8),
            FlatStyler.DecodeString(1343916275, 2),
            SettingsPanel.DecodeString(459481974, 4),
            MenuController.GetPooledString(1057609594, 6),
            CategoryController.DecodeString(1952356081, 2),
            AboutForm.DecodeString(2059393078, 7),
            FlatStyler.DecodeString(1343916284, 8),
            SettingsPanel.DecodeString(459481958, 7),
            EditorForm.GetText(1575955800, 8),
            MenuController.GetPooledString(1057609592, 3),
            IconHelper.DecodeStringA(523395995, 4),
            CategoryController.DecodeString(1952356081, 5),
            MessageDialog.DecryptString(299652004, 2),
            AboutForm.DecodeString(2059393084, 8),
            FontHelper.ColumnWidthSetter.DecodeString(703787693, 3),
            FlatStyler.DecodeString(1343916247, 8),
            IconHelper.DecodeStringB(604085036, 0),
            SettingsPanel.DecodeString(459481874, 8),
            EditorForm.GetText(1575955785, 7)});
			this.channelComboBox.Location = new System.Drawing.Point(160, 50);
			this.channelComboBox.MaxDropDownItems = 21;
			this.channelComboBox.Name = "channelComboBox";
			this.channelComboBox.Size = new System.Drawing.Size(176, 21);
			this.channelComboBox.TabIndex = 3;
			this.channelComboBox.SelectedIndexChanged += new System.EventHandler(this.OnChannelSelectedIndexChanged);
			// 
			// tcpIpGroupBox
			// 
			this.tcpIpGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ipPart3TextBox,
            this.ipPart2TextBox,
            this.ipPart1TextBox,
            this.dotLabel1,
            this.dotLabel2,
            this.localIpLabel});
			this.tcpIpGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.tcpIpGroupBox.Location = new System.Drawing.Point(10, 105);
			this.tcpIpGroupBox.Name = "tcpIpGroupBox";
			this.tcpIpGroupBox.Size = new System.Drawing.Size(375, 55);
			this.tcpIpGroupBox.TabIndex = 1;
			this.tcpIpGroupBox.TabStop = false;
			this.tcpIpGroupBox.Text = "TCP/IP Setting";
			// 
			// ipPart3TextBox
			// 
			this.ipPart3TextBox.Location = new System.Drawing.Point(333, 20);
			this.ipPart3TextBox.Name = "ipPart3TextBox";
			this.ipPart3TextBox.Size = new System.Drawing.Size(32, 20);
			this.ipPart3TextBox.TabIndex = 5;
			this.ipPart3TextBox.Text = MessageDialog.DecryptString(299653663, 8);
			// 
			// ipPart2TextBox
			// 
			this.ipPart2TextBox.Location = new System.Drawing.Point(193, 20);
			this.ipPart2TextBox.Name = "ipPart2TextBox";
			this.ipPart2TextBox.Size = new System.Drawing.Size(32, 20);
			this.ipPart2TextBox.TabIndex = 4;
			this.ipPart2TextBox.Text = MessageDialog.DecryptString(299653653, 2);
			// 
			// ipPart1TextBox
			// 
			this.ipPart1TextBox.Location = new System.Drawing.Point(90, 20);
			this.ipPart1TextBox.Name = "ipPart1TextBox";
			this.ipPart1TextBox.Size = new System.Drawing.Size(32, 20);
			this.ipPart1TextBox.TabIndex = 3;
			this.ipPart1TextBox.Text = MessageDialog.DecryptString(299653650, 5);
			// 
			// dotLabel1
			// 
			this.dotLabel1.Location = new System.Drawing.Point(143, 20);
			this.dotLabel1.Name = "dotLabel1";
			this.dotLabel1.Size = new System.Drawing.Size(48, 20);
			this.dotLabel1.TabIndex = 2;
			this.dotLabel1.Text = ".";
			this.dotLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dotLabel2
			// 
			this.dotLabel2.Location = new System.Drawing.Point(261, 20);
			this.dotLabel2.Name = "dotLabel2";
			this.dotLabel2.Size = new System.Drawing.Size(70, 20);
			this.dotLabel2.TabIndex = 1;
			this.dotLabel2.Text = ".";
			this.dotLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// localIpLabel
			// 
			this.localIpLabel.Location = new System.Drawing.Point(10, 20);
			this.localIpLabel.Name = "localIpLabel";
			this.localIpLabel.Size = new System.Drawing.Size(78, 20);
			this.localIpLabel.TabIndex = 0;
			this.localIpLabel.Text = "Local IP Addr";
			this.localIpLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// serverGroupBox
			// 
			this.serverGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.portNumericUpDown,
            this.portLabel});
			this.serverGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.serverGroupBox.Location = new System.Drawing.Point(10, 170);
			this.serverGroupBox.Name = "serverGroupBox";
			this.serverGroupBox.Size = new System.Drawing.Size(375, 55);
			this.serverGroupBox.TabIndex = 2;
			this.serverGroupBox.TabStop = false;
			this.serverGroupBox.Text = "API Server Socket Setting";
			// 
			// portNumericUpDown
			// 
			this.portNumericUpDown.Location = new System.Drawing.Point(317, 20);
			this.portNumericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.portNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.portNumericUpDown.Name = "portNumericUpDown";
			this.portNumericUpDown.Size = new System.Drawing.Size(48, 20);
			this.portNumericUpDown.TabIndex = 1;
			this.portNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// portLabel
			// 
			this.portLabel.Location = new System.Drawing.Point(10, 20);
			this.portLabel.Name = "portLabel";
			this.portLabel.Size = new System.Drawing.Size(310, 20);
			this.portLabel.TabIndex = 0;
			this.portLabel.Text = "Port Number";
			this.portLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ConnectionSettingsControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.serverGroupBox,
            this.tcpIpGroupBox,
            this.accessPointGroupBox});
			this.Name = "ConnectionSettingsControl";
			this.Size = new System.Drawing.Size(400, 350);
			this.accessPointGroupBox.ResumeLayout(false);
			this.tcpIpGroupBox.ResumeLayout(false);
			this.serverGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.portNumericUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Public Method
		public void Reset()
		{
			this.LoadValues();
		}

		public Object Read()
		{
			// Each field is assigned before it is parsed, so the catch block can focus whichever
			// control threw.
			Control cntl = null;
			string message = null;

			try{
				cntl = this.powerTextBox;
				// Convert throws FormatException for non-numeric text and OverflowException for
				// negative or too-large text. Fields parsed before the failing one are already
				// written into settings.
				this.settings.Flags = Convert.ToUInt32(this.powerTextBox.Text);

				cntl = this.ipPart1TextBox;
				this.settings.Timeout = Convert.ToUInt16(this.ipPart1TextBox.Text);

				cntl = this.ipPart2TextBox;
				this.settings.Mode = Convert.ToUInt16(this.ipPart2TextBox.Text);

				cntl = this.ipPart3TextBox;
				this.settings.Retries = Convert.ToUInt16(this.ipPart3TextBox.Text);

				cntl = this.portNumericUpDown;
				// The numeric box is limited to 1..9999, so this conversion stays within ushort
				// range.
				this.settings.Version = Convert.ToUInt16(this.portNumericUpDown.Value);

				cntl = this.channelComboBox;

				this.settings.Level = this.GetChannel(ref message);

				return this.settings;
			}
			catch(Exception e)
			{
				this.ActiveControl = cntl;
				
				// A non-null message means GetChannel rejected a Lite channel, so the upgrade
				// notice is shown instead of the generic error.
				if(message != null)
				{
					new Notice(Notice.NoticeKind.UpgradeRequired).ShowDialog(this.preferencesForm.GetSettings());
				}
				else
					MessageBox.Show(this.preferencesForm,"The connection setting field is invalid.  Please enter a non-negative value to go on.",this.preferencesForm.Text,MessageBoxButtons.OK,MessageBoxIcon.Information);
			
				throw e;
			}       
		}
		#endregion

		#region Private methods

		private void LoadValues()
		{
			this.SelectPowerOption();
			this.powerTextBox.Text = this.settings.Flags.ToString();
			this.ipPart1TextBox.Text = this.settings.Timeout.ToString();
			this.ipPart2TextBox.Text = this.settings.Mode.ToString();
			this.ipPart3TextBox.Text = this.settings.Retries.ToString();
			this.portNumericUpDown.Value = this.settings.Version;
			this.ApplyChannel();
		}

		private void SelectPowerOption()
		{
			// If Flags matches no preset, the combo selection is left unchanged. Setting
			// SelectedIndex raises OnPowerSelectedIndexChanged, which rewrites powerTextBox;
			// LoadValues then overwrites it with Flags.
			for(int i = 0; i < this.OptionValues.Length; i++)
			{
				if(this.settings.Flags == this.OptionValues[i])
				{
					// Example: Flags 56000 is found at i=3, so item 4 is selected.
					this.powerComboBox.SelectedIndex = i + 1;
					return;
				}
			}
		}

		private void ApplyChannel()
		{
			// A Level above 20 falls back to the first item; otherwise Level 5 selects index 4.
			this.channelComboBox.SelectedIndex = this.settings.Level > 20 ? 0 : this.settings.Level - 1;

			// This assignment also raises OnChannelSelectedIndexChanged, which can show the
			// upgrade notice.
			if(this.preferencesForm.GetSettings().CurrentState == MainForm2.EditionKind.Lite && this.channelComboBox.SelectedIndex > 2)
			{
				this.channelComboBox.SelectedIndex = 2;
			}
		}

		private ushort GetChannel(ref string message)
		{
			ushort channel;
			// Every item except the last maps to its index plus one, so index 0 gives channel 1.
			if(this.channelComboBox.SelectedIndex < this.channelComboBox.Items.Count - 1)
			{
				channel = (ushort)(this.channelComboBox.SelectedIndex + 1);
			}
			else
			{
				string text = this.channelComboBox.Text;
				// The last item's text is read up to its first 'x'. If the text has no 'x',
				// Substring throws and Read shows the generic message.
				channel = Convert.ToUInt16(text.Substring(0, text.IndexOf('x')));
			}

			// Lite allows only channels 1 to 3. The selection is reset from settings, and the
			// message is set before throwing so that Read picks the notice.
			if(channel > 3 && this.preferencesForm.GetSettings().CurrentState == MainForm2.EditionKind.Lite)
			{
				this.ApplyChannel();
				message = MessageDialog.DecryptString(299653648, 7);
				throw new Exception();
			}

			return channel;
		}
		
		private void OnPowerSelectedIndexChanged(object sender, EventArgs e)
		{
			// The last item unlocks powerTextBox for a typed value. Items 1..11 fill it from
			// OptionValues, and item 0 leaves it as it is.
			if(this.powerComboBox.SelectedIndex == this.powerComboBox.Items.Count - 1)
			{
				this.powerTextBox.ReadOnly = false;
			}
			else if(this.powerComboBox.SelectedIndex > 0)
			{
				this.powerTextBox.ReadOnly = true;
				this.powerTextBox.Text = this.OptionValues[ this.powerComboBox.SelectedIndex -1].ToString();
			}
		}

		private void OnChannelSelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 2 is the third channel, the highest one Lite allows.
			if(MainForm2.EditionKind.Lite == this.preferencesForm.GetSettings().CurrentState && this.channelComboBox.SelectedIndex > 2)
			{
				new Notice(Notice.NoticeKind.UpgradeRequired).ShowDialog(this.preferencesForm.GetSettings());
				this.channelComboBox.SelectedIndex = 2;
			}
		}
		#endregion
	}
}
