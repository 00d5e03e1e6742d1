/*
 * Copies the state of one download into the fields, buttons and segment list of its progress
 * dialog. updateControl is the entry point: it first fills the slowly changing values, then the
 * transfer rate, received count and progress bar, and then the time left, status and per-segment
 * rows. Status handling also drives the dialog itself by enabling or relabelling buttons and, on
 * completion, clicking open, open-folder or close as its check boxes request. Segment rows and the
 * segment bar are refreshed only while the download still references a form whose segment view is
 * visible.
 */
using System;
using System.Windows.Forms;
using Velrinia.Application.DownloadAcceleratorManager.Controller.DownloadListView;
using Velrinia.Application.DownloadAcceleratorManager.Model;
using Velrinia.Tool.Windows;

namespace Velrinia.Application.DownloadAcceleratorManager.Controller.DownloadProgressForm
{
    /// <summary>
    /// Summary description for DownloadProgressFormUpdater.
    /// </summary>
    public class DownloadProgressFormUpdater : IControlUpdater
    {
        /// <summary>
        /// These texts go into the dialog's status box, and the connecting and receiving texts also
        /// go into each segment row; the last one labels a finished segment.
        /// </summary>
        public const string STATUS_CONNECTING = "Connecting...";
        public const string STATUS_RECEIVING = "Receiving data...";
        public const string STATUS_ASSEMBLING = "Moving temporary file to final destination...";
        public const string STATUS_COMPLETED = "Download completed.";
        public const string STATUS_SEGMENT_COMPLETED = "Completed";

        private View.DownloadProgressForm downloadProgressForm;
        /// <summary>
        /// Read from the dialog once in the constructor, so every update reads this same download.
        /// </summary>
        private Download download;

        public DownloadProgressFormUpdater(View.DownloadProgressForm progressForm)
        {
            downloadProgressForm = progressForm;
            download = downloadProgressForm.getDownload();
        }

        #region IControlUpdater Members

