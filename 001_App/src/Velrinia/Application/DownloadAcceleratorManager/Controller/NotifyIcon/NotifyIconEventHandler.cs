/*
 * Routes clicks on the tray icon's context menu to the main application's existing handlers, and
 * keeps the drop-area item's check mark in step with the drop-area window. handleEvent compares
 * the sender against each context menu item held on the DownloadAcceleratorManager passed to the
 * constructor, then calls one handler and returns. Some targets are static methods on
 * ToolsMenuEventHandler and HelpMenuEventHandler, and others are instance handlers reached through
 * mainApp. The popup method is static and takes the application instance as a parameter instead of
 * using a handler object.
 */
#region

using System;
using System.Windows.Forms;
using Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu;

#endregion

namespace Velrinia.Application.DownloadAcceleratorManager.Controller.NotifyIcon
{
    /// <summary>
    /// NotifyIconEventHandler handles events from the context menu of the notifyicon.
    /// </summary>
    public class NotifyIconEventHandler : IEventHandler
    {
        /// <summary>
        /// mainApp
        /// </summary>
        private DownloadAcceleratorManager mainApp;

        /// <summary>
        /// NotifyIconEventHandler constructor
        /// </summary>
        /// <param name="mainApp">DownloadAcceleratorManager instance</param>
        public NotifyIconEventHandler(DownloadAcceleratorManager mainApp)
        {
            // Menu items and handlers are read from this instance on every click rather than
            // copied here, so handleEvent sees whatever mainApp holds at that moment.
            this.mainApp = mainApp;
        }

        /// <summary>
        /// Eventhandler for contextmenu of notifyicon.
        /// </summary>
        /// <param name="sender">The originator of the event</param>
        /// <param name="args">Eventarguments</param>
        public void handleEvent(object sender, EventArgs args)
        {
            // Senders that are not a MenuItem, and menu items that match none of the checks below,
            // are ignored with no effect.
            if (sender is MenuItem)
            {
                // The == on object operands compares references, so only the exact item instances
                // stored on mainApp match. Each branch returns, so at most one action runs per
                // click.
                if (sender == this.mainApp.contextMenuItemAddNewDownload)
                {
                    this.mainApp.urlMenuEventHandler.handleAddUrlEvent();
                    return;
                }

                if (sender == this.mainApp.contextMenuItemMediaGrabber)
                {
                    ToolsMenuEventHandler.handleRunMediaGrabberEvent();
                    return;
                }

                if (sender == this.mainApp.contextMenuItemNotifyIconOptions)
                {
                    this.mainApp.toolsMenuEventHandler.handleOptionsEvent();
                    return;
                }

                if (sender == this.mainApp.contextMenuItemNotifyIconShowDropArea)
                {
                    this.mainApp.viewMenuEventHandler.handleDropTargetEvent(true);
                    return;
                }

                if (sender == this.mainApp.contextMenuItemNotifyIconRestore)
                {
                    this.mainApp.restore();
                    return;
                }

                if (sender == this.mainApp.contextMenuItemNotifyIconExit)
                {
                    this.mainApp.urlMenuEventHandler.handleExitEvent();
                    return;
                }

                if (sender == this.mainApp.contextMenuItemNotifyIconHelp)
                {
                    this.mainApp.helpMenuEventHandler.handleIndexEvent();
                    return;
                }

                if (sender == this.mainApp.contextMenuItemNotifyIconAbout)
                {
                    this.mainApp.helpMenuEventHandler.handleAboutEvent();
                    return;
                }

                if (sender == this.mainApp.contextMenuItemNotifyIconEnterRegCode)
                {
                    this.mainApp.helpMenuEventHandler.handleEnterRegCodeEvent();
                    return;
                }

                if (sender == this.mainApp.contextMenuItemNotifyIconOrderNow)
                {
                    HelpMenuEventHandler.handleOrderNowEvent();
                    return;
                }
            }
        }

        /// <summary>
        /// handleNotifyIconContextMenuPopupEvent
        /// </summary>
        /// <param name="mainApp">instance of daman</param>
        internal static void handleNotifyIconContextMenuPopUpEvent(DownloadAcceleratorManager mainApp)
        {
            // Checked becomes true only when a drop-area form exists and is visible. The &&
            // short-circuits, so Visible is never read on a null form. For example, if the form is
            // null or hidden, the item is shown unchecked.
            mainApp.contextMenuItemNotifyIconShowDropArea.Checked = mainApp.dropAreaForm != null &&
                                                                    mainApp.dropAreaForm.Visible
                                                                        ? true
                                                                        : false;
        }
    }
}
