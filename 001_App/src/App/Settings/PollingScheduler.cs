/*
 * Refreshes pending downloads on a Windows Forms timer. Every tick updates each pending task's
 * queue progress. Once every 19 ticks it also refreshes remaining-time text and the queues' full
 * display. Each tick then stores every task's SampleBase in SpeedSamples at the current cycle slot
 * and resets it to zero. The static cycle counter both picks that slot and gates the slower work.
 */
using System;
using System.Windows.Forms;
using Velrinia.Application.DownloadAcceleratorManager;
using System.Collections.Generic;
namespace App.Settings
{
	public class PollingScheduler : IRunnable
	{
		/// <summary>
		/// LevelStart, LevelLimit and LevelWrap equal the literals OnTick uses; Scale is 1/1024.
		/// </summary>
		public const short IntervalMs = 50;
		public const byte LevelStart = 1;
		public const byte LevelLimit = 19;
		public const byte LevelWrap = 20;
		public const double Scale = 0.0009765625;
		private GroupStyler view;
		private System.Windows.Forms.Timer timer;
		private ItemTracker tracker;

		public PollingScheduler( GroupStyler view, ItemTracker tracker )
        {
			this.view = view;this.tracker = tracker;
			this.InitializeTimer();
		}
        private void InitializeTimer()
        {
            timer = new System.Windows.Forms.Timer();
            Notice.ႠႠ(timer, 50, 703, 686);
            timer.Tick+=new EventHandler(this.OnTick);
        }
		protected void OnTick   ( Object sender, System.EventArgs e )
		{
            // Any exception ends the tick silently and skips the later steps, including advancing
            // cycle, so the next tick reuses the same slot.
            try
            {
            this.RefreshItems();
            // Because cycle stays in 0–18, cycle%20==1 holds only when cycle is 1, which is once
            // every 19 ticks.
            if(cycle%20==1)
            {
                this.ApplyLevels();
                if(EditorForm.Result.IsControlEnabled(view,118,18))
                    view.ႨႣ();
                this.ProcessItems();
            }
            this.WriteValues();
            // Example: cycle 18 becomes 19, and 19%19 gives 0, so the next tick writes slot 0.
            byte tmp  = (byte)(cycle+1);cycle=tmp;
            cycle=(byte)(tmp%19);
            }
            catch{}
		}
        /// <summary>
        /// Static, so every instance shares one counter and one sample slot.
        /// </summary>
        public static volatile byte cycle = 0;
		protected void ProcessItems()
		{
			foreach (DownloadTask task in tracker.Pending)
			{
                // Tasks without a queue are skipped, both here and in RefreshItems.
                if (task.Queue == null)continue;
				if (EditorForm.Result.IsControlEnabled(task.Queue, 283, 383))
					task.Queue.pr.RefreshAll();
			}
		}

		protected void RefreshItems()
		{
            if (ControlUtilities.GetListCount(tracker.Pending, 988, 968) != 0)
            {
                foreach (DownloadTask task in tracker.Pending)
			    {
                    if (task.Queue == null)continue;
				    if (EditorForm.Result.IsControlEnabled(task.Queue, 160, 196))
                    {
					    task.Queue.pr.UpdateProgress();
                        IntervalScheduler.SetFormIcon(task.Queue, TrustAllCertificatePolicy.GetFormIcon(view.oe, 839, 811), 863, 834);
                    }
			    }
            }
		}
		public void ApplyLevels(  )
		{
			foreach (DownloadTask task in tracker.Pending)
			{
				if (task.Checkpoint != null)
					task.Checkpoint.FallbackText = task.Checkpoint.GetRemainingTime();
			}
		}

		public void WriteValues(  )
		{
			foreach (DownloadTask task in tracker.Pending)
			{
				if (task.Checkpoint != null)
				{
					// SpeedSamples needs at least 19 entries, because cycle reaches 18.
					task.Checkpoint.SpeedSamples[cycle] = task.Checkpoint.SampleBase;
					task.Checkpoint.SampleBase = 0;
				}
			}
		}

		public void Run(  )
		{
			view.ႨႭ();
		}

		public void StartTimer(  )
		{
			FileSelectorPanel.StartTimer(timer, 525, 604);
		}

		public void StopTimer(  )
		{
			MessageBoxHelper.ႰႰ(timer, 897, 925);
		}
	}
}
