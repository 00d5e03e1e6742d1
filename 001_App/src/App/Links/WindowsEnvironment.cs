using System;
using System.Net;
using System.Security.Principal;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace App.Links
{
	public class WindowsEnvironment
	{
		public static bool IsVistaOrLater()
		{
			return RuntimeInfo.Ⴀ(RegistrySettings.GetOsVersion(143, 226), 240, 169).Major >= 6;
		}

		public static bool IsAdministrator()
		{
			WindowsIdentity windowsIdentity = AsyncWebRequestState.GetCurrentIdentity(883, 832);
			WindowsPrincipal windowsPrincipal = new WindowsPrincipal(windowsIdentity);
			return windowsPrincipal.IsInRole(FlagNameTable.ႨႤ(791391304, 7));
		}

		internal static void SetMaximum(System.Windows.Forms.NumericUpDown control, decimal maximum, int check1, int check2)
		{
			control.Maximum = maximum;
		}

		internal static void SetRange(HttpWebRequest request, int range, int check1, int check2)
		{
			request.AddRange(range);
		}

		internal static void SetTag(Control control, object tag, int check1, int check2)
		{
			control.Tag = tag;
		}

		internal static byte[] GetBytes(Encoding encoding, string text, int check1, int check2)
		{
			return encoding.GetBytes(text);
		}

		internal static object InvokeDelegate(Delegate method, object[] args, int check1, int check2)
		{
			return method.DynamicInvoke(args);
		}

		internal static Uri GetProxyAddress(WebProxy proxy, int check1, int check2)
		{
			return proxy.Address;
		}

		internal static ToolBarButton GetClickedButton(ToolBarButtonClickEventArgs args, int check1, int check2)
		{
			return args.Button;
		}

		public class NativeShell
		{
			[DllImport("Shlwapi.dll", EntryPoint = "AssocQueryString", CharSet = CharSet.Auto, SetLastError = true)]
			public static extern uint AssocQueryString(WindowsEnvironment.NativeShell.AssocFlags flags, WindowsEnvironment.NativeShell.AssocStr str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In][Out] ref uint pcchOut);

			public static string GetFileAssociation(string extension)
			{
				uint num = default(uint);
				StringBuilder stringBuilder = default(StringBuilder);
				string end;
				if (CharAccess.Ⴄ(extension, 0, 10, 28) != '.')
				{
					extension = PrefixMatcher.ႭႭ('.', extension, 436, 453);
				}
				num = 0u;
				AssocQueryString(WindowsEnvironment.NativeShell.AssocFlags.VerifyExists, WindowsEnvironment.NativeShell.AssocStr.Executable, extension, null, null, ref num);
				stringBuilder = new StringBuilder((int)num);
				AssocQueryString(WindowsEnvironment.NativeShell.AssocFlags.VerifyExists, WindowsEnvironment.NativeShell.AssocStr.Executable, extension, null, stringBuilder, ref num);
				end = stringBuilder.ToString();
				return end;
			}

			internal static bool StartsWithText(string text, string prefix, int check1, int check2)
			{
				return text.StartsWith(prefix);
			}

			internal static void SetGridLines(ListView listView, bool gridLines, int check1, int check2)
			{
				listView.GridLines = gridLines;
			}

			internal static void ExitApplication(int check1, int check2)
			{
				Application.Exit();
			}

			internal static Point GetLocation(Control control, int check1, int check2)
			{
				return control.Location;
			}

			internal static IntPtr ToIntPtr(int value, int check1, int check2)
			{
				return new IntPtr(value);
			}

			internal static object GetComObject(IntPtr unknown, Type type, int check1, int check2)
			{
				return Marshal.GetTypedObjectForIUnknown(unknown, type);
			}

			internal static void SetClientSize(Control control, Size size, int check1, int check2)
			{
				control.ClientSize = size;
			}

			internal static string[] GetFiles(string path, int check1, int check2)
			{
				return Directory.GetFiles(path);
			}

			internal static void AddNodes(TreeNodeCollection nodes, TreeNode[] newNodes, int check1, int check2)
			{
				nodes.AddRange(newNodes);
			}

			[Flags]
			public enum AssocFlags
			{
				InitNoRemapClsid = 1,
				InitByExeName = 2,
				OpenByExeName = 2,
				InitDefaultToStar = 4,
				InitDefaultToFolder = 8,
				NoUserSettings = 0x10,
				NoTruncate = 0x20,
				VerifyExists = 0x40,
				RemapExe = 0x80,
				NoFixUps = 0x100,
				IgnoreBaseClass = 0x200
			}

			public enum AssocStr
			{
				Command = 1,
				Executable,
				FriendlyAppName,
				FriendlyDocName,
				NoOpen,
				ShellNewValue,
				DdeCommand,
				DdeIfExec,
				DdeApplication,
				DdeTopic
			}
		}
	}
}
