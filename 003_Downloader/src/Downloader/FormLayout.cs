/*
 * Restores and saves the main form's layout and options in the registry key from
 * MainForm.SettingsKey, and adds small wrappers over single framework calls. LoadLayout reads each
 * value with a default for a missing entry, clamps position and size through ClampPosition, and
 * applies them to the form. SaveLayout writes the same settings back, packing the three media
 * checkboxes into one bit field and the column widths into one string that LoadLayout splits on
 * spaces. Both methods catch any exception and show its message and stack trace in a message box
 * instead of passing it on.
 */
using System;
using System.IO;
using System.Management;
using System.Web;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Text;
using System.Diagnostics;

namespace Downloader
{
    public class FormLayout
    {
        /// <summary>
        /// Each coordinate is checked on its own and replaced by its default only when it lies
        /// beyond ±7000; exactly ±7000 is kept. Example: x=8000, y=50 with defaults 300 and 100
        /// gives x=300, y=50.
        /// </summary>
        public static void ClampPosition(ref int x, ref int y, int defaultX, int defaultY)
        {
            if (x > 7000)
                x = defaultX;
            else if (x < -7000)
                x = defaultX;

            if (y > 7000)
                y = defaultY;
            else if (y < -7000)
                y = defaultY;
        }

        public static void LoadLayout(MainForm form)
        {
            RegistryKey key;
            int x, y, width, height, flags;
            string columnText;
            string[] columnWidths;
            // A failure, such as a stored value whose type does not fit the int or string casts
            // below or a column entry that is not a number, skips every later step; properties
            // already assigned keep their new values.
            try
            {
                key = MainForm.SettingsKey;

                x = (int)key.GetValue(ControlLayout.LookupString(137166078, 7), 300);
                y = (int)key.GetValue(ControlLayout.LookupString(137166079, 2), 100);

                ClampPosition(ref x, ref y, 300, 100);

                form.Location = new Point(x, y);
                form.WindowState = (FormWindowState)(int)key.GetValue(TrayController.LookupString(1607455933, 8), FormWindowState.Normal);

                form.TopMost = ControlLayout.ToBoolean((int)key.GetValue(ControlLayout.LookupString(137166071, 6), 0));

                // Bit 0x1 is audio, 0x2 video and 0x4 image. The default 3 checks audio and video
                // and leaves image unchecked; a stored 5 would check audio and image.
                flags = (int)key.GetValue(TrayController.LookupString(1607455925, 8), 3);

                form.audioCheck.Checked = (flags & 0x1) == 0 ? false : true;
                form.videoCheck.Checked = (flags & 0x2) == 0 ? false : true;
                form.imageCheck.Checked = (flags & 0x4) == 0 ? false : true;

                form.opacityCombo.SelectedIndex = (int)key.GetValue(TrayController.LookupString(1607455905, 7), 1);

                columnText = (string)key.GetValue(TrayController.LookupString(1607455889, 6), null);

                // A missing entry leaves the current column widths. Entry i sets column i and must
                // parse as a 16-bit integer; more entries than columns throws and lands in the
                // catch, while fewer leaves the rest unchanged.
                if (columnText != null)
                {
                    columnWidths = columnText.Split(' ');

                    for (int i = 0; i < columnWidths.Length; ++i)
                    {
                        form.ItemsView.Columns[i].Width = short.Parse(columnWidths[i]);
                    }
                }

                width = (int)key.GetValue(TrayController.LookupString(1607455876, 1), 470);
                height = (int)key.GetValue(TrayController.LookupString(1607455887, 2), 250);

                // Size reuses the position clamp, so width and height fall back to 470 and 250
                // only when beyond ±7000, not when merely small.
                ClampPosition(ref width, ref height, 470, 250);

                form.Width = width;
                form.Height = height;
                return;
            }
            catch (Exception e)
            {
                MessageBox.Show(TrayController.LookupString(1607455988, 0) + e.Message + TrayController.LookupString(1607455945, 7) + e.StackTrace);
            }
        }

