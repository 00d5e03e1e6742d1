/*
 * Plays a sound file asynchronously through winmm's PlaySound after two early-exit checks. It
 * writes a trace line when PlaySound reports failure, and shows an error box when the try block
 * throws and a nonzero code is read. PlayFlags holds the flag bits passed to PlaySound; the other
 * internal methods forward to single framework members.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.Settings
{
    public sealed partial class SoundPlayer
    {
        [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(string sound, IntPtr module, PlayFlags flags);

        public static void PlaySoundFile(string path)
        {
            if (path == null)
            {
                return;
            }
            if (ResourceLookup2.ႤႣ(path, ResourceLookup2.ႤႨ(908630369, 3), 676, 767))
            {
                return;
            }
            int errorCode = 0;
            try
            {
                // Async | Filename is 1 | 131072 = 131073: path is read as a file name and the
                // call returns without waiting for playback to end.
                if (!PlaySound(path, IntPtr.Zero, PlayFlags.Async | PlayFlags.Filename))
                {
                    Trace.ႳႭ(Concatenator.Ⴐ(AsyncWebOperation.LookupString(294262623, 2), path, 136, 203), 465, 419);
                }
            }
            catch
            {
                // errorCode stays 0 unless an exception occurs, and a zero code here means no
                // message box is shown.
                errorCode = SettingsStore.SettingEntry.GetNativeWordOrError(732, 715);
                if (errorCode != 0)
                {
                    MessageBox.Show(AsyncWebOperation.LookupSecondaryString(716927554, 7) + errorCode.ToString(), DialogStrings.Ⴈ(601236277, 3), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        internal static OperatingSystem GetOSVersion(int key1, int key2)
        {
            return Environment.OSVersion;
        }

        internal static Menu.MenuItemCollection GetMenuItems(Menu menu, int key1, int key2)
        {
            return menu.MenuItems;
        }

        internal static void InsertItem(ArrayList list, int index, object item, int key1, int key2)
        {
            list.Insert(index, item);
        }

        internal static void SubscribeToolBarButtonClick(ToolBar toolBar, ToolBarButtonClickEventHandler handler, int key1, int key2)
        {
            toolBar.ButtonClick += handler;
        }

        /// <summary>
        /// Values combine with bitwise OR. Resource, 262148, is 262144 | 4 and so carries the
        /// Memory bit; AliasId, 1114112, is 65536 | 1048576 and carries the Alias bit.
        /// </summary>
        [Flags]
        public enum PlayFlags : int
        {
            None = 0,
            Async = 1,
            NoDefault = 2,
            Memory = 4,
            Loop = 8,
            NoStop = 16,
            NoWait = 8192,
            Alias = 65536,
            AliasId = 1114112,
            Filename = 131072,
            Resource = 262148,
        }
    }
}
