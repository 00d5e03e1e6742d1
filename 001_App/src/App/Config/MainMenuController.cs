/*
 * Routes main-window menu clicks to toggles for the options form, side panel and toolbar, and
 * treats any other sender as a choice item. Each toggle flips its item's check mark when asked,
 * then makes visibility follow it.
 */
using System;
using System.Windows.Forms;

namespace App.Config
{
	public class MainMenuController : ApplicationForm
	{
		protected MainForm Window;

		public MainMenuController(MainForm window)
		{
			this.Window = window;
		}

		public void OnMenuItemClick(object sender, EventArgs e)
		{
			if (sender == Window.OptionsMenuItem)
			{
				SetOptionsVisible(true);
				return;
			}
			if (sender == Window.PanelMenuItem)
			{
				SetPanelVisible(true);
				return;
			}
			if (sender == Window.ToolbarMenuItem)
			{
				SetToolbarEnabled(true);
				return;
			}
			// Any unmatched sender is cast to MenuItem, so it must be one.
			RebuildMenuItems(sender);
		}

		public void SetOptionsVisible(bool toggle)
		{
			MenuItem item = Window.OptionsMenuItem;
			if (toggle)
			{
				item.Checked = !item.Checked;
			}
			if (item.Checked)
			{
				// The options form is created and placed once; later toggles show or hide that
				// instance.
				if (Window.OptionsForm == null)
				{
					Window.OptionsForm = new FormHelper(Window);
					ControlLayout.SetPosition(Window.OptionsForm, Window.UseDefaultPosition() ? ControlNames.GetDefaultPosition(Window.OptionsForm) : Window.GetSettings().OptionsPosition, 610, 518);
				}
				Window.OptionsForm.Show();
			}
			else if (Window.OptionsForm != null)
			{
				Window.OptionsForm.Hide();
			}
		}

		public void RebuildMenuItems(object sender)
		{
			// Unchecking all items first leaves the sender as the only checked choice.
			foreach (MenuItem item in Window.ChoiceMenu.MenuItems)
			{
				item.Checked = false;
			}
			((MenuItem)sender).Checked = true;
			Window.GetSelectionHandler().Apply(Window.GetSelectedChoice());
		}

		public void SetPanelVisible(bool toggle)
		{
			MenuItem item = Window.PanelMenuItem;
			if (toggle)
			{
				item.Checked = !item.Checked;
			}
			Window.SidePanel.Visible = item.Checked;
		}

		public void SetToolbarEnabled(bool toggle)
		{
			MenuItem item = Window.ToolbarMenuItem;
			if (toggle)
			{
				item.Checked = !item.Checked;
			}
			Window.GetToolbar().Visible = item.Checked;
			// The layout is recomputed after the toolbar's visibility changes.
			Window.GetLayout().UpdateLayout();
		}
	}
}
