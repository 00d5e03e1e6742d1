/*
 * Declares callback interfaces, delegate signatures and two byte-backed enums; none of these types
 * holds state or enforces a call order, they only fix the shapes that implementing and invoking
 * code must match.
 */
using System;
using System.Windows.Forms;

namespace App.Settings
{
    public interface IChangeNotifier
    {
        void OnChanged(object sender, System.EventArgs e);
    }

    public interface IRunnable
    {
        void Run();
    }

    public interface IDataSource
    {
        object Read();
        void Reset();
    }

    public delegate void ItemCallback(ItemInfo item);

    /// <summary>
    /// Backed by byte with implicit values, Created is 0 and Archived is 11; inserting or
    /// reordering members shifts every later value.
    /// </summary>
    public enum JobState : byte
    {
        Created,
        Queued,
        Running,
        Paused,
        Succeeded,
        Failed,
        Cancelled,
        TimedOut,
        Retrying,
        Skipped,
        Blocked,
        Archived
    }

    public delegate void CompletedCallback();

    public delegate void ProgressChangedHandler(object sender, WindowInfo info);

    public delegate void ErrorHandler(object sender, DialogOptions options);

    public delegate void KeyValueCallback(string key, string value);

    public enum AccessMode : byte
    {
        None,
        Read,
        Write,
        ReadWrite,
        Append
    }

    internal delegate void InternalCallback(MainForm2 form);
}
