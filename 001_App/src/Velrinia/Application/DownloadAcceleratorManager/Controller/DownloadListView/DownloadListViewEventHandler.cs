/*
 * Routes events from the download list's context menu and list control. Before the menu pops up,
 * its item states are copied from the main window's menu. Chosen menu items are forwarded to the
 * main window's file-menu handler. A double-click on the list either opens a finished file or
 * shows the download's progress form. The handler keeps only the two references given at
 * construction, so the main menu items must already carry correct Enabled and Checked values when
 * the context menu opens.
 */
namespace Velrinia.Application.DownloadAcceleratorManager.Controller.DownloadListView
{
	using System;
	using System.Windows.Forms;
	using Velrinia.Application.DownloadAcceleratorManager.View;
	using Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu;
	using Velrinia.Application.DownloadAcceleratorManager.Model;
    public class DownloadListViewEventHandler : IEventHandler
    {
        private DownloadAcceleratorManager mainApp;
        private DownloadListView downloadListView;
        
        public DownloadListViewEventHandler(DownloadAcceleratorManager mainApp, DownloadListView dListView)
        {
            this.mainApp = mainApp;
            this.downloadListView = dListView;
        }
        
        /// <summary>
        /// Dispatches on the runtime type of sender, so one delegate can serve the context menu's
        /// popup, each menu item's click and the list's double-click; a sender of any other type is
        /// ignored.
        /// </summary>
        public void handleEvent(object sender, EventArgs args)
        {
            if (sender is ContextMenu)
            {
                this.handleContextMenuPopUpEvent();
            }
            else if (sender is MenuItem)
            {
                // Menu items are matched by reference against the view's fields, so each context
                // action runs the same handler as the matching main menu command; an item not
                // listed here does nothing.
                if (sender == downloadListView.menuItemStopDownload)
                    mainApp.fileMenuEventHandler.handleStopDownloadEvent();
				else if (sender == downloadListView.menuItemResumeDownload)
					mainApp.fileMenuEventHandler.handleResumeDownloadEvent();
				else if (sender == downloadListView.menuItemOpen)
					mainApp.fileMenuEventHandler.handleOpenFileEvent();
				else if (sender == downloadListView.menuItemOpenFolder)
					mainApp.fileMenuEventHandler.handleOpenFolderEvent();
				else if (sender == downloadListView.menuItemMoveToTop)
					mainApp.fileMenuEventHandler.handleMoveToTopEvent();
				else if (sender == downloadListView.menuItemMoveToBottom)
					mainApp.fileMenuEventHandler.handleMoveToBottomEvent();
				else if (sender == downloadListView.menuItemRemove)
					mainApp.fileMenuEventHandler.handleRemoveEvent();
				else if (sender == downloadListView.menuItemForce)
					mainApp.fileMenuEventHandler.handleForceEvent();
				else if (sender == downloadListView.menuItemRedownload)
					mainApp.fileMenuEventHandler.handleRedownloadEvent();
				else if (sender == downloadListView.menuItemCheckForViruses)
					mainApp.fileMenuEventHandler.handleCheckForVirusesEvent();
				else if (sender == downloadListView.menuItemScheduledDownload)
					mainApp.fileMenuEventHandler.handleScheduledDownloadEvent();
				else if (sender == downloadListView.menuItemProperties)
					mainApp.fileMenuEventHandler.handlePropertiesEvent();
			}
			else if (sender is ListView)
			{
				handleDoubleClickEvent(sender, args);
			}
		}
        
        /// <summary>
        /// Mirrors the main menu so both menus enable the same actions for the current selection;
        /// the scheduled-download item also copies its check mark.
        /// </summary>
        public void handleContextMenuPopUpEvent()
        {
            downloadListView.menuItemStopDownload.Enabled = mainApp.menuItemStopDownload.Enabled;
			downloadListView.menuItemResumeDownload.Enabled = mainApp.menuItemResumeDownload.Enabled;
			downloadListView.menuItemOpen.Enabled = mainApp.menuItemOpen.Enabled;
			downloadListView.menuItemOpenFolder.Enabled = mainApp.menuItemOpenFolder.Enabled;
			downloadListView.menuItemMoveToTop.Enabled = mainApp.menuItemMoveToTop.Enabled;
			downloadListView.menuItemMoveToBottom.Enabled = mainApp.menuItemMoveToBottom.Enabled;
			downloadListView.menuItemRemove.Enabled = mainApp.menuItemRemove.Enabled;
			downloadListView.menuItemForce.Enabled = mainApp.menuItemForce.Enabled;
			downloadListView.menuItemRedownload.Enabled = mainApp.menuItemRedownload.Enabled;
			downloadListView.menuItemCheckForViruses.Enabled = mainApp.menuItemCheckForViruses.Enabled;
			downloadListView.menuItemScheduledDownload.Enabled = mainApp.menuItemScheduledDownload.Enabled;
			downloadListView.menuItemScheduledDownload.Checked = mainApp.menuItemScheduledDownload.Checked;
			downloadListView.menuItemProperties.Enabled = mainApp.menuItemProperties.Enabled;
		}
		
		public void handleDoubleClickEvent(object sender, EventArgs args)
		{
			if (sender is ListView)
			{
				ListView.SelectedListViewItemCollection selectedItems =
					((ListView)sender).SelectedItems;
				
				// A double-click with no selected row does nothing.
				if (selectedItems.Count == 0)
					return;

				// Only the first selected item is used, and its Tag must hold a Download, since
				// the cast throws for anything else.
				Download selectedDownload = (Download)selectedItems[0].Tag;
				
				// A completed download opens the saved file at downloadTo; any other status shows
				// the progress form instead.
				if (selectedDownload.status == Download.Status.Completed)
				{
					FileMenuEventHandler.openFile(mainApp, selectedDownload.downloadTo);
				}
				else
				{
					DownloadProgressForm.showDownloadProgressForm(selectedDownload, mainApp);
				}
			}
		}
	}
}
