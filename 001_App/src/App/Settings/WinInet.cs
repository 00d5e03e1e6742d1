/*
 * Declares WinInet functions for checking, dialling and hanging up the Internet connection.
 * EnsureConnected combines a connection attempt with a state query and reports the Windows error
 * when that query fails. The other methods forward one call each to drawing, WinForms and
 * environment members.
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

	public class WinInet
	{
		[DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState", SetLastError = true)]
		private static extern bool InternetGetConnectedState(out int flags, int reserved);

		/// <summary>
		/// Calls InternetAttemptConnect first, then reports whether the machine is online; flags
		/// receives the connection-state bits. errorCode stays -1 unless the query fails, when it
		/// gets the last Windows error, which SetLastError on the import keeps available.
		/// </summary>
		public static bool EnsureConnected(ref int flags, ref int errorCode)
		{
			InternetAttemptConnect(0u);
			errorCode = -1;
			bool connected = InternetGetConnectedState(out flags, 0);
			if (!connected)
			{
				errorCode = ThreadHelper.GetLastError(956, 936);
			}
			return connected;
		}

		[DllImport("wininet.dll", EntryPoint = "InternetAttemptConnect", SetLastError = true)]
		public static extern int InternetAttemptConnect(uint reserved);

		[DllImport("wininet.dll", EntryPoint = "InternetHangUp", CharSet = CharSet.Auto)]
		public static extern int InternetHangUp([MarshalAs(UnmanagedType.U4)] int connection, [MarshalAs(UnmanagedType.U4)] int reserved);

		[DllImport("wininet.dll", EntryPoint = "InternetAutodialHangup", CharSet = CharSet.Auto)]
		public static extern bool InternetAutodialHangup([MarshalAs(UnmanagedType.U4)] int reserved);

		[DllImport("wininet.dll", EntryPoint = "InternetDial", CharSet = CharSet.Auto)]
		public static extern int InternetDial(nint parent, [In] string connectionName, uint flags, ref int connection, uint reserved);

		/// <summary>
		/// Picks the field from the two keys: when key1 XOR key2 is 12, as with 5 and 9, it returns
		/// Height; any other pair returns X.
		/// </summary>
		internal static int GetRectangleComponent(ref System.Drawing.Rectangle rectangle, int key1, int key2)
		{
			if ((key2 ^ key1) == 12)
			{
				return rectangle.Height;
			}
			return rectangle.X;
		}

		internal static void SetItemChecked(System.Windows.Forms.ListViewItem item, bool value, int key1, int key2)
		{
			item.Checked = value;
		}

		internal static string GetSystemDirectory(int key1, int key2)
		{
			return Environment.SystemDirectory;
		}

		internal static void AddCheckedChanged(System.Windows.Forms.RadioButton radioButton, System.EventHandler handler, int key1, int key2)
		{
			radioButton.CheckedChanged += handler;
		}
	}
}
