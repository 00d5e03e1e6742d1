/*
 * Collects small platform helpers: a Shlwapi query that finds the executable registered for a file
 * extension, checks of the OS version and of the current Windows identity's role, and
 * pass-throughs to thread-pool, networking and Windows Forms members. No type here holds fields,
 * so the methods share no state. The one required call order is inside GetFileAssociation, which
 * calls AssocQueryString twice.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Permissions;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Principal;
using App.Settings;
using System.Net;
using Microsoft.Win32;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace App.Settings
{
	public class PlatformHelper
	{
		public class ShellNative
		{
			/// <summary>
			/// Values are bit flags and can be combined; OpenByExeName is an alias with the same
			/// value as InitByExeName (2).
			/// </summary>
			[Flags]
			public enum AssocFlags:int
			{
				NoRemapClsid=1,
				InitByExeName=2,
				OpenByExeName=InitByExeName,
				DefaultToStar=4,
				DefaultToFolder=8,
				NoUserSettings=16,
				NoTruncate=32,
				Verify=64,
				RemapRunDll=128,
				NoFixups=256,
				IgnoreBaseClass=512
			};

			public enum AssocStr
			{
				Command=1,
				Executable=2,
				FriendlyDocName=3,
				FriendlyAppName=4,
				NoOpen=5,
				ShellNewValue=6,
				DdeCommand=7,
				DdeIfExec=8,
				DdeApplication=9,
				DdeTopic=10
			};


			/// <summary>
			/// The pcchOut argument goes in as the buffer size in characters and comes back as the
			/// length Shlwapi needs or wrote.
			/// </summary>
			[DllImport("Shlwapi.dll",EntryPoint="AssocQueryString",SetLastError=true,CharSet=CharSet.Auto)]
			public static extern uint AssocQueryString(AssocFlags flags, AssocStr str, string pszAssoc, string pszExtra,[Out] StringBuilder pszOut,[In,Out] ref uint pcchOut);

			public static string GetFileAssociation(string extension)
			{
				// A bare extension such as "txt" becomes ".txt", the form the association lookup
				// takes.
				if(extension[0]!='.')
					extension='.'+extension;

				uint length=0;

				// With a null buffer this call only reports the required length through length.
				AssocQueryString(AssocFlags.Verify,AssocStr.Executable,extension,null,null,ref length);

				// The buffer capacity comes from the length the first call reported, so the second
				// call has room to write the path.
				StringBuilder result=new StringBuilder((int)length);
				AssocQueryString(AssocFlags.Verify,AssocStr.Executable,extension,null,result,ref length);

				return result.ToString();
			}

			internal static int GetPointerSize(int key1,int key2)
			{
				return IntPtr.Size;
			}

			internal static object GetFieldValue(FieldInfo field,object target,int key1,int key2)
			{
				return field.GetValue(target);
			}

			internal static string GetExceptionMessage(Exception exception,int key1,int key2)
			{
				return exception.Message;
			}

			internal static int GetControlWidth(Control control,int key1,int key2)
			{
				return control.Width;
			}

			internal static string DecodeBytes(Encoding encoding,byte[] bytes,int index,int count,int key1,int key2)
			{
				return encoding.GetString(bytes,index,count);
			}

			internal static void SetConnectionLimit(int limit,int key1,int key2)
			{
				// Sets a process-wide default, which applies to ServicePoint objects created after
				// the change.
				ServicePointManager.DefaultConnectionLimit=limit;
			}
 		}

		public static bool IsWindowsVistaOrLater()
		{
			// True when the major version is 6 or higher, so major 10 gives true and major 5 gives
			// false.
			return ProfileManagerForm.GetOsVersion(SoundPlayer.GetOperatingSystem(230,168),342,359).Major>=6;
		}

		public static bool IsRunningAsAdministrator()
		{
			WindowsIdentity identity=PatternCollection.GetCurrentIdentity(359,356);
			WindowsPrincipal principal=new WindowsPrincipal(identity);
			// IsInRole with a string checks the identity's group membership by group name.
			return principal.IsInRole(MenuController.GetPooledString(1057607827,6));
		}

		internal static RegisteredWaitHandle RegisterWait(WaitHandle waitObject,WaitOrTimerCallback callback,object state,int timeout,bool executeOnlyOnce,int key1,int key2)
		{
			// With executeOnlyOnce false, the wait re-arms after each signal or timeout until it
			// is unregistered.
			return ThreadPool.RegisterWaitForSingleObject(waitObject,callback,state,timeout,executeOnlyOnce);
		}

		internal static void SetControlAnchor(Control control,AnchorStyles anchor,int key1,int key2)
		{
			control.Anchor=anchor;
		}

		internal static string GetUriHost(Uri uri,int key1,int key2)
		{
			return uri.Host;
		}

		internal static void SetCookieValues(CookieContainer container,Uri uri,string cookieHeader,int key1,int key2)
		{
			// SetCookies parses a Set-Cookie style header, which may hold several comma-separated
			// cookies, and stores them under the given URI.
			container.SetCookies(uri,cookieHeader);
		}

		internal static void SetFormBorderStyle(Form form,FormBorderStyle style,int key1,int key2)
		{
			form.FormBorderStyle=style;
		}
	}
}
