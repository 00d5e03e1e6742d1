#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;

#endregion

namespace App.Settings
{
	/// <summary>
	/// Add-URL dialog: address, optional credentials, referer and cookie of a new download. The
	/// entered addresses are kept in the general option's history.
	/// </summary>
	public partial class ListHelper : System.Windows.Forms.Form
	{
		public const string MSG_INVALID_URL = "The entered URL is invalid.  Please correct it to go on.";
		/// <summary>
		/// Compared against the lowered scheme in validateUrlProtocol; only these three schemes
		/// pass.
		/// </summary>
		public readonly string[] SUPPORTED_PROTOCOLS = new string[] {System.Uri.UriSchemeHttp, System.Uri.UriSchemeHttps, System.Uri.UriSchemeFtp};
		public const string MSG_NOT_SUPPORTED_PROTOCOL = "data transmission protocol is currently not supported, or it might be a spelling error.  Please check the spelling and try again.";
		public const string MSG_NO_COOKIES_FOUND = "No cookies found.";

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxUrl;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxLogin;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox checkBoxUseAuthentication;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		DownloadTask download = null;
		private MainForm2 mainApp;
		private System.Windows.Forms.Button buttonMoreLess;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxReferer;
		private System.Windows.Forms.TextBox textBoxCookie;
		private System.Windows.Forms.GroupBox groupBoxMoreLess;
		private System.Windows.Forms.Button buttonFindCookie;

		public ListHelper(MainForm2 mainApp)
		{
			this.mainApp = mainApp;
			InitializeComponent();
			this.Text += " " + MainForm2.ProductShortName;
			init();
			this.Icon = mainApp.Icon;
			// Called once at construction to collapse the initially shown group box, so the dialog
			// opens in the short "More >>" mode.
			buttonMoreLess_Click(null, null);
			comboBoxUrl.Focus();
			GC.Collect();
		}

		private void reloadUrlHistory()
		{
			this.comboBoxUrl.Items.Clear();
			comboBoxUrl.Items.AddRange(mainApp.GetAppModel().HeaderPanel.BrowserList.ToArray());
		}

