using System;
using System.Collections;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.FileLists
{
    public sealed class SoundPlayer
    {
        [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(string sound, IntPtr module, SoundFlags flags);


        /// <summary>
        /// Starts playback without waiting, so only a failure to start is seen here, never the end
        /// of playback.
        /// </summary>
        public static void PlayWithRetry(string path)
        {
            if (path == null)
            {
                return;
            }

            // Returns early when the path matches the looked-up string check, so nothing is played
            // and nothing is logged.
            if (CharArrayHelper.ႷႷ(path, MainWindow.LookupString(1983017875, 4), 508, 464))
            {
                return;
            }

            int errorCode = 0;

            try
            {
                // With FileName set, the path is read as a file name, not as a system alias; a
                // false return gets a log entry instead of an error box.
                if (!PlaySound(path, IntPtr.Zero, SoundFlags.Async | SoundFlags.FileName))
                {
                    AppLog.ႭႥ(PathJoiner.ႣႥ(StringTable.Ⴄ(1428751809, 5), path, 641, 752), 875, 784);
                }
            }
            catch
            {
                // Only an exception leads to the error box, and only when the error code read here
                // is nonzero.
                errorCode = ErrorInfo.ႠႷ(726, 685);

                if (errorCode != 0)
                {
                    MessageBox.Show(ErrorInfo.Ⴍ(126108501, 6) + errorCode.ToString(), ResourceStrings.ႥႰ(2145533567, 7), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }


        internal static void StartTimer(System.Windows.Forms.Timer timer, int check1, int check2)
        {
            timer.Start();
        }


        internal static void SetFormFlag(Form form, bool value, int check1, int check2)
        {
            // The XOR of the two numbers picks the property: 127 sets AutoScale, 128 sets
            // ShowInTaskbar, and any other value does nothing.
            switch (check2 ^ check1)
            {
                case 127:
                    form.AutoScale = value;
                    break;

                case 128:
                    form.ShowInTaskbar = value;
                    break;
            }
        }


        internal static void SetConnectionLimit(int limit, int check1, int check2)
        {
            // Applies to every service point created after this call, not only to one request.
            ServicePointManager.DefaultConnectionLimit = limit;
        }


        internal static void SetCredentials(WebRequest request, ICredentials credentials, int check1, int check2)
        {
            request.Credentials = credentials;
        }


        internal static ICollection GetHashtableKeys(Hashtable table, int check1, int check2)
        {
            return table.Keys;
        }


        [Flags]
        public enum SoundFlags
        {
            None = 0,

            Async = 1,

            NoDefault = 2,

            Memory = 4,

            Loop = 8,

            NoStop = 16,

            Alias = 65536,

            /// <summary>
            /// AliasId includes the Alias bit 65536, so testing for Alias is also true for AliasId.
            /// </summary>
            AliasId = 1114112,

            FileName = 131072,

            NoWait = 8192,

            /// <summary>
            /// Resource includes the Memory bit 4.
            /// </summary>
            Resource = 262148,
        }
    }
}
