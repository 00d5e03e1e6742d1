/*
 * Groups static helpers for the settings code. ReadValue parses text with one of two parsers and
 * falls back to a default. SetRegistryValue and OpenSubKeyPath write to and walk registry keys.
 * Each remaining method forwards a single call to a WinForms, network or file member.
 */
namespace App.Settings
{
	using global::System;
	using global::System.Collections;
	using global::System.ComponentModel;
	using global::System.Diagnostics;
	using global::System.Drawing;
	using global::System.IO;
	using global::System.Net;
	using global::System.Resources;
	using global::System.Runtime.InteropServices;
	using global::System.Threading;
	using global::System.Windows.Forms;
	using global::Microsoft.Win32;

	public partial class Helpers
	{
		/// <summary>
		/// Selects the parser ReadValue uses; any other value reaches the default case.
		/// </summary>
		public enum ResolveMode : byte
		{
			Primary = 0,
			Fallback = 1
		}

		/// <summary>
		/// Returns the parsed value for mode, or defaultValue when parsing fails twice. After the
		/// first failure, text is replaced by MainMenuView.ExtractText(text, 0, length − 1, …) and
		/// parsed once more.
		/// </summary>
		public static object ReadValue(string text, ResolveMode mode, object defaultValue)
		{
			bool retried = false;
			while (true)
			{
				try
				{
					switch (mode)
					{
					case ResolveMode.Primary:
						return SiteEditForm.ParseLong(text, 243, 225);
					case ResolveMode.Fallback:
						return ControlLayout.ParseInt(text, 592, 531);
					default:
						// This exception is caught below like a parse failure, so an unknown mode
						// also ends in one retry and then defaultValue.
						throw new Exception(IconHelper.DecodeStringB(604083514, 4));
					}
				}
				catch
				{
					// Gives up when a retry has already happened, when text is null, or when its
					// length is below 2, so the shortened text never drops below one character.
					if (retried || text == null || AsyncWebRequestState.GetTextLength(text, 145, 211) < 2)
					{
						break;
					}
					text = MainMenuView.ExtractText(text, 0, AsyncWebRequestState.GetTextLength(text, 363, 297) - 1, 223, 198);
					retried = true;
				}
			}
			return defaultValue;
		}

		/// <summary>
		/// A null value removes the named value through DownloadTask.DeleteRegistryValue instead of
		/// writing it; any other string is stored with RegistryKey.SetValue.
		/// </summary>
		public static void SetRegistryValue(RegistryKey key, string name, string value)
		{
			if (value == null)
			{
				DownloadTask.DeleteRegistryValue(key, name, false, 314, 257);
				return;
			}
			key.SetValue(name, value);
		}

		/// <summary>
		/// Walks a backslash-separated path one segment at a time, each step opening the next child
		/// of the key reached so far. It returns null as soon as any segment cannot be opened,
		/// otherwise the deepest key.
		/// </summary>
		public static RegistryKey OpenSubKeyPath(RegistryKey key, string path)
		{
			string[] parts = ItemMatcher.SplitText(path, new char[] { '\\' }, 455, 500);
			foreach (string name in parts)
			{
				key = PreferencesPanel.OpenRegistryKey(key, name, 36, 66);
				if (key == null)
				{
					return null;
				}
			}
			return key;
		}

		public static int BoolToInt(bool value)
		{
			return value ? 1 : 0;
		}

		public static bool IsNonZero(int value)
		{
			return value != 0;
		}

		internal static int IndexOfChar(string text, char value, int key1, int key2)
		{
			return text.IndexOf(value);
		}

		internal static void CloseResponse(System.Net.WebResponse response, int key1, int key2)
		{
			response.Close();
		}

		internal static void SetToolTipText(System.Windows.Forms.ToolBarButton button, string text, int key1, int key2)
		{
			button.ToolTipText = text;
		}

		internal static void SetTag(System.Windows.Forms.ListViewItem item, object tag, int key1, int key2)
		{
			item.Tag = tag;
		}

		internal static void SetImage(System.Windows.Forms.PictureBox pictureBox, System.Drawing.Image image, int key1, int key2)
		{
			pictureBox.Image = image;
		}

		internal static string GetProductVersion(System.Windows.Forms.Control control, int key1, int key2)
		{
			return control.ProductVersion;
		}

		internal static void DeleteFile(string path, int key1, int key2)
		{
			System.IO.File.Delete(path);
		}

		internal static void CloseSocket(System.Net.Sockets.Socket socket, int key1, int key2)
		{
			socket.Close();
		}
	}
}
