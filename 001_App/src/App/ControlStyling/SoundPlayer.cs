/*
 * Plays a sound file through the Win32 PlaySound function in winmm.dll, returning without waiting
 * for playback to finish. Null input is ignored, a false result from PlaySound is passed to a
 * reporting call, and an exception leads to an error box only when a nonzero code is obtained.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace App.ControlStyling
{
	public sealed class SoundPlayer
	{
		[Flags]
		public enum PlaybackFlags
		{
			None = 0,
			Async = 1,
			NoDefault = 2,
			Memory = 4,
			Loop = 8,
			NoStop = 0x10,
			NoWait = 0x2000,
			Alias = 0x10000,
			AliasId = 0x110000,
			FileName = 0x20000,
			Resource = 0x40004
		}

		[DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
		public static extern bool PlaySound(string Ⴍ, IntPtr Ⴐ, PlaybackFlags Ⴗ);

		public static void Play(string sound)
		{
			if (sound == null)
			{
				return;
			}
			if (!ImageListSettings.Ⴜ(sound, Ⴈ.CaptionText.Ⴓ(425190711, 5), 847, 836))
			{
				try
				{
					// Async plus FileName treats sound as a file path and returns at once while
					// playback continues.
					if (!PlaySound(sound, IntPtr.Zero, PlaybackFlags.Async | PlaybackFlags.FileName))
					{
						StringRange.ႤႣ(ControlsHelper.ႭႨ(ResourceStrings.Ⴜ(698461490, 0), sound, 537, 579), 31, 111);
					}
				}
				catch
				{
					int num2 = ႷႷ.ႰႨ(286, 323);
					if (num2 != 0)
					{
						MessageBox.Show(ResourceStringsC.Ⴅ(259492397, 7) + num2.ToString(), MessageText.Messages.Ⴀ(737394347, 8), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
	}
}
