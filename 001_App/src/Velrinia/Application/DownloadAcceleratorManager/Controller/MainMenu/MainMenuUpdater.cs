/*
 * Recomputes which main-menu commands are enabled, based on the selected download and the status
 * counts in the download store. updateControl refreshes the second top-level menu and then the
 * third. Each pass disables every item in its submenu and then re-enables only what the current
 * state allows, so the result never depends on earlier calls. Items are reached through public
 * fields on the owning application object.
 */
using System.Windows.Forms;

using Velrinia.Application.DownloadAcceleratorManager.Model;

namespace Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu {
	public class MainMenuUpdater : IControlUpdater {
		/// <summary>
		/// Supplies the menu, selected download, category tree and download store, and holds every
		/// menu item field toggled here.
		/// </summary>
		private DownloadAcceleratorManager mainApp;
		
		public MainMenuUpdater(DownloadAcceleratorManager mainApp) {
			this.mainApp = mainApp;
		}
		
		public void updateControl() {
			updateFileMenu();
			updateDownloadsMenu();
		}
		
		protected void updateFileMenu() {
			foreach (MenuItem menuItem in ((MenuItem)mainApp.getMainMenu().MenuItems[1]).MenuItems)
        	    menuItem.Enabled = false;
        	
			Download download = mainApp.getSelectedDownload();
        	// With no selection, every item in the second submenu stays disabled.
        	if (download == null)
        		return;
        		
        	mainApp.menuItemOpenFolder.Enabled = true;
        	mainApp.menuItemRemove.Enabled = true;
        	mainApp.menuItemProperties.Enabled = true;
        	mainApp.menuItemScheduledDownload.Checked = download.scheduled;
        	// Shows the download's scheduled flag, but stays disabled unless the status is Failed
        	// or Paused below.
        	mainApp.menuItemScheduledDownload.Enabled = false;
        	
        	// Reordering is offered only while the category tree reports the download-order view
        	// as selected.
        	if (mainApp.getCategoryTreeView().isOrderOfDownloadsSelected()) {
        		mainApp.menuItemMoveToTop.Enabled = true;
        		mainApp.menuItemMoveToBottom.Enabled = true;
        	}
        	
        	if (download.status == Download.Status.Completed) {
        		mainApp.menuItemOpen.Enabled = true;
        		mainApp.menuItemRedownload.Enabled = true;
        		mainApp.menuItemCheckForViruses.Enabled = true;
				return;
        	} 
			if (download.status == Download.Status.Downloading ||
			    download.status == Download.Status.Queued) {
				mainApp.menuItemStopDownload.Enabled = true;
				// Remove was enabled above and is switched off again for downloading or queued
				// items.
				mainApp.menuItemRemove.Enabled = false;
				if (download.status == Download.Status.Queued)
					mainApp.menuItemForce.Enabled = true;
				return;
			} 
			else if (download.status == Download.Status.Assembling) {
				mainApp.menuItemRemove.Enabled = false;
				return;
			}
			else if (download.status == Download.Status.Failed) {
				mainApp.menuItemRedownload.Enabled = true;
        		mainApp.menuItemResumeDownload.Enabled = true;
        		mainApp.menuItemScheduledDownload.Enabled = true;
        		mainApp.menuItemForce.Enabled = true;
			}
			else if (download.status == Download.Status.Paused) {
				mainApp.menuItemRedownload.Enabled = true;
				mainApp.menuItemScheduledDownload.Enabled = true;
			}	
			// Reached for Failed, Paused and any status not handled above, so each of these
			// enables resume and force.
			mainApp.menuItemResumeDownload.Enabled = true;
			mainApp.menuItemForce.Enabled = true;
		}
		
		protected void updateDownloadsMenu() {
			foreach (MenuItem menuItem in ((MenuItem)mainApp.getMainMenu().MenuItems[2]).MenuItems)
            	menuItem.Enabled = false;
            // These four stay enabled whatever the downloads are, re-enabled after the blanket
            // disable.
            mainApp.menuItemOptions.Enabled = true;
            mainApp.menuItemScheduler.Enabled = true;
            mainApp.menuItemStartScheduled.Enabled = true;
            mainApp.menuItemStopScheduled.Enabled = true;
            
        	DownloadStore downloads = mainApp.getDownloads();
        	// Queued counts as active, so Stop All is offered even when nothing is transferring
        	// yet.
        	bool hasActiveDownload = downloads.count(Download.Status.Downloading) != 0 ||
								     downloads.count(Download.Status.Queued) != 0;
        	bool hasCompletedDownload = downloads.count(Download.Status.Completed) != 0;
        	bool hasPausedDownload = downloads.containsPausedDownload();
        	
        	if (hasActiveDownload)
        		mainApp.menuItemStopAll.Enabled = true;
        		
        	if (hasPausedDownload)
        		mainApp.menuItemResumeAll.Enabled = true;
        	
        	if (hasCompletedDownload)
        		mainApp.menuItemRemoveAllFinished.Enabled = true;
		}
	}
}
