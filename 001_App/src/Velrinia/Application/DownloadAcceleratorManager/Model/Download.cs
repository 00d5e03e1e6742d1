/*
 * Models a single download and its byte-range segments, and persists both under a numbered subkey
 * of DownloadAcceleratorManager.registryKeyDownloads. A new download gets the next free numeric
 * key name from the "cDlId" counter, while loadFromRegistry reuses an existing name and reads the
 * persisted fields. loadRuntimeData later restores the temporary file path and the segment list,
 * and saveToRegistry and saveSegments write them back. Segments stay sorted by fromByte with
 * contiguous byte ranges, and every change to that list takes a lock on the list itself. The rest
 * formats status, size and progress text for display.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Velrinia.Application.DownloadAcceleratorManager.Controller;
using Velrinia.Application.DownloadAcceleratorManager.View;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using Microsoft.Win32;

namespace Velrinia.Application.DownloadAcceleratorManager.Model
{
    public class Download
    {
        /// <summary>
        /// Persisted as an int in the "status" value and narrowed back to byte on load; the
        /// "Scheduled" text comes from the scheduled flag, not from this enum.
        /// </summary>
        public enum Status : byte
        {
            Unknown = 0,
            Queued = 1,
            XScheduled = 2,
            Downloading = 3,
            Assembling = 4,
            Paused = 5,
            Failed = 6,
            Completed = 7
        }
        /// <summary>
        /// Binary units (1024-based) used by getFriendlySizeString.
        /// </summary>
        public const double GB = 1024.0 * 1024.0 * 1024.0;
        public const double MB = 1024.0 * 1024.0;
        public const double KB = 1024.0;

        /// <summary>
        /// Subkey whose values map segment id to fromByte; its child key "R" maps the same ids to
        /// received byte counts.
        /// </summary>
        public const string REGISTRY_KEY_NAME_DOWNLOAD_SEGMENTS = "Pts";

         /// <summary>
         /// -1 marks an unknown size: getFriendlySizeString shows "?", getProgressString shows
         /// nothing, and a last segment added while size is -1 gets toByte -2.
         /// </summary>
         public long size = -1;
        public long received = 0;
        public string url, fileName, downloadTo, fileInfo, referer, login, password;
        public string lastError;

        /// <summary>
        /// Sorted by fromByte ascending; each segment's toByte is derived from its neighbours by
        /// addDownloadSegment and removeDownloadSegment.
        /// </summary>
        public ArrayList downloadSegments;
        /// <summary>
        /// Only shown when status is not Downloading, Assembling, Completed, Queued or Failed.
        /// </summary>
        public bool scheduled = false;
        public bool resumeSupported;
        public bool useAuthorization;

        public DateTime addedDateTime;
        public DateTime lastTryDateTime;
        public string lastModifiedDateTime;

        public DownloaderController downloaderController;
        public DownloadProgressForm downloadProgressForm;
        public string userAgent = null;

        public byte[] postData = null;

        public Thread thread;
        /// <summary>
        /// Saved as "tmpFile" only when non-null, and read back by loadRuntimeData.
        /// </summary>
        public string tmpFilePath = null;
        public Status status;

        /// <summary>
        /// Numeric string naming this download's subkey, also used as the ID in error messages.
        /// </summary>
        public string registryKeyName;
        public string cookie;

        //added on download init
        public WebResponse webResponseOnInit = null;

        public bool isSensitiveUrl = false;

        /// <summary>
        /// Without a key name, init reserves a fresh numeric id.
        /// </summary>
        public Download()
        {
            init(null);
        }
        /// <summary>
        /// Used when loading, so an existing key is reused and the id counter is left unchanged.
        /// </summary>
        public Download(string registryKeyName)
        {
            init(registryKeyName);
        }

        /// <summary>
        /// A thread blocked in wait, sleep or join is interrupted before Abort; exceptions from
        /// either call are ignored and the field is always cleared.
        /// </summary>
        public void abortThread()
        {
            if (thread != null)
            {
                try { if ((this.thread.ThreadState & System.Threading.ThreadState.WaitSleepJoin) != 0) this.thread.Interrupt(); }
                catch (Exception) { }
                try { this.thread.Abort(); }
                catch (Exception) { }
                this.thread = null;
            }
        }

       void init(string regKeyName)
        {
            downloadSegments = new ArrayList();
            addedDateTime = DateTime.Now;

            if (regKeyName == null) registryKeyName = assignRegistryKeyName();
            else registryKeyName = regKeyName;
        }

        /// <summary>
        /// Returns -1 when the counter is missing or cannot be cast to int, so the first key
        /// assigned is "0".
        /// </summary>
        public int getCurrentDownloadId()
        {
            try
            {
                return (int)DownloadAcceleratorManager.registryKeyDownloads.GetValue("cDlId", -1);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public void setCurrentDownloadId(int id)
        {
            DownloadAcceleratorManager.registryKeyDownloads.SetValue("cDlId", id);
        }

        /// <summary>
        /// Probes ids above the stored counter until a subkey is absent. Example: counter 4 with
        /// subkeys 5 and 6 present opens 5 and 6, finds 7 missing, stores 7 and returns "7". The
        /// subkey itself is not created here; saveToRegistry does that.
        /// </summary>
        public string assignRegistryKeyName()
        {
            int cDlId = getCurrentDownloadId();
            RegistryKey regKey = null;

            while ((regKey = DownloadAcceleratorManager.registryKeyDownloads.OpenSubKey((++cDlId).ToString(), false)) != null) regKey.Close();
            setCurrentDownloadId(cDlId);

            return cDlId.ToString();
        }

        /// <summary>
        /// Rebuilds segments only when received counts are expected and the temp file still exists;
        /// otherwise the stored segment subtree is deleted so stale ranges are not reused.
        /// </summary>
        private static void loadDownloadSegmentData(RegistryKey downloadRegKey, Download d, bool receivedRegKeyAvail)
        {
            // load the Download Segment list from registry	
            RegistryKey dsKey = downloadRegKey.OpenSubKey(REGISTRY_KEY_NAME_DOWNLOAD_SEGMENTS, true);
            string[] dlIds;

            if (dsKey != null && ((dlIds = dsKey.GetValueNames()) != null))
            {
                if (receivedRegKeyAvail && System.IO.File.Exists(d.tmpFilePath))
                {
                    // CreateSubKey opens or creates "R", so missing received counts default to
                    // "0".
                    RegistryKey receivedRegKey = dsKey.CreateSubKey("R");

                    for (int i = 0; i < dlIds.Length; ++i)
                    {
                        string id = dlIds[i];
                        DownloadSegment ds = new DownloadSegment();
                        ds.fromByte = Int64.Parse((string)dsKey.GetValue(id, "0"));
                        ds.received = Int64.Parse((string)receivedRegKey.GetValue(id, "0"));
                        // addDownloadSegment sorts by fromByte and re-derives neighbour toBytes,
                        // so the registry enumeration order does not matter.
                        d.addDownloadSegment(ds);
                        // Set after adding because addDownloadSegment overwrites id with a
                        // count-based value; the stored id is kept.
                        ds.id = Byte.Parse(id);
                    }

                    receivedRegKey.Close();
                    dsKey.Close();
                }
                else
                {
                    dsKey.Close();
                    downloadRegKey.DeleteSubKeyTree(REGISTRY_KEY_NAME_DOWNLOAD_SEGMENTS);
                }
            }
        }

        /// <summary>
        /// Reads only the persisted descriptive fields; segments and the temp path are left for
        /// loadRuntimeData. Any failure shows a message box and returns null, and a missing key
        /// returns null silently.
        /// </summary>
        public static Download loadFromRegistry(string regKeyName)
        {
            try
            {
                RegistryKey downloadRegKey = DownloadAcceleratorManager.registryKeyDownloads.OpenSubKey(regKeyName, true);
                if (downloadRegKey == null) return null;

                Download d = new Download(regKeyName);
                d.url = (string)downloadRegKey.GetValue("url", null);
                d.fileName = (string)downloadRegKey.GetValue("fileName", null);
                d.downloadTo = (string)downloadRegKey.GetValue("downloadTo", null);
                d.fileInfo = (string)downloadRegKey.GetValue("fileInfo", null);
                d.referer = (string)downloadRegKey.GetValue("referer", null);
                d.login = (string)downloadRegKey.GetValue("login", null);
                d.password = (string)downloadRegKey.GetValue("password", null);
                d.lastError = (string)downloadRegKey.GetValue("lastError", null);

                // Numbers are stored as strings, matching saveToRegistry, and parsed with the
                // fallback used when parsing fails.
                d.size = (long)Velrinia.Tool.Windows.Registry.parseRegStringValue(((string)downloadRegKey.GetValue("size", "-1").ToString()), Velrinia.Tool.Windows.Registry.ParseType.Long, -1);
                d.received = (long)Velrinia.Tool.Windows.Registry.parseRegStringValue(((string)downloadRegKey.GetValue("received", "0").ToString()), Velrinia.Tool.Windows.Registry.ParseType.Long, 0);
                // Booleans are stored as ints through the Registry helper; a missing resume flag
                // defaults to supported.
                d.resumeSupported = Velrinia.Tool.Windows.Registry.intToBool((int)downloadRegKey.GetValue("resumeSupported", 1));
                d.useAuthorization = Velrinia.Tool.Windows.Registry.intToBool((int)downloadRegKey.GetValue("useAuthorization", 0));

                d.addedDateTime = (DateTime)Velrinia.Tool.Windows.Registry.parseRegStringValue(downloadRegKey.GetValue("addedTime", DateTime.Now.ToString()).ToString(), Velrinia.Tool.Windows.Registry.ParseType.DateTime, DateTime.Now);
                d.lastTryDateTime = (DateTime)Velrinia.Tool.Windows.Registry.parseRegStringValue(downloadRegKey.GetValue("lastTried", DateTime.Now.ToString()).ToString(), Velrinia.Tool.Windows.Registry.ParseType.DateTime, DateTime.Now);
                d.lastModifiedDateTime = (string)downloadRegKey.GetValue("lastModified", null);

                // A DWORD comes back as an int, so it is unboxed to int before narrowing to byte
                // and the enum; a missing value means Paused.
                d.status = (Status)(byte)(int)downloadRegKey.GetValue("status", (int)Status.Paused);

                d.cookie = (string)downloadRegKey.GetValue("cookie", null);
                d.userAgent = (string)downloadRegKey.GetValue("userAgent", null);
                d.postData = (byte[])downloadRegKey.GetValue("postData", null);

                downloadRegKey.Close();
                return d;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in loading download. ID: " + regKeyName + "\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Runs once per instance: if segments are already in memory it returns immediately. It
        /// relies on fileName and size already being loaded.
        /// </summary>
        public void loadRuntimeData()
        {
            try
            {
                if (downloadSegments.Count != 0) return;

                RegistryKey downloadRegKey = DownloadAcceleratorManager.registryKeyDownloads.OpenSubKey(this.registryKeyName, true);
                if (downloadRegKey == null) return;

                Download d = this;


                //tmpFolder only used as flag [to denote if need to recalulate received tree structure (since tmp files now with fixed names)]
                object objTmpFolder = downloadRegKey.GetValue("tmpFolder");
                bool recalculateReceivedTree = true;
                if (objTmpFolder == null)
                {
                    d.tmpFilePath = (string)downloadRegKey.GetValue("tmpFile", null);
                }
                else
                {
                    downloadRegKey.DeleteValue("tmpFolder", false);
                    d.tmpFilePath = (string)objTmpFolder + @"\" + d.fileName + ".1";
                    d.received = Downloader.getNextBytePosition(d.tmpFilePath);

                    // The legacy case becomes one segment ending at size - 1, carrying all
                    // received bytes.
                    DownloadSegment ds = new DownloadSegment();
                    ds.toByte = d.size - 1;
                    ds.received = d.received;
                    d.addDownloadSegment(ds);
                    // With false, loadDownloadSegmentData deletes the stored segments, so the
                    // synthetic segment replaces them.
                    recalculateReceivedTree = false;
                }

                loadDownloadSegmentData(downloadRegKey, d, recalculateReceivedTree);


                // The total is recomputed from the loaded segments rather than trusting the stored
                // "received" value.
                d.received = Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu.FileMenuEventHandler.recalculateReceivedBytes(d);

                downloadRegKey.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in loading runtime data for download. ID: " + registryKeyName + "\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Deleting on null keeps a stale value from outliving a cleared field, so loading then
        /// falls back to its default.
        /// </summary>
        public static void setRegistryKeyValue(RegistryKey regKey, string name, object val)
        {
            //if null -> delete key
            if (val == null)
            {
                regKey.DeleteValue(name, false);
                return;
            }
            regKey.SetValue(name, val);
        }

        /// <summary>
        /// CreateSubKey opens or creates the key. Segments are not written here; saveSegments and
        /// saveSegment handle them.
        /// </summary>
        public void saveToRegistry()
        {
            try
            {
                RegistryKey regKey = DownloadAcceleratorManager.registryKeyDownloads.CreateSubKey(registryKeyName);
                if (regKey == null) return;

                setRegistryKeyValue(regKey, "url", url);
                setRegistryKeyValue(regKey, "fileName", fileName);
                setRegistryKeyValue(regKey, "downloadTo", downloadTo);
                setRegistryKeyValue(regKey, "fileInfo", fileInfo);
                setRegistryKeyValue(regKey, "referer", referer);
                setRegistryKeyValue(regKey, "login", login);
                setRegistryKeyValue(regKey, "password", password);
                setRegistryKeyValue(regKey, "lastError", lastError);

                regKey.SetValue("size", size.ToString());
                regKey.SetValue("received", received.ToString());
                regKey.SetValue("resumeSupported", Velrinia.Tool.Windows.Registry.boolToInt(resumeSupported));
                regKey.SetValue("useAuthorization", Velrinia.Tool.Windows.Registry.boolToInt(useAuthorization));

                setRegistryKeyValue(regKey, "addedTime", addedDateTime.ToString());
                setRegistryKeyValue(regKey, "lastTried", lastTryDateTime.ToString());
                setRegistryKeyValue(regKey, "lastModified", lastModifiedDateTime);

                setRegistryKeyValue(regKey, "status", (int)status);

                // A null path leaves any earlier "tmpFile" value in place instead of deleting it.
                if (tmpFilePath != null) regKey.SetValue("tmpFile", tmpFilePath);

                setRegistryKeyValue(regKey, "cookie", cookie);
                setRegistryKeyValue(regKey, "userAgent", userAgent);

                setRegistryKeyValue(regKey, "postData", postData);

                regKey.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in saving download. ID: " + registryKeyName + "\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes only this segment's fromByte; its received count under "R" is left unchanged.
        /// </summary>
        public void saveSegment(DownloadSegment segment)
        {
            RegistryKey regKey = DownloadAcceleratorManager.registryKeyDownloads.CreateSubKey(registryKeyName);
            if (regKey == null) return;

            RegistryKey segKey = regKey.CreateSubKey(REGISTRY_KEY_NAME_DOWNLOAD_SEGMENTS);
            segKey.SetValue(segment.id.ToString(), segment.fromByte.ToString());
            segKey.Close();

            regKey.Close();
        }

        /// <summary>
        /// A segment already in the list is ignored. Otherwise it is inserted before the first
        /// segment with a larger fromByte, and ties go after existing segments. Example: one
        /// segment 0..999 with size 1000, adding fromByte 500 inserts at index 1, trims the first
        /// to 0..499 and gives the new one 500..999.
        /// </summary>
        public void addDownloadSegment(DownloadSegment segment)
        {
            lock (downloadSegments)
            {
                //made a method of each part (fromByte) to be added only once!
                if (downloadSegments.Contains(segment)) return;

                int pos = -1;
                // Assigned before insertion, so ids run from 1 to the list count.
                segment.id = getNextSegmentId();
                for (int i = 0; i < downloadSegments.Count; ++i)
                {
                    DownloadSegment otherSegment = (DownloadSegment)downloadSegments[i];
                    if (segment.fromByte < otherSegment.fromByte)
                    {
                        downloadSegments.Insert(i, segment);
                        pos = i;
                        break;
                    }
                }
                if (pos == -1)
                {
                    downloadSegments.Add(segment);
                    pos = downloadSegments.Count - 1;
                }

                // The predecessor now ends just before the new segment, which keeps ranges
                // contiguous.
                if (pos > 0) ((DownloadSegment)downloadSegments[pos - 1]).toByte = segment.fromByte - 1;
  
                if (pos + 1 == downloadSegments.Count)
                    segment.toByte = size - 1;
                else
                    segment.toByte = ((DownloadSegment)downloadSegments[pos + 1]).fromByte - 1;

                // Runs inside the lock, after toByte is final.
                Velrinia.Application.DownloadAcceleratorManager.View.SegmentProgressBar.initStartPositionPixForSegmentProgressBar(segment, this);

            }
        }
        /// <summary>
        /// Count + 1 cast to byte, so with 255 segments the result wraps to 0.
        /// </summary>
        public byte getNextSegmentId()
        {
            lock (downloadSegments)
            {
                return (byte)(downloadSegments.Count + 1);
            }
        }

        /// <summary>
        /// Returns null for the last segment or one not in the list.
        /// </summary>
        public DownloadSegment getNextDownloadSegment(DownloadSegment ds)
        {
            lock (downloadSegments)
            {
                int index = downloadSegments.IndexOf(ds);
                return (index > -1 && index < downloadSegments.Count - 1) ? (DownloadSegment)downloadSegments[index + 1] : null;
            }
        }

        /// <summary>
        /// Returns null for the first segment or one not in the list.
        /// </summary>
        public DownloadSegment getPreviousDownloadSegment(DownloadSegment ds)
        {
            lock (downloadSegments)
            {
                int index = downloadSegments.IndexOf(ds);
                return (index > 0) ? (DownloadSegment)downloadSegments[index - 1] : null;
            }
        }

        /// <summary>
        /// Rewrites the whole segment subtree so removed or renumbered ids leave no leftovers.
        /// </summary>
        public void saveSegments()
        {
            lock (downloadSegments)
            {
                RegistryKey regKey = DownloadAcceleratorManager.registryKeyDownloads.CreateSubKey(registryKeyName);
                if (regKey == null) return;

                // unload the DownloadSegmentlist from registry				
                try { regKey.DeleteSubKeyTree(REGISTRY_KEY_NAME_DOWNLOAD_SEGMENTS); }
                catch (ArgumentException) { }

                RegistryKey dlSegmentsKey = regKey.CreateSubKey(REGISTRY_KEY_NAME_DOWNLOAD_SEGMENTS);
                RegistryKey receivedKey = dlSegmentsKey.CreateSubKey("R");
                foreach (DownloadSegment ds in downloadSegments)
                {
                    dlSegmentsKey.SetValue(ds.id.ToString(), ds.fromByte.ToString());
                    receivedKey.SetValue(ds.id.ToString(), ds.received.ToString());
                }
                receivedKey.Close();

                dlSegmentsKey.Close();
                regKey.Close();
            }
        }

        /// <summary>
        /// The predecessor takes over the removed range; if there is none, the next segment's start
        /// moves back instead. Higher ids are then decremented so ids stay 1..n and
        /// getNextSegmentId stays unique. Example: removing id 2 from 1,2,3 turns 3 into 2. The
        /// lock is re-entered by the helpers and saveSegments on the same thread, which Monitor
        /// allows.
        /// </summary>
        public void removeDownloadSegment(DownloadSegment ds)
        {
            lock (downloadSegments)
            {
                DownloadSegment prevDS = getPreviousDownloadSegment(ds);
                DownloadSegment nextDS = getNextDownloadSegment(ds);
                if (prevDS != null) prevDS.toByte = ds.toByte;
                if (prevDS == null && nextDS != null) nextDS.fromByte = ds.fromByte;
                downloadSegments.Remove(ds);

                for (int i = 0; i < downloadSegments.Count; ++i)
                {
                    DownloadSegment d = (DownloadSegment)downloadSegments[i];
                    if (d.id > ds.id) --d.id;
                }
                saveSegments();
            }
        }

        /// <summary>
        /// Downloading shows as "Connecting" until the controller reports connections. Queued,
        /// Completed, Failed and Assembling take precedence over the scheduled flag, and Unknown or
        /// XScheduled without that flag show "?".
        /// </summary>
        public string getStatusString()
        {
            if (status == Status.Downloading)
            {
                if (this.downloaderController == null || !this.downloaderController.hasConnections())
                    return "Connecting";
                return "Downloading";
            }
            if (status == Status.Assembling) return "Moving...";
            if (status == Status.Completed) return "Completed";
            if (status == Status.Queued) return "Queued";
            if (status == Status.Failed) return "Failed";
            if (scheduled) return "Scheduled";
            if (status == Status.Paused) return "Paused";

            return "?";
        }

        /// <summary>
        /// Resets progress for a restart from zero: deletes the temp file and stored segments,
        /// empties the in-memory list and closes any pending init response.
        /// </summary>
        public void loadRestartStates()
        {
            received = 0;
            lastError = null;
            lastModifiedDateTime = null;

            size = -1;

            removeDownloadSegments();
            downloadSegments.Clear();

            clearWebResponseOnInit();
        }

        /// <summary>
        /// Errors from Close are ignored, and the field is always cleared.
        /// </summary>
        public void clearWebResponseOnInit()
        {
            if (webResponseOnInit != null)
            {
                try { webResponseOnInit.Close(); }
                catch { }
                webResponseOnInit = null;
            }
        }

        /// <summary>
        /// Deletes the whole download subkey; failures, such as a missing key, are ignored.
        /// </summary>
        public void removeFromRegistry()
        {
            try
            {
                DownloadAcceleratorManager.registryKeyDownloads.DeleteSubKeyTree(registryKeyName);
            }
            catch { }
        }
        public void removeDownloadSegments()
        {
            removeDownloadSegmentFiles();
            removeDownloadSegmentRegistryEntries();
        }
        /// <summary>
        /// File.Exists returns false for a null path, so a download without a temp file is a no-op
        /// here.
        /// </summary>
        protected void removeDownloadSegmentFiles()
        {
            if (System.IO.File.Exists(tmpFilePath)) System.IO.File.Delete(tmpFilePath);
        }
        /// <summary>
        /// Opens the key writable; if the download key is missing, nothing is done.
        /// </summary>
        public void removeDownloadSegmentRegistryEntries()
        {
            RegistryKey downloadRegKey = DownloadAcceleratorManager.registryKeyDownloads.OpenSubKey(registryKeyName, true);
            if (downloadRegKey == null) return;

            try
            {
                downloadRegKey.DeleteSubKeyTree(REGISTRY_KEY_NAME_DOWNLOAD_SEGMENTS);
            }
            catch { }
            downloadRegKey.Close();
        }

        /// <summary>
        /// Comparisons are strict, so exactly 1024 gives "1024 Bytes" while 1536 gives "1.5 KB".
        /// Values are rounded to three decimals, and only -1 gives "?".
        /// </summary>
        public static string getFriendlySizeString(long bytes)
        {
            if (bytes > GB) return Math.Round((bytes / GB), 3).ToString() + " GB";
            else if (bytes > MB) return Math.Round((bytes / MB), 3).ToString() + " MB";
            else if (bytes > KB) return Math.Round((bytes / KB), 3).ToString() + " KB";
            else if (bytes != -1) return bytes.ToString() + " Bytes";
            else return "?";
        }

        public string getSizeString()
        {
            return getFriendlySizeString(size);
        }

        public string getReceivedString()
        {
            // Nothing received yet shows as blank rather than "0 Bytes".
            if (received == 0) return "";
            return getFriendlySizeString(received);
        }

        public string getProgressString()
        {
            if (size <= 0) return "";
            // Rounds the ratio to five places before scaling. Example: 1 of 3 bytes gives 0.33333,
            // shown as 33.333%.
            return (Math.Round((double)received / (double)size, 5) * 100).ToString() + "%";
            
        }

        public string getAddedDateTimeString()
        {
            return addedDateTime.ToString();
        }

        public string getLastTryDateTimeString()
        {
            // A last-try time earlier than the added time, as with the default value on a
            // never-tried download, shows blank.
            if (lastTryDateTime.CompareTo(addedDateTime) >= 0) return lastTryDateTime.ToString();
            return "";
        }
    }

}
