using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Edition notice: tells the user that the chosen setting or feature is not part of the
	/// edition in use, or that the edition has expired. It only informs; the caller resets the
	/// setting or closes its window afterwards.
	/// </summary>
	public partial class Notice : System.Windows.Forms.Form
	{
		public enum NoticeKind : byte
		{
			UpgradeRequired,
			FeatureRestricted,
			Expired
		}

		private System.Windows.Forms.PictureBox iconPictureBox;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.Button okButton;
		private System.ComponentModel.Container components = null;

		public Notice(NoticeKind kind)
		{
			InitializeComponent();
			iconPictureBox.Image = SystemIcons.Information.ToBitmap();
			switch (kind)
			{
			case NoticeKind.UpgradeRequired:
				messageLabel.Text = "This setting is not available in the edition you are using. Upgrade to a full edition to use it.";
				break;
			case NoticeKind.FeatureRestricted:
				messageLabel.Text = "This feature is restricted in the free edition.";
				break;
			case NoticeKind.Expired:
				messageLabel.Text = "The evaluation period of this edition has expired.";
				break;
			}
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
			this.messageLabel = new System.Windows.Forms.Label();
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
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(56, 12);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(300, 60);
			this.messageLabel.TabIndex = 1;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(281, 80);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			// 
			// Notice
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(368, 114);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.okButton,
				this.messageLabel,
				this.iconPictureBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Notice";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
