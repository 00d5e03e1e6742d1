namespace Downloader
{
	using System;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using System.Drawing;

	public class ComponentMissingDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Panel contentPanel;
		private System.Windows.Forms.Control[] pages;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage openingTab;
		private System.Windows.Forms.TabPage editingTab;
		private MainForm mainForm;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ComponentMissingDialog(MainForm owner) 
		{
			mainForm=owner;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
			SettingsPanel settingsPanel=new SettingsPanel(owner);
			openingTab.Controls.Add(settingsPanel);

			ControlCasts castsPanel=new ControlCasts(owner);
			editingTab.Controls.Add(castsPanel);
			
			// Order here sets the order panels apply on OK: settings first, then casts.
			this.pages=new Control[] {settingsPanel,castsPanel};
			
			// Keeps the dialog above other windows while it is open.
			this.TopMost=true;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.openingTab = new System.Windows.Forms.TabPage();
			this.editingTab = new System.Windows.Forms.TabPage();
			this.buttonPanel.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.buttonPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.cancelButton,
																				this.okButton});
			this.buttonPanel.Location = new System.Drawing.Point(0, 279);
			this.buttonPanel.Name = "panel1";
			this.buttonPanel.Size = new System.Drawing.Size(400, 38);
			this.buttonPanel.TabIndex = 0;
			// 
			// btn_Cancel
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(310, 5);
			this.cancelButton.Name = "btn_Cancel";
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "&Cancel";
			this.cancelButton.Click += new System.EventHandler(this.OnCancelClicked);
			// 
			// btn_OK
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(225, 5);
			this.okButton.Name = "btn_OK";
			this.okButton.TabIndex = 0;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.OnOkClicked);
			// 
			// panel2
			// 
			this.contentPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.tabControl});
			this.contentPanel.Name = "panel2";
			this.contentPanel.Size = new System.Drawing.Size(400, 279);
			this.contentPanel.TabIndex = 1;
			// 
			// tabControl1
			// 
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.openingTab,
																			this.editingTab});
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Name = "tabControl1";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(400, 279);
			this.tabControl.TabIndex = 0;
			// 
			// tab1
			// 
			this.openingTab.Location = new System.Drawing.Point(4, 22);
			this.openingTab.Name = "df";
			this.openingTab.Size = new System.Drawing.Size(392, 253);
			this.openingTab.TabIndex = 0;
			this.openingTab.Text = "Открытие";
			// 
			// tab2
			// 
			this.editingTab.Location = new System.Drawing.Point(4, 22);
			this.editingTab.Name = "dg";
			this.editingTab.Size = new System.Drawing.Size(392, 253);
			this.editingTab.TabIndex = 1;
			this.editingTab.Text = "Редактирование";
			// 
			// CookiesSendingSettingsForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(394, 315);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.contentPanel,
																		  this.buttonPanel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CookiesSendingSettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Свойства";
			this.buttonPanel.ResumeLayout(false);
			this.contentPanel.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnOkClicked(object sender, System.EventArgs e) 
		{
			// Each panel is cast to IValueSource, so every entry of pages must implement it or OK
			// throws InvalidCastException; null entries are skipped.
			int index=0;
			while(index<pages.Length)
			{
				if(pages[index]!=null)
					((IValueSource)pages[index]).GetValue();
				index++;
			}
			// Panels apply their values before the form closes, so a panel that throws leaves the
			// dialog open and later panels unapplied.
			Server.ClientConnection.CloseForm(this,383,304);
		}
		private void OnCancelClicked(object sender, System.EventArgs e) 
		{
			Server.ClientConnection.CloseForm(this,535,600);
		}

		/// <summary>
		/// The key arguments are ignored; only the code page decides the encoding.
		/// </summary>
		internal static Encoding GetEncoding(int codePage, int key1, int key2)
		{
			return Encoding.GetEncoding(codePage);
		}

		/// <summary>
		/// Removes the range when key1 XOR key2 equals 39, otherwise returns it; for example keys
		/// 32 and 7 give 39 and remove.
		/// </summary>
		internal static string SubstringOrRemove(string text, int start, int length, int key1, int key2)
		{
			if((key2 ^ key1)==39)
				return text.Remove(start,length);
			return text.Substring(start,length);
		}

		internal static void WriteByte(Stream stream, byte value, int key1, int key2)
		{
			stream.WriteByte(value);
		}

		internal static Version GetOsVersion(OperatingSystem system, int key1, int key2)
		{
			return system.Version;
		}

		internal static System.Windows.Forms.ImageList.ImageCollection GetImages(System.Windows.Forms.ImageList imageList, int key1, int key2)
		{
			return imageList.Images;
		}

		internal static void SetBackgroundImage(Control control, System.Drawing.Image image, int key1, int key2)
		{
			control.BackgroundImage=image;
		}

		internal static void SetAnchor(Control control, AnchorStyles anchor, int key1, int key2)
		{
			control.Anchor=anchor;
		}
	}
}
