/*
 * Options page that copies connection settings from a ConnectionOption model into text boxes, two
 * combos and a spinner, and writes them back. init, also reached through fromOptionModel, fills
 * the controls. toOptionModel parses each field straight into the same model object and throws
 * when a field is invalid. In the Free edition the acceleration choice is capped at 3x, and
 * picking more shows an ad dialog. The speed combo sets the bps box through
 * CONNECTION_SPEED_BPS_OPTIONS.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Velrinia.Application.DownloadAcceleratorManager.View.Option
{
	public class ConnectionOptionControl : System.Windows.Forms.UserControl, IOptionControl
	{
		public const string MSG_INVALID_CONNECTION_SETTING = "The connection setting field is invalid.  Please enter a non-negative value to go on.";
		/// <summary>
		/// Bits per second for speed combo items 1 to 11, in the same order. Item 0 is the prompt
		/// and item 12 is "Other", so item i maps to entry i - 1; for example, item 4 "56K" maps to
		/// 56000.
		/// </summary>
		protected readonly uint[] CONNECTION_SPEED_BPS_OPTIONS = 
				{
					14400, 28800, 33600, 56000, 
					(uint)64000, (uint)128000, 
					(uint)256000, (uint)300000, (uint)512000, (uint)1500000, (uint)10000000
				};

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox comboBoxConnectionTypeSpeed;
		private System.Windows.Forms.TextBox textBoxConnectionSpeedBps;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxConnectionTimeoutSec;
		private System.Windows.Forms.TextBox textBoxConnectionRetryNumber;
		private System.Windows.Forms.TextBox textBoxConnectionPauseSec;
		private Velrinia.Application.DownloadAcceleratorManager.Model.Option.ConnectionOption connectionOption;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox comboBoxMaxConnectionNumber;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown numericUpDownMaxSimDls;
		private System.Windows.Forms.GroupBox groupBoxDownloadSettings;
		private OptionForm optionForm;
		
		public ConnectionOptionControl(
			Velrinia.Application.DownloadAcceleratorManager.Model.Option.ConnectionOption connectionOption,
			OptionForm optionForm)
		{
			this.connectionOption = connectionOption;
			this.optionForm = optionForm;
			
			InitializeComponent();

			// Replaces the designer's limit of 9999 with the largest decimal (all 96 mantissa bits
			// set). This must come before init assigns Value, because NumericUpDown rejects a
			// Value above Maximum.
			numericUpDownMaxSimDls.Maximum = new decimal(-1, -1, -1, false, 0);
			init();
			System.GC.Collect();
		}

		private void init() 
		{
			selectOptionSpeedBps();
			textBoxConnectionSpeedBps.Text = connectionOption.connectionSpeed.ToString();
			textBoxConnectionTimeoutSec.Text = connectionOption.timeout.ToString();
			textBoxConnectionRetryNumber.Text = connectionOption.retryNumber.ToString();
			textBoxConnectionPauseSec.Text = connectionOption.retryDelay.ToString();

			numericUpDownMaxSimDls.Value = connectionOption.maxSimultanenousDownloads;

			selectMaxConnectionNumber();
		}


		private void performFreeEditionActions() 
		{
			this.comboBoxMaxConnectionNumber.SelectedIndex = 0;
			this.groupBoxDownloadSettings.Height -= comboBoxMaxConnectionNumber.Height + 10;
		}

		private void selectOptionSpeedBps() 
		{
			// Selects the item whose preset equals the stored speed; if none matches, the
			// selection is left as it was.
			for (int i=0; i<CONNECTION_SPEED_BPS_OPTIONS.Length; i++) 
			{
				if (connectionOption.connectionSpeed == CONNECTION_SPEED_BPS_OPTIONS[i]) 
				{
					comboBoxConnectionTypeSpeed.SelectedIndex = i + 1;
					return;
				}
			}
		}

		private void selectMaxConnectionNumber() 
		{
			// Maps a count to its item index, so 8 becomes index 7 "8x (high acceleration)";
			// counts above 20 fall back to index 0 (1x).
			comboBoxMaxConnectionNumber.SelectedIndex = (connectionOption.maxConnectionNumber > 20 ? 0 :
				connectionOption.maxConnectionNumber - 1);
			// In the Free edition, the assignment above already raised the change handler, which
			// shows the ad dialog and resets to 2; this check caps the index as well.
			if (optionForm.getMainApp().productEdition == DownloadAcceleratorManager.Edition.Free 
				&& comboBoxMaxConnectionNumber.SelectedIndex > 2)
				comboBoxMaxConnectionNumber.SelectedIndex = 2;
		}

		public void fromOptionModel() 
		{
			init();
		}

    	private ushort getMaxConnNum(ref string errMsg) 
		{
			ushort maxConnNum = 1;
			// Every item except the last yields its index plus one, and a cleared selection (-1)
			// yields 0. The last item is parsed from its text up to the 'x', so "20x (ultimate
			// acceleration)" gives 20.
			if (comboBoxMaxConnectionNumber.SelectedIndex < comboBoxMaxConnectionNumber.Items.Count - 1)
				maxConnNum = (ushort) (comboBoxMaxConnectionNumber.SelectedIndex+1);
			else
				maxConnNum = ushort.Parse(comboBoxMaxConnectionNumber.Text.Substring(0, 
					comboBoxMaxConnectionNumber.Text.IndexOf('x')));
			// The Free edition allows at most 3. The combo is reset, and errMsg becomes non-null
			// so that toOptionModel shows the ad dialog rather than the invalid-value message.
			if (maxConnNum > 3 
				&& optionForm.getMainApp().productEdition == DownloadAcceleratorManager.Edition.Free) 
			{
				selectMaxConnectionNumber();
				errMsg = "";
				throw new Exception();
			}
			return maxConnNum;
		}

		public object toOptionModel() 
		{
			string errMsg = null;
			Control errControl = null;
			try
			{
				// errControl moves to each field before that field is parsed, so the catch can
				// focus the one that failed. Fields parsed before the failure stay written to
				// connectionOption.
				errControl = textBoxConnectionSpeedBps;
				connectionOption.connectionSpeed = uint.Parse(textBoxConnectionSpeedBps.Text);
				errControl = textBoxConnectionTimeoutSec;
				connectionOption.timeout = ushort.Parse(textBoxConnectionTimeoutSec.Text);
				errControl = textBoxConnectionRetryNumber;
				connectionOption.retryNumber = ushort.Parse(textBoxConnectionRetryNumber.Text);
				errControl = textBoxConnectionPauseSec;
				connectionOption.retryDelay = ushort.Parse(textBoxConnectionPauseSec.Text);
				errControl = numericUpDownMaxSimDls;
				connectionOption.maxSimultanenousDownloads = (ushort) numericUpDownMaxSimDls.Value;
				errControl = comboBoxMaxConnectionNumber;
				connectionOption.maxConnectionNumber = getMaxConnNum(ref errMsg);
				return connectionOption;
			}
			catch (Exception e)
			{
				// Focuses the failing field, shows either the message or the ad, then rethrows so
				// the caller sees the failure.
				this.ActiveControl = errControl;
				if (errMsg == null) 
				{
					MessageBox.Show(optionForm, MSG_INVALID_CONNECTION_SETTING,
						optionForm.Text, 
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else 
				{
					new DamUltimateAdForm(DamUltimateAdForm.UltimateFeatures.UltimateAcceleration).
						ShowDialog(optionForm.getMainApp());
				}
				throw e;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxConnectionSpeedBps = new System.Windows.Forms.TextBox();
			this.comboBoxConnectionTypeSpeed = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.comboBoxMaxConnectionNumber = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.textBoxConnectionPauseSec = new System.Windows.Forms.TextBox();
			this.textBoxConnectionRetryNumber = new System.Windows.Forms.TextBox();
			this.textBoxConnectionTimeoutSec = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBoxDownloadSettings = new System.Windows.Forms.GroupBox();
			this.numericUpDownMaxSimDls = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBoxDownloadSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxSimDls)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label1,
																					this.textBoxConnectionSpeedBps,
																					this.comboBoxConnectionTypeSpeed,
																					this.label5,
																					this.comboBoxMaxConnectionNumber});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(10, 10);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(375, 85);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Connection type/speed";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(340, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(25, 21);
			this.label1.TabIndex = 2;
			this.label1.Text = "bps";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxConnectionSpeedBps
			// 
			this.textBoxConnectionSpeedBps.Location = new System.Drawing.Point(235, 20);
			this.textBoxConnectionSpeedBps.Name = "textBoxConnectionSpeedBps";
			this.textBoxConnectionSpeedBps.ReadOnly = true;
			this.textBoxConnectionSpeedBps.TabIndex = 1;
			this.textBoxConnectionSpeedBps.Text = "";
			this.textBoxConnectionSpeedBps.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// comboBoxConnectionTypeSpeed
			// 
			this.comboBoxConnectionTypeSpeed.Items.AddRange(new object[] {
																			 "- Select your internet connection -",
																			 "14.4K",
																			 "28.8K",
																			 "33.6K",
																			 "56K",
																			 "ISDN 64K",
																			 "ISDN 128K",
																			 "256K Cable/DSL/Other",
																			 "300K Cable/DSL/Other",
																			 "512K Cable/DSL/Other",
																			 "T1",
																			 "LAN 10 Mbs",
																			 "Other"});
			this.comboBoxConnectionTypeSpeed.Location = new System.Drawing.Point(10, 20);
			this.comboBoxConnectionTypeSpeed.MaxDropDownItems = 13;
			this.comboBoxConnectionTypeSpeed.Name = "comboBoxConnectionTypeSpeed";
			this.comboBoxConnectionTypeSpeed.Size = new System.Drawing.Size(215, 21);
			this.comboBoxConnectionTypeSpeed.TabIndex = 0;
			this.comboBoxConnectionTypeSpeed.Text = "- Select your internet connection -";
			this.comboBoxConnectionTypeSpeed.SelectedIndexChanged += new System.EventHandler(this.comboBoxConnectionTypeSpeed_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(10, 50);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(150, 20);
			this.label5.TabIndex = 2;
			this.label5.Text = "Acceleration mode:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxMaxConnectionNumber
			// 
			this.comboBoxMaxConnectionNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMaxConnectionNumber.Items.AddRange(new object[] {
																			 "1x (normal)",
																			 "2x",
																			 "3x",
																			 "4x (accelerated)",
																			 "5x",
																			 "6x",
																			 "7x",
																			 "8x (high acceleration)",
																			 "9x",
																			 "10x",
																			 "11x",
																			 "12x (super acceleration)",
																			 "13x",
																			 "14x",
																			 "15x",
																			 "16x (extreme acceleration)",
																			 "17x",
																			 "18x",
																			 "19x",
																			 "20x (ultimate acceleration)"});
			this.comboBoxMaxConnectionNumber.Location = new System.Drawing.Point(160, 50);
			this.comboBoxMaxConnectionNumber.MaxDropDownItems = 21;
			this.comboBoxMaxConnectionNumber.Name = "comboBoxMaxConnectionNumber";
			this.comboBoxMaxConnectionNumber.Size = new System.Drawing.Size(176, 21);
			this.comboBoxMaxConnectionNumber.TabIndex = 3;
			this.comboBoxMaxConnectionNumber.SelectedIndexChanged += new System.EventHandler(this.comboBoxMaxConnectionNumber_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.textBoxConnectionPauseSec,
																					this.textBoxConnectionRetryNumber,
																					this.textBoxConnectionTimeoutSec,
																					this.label4,
																					this.label3,
																					this.label2});
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(10, 105);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(375, 55);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Connection settings";
			// 
			// textBoxConnectionPauseSec
			// 
			this.textBoxConnectionPauseSec.Location = new System.Drawing.Point(333, 20);
			this.textBoxConnectionPauseSec.Name = "textBoxConnectionPauseSec";
			this.textBoxConnectionPauseSec.Size = new System.Drawing.Size(32, 20);
			this.textBoxConnectionPauseSec.TabIndex = 5;
			this.textBoxConnectionPauseSec.Text = "";
			// 
			// textBoxConnectionRetryNumber
			// 
			this.textBoxConnectionRetryNumber.Location = new System.Drawing.Point(193, 20);
			this.textBoxConnectionRetryNumber.Name = "textBoxConnectionRetryNumber";
			this.textBoxConnectionRetryNumber.Size = new System.Drawing.Size(32, 20);
			this.textBoxConnectionRetryNumber.TabIndex = 4;
			this.textBoxConnectionRetryNumber.Text = "";
			// 
			// textBoxConnectionTimeoutSec
			// 
			this.textBoxConnectionTimeoutSec.Location = new System.Drawing.Point(90, 20);
			this.textBoxConnectionTimeoutSec.Name = "textBoxConnectionTimeoutSec";
			this.textBoxConnectionTimeoutSec.Size = new System.Drawing.Size(32, 20);
			this.textBoxConnectionTimeoutSec.TabIndex = 3;
			this.textBoxConnectionTimeoutSec.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(143, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 20);
			this.label4.TabIndex = 2;
			this.label4.Text = "Retries:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(261, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(70, 20);
			this.label3.TabIndex = 1;
			this.label3.Text = "Pause (sec):";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(78, 20);
			this.label2.TabIndex = 0;
			this.label2.Text = "Timeout (sec):";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBoxDownloadSettings
			// 
			this.groupBoxDownloadSettings.Controls.AddRange(new System.Windows.Forms.Control[] {
																								   this.numericUpDownMaxSimDls,
																								   this.label6});
			this.groupBoxDownloadSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxDownloadSettings.Location = new System.Drawing.Point(10, 170);
			this.groupBoxDownloadSettings.Name = "groupBoxDownloadSettings";
			this.groupBoxDownloadSettings.Size = new System.Drawing.Size(375, 55);
			this.groupBoxDownloadSettings.TabIndex = 2;
			this.groupBoxDownloadSettings.TabStop = false;
			this.groupBoxDownloadSettings.Text = "Download settings";
			// 
			// numericUpDownMaxSimDls
			// 
			this.numericUpDownMaxSimDls.Location = new System.Drawing.Point(317, 20);
			this.numericUpDownMaxSimDls.Maximum = new System.Decimal(new int[] {
																				   9999,
																				   0,
																				   0,
																				   0});
			this.numericUpDownMaxSimDls.Minimum = new System.Decimal(new int[] {
																				   1,
																				   0,
																				   0,
																				   0});
			this.numericUpDownMaxSimDls.Name = "numericUpDownMaxSimDls";
			this.numericUpDownMaxSimDls.Size = new System.Drawing.Size(48, 20);
			this.numericUpDownMaxSimDls.TabIndex = 1;
			this.numericUpDownMaxSimDls.Value = new System.Decimal(new int[] {
																				 1,
																				 0,
																				 0,
																				 0});
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(10, 20);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(310, 20);
			this.label6.TabIndex = 0;
			this.label6.Text = "Max simultaneous downloads (different files):";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ConnectionOptionControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBoxDownloadSettings,
																		  this.groupBox2,
																		  this.groupBox1});
			this.Name = "ConnectionOptionControl";
			this.Size = new System.Drawing.Size(400, 350);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBoxDownloadSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxSimDls)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		private void comboBoxConnectionTypeSpeed_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The last item ("Other") unlocks the bps box for a typed value, and item 0, the
			// prompt, changes nothing. Any other item locks the box and fills it from the table;
			// for example, "T1" at index 10 gives 1500000.
			if (comboBoxConnectionTypeSpeed.SelectedIndex == comboBoxConnectionTypeSpeed.Items.Count - 1) 
			{
				textBoxConnectionSpeedBps.ReadOnly = false;
			}
			else if (comboBoxConnectionTypeSpeed.SelectedIndex > 0) 
			{
				textBoxConnectionSpeedBps.ReadOnly = true;
				textBoxConnectionSpeedBps.Text = CONNECTION_SPEED_BPS_OPTIONS[comboBoxConnectionTypeSpeed.SelectedIndex - 1].ToString();
			}
		}

		private void comboBoxMaxConnectionNumber_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Picking 4x or higher in the Free edition shows the ad dialog and reverts to index 2
			// (3x). That reassignment re-enters this handler, which then does nothing.
			if (DownloadAcceleratorManager.Edition.Free == optionForm.getMainApp().productEdition && 
				comboBoxMaxConnectionNumber.SelectedIndex > 2)
			{
				new DamUltimateAdForm(DamUltimateAdForm.UltimateFeatures.UltimateAcceleration).
					ShowDialog(optionForm.getMainApp());
				comboBoxMaxConnectionNumber.SelectedIndex = 2;
			}
		}
	}
}