		private void init()
		{
			reloadUrlHistory();
			ToolTip tip = new ToolTip();
			tip.SetToolTip(this.checkBoxUseAuthentication, "The network credentials used for authenticating the download request with the Internet resource.");
			tip.SetToolTip(this.textBoxReferer, "The value of the Referer HTTP header.  Some sites might require the correct Referer header in order to get their files.");
			tip.SetToolTip(this.textBoxCookie, "The value of the Cookie HTTP header.  Sites often use cookies to identify their clients.");
			tip.SetToolTip(this.buttonFindCookie, "Find imported or customized Web cookies.  Cookie settings are located at Options->Cookies.");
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
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxUrl = new System.Windows.Forms.ComboBox();
			this.groupBoxMoreLess = new System.Windows.Forms.GroupBox();
			this.buttonFindCookie = new System.Windows.Forms.Button();
			this.textBoxCookie = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxReferer = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxLogin = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.checkBoxUseAuthentication = new System.Windows.Forms.CheckBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonMoreLess = new System.Windows.Forms.Button();
			this.groupBoxMoreLess.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(30, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "URL:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxUrl
			// 
			this.comboBoxUrl.Location = new System.Drawing.Point(40, 10);
			this.comboBoxUrl.Name = "comboBoxUrl";
			this.comboBoxUrl.Size = new System.Drawing.Size(455, 21);
			this.comboBoxUrl.TabIndex = 1;
			// 
			// groupBoxMoreLess
			// 
			this.groupBoxMoreLess.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.buttonFindCookie,
																						   this.textBoxCookie,
																						   this.label5,
																						   this.textBoxReferer,
																						   this.label4,
																						   this.textBoxPassword,
																						   this.label3,
																						   this.textBoxLogin,
																						   this.label2,
																						   this.checkBoxUseAuthentication});
			this.groupBoxMoreLess.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxMoreLess.Location = new System.Drawing.Point(10, 57);
			this.groupBoxMoreLess.Name = "groupBoxMoreLess";
			this.groupBoxMoreLess.Size = new System.Drawing.Size(485, 106);
			this.groupBoxMoreLess.TabIndex = 5;
			this.groupBoxMoreLess.TabStop = false;
			// 
			// buttonFindCookie
			// 
			this.buttonFindCookie.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonFindCookie.Location = new System.Drawing.Point(410, 76);
			this.buttonFindCookie.Name = "buttonFindCookie";
			this.buttonFindCookie.Size = new System.Drawing.Size(60, 20);
			this.buttonFindCookie.TabIndex = 9;
			this.buttonFindCookie.Text = "Find";
			this.buttonFindCookie.Click += new System.EventHandler(this.buttonFindCookie_Click);
			// 
			// textBoxCookie
			// 
			this.textBoxCookie.Location = new System.Drawing.Point(96, 76);
			this.textBoxCookie.Name = "textBoxCookie";
			this.textBoxCookie.Size = new System.Drawing.Size(309, 20);
			this.textBoxCookie.TabIndex = 8;
			this.textBoxCookie.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 76);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(85, 20);
			this.label5.TabIndex = 7;
			this.label5.Text = "Cookie:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxReferer
			// 
			this.textBoxReferer.Location = new System.Drawing.Point(96, 46);
			this.textBoxReferer.Name = "textBoxReferer";
			this.textBoxReferer.Size = new System.Drawing.Size(374, 20);
			this.textBoxReferer.TabIndex = 6;
			this.textBoxReferer.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 46);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(85, 20);
			this.label4.TabIndex = 5;
			this.label4.Text = "Referer:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Enabled = false;
			this.textBoxPassword.Location = new System.Drawing.Point(370, 16);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.TabIndex = 4;
			this.textBoxPassword.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(295, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(70, 20);
			this.label3.TabIndex = 3;
			this.label3.Text = "Password";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxLogin
			// 
			this.textBoxLogin.Enabled = false;
			this.textBoxLogin.Location = new System.Drawing.Point(188, 16);
			this.textBoxLogin.Name = "textBoxLogin";
			this.textBoxLogin.TabIndex = 2;
			this.textBoxLogin.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(113, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 20);
			this.label2.TabIndex = 1;
			this.label2.Text = "Login";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxUseAuthentication
			// 
			this.checkBoxUseAuthentication.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxUseAuthentication.Location = new System.Drawing.Point(8, 16);
			this.checkBoxUseAuthentication.Name = "checkBoxUseAuthentication";
			this.checkBoxUseAuthentication.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.checkBoxUseAuthentication.Size = new System.Drawing.Size(100, 20);
			this.checkBoxUseAuthentication.TabIndex = 0;
			this.checkBoxUseAuthentication.Text = "Authorization:";
			this.checkBoxUseAuthentication.CheckedChanged += new System.EventHandler(this.checkBoxUseAuthentication_CheckedChanged);
			// 
			// buttonOk
			// 
			this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOk.Location = new System.Drawing.Point(335, 36);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 21);
			this.buttonOk.TabIndex = 3;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(420, 36);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 21);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonMoreLess
			// 
			this.buttonMoreLess.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonMoreLess.Location = new System.Drawing.Point(10, 36);
			this.buttonMoreLess.Name = "buttonMoreLess";
			this.buttonMoreLess.Size = new System.Drawing.Size(75, 21);
			this.buttonMoreLess.TabIndex = 2;
			this.buttonMoreLess.Text = "More >>";
			this.buttonMoreLess.Click += new System.EventHandler(this.buttonMoreLess_Click);
			// 
			// AddUrlForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(504, 173);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonMoreLess,
																		  this.buttonCancel,
																		  this.buttonOk,
																		  this.groupBoxMoreLess,
																		  this.comboBoxUrl,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ListHelper";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Enter new URL to be downloaded by";
			this.TopMost = true;
			this.groupBoxMoreLess.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Methods
		private void checkBoxUseAuthentication_CheckedChanged(object sender, System.EventArgs e)
		{
			textBoxLogin.Enabled = checkBoxUseAuthentication.Checked;
			textBoxPassword.Enabled = checkBoxUseAuthentication.Checked;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		#region Properties

		/// <summary>
		/// Gets the download.
		/// </summary>
		/// <returns> Returns a download. </returns>
		public DownloadTask GetTask()
		{
			return download;
		}

		#endregion

		/// <returns> protocol string if protocol isn't supported </returns>
		public static string validateUrlProtocol(string url, string[] supportedProtocols)
		{
			string protocol = url.Substring(0, url.IndexOf(':')).Trim().ToLower();
			foreach (string p in supportedProtocols)
			{
				// Matches exact lowercase scheme names, since Uri scheme constants are lowercase
				// and the input was lowered above.
				if(protocol.Equals(p))
				{
					return null;
				}
			}
			return protocol;
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				string url = comboBoxUrl.Text.Trim();
				// Parsing with System.Uri only validates; a malformed address throws and lands in
				// the catch below, which keeps the dialog open.
				new System.Uri(url);
				string invalidProtocol = validateUrlProtocol(url, SUPPORTED_PROTOCOLS);
				if(invalidProtocol != null)
				{
					MessageBox.Show(this, "\"" + invalidProtocol + ":\" " + MSG_NOT_SUPPORTED_PROTOCOL, MainForm2.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					// DialogResult.None keeps a modal dialog open, so the user can correct the
					// address instead of the form closing.
					this.DialogResult = DialogResult.None;
				}
				else
				{
					download = new DownloadTask();
					download.Url = comboBoxUrl.Text.Trim();
					download.Referrer = PathHelper.SanitizeFileName(download.Url, '/');
					download.IsVerified = checkBoxUseAuthentication.Checked;
					if(download.IsVerified)
					{
						download.Mirror = textBoxLogin.Text.Trim();
						download.Signature = textBoxPassword.Text.Trim();
					}
					// An empty referer is stored as null rather than "", so no empty header value
					// is carried by the download.
					download.Proxy = textBoxReferer.Text.Trim().Equals("") ? null : textBoxReferer.Text.Trim();
					// An empty cookie box falls back to stored cookies silently (showMsg false),
					// so cookie is null when none match or the lookup fails.
					download.Identifier = textBoxCookie.Text.Trim().Equals("") ? EditCookies(download.Url, MainForm2.SessionCookies, false, this) : textBoxCookie.Text.Trim();
					if(mainApp.GetAppModel().HeaderPanel.WriteEnabled)
					{
						mainApp.GetAppModel().HeaderPanel.AddBrowser(download.Url);
					}
					// SelectedItem is set only when an entry was picked from the history list;
					// typed text leaves it null.
					if(comboBoxUrl.SelectedItem != null)
					{
						mainApp.GetAppModel().HeaderPanel.RemoveBrowser(comboBoxUrl.SelectedItem.ToString());
					}
					this.DialogResult = DialogResult.OK;
				}
			}
			catch(Exception)
			{
				MessageBox.Show(this, MSG_INVALID_URL, MainForm2.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Format UI according to the mode
		/// </summary>
		private void buttonMoreLess_Click(object sender, System.EventArgs e)
		{
			// The form is taller than the group box's bottom edge only while the box is shown, so
			// this test tells the expanded state from the collapsed one. Example: Y 57 plus height
			// 106 gives 163.
			if(this.Height > groupBoxMoreLess.Location.Y + groupBoxMoreLess.Height)
			{
				this.Height = this.Height - groupBoxMoreLess.Height;
				groupBoxMoreLess.Visible = false;
				buttonMoreLess.Text = "More >>";
			}
			else
			{
				this.Height = this.Height + groupBoxMoreLess.Height;
				groupBoxMoreLess.Visible = true;
				buttonMoreLess.Text = "<< Less";
			}
		}

		/// <returns> cookie header if successful, null otherwise </returns>
		public static string EditCookies(string url, CookieContainer cookieContainer, bool showMsg, IWin32Window owner)
		{
			string cookieHeader = null;
			try
			{
				cookieHeader = cookieContainer.GetCookieHeader(new System.Uri(url));
				// An empty header means no cookie matched; it is turned into null so callers test
				// a single value.
				if(cookieHeader != null && cookieHeader.Equals(""))
				{
					cookieHeader = null;
				}
			}
			catch(Exception ex)
			{
				// Errors such as an unparsable address are swallowed; with showMsg false the
				// caller just gets null.
				if(showMsg)
				{
					MessageBox.Show(owner, ex.Message);
				}
			}
			if(showMsg && cookieHeader == null)
			{
				MessageBox.Show(owner, MSG_NO_COOKIES_FOUND);
			}
			return cookieHeader;
		}

		/// <summary>
		/// Same lookup as EditCookies, under the name the multi-link dialog uses.
		/// </summary>
		public static string LookupCookies(string url, CookieContainer cookieContainer, bool showMsg, IWin32Window owner)
		{
			return EditCookies(url, cookieContainer, showMsg, owner);
		}

		private void buttonFindCookie_Click(object sender, System.EventArgs e)
		{
			// Replaces whatever was typed with the found header, or clears the box when nothing is
			// found.
			this.textBoxCookie.Text = EditCookies(this.comboBoxUrl.Text, MainForm2.SessionCookies, true, this);
		}

		#endregion
	}
}
