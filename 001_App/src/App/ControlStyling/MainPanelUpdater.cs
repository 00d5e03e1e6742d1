/*
 * Copies the enabled state of menu items onto the matching host toolbar buttons, then passes the
 * current document's mode to the toolbar. RefreshControls reads everything through the host given
 * at construction, so that host and its current document must exist when it runs. The static
 * helpers each forward to a single framework call.
 */
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

namespace App.ControlStyling
{
	public class MainPanelUpdater : UpdaterBase
	{
		private HostContext host;

		public MainPanelUpdater(HostContext host)
		{
			this.host = host;
		}

		#region Methods
		public void RefreshControls()
		{
			HardwareReport.SetButtonEnabled(
				host.Toolbar.FirstButton,
				ToolBarConfigurer.IsItemEnabled(host.FirstMenuItem, 314, 282),
				378, 275);

			HardwareReport.SetButtonEnabled(
				host.Toolbar.SecondButton,
				ToolBarConfigurer.IsItemEnabled(host.SecondMenuItem, 1010, 978),
				74, 35);

			HardwareReport.SetButtonEnabled(
				host.Toolbar.ThirdButton,
				ToolBarConfigurer.IsItemEnabled(host.ThirdMenuItem, 809, 777),
				430, 455);

			HardwareReport.SetButtonEnabled(
				host.Toolbar.FourthButton,
				ToolBarConfigurer.IsItemEnabled(host.FourthMenuItem, 667, 699),
				448, 425);

			HardwareReport.SetButtonEnabled(
				host.Toolbar.FifthButton,
				ToolBarConfigurer.IsItemEnabled(host.FifthMenuItem, 617, 585),
				1006, 903);

			HardwareReport.SetButtonEnabled(
				host.Toolbar.SixthButton,
				ToolBarConfigurer.IsItemEnabled(host.SixthMenuItem, 374, 342),
				970, 931);

			host.Toolbar.SeventhButton.Enabled = ToolBarConfigurer.IsItemEnabled(host.SeventhMenuItem, 168, 136);

			// These three buttons take the menu item's Enabled flag directly, without going
			// through ToolBarConfigurer.
			host.Toolbar.EighthButton.Enabled = host.EighthMenuItem.Enabled;
			host.Toolbar.NinthButton.Enabled = host.NinthMenuItem.Enabled;
			host.Toolbar.TenthButton.Enabled = host.TenthMenuItem.Enabled;

			// The document and its Settings are dereferenced without a null check, so a missing
			// document throws here.
			host.Toolbar.UpdateState(host.GetCurrentDocument().Settings.Mode);
		}

		internal static IEnumerator GetItemEnumerator(ArrayList list, int check1, int check2)
		{
			return list.GetEnumerator();
		}

		internal static string JoinParts(object[] parts, int check1, int check2)
		{
			// Null elements become empty text, so {"a", null, 1} joins to "a1".
			return string.Concat(parts);
		}

		internal static Process StartProcess(string fileName, string arguments, int check1, int check2)
		{
			return Process.Start(fileName, arguments);
		}

		internal static void SetWindowState(Form form, FormWindowState state, int check1, int check2)
		{
			form.WindowState = state;
		}
		#endregion
	}
}
