/*
 * Handles the downloads-menu commands (stop all, resume all, remove finished, start and stop
 * scheduled) by matching the clicked menu item and running the matching handler. Each handler
 * reads lists of downloads from the store returned by mainApp.getDownloads(). It starts or stops
 * each one through the static helpers on FileMenuEventHandler, then refreshes the main window.
 * Starting respects the configured maximum of simultaneous downloads unless forced; downloads
 * beyond that limit are moved to the Queued state instead.
 */
using System;
using System.Windows.Forms;

using Velrinia.Tool.Windows;
using Velrinia.Application.DownloadAcceleratorManager.Model;
using Velrinia.Application.DownloadAcceleratorManager.Controller;

namespace Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu
{
    /// <summary>
    /// Event handler for all events triggered from downloads menu.
    /// </summary>
    public class DownloadsMenuEventHandler: IEventHandler
    {
        public const string MSG_REMOVE_ALL_FINISHED_FILES = "Are you sure you want to remove all finished downloads?";

        DownloadAcceleratorManager mainApp;

        public DownloadsMenuEventHandler(DownloadAcceleratorManager mainApp)
        {
            this.mainApp = mainApp;
        }

        /// <summary>
        /// Matches the sender by reference against each menu item and runs at most one handler; an
        /// unknown sender is ignored. Remove-all-finished is called with silent set to false, so
        /// the confirmation dialog can appear. The scheduled entries use the parameterless
        /// overloads, which differ in whether a sound plays.
        /// </summary>
        public void handleEvent(Object sender, EventArgs args)
        {
            if(sender == mainApp.menuItemStopAll)
            {
                this.handleStopAllEvent();
                return;
            }

            if(sender == mainApp.menuItemResumeAll)
            {
                this.handleResumeAllEvent();
                return;
            }

            if(sender == mainApp.menuItemRemoveAllFinished)
            {
                this.handleRemoveAllFinishedEvent(false);
                return;
            }
            
            if(sender == mainApp.menuItemStartScheduled)
            {
                this.handleStartScheduledEvent();
                return;
            }

            if(sender == mainApp.menuItemStopScheduled)
            {
                this.handleStopScheduledEvent();
                return;
            }
        }


        /// <summary>
        /// A null list counts as nothing to stop and yields true. Each download is stopped
        /// separately and the result turns false if any stop reports failure. The interface is
        /// refreshed once, after the whole loop.
        /// </summary>
        protected bool stopDownloads(System.Collections.ICollection dList)
        {
            if(dList == null) return true;

            bool ret = true;

            foreach(Download d in dList)
            {
                if(!FileMenuEventHandler.stopDownload(d, this.mainApp))
                {
                    ret= false;
                }
            }

            this.mainApp.updateUserInterface();

            return ret;
        }

        /// <summary>
        /// Queued downloads are stopped before running ones. For any status other than Completed,
        /// getDownloads builds a new list, so changes made while stopping do not alter the list
        /// being walked.
        /// </summary>
        public bool handleStopAllEvent()
        {
            System.Collections.ArrayList dList = this.mainApp.getDownloads().getDownloads(Download.Status.Queued);

            bool ret = this.stopDownloads(dList);

            dList = this.mainApp.getDownloads().getDownloads(Download.Status.Downloading);

            ret = this.stopDownloads(dList);

            return ret;
        }


        internal static void startDownloads(System.Collections.IList dList, DownloadAcceleratorManager mainApp)
        {
            DownloadsMenuEventHandler.startDownloads(dList, mainApp, false);
        }

        /// <summary>
        /// When forced, every entry is started. Otherwise the free slots are the limit minus the
        /// count already downloading. With a limit of 3, 1 downloading and 5 entries, startCount is
        /// 2: entries 4, 3 and 2 become Queued, and 0 and 1 are started.
        /// </summary>
        internal static void startDownloads(System.Collections.IList dList, DownloadAcceleratorManager mainApp, bool isForced)
        {
            if(dList == null || dList.Count == 0) return;

            int startCount = dList.Count;

            if(!isForced)
            {
                startCount = mainApp.getProgramOptions().connectionOption.maxSimultanenousDownloads - mainApp.getDownloads().count(Download.Status.Downloading);

                if(startCount > dList.Count)
                {
                    startCount = dList.Count;
                }

                // If startCount is zero or negative, because as many or more downloads already run
                // than the limit allows, the i > -1 bound stops the loop at index 0. Every entry
                // is queued and the start loop below does nothing.
                for(int i = dList.Count-1; i > -1 && i >= startCount; i--)
                {
                    mainApp.getDownloads().update(dList[i] as Download, Download.Status.Queued);
                }
            }

            for(int i = 0; i < startCount; i++)
            {
                FileMenuEventHandler.startDownload(dList[i] as Download, mainApp, isForced);
            }

            mainApp.updateUserInterface();
        }
        
