/*
 * Drives periodic refreshes of running downloads from a Windows Forms timer that ticks every 50 ms
 * once start is called. Every tick refreshes the busy state of visible progress forms and rolls
 * each running download's byte counter into a history slot. Once per cycle of 19 ticks it also
 * recomputes time-left strings, redraws running rows if the list is visible, and refreshes the
 * common info on progress forms. The shared static atUpdates counter selects both the history slot
 * and the position in that cycle.
 */
namespace Velrinia.Application.DownloadAcceleratorManager.Controller.DownloadListView
{
    using System.Windows.Forms;
    using Velrinia.Application.DownloadAcceleratorManager.Model;
    using Velrinia.Application.DownloadAcceleratorManager.View;
    
    public class DownloadListViewUpdater : IControlUpdater
    {
        public const short UPDATE_INTERVAL = 50;
        public const byte BYTE_PER_UPDATE_INTERVAL_HISTORY_SEC = 1;
        public const byte BYTE_PER_UPDATE_INTERVAL_ARRAY_COUNT = 19;
        /// <summary>
        /// 1 * (1000.0 / 50) gives 20, the number of 50 ms ticks in the one-second history window.
        /// </summary>
        public const byte UPDATE_NUM_PER_UPDATE_INTERVAL = 
            (byte)(BYTE_PER_UPDATE_INTERVAL_HISTORY_SEC * (1000.0 / UPDATE_INTERVAL));
        public const double BYTE_PER_SEC_COEFFICIENT_KB = (double)1 / 1024;
        public static volatile byte atUpdates = 0;
        private DownloadListView downloadListView;
        private Timer timer;
        private DownloadStore downloads;

        public DownloadListViewUpdater(DownloadListView dListView, DownloadStore downloads)
        {
            this.downloadListView = dListView;
            this.downloads = downloads;
            initTimers();
        }

        private void initTimers()
        {
            this.timer = new Timer();
            this.timer.Interval = UPDATE_INTERVAL;
            this.timer.Tick += new System.EventHandler(this.onTimerEvent);
        }
        
        protected void onTimerEvent(object sender, System.EventArgs args)
        {
			try
			{
				this.updateAllProgressFormBusyInfo();
			
				// The wrap below keeps atUpdates in 0 to 18, so the remainder by 20 equals 1 only
				// when atUpdates is 1: once every 19 ticks, about 950 ms.
				if ((atUpdates % UPDATE_NUM_PER_UPDATE_INTERVAL) == 1)
				{
					this.calculateTimeLeftInfo();
					
					if (downloadListView.Visible)
						downloadListView.refreshRunningDownloads();

					this.updateAllProgressFormCommonInfo();
				}
				
				// This must run before the increment, because the counter for this tick is stored
				// in slot atUpdates; each controller's bytePerUpdateIntervalArray therefore needs
				// at least 19 entries.
				this.resetBytePerUpdateInterval();
			    
			    // An exception earlier in the tick skips this increment, so the next tick reuses
			    // the same slot and cycle position.
			    atUpdates++;
			    atUpdates = (byte)(atUpdates % BYTE_PER_UPDATE_INTERVAL_ARRAY_COUNT);
			}
			catch 
			{
			
			}
        }
        
        protected void updateAllProgressFormCommonInfo()
        {
            foreach (Download d in downloads.runningDownloads)
            {
                if ((d.downloadProgressForm != null) && (d.downloadProgressForm.Visible))
                {
                    d.downloadProgressForm.updater.updateControlCommonInfo();
                }
            }
        }
        
        protected void updateAllProgressFormBusyInfo()
        {
            if (downloads.runningDownloads.Count == 0)
                return;
                
            foreach (Download d in downloads.runningDownloads)
            {
                if ((d.downloadProgressForm != null) && (d.downloadProgressForm.Visible))
                {
                    d.downloadProgressForm.updater.updateControlBusyInfo();
                    // The progress form's icon is reassigned from the main window on every busy
                    // update.
                    d.downloadProgressForm.Icon = this.downloadListView.mainApp.Icon;
                }
            }
            
        }
        
        public void calculateTimeLeftInfo()
        {
            foreach (Download d in downloads.runningDownloads)
            {
                if (d.downloaderController != null)
                {
                    d.downloaderController.timeLeftString = d.downloaderController.getTimeLeftString();
                }
            }
        }
        
        public void resetBytePerUpdateInterval()
        {
            foreach (Download d in downloads.runningDownloads)
            {
                if (d.downloaderController != null)
                {
                    // Snapshots the bytes counted since the last tick into the ring slot, then
                    // zeroes the running counter so the next tick counts from scratch.
                    d.downloaderController.bytePerUpdateIntervalArray[atUpdates] = d.downloaderController.bytePerUpdateInterval;
                    d.downloaderController.bytePerUpdateInterval = 0;
                }
            }
        }
        
        public void updateControl()
        {
            downloadListView.refresh();
        }
        
        public void start()
        {
            this.timer.Start();
        }
        
        public void stop()
        {
            this.timer.Stop();
        }
    }
}
