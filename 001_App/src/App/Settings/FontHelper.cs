using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// The program's Windows calls, written in managed code. Window calls reach the windows of this
	/// process only (Application.OpenForms); a window that is not found answers as the Windows call
	/// answers when it fails. File handles are FileStreams kept in a table under a handle number.
	/// Power-off, log-off, restart and hang-up never act on this machine: they answer as a refused
	/// call. The machine id is made from Environment values.
	/// </summary>
	public partial class FontHelper
	{
		/// <summary>
		/// The data block of WM_COPYDATA: Data is the sender's tag, Length the count of characters
		/// and Pointer the text.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public partial struct CopyDataStruct
		{
			public int Data;
			public int Length;
			public IntPtr Pointer;
		}

		/// <summary>
		/// Finds an open window of this process by its title; the class name is not looked at.
		/// IntPtr.Zero when none has that title, as FindWindow answers.
		/// </summary>
		public static IntPtr FindWindow(string className, string windowName)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.Text == windowName)
					return form.Handle;
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Delivers the message to the window of this process with that handle and returns its
		/// result; IntPtr.Zero when no such window exists.
		/// </summary>
		public static IntPtr SendMessage(IntPtr window, int message, IntPtr wParam, IntPtr lParam)
		{
			Control control = Control.FromHandle(window);
			if (control == null)
				return IntPtr.Zero;
			Message m = Message.Create(window, message, wParam, lParam);
			object[] args = new object[] { m };
			// WndProc is protected; the window handles the message on this thread, as SendMessage
			// does for a window of the calling thread.
			typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, args);
			return ((Message)args[0]).Result;
		}

		/// <summary>
		/// Sends a WM_COPYDATA block. The block is copied to unmanaged memory for the time of the
		/// call, since the receiver reads it through the message's lParam.
		/// </summary>
		public static IntPtr SendCopyData(IntPtr window, uint message, uint wParam, ref CopyDataStruct data)
		{
			IntPtr block = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CopyDataStruct)));
			try
			{
				Marshal.StructureToPtr(data, block, false);
				return SendMessage(window, (int)message, new IntPtr((long)wParam), block);
			}
			finally
			{
				Marshal.FreeHGlobal(block);
			}
		}

		/// <summary>
		/// Shows (5, SW_SHOW) or hides (0, SW_HIDE) a window of this process. Returns whether it
		/// was visible before; false when no such window exists.
		/// </summary>
		public static bool ShowWindow(int window, int command)
		{
			Control control = Control.FromHandle(new IntPtr(window));
			if (control == null)
				return false;
			bool wasVisible = control.Visible;
			if (command == 0)
				control.Hide();
			else
				control.Show();
			return wasVisible;
		}

		/// <summary>
		/// The number of lines a text box shows (EM_GETLINECOUNT): 1 for an empty box, and 1 for a
		/// handle that is not a text box of this process.
		/// </summary>
		public static int GetLineCount(IntPtr window)
		{
			TextBoxBase textBox = Control.FromHandle(window) as TextBoxBase;
			if (textBox == null || textBox.TextLength == 0)
				return 1;
			return textBox.GetLineFromCharIndex(textBox.TextLength) + 1;
		}

		/// <summary>
		/// FlashWindow. Nothing managed flashes a window, so this answers as the call does for a
		/// window that was not active: 0.
		/// </summary>
		public static int SetWindowState(int window, int invert)
		{
			return 0;
		}

		/// <summary>
		/// The machine id: the hardware fingerprint's ids (cpu, bios, disk, base board, video, mac)
		/// each packed into a number, joined by dashes. Where WMI answers nothing (Mono) each part
		/// is empty.
		/// </summary>
		public static string GetSystemId()
		{
			return HardwareFingerPrint.pack(HardwareFingerPrint.cpuId()) + "-" + HardwareFingerPrint.pack(HardwareFingerPrint.biosId()) + "-" + HardwareFingerPrint.pack(HardwareFingerPrint.diskId()) + "-" + HardwareFingerPrint.pack(HardwareFingerPrint.baseId()) + "-" + HardwareFingerPrint.pack(HardwareFingerPrint.videoId()) + "-" + HardwareFingerPrint.pack(HardwareFingerPrint.macId());
		}

		/// <summary>
		/// The machine id, under the name the update and product checks use.
		/// </summary>
		public static string GetIdentity()
		{
			return GetSystemId();
		}

		/// <summary>
		/// After-download actions on the computer. None of them acts on this machine: each answers
		/// false, as the Windows call does when it is refused.
		/// </summary>
		public partial class ColumnWidthSetter
		{
			static bool active;

			/// <summary>Shut down.</summary>
			public static bool PowerOff(bool force)
			{
				return false;
			}

			/// <summary>Stand by (hibernate false) or hibernate (hibernate true).</summary>
			public static bool PowerOff(bool hibernate, bool force)
			{
				return false;
			}

			public static bool LogOff(bool force)
			{
				return false;
			}

			public static bool Restart(bool force)
			{
				return false;
			}

			/// <summary>Hangs up the dial-up connection.</summary>
			public static bool HangUp()
			{
				return false;
			}

			/// <summary>
			/// Set by the main window's timer while its status file exists. Nothing in the program
			/// reads it back.
			/// </summary>
			public static void SetActive(bool value)
			{
				active = value;
			}
		}

		/// <summary>
		/// File and folder calls. A file handle is a number standing for a FileStream kept in a table
		/// until CloseHandle.
		/// </summary>
		public partial class GraphicsAccessor
		{
			static Hashtable streams = new Hashtable();
			static int lastHandle = 0;

			/// <summary>
			/// Opens the file and hands back the stream and, through handle, its handle number.
			/// </summary>
			public static FileStream OpenFile(ref string path, ref IntPtr handle, FileAccess access, FileMode mode, FileShare share)
			{
				FileStream stream = new FileStream(path, mode, access, share);
				lock (streams)
				{
					handle = new IntPtr(++lastHandle);
					streams[handle] = stream;
				}
				return stream;
			}

			/// <summary>
			/// Closes the stream behind the handle. False for a handle that is not open, as
			/// CloseHandle answers.
			/// </summary>
			public static bool CloseHandle(IntPtr handle)
			{
				FileStream stream;
				lock (streams)
				{
					stream = (FileStream)streams[handle];
					if (stream == null)
						return false;
					streams.Remove(handle);
				}
				stream.Close();
				return true;
			}

			/// <summary>
			/// Creates the folder that is to hold the file, before the file is opened.
			/// </summary>
			public static void PrepareFile(string path)
			{
				CreateFolderOf(path);
			}

			/// <summary>
			/// Creates the folder, with any missing parents. Throws when it cannot.
			/// </summary>
			public static void EnsureDirectory(string path)
			{
				Directory.CreateDirectory(path);
			}

			/// <summary>
			/// Creates the folder of a finished download's target, before the data is moved there.
			/// </summary>
			public static void Register(string path)
			{
				CreateFolderOf(path);
			}

			// The program builds paths with backslashes; a bare file name has no folder to create.
			static void CreateFolderOf(string path)
			{
				int end = path.LastIndexOfAny(new char[] { '\\', '/' });
				if (end > 0)
					EnsureDirectory(path.Substring(0, end));
			}

			/// <summary>
			/// Closes the progress window (WM_CLOSE).
			/// </summary>
			public static void CloseForm(ControlLayout view)
			{
				view.Close();
			}
		}
	}
}