        public static void SaveLayout(MainForm form)
        {
            RegistryKey key;
            int flags;
            try
            {
                key = MainForm.SettingsKey;

                // A maximized or minimized window's bounds are not saved, so the last normal
                // position and size survive and are restored after un-maximizing.
                if (form.WindowState == FormWindowState.Normal)
                {
                    key.SetValue(ControlLayout.LookupString(137166072, 1), form.Location.X);
                    key.SetValue(ControlLayout.LookupString(137166075, 6), form.Location.Y);
                    key.SetValue(TrayController.LookupString(1607455874, 7), form.Width);
                    key.SetValue(TrayController.LookupString(1607455884, 1), form.Height);
                }

                // State and the other options are written whatever the window state, so a form
                // closed maximized reopens maximized over the last normal bounds.
                key.SetValue(TrayController.LookupString(1607455926, 3), (int)form.WindowState);
                key.SetValue(ControlLayout.LookupString(137166066, 3), ControlLayout.ToInt32(form.TopMost));

                // Built from zero so an unchecked box always clears its bit, mirroring the masks
                // LoadLayout tests.
                flags = 0;

                if (form.audioCheck.Checked == true)
                    flags |= 0x1;

                if (form.videoCheck.Checked == true)
                    flags |= 0x2;

                if (form.imageCheck.Checked == true)
                    flags |= 0x4;

                key.SetValue(TrayController.LookupString(1607455934, 3), flags);

                key.SetValue(TrayController.LookupString(1607455907, 5), form.opacityCombo.SelectedIndex);

                // Each width is followed by the separator string, and TrimEnd strips trailing
                // whitespace before saving; order follows the Columns collection, which is the
                // order LoadLayout assigns them back.
                string columns = TrayController.LookupString(1607455949, 7);
                foreach (ColumnHeader column in form.ItemsView.Columns)
                {
                    columns += column.Width + ControlLayout.LookupString(137166056, 3);
                }

                key.SetValue(TrayController.LookupString(1607455894, 1), columns.TrimEnd());
            }
            catch (Exception e)
            {
                MessageBox.Show(ControlLayout.LookupString(137166060, 3) + e.Message + TrayController.LookupString(1607455942, 8) + e.StackTrace);
            }
        }

        internal static int StringLength(string text, int tokenA, int tokenB)
        {
            return text.Length;
        }

        internal static int LastIndexOfChar(string text, char value, int tokenA, int tokenB)
        {
            return text.LastIndexOf(value);
        }

        internal static string GetFileStem(string path, int tokenA, int tokenB)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>
        /// GetProcessById throws when no running process has that id.
        /// </summary>
        internal static Process GetProcess(int processId, int tokenA, int tokenB)
        {
            return Process.GetProcessById(processId);
        }

        internal static bool IsChecked(ListViewItem item, int tokenA, int tokenB)
        {
            return item.Checked;
        }

        /// <summary>
        /// Returns ASCII only when the two tokens XOR to 89, for example 80 and 9, and UTF-8 for
        /// any other pair.
        /// </summary>
        internal static Encoding PickEncoding(int tokenA, int tokenB)
        {
            if ((tokenB ^ tokenA) == 89)
                return Encoding.ASCII;

            return Encoding.UTF8;
        }

        /// <summary>
        /// The time is passed by reference but only read.
        /// </summary>
        internal static TimeSpan GetTimeOfDay(ref DateTime time, int tokenA, int tokenB)
        {
            return time.TimeOfDay;
        }

        internal static void SetContextMenu(Control control, System.Windows.Forms.ContextMenu menu, int tokenA, int tokenB)
        {
            control.ContextMenu = menu;
        }

        internal static void AddClickHandler(MenuItem item, System.EventHandler handler, int tokenA, int tokenB)
        {
            item.Click += handler;
        }

        internal static Color DefaultColor(int tokenA, int tokenB)
        {
            return Color.White;
        }
    }
}
