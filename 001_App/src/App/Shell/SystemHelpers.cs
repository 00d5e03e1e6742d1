/*
 * Plays a sound file through the winmm PlaySound call, starts a process on the file if the call
 * returns false, and shows the last error code if an exception is caught. PlaySoundFlags holds the
 * bit values for that call. The remaining methods forward to one framework member each, except
 * ConfigureProcessStart, which picks a property from its key arguments.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Shell
{
    public sealed class SystemHelpers
    {
        [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(string soundName, IntPtr module, SystemHelpers.PlaySoundFlags flags);

        public static void PlaySoundFromFile(string fileName)
        {
            if (fileName == null)
            {
                return;
            }
            // Returns without playing when ValueComparer.IsMatch reports a match against a string
            // from ErrorStrings.
            if (ValueComparer.IsMatch(fileName, ErrorStrings.Get(1956219636, 7), 566, 592))
            {
                return;
            }
            try
            {
                // Async | FileName is 1 | 131072 = 131073, so the name is taken as a file path and
                // the call does not wait for playback to finish.
                if (!PlaySound(fileName, IntPtr.Zero, SystemHelpers.PlaySoundFlags.Async | SystemHelpers.PlaySoundFlags.FileName))
                {
                    ProcessLauncher.Start(FormatHelper.Concat(StringCatalog.Get(2038159235, 5), fileName, 115, 42), 588, 569);
                }
            }
            catch
            {
                int errorCode = TypeResolver.GetLastError(389, 473);
                if (errorCode != 0)
                {
                    MessageBox.Show(ValueStrings.Get(1529837558, 3) + errorCode.ToString(), MessageStrings.Get(1856129332, 8), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        internal static bool EndsWithText(string text, string suffix, int key1, int key2)
        {
            return text.EndsWith(suffix);
        }

        internal static void DrawSegment(Graphics graphics, Pen pen, int x1, int y1, int x2, int y2, int key1, int key2)
        {
            graphics.DrawLine(pen, x1, y1, x2, y2);
        }

        internal static object GetTag(Control control, int key1, int key2)
        {
            return control.Tag;
        }

        internal static long GetContentLength(WebRequest request, int key1, int key2)
        {
            return request.ContentLength;
        }

        internal static void DeleteRegistrySubKey(RegistryKey key, string subKey, bool throwOnMissingSubKey, int key1, int key2)
        {
            key.DeleteSubKey(subKey, throwOnMissingSubKey);
        }

        internal static void ConfigureProcessStart(ProcessStartInfo startInfo, bool value, int key1, int key2)
        {
            // The XOR of both keys picks the property: 0 and 128 give 128 and set UseShellExecute,
            // while 1 and 128 give 129 and set CreateNoWindow.
            switch (key2 ^ key1)
            {
                case 128:
                    startInfo.UseShellExecute = value;
                    break;
                default:
                    startInfo.CreateNoWindow = value;
                    break;
            }
        }

        [Flags]
        public enum PlaySoundFlags
        {
            None = 0,
            Async = 1,
            NoDefault = 2,
            Memory = 4,
            Loop = 8,
            NoStop = 16,
            NoWait = 8192,
            Alias = 65536,
            /// <summary>
            /// AliasId, 1114112, includes the Alias bit 65536, so a test for Alias is also true for
            /// AliasId.
            /// </summary>
            AliasId = 1114112,
            FileName = 131072,
            ApplicationSound = 262148
        }
    }
}
