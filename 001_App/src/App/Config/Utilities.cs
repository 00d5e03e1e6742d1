using System;
using System.Net; 
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Management;
namespace App.Config
{
    /// <summary>
    /// Holds one request across Begin and End calls; the caller sets CompletedSignal once Response
    /// or Error is filled.
    /// </summary>
    public class WebRequestAsyncState    {
          

        public WebRequestAsyncState(WebRequest request, IAsyncResult result)
        {
             
             Request = request;
             AsyncResult = result; 
        }
        public WebRequest Request = null;
        public WebResponse Response = null;
        public Exception Error = null;
        public ManualResetEvent CompletedSignal = new ManualResetEvent(false);
  
        public IAsyncResult AsyncResult = null;
    }
    
     
     
    public class GraphicsHelpers
    { 
         
    
        [DllImport("Gdi32.dll")]
        public static extern IntPtr CreateRoundRectRgn(
int nLeftRect,
int nTopRect,
int nRightRect,
int nBottomRect,
int nWidthEllipse,
int nHeightEllipse
);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public extern static bool DestroyIcon(IntPtr handle);

        [DllImport("Gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        
        
        

        /// <summary>
        /// Width and height are the corner ellipse sizes, not the control size; the region covers
        /// the client rectangle.
        /// </summary>
        public static Region CreateRoundedControlRegion(Control _Control, int _Width, int _Height)
        {
            int _Left, _Top, _Right, _Bottom;
            _Left = _Control.ClientRectangle.Left;
            _Top = _Control.ClientRectangle.Top;
            _Right = _Control.ClientRectangle.Right;
            _Bottom = _Control.ClientRectangle.Bottom;
            // Region.FromHrgn copies the native region; the handle returned by CreateRoundRectRgn
            // is deleted here once copied.
            IntPtr hRgn = CreateRoundRectRgn(_Left, _Top, _Right, _Bottom, _Width, _Height);
            Region region = Region.FromHrgn(hRgn);
            DeleteObject(hRgn);
            return region;
        }
         
    }
    
     
    public class FileAndIconHelpers
    { 
        
        
        public static Icon CloneIcon(Icon icon)
        { 
            // The result is a rotated copy, not an exact clone: the bitmap is turned 90 degrees
            // clockwise before conversion.
            Bitmap B = icon.ToBitmap();
            B.RotateFlip(RotateFlipType.Rotate90FlipNone);
            IntPtr I = B.GetHicon();
            // Clone copies the icon so the handle from GetHicon can be destroyed next;
            // Icon.FromHandle does not take ownership of it.
            Icon tmpicon = (Icon)Icon.FromHandle(I).Clone(); 
            // Handles from GetHicon are not freed by the Icon wrapper, so without this call each
            // clone would leak a native icon handle.
            GraphicsHelpers.DestroyIcon(I);
            return tmpicon;
        }
    }
       public sealed class SoundPlayer
    {
        #region APIs
        /* APIs */

        [DllImport("winmm.dll", SetLastError = true)]
        public static extern bool PlaySound(string pszSound, IntPtr hmod, SoundFlags fdwSound);

        /// <summary>
        /// Path to sound
        /// </summary>
        public static void PlayFile(string path)
        {
            // A null path or a missing file is ignored without a message.
            if (path == null) return;
            if (File.Exists(path))
                try
                {
                    // Async makes PlaySound return at once, so false means the call failed to
                    // start, not that playback failed.
                    if (PlaySound(path, IntPtr.Zero, SoundFlags.Async | SoundFlags.Filename))
                        return;
                    else
                        System.Windows.Forms.MessageBox.Show("Error:" + Marshal.GetLastWin32Error(), "Socket Engine");
                }
                catch
                { }
        }

        /// <summary>
        /// Sound flags
        /// Taken from http://msdn.microsoft.com/library/default.asp?url=/library/en-us/multimed/htm/_win32_play.asp
        /// </summary>
        [FlagsAttribute]
        public enum SoundFlags : int
        {
            /// <summary>
            /// play synchronously (default) 
            /// </summary>
            Sync = 0x0000,
            /// <summary>
            /// play asynchronously 
            /// </summary>
            Async = 0x0001,
            /// <summary>
            /// silence (!default) if sound not found 
            /// </summary>
            NoDefault = 0x0002,
            /// <summary>
            /// pszSound points to a memory file
            /// </summary>
            Memory = 0x0004,
            /// <summary>
            /// loop the sound until next sndPlaySound
            /// </summary>
            Loop = 0x0008,
            /// <summary>
            /// don't stop any currently playing sound
            /// </summary>
            NoStop = 0x0010,
            /// <summary>
            /// don't wait if the driver is busy 
            /// </summary>
            NoWait = 0x00002000,
            /// <summary>
            /// name is a registry alias 
            /// </summary>
            Alias = 0x00010000,
            /// <summary>
            /// alias is a predefined id
            /// </summary>
            AliasId = 0x00110000,
            /// <summary>
            /// name is file name 
            /// </summary>
            Filename = 0x00020000,
            /// <summary>
            /// name is resource name or atom 
            /// </summary>
            Resource = 0x00040004
        }


        #endregion
                   
    }
}
