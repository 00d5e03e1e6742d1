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
	public partial class Notice : MessageDialog
	{
		public enum NoticeKind : byte
		{
			UpgradeRequired,
			FeatureRestricted,
			Expired
		}

		public Notice(NoticeKind kind)
		{
			string message = null;
			switch (kind)
			{
			case NoticeKind.UpgradeRequired:
				message = "This setting is not available in the edition you are using. Upgrade to a full edition to use it.";
				break;
			case NoticeKind.FeatureRestricted:
				message = "This feature is restricted in the free edition.";
				break;
			case NoticeKind.Expired:
				message = "The evaluation period of this edition has expired.";
				break;
			}
			this.Configure(null, SystemIcons.Information.ToBitmap(), message, null, null, null, null, null, "OK", null, null, new EventHandler(MessageDialog.OnOkClick));
			this.AcceptButton = this.ThirdButton;
			this.ShowInTaskbar = false;
			this.TopMost = false;
		}
	}
}
