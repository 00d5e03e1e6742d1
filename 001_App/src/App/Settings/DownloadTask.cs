/*
 * Stores one download job as values under a numbered subkey of MainForm2.AppSettingsKey, and
 * tracks its byte ranges as a list of DownloadProgress segments. A new task takes its subkey name
 * from NextKeyName. Load reads the scalar values back, and Run then rebuilds the segment list,
 * either from the stored segment subkey or, when an older directory value is present, from the
 * length of the existing file. Save writes the scalar values, while SaveSegments and SaveSegment
 * write segment offsets. Reset and Cleanup remove the file and the segment subtree. The Segments
 * list is also the lock object for every segment method.
 */
namespace App.Settings {
    using System;
    using System.IO;
    using System.Net;
    using System.Threading;
    using System.Windows.Forms;
    using System.Collections;
    using Microsoft.Win32;

    public partial class DownloadTask {
        /// <summary>
        /// Binary units, 2^30, 2^20 and 2^10 bytes, which are the same thresholds FormatBytes
        /// writes out as literals.
        /// </summary>
        public const double GigabyteUnit = 1073741824.0;
        public const double MegabyteUnit = 1048576.0;
        public const double KilobyteUnit = 1024.0;
        public const string PointsSuffix = "Pts";
        public string Url;
        public string Referrer;
        public string Cookie;
        public string UserAgent;
        public string Proxy;
        public string Mirror;
        public string Signature;
        public string Title;
        /// <summary>
        /// Holds DownloadProgress items kept sorted by ReceivedBytes, which acts as each segment's
        /// start offset, while the segment's TotalBytes acts as its inclusive end offset. The list
        /// object itself is what the segment methods lock on.
        /// </summary>
        public ArrayList Segments;
        /// <summary>
        /// -1 means the size is unknown. FormatBytes gives -1 its own text, and GetProgressText
        /// treats any value of 0 or less as having no percentage.
        /// </summary>
        public long TotalBytes = -1L;
        public long DownloadedBytes = 0L;
        public bool IsResumable;
        public bool IsVerified;
        /// <summary>
        /// Save does not write this flag, so it lives only in memory. GetStatusText reads it.
        /// </summary>
        public bool IsScheduled = false;
        public DateTime CreatedAt;
        public DateTime ModifiedAt;
        public string Comment;
        public DownloadWorker Checkpoint;
        public ControlLayout Queue;
        public DownloadTask.TaskState State;
        public byte[] Data = null;
        public Thread Worker = null;
        /// <summary>
        /// Name of this task's subkey under AppSettingsKey. Save, Run and the segment methods all
        /// open the subkey by this name.
        /// </summary>
        public string StorageKey;
        public string Identifier;
        public string Hash = null;
        public string FilePath = null;
        public WebResponse Response = null;
        public bool IsClosed = false;

        /// <summary>
        /// Passing null makes Initialize allocate a fresh numeric key.
        /// </summary>
        public DownloadTask() => this.Initialize(null);

        /// <summary>
        /// An existing key is reused as given, which is how Load binds a task to its stored subkey.
        /// </summary>
        public DownloadTask(string key) => this.Initialize(key);

        public void Stop() {
            if (Worker != null) {
                try {
                    // Only a thread blocked in sleep, wait or join can be interrupted, so other
                    // states skip the interrupt. Any failure here is ignored so that the second
                    // step still runs.
                    if ((Worker.ThreadState & ThreadState.WaitSleepJoin) != 0) {
                        Worker.Interrupt();
                    }
                } catch (Exception) { }
                try {
                    ActionHandler.ControlThread(Worker, 300, 281);
                } catch (Exception) { }
                // The reference is cleared even if both steps failed, so a later Stop call does
                // nothing.
                Worker = null;
            }
        }

        void Initialize(string key) {
            Segments = new ArrayList();
            // Stamps the creation time for new tasks; for loaded tasks Load's object initializer
            // overwrites it right after the constructor runs.
            CreatedAt = RegistrySnapshot.GetCurrentTime(663, 686);
            if (key == null) {
                StorageKey = NextKeyName();
            } else {
                StorageKey = key;
            }
        }

        public int ReadIndex() {
            try {
                // A missing value returns -1. A value of any other registry type makes the int
                // cast throw, and that also yields -1.
                return (int)MainForm2.AppSettingsKey.GetValue(FlatStyler.DecodeString(1343915729, 7), -1);
            } catch (Exception) {
                return -1;
            }
        }

