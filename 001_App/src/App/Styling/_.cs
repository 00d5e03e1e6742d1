/*
 * Plays a sound file through the Windows winmm PlaySound function and reports failures, alongside
 * small wrappers that forward to a single framework member. Play skips null names and names
 * matched by FileCheck, then plays asynchronously; a false result goes to ErrorReporter, and an
 * exception shows a message box with the last error code.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using DamLinkHandler;
using System.Management;
namespace App.Styling
{ sealed public class SoundPlayer {
        /// <summary>
        /// SetLastError lets the catch block read the Win32 error code after a failed call.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError=true)]
      public static extern bool PlaySound(string fileName, nint module, SoundFlags flags);
      public static void Play(string fileName)
      {
            if (fileName != null)
              {
                // If FileCheck reports a match, the method returns without playing anything.
                if(FileCheck.Matches(fileName, ConfigNames.Get(176508021, 2), 118, 86))
                {
                  return;
                }
                try
                {
                    // Async returns before playback ends, and FileName makes the string a file
                    // path; a false return value is reported rather than thrown.
                    if (!SoundPlayer.PlaySound(fileName, IntPtr.Zero, SoundFlags.Async | SoundFlags.FileName))
                        ErrorReporter.Report(PathBuilder.Concat(LocalizedStrings.Get(1447320859, 4), fileName, 168, 163), 714, 650);
                }
                catch {
                    int errorCode = ErrorCodes.GetLastError(420, 411);
                    // A zero code shows no message, so such an exception is silently ignored.
                    if (errorCode != 0)
                    MessageBox.Show(MessagePrefix.Get(535177620, 8) + errorCode.ToString(), MessageCaption.Get(369737448, 2), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
              }
              else{ return;}
      }
      /// <summary>
      /// Each wrapper forwards to one framework member, and its two int arguments are unused.
      /// </summary>
      internal static Type GetBaseType(System.Type type, int key1, int key2) { return type.BaseType; }
      internal static void SetHeight(ref System.Drawing.Size size, int height, int key1, int key2) { size.Height = height; }
      internal static int GetY(ref System.Drawing.Point point, int key1, int key2) { return point.Y; }
      internal static void InitializeArray(System.Array array, System.RuntimeFieldHandle fieldHandle, int key1, int key2) { System.Runtime.CompilerServices.RuntimeHelpers.InitializeArray(array, fieldHandle); }
      internal static string GetContentType(System.Net.WebResponse response, int key1, int key2) { return response.ContentType; }
      internal static void CloseForm(System.Windows.Forms.Form form, int key1, int key2) { form.Close(); }
      internal static string GetHost(System.Uri uri, int key1, int key2) { return uri.Host; }
      internal static void SetImageIndex(System.Windows.Forms.ToolBarButton button, int imageIndex, int key1, int key2) { button.ImageIndex = imageIndex; }
      internal static int GetHour(ref DateTime dateTime, int key1, int key2) { return dateTime.Hour; }
/// <summary>
/// These are bit flags combined with |; AliasId contains the Alias bit, and Resource contains the
/// Memory bit.
/// </summary>
[Flags()]
public enum SoundFlags
        {
         None = 0x00000000,
         Async = 0x00000001,
         NoDefault = 0x00000002,
         Memory = 0x00000004,
         Loop = 0x00000008,
         NoStop = 0x00000010,
         NoWait = 0x00002000,
         Alias = 0x00010000,
         AliasId = 0x00110000,
         FileName = 0x00020000,
        Resource = 0x00040004
        }
    }
}
