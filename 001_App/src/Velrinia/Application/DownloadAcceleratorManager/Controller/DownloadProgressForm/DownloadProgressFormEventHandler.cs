/*
 * Routes clicks from a download progress dialog's buttons to actions on the one download that
 * dialog shows. handleEvent matches the sender by reference against each button and calls a single
 * handler. The open, folder, stop and start actions are handed to the file-menu controller's
 * static methods. Stop/resume chooses its action from the download's status and then asks the main
 * application to refresh its interface.
 */
using System;
using System.Windows.Forms;
using Velrinia.Application.DownloadAcceleratorManager.Model;
using Velrinia.Application.DownloadAcceleratorManager.View;
using Velrinia.Tool.Windows;
using FileMenuController = Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu.FileMenuEventHandler;

namespace Velrinia.Application.DownloadAcceleratorManager.Controller.DownloadProgressForm
{
    /// <summary>
    /// Summary description for DownloadProgressFormEventHandler.
    /// </summary>
    public class DownloadProgressFormEventHandler : IEventHandler
    {
        private DownloadAcceleratorManager mainApp;
        private Velrinia.Application.DownloadAcceleratorManager.View.DownloadProgressForm downloadProgressForm;
        /// <summary>
        /// Taken from the dialog once in the constructor, so every handler acts on that same
        /// download.
        /// </summary>
        private Download download;

        public DownloadProgressFormEventHandler(DownloadAcceleratorManager mainApp, Velrinia.Application.DownloadAcceleratorManager.View.DownloadProgressForm downloadProgressForm)
        {
            this.mainApp = mainApp;
            this.downloadProgressForm = downloadProgressForm;
            download = this.downloadProgressForm.getDownload();
        }

        /// <summary>
        /// Senders that match none of the five buttons are ignored, and each branch returns so that
        /// only one handler runs.
        /// </summary>
        public void handleEvent(object sender, EventArgs args)
        {
            if (sender == downloadProgressForm.buttonDetails)
            {
                handleDetailsEvent();
                return;
            }

            if (sender == downloadProgressForm.buttonOpen)
            {
                handleOpenEvent();
                return;
            }

            if (sender == downloadProgressForm.buttonOpenFolder)
            {
                handleOpenFolderEvent();
                return;
            }

            if (sender == downloadProgressForm.buttonStopResume)
            {
                handleStopResumeEvent();
                return;
            }

            if (sender == downloadProgressForm.buttonClose)
            {
                handleCloseEvent();
                return;
            }
        }

        public void handleDetailsEvent()
        {
            downloadProgressForm.buttonDetailsClicked();
        }

        public void handleOpenEvent()
        {
            // The main application is passed to the open call, whereas the folder call below gets
            // the dialog's owner window.
            FileMenuController.openFile(mainApp, download.downloadTo);
        }

        public void handleOpenFolderEvent()
        {
            FileMenuController.openFolder(downloadProgressForm.Owner, download.downloadTo);
        }

        public void handleStopResumeEvent()
        {
            // A download that is running or still connecting is stopped and the dialog is redrawn
            // at once. A completed one makes this button act as Close, and any other status
            // restarts the download.
            if (download.status == Download.Status.Downloading || download.status == Download.Status.Connecting)
            {
                FileMenuController.stopDownload(download, mainApp);
                downloadProgressForm.updater.updateControl();
            }
            else if (download.status == Download.Status.Completed)
            {
                handleCloseEvent();
            }
            else
            {
                FileMenuController.startDownload(download, mainApp);
            }
            // Runs after every branch, including the completed case where the dialog has already
            // been closed and disposed.
            mainApp.updateUserInterfaceOnDownloadStopOrResume(download);
        }

        public void handleCloseEvent()
        {
            // To force updater threads to return.
            downloadProgressForm.getDownload().downloadProgressForm = null;
            // The download's form reference is cleared before this, so checks on it see null
            // before the dialog is closed and disposed; a forced garbage collection follows
            // disposal.
            downloadProgressForm.Close();
            downloadProgressForm.Dispose();
            GC.Collect();
        }
    }
}