        public void SaveIndex(int index) => MainForm2.AppSettingsKey.SetValue(FlatStyler.DecodeString(1343915732, 2), index);

        /// <summary>
        /// Walks upward from the stored index until it finds a number with no subkey, saves that
        /// number and returns it. For example, with 4 stored and subkeys 5 and 6 present, it
        /// returns "7". With nothing stored, the first probe is 0.
        /// </summary>
        public string NextKeyName() {
            int index = ReadIndex();
            RegistryKey existing = null;
            while ((existing = MainForm2.AppSettingsKey.OpenSubKey((++index).ToString(), false)) != null) {
                existing.Close();
            }
            SaveIndex(index);
            return index.ToString();
        }

        /// <summary>
        /// Rebuilds segments from the start-offset subkey. Each value name is a segment number and
        /// each value is a decimal string, with skipped-byte counts held in a nested subkey under
        /// the same names.
        /// </summary>
        static void LoadSegments(RegistryKey parentKey, DownloadTask task, bool keepSegments) {
            var startKey = parentKey.OpenSubKey(IconHelper.DecodeStringA(523396082, 5), true);
            string[] names;
            if (startKey != null) {
                names = startKey.GetValueNames();
            } else {
                names = null;
            }
            // A missing segment subkey leaves the list untouched.
            if (names != null) {
                // Stored offsets are only trusted when the caller allows it and the partial file
                // still exists. Otherwise the stored segments are discarded.
                if (keepSegments && File.Exists(task.FilePath)) {
                    var skippedKey = startKey.CreateSubKey(SettingsPanel.DecodeString(459481656, 7));
                    for (int index = 0; index < names.Length; index++) {
                        var name = names[index];
                        var segment = new DownloadProgress();
                        segment.ReceivedBytes = long.Parse((string)startKey.GetValue(name, FlatStyler.DecodeString(1343917142, 7)));
                        segment.SkippedBytes = long.Parse((string)skippedKey.GetValue(name, FlatStyler.DecodeString(1343917143, 6)));
                        // AddSegment assigns a running number and links the neighbouring end
                        // offsets. The next line then puts back the stored number, so numbering
                        // survives a reload even though it is not the sort key.
                        task.AddSegment(segment);
                        // Throws if a value name is not a number from 0 to 255. long.Parse above
                        // throws on malformed values in the same way, and both exceptions reach
                        // Run's catch.
                        segment.Priority = byte.Parse(name);
                    }
                    skippedKey.Close();
                    startKey.Close();
                } else {
                    startKey.Close();
                    // Removes the whole segment subtree, including the skipped-byte subkey, so
                    // stale offsets cannot be read later.
                    parentKey.DeleteSubKeyTree(IconHelper.DecodeStringA(523396085, 2));
                }
            }
        }

