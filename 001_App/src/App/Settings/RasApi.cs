/*
 * Wraps the Windows Remote Access Service API. DialEntry fills a DialParams record and dials a
 * phonebook entry through RasDial, and RasHangUp ends a connection by its handle. GetEntryNames
 * lists the phonebook entries through RasEnumEntries. The structs mirror the native layouts, so
 * their field order, packing and fixed string sizes must not change. The remaining methods forward
 * one call each to reflection, web request, WinForms and collection members.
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

	public class RasApi
	{
		/// <summary>
		/// Mirrors the native dial parameters record; each string size counts its terminating null,
		/// and Size must hold the marshalled size before the struct is passed to RasDial.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
		public struct DialParams
		{
			public int Size;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string EntryName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
			public string PhoneNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
			public string CallbackNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string UserName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string Password;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string Domain;
		}

		[DllImport("rasapi32.dll", EntryPoint = "RasDial", CharSet = CharSet.Auto)]
		public static extern int RasDial(nint extensions, string phonebook, ref DialParams dialParams, int notifierType, nint notifier, ref nint connection);

		[DllImport("rasapi32.dll", EntryPoint = "RasHangUp", CharSet = CharSet.Auto)]
		public static extern uint RasHangUp(nint connection);

		/// <summary>
		/// Dials entryName from the default phonebook (null phonebook) with the given credentials;
		/// phone, callback and domain values come from MessageDialog.DecryptString. With no
		/// notifier, RasDial runs synchronously and returns 0 on success or a RAS error code,
		/// writing the connection handle to connection.
		/// </summary>
		public static int DialEntry(string entryName, string userName, string password, ref nint connection)
		{
			DialParams dialParams = default(DialParams);
			dialParams.Size = Marshal.SizeOf(typeof(DialParams));
			dialParams.EntryName = entryName;
			dialParams.PhoneNumber = MessageDialog.DecryptString(299653651, 4);
			dialParams.CallbackNumber = MessageDialog.DecryptString(299653653, 2);
			dialParams.UserName = userName;
			dialParams.Password = password;
			dialParams.Domain = MessageDialog.DecryptString(299653652, 3);
			nint intPtr = IntPtr.Zero;
			return RasDial(IntPtr.Zero, null, ref dialParams, -1, intPtr, ref connection);
		}

		/// <summary>
		/// Native entry-name record; Size must be set in every array element before enumeration.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct EntryName
		{
			public int Size;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string EntryName2;
		}

		[DllImport("rasapi32.dll", EntryPoint = "RasEnumEntries", CharSet = CharSet.Auto)]
		public static extern uint RasEnumEntries(string reserved, string phonebook, [In] [Out] EntryName[] entries, ref int bufferSize, out int entryCount);

		/// <summary>
		/// Probes with a one-element buffer: RasEnumEntries reports the real count and the needed
		/// byte size, and when more than one entry exists the array is rebuilt at that length and
		/// enumerated again. For example, three entries give count 3 and bufferSize 3 × entrySize
		/// on the first call, then a filled three-element array on the second.
		/// </summary>
		public static string[] GetEntryNames()
		{
			int count = 1;
			int entrySize = 0;
			int bufferSize = 0;
			EntryName[] entries = null;
			entrySize = Marshal.SizeOf(typeof(EntryName));
			bufferSize = count * entrySize;
			entries = new EntryName[1]
			{
				new EntryName
				{
					Size = entrySize
				}
			};
			RasEnumEntries(null, null, entries, ref bufferSize, out count);
			if (count > 1)
			{
				entries = new EntryName[count];
				for (int i = 0; i < entries.Length; i++)
				{
					entries[i].Size = entrySize;
				}
				RasEnumEntries(null, null, entries, ref bufferSize, out count);
			}
			if (entries.Length >= 1)
			{
				string[] names = new string[entries.Length];
				// With no entries the one-element probe array stays, so the result is a single
				// null name rather than an empty array.
				if (count > 0)
				{
					for (int j = 0; j < entries.Length; j++)
					{
						names[j] = entries[j].EntryName2;
					}
				}
				return names;
			}
			return null;
		}

		internal static System.Reflection.FieldInfo FindField(Type type, string name, System.Reflection.BindingFlags flags, int key1, int key2)
		{
			return type.GetField(name, flags);
		}

		internal static void AbortRequest(System.Net.WebRequest request, int key1, int key2)
		{
			request.Abort();
		}

		internal static IAsyncResult BeginRequest(System.Net.WebRequest request, System.AsyncCallback callback, object state, int key1, int key2)
		{
			return request.BeginGetResponse(callback, state);
		}

		internal static void SetCreatePrompt(System.Windows.Forms.SaveFileDialog dialog, bool value, int key1, int key2)
		{
			dialog.CreatePrompt = value;
		}

		internal static void SetChecked(System.Windows.Forms.CheckBox checkBox, bool value, int key1, int key2)
		{
			checkBox.Checked = value;
		}

		internal static void SetItem(System.Collections.ArrayList list, int index, object value, int key1, int key2)
		{
			list[index] = value;
		}
	}
}