        /// <summary>
        /// Only paused downloads without the scheduled flag are resumed. Scheduled ones are left
        /// for getStartScheduled, which the scheduler start event uses.
        /// </summary>
        public void handleResumeAllEvent()
        {
            System.Collections.ArrayList dList = this.mainApp.getDownloads().getDownloads(Download.Status.Paused);

            System.Collections.ArrayList download_list = new System.Collections.ArrayList();
            foreach(Download d in dList)
            {
                if(!d.scheduled)
                {
                    download_list.Add(d);
                }
            }


            DownloadsMenuEventHandler.startDownloads(download_list, this.mainApp);
        }

        /// <summary>
        /// silent skips the dialog entirely. Otherwise the dialog appears only when the
        /// confirm-on-removal option is on, and Cancel leaves everything unchanged.
        /// </summary>
        public void handleRemoveAllFinishedEvent(bool silent)
        {
            if(!silent && mainApp.getProgramOptions().userInterfaceOption.confirmOnFileRemoval)
            {
                if(DialogResult.Cancel == MessageBox.Show(mainApp, MSG_REMOVE_ALL_FINISHED_FILES, "Download Accelerator Manager", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                {
                    return;
                }
            }

            // For Completed, getDownloads returns the store's live completed list, so the registry
            // cleanup must finish before clear empties that same list.
            System.Collections.ArrayList dList = this.mainApp.getDownloads().getDownloads(Download.Status.Completed);

            foreach(Download d in dList)
            {
                d.removeFromRegistry();
            }
            
            this.mainApp.getDownloads().clear(Download.Status.Completed);
            // The list view is rebuilt from the store, filtered by the category currently selected
            // in the tree.
            this.mainApp.getDownloadListView().displayDownloads(this.mainApp.getDownloads().queryDownloads(this.mainApp.getCategoryTreeView().getSelectedMainCategory(), this.mainApp.getCategoryTreeView().getSelectedCategory()));
            this.mainApp.updateUserInterface();
        }

        public void handleStartScheduledEvent(Object sender, EventArgs args)
        {
            this.handleStartScheduledEvent();
        }

        /// <summary>
        /// Both overloads play the scheduler start sound, but only when that sound option exists
        /// and is enabled.
        /// </summary>
        public void handleStartScheduledEvent()
        {

            if(mainApp.getProgramOptions().soundsOption.schedulerStartSoundOption != null
                &&
                mainApp.getProgramOptions().soundsOption.schedulerStartSoundOption.enabled)
            {
                Velrinia.Tool.Windows.Sound.playSound(mainApp.getProgramOptions().soundsOption.schedulerStartSoundOption.soundFilePath);
            }

            DownloadsMenuEventHandler.startDownloads(this.mainApp.getDownloads().getStartScheduled(), mainApp);
        }

        public void handleStopScheduledEvent(Object sender, EventArgs args)
        {
            // The stop sound is played only on this event-signature path. The menu dispatcher
            // calls the parameterless overload, which plays no sound.
            if(mainApp.getProgramOptions().soundsOption.schedulerStopSoundOption != null
                &&
                mainApp.getProgramOptions().soundsOption.schedulerStopSoundOption.enabled)
            {
                Velrinia.Tool.Windows.Sound.playSound(mainApp.getProgramOptions().soundsOption.schedulerStopSoundOption.soundFilePath);
            }

            this.handleStopScheduledEvent();
        }

        public void handleStopScheduledEvent()
        {
            this.stopDownloads(this.mainApp.getDownloads().getStopScheduled());
        }
    }
}
