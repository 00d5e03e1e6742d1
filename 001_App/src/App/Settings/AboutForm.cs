using System;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// About box: the program's icon, name and version, opened modally from the Help menu. A
	/// MessageDialog with the name as its message, the version as its detail and one OK button.
	/// </summary>
	public partial class AboutForm : MessageDialog
	{
		public AboutForm(MainForm2 mainForm)
		{
			this.Configure("About " + Application.ProductName, mainForm.Icon != null ? mainForm.Icon.ToBitmap() : null, Application.ProductName, "Version " + Application.ProductVersion, null, null, null, null, "OK", null, null, new EventHandler(MessageDialog.OnOkClick));
			this.AcceptButton = this.ThirdButton;
			this.ShowInTaskbar = false;
			this.TopMost = false;
		}
	}
}
