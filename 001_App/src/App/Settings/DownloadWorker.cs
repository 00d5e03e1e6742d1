/*
 * Coordinates one multi-part download: it splits the file's byte ranges among several
 * FileDownloader workers, starts and stops them, and finalizes the task when they finish.
 * StartDownload connects, checks limits and then runs ThreadMain on a background thread.
 * ThreadMain rebuilds or creates the task's segments and keeps adding workers by splitting the
 * largest unfinished range, while Cancel blocks until it ends. Workers report back through
 * HandleState, which either hands them a new range or completes the task: it moves the data file
 * into place, switches state and runs the completion actions. The segment list is shared with the
 * task and is changed under lock(task.Segments).
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace App.Settings
{
    public class DownloadWorker    {
		public const String OverwriteMessage = "Select 'Yes' to overwrite the existing file.\nSelect 'No' to save the downloaded file with another name.\nSelect 'Cancel' to ignore the downloaded file.\n\nWould you like to replace the existing file?";
		public const String ResumeWarning = "This download does not support resumption; if you stop it, you might need to redownload it.\nAre you sure you want to stop this download?";

        /// <summary>
        /// Live FileDownloader workers for this task; other code clears it through
        /// task.Checkpoint.Items.
        /// </summary>
        public readonly ArrayList Items;

        /// <summary>
        /// GetSpeedText sums SampleBase and these 19 samples to compute SpeedKbps.
        /// </summary>
        public volatile Int32 [] SpeedSamples = new Int32 [19];
        public volatile Int32 SampleBase;
        /// <summary>
        /// Set by Cancel and read by ThreadMain's loop and HandleState across threads, hence
        /// volatile.
        /// </summary>
        private volatile Boolean stopRequested = false;
        /// <summary>
        /// Cleared just before the worker thread starts and set when ThreadMain exits, so Cancel's
        /// wait ends; it stays true whenever no thread was started.
        /// </summary>
        private volatile Boolean finished = false;
		/// <summary>
		/// Updated by GetSpeedText and used by GetBufferSize and GetRemainingTime.
		/// </summary>
		public Double SpeedKbps;

        private DownloadTask task;
        private MainForm2 form;
		/// <summary>
		/// Static so that ExecuteDownload runs FinishAll at most once at a time across all workers.
		/// </summary>
		private static volatile Boolean completionRunning = false;

		public volatile String FallbackText;
		/// <summary>
		/// These three are static and shared by every worker; each StartDownload call overwrites
		/// them from the current settings.
		/// </summary>
		public static Int32 ConnectTimeoutMs;
		public static Int32 ReceiveTimeoutMs;
		public static UInt16 RetryLimit;
		internal static Int64 RangeStartMarker = -1;
		internal static Int64 RangeEndMarker = -1;
		internal static Int64 PrevRangeStart = -1;
		internal static Int64 PrevRangeEnd = -1;
		internal static Int64 LastRangeMarker = -1;

		public DownloadWorker(DownloadTask task, MainForm2 form){
			this.task = task;
			this.form = form;

			Items = new ArrayList();
			// Registering on the task lets static code such as ResetTask reach this worker's Items
			// through the task.
			this.task.Checkpoint = this;
		}
		
		public MainForm2 GetForm(){return form;}

		/// <summary>
		/// Splits the largest range not owned by downloader with SplitRange and assigns the result;
		/// returns false when no split is possible.
		/// </summary>
		public Boolean ProcessItem(FileDownloader downloader){
			DownloadProgress d = null;
			if((d = SplitRange(CreateSegments(downloader))) != null){
				downloader.AssignSegment(d);
				return true;
			}else
				return false;
		}
		/// <summary>
		/// Returns null unless source exists and its HasRemaining returns false. The new range
		/// starts one buffer past source.ReceivedBytes and ends one buffer before
		/// source.TotalBytes. It is saved only when it is longer than one buffer plus one byte, but
		/// it is returned either way.
		/// </summary>
		protected DownloadProgress SplitRange(DownloadProgress source){
			if(source == null || source.HasRemaining())
				return null;
			Int64 length = GetBufferSize();
			DownloadProgress f = new DownloadProgress();
			f.ReceivedBytes = source.ReceivedBytes + length;
			f.TotalBytes = source.TotalBytes - length;
			if(f.TotalBytes - 1 > length) {
				f.Priority = task.GetSegmentCount();
				task.SaveSegment(source);
				task.SaveSegment(f);
			}
			return f;
		}
		public void Reset(){
		}
		/// <summary>
		/// Merges segment with each neighbour whose HasRemaining is true: it first walks backwards,
		/// moving segment onto each absorbing predecessor, and then walks forwards from the result.
		/// </summary>
		public void ProcessSegments(DownloadProgress segment){
			if(!segment.HasRemaining())
				return;

			DownloadProgress f = null;
			while((f = task.GetPreviousSegment(segment)) != null && f.HasRemaining()){
				MergeSegments(f, segment);
				segment = f;
			}

			while((f = task.GetNextSegment(segment)) != null && f.HasRemaining())
				MergeSegments(segment, f);
		}
		
		/// <summary>
		/// Folds second into first: first's SkippedBytes is recomputed from second's bounds, the
		/// transferred byte counts of both workers are added onto first's worker, and second is
		/// detached and passed to task.InsertSegment.
		/// </summary>
		private void MergeSegments(DownloadProgress first, DownloadProgress second)
		{
			if(first == null || second == null)
				return;
			// If the second range is complete, the first range's received count spans up to the
			// second's inclusive end. Otherwise it spans up to the second's received position.
			first.SkippedBytes = second.HasRemaining()?second.TotalBytes - first.ReceivedBytes + 1 : second.ReceivedBytes - first.ReceivedBytes + second.SkippedBytes - (RangeStartMarker + RangeEndMarker);  
			if(first.State != null && second.State != null)
				first.State.BytesTransferred += second.State.BytesTransferred;
			second.State = null;
			task.InsertSegment(second);
		}

        /// <summary>
        /// Under the segment lock, merges each segment whose HasRemaining is true with the segments
        /// after it. Returns true when the segment count changed, which ThreadMain passes to
        /// RestartItems as its reset flag.
        /// </summary>
        private Boolean RebuildSegments(){
			Int32 count;
			DownloadProgress current, next;
			Boolean changed = false;

			lock(task.Segments){
				// Zero or one segment leaves nothing to merge.
				if(task.Segments.Count < 2)
					return false;

				count = task.Segments.Count;
				Reset();

				current = (DownloadProgress)task.Segments[0];
				while(current != null){
					while(current.HasRemaining() && (next = task.GetNextSegment(current)) != null)
						MergeSegments(current, next);
					current = task.GetNextSegment(current);
				}

				ProgressBar2.UpdateSegments(task);
				Reset();
				if(count != task.Segments.Count){
					changed = true;
				}
			}

			return changed;
		}
		/// <summary>
		/// Minimum range size in bytes: a fixed 28000 plus the current speed, truncated; for
		/// example a SpeedKbps of 150.5 gives 28150.
		/// </summary>
		public long GetBufferSize(){
			return (long)(28000d + SpeedKbps);
		}
		/// <summary>
		/// The segment lock keeps ThreadMain's splitting from running at the same time as this one,
		/// so two workers cannot split the same range.
		/// </summary>
		public Boolean TryDownloadItem(FileDownloader downloader){
			lock(task.Segments){
				if(!HasActiveItems(false))
					return false;
				DownloadProgress segment = ComputeNextSegment(CreateSegments(downloader));
				if(segment == null)
					return false;
				downloader.AssignSegment(segment);
				task.AddSegment(segment);
				return true;
			}
		}
		/// <summary>
		/// Picks the segment with the most bytes left, counted as TotalBytes - ReceivedBytes + 1 -
		/// SkippedBytes, and skips the caller's own segment. For example, with remainders of 500
		/// and 800 it returns the second one; on a tie the earlier segment wins. Returns null for
		/// an unknown size (-1) or when nothing remains.
		/// </summary>
		public DownloadProgress CreateSegments(FileDownloader downloader){
			if(task.TotalBytes == -1)
				return null;

			Int64 largest = 0;
			DownloadProgress result = null;
			DownloadProgress current = downloader != null ? downloader.GetSegment() : null;
			foreach(DownloadProgress f in task.Segments){
				Int64 remaining = f.TotalBytes - f.ReceivedBytes + 1 - f.SkippedBytes;
				if(f == current || remaining <= 0 || remaining <= largest)
					continue;
				largest = remaining;
				result = f;
			}
			return result;
		}
		public DownloadProgress CreateInitialSegment(){
			return CreateSegments((FileDownloader)null);
		}
		/// <summary>
		/// Only acts when the path is longer than 259 characters. For a 270-character path ending
		/// in ".zip", excess becomes 11 + 4 = 15. If the name part has at least 15 characters, the
		/// path becomes folder + the first 15 characters of the name + ".zip".
		/// </summary>
		public static void AppendIndexToName(ref String path){
			Int32 excess = path.Length - 259;
			if(excess < 1)
				return;

			Int32 slash = path.LastIndexOf('\\');
			Int32 dot = path.LastIndexOf('.');
			Int32 underscore = path.LastIndexOf('_');
			String folder = MessageDialog.DecryptString(299653663, 8);
			String extension = MessageDialog.DecryptString(299653653, 2);
			String name = MessageDialog.DecryptString(299653653, 2);
			if(slash != -1)
				folder = path.Substring(0, slash + 1);
			if(slash < dot)
				extension = path.Substring(dot);
			// The name part ends at the last underscore after the final backslash, or else at the
			// last dot.
			if(slash < underscore)
				name = path.Substring(slash + 1, underscore - slash - 1);
			else if(slash < dot)
				name = path.Substring(slash + 1, dot - slash - 1);

			excess += extension.Length;
			if(name.Length >= excess)
				path = folder + name.Substring(0, excess) + extension;
		}
		/// <summary>
		/// Builds a path in the task's folder from the referrer name without its extension. While a
		/// file with that name exists, it tries numbered variants with index 1, 2, ... in turn;
		/// only the first candidate goes through AppendIndexToName.
		/// </summary>
		public static String ResolveFilePath(DownloadTask task, FormBuilder settings){
			String name = PathHelper.StripExtension(task.Referrer);
			String folder = settings.NavigationBar.ResolvePath(task);
			String path = folder + MessageDialog.DecryptString(299653528, 6) + name + MenuController.GetPooledString(1057610195, 1);
			Int32 index = 1;
			AppendIndexToName(ref path);
			while(File.Exists(path)){
				path = String.Concat(new object[]{
					folder,
					MessageDialog.DecryptString(299653528, 6),
					name,
					IconHelper.DecodeStringA(523395207, 6),
					index++,
					MenuController.GetPooledString(1057610198, 4)
				});
			}
			return path;
		}
		/// <summary>
		/// The first segment covers the whole file with an inclusive end: a 1000-byte file gives
		/// 0..999, and an unknown size keeps -1. A missing or blank FilePath is filled in and saved
		/// first.
		/// </summary>
		public static DownloadProgress BuildInitialSegment(DownloadTask task, FormBuilder settings){
			DownloadProgress f = new DownloadProgress();
			f.ReceivedBytes = 0;
			f.TotalBytes = task.TotalBytes != -1 ? task.TotalBytes - 1 : task.TotalBytes;
			f.Priority = 1;
			if(task.FilePath == null || task.FilePath.Trim() == MessageDialog.DecryptString(299653649, 6)){
				task.FilePath = ResolveFilePath(task, settings);
				task.Save();
			}
			task.SaveSegment(f);
			return f;
		}
		/// <summary>
		/// Proceeds only when source's HasRemaining is false. It splits source about one buffer
		/// past the midpoint of what remains, shrinks source to end there, and refuses the split
		/// when the new range would be no longer than one buffer. For example, with ReceivedBytes
		/// 0, TotalBytes 999999, SkippedBytes 0 and a 28000 buffer, the new start is 28000 + 499999
		/// = 527999.
		/// </summary>
		protected DownloadProgress ComputeNextSegment(DownloadProgress source){
			if(source == null || source.HasRemaining())
				return null;
			Int64 length = GetBufferSize();
			DownloadProgress f = new DownloadProgress();
			f.ReceivedBytes = source.ReceivedBytes + length + (source.TotalBytes - source.ReceivedBytes + source.SkippedBytes) / 2;
			f.TotalBytes = source.TotalBytes - (RangeStartMarker + RangeEndMarker);
			if(f.TotalBytes - f.ReceivedBytes + 1 <= length)
				return null;
			source.TotalBytes = f.ReceivedBytes - (PrevRangeStart + PrevRangeEnd);
			f.Priority = task.GetSegmentCount();
			f.ReceivedBytes += source.TotalBytes * (RangeEndMarker + RangeStartMarker);
			task.SaveSegment(source);
			task.SaveSegment(f);
			return f;
		}
		protected FileDownloader CreateItem(DownloadProgress segment){
			FileDownloader d = new FileDownloader(form, task, segment);
			AddItem(d);
			return d;
		}
		/// <summary>
		/// Registers the segment and immediately starts a new worker on it; null is ignored.
		/// </summary>
		protected void RemoveSegment(DownloadProgress segment){
			if(segment == null)
				return;
			task.AddSegment(segment);
			CreateItem(segment).StartWorker();
		}
		/// <summary>
		/// Without reset and with existing workers, it just restarts them. Otherwise it discards
		/// them and creates a worker for each segment whose HasRemaining is false, linking it
		/// through the segment's State.
		/// </summary>
		private void RestartItems(Boolean reset){
			if(!reset && Items.Count != 0){
				foreach(FileDownloader s in Items)
					s.StartWorker();
				return;
			}

			Items.Clear();
			lock(task.Segments){
				for (Int32 i = 0; i < task.Segments.Count; i++) {
					DownloadProgress f = (DownloadProgress)task.Segments[i]; 
					if(!f.HasRemaining()){
						f.State = CreateItem(f);
						f.State.StartWorker();
					}
				}
			}
			GC.Collect();
		}
		/// <summary>
		/// Applies only to non-resumable tasks that already have bytes: their progress cannot be
		/// continued, so the counters, segments and the file at task.Cookie are all discarded.
		/// </summary>
		private static void ResetTask(DownloadTask task){
			if(task.IsResumable || task.DownloadedBytes <= 0)
				return;

			task.Checkpoint.Items.Clear();
			task.DownloadedBytes = 0;
			task.Cleanup();
			task.Segments.Clear();

			if(File.Exists(task.Cookie))
				File.Delete(task.Cookie);
			task.Save();
		}
		/// <summary>
		/// Worker thread body. Any exception is shown to the user, and finished is still set
		/// afterwards, so Cancel never waits forever.
		/// </summary>
		protected void ThreadMain()
		{
			try{
				// With an unknown size it connects first to learn it; if a size arrives, earlier
				// progress is reset, because it was recorded without one.
				if(task.TotalBytes == -1){
					Boolean f = false;
					FileDownloader.Connect(task, form, false, ref f);
					if(task.TotalBytes != -1){
						task.Cleanup();
						task.DownloadedBytes = 0;
						task.Save();					
						if(task.Queue != null)
							task.Queue.ProgressView.Run();
						form.GetNavigator().RefreshTask(task);
					}
				}else if(!task.IsResumable){
					ResetTask(task);
				}

				task.ModifiedAt = RegistrySnapshot.GetCurrentTime(499, 458);

				if(task.Segments.Count != 0){
					RestartItems(RebuildSegments());
				}else{
					RemoveSegment(BuildInitialSegment(task, form.GetAppModel()));
				}
				Boolean started = true;

				// Adds workers one at a time while the task is resumable, nothing has asked to
				// stop, the last split succeeded and the worker count is below the configured
				// Level. If the existing workers are not all active, it polls every 250 ms
				// instead.
				while(!stopRequested && task.IsResumable && started && Items.Count < form.GetAppModel().StatusBar.Level){
					if(!HasActiveItems(true)){
						Thread.Sleep(250);
						continue;
					}

					if(task.Queue != null && !EditorForm.Result.IsControlEnabled(task.Queue.ActionButton, 20, 113))
						ControlLayout.EnableControls(task.Queue.ActionButton, task.Queue.ActionArgs, task);

					lock(task.Segments){
						started = false;
						DownloadProgress next = ComputeNextSegment(CreateInitialSegment());
						if(next != null){
							RemoveSegment(next);
							started = true;
							// Beyond four workers, each new one is followed by a one-second pause.
							if(Items.Count > 4)
								Thread.Sleep(1000);
						}
					}
				}
			}catch(Exception e){
				MessageBox.Show(form, e.Message, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finished = true;
		}

		public static Boolean CanStartJob(DownloadTask task, MainForm2 form){

			// This returns false while the number of active downloads is below the limit, meaning
			// the job may start now. Otherwise the task is marked Queued and waits.
			if(form.GetCatalog().CountByState(DownloadTask.TaskState.Downloading) < form.GetAppModel().StatusBar.Version)
				return false;

			if(task.State != DownloadTask.TaskState.Queued){
				form.GetCatalog().Transition(task, DownloadTask.TaskState.Queued);
			}
            return true;
		}
		/// <summary>
		/// Starts the first queued task, creating its worker if it has none, and then removes it
		/// from the form's download list.
		/// </summary>
		protected static void InitializeWorker(MainForm2 form){
			DownloadTask f = form.GetCatalog().FindFirstWithState(DownloadTask.TaskState.Queued);
			if(f == null)
				return;
			if(f.Checkpoint == null)
				f.Checkpoint = new DownloadWorker(f, form);
				
			f.Checkpoint.Start();
			form.RemoveDownloadItem(f);		
		}
		public static void InvokeOnForm(MainForm2 form)
		{
			// Runs InitializeWorker through the form's invoke helper, so the next queued task
			// starts from the form's side.
			EditorForm.InvokeDelegate(form, new InternalCallback(InitializeWorker), new object[]{form}, 202, 220);
		}
		/// <summary>
		/// Returns true without connecting when the size is known, bytes were already received or
		/// the task is closed; otherwise the outcome of a fresh connection decides.
		/// </summary>
		public static Boolean ShouldResume(MainForm2 form, DownloadTask task)
		{
			if (task.TotalBytes != -1 || task.DownloadedBytes >= 1 || task.IsClosed)
				return true;

			Boolean f = true;
			return FileDownloader.Connect(task, form, task.Cookie == null || task.Cookie == MessageDialog.DecryptString(299653652, 3), ref f);
		}

		public void Start(){
			StartDownload(false);
		}
		/// <summary>
		/// force skips the concurrent-download limit check. finished is set to true early, so
		/// Cancel does not block on the early-return paths that start no thread.
		/// </summary>
		public void StartDownload(Boolean force){
			try{
				ConnectTimeoutMs = form.GetAppModel().StatusBar.Retries * 1000;
				ReceiveTimeoutMs = form.GetAppModel().StatusBar.Timeout * 1000;
				RetryLimit = form.GetAppModel().StatusBar.Mode;

				Boolean resume = ShouldResume(form, task);
				
				task.Run();
				finished = true;
				stopRequested = false;

				// A task with a known size whose segments all pass HasPendingSegments, or a
				// zero-byte task, is finalized straight away.
				if((task.TotalBytes > 0 && HasPendingSegments()) || task.TotalBytes == 0){
					Boolean f = false;
					HandleState((FileDownloader)null, ref f);
					return;
				}

				if(!resume){
					InvokeOnForm(form);
					return;
				}

				if(!force && CanStartJob(task, form))
					return;

				if(task.State != DownloadTask.TaskState.Assembling && form.GetAppModel().ListPanel.ToolbarVisible)
					ControlLayout.ShowWindow(task, form);
				ProgressBar2.UpdateSegments(task);
				if(task.State != DownloadTask.TaskState.Assembling)
					form.GetCatalog().Transition(task, DownloadTask.TaskState.Downloading);

				// The thread is a background thread, so it does not keep the process alive on
				// exit.
				task.Worker = new Thread(new ThreadStart(ThreadMain));
				task.Worker.IsBackground = true;
				task.Worker.SetApartmentState(ApartmentState.STA);
				if(task.Queue != null)
					task.Queue.StopButton.Enabled = true;

				finished = false;
				task.Worker.Start();
			}catch(Exception){
				finished = true;
				HandleFailure();
			}
		}

		public void Cancel(){
			stopRequested = true;
			// This blocks the caller until ThreadMain sets finished. The flag is reasserted each
			// time round.
			while(!finished){
				stopRequested = true;
				Thread.Sleep(150);
			}
		}
		/// <summary>
		/// Non-resumable or unknown-size downloads ask for confirmation first, and a No answer
		/// leaves everything running and returns false. Otherwise it stops the feeder thread, waits
		/// out assembling, stops each worker, and moves the task to Paused only if every worker
		/// stopped.
		/// </summary>
		public Boolean CompleteJob(){
			if((!task.IsResumable || task.TotalBytes == -1) && task.State == DownloadTask.TaskState.Downloading){
				IWin32Window owner;
				if(task.Queue != null && EditorForm.Result.IsControlEnabled(task.Queue, 504, 412))
					owner = task.Queue;
				else
					owner = form;
				if(DialogResult.No == MessageBox.Show(owner, task.Url + MessageDialog.DecryptString(299652623, 6), IconHelper.DecodeStringA(523396620, 0), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
					return false;
			}

			Cancel();

			while(task.State == DownloadTask.TaskState.Assembling)
				Thread.Sleep(1500);

			Boolean result = true;
			foreach(FileDownloader s in Items){
				if(!s.Stop())
					result = false;
			}

			if(result){
				if(task.State != DownloadTask.TaskState.Assembling)
					form.GetCatalog().Transition(task, DownloadTask.TaskState.Paused);
				if(task.Queue != null)
					task.Queue.ProgressView.Run();
			}
			MainForm2.SaveDownloadRecords(task);
			task.Save();
			task.CloseResponse();
			return result;
		}

		/// <summary>
		/// Returns one more than the highest ThreadNumber, or 1 when there are no workers; a
		/// highest value of 255 wraps to 0 under default unchecked byte arithmetic.
		/// </summary>
		public byte GetMaxPriority(){
			lock(Items){
				if(Items.Count == 0)
					return 1;

				byte max = 0;
				foreach(FileDownloader s in Items){
					if(s.ThreadNumber > max)
						max = s.ThreadNumber;
				}
				return ++max;
			}
		}
		protected void AddItem(FileDownloader downloader){
			Items.Add(downloader);
		}
		public Boolean FinishAndCollect(){
			Boolean result = CompleteJob();
			Items.Clear();
			System.GC.Collect();
			return result;
		}
		/// <summary>
		/// A known, non-zero size with nothing downloaded yet counts as not done. Otherwise it
		/// returns true only if every segment's HasRemaining is true, and it also returns true for
		/// an empty list.
		/// </summary>
		public Boolean HasPendingSegments(){
			if(task.TotalBytes != 0 && task.DownloadedBytes == 0)
				return false;

			for(Int32 i = 0; i < task.Segments.Count; i++){
				if(!((DownloadProgress)task.Segments[i]).HasRemaining())
					return false;
			}
			return true;
		}
		/// <summary>
		/// Moves the file at task.FilePath to task.Cookie unless a file is already there. On a
		/// failure it asks the user to retry or cancel; Retry loops and Cancel returns false.
		/// </summary>
		public static Boolean PrepareTargetFile(DownloadTask task){
			while (true) {
				try {
					if (File.Exists(task.Cookie))
						return true;
					RegistrySnapshot.GetCurrentTime(851, 874);
					new FileInfo(task.FilePath).MoveTo(task.Cookie); // move data
					return true;
				} catch (Exception) {
					Boolean ignored = EntryList.IsIgnoredName(task.Referrer);
					String text = String.Concat(new string[] {
						FontHelper.ColumnWidthSetter.Decode(703787071, 4),
						PathHelper.StripExtension(task.Referrer),
						MessageDialog.DecryptString(299652793, 5),
						ignored ? FontHelper.ColumnWidthSetter.Decode(703787039, 6) : MessageDialog.DecryptString(299653649, 6),
						IconHelper.DecodeStringB(604084568, 7),
						ignored ? EditorForm.GetText(1575954495, 6) : AboutForm.DecodeString(2059392704, 5),
						IconHelper.DecodeStringA(523398528, 4)
					});
					if (DialogResult.Cancel == MessageBox.Show(text, FontHelper.ColumnWidthSetter.Decode(703789848, 8), MessageBoxButtons.RetryCancel, MessageBoxIcon.Error))
						break;
				}
			}
			return false;
		}
		/// <summary>
		/// Stops the worker, marks the task failed and saves it, runs the error actions, and then
		/// starts the next queued task unless a retry was scheduled.
		/// </summary>
		public void HandleFailure(){
			Cancel();
			form.GetCatalog().Transition(task, DownloadTask.TaskState.Failed);
			task.Save();
			form.AddDownloadItem(task);
			ProcessJob(task, form);
			if(task.Queue != null)
				task.Queue.ProgressView.Run();

			if(!MessageBoxHelper.ScheduleRetry(task, form))
				InvokeOnForm(form);
		}
		/// <summary>
		/// A worker calls this when its range ends; StartDownload passes null to finalize directly.
		/// restarted tells the worker whether it got a new range and should go on.
		/// </summary>
		public void HandleState(FileDownloader downloader, ref Boolean restarted) {
			restarted = false;
			if (downloader != null) {
				if (stopRequested || task.State == DownloadTask.TaskState.Completed)
					return;

				if (task.TotalBytes != -1) {
					// With every range pending, this worker's piece finishes the file, so the
					// feeder thread and the other workers are stopped.
					if (HasPendingSegments()) {
						Cancel();
						for (Int32 i = 0; i < Items.Count; i++) {
							FileDownloader s = (FileDownloader)Items[i];
							if (s != downloader)
								s.Stop();
						}
					} else {
						// Otherwise the worker tries to take over half of the largest remaining
						// range. If there is none it pauses, and it leaves the rest to the others
						// unless all ranges are now pending.
						if (TryDownloadItem(downloader)) {
							restarted = true;
							return;
						}
						downloader.IsPaused = true;
						if (!HasPendingSegments())
							return;
					}
				}

				if (!stopRequested)
					Cancel();
				if (task.State == DownloadTask.TaskState.Assembling)
					return;
			}

			Boolean keep = true;
			// Both files exist, so the user chooses what happens. Yes deletes the file at
			// task.Cookie so the move can go ahead. No picks a new target, and cancelling that
			// dialog keeps nothing. Cancel deletes the file at FilePath.
			if (File.Exists(task.FilePath) && File.Exists(task.Cookie)) {
				form.GetCatalog().Transition(task, DownloadTask.TaskState.Assembling);
				InvokeOnForm(form);

				ControlLayout owner = null;
				if (task.Queue != null && EditorForm.Result.IsControlEnabled(task.Queue, 273, 373))
					owner = task.Queue;
				DialogResult answer = MessageBox.Show(owner, task.Cookie + MessageDialog.DecryptString(299652850, 6), FontHelper.ColumnWidthSetter.Decode(703789842, 2), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (answer == DialogResult.Cancel) {
					keep = false;
					File.Delete(task.FilePath);
				} else if (answer == DialogResult.No) {
					SaveFileDialog dialog = EditorForm.CreateSaveDialog(task);
					if (dialog.ShowDialog(form) == DialogResult.OK) {
						task.Cookie = dialog.FileName;
						task.Referrer = PathHelper.SanitizeFileName(dialog.FileName, '\\');
					} else
						keep = false;
				} else {
					File.Delete(task.Cookie);
				}
			}

			if (keep) {
				FontHelper.GraphicsAccessor.Register(task.Cookie);
				if (File.Exists(task.FilePath)) {
					if (File.Exists(task.Cookie))
						File.Delete(task.Cookie);
					PrepareTargetFile(task);
				}
			}

			task.Segments.Clear();
			task.DeleteRegistryKey();
			task.Checkpoint.Items.Clear();
			form.GetCatalog().Transition(task, DownloadTask.TaskState.Completed);
			// After completion both byte counters agree: an unknown size takes the downloaded
			// count, and a known size marks everything downloaded.
			if (task.TotalBytes == -1)
				task.TotalBytes = task.DownloadedBytes;
			else
				task.DownloadedBytes = task.TotalBytes;

			task.Save();
			form.AddDownloadItem(task);
			ExecuteDownload();
			if (task.Queue != null)
				task.Queue.ProgressView.Run();
			InvokeOnForm(form);
			GC.Collect();
		}

		/// <summary>
		/// Asks whether to go ahead with the configured completion mode; the mode's description
		/// forms the caption, the message and a button label.
		/// </summary>
		public static DialogResult ShowConfirmDialog(MainForm2 form) {
			FormBuilder settings = form.GetAppModel();
			String mode = SettingsStore2.DescribeMode(settings.TitleLabel.Mode);
			String caption = mode + AboutForm.DecodeString(2059393211, 8);
			String text = MessageDialog.DecryptString(299653037, 6) + mode.ToLower() + CategoryController.DecodeString(1952356593, 2);
			return MessageDialog.ShowMessageDialog(form, PathHelper.GetWarningIcon(905, 900), caption, text, null, mode + IconHelper.DecodeStringA(523398720, 0), null, true, 25);
		}
		/// <summary>
		/// Runs only when AutoStart is set and the user answers Yes; the settings flag Verbose is
		/// passed as force to the mode's action.
		/// </summary>
		private static void RunCompletionAction(MainForm2 form){
			FormBuilder settings = form.GetAppModel();
			if (!settings.TitleLabel.AutoStart) { return; }
			if (DialogResult.Yes != ShowConfirmDialog(form)) { return; }
			Boolean force = settings.TitleLabel.Verbose;
			switch (settings.TitleLabel.Mode) {
				case SettingsStore2.StartupMode.Default: form.ItemPresenter.ConfirmExit(); FontHelper.ColumnWidthSetter.PowerOff(force); MenuController2.ExitApplication(839, 798); break;
				case SettingsStore2.StartupMode.Custom: form.ItemPresenter.ConfirmExit(); FontHelper.ColumnWidthSetter.LogOff(force); MenuController2.ExitApplication(19, 74); break;
				case SettingsStore2.StartupMode.Minimized: form.ItemPresenter.ConfirmExit(); FontHelper.ColumnWidthSetter.Restart(force); MenuController2.ExitApplication(48, 105); break;
				case SettingsStore2.StartupMode.Hidden: FontHelper.ColumnWidthSetter.HangUp(); break;
				case SettingsStore2.StartupMode.Manual: FontHelper.ColumnWidthSetter.PowerOff(false, force); break;
				case SettingsStore2.StartupMode.Automatic: FontHelper.ColumnWidthSetter.PowerOff(true, force); break;
				default: break;
			}
		}
		private static void FinishAll(MainForm2 form){
			FormBuilder settings = form.GetAppModel();
			if (settings.TitleLabel.StartWithWindows) { ProgressDialog.ReleaseHandle(); }
			RunCompletionAction(form);
			if (settings.TitleLabel.MinimizeToTray) { form.ItemPresenter.TryExit(); }
		}
		/// <summary>
		/// Runs the success actions: plays a sound, shows or queues a dialog, runs the configured
		/// command on the saved file, clears finished items, and runs FinishAll once nothing is
		/// pending.
		/// </summary>
		protected void ExecuteDownload() {
			FormBuilder settings = form.GetAppModel();
			if (settings.SearchBox.CompleteSound != null && settings.SearchBox.CompleteSound.Enabled)
				SoundPlayer.PlaySoundFile(settings.SearchBox.CompleteSound.FileName);
			if (settings.ListPanel.StatusBarVisible) {
				if (settings.TitleLabel.AutoStart) {
					ProgressDialog dialog = new ProgressDialog(ProgressDialog.DialogMode.Default, task, form);
					FolderSelectionPresenter.ShowFormDialog(dialog, 515, 614);
				} else
					QueueBackgroundTask();
			}
			if (settings.TitleLabel.StartHidden)
				MessageBoxHelper.RunCommand(settings.TitleLabel.DefaultPath, settings.TitleLabel.LastPath, task.Cookie);
			if (settings.TitleLabel.UseCache)
				form.ScheduleController.ClearFinished(true);
			// The static flag stops a concurrent completion from running FinishAll a second time.
			if (!completionRunning && !form.GetCatalog().HasPendingItems()) {
				completionRunning = true;
				FinishAll(form);
				completionRunning = false;
			}
			GC.Collect();
		}
		/// <summary>
		/// Error counterpart of ExecuteDownload: plays the error sound, optionally shows a
		/// background dialog, and runs the completion action once nothing is pending.
		/// </summary>
		public static void ProcessJob(DownloadTask task, MainForm2 form) {
			FormBuilder settings = form.GetAppModel();
			if (settings.SearchBox.ErrorSound != null && settings.SearchBox.ErrorSound.Enabled)
				SoundPlayer.PlaySoundFile(settings.SearchBox.ErrorSound.FileName);
			if (settings.ListPanel.SnapToGrid)
				RunBackgroundTask(task, form);
			if (!form.GetCatalog().HasPendingItems())
				RunCompletionAction(form);
		}
		/// <summary>
		/// Exceptions from showing the dialog are swallowed, so a UI failure does not interrupt
		/// finalization.
		/// </summary>
		protected void QueueBackgroundTask() {
			try {
				EditorForm.InvokeDelegate(form, new MainForm2.ItemFactory(ProgressDialog.Create), new object[]{ ProgressDialog.DialogMode.Default, task, form }, 697, 687);
			} catch (Exception) {
			}
		}
		public static void RunBackgroundTask(DownloadTask task, MainForm2 form) {
			try {
				EditorForm.InvokeDelegate(form, new MainForm2.ItemFactory(ProgressDialog.Create), new object[]{ ProgressDialog.DialogMode.Background, task, form }, 638, 616);
			} catch (Exception) {
			}
		}
		/// <summary>
		/// Returns false when there are no workers. With checkSegments, it also returns false when
		/// any worker has no stream and its segment's HasRemaining is false.
		/// </summary>
		public Boolean HasActiveItems(Boolean checkSegments) {
			if (Items.Count == 0)
				return false;
			foreach (FileDownloader s in Items) {
				if (!s.HasStream() && checkSegments && !s.GetSegment().HasRemaining())
					return false;
			}
			return true;
		}

		public Boolean AnyItemReady() {
			foreach (FileDownloader s in Items) {
				if (s.HasStream())
					return true;
			}
			return false;
		}
		/// <summary>
		/// Gives seconds left as remaining bytes divided by bytes per second: 10485760 bytes at 512
		/// gives 10485760 / 524288 = 20. An unknown size, zero speed or a negative result returns
		/// FallbackText.
		/// </summary>
		public String GetRemainingTime() {
			if (task.TotalBytes == -1 || SpeedKbps == 0)
				return FallbackText;
			Int32 seconds = (Int32)((task.TotalBytes - task.DownloadedBytes) / (SpeedKbps * 1024));
			if (seconds < 0)
				return FallbackText;
			return RegistrySnapshot.ToTimeSpan(seconds, 140, 161).ToString();
		}
		/// <summary>
		/// Sums the base and the samples, converts to the unit used by SpeedKbps by dividing by
		/// 1024, and rounds to three decimals; for example, a total of 52224 gives 51.
		/// </summary>
		public String GetSpeedText() {
			Int32 total = SampleBase;
			for (Int32 i = 0; i < SpeedSamples.Length; i++)
				total += SpeedSamples[i];
			SpeedKbps = Math.Round(total / 1024.0, 3);
			return SpeedKbps.ToString() + IconHelper.DecodeStringA(523398738, 2);
		}
	}
}
