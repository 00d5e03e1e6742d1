/*
 * Shows a ProxyOption in a checkbox and a group of text boxes and writes edits back into that same
 * instance. The constructor stores the model before building controls because init reads it;
 * fromOptionModel reloads the boxes, and toOptionModel copies them back, mutating and returning
 * the shared object. The Find button fills the boxes from the system default Web proxy.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;

using Velrinia.Tool.Windows;

namespace Velrinia.Application.DownloadAcceleratorManager.View.Option
{
	public class ProxyOptionControl : System.Windows.Forms.UserControl, IOptionControl
	{
		public const string			MSG_INVALID_PORT						= 
												"The proxy server port field is invalid.  Please enter a numeric value to go on.";
		public const string			MSG_DEFAULT_WEB_PROXY_NOT_FOUND		= 
												"No default Web proxy found.";

		private System.Windows.Forms.CheckBox checkBoxUseWebProxy;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxWebProxyAddress;
		private System.Windows.Forms.TextBox textBoxWebProxyPort;
		private System.Windows.Forms.TextBox textBoxWebProxyLogin;
		private System.Windows.Forms.TextBox textBoxWebProxyPassword;
		private System.Windows.Forms.Button buttonFindWebProxy;
		private System.Windows.Forms.GroupBox groupBoxWebProxy;
		
		/// <summary>
		/// Shared with the caller: toOptionModel writes into this instance, not a copy.
		/// </summary>
		private Velrinia.Application.DownloadAcceleratorManager.Model.Option.ProxyOption proxyOption = null;
		private OptionForm optionForm = null;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProxyOptionControl(Velrinia.Application.DownloadAcceleratorManager.Model.Option.ProxyOption po, OptionForm of)
		{
			this.proxyOption = po;
			this.optionForm = of;
			
			InitializeComponent();
			init();
			
			WinXPControlStyle.apply(this.Controls);
			GC.Collect();
		}

		private void init()
		{
			this.checkBoxUseWebProxy.Checked = this.proxyOption.enabled;
			this.textBoxWebProxyAddress.Text = this.proxyOption.address;
			this.textBoxWebProxyPort.Text = proxyOption.port.ToString();
			this.textBoxWebProxyLogin.Text = proxyOption.login;
			this.textBoxWebProxyPassword.Text = proxyOption.password;
			
			// Called directly because setting Checked to its current value, such as false on a new
			// control, raises no CheckedChanged, leaving the group box out of step with the flag.
			this.checkBoxUseWebProxy_CheckedChanged(null, null);
		}

		public void fromOptionModel()
		{
			init();
		}

		public object toOptionModel()
		{
			// Enabled and address are written before the port is parsed, so a failed parse leaves
			// them updated while login and password keep their old values.
			proxyOption.enabled = this.checkBoxUseWebProxy.Checked;
			proxyOption.address = this.textBoxWebProxyAddress.Text;
			try
			{
				// Text such as "80a" or an empty box makes Parse throw; focus moves to the port
				// box, a message is shown, and the exception goes on to the caller.
				proxyOption.port = int.Parse(this.textBoxWebProxyPort.Text);
			}
			catch (Exception ex)
			{
				this.ActiveControl = this.textBoxWebProxyPort;
				MessageBox.Show(optionForm, ProxyOptionControl.MSG_INVALID_PORT, optionForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				throw ex;
			}
			proxyOption.login = this.textBoxWebProxyLogin.Text;
			proxyOption.password = this.textBoxWebProxyPassword.Text;
			
			return proxyOption;
		}

		protected override void Dispose(bool disposing)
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

		private void InitializeComponent()
		{
			groupBoxWebProxy = new System.Windows.Forms.GroupBox();
			buttonFindWebProxy = new System.Windows.Forms.Button();
			textBoxWebProxyPassword = new System.Windows.Forms.TextBox();
			textBoxWebProxyLogin = new System.Windows.Forms.TextBox();
			textBoxWebProxyPort = new System.Windows.Forms.TextBox();
			textBoxWebProxyAddress = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			checkBoxUseWebProxy = new System.Windows.Forms.CheckBox();
			groupBoxWebProxy.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxWebProxy
			// 
			groupBoxWebProxy.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   buttonFindWebProxy,
																					   textBoxWebProxyPassword,
																					   textBoxWebProxyLogin,
																					   textBoxWebProxyPort,
																					   textBoxWebProxyAddress,
																					   label4,
																					   label3,
																					   label2,
																					   label1});
			groupBoxWebProxy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			groupBoxWebProxy.Location = new System.Drawing.Point(10, 15);
			groupBoxWebProxy.Name = "groupBoxWebProxy";
			groupBoxWebProxy.Size = new System.Drawing.Size(375, 95);
			groupBoxWebProxy.TabIndex = 0;
			groupBoxWebProxy.TabStop = false;
			// 
			// buttonFindWebProxy
			// 
			buttonFindWebProxy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			buttonFindWebProxy.Location = new System.Drawing.Point(10, 63);
			buttonFindWebProxy.Name = "buttonFindWebProxy";
			buttonFindWebProxy.TabIndex = 8;
			buttonFindWebProxy.Text = "Find";
			buttonFindWebProxy.Click += new System.EventHandler(this.buttonFindWebProxy_Click);
			// 
			// textBoxWebProxyPassword
			// 
			textBoxWebProxyPassword.Location = new System.Drawing.Point(285, 38);
			textBoxWebProxyPassword.Name = "textBoxWebProxyPassword";
			textBoxWebProxyPassword.PasswordChar = '*';
			textBoxWebProxyPassword.Size = new System.Drawing.Size(80, 20);
			textBoxWebProxyPassword.TabIndex = 7;
			textBoxWebProxyPassword.Text = "";
			// 
			// textBoxWebProxyLogin
			// 
			textBoxWebProxyLogin.Location = new System.Drawing.Point(200, 38);
			textBoxWebProxyLogin.Name = "textBoxWebProxyLogin";
			textBoxWebProxyLogin.Size = new System.Drawing.Size(80, 20);
			textBoxWebProxyLogin.TabIndex = 6;
			textBoxWebProxyLogin.Text = "";
			// 
			// textBoxWebProxyPort
			// 
			textBoxWebProxyPort.Location = new System.Drawing.Point(155, 38);
			textBoxWebProxyPort.Name = "textBoxWebProxyPort";
			textBoxWebProxyPort.Size = new System.Drawing.Size(40, 20);
			textBoxWebProxyPort.TabIndex = 5;
			textBoxWebProxyPort.Text = "";
			// 
			// textBoxWebProxyAddress
			// 
			textBoxWebProxyAddress.Location = new System.Drawing.Point(10, 38);
			textBoxWebProxyAddress.Name = "textBoxWebProxyAddress";
			textBoxWebProxyAddress.Size = new System.Drawing.Size(140, 20);
			textBoxWebProxyAddress.TabIndex = 4;
			textBoxWebProxyAddress.Text = "";
			// 
			// label4
			// 
			label4.Location = new System.Drawing.Point(285, 20);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(80, 13);
			label4.TabIndex = 3;
			label4.Text = "Password";
			// 
			// label3
			// 
			label3.Location = new System.Drawing.Point(200, 20);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(80, 13);
			label3.TabIndex = 2;
			label3.Text = "Login";
			label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			label2.Location = new System.Drawing.Point(155, 20);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(40, 13);
			label2.TabIndex = 1;
			label2.Text = "Port";
			label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(10, 20);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(140, 13);
			label1.TabIndex = 0;
			label1.Text = "Address";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxUseWebProxy
			// 
			checkBoxUseWebProxy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			checkBoxUseWebProxy.Location = new System.Drawing.Point(20, 10);
			checkBoxUseWebProxy.Name = "checkBoxUseWebProxy";
			checkBoxUseWebProxy.TabIndex = 1;
			checkBoxUseWebProxy.Text = "Use Web proxy";
			checkBoxUseWebProxy.CheckedChanged += new System.EventHandler(this.checkBoxUseWebProxy_CheckedChanged);
			// 
			// ProxyOptionControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  checkBoxUseWebProxy,
																		  groupBoxWebProxy});
			this.Name = "ProxyOptionControl";
			this.Size = new System.Drawing.Size(400, 350);
			groupBoxWebProxy.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void checkBoxUseWebProxy_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the group box also disables every field and the Find button inside it.
			groupBoxWebProxy.Enabled = this.checkBoxUseWebProxy.Checked;
		}

		private void buttonFindWebProxy_Click(object sender, System.EventArgs e)
		{
			WebProxy wp = WebProxy.GetDefaultProxy();
			
			if (wp != null && wp.Address != null)
			{
				// The full URI text, scheme and port included, goes into the address box, and the
				// port alone, for example 3128, into the port box.
				this.textBoxWebProxyAddress.Text = wp.Address.AbsoluteUri;
				this.textBoxWebProxyPort.Text = wp.Address.Port.ToString();
				NetworkCredential chk = (NetworkCredential)wp.Credentials;
				// Login and password are filled only when the proxy carries credentials; otherwise
				// those boxes keep their current text.
				if (chk != null)
				{
					this.textBoxWebProxyLogin.Text = chk.UserName;
					this.textBoxWebProxyPassword.Text = chk.Password;
				}
			}
			else
			{
				MessageBox.Show(optionForm, ProxyOptionControl.MSG_DEFAULT_WEB_PROXY_NOT_FOUND, optionForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
	}
}
