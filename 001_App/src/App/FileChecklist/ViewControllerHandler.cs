/*
 * Reacts to menu events on the shared AppContext by showing or hiding the panel, left pane or
 * right pane, or by switching the view mode. OnHostEvent compares the sender with the host's three
 * toggle items and routes every other sender to UpdateMenuItems. For each pane, the check mark on
 * its menu item is the source of truth, and visibility is set to match it. The static methods
 * below each forward one call to a framework API.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.FileChecklist
{
	public class ViewControllerHandler : ManagedForm
	{
		/// <summary>
		/// All state lives on this host object, including the menu items, panes, panel and layout,
		/// and the handler itself keeps none.
		/// </summary>
		protected AppContext host;

		public ViewControllerHandler(AppContext appContext)
		{
			host = appContext;
		}

		public void OnHostEvent(object sender, EventArgs e)
		{
			// Senders are matched by reference against the host's items. Any other sender is
			// passed on as the chosen view item and must be a MenuItem for the cast in
			// UpdateMenuItems.
			if (sender == host.PanelMenuItem)
			{
				SetPanelVisible(true);
			}
			else if (sender == host.LeftMenuItem)
			{
				SetLeftVisible(true);
			}
			else if (sender == host.RightMenuItem)
			{
				SetRightVisible(true);
			}
			else
			{
				UpdateMenuItems(sender);
			}
		}

		public void SetPanelVisible(bool toggle)
		{
			MenuItem panelMenuItem = host.PanelMenuItem;
			// When toggle is true the check mark is flipped first. When it is false the panel is
			// only brought in line with the current check mark.
			if (toggle)
			{
				ButtonTooltips.SetChecked(panelMenuItem, MenuStateHelper.IsChecked(panelMenuItem, 108, 59) == false, 152, 162);
			}
			if (MenuStateHelper.IsChecked(panelMenuItem, 344, 271))
			{
				// The panel is created once on first show and then reused, because Hide keeps it
				// alive.
				if (host.Panel == null)
				{
					host.Panel = new PanelControl(host);
					// The panel is placed at its own default location when the host uses the
					// default layout, and at the saved window-settings location otherwise.
					MenuCommandHandler.SetControlLocation(host.Panel, host.UseDefaultLayout() ? ControlHelper.GetLocation(host.Panel) : host.GetWindowSettings().PanelLocation, 375, 323);
				}
				host.Panel.Show();
				return;
			}
			if (host.Panel != null)
			{
				host.Panel.Hide();
			}
		}

		public void UpdateMenuItems(object selectedItem)
		{
			// Every view item is unchecked before the selected one is checked, so exactly one view
			// item stays checked. The view mode is read only after that, so it reflects the new
			// choice.
			foreach (MenuItem menuItem in FieldAccessor.GetMenuItems(host.ViewMenu, 215, 187))
			{
				ButtonTooltips.SetChecked(menuItem, false, 530, 552);
			}
			ButtonTooltips.SetChecked((MenuItem)selectedItem, true, 508, 454);
			host.GetView().SetViewMode(host.GetViewMode());
		}

		public void SetLeftVisible(bool toggle)
		{
			MenuItem menuItem = host.LeftMenuItem;
			if (toggle)
			{
				ButtonTooltips.SetChecked(menuItem, MenuStateHelper.IsChecked(menuItem, 623, 568) == false, 438, 396);
			}
			host.LeftPane.Visible = menuItem.Checked;
		}

		public void SetRightVisible(bool toggle)
		{
			MenuItem menuItem = host.RightMenuItem;
			if (toggle)
			{
				ButtonTooltips.SetChecked(menuItem, MenuStateHelper.IsChecked(menuItem, 445, 490) == false, 27, 33);
			}
			host.GetRightPane().Visible = MenuStateHelper.IsChecked(menuItem, 762, 685);
			// Unlike the left pane, a change to the right pane's visibility is followed by
			// re-applying the host layout.
			host.GetLayout().Apply();
		}

		internal static char GetCharAt(string text, int index, int key1, int key2)
		{
			return text[index];
		}

		internal static Point GetLocation(Control control, int key1, int key2)
		{
			return control.Location;
		}

		internal static void SetPipelined(HttpWebRequest request, bool pipelined, int key1, int key2)
		{
			request.Pipelined = pipelined;
		}

		internal static bool IsVisible(Control control, int key1, int key2)
		{
			return control.Visible;
		}

		internal static RegistryKey CreateRegistrySubKey(RegistryKey registryKey, string subKey, int key1, int key2)
		{
			// CreateSubKey opens the subkey if it exists and creates it otherwise.
			return registryKey.CreateSubKey(subKey);
		}

		internal static void DeleteRegistrySubKey(RegistryKey registryKey, string subKey, int key1, int key2)
		{
			// DeleteSubKeyTree removes the subkey together with all of its descendants.
			registryKey.DeleteSubKeyTree(subKey);
		}

		internal static string JoinStrings(string separator, string[] values, int key1, int key2)
		{
			return string.Join(separator, values);
		}

		internal static int FindIndex(ArrayList list, object value, int key1, int key2)
		{
			// The result is -1 when the value is not in the list.
			return list.IndexOf(value);
		}

		internal static void SubscribeAfterSelect(TreeView treeView, TreeViewEventHandler handler, int key1, int key2)
		{
			treeView.AfterSelect += handler;
		}

		internal static int QueryComInterface(IntPtr unknown, ref Guid interfaceId, ref IntPtr result, int key1, int key2)
		{
			// The HRESULT is returned, and the interface pointer comes back through result.
			return Marshal.QueryInterface(unknown, ref interfaceId, out result);
		}
	}
}
