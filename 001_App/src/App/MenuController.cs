/*
 * Routes clicks from the application's menu to window, panel and mode changes, with all state kept
 * on the shared AppContext given to the constructor. The icon, panel and secondary items flip
 * their own Checked flag, and that flag then decides whether the matching window or panel is
 * shown. Any other item is handled as a mode choice: every item in the mode menu is unchecked, the
 * clicked one is checked, and the selected mode is passed to the mode handler.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace App
{
	public class MenuController : ControllerBase
	{
		protected AppContext owner;

		public MenuController(AppContext context)
		{
			this.owner = context;
		}

		
		/// <summary>
		/// The sender is compared by reference against the three toggle items, and anything else
		/// falls through to mode selection, where it is cast to MenuItem.
		/// </summary>
		public void OnMenuItemClick(object sender, System.EventArgs e)
		{
			if (sender == this.owner.IconMenuItem)
			{
				this.SetIconVisible(true);
				return;
			}
			if (sender == this.owner.PanelMenuItem)
			{
				this.SetPanelVisible(true);
				return;
			}
			if (sender == this.owner.SecondaryMenuItem)
			{
				this.SetSecondaryVisible(true);
				return;
			}
			this.ResetMenuChecks(sender);
		}


		/// <summary>
		/// When toggle is true the check is flipped first; when it is false the current check is
		/// applied as it stands.
		/// </summary>
		public void SetIconVisible(bool toggle)
		{
			System.Windows.Forms.MenuItem item = this.owner.IconMenuItem;
			if (toggle)
			{
				item.Checked = !item.Checked;
			}
			if (item.Checked)
			{
				// The window is created lazily on first show and reused afterwards. Hiding skips
				// it when it has not been created yet.
				if (this.owner.IconWindow == null)
				{
					this.owner.IconWindow = new IconForm(this.owner);
					// The position is set only when the window is created, so later shows do not
					// move it: a computed location when the context reports a custom one,
					// otherwise the configured IconLocation.
					this.owner.IconWindow.Location = (this.owner.HasCustomLocation() ? LocationCalculator.Calculate(this.owner.IconWindow) : this.owner.GetConfig().IconLocation);
				}
				this.owner.IconWindow.Show();
				return;
			}
			if (this.owner.IconWindow != null)
			{
				this.owner.IconWindow.Hide();
			}
		}

		/// <summary>
		/// Every item in ModeMenu is cleared before the sender is checked, so among those items
		/// only the sender stays checked; SetMode runs after the checks are updated.
		/// </summary>
		public void ResetMenuChecks(object sender)
		{
			foreach (System.Windows.Forms.MenuItem menuItem in this.owner.ModeMenu.MenuItems)
			{
				menuItem.Checked = false;
			}
			System.Windows.Forms.MenuItem selected = (System.Windows.Forms.MenuItem)sender;
			selected.Checked = true;
			this.owner.GetModeHandler().SetMode(this.owner.GetSelectedMode());
		}

		public void SetPanelVisible(bool toggle)
		{
			System.Windows.Forms.MenuItem item = this.owner.PanelMenuItem;
			if (toggle)
			{
				item.Checked = !item.Checked;
			}
			this.owner.Panel.Visible = item.Checked;
		}

		public void SetSecondaryVisible(bool toggle)
		{
			System.Windows.Forms.MenuItem item = this.owner.SecondaryMenuItem;
			if (toggle)
			{
				item.Checked = !item.Checked;
			}
			this.owner.GetSecondaryPanel().Visible = item.Checked;
			// The layout is rearranged after the secondary panel changes; the panel toggle above
			// only sets Visible.
			this.owner.GetLayout().Arrange();
		}



		/// <summary>
		/// The stream is flushed only when check equals key; otherwise nothing happens.
		/// </summary>
		internal static void FlushStream(System.IO.Stream stream, int key, int check)
		{
			if (check == key)
			{
				stream.Flush();
			}
		}
		/// <summary>
		/// UseShellExecute is set only when check XOR key equals 85.
		/// </summary>
		internal static void SetUseShellExecute(System.Diagnostics.ProcessStartInfo info, bool value, int key, int check)
		{
			if ((check ^ key) == 85)
			{
				info.UseShellExecute = value;
				return;
			}
			while (true)
			{
			}
		}
	}
}