        public void updateControl()
        {
            try
            {
                // If an earlier step throws, the later steps are skipped until the next call,
                // because the catch below swallows the exception.
                updateLazyValues();
                updateControlBusyInfo();
                updateControlCommonInfo();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Updater methods

        public void updateStatus()
        {
            // While downloading, the status reads as receiving only after the controller reports
            // open connections; otherwise it reads as still connecting.
            if (download.status == Download.Status.Downloading)
            {
                if (download.downloaderController != null && download.downloaderController.hasConnections())
                {
                    downloadProgressForm.textBoxStatus.Text = STATUS_RECEIVING;
                }
                else
                {
                    downloadProgressForm.textBoxStatus.Text = STATUS_CONNECTING;
                }
                downloadProgressForm.buttonStopResume.Text = "Pause";
                downloadProgressForm.buttonOpen.Enabled = false;
            }
            else if (download.status == Download.Status.Assembling)
            {
                downloadProgressForm.textBoxStatus.Text = STATUS_ASSEMBLING;
                downloadProgressForm.buttonStopResume.Enabled = false;
                downloadProgressForm.buttonOpen.Enabled = false;
            }
            else if (download.status == Download.Status.Completed)
            {
                downloadProgressForm.textBoxStatus.Text = STATUS_COMPLETED;
                downloadProgressForm.buttonStopResume.Enabled = false;
                downloadProgressForm.buttonOpen.Enabled = true;
                // These checks run on every call made while the download is completed, and each
                // checked box triggers its button's click handler through PerformClick.
                if (downloadProgressForm.checkBoxOpenFile.Checked)
                {
                    downloadProgressForm.buttonOpen.PerformClick();
                }
                if (downloadProgressForm.checkBoxOpenFolder.Checked)
                {
                    downloadProgressForm.buttonOpenFolder.PerformClick();
                }
                if (downloadProgressForm.checkBoxCloseDialog.Checked)
                {
                    downloadProgressForm.buttonClose.PerformClick();
                }
                else
                {
                    // The window is flashed only when the close box is unchecked, so no close
                    // click was requested above.
                    Win32API.FlashWindow(downloadProgressForm.Handle.ToInt32(), 0);
                }
            }
            else if (download.status == Download.Status.Failed)
            {
                downloadProgressForm.textBoxStatus.Text = download.getStatusString();
                downloadProgressForm.buttonStopResume.Text = "Resume";
                downloadProgressForm.buttonStopResume.Enabled = true;
                downloadProgressForm.buttonOpen.Enabled = false;
                // Closing automatically on failure also requires a downloader controller to exist.
                if (download.downloaderController != null && downloadProgressForm.checkBoxCloseDialog.Checked)
                {
                    downloadProgressForm.buttonClose.PerformClick();
                }
            }
            else
            {
                downloadProgressForm.textBoxStatus.Text = download.getStatusString();
                downloadProgressForm.buttonStopResume.Text = "Resume";
                downloadProgressForm.buttonOpen.Enabled = false;
            }
        }

        private void updateSegmentDownloaderInfo()
        {
            if (download.downloaderController == null) return;
            // This is the difference between shown rows and downloaders. With 5 rows and 3
            // downloaders it is 2, so the last two rows are removed; with 2 rows and 4 downloaders
            // it is -2, which is negated to 2, so two blank three-column rows are appended.
            int lastSegment = downloadProgressForm.listViewSegmentation.Items.Count - download.downloaderController.downloaderList.Count;
            downloadProgressForm.listViewSegmentation.BeginUpdate();
            if (lastSegment > 0)
            {
                for (int i = 0; i < lastSegment; ++i)
                {
                    downloadProgressForm.listViewSegmentation.Items.RemoveAt(downloadProgressForm.listViewSegmentation.Items.Count - 1);
                }
            }
            else if (lastSegment < 0)
            {
                lastSegment *= (-1);
                for (int i = 0; i < lastSegment; ++i)
                {
                    downloadProgressForm.listViewSegmentation.Items.Add(new ListViewItem(new string[] { "", "", "" }));
                }
            }
            Downloader downloader;
            try
            {
                // Rows now match the downloaders one to one. Column one holds the one-based
                // segment number and column two the downloader's received value. Column three
                // shows a per-segment state while downloading, or the download's overall status
                // string otherwise.
                for (int i = 0; i < download.downloaderController.downloaderList.Count; ++i)
                {
                    downloader = (Downloader)download.downloaderController.downloaderList[i];
                    downloadProgressForm.listViewSegmentation.Items[i].Text = (i + 1).ToString();
                    downloadProgressForm.listViewSegmentation.Items[i].SubItems[1].Text = downloader.received.ToString();
                    downloadProgressForm.listViewSegmentation.Items[i].SubItems[2].Text = (download.status == Download.Status.Downloading ?
                        (downloader.isComplete ? STATUS_SEGMENT_COMPLETED : (downloader.isConnected() ? STATUS_RECEIVING : STATUS_CONNECTING)) : download.getStatusString());
                }
            }
            catch { }
            // Reached even when filling a row throws, because the catch above swallows that
            // exception.
            downloadProgressForm.listViewSegmentation.EndUpdate();
        }

        /// <summary>
        /// Values that rarely change. updateControl sets them on every pass, and
        /// updateControlCommonInfo sets them again when DownloadListViewUpdater.atUpdates equals 1.
        /// </summary>
        private void updateLazyValues()
        {
            downloadProgressForm.textBoxUrl.Text = download.url;
            downloadProgressForm.textBoxResume.Text = download.resumeSupported ? "Supported" : "Not-supported";
            downloadProgressForm.textBoxFileSize.Text = download.getSizeString();
        }

        public void updateControlBusyInfo()
        {
            // The rate, like the time left below, is shown only while downloading with a
            // controller present, and is blanked in every other state.
            downloadProgressForm.textBoxTransferRate.Text =
                (download.downloaderController != null && download.status == Download.Status.Downloading)
                    ? download.downloaderController.getTransferRateString()
                    : "";

            string progress = download.getProgressString();
            // An empty progress string leaves the received text without the bracketed part.
            downloadProgressForm.textBoxReceived.Text = download.getReceivedString() + (progress.Equals("") ? "" : " ( " + progress + " )");
            try
            {
                // The percentage is received divided by size, computed in doubles, so 250 of 1000
                // gives 25. If this or the title update throws, for example when Value falls
                // outside the bar's Minimum to Maximum range, the title falls back to the file
                // name alone.
                downloadProgressForm.progressBarDownloadPercent.Value = (int)(100d * download.received / download.size);
                downloadProgressForm.setTitle(download.getProgressString() + " " + download.fileName);
            }
            catch (Exception)
            {
                downloadProgressForm.setTitle(download.fileName);
            }
            if (download.status == Download.Status.Completed)
            {
                // A completed download always fills the bar, whatever the division produced.
                downloadProgressForm.progressBarDownloadPercent.Value = downloadProgressForm.progressBarDownloadPercent.Maximum;
            }
            // This checks the download's form reference, which the close handler clears, rather
            // than this updater's own dialog field.
            if (download.downloadProgressForm != null && download.downloadProgressForm.isSegmentProgressVisible())
            {
                downloadProgressForm.segmentProgressBar.Refresh();
            }
        }

        public void updateControlCommonInfo()
        {
            if (DownloadListViewUpdater.atUpdates == 1)
            {
                updateLazyValues();
            }
            downloadProgressForm.textBoxTimeLeft.Text =
                (download.downloaderController != null && download.status == Download.Status.Downloading)
                    ? download.downloaderController.timeLeftString
                    : "";
            updateStatus();
            if (download.downloadProgressForm != null && download.downloadProgressForm.isSegmentProgressVisible())
            {
                updateSegmentDownloaderInfo();
            }
        }

        #endregion
    }
}
