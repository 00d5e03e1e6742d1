/*
 * Routes menu clicks from the main form to two kinds of action: starting an external process with
 * a string built from stored values, or showing the page window in its main or settings mode. The
 * page window is created on first request and kept in a field, so later requests refresh and reuse
 * the same instance. The static helpers at the end each wrap one framework call: a message box, a
 * rectangle's X, a toolbar button's bounds, or a control's size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace App.Links
{
	public class MenuHandler
	{
		private MainForm mainForm;

		/// <summary>
		/// Null until the first ShowPage call, and reused by every call after that.
		/// </summary>
		private PageWindow pageWindow = null;

		public MenuHandler(MainForm mainForm)
		{
			this.mainForm = mainForm;
		}

		/// <summary>
		/// The sender is compared by reference against three of the main form's menu items, and a
		/// sender that matches none of them does nothing.
		/// </summary>
		public void OnMenuItemClick(object sender, EventArgs e)
		{
			if (sender == this.mainForm.WebsiteMenuItem)
			{
				MenuHandler.OpenUrl();
				return;
			}
			if (sender == this.mainForm.MainPageMenuItem)
			{
				this.ShowMainPage();
				return;
			}
			if (sender == this.mainForm.SettingsMenuItem)
			{
				this.ShowSettingsPage();
			}
		}

		public static void OpenUrl()
		{
			try
			{
				// Any exception from building the string or starting the process is caught and
				// discarded, so a failed launch never reaches the caller.
				System.Diagnostics.Process.Start(RegistrySettings.JoinStrings(ResourceStrings.GetString(514, 603), ConfigStrings.GetString(822182675, 5), 378, 326));
			}
			catch
			{
			}
		}

		public void ShowMainPage()
		{
			this.ShowPage(PageWindow.PageMode.Main);
		}

		public void ShowSettingsPage()
		{
			this.ShowPage(PageWindow.PageMode.Settings);
		}

		public void ShowPage(PageWindow.PageMode mode)
		{
			// This flag is true only on the call that creates the window, and it decides which of
			// the two ways the window is shown.
			bool flag = false;
			if (this.pageWindow == null)
			{
				this.pageWindow = new PageWindow(this.mainForm.GetSettings(), this.mainForm);
				flag = true;
			}
			this.pageWindow.RefreshPage();
			this.pageWindow.SelectPage(mode);
			// A newly created window is shown through PageLauncher with the main form as owner,
			// but only when the IsFormVisible check passes and the main form's state is not
			// Minimized. In every other case the window is shown centered on screen.
			if (flag && FeatureFlags.IsFormVisible(this.mainForm, 500, 489) && WindowHelper.GetWindowState(this.mainForm, 895, 774) != FormWindowState.Minimized)
			{
				PageLauncher.ShowWithOwner(this.pageWindow, this.mainForm, 194, 140);
				BitmapTransformer.UpdateForm(this.mainForm, 147, 199);
				WindowHelper.FocusForm(this.mainForm, 856, 846);
				return;
			}
			// Reused windows also come here, so an open page is activated and raised instead of
			// being created again.
			this.pageWindow.StartPosition = FormStartPosition.CenterScreen;
			this.pageWindow.Show();
			this.pageWindow.Activate();
			this.pageWindow.BringToFront();
		}

		internal static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int key1, int key2)
		{
			return MessageBox.Show(owner, text, caption, buttons, icon);
		}

		internal static int GetRectangleX(ref Rectangle rectangle, int key1, int key2)
		{
			return rectangle.X;
		}

		internal static Rectangle GetButtonBounds(ToolBarButton button, int key1, int key2)
		{
			return button.Rectangle;
		}

		internal static void SetControlSize(Control control, Size size, int key1, int key2)
		{
			control.Size = size;
		}
	}
}
