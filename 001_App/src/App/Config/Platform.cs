/*
 * Provides Windows platform checks and a shell lookup of the executable registered for a file
 * extension. The checks compare the major operating-system version with 6 and test whether the
 * current identity is in a role named by a decoded string. The rest are small wrappers that read
 * or set one property of a form, tool bar, tree view or text writer. Each wrapper takes two
 * integer keys and continues only when their XOR equals a fixed value; two of them use the XOR to
 * choose between two actions.
 */
using System;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Principal;
namespace App.Config
{
	public class Platform
	{
		public static bool IsVistaOrLater()
		{
			// True when the parsed version's major number is 6 or more: 6.1 gives true, 5.1 gives
			// false.
			return StringUtils.GetVersion(ColumnAccess.ResourceStrings.GetOperatingSystem(256, 281), 603, 520).Major >= 6;
		}

		public static bool IsRunningAsAdministrator()
		{
			WindowsIdentity windowsIdentity = ImageArrayProvider.GetCurrentIdentity(394, 476);
			WindowsPrincipal windowsPrincipal = new WindowsPrincipal(windowsIdentity);
			return windowsPrincipal.IsInRole(StringTable.DecodeText(710314383, 5));
		}

		internal static int IndexOfChar(string text, char value, int key1, int key2)
		{
			// Precondition: key1 XOR key2 must be 19, or this empty loop never exits, because
			// neither key changes inside it. For example, SystemReporter calls ToText with 225 and
			// 242, and 225 ^ 242 = 19.
			while ((key2 ^ key1) != 19)
			{
			}
			return text.IndexOf(value);
		}

		internal static string ToText(object value, int key1, int key2)
		{
			while ((key2 ^ key1) != 19)
			{
			}
			return value.ToString();
		}

		internal static void SetFormClientSize(Form form, Size size, int key1, int key2)
		{
			// Returns only when the keys XOR to 79; any other pair spins forever.
			while ((key2 ^ key1) != 79)
			{
			}
			form.ClientSize = size;
		}

		internal static ImageList GetToolBarImageList(ToolBar toolBar, int key1, int key2)
		{
			while ((key2 ^ key1) != 9)
			{
			}
			return toolBar.ImageList;
		}

		public class Shell
		{
			[DllImport("Shlwapi.dll", EntryPoint = "AssocQueryString", CharSet = CharSet.Auto, SetLastError = true)]
			public static extern uint AssocQueryString(Platform.Shell.AssocFlags flags, Platform.Shell.AssocStr str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In] [Out] ref uint pcchOut);

			public static string GetFileAssociation(string extension)
			{
				// An extension with no leading dot gets one prepended, so "txt" becomes ".txt"
				// before the association lookup.
				if (ButtonHelper.GetCharAt(extension, 0, 451, 389) != '.')
				{
					extension = StringTable.Concat('.', extension, 987, 909);
				}
				uint num = 0u;
				// With a null buffer, AssocQueryString only writes the required length in
				// characters into num.
				AssocQueryString(Platform.Shell.AssocFlags.Verify, Platform.Shell.AssocStr.Executable, extension, null, null, ref num);
				StringBuilder stringBuilder = new StringBuilder((int)num);
				// The second call fills a buffer sized from the first call; num is passed by
				// reference in both calls.
				AssocQueryString(Platform.Shell.AssocFlags.Verify, Platform.Shell.AssocStr.Executable, extension, null, stringBuilder, ref num);
				return stringBuilder.ToString();
			}

			internal static void SetTreeViewSpacing(TreeView treeView, int value, int key1, int key2)
			{
				// An XOR of 42 sets ItemHeight and 43 sets Indent; any other XOR loops forever.
				while (true)
				{
					switch (key2 ^ key1)
					{
						case 42:
							treeView.ItemHeight = value;
							return;
						case 43:
							treeView.Indent = value;
							return;
					}
				}
			}

			internal static string ConcatParts(string first, string second, string third, string fourth, int key1, int key2)
			{
				// Needs an XOR of 105; BuildSystemSummary passes 117 and 28, and 117 ^ 28 = 105.
				while ((key2 ^ key1) != 105)
				{
				}
				return first + second + third + fourth;
			}

			internal static void WriteLineTo(TextWriter textWriter, string text, int key1, int key2)
			{
				while ((key2 ^ key1) != 12)
				{
				}
				textWriter.WriteLine(text);
			}

			internal static Color PickColor(int key1, int key2)
			{
				while (true)
				{
					// An XOR of 48 returns Blue and 49 returns Transparent; any other value never
					// returns.
					switch (key2 ^ key1)
					{
						case 48:
							return Color.Blue;
						case 49:
							return Color.Transparent;
					}
				}
			}

			/// <summary>
			/// Bit values passed straight to AssocQueryString; InitByExeName and OpenByExeName
			/// share the value 2.
			/// </summary>
			[Flags]
			public enum AssocFlags
			{
				InitNoRemapClsid = 1,
				InitByExeName = 2,
				OpenByExeName = 2,
				InitDefaultToStar = 4,
				InitDefaultToFolder = 8,
				NoUserSettings = 16,
				NoTruncate = 32,
				Verify = 64,
				RemapRunDll = 128,
				NoFixUps = 256,
				IgnoreBaseClass = 512
			}

			/// <summary>
			/// String kinds the native call can return; GetFileAssociation asks only for
			/// Executable.
			/// </summary>
			public enum AssocStr
			{
				Command = 1,
				Executable = 2,
				FriendlyDocName = 3,
				FriendlyAppName = 4,
				NoOpen = 5,
				ShellNewValue = 6,
				DdeCommand = 7,
				DdeIfExec = 8,
				DdeApplication = 9,
				DdeTopic = 10
			}
		}
	}
}
