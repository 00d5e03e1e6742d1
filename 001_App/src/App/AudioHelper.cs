/*
 * Plays a sound file through the winmm PlaySound call and wraps several Windows Forms, socket and
 * process property changes in small helpers. Each setter applies its change only when the XOR of
 * its two integer keys equals one fixed value, and does nothing otherwise; the getters ignore
 * their keys.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App
{
    public sealed class AudioHelper
    {
        /// <summary>
        /// These flag values are passed straight to PlaySound; AliasId also contains the Alias bit
        /// and Resource also contains the Memory bit.
        /// </summary>
        [Flags]
        public enum PlaySoundFlags
        {
            None = 0x0000,
            Async = 0x0001,
            NoDefault = 0x0002,
            Memory = 0x0004,
            Loop = 0x0008,
            NoStop = 0x0010,
            NoWait = 0x2000,
            Alias = 0x10000,
            AliasId = 0x110000,
            FileName = 0x20000,
            Resource = 0x40004
        }
        [DllImport("winmm.dll", SetLastError = true)]
        public static extern bool PlaySound(string pszSound, IntPtr hmod, PlaySoundFlags fdwSound);
        public static void PlaySoundFile(string fileName)
        {
            // A null name returns at once, before any check or native call.
            if (fileName == null) { return; }
            // When this check returns true, the method returns without playing anything.
            if (TypeChecks.Ⴗ(fileName, StringTable.Ⴄ(537784233, 4), 139, 197))
            {
                return;
            }
            int er = 0;
            try
            {
                // Async makes PlaySound return without waiting for the sound to end, and FileName
                // makes it read the string as a file path; a false return leads to the call below
                // rather than to an exception.
                if (!PlaySound(fileName, IntPtr.Zero, PlaySoundFlags.Async | PlaySoundFlags.FileName))
                {
                    ႼႷ.ႥႷ(NativeWindow.Deserializer.Ⴗ(ValueReader.Ⴜ(1583522469, 8), fileName, 604, 545), 63, 40);
                }
            }
            catch
            {
                // Only thrown exceptions reach here; a nonzero code is appended to the message box
                // text, while zero is dropped silently.
                er = ႭႭ.ႭႳ(675, 708);
                if (er != 0)
                {
                    MessageBox.Show(NativeWindow.ႭႠ(733935074, 6) + er.ToString(), FileUtil.ႤႤ(534151092, 2), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        internal static void AddValueChangedHandler(System.Windows.Forms.NumericUpDown numericUpDown, System.EventHandler handler, int key1, int key2)
        {
            // For example, keys 5 and 90 give 5 ^ 90 = 95, so the handler is attached; any other
            // pair leaves the control untouched.
            switch (key2 ^ key1)
            {
                case 95:
                    {
                        numericUpDown.ValueChanged += handler;
                        break;
                    }
            }
        }
        internal static void SetAllowDrop(System.Windows.Forms.Control control, bool value, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 81:
                    {
                        control.AllowDrop = value;
                        break;
                    }
            }
        }
        internal static System.Drawing.Size GetClientSize(System.Windows.Forms.Control control, int key1, int key2)
        {
            return (control.ClientSize);
        }
        internal static bool IsSocketConnected(System.Net.Sockets.Socket socket, int key1, int key2)
        {
            return (socket.Connected);
        }
        internal static void SetArguments(System.Diagnostics.ProcessStartInfo startInfo, string arguments, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 19:
                    {
                        startInfo.Arguments = arguments;
                        break;
                    }
            }
        }
    }
}
