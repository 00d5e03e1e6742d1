/*
 * Reacts to menu clicks for an AppContext. Three check items toggle the condition window, the
 * pages panel and the search panel, and any other clicked item is taken as a view choice. Each
 * toggle method flips its item's check state only when asked, then makes the target's visibility
 * follow that state, so passing false just reapplies the current state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace App
{
	public class TrayMenuHandler : DialogBase
	{
		protected AppContext owner;

		public TrayMenuHandler(AppContext owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Senders are compared by reference with the owner's three items, and anything else falls
		/// through to ResetMenuItems.
		/// </summary>
		public void HandleMenuClick(object sender, EventArgs e)
		{
			if (sender == this.owner.WindowMenuItem)
			{
				this.SetWindowVisible(true);
				return;
			}
			if (sender == this.owner.PagesMenuItem)
			{
				this.SetPagesVisible(true);
				return;
			}
			if (sender == this.owner.SearchMenuItem)
			{
				this.SetSearchVisible(true);
				return;
			}
			this.ResetMenuItems(sender);
		}

		public void SetWindowVisible(bool toggle)
		{
			MenuItem menuItem = this.owner.WindowMenuItem;
			if (toggle)
			{
				MenuHelper.SetChecked(menuItem, !SettingsStore.IsMenuItemActive(menuItem, 37, 30), 267, 275);
			}
			// The condition window is created and positioned only on its first show: at a default
			// spot on first run, otherwise at the saved location. Later shows reuse it where it
			// is.
			if (SettingsStore.IsMenuItemActive(menuItem, 41, 18))
			{
				if (this.owner.ConditionWindow == null)
				{
					this.owner.ConditionWindow = new ConditionChecker(this.owner);
					Checks.SetLocation(this.owner.ConditionWindow, this.owner.IsFirstRun() ? ControlUtils.GetDefaultLocation(this.owner.ConditionWindow) : this.owner.GetSettings().WindowLocation, 218, 145);
				}
				this.owner.ConditionWindow.Show();
				return;
			}
			// Hiding is skipped when the window was never created.
			if (this.owner.ConditionWindow != null)
			{
				this.owner.ConditionWindow.Hide();
			}
		}

		/// <summary>
		/// Unchecks every view menu item, checks the clicked one and applies the owner's selected
		/// view. The selected argument must be a MenuItem, or the cast throws.
		/// </summary>
		public void ResetMenuItems(object selected)
		{
			foreach (MenuItem mi in DownloadDialog.GetMenuItems(this.owner.ViewMenu, 885, 820))
			{
				MenuHelper.SetChecked(mi, false, 469, 461);
			}
			MenuHelper.SetChecked((MenuItem)selected, true, 738, 762);
			this.owner.GetViewController().Apply(this.owner.GetSelectedView());
		}

		public void SetPagesVisible(bool toggle)
		{
			MenuItem menuItem = this.owner.PagesMenuItem;
			if (toggle)
			{
				MenuHelper.SetChecked(menuItem, !SettingsStore.IsMenuItemActive(menuItem, 378, 321), 670, 646);
			}
			// Visibility here follows the item's Checked property directly, while the other two
			// toggles ask SettingsStore.IsMenuItemActive.
			this.owner.PagesPanel.Visible = menuItem.Checked;
		}

		public void SetSearchVisible(bool toggle)
		{
			MenuItem menuItem = this.owner.SearchMenuItem;
			if (toggle)
			{
				MenuHelper.SetChecked(menuItem, !SettingsStore.IsMenuItemActive(menuItem, 179, 136), 582, 606);
			}
			this.owner.GetSearchPanel().Visible = SettingsStore.IsMenuItemActive(menuItem, 798, 805);
			// Of the three toggles, only this one refreshes the layout after the visibility
			// change.
			this.owner.GetLayoutManager().UpdateLayout();
		}

		internal static bool FileExists(string path, int key1, int key2)
		{
			return File.Exists(path);
		}

		internal static string GetAbsoluteUri(Uri uri, int key1, int key2)
		{
			return uri.AbsoluteUri;
		}

		internal static string ReadLine(TextReader reader, int key1, int key2)
		{
			return reader.ReadLine();
		}

		internal static Size GetFormSize(Form form, int key1, int key2)
		{
			return form.Size;
		}

		internal static int GetMinute(ref DateTime time, int key1, int key2)
		{
			return time.Minute;
		}

		internal static void SetIconVisible(NotifyIcon icon, bool visible, int key1, int key2)
		{
			icon.Visible = visible;
		}

		internal static int GetCheckIndex(ItemCheckEventArgs args, int key1, int key2)
		{
			return args.Index;
		}

		internal static void SetAlignment(StringFormat format, StringAlignment alignment, int key1, int key2)
		{
			format.Alignment = alignment;
		}
	}
}
