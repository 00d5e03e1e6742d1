using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// About box: the program's icon, name and version, opened modally from the Help menu.
	/// </summary>
	public partial class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox iconPictureBox;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.Button okButton;
		private System.ComponentModel.Container components = null;

		public AboutForm(MainForm2 mainForm)
		{
			InitializeComponent();
			this.Icon = mainForm.Icon;
			if (mainForm.Icon != null)
				iconPictureBox.Image = mainForm.Icon.ToBitmap();
			this.Text = "About " + Application.ProductName;
			nameLabel.Text = Application.ProductName;
			versionLabel.Text = "Version " + Application.ProductVersion;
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.iconPictureBox = new System.Windows.Forms.PictureBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// iconPictureBox
			// 
			this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
			this.iconPictureBox.Name = "iconPictureBox";
			this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.iconPictureBox.TabIndex = 0;
			this.iconPictureBox.TabStop = false;
			// 
			// nameLabel
			// 
			this.nameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.nameLabel.Location = new System.Drawing.Point(56, 12);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(260, 20);
			this.nameLabel.TabIndex = 1;
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new System.Drawing.Point(56, 36);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(260, 18);
			this.versionLabel.TabIndex = 2;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(241, 66);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			// 
			// AboutForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(328, 100);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.okButton,
				this.versionLabel,
				this.nameLabel,
				this.iconPictureBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