        /// <summary>
        /// This returns null when the key is missing or any value fails to read or convert. A
        /// missing state value defaults to 5 (Paused), and a missing resumable flag defaults to
        /// true.
        /// </summary>
        public static DownloadTask Load(string key) {
            try {
                var taskKey = MainForm2.AppSettingsKey.OpenSubKey(key, true);
                if (taskKey != null) {
                    // Constructing with the key avoids allocating a new counter value. Each
                    // initializer entry runs after the constructor, so stored values replace
                    // Initialize's defaults.
                    var task = new DownloadTask(key) {
                        Url = (string)taskKey.GetValue(FontHelper.ColumnWidthSetter.DecodeString(703787074, 0), null),
                        Referrer = (string)taskKey.GetValue(CategoryController.DecodeString(1952356514, 6), null),
                        Cookie = (string)taskKey.GetValue(EditorForm.GetText(1575954516, 7), null),
                        UserAgent = (string)taskKey.GetValue(FlatStyler.DecodeString(1343915308, 2), null),
                        Proxy = (string)taskKey.GetValue(MessageDialog.DecryptString(299652628, 1), null),
                        Mirror = (string)taskKey.GetValue(MenuController.GetPooledString(1057610122, 3), null),
                        Signature = (string)taskKey.GetValue(IconHelper.DecodeStringB(604084808, 3), null),
                        Title = (string)taskKey.GetValue(AboutForm.DecodeString(2059393216, 7), null),
                        TotalBytes = (long)Helpers.ReadValue(ItemListPanel.ToText(taskKey.GetValue(IconHelper.DecodeStringA(523398415, 3),
                        FlatStyler.DecodeString(1343915324, 7)), 111, 2), Helpers.ResolveMode.Primary, (object)(-1)),
                        DownloadedBytes = (long)Helpers.ReadValue(ItemListPanel.ToText(taskKey.GetValue(FlatStyler.DecodeString(1343915321, 7),
                        FlatStyler.DecodeString(1343917139, 2)), 581, 552), Helpers.ResolveMode.Primary, (object)0),
                        IsResumable = Helpers.IsNonZero((int)taskKey.GetValue(IconHelper.DecodeStringA(523398415, 4), 1)),
                        IsVerified = Helpers.IsNonZero((int)taskKey.GetValue(IconHelper.DecodeStringB(604084812, 8), 0)),
                        CreatedAt = (DateTime)Helpers.ReadValue(ItemListPanel.ToText(taskKey.GetValue(MessageDialog.DecryptString(299652632, 3),
                        RegistrySnapshot.GetCurrentTime(961, 1016).ToString()), 875, 774), Helpers.ResolveMode.Fallback, (object)RegistrySnapshot.GetCurrentTime(119, 78)),
                        ModifiedAt = (DateTime)Helpers.ReadValue(ItemListPanel.ToText(taskKey.GetValue(CategoryController.DecodeString(1952356564, 7),
                        RegistrySnapshot.GetCurrentTime(927, 934).ToString()), 865, 780), Helpers.ResolveMode.Fallback, (object)DateTime.Now),
                        Comment = (string)taskKey.GetValue(IconHelper.DecodeStringA(523398629, 0), null),
                        State = (DownloadTask.TaskState)(byte)(int)taskKey.GetValue(SettingsPanel.DecodeString(459481517, 4), 5),
                        Identifier = (string)taskKey.GetValue(SettingsPanel.DecodeString(459481505, 7), null),
                        Hash = (string)taskKey.GetValue(FontHelper.ColumnWidthSetter.DecodeString(703787097, 1), null),
                        Data = (byte[])taskKey.GetValue(CategoryController.DecodeString(1952356570, 5), null),
                    };
                    // The key is only closed on success. If a read throws, the catch returns null
                    // and the key is not explicitly closed.
                    taskKey.Close();
                    return task;
                }
            } catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Restores segments only when the list is empty, so a second call on an already populated
        /// task does nothing.
        /// </summary>
        public void Run() {
            try {
                if (Segments.Count == 0) {
                    var taskKey = MainForm2.AppSettingsKey.OpenSubKey(StorageKey, true);
                    if (taskKey != null) {
                        // An older directory value takes a different path: the stored segments are
                        // replaced by one segment spanning the whole file.
                        object oldDirectory = taskKey.GetValue(AboutForm.DecodeString(2059391597, 3));
                        bool keepSegments = true;
                        // Normal case: the stored full path is used and the stored segments are
                        // kept if the file exists.
                        if (oldDirectory == null) {
                            this.FilePath = (string)taskKey.GetValue(IconHelper.DecodeStringA(523398644, 0), null);
                        } else {
                            // The old value is deleted first, so the next Run takes the normal
                            // path, provided Save later writes FilePath.
                            taskKey.DeleteValue(AboutForm.DecodeString(2059391596, 2), false);
                            // The path is built by concatenating the old directory value, a fixed
                            // separator, Referrer and a fixed suffix.
                            this.FilePath = (string)oldDirectory + MessageDialog.DecryptString(299653526, 8)
                                     + Referrer + SettingsPanel.DecodeString(459482717, 2);
                            // Bytes already on disk count as downloaded; the single segment below
                            // records them as skipped.
                            DownloadedBytes = FileDownloader.GetFileLength(this.FilePath);

                            // The end offset set here is reassigned by AddSegment. As the only and
                            // therefore last segment it gets TotalBytes - 1 there too.
                            var segment = new DownloadProgress {
                                TotalBytes = TotalBytes - 1L
                            };

                            segment.SkippedBytes = DownloadedBytes;

                            AddSegment(segment);

                            // Prevents LoadSegments from merging stored offsets on top of the
                            // segment just built; instead that subtree is deleted.
                            keepSegments = false;
                        }

                        LoadSegments(taskKey, this, keepSegments);

                        // Recomputes the downloaded total from the segments now loaded, replacing
                        // the file-length figure set above.
                        DownloadedBytes = MessageBoxHelper.ComputeDownloadedBytes(this);

                        taskKey.Close();
                    }
                }
            } catch (Exception error) {
                // Any failure, including parse errors from LoadSegments, is shown to the user with
                // the task key, message and stack trace instead of being rethrown.
                MessageBox.Show(EditorForm.GetText(1575954503, 7) + this.StorageKey + SettingsPanel.DecodeString(459481645, 6)
                                + error.Message + MenuController.GetPooledString(1057607797, 8) + error.StackTrace);
            }
        }

        /// <summary>
        /// Null deletes the value rather than writing it, so a field cleared in memory does not
        /// leave an old value behind. Passing false means a missing value is not an error.
        /// </summary>
        public static void WriteRegistryValue(RegistryKey key, string name, object value) {
            if (value != null) {
                key.SetValue(name, value);
            } else {
                key.DeleteValue(name, false);
            }
        }

        /// <summary>
        /// Writes only the scalar fields. Segment offsets are written separately by SaveSegments or
        /// SaveSegment.
        /// </summary>
        public void Save() {
            try {
                RegistryKey taskKey;
                // CreateSubKey opens the key if it exists, so a save overwrites earlier values in
                // place.
                if ((taskKey = MainForm2.AppSettingsKey.CreateSubKey(this.StorageKey)) != null) {
                    WriteRegistryValue(taskKey, FontHelper.ColumnWidthSetter.DecodeString(703787076, 6), Url);
                    WriteRegistryValue(taskKey, CategoryController.DecodeString(1952356512, 4), Referrer);
                    WriteRegistryValue(taskKey, EditorForm.GetText(1575954512, 3), Cookie);
                    WriteRegistryValue(taskKey, FlatStyler.DecodeString(1343915305, 7), UserAgent);
                    WriteRegistryValue(taskKey, MessageDialog.DecryptString(299652628, 1), Proxy);
                    WriteRegistryValue(taskKey, MenuController.GetPooledString(1057610124, 5), Mirror);
                    WriteRegistryValue(taskKey, IconHelper.DecodeStringB(604084812, 7), Signature);
                    WriteRegistryValue(taskKey, AboutForm.DecodeString(2059393219, 4), Title);
                    // Sizes are stored as strings and read back through Helpers.ReadValue, with -1
                    // and 0 as the fallbacks.
                    taskKey.SetValue(IconHelper.DecodeStringA(523398411, 7), TotalBytes.ToString());
                    taskKey.SetValue(FlatStyler.DecodeString(1343915321, 7), DownloadedBytes.ToString());
                    // Flags are stored as integers, because Load reads them with an int cast and
                    // Helpers.IsNonZero.
                    taskKey.SetValue(IconHelper.DecodeStringA(523398409, 2), Helpers.BoolToInt(IsResumable));
                    taskKey.SetValue(IconHelper.DecodeStringB(604084801, 5), Helpers.BoolToInt(IsVerified));
                    // DateTime.ToString uses the current culture's format, which Load must be able
                    // to parse back.
                    WriteRegistryValue(taskKey, MessageDialog.DecryptString(299652636, 7), CreatedAt.ToString());
                    WriteRegistryValue(taskKey, CategoryController.DecodeString(1952356566, 5), ModifiedAt.ToString());
                    WriteRegistryValue(taskKey, IconHelper.DecodeStringA(523398628, 1), Comment);
                    // Widened to int to match Load's (byte)(int) cast, so values 0 to 7
                    // round-trip.
                    WriteRegistryValue(taskKey, SettingsPanel.DecodeString(459481519, 6), (int)(byte)State);
                    // Unlike the other fields, a null path is not deleted, so any previously
                    // stored path stays in the registry.
                    if (FilePath != null) {
                        taskKey.SetValue(IconHelper.DecodeStringA(523398640, 4), FilePath);
                    }
                    WriteRegistryValue(taskKey, SettingsPanel.DecodeString(459481510, 0), Identifier);
                    WriteRegistryValue(taskKey, FontHelper.ColumnWidthSetter.DecodeString(703787097, 1), Hash);
                    WriteRegistryValue(taskKey, CategoryController.DecodeString(1952356571, 4), Data);
                    taskKey.Close();
                }
            } catch (Exception error) {
                MessageBox.Show(SettingsPanel.DecodeString(459482707, 3) + StorageKey + SettingsPanel.DecodeString(459481647, 4)
                                + error.Message + MenuController.GetPooledString(1057607807, 2) + error.StackTrace);
            }
        }

        /// <summary>
        /// Writes only the start offset of one segment under its number. The skipped count and the
        /// other segments are left as they are, and no lock is taken.
        /// </summary>
        public void SaveSegment(DownloadProgress segment) {
            RegistryKey taskKey;
            if ((taskKey = MainForm2.AppSettingsKey.CreateSubKey(this.StorageKey)) != null) {
                var startKey = taskKey.CreateSubKey(IconHelper.DecodeStringA(523396087, 0));

                startKey.SetValue(segment.Priority.ToString(), segment.ReceivedBytes.ToString());
                startKey.Close();
                taskKey.Close();
            }
        }

        /// <summary>
        /// Inserts a segment in start-offset order and rewires end offsets so the ranges stay
        /// contiguous. For example, with a total of 1000 and one segment starting at 0 (end 999),
        /// adding a start of 500 puts it at index 1, sets the first segment's end to 499 and the
        /// new one's to 999.
        /// </summary>
        public void AddSegment(DownloadProgress segment) {
            Monitor.Enter(Segments);
            try {
                // A segment already in the list is ignored, so its number and offsets are not
                // changed.
                if (Segments.Contains(segment)) {
                    return;
                }
                var index = -1;
                // The number is count + 1 taken before insertion, so the first segment gets 1.
                // Monitor is reentrant, so the nested lock inside GetSegmentCount does not block.
                segment.Priority = this.GetSegmentCount();
                // Uses strict less-than, so a segment with the same start as an existing one goes
                // after it.
                for (var position = 0; position < Segments.Count; position++) {
                    if (segment.ReceivedBytes < ((DownloadProgress)Segments[position]).ReceivedBytes) {
                        Segments.Insert(position, segment);
                        index = position;
                        break;
                    }
                }
                if (index == -1) {
                    Segments.Add(segment);
                    index = Segments.Count - 1;
                }
                // The previous segment now ends just before the new start.
                if (index > 0) {
                    ((DownloadProgress)Segments[index - 1]).TotalBytes = segment.ReceivedBytes - 1L;
                }
                // The last segment runs to the task's final byte; otherwise it ends just before
                // the next segment's start.
                if (index + 1 == Segments.Count) {
                    segment.TotalBytes = TotalBytes - 1L;
                } else {
                    segment.TotalBytes = ((DownloadProgress)Segments[index + 1]).ReceivedBytes - 1L;
                }
                ProgressBar2.ComputeSegmentWidth(segment, this);
            } finally {
                Monitor.Exit(Segments);
            }
        }

        /// <summary>
        /// Returns the number the next added segment would get. The byte cast means that with 255
        /// segments the result wraps to 0.
        /// </summary>
        public byte GetSegmentCount() {
            Monitor.Enter(Segments);
            try {
                return (byte)(Segments.Count + 1);
            } finally {
                Monitor.Exit(Segments);
            }
        }

        /// <summary>
        /// Returns null when the segment is absent or is the last one.
        /// </summary>
        public DownloadProgress GetNextSegment(DownloadProgress segment) {
            Monitor.Enter(Segments);
            try {
                DownloadProgress next;
                int index = Segments.IndexOf(segment);
                if (index <= -1 || index >= Segments.Count - 1) {
                    next = null;
                } else {
                    next = (DownloadProgress)Segments[index + 1];
                }
                return next;
            } finally {
                Monitor.Exit(Segments);
            }
        }

        /// <summary>
        /// Returns null when the segment is first, or when IndexOf gives -1 because it is absent.
        /// </summary>
        public DownloadProgress GetPreviousSegment(DownloadProgress segment) {
            Monitor.Enter(Segments);
            try {
                int index = Segments.IndexOf(segment);
                DownloadProgress previous;
                if (index > 0) {
                    previous = (DownloadProgress)Segments[index - 1];
                } else {
                    previous = null;
                }
                return previous;
            } finally {
                Monitor.Exit(Segments);
            }
        }

        /// <summary>
        /// Rewrites the full segment subtree from the list, so segments removed in memory also
        /// vanish from the registry.
        /// </summary>
        public void SaveSegments() {
            Monitor.Enter(Segments);
            try {
                var taskKey = MainForm2.AppSettingsKey.CreateSubKey(StorageKey);
                if (taskKey != null) {
                    taskKey.DeleteSubKeyTree(IconHelper.DecodeStringA(523396083, 4));
                    var startKey = taskKey.CreateSubKey(IconHelper.DecodeStringA(523396081, 6));
                    var skippedKey = startKey.CreateSubKey(SettingsPanel.DecodeString(459481657, 6));
                    // Both subkeys use the segment number as the value name; LoadSegments relies
                    // on that when pairing start and skipped counts.
                    foreach (DownloadProgress segment in Segments) {
                        startKey.SetValue(segment.Priority.ToString(), segment.ReceivedBytes.ToString());
                        skippedKey.SetValue(segment.Priority.ToString(), segment.SkippedBytes.ToString());
                    }
                    skippedKey.Close();
                    startKey.Close();
                    taskKey.Close();
                }
            } finally {
                Monitor.Exit(Segments);
            }
        }

        /// <summary>
        /// Takes the segment out of the list and gives its range to a neighbour. The previous
        /// segment, if any, extends its end to the removed segment's end. Otherwise the next
        /// segment moves its start back to the removed start.
        /// </summary>
        public void InsertSegment(DownloadProgress segment) {
            Monitor.Enter(Segments);
            try {
                var previous = GetPreviousSegment(segment);
                var next = GetNextSegment(segment);
                if (previous != null) {
                    previous.TotalBytes = segment.TotalBytes;
                } else if (next != null) {
                    next.ReceivedBytes = segment.ReceivedBytes;
                }
                // Neighbours are found before the removal because GetPreviousSegment and
                // GetNextSegment need the segment to still be in the list.
                Segments.Remove(segment);
                int index;
                DownloadProgress other;
                // Closes the gap in numbering: removing number 2 from 1, 2, 3 leaves 1, 2.
                for (index = 0; index < Segments.Count; index++) {
                    other = (DownloadProgress)Segments[index];
                    if (other.Priority > segment.Priority) {
                        other.Priority--;
                    }
                }
                // Persists at once, and runs inside the same reentrant lock.
                SaveSegments();
            } finally {
                Monitor.Exit(Segments);
            }
        }

        /// <summary>
        /// The order of checks matters. IsScheduled is consulted only after Downloading, Assembling,
        /// Completed, Queued and Failed, so it changes the text only for Stopped, Connecting and
        /// Paused.
        /// </summary>
        public string GetStatusText() {
            if (State == DownloadTask.TaskState.Downloading) {
                // While downloading, the text depends on whether the checkpoint reports any item
                // ready; with no checkpoint the plain downloading text is used.
                if (Checkpoint != null) {
                    if (Checkpoint.AnyItemReady()) {
                        return MenuController.GetPooledString(1057610164, 5);
                    }
                }
                return FlatStyler.DecodeString(1343915277, 6);
            }
            if (State == DownloadTask.TaskState.Assembling) {
                return FontHelper.ColumnWidthSetter.DecodeString(703787094, 2);
            }
            if (State == DownloadTask.TaskState.Completed) {
                return MenuController.GetPooledString(1057610144, 7);
            }
            if (State == DownloadTask.TaskState.Queued) {
                return FontHelper.ColumnWidthSetter.DecodeString(703787044, 4);
            }
            if (State == DownloadTask.TaskState.Failed) {
                return MenuController.GetPooledString(1057610157, 6);
            }
            if (IsScheduled) {
                return FlatStyler.DecodeString(1343915278, 8);
            }
            if (State == DownloadTask.TaskState.Paused) {
                return IconHelper.DecodeStringA(523398651, 5);
            }
            // Reached for Stopped and Connecting when not scheduled.
            return MenuController.GetPooledString(1057608394, 3);
        }

        /// <summary>
        /// Clears size and descriptive fields, then deletes the file and the stored segment subtree
        /// before emptying the list. FilePath is kept, which Cleanup needs, and Segments is not
        /// locked here.
        /// </summary>
        public void Reset() {
            DownloadedBytes = 0L;
            Title = null;
            Comment = null;
            TotalBytes = -1L;
            this.Cleanup();
            Segments.Clear();
            this.CloseResponse();
        }

        /// <summary>
        /// Close errors are ignored and the reference is cleared, so repeated calls are harmless.
        /// </summary>
        public void CloseResponse() {
            if (Response != null) {
                try {
                    Response.Close();
                } catch { }
                Response = null;
            }
        }

        public void DeleteTempFile() {
            try {
                // Deletes this task's entire subkey, values and segments included. Failures such
                // as a missing key are ignored.
                MainForm2.AppSettingsKey.DeleteSubKeyTree(this.StorageKey);
            } catch { }
        }

        /// <summary>
        /// Deletes the file before the segment subtree. An exception from File.Delete reaches the
        /// caller before the registry step runs.
        /// </summary>
        public void Cleanup() {
            this.DeleteFileIfExists();
            this.DeleteRegistryKey();
        }

        protected void DeleteFileIfExists() {
            // File.Exists returns false for a null path, so a task with no file skips the delete.
            if (File.Exists(this.FilePath)) {
                File.Delete(this.FilePath);
            }
        }

        /// <summary>
        /// Removes only the segment subtree and leaves the task's scalar values in place. A failed
        /// delete is ignored, but the key is still closed.
        /// </summary>
        public void DeleteRegistryKey() {
            RegistryKey taskKey;
            if ((taskKey = MainForm2.AppSettingsKey.OpenSubKey(this.StorageKey, true)) != null) {
                try {
                    taskKey.DeleteSubKeyTree(IconHelper.DecodeStringA(523396083, 4));
                } catch { }
                taskKey.Close();
            }
        }

        /// <summary>
        /// Picks the largest unit the size strictly exceeds and rounds to three decimals. For
        /// example, 1536 gives 1.5 with the kilobyte suffix, while exactly 1024 falls through to
        /// the plain byte branch.
        /// </summary>
        public static string FormatBytes(long size) {
            if (size > 1073741824.0) {
                return Math.Round(size / 1073741824.0, 3) + MessageDialog.DecryptString(299652619, 4);
            } else if (size > 1048576.0) {
                return Math.Round(size / 1048576.0, 3) + FlatStyler.DecodeString(1343915281, 3);
            } else if (size > 1024.0) {
                return Math.Round(size / 1024.0, 3) + EditorForm.GetText(1575954449, 2);
            } else if (size != -1) {
                return size + IconHelper.DecodeStringB(604084845, 4);
            } else {
                // -1, the unknown-size marker, gets its own text.
                return MenuController.GetPooledString(1057608395, 2);
            }
        }

        public string GetTotalSizeText() => FormatBytes(TotalBytes);

        public string GetDownloadedSizeText() {
            // Zero gets a fixed text instead of a formatted byte count.
            if (DownloadedBytes == 0L) {
                return MessageDialog.DecryptString(299653654, 1);
            }
            return FormatBytes(DownloadedBytes);
        }

        public string GetProgressText() {
            // Unknown (-1) or zero sizes get a fixed text, which also avoids dividing by zero.
            if (TotalBytes <= 0L) {
                return MessageDialog.DecryptString(299653649, 6);
            }

            // The ratio is rounded to five decimals before scaling, so the percentage keeps at
            // most three. For example, 1234 of 5000 is 0.2468, which gives 24.68.
            double percent = Math.Round((double)DownloadedBytes / TotalBytes, 5) * 100;
            string text = percent + IconHelper.DecodeStringA(523398595, 4);
            return text;
        }

        public string GetCreatedAtText() => CreatedAt.ToString();

        public string GetModifiedAtText() {
            // A new task's ModifiedAt stays at DateTime's default minimum, which is earlier than
            // CreatedAt, so it shows the placeholder text until a real time is set.
            if (ModifiedAt.CompareTo(CreatedAt) >= 0) {
                return ModifiedAt.ToString();
            }else {
                return MessageDialog.DecryptString(299653650, 5);
            }
        }

        /// <summary>
        /// Save and Load store these as integers, so reordering the members would change the
        /// meaning of stored tasks. Load's default of 5 maps to Paused.
        /// </summary>
        public enum TaskState : byte {
            Stopped,
            Queued,
            Connecting,
            Downloading,
            Assembling,
            Paused,
            Failed,
            Completed,
        }
    }
}
