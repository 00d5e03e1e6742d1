/*
 * Copies the enabled state of the main form's menu items onto the matching toolbar buttons, then
 * applies the side panel visibility saved in the settings. The menu items are only read and the
 * toolbar buttons are only written, so the menus decide what is enabled. The first six buttons are
 * set through CharSummer.SetEnabled, while QuickOpen, Settings, MainPage and Tools are assigned
 * directly. The remaining static methods each wrap one framework property or call.
 */
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
namespace App.Links
{
	public class ToolBarStateUpdater : ActionBase
	{
		private MainForm mainForm;

		public ToolBarStateUpdater(MainForm mainForm)
		{
			this.mainForm = mainForm;
		}

		/// <summary>
		/// Only the states present at the moment of the call are copied, so this must run again
		/// after menu enable states or the side panel option change.
		/// </summary>
		public void UpdateToolBarButtons()
		{
			CharSummer.SetEnabled(this.mainForm.ToolBar.AddButton, ResourceHelper.IsEnabled(this.mainForm.AddMenuItem, 196, 249), 912, 948);
			CharSummer.SetEnabled(this.mainForm.ToolBar.StartButton, ResourceHelper.IsEnabled(this.mainForm.StartMenuItem, 691, 654), 935, 899);
			CharSummer.SetEnabled(this.mainForm.ToolBar.StopButton, ResourceHelper.IsEnabled(this.mainForm.StopMenuItem, 390, 443), 916, 944);
			CharSummer.SetEnabled(this.mainForm.ToolBar.OpenButton, ResourceHelper.IsEnabled(this.mainForm.OpenMenuItem, 816, 781), 1010, 982);
			CharSummer.SetEnabled(this.mainForm.ToolBar.OpenFolderButton, ResourceHelper.IsEnabled(this.mainForm.OpenFolderMenuItem, 340, 361), 352, 324);
			CharSummer.SetEnabled(this.mainForm.ToolBar.DeleteButton, ResourceHelper.IsEnabled(this.mainForm.DeleteMenuItem, 230, 219), 244, 208);
			this.mainForm.ToolBar.QuickOpenButton.Enabled = ResourceHelper.IsEnabled(this.mainForm.QuickOpenMenuItem, 795, 806);
			this.mainForm.ToolBar.SettingsButton.Enabled = this.mainForm.SettingsMenuItem.Enabled;
			this.mainForm.ToolBar.MainPageButton.Enabled = this.mainForm.MainPageMenuItem.Enabled;
			this.mainForm.ToolBar.ToolsButton.Enabled = this.mainForm.ToolsMenuItem.Enabled;
			// Visibility comes from the stored options, not from the side panel button's pushed
			// state that ToolBarController.RefreshToolBar uses.
			this.mainForm.ToolBar.SetSidePanelVisible(this.mainForm.GetSettings().Options.SidePanelVisible);
		}

		internal static int GetHeight(ref Size size, int key1, int key2)
		{
			return size.Height;
		}

		internal static int DecimalToInt(decimal value, int key1, int key2)
		{
			// The explicit conversion truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
			// Values outside the int range throw OverflowException.
			return (int)value;
		}

		internal static int GetLastWin32Error(int key1, int key2)
		{
			// This is meaningful only right after a platform invoke declared with SetLastError,
			// because a later call can overwrite the code.
			return Marshal.GetLastWin32Error();
		}

		internal static void SetTopMost(Form form, bool topMost, int key1, int key2)
		{
			form.TopMost = topMost;
		}

		internal static string BuilderToString(StringBuilder builder, int key1, int key2)
		{
			return builder.ToString();
		}

		internal static long GetContentLength(WebRequest request, int key1, int key2)
		{
			return request.ContentLength;
		}

		internal static WebProxy LoadDefaultProxy(int key1, int key2)
		{
			return WebProxy.GetDefaultProxy();
		}

		internal static string GetNodeText(TreeNode node, int key1, int key2)
		{
			// A null node throws NullReferenceException.
			return node.Text;
		}
	}
}
