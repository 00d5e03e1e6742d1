/*
 * Routes clicks from the host form's menu to visibility changes on the host, which it reaches
 * through the MainForm reference given to its constructor. Three specific items toggle a panel, a
 * control and a sidebar. Any other sender is treated as a member of a group where the clicked item
 * becomes the checked one. The static helpers at the end each wrap a single framework call.
 */
namespace App.FileLists
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	public class MainMenuController : WindowBase
	{
		protected MainForm Host;

		public MainMenuController(MainForm mainForm)
		{
			this.Host = mainForm;
		}

		public void OnMenuItemClick(object sender, EventArgs e)
		{
			// Senders are matched by reference against the host's menu items.
			if (sender == Host.ႰႨ)
			{
				SetPanelVisible(true);
			}
			else if (sender == Host.wy)
			{
				SetOptionOneVisible(true);
			}
			else if (sender == Host.wz)
			{
				SetSidebarVisible(true);
			}
			else
			{
				// The fallback casts sender to MenuItem, so a sender of any other type throws
				// there.
				ResetCheckedItems(sender);
			}
		}

		/// <summary>
		/// With toggle false, the view is only brought in line with the item's current check state
		/// and Checked is left unchanged.
		/// </summary>
		public void SetPanelVisible(bool toggle)
		{
			MenuItem item = Host.ႰႨ;
			if (toggle)
			{
				item.Checked = !item.Checked;
			}
			if (item.Checked)
			{
				// The panel is created and set up on first show and then reused on every later
				// show.
				if (Host.xw == null)
				{
					Host.xw = new FormOwnerHelper(Host);
					ControlHelper.Ⴃ(Host.xw, Host.ႭႨ() ? ControlTitles.Ⴃ(Host.xw) : Host.ႳႠ().fd, 953, 1017);
				}
				Host.xw.Show();
			}
			else if (Host.xw != null)
			{
				// Hiding is skipped when the panel was never created.
				Host.xw.Hide();
			}
		}

		/// <summary>
		/// Every item in the group is unchecked before the clicked item is checked, so the clicked
		/// item is left checked.
		/// </summary>
		public void ResetCheckedItems(object selected)
		{
			foreach (MenuItem menuItem in Host.ႥႷ.MenuItems)
			{
				menuItem.Checked = false;
			}
			((MenuItem) selected).Checked = true;
			Host.ႳႨ().Ⴐ(Host.ႭႼ());
		}

		public void SetOptionOneVisible(bool toggle)
		{
			MenuItem item = Host.wy;
			if (toggle)
			{
				item.Checked = !item.Checked;
			}
			((Control) Host.xt).Visible = item.Checked;
		}

		public void SetSidebarVisible(bool toggle)
		{
			MenuItem item = Host.wz;
			if (toggle)
			{
				item.Checked = !item.Checked;
			}
			((Control) Host.ႳႰ()).Visible = item.Checked;
			Host.ႳႤ().Ⴍ();
		}

		internal static string[] SplitString(string text, char[] separators, int first, int second)
		{
			return text.Split(separators);
		}

		internal static void SetFormIcon(Form form, Icon icon, int first, int second)
		{
			form.Icon = icon;
		}

		internal static int GetStructSize(Type type, int first, int second)
		{
			return Marshal.SizeOf(type);
		}

		internal static int GetCheckIndex(ItemCheckEventArgs args, int first, int second)
		{
			return args.Index;
		}

		internal static bool IsButtonEnabled(ToolBarButton button, int first, int second)
		{
			return button.Enabled;
		}
	}
}
