/*
 * Plays sound files asynchronously through winmm PlaySound. A false return from PlaySound is
 * reported through a log call, and a thrown exception through a message box carrying an error
 * code. The flag enum mirrors the native SND_ bit values. The internal helpers each perform one
 * WinForms call only when check XOR key matches their case.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using App;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Management;

namespace App
{
    public sealed class SystemSoundHelper
	{
		
	[DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(string sound, IntPtr module, SoundFlags flags);

		/// <summary>
		/// FlagsAttribute lets members be combined with |, as PlaySoundFile does with Async and
		/// FileName.
		/// </summary>
		[FlagsAttribute]
        public enum SoundFlags : int
        {
            None = 0x0000,
            Async = 0x0001,
            NoDefault = 0x0002,
            Memory = 0x0004,
            Loop = 0x0008,
            NoStop = 0x0010,
			NoWait = 0x2000,
			Alias = 0x10000,
			Extended = 0x110000,
			FileName = 0x20000,
			Resource = 0x00040004
        }

		
        public static void PlaySoundFile(string path)
        {
			int errorCode = 0;

			// A null path returns silently without playing or reporting anything.
			if (path == null) { return; }

			// When this check on the path returns true, the method returns before PlaySound is
			// called.
			if (FileChecker.Ⴍ(path, ButtonBounds.ResourceStrings.Ⴃ(482143925, 1), 613, 611))
			{
				return;
			}


			try
			{

				// Async makes PlaySound return at once while the sound keeps playing, and FileName
				// makes the string be read as a file path. A false result is logged together with
				// the path.
				if (!PlaySound(path, IntPtr.Zero, SoundFlags.Async | SoundFlags.FileName))
				{
					Logger.Ⴜ(ReportSource.PathResolver.Ⴅ(HardwareSource.Ⴍ(109792753, 0), path, 513, 555), 265, 371);
				}
			}
			catch
			{
				// Only a non-zero code leads to the message box; a zero code leaves the exception
				// unreported.
				errorCode = ErrorCodes.Ⴈ(892, 883);
				if (errorCode != 0)
				{
					MessageBox.Show(global::ResourceStrings.ႳႨ(1495123866, 0) + errorCode.ToString(), ReportSource.Captions.Ⴜ(400603497, 4), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

        public SystemSoundHelper()
		{
		}

		internal static ImageList GetSmallImageList(ListView listView, int key, int check)
		{
			switch (check ^ key)
			{
				case 71:
					return listView.SmallImageList;
			}
			while (true)
			{
			}
		}

		internal static IntPtr GetControlHandle(Control control, int key, int check)
		{
			switch (check ^ key)
			{
				case 6:
					return control.Handle;
			}
			while (true)
			{
			}
		}

		/// <summary>
		/// WinFormsHelpers.RotateIconCopy reaches the case 7 branch by passing key 859 and check
		/// 860.
		/// </summary>
		internal static Bitmap ConvertIconToBitmap(Icon icon, int key, int check)
		{
			switch (check ^ key)
			{
				case 7:
					return icon.ToBitmap();
			}
			while (true)
			{
			}
		}

		internal static void SetAcceptButton(Form form, IButtonControl button, int key, int check)
		{
			switch (check ^ key)
			{
				case 16:
					form.AcceptButton = button;
					return;
			}
			while (true)
			{
			}
		}
	}
}
