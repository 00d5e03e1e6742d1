// Holder classes that carry only obfuscator proxies (the last two int parameters are keys, ignored
// here) and a few small helpers that the callers in App.Settings name.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
	public partial class CollectionHelper
	{
		internal static Menu.MenuItemCollection GetMenuItems(Menu menu, int key1, int key2) { return menu.MenuItems; }
	}

	public partial class Concatenator
	{
		internal static string Ⴐ(string first, string second, int key1, int key2) { return string.Concat(first, second); }
	}

	public partial class ContainerHelpers
	{
		/// <summary>
		/// Runs after the menu's state branches: the item stays enabled only while the task's file
		/// (fileName, or the task's target file when fileName is null) exists on disk.
		/// </summary>
		internal static void ApplyTaskState(MenuItem item, string fileName, DownloadTask task)
		{
			string path = fileName != null ? fileName : task.Cookie;
			item.Enabled = item.Enabled && path != null && File.Exists(path);
		}
	}

	public partial class ControlHelper
	{
		internal static void SetEnabled(MenuItem item, bool enabled, int key1, int key2) { item.Enabled = enabled; }
	}

	public partial class ControlSizer
	{
		internal static void Ⴅ(Control control, System.Drawing.Size size, int key1, int key2) { control.Size = size; }
		internal static void Ⴓ(Control control, System.Drawing.Font font, int key1, int key2) { control.Font = font; }

		/// <summary>
		/// FTP commands carry paths taken from the request Uri; escaped characters such as %20 are
		/// turned back into the characters the server expects.
		/// </summary>
		internal static string Ⴈ(string command)
		{
			return Uri.UnescapeDataString(command);
		}
	}

	public partial class GraphicsFactory
	{
		internal static void ႭႭ(MenuItem item, bool enabled, int key1, int key2) { item.Enabled = enabled; }

		/// <summary>
		/// The handle and text of a window, as WindowInfo reads them.
		/// </summary>
		public partial class ImageListHelper
		{
			private IntPtr handle;
			private string text;

			internal ImageListHelper(IntPtr handle, string text)
			{
				this.handle = handle;
				this.text = text;
			}

			public IntPtr Handle
			{
				get { return handle; }
			}

			public string Text
			{
				get { return text; }
			}

			internal static void ExitLock(object obj, int key1, int key2) { Monitor.Exit(obj); }
		}
	}

	public partial class HardwareInfo
	{
		internal static void ConnectSocket(Socket socket, EndPoint endPoint, int key1, int key2) { socket.Connect(endPoint); }
		internal static int ConvertToInt(decimal value, int key1, int key2) { return Convert.ToInt32(value); }
	}

	public partial class Invoker
	{
		/// <summary>
		/// The machine identity sent with product requests, the same value the update check in
		/// EntryDialog passes.
		/// </summary>
		internal static string GetDefault()
		{
			return FontHelper.GetIdentity();
		}
	}

	public partial class MiscHelpers
	{
		private const string RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";

		internal static string DescribeException(Exception exception, int key1, int key2) { return exception.ToString(); }
		internal static Stream OpenResponseStream(WebResponse response, int key1, int key2) { return response.GetResponseStream(); }
		internal static string ReplaceText(string text, char oldChar, char newChar, int key1, int key2) { return text.Replace(oldChar, newChar); }
		internal static bool WaitForSignal(WaitHandle handle, int key1, int key2) { return handle.WaitOne(); }

		/// <summary>
		/// Writes name = value under the current user's Run key when enabled is true and removes
		/// the value otherwise. A key that cannot be opened or written leaves things as they are.
		/// </summary>
		internal static void TryWriteRegistryValue(string name, string value, bool enabled)
		{
			try
			{
				RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKeyPath, true);
				if (key == null)
				{
					return;
				}
				if (enabled)
				{
					key.SetValue(name, value);
				}
				else
				{
					key.DeleteValue(name, false);
				}
				key.Close();
			}
			catch
			{
			}
		}
	}

	public partial class RegistryHelper
	{
		internal static IntPtr GetIconHandle(System.Drawing.Bitmap bitmap, int key1, int key2) { return bitmap.GetHicon(); }
		internal static string[] GetSubKeyNames(RegistryKey key, int key1, int key2) { return key.GetSubKeyNames(); }
		internal static void SetRegistryValue(RegistryKey key, string name, object value, int key1, int key2) { key.SetValue(name, value); }
	}

	public partial class ResourceLookup2
	{
		internal static bool ႤႣ(string first, string second, int key1, int key2) { return first == second; }
	}

	public partial class Trace
	{
		internal static void ႳႭ(string message, int key1, int key2) { System.Diagnostics.Trace.WriteLine(message); }
	}
}
