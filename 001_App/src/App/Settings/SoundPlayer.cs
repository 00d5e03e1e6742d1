using System;
using System.Collections;
using System.Windows.Forms;

namespace App.Settings
{
    public sealed partial class SoundPlayer
    {
        /// <summary>
        /// Plays a file asynchronously and returns at once; a null path is ignored.
        /// </summary>
        public static void PlaySoundFile(string path)
        {
            if (path == null)
            {
                return;
            }
            if (path == MessageDialog.DecryptString(299653655, 0))
            {
                return;
            }
            try
            {
                // Play returns before playback ends; the path is read as a file name. Mono reads the
                // file on a pool thread during Play, where a missing file would end the process, so
                // it is loaded here first.
                System.Media.SoundPlayer player = new System.Media.SoundPlayer(path);
                player.Load();
                player.Play();
            }
            catch
            {
                // A file that cannot be read or played is skipped; no dialog is shown.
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
    }
}
