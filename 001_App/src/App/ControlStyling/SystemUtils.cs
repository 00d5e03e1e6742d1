using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace App.ControlStyling
{
	public class SystemUtils
	{
		public static bool IsVistaOrNewer()
		{
			return System.Environment.OSVersion.Version.Major >= 6;
		}

		public static bool IsRunningAsAdministrator()
		{
			WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
			WindowsPrincipal principal = new WindowsPrincipal(identity);
			return principal.IsInRole(SoundPlayer.DecodeString(1341497993, 0));
		}

		internal static int GetControlHeight(Control control, int key1, int key2)
		{
			return control.Height;
		}

		internal static int IndexOfAnyChar(string text, char[] chars, int key1, int key2)
		{
			return text.IndexOfAny(chars);
		}

		internal static int IndexOfAnyCharFrom(string text, char[] chars, int startIndex, int key1, int key2)
		{
			return text.IndexOfAny(chars, startIndex);
		}

		internal static void AddColumnClickHandler(ListView listView, ColumnClickEventHandler handler, int key1, int key2)
		{
			listView.ColumnClick += handler;
		}

		internal static Form GetOwnerForm(Form form, int key1, int key2)
		{
			return form.Owner;
		}

		internal static void SetControlTag(Control control, object tag, int key1, int key2)
		{
			control.Tag = tag;
		}

		internal static long GetContentLength(WebRequest request, int key1, int key2)
		{
			return request.ContentLength;
		}

		public class ShellApi
		{
			[Flags]
			public enum AssocFlags
			{
				NoRemapClsid = (0x1),
				InitByExeName = (0x2),
				OpenByExeName = (0x2),
				InitDefaultToStar = (0x4),
				InitDefaultToFolder = (0x8),
				NoUserSettings = (0x10),
				NoTruncate = (0x20),
				Verify = (0x40),
				RemapRunDll = (0x80),
				NoFixups = (0x100),
				IgnoreBaseClass = (0x200),
			}

			public enum AssocStr
			{
				Command = (0x1),
				Executable, FriendlyDocName, FriendlyAppName, NoOpen, ShellNewValue, DdeCommand, DdeIfExec,
				DdeApplication,
				DdeTopic
			}

			[DllImport("Shlwapi.dll", EntryPoint = "AssocQueryString", CharSet = CharSet.Auto, SetLastError = true)]
			public static extern uint AssocQueryString(AssocFlags flags, AssocStr str, string assoc, string extra, [Out] StringBuilder result, [In][Out] ref uint size);

			public static string GetAssociatedExecutable(string extension)
			{
				if (extension[0] != '.')
				{
					extension = "." + extension;
				}
				uint size = 0;
				AssocQueryString(AssocFlags.Verify, AssocStr.Executable, extension, null, null, ref size);
				StringBuilder result = new StringBuilder((int) size);
				AssocQueryString(AssocFlags.Verify, AssocStr.Executable, extension, null, result, ref size);
				return result.ToString();
			}

			internal static void SetControlAnchor(Control control, AnchorStyles anchor, int key1, int key2)
			{
				control.Anchor = anchor;
			}

			internal static string TrimChars(string text, char[] chars, int key1, int key2)
			{
				return text.Trim(chars);
			}

			internal static string GetSpecialFolderPath(Environment.SpecialFolder folder, int key1, int key2)
			{
				return Environment.GetFolderPath(folder);
			}

			internal static string GetUriHostOrPath(Uri uri, int key1, int key2)
			{
				if ((key2 ^ key1) == 0x2C)
				{
					return uri.Host;
				}
				return uri.LocalPath;
			}

			internal static int ReceiveData(Socket socket, byte[] buffer, int size, SocketFlags flags, int key1, int key2)
			{
				return socket.Receive(buffer, size, flags);
			}

			internal static void AddTimerTickHandler(System.Windows.Forms.Timer timer, EventHandler handler, int key1, int key2)
			{
				timer.Tick += handler;
			}

			internal static TimeSpan SubtractDateTime(ref DateTime value, DateTime other, int key1, int key2)
			{
				return value.Subtract(other);
			}
		}
	}
}
