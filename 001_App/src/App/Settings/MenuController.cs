using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace App.Settings {
/// <summary>Reacts to menu item clicks of the main window.</summary>
public partial class MenuController : IChangeNotifier{
protected MainForm2 Host;
		/// <summary>Creates a controller for the given main window.</summary>
		public MenuController(MainForm2 host) : base()
				{
Host = host;}
		/// <summary>Dispatches a menu click to the matching action.</summary>
		public  void  OnChanged(Object sender, System.EventArgs e)
				{

				    // Dispatch is by reference identity: any sender not matching the three
				    // checkable items is treated as an option of the list submenu and cast to
				    // MenuItem.
				    if (sender == Host.LanguageEnglishMenuItem)
				        ToggleToolbar(true);
				    else
				        if (sender == Host.FirstCheckedMenuItem)
				            SyncPanelVisibility(true);
				    else
				        if (sender == Host.SecondCheckedMenuItem)
				            SyncSidePanelVisibility(true);
				    else
				            CheckExclusiveMenuItem(sender);
				}
		/// <summary>Shows or hides the floating panel according to its menu item.</summary>
		public  void  ToggleToolbar(bool toggle)
				{
					        MenuItem item = Host.LanguageEnglishMenuItem;
					
					        // With toggle false the item's current check state is applied
					        // unchanged, so callers can resync visibility without flipping it.
					        if (toggle)
					            item.Checked = !item.Checked;

					        if (item.Checked)
					        {
					            // The panel is created lazily on first show and kept afterwards;
					            // hiding it does not dispose it, so later shows reuse the same
					            // form and location.
					            if (Host.SearchPanelControl == null)
					            {
					                Host.SearchPanelControl = new DragDropOverlayForm(Host);
					                Host.SearchPanelControl.Location = (Host.IsQueueEnabled() ?
					                        ProgressDialog.GetAnchorPoint(Host.SearchPanelControl) :
					                        Host.GetSettingsModel().RestoreLocation);
					            }
					            Host.SearchPanelControl.Show();
					        }
					        else if (Host.SearchPanelControl != null)
					            Host.SearchPanelControl.Hide();
					        return;
					}
		/// <summary>Checks the clicked item and unchecks its siblings.</summary>
		public  void  CheckExclusiveMenuItem(Object selected)
				{
					        // Clearing every sibling first keeps exactly one option checked,
					        // including when the clicked item was already checked.
					        foreach (MenuItem item in Host.DownloadsListMenuItem.MenuItems)
					        {
					            item.Checked = false;
					        }
					
					        ((MenuItem)selected).Checked = true;
					
					        // The slot is looked up after the check state changes, so the
					        // navigator sees the new selection.
					        Host.GetNavigator().Ⴓ(Host.FindEnabledMenuSlot());
					}
		/// <summary>Shows or hides the toolbar according to its menu item.</summary>
		public  void  SyncPanelVisibility(bool toggle)
				{
MenuItem item = Host.FirstCheckedMenuItem;
					
					        if (toggle)
					            item.Checked = !item.Checked;
					
					        Host.ToolBarControl.Visible = item.Checked;
					        return;
					}
		/// <summary>Shows or hides the side panel according to its menu item.</summary>
		public  void  SyncSidePanelVisibility(bool toggle)
				{
MenuItem item = Host.SecondCheckedMenuItem;
					
					        if (toggle)
					            item.Checked = !item.Checked;
					
					        Host.GetLeftPanel().Visible = item.Checked;
					        // The download list is refreshed after the side panel's visibility
					        // changes.
					        Host.GetDownloadList().RefreshTree();
					
					        return;
					}
}
}
