// Obfuscator proxies (the last two int parameters are keys) that the callers in App.Settings name
// on classes written elsewhere. Each body does the one framework call the name and the argument
// types say; the keys are ignored unless the call sites use more than one key XOR value.
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
	public partial class AboutForm
	{
		internal static int ReadStream(Stream stream, byte[] buffer, int offset, int count, int key1, int key2) { return stream.Read(buffer, offset, count); }
		internal static void SetContextMenu(Control control, ContextMenu menu, int key1, int key2) { control.ContextMenu = menu; }
		internal static void SetTabIndex(Control control, int tabIndex, int key1, int key2) { control.TabIndex = tabIndex; }
		internal static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int key1, int key2) { return MessageBox.Show(owner, text, caption, buttons, icon); }
	}

	public partial class BrowserDetector
	{
		internal static void SetToolBarButtonEnabled(ToolBarButton button, bool enabled, int key1, int key2) { button.Enabled = enabled; }
	}

	public partial class CategoryController
	{
		internal static bool IsEqualString(string first, string second, int key1, int key2) { return first == second; }
		internal static void SetToolTipText(ToolTip toolTip, Control control, string text, int key1, int key2) { toolTip.SetToolTip(control, text); }
	}

	public partial class ComponentSelector
	{
		internal static void ClearList(ArrayList list, int key1, int key2) { list.Clear(); }
	}

	public partial class ConnectionSettingsControl
	{
		internal static Uri GetRequestUri(WebRequest request, int key1, int key2) { return request.RequestUri; }
		internal static void SetMaximum(NumericUpDown numeric, decimal maximum, int key1, int key2) { numeric.Maximum = maximum; }
	}

	public partial class ControlLayout
	{
		internal static FormWindowState GetWindowState(Form form, int key1, int key2) { return form.WindowState; }
		internal static int ParseInt(string text, int key1, int key2) { return int.Parse(text); }
		internal static void ႳႣ(Control control, int key1, int key2) { control.SuspendLayout(); }
	}

	public partial class CookieImporter
	{
		internal static bool QueueWork(WaitCallback callback, object state, int key1, int key2) { return ThreadPool.QueueUserWorkItem(callback, state); }
	}

	public partial class CookieListControl
	{
		internal static void SetTrayIconVisible(NotifyIcon icon, bool visible, int key1, int key2) { icon.Visible = visible; }
		internal static DialogResult ShowModalDialog(Form form, IWin32Window owner, int key1, int key2) { return form.ShowDialog(owner); }
	}

	public partial class CookieStore
	{
		internal static Encoding GetEncoding(int key1, int key2) { return Encoding.ASCII; }
		internal static int GetRectangleLeft(ref Rectangle rectangle, int key1, int key2) { return rectangle.Left; }
		internal static Encoding Ⴈ(int key1, int key2) { return Encoding.ASCII; }

		public partial class CookieEntry
		{
			internal static string Ⴄ(NetworkCredential credential, int key1, int key2) { return credential.UserName; }
		}
	}

	public partial class DialogOptions
	{
		internal static void SetDefaultExtension(FileDialog dialog, string extension, int key1, int key2) { dialog.DefaultExt = extension; }
		internal static void SetMenuIndex(MenuItem item, int index, int key1, int key2) { item.Index = index; }
	}

	public partial class DownloadTask
	{
		internal static void DeleteRegistryValue(RegistryKey key, string name, bool throwOnMissingValue, int key1, int key2) { key.DeleteValue(name, throwOnMissingValue); }
		internal static Icon GetQuestionIcon(int key1, int key2) { return SystemIcons.Question; }
	}

	public partial class DragDropOverlayForm
	{
		internal static void FlushStream(Stream stream, int key1, int key2) { stream.Flush(); }
		internal static TreeNode GetParentNode(TreeNode node, int key1, int key2) { return node.Parent; }
		internal static string GetStartupPath(int key1, int key2) { return Application.StartupPath; }
		internal static string SubstringFrom(string text, int startIndex, int key1, int key2) { return text.Substring(startIndex); }
		internal static void WriteLineTo(TextWriter writer, string text, int key1, int key2) { writer.WriteLine(text); }
	}

	public partial class EditorForm
	{
		internal static object InvokeDelegate(Control control, Delegate method, object[] args, int key1, int key2) { return control.Invoke(method, args); }
		internal static int ToWindowHandle(IntPtr handle, int key1, int key2) { return handle.ToInt32(); }

		public partial class Result
		{
			internal static TreeNode GetTreeNode(TreeNodeCollection nodes, int index, int key1, int key2) { return nodes[index]; }

			/// <summary>
			/// A key XOR of 100 reads Visible (forms and panels), 101 reads Enabled (the progress
			/// window's action button).
			/// </summary>
			internal static bool IsControlEnabled(Control control, int key1, int key2)
			{
				switch (key2 ^ key1)
				{
				case 100:
					return control.Visible;
				case 101:
					return control.Enabled;
				}
				while (true)
				{
				}
			}
		}
	}

	public partial class FileSelectorPanel
	{
		internal static string Combine(string text, object value, int key1, int key2) { return string.Concat(text, value); }
		internal static void DisposeContainer(System.ComponentModel.Container container, int key1, int key2) { container.Dispose(); }
		internal static void StartTimer(System.Windows.Forms.Timer timer, int key1, int key2) { timer.Start(); }
	}

	public partial class FlatStyler
	{
		internal static char GetCharAt(string text, int index, int key1, int key2) { return text[index]; }
		internal static void SetEnabled(Control control, bool enabled, int key1, int key2) { control.Enabled = enabled; }
	}

	public partial class FolderSelectionControl
	{
		internal static int GetRectangleTop(ref Rectangle rectangle, int key1, int key2) { return rectangle.Top; }
		internal static void SetItemHeight(TreeView treeView, int height, int key1, int key2) { treeView.ItemHeight = height; }
	}

	public partial class FolderSelectionPresenter
	{
		internal static void ActivateForm(Form form, int key1, int key2) { form.Activate(); }
		internal static DialogResult ShowFormDialog(Form form, int key1, int key2) { return form.ShowDialog(); }
	}

	public partial class FontHelper
	{
		internal static IAsyncResult BeginRead(Stream stream, byte[] buffer, int offset, int count, AsyncCallback callback, object state, int key1, int key2) { return stream.BeginRead(buffer, offset, count, callback, state); }
		internal static void ResetRequest(WebRequest request, int timeout, int key1, int key2) { request.Timeout = timeout; }

		public partial class ColumnWidthSetter
		{
			internal static int FindChar(string text, char value, int key1, int key2) { return text.LastIndexOf(value); }
		}
	}

	public partial class FormBuilder
	{
		internal static void SetButtonFlatStyle(ButtonBase button, FlatStyle style, int key1, int key2) { button.FlatStyle = style; }
		internal static void SetNodeTag(TreeNode node, object tag, int key1, int key2) { node.Tag = tag; }
	}

	public partial class GroupStyler
	{
		internal static void ႨႷ(GroupBox groupBox, FlatStyle style, int key1, int key2) { groupBox.FlatStyle = style; }
	}

	public partial class Helpers
	{
		internal static void CloseRegistryKey(RegistryKey key, int key1, int key2) { key.Close(); }
	}

	public partial class IntervalScheduler
	{
		internal static bool IsNodeSelected(TreeNode node, int key1, int key2) { return node.IsSelected; }
		internal static bool IsToolButtonActive(ToolBarButton button, int key1, int key2) { return button.Pushed; }
		internal static void SetFormIcon(Form form, Icon icon, int key1, int key2) { form.Icon = icon; }
	}

	public partial class ItemListPanel
	{
		internal static IPAddress[] GetAddressList(IPHostEntry hostEntry, int key1, int key2) { return hostEntry.AddressList; }
		internal static void SetNumericValue(NumericUpDown numeric, decimal value, int key1, int key2) { numeric.Value = value; }
		internal static void SetTabStop(Control control, bool tabStop, int key1, int key2) { control.TabStop = tabStop; }
		internal static string ToText(object value, int key1, int key2) { return value.ToString(); }
	}

	public partial class ItemTracker
	{
		internal static int ႨႳ(string text, int key1, int key2) { return int.Parse(text); }
	}

	public partial class ListHelper
	{
		internal static int AddItem(ArrayList list, object item, int key1, int key2) { return list.Add(item); }
		internal static int AddToList(ArrayList list, object item, int key1, int key2) { return list.Add(item); }
		internal static void EnterLock(object obj, int key1, int key2) { Monitor.Enter(obj); }
		internal static int GetMenuItemIndex(MenuItem item, int key1, int key2) { return item.Index; }
		internal static void ႭႭ(TextBox textBox, char passwordChar, int key1, int key2) { textBox.PasswordChar = passwordChar; }
	}

	public partial class MenuController
	{
		internal static string FinishStringBuilder(StringBuilder builder, int key1, int key2) { return builder.ToString(); }
	}

	public partial class MessageBoxHelper
	{
		internal static int ParseValue(string text, int key1, int key2) { return int.Parse(text); }

		/// <summary>
		/// A key XOR of 70 sets the Filter (always followed by FilterIndex at the call sites), 71
		/// the FileName (built from the DefaultExt), 72 the Title.
		/// </summary>
		internal static void SetDialogProperty(FileDialog dialog, string value, int key1, int key2)
		{
			switch (key2 ^ key1)
			{
			case 70:
				dialog.Filter = value;
				return;
			case 71:
				dialog.FileName = value;
				return;
			case 72:
				dialog.Title = value;
				return;
			}
			while (true)
			{
			}
		}

		internal static short ႰႤ(string text, int key1, int key2) { return short.Parse(text); }
		internal static void ႰႰ(System.Windows.Forms.Timer timer, int key1, int key2) { timer.Stop(); }
	}

	public partial class MessageDialog
	{
		internal static Pen GetSeparatorPen(int key1, int key2) { return SystemPens.ControlDark; }
	}

	public partial class Notice
	{
		internal static void ResumeThread(Thread thread, int key1, int key2) { thread.Resume(); }
		internal static void ႠႠ(System.Windows.Forms.Timer timer, int interval, int key1, int key2) { timer.Interval = interval; }
		internal static Menu.MenuItemCollection Ⴜ(Menu menu, int key1, int key2) { return menu.MenuItems; }
	}

	public partial class PathHelper
	{
		internal static void CloseStream(Stream stream, int key1, int key2) { stream.Close(); }
		internal static decimal GetNumericValue(NumericUpDown numeric, int key1, int key2) { return numeric.Value; }
		internal static Icon GetWarningIcon(int key1, int key2) { return SystemIcons.Warning; }
	}

	public partial class PatternCollection
	{
		internal static WindowsIdentity GetCurrentIdentity(int key1, int key2) { return WindowsIdentity.GetCurrent(); }
	}

	public partial class PatternRule
	{
		internal static string TrimText(string text, int key1, int key2) { return text.Trim(); }
	}

	public partial class ProxyOptionsPanel
	{
		internal static int GetRectangleWidth(ref Rectangle rectangle, int key1, int key2) { return rectangle.Width; }
		internal static DialogResult ShowFormDialog(Form form, IWin32Window owner, int key1, int key2) { Form before = form.Owner; try { return form.ShowDialog(owner); } finally { form.Owner = before; } }
	}

	public partial class RegistrySnapshot
	{
		internal static DateTime GetCurrentTime(int key1, int key2) { return DateTime.Now; }
		internal static void InterruptThread(Thread thread, int key1, int key2) { thread.Interrupt(); }
		internal static IPHostEntry ResolveHost(string hostName, int key1, int key2) { return Dns.Resolve(hostName); }
		internal static TimeSpan ToTimeSpan(int seconds, int key1, int key2) { return TimeSpan.FromSeconds(seconds); }
	}

	public partial class SettingsPanel
	{
		internal static void AddValueChanged(NumericUpDown numeric, EventHandler handler, int key1, int key2) { numeric.ValueChanged += handler; }
		internal static bool IsLetterChar(char value, int key1, int key2) { return char.IsLetter(value); }
	}

	public partial class SettingsStore
	{
		internal static int GetNodeIndex(TreeNode node, int key1, int key2) { return node.Index; }
		internal static bool IsConnected(Socket socket, int key1, int key2) { return socket.Connected; }
		internal static Type ResolveType(RuntimeTypeHandle handle, int key1, int key2) { return Type.GetTypeFromHandle(handle); }

		public partial class Entry
		{
			internal static Color DefaultColor(int key1, int key2) { return SystemColors.ActiveBorder; }
		}

		public partial class SettingEntry
		{
			internal static int GetNativeWordOrError(int key1, int key2) { return System.Runtime.InteropServices.Marshal.GetLastWin32Error(); }
		}
	}

	public partial class SettingsStore2
	{
		internal static object GetRegistryValue(RegistryKey key, string name, object defaultValue, int key1, int key2) { return key.GetValue(name, defaultValue); }
		internal static bool IsDigitChar(char value, int key1, int key2) { return char.IsDigit(value); }
		internal static int SendSocket(Socket socket, byte[] buffer, int size, SocketFlags flags, int key1, int key2) { return socket.Send(buffer, size, flags); }
		internal static void SetMaxLength(TextBoxBase textBox, int maxLength, int key1, int key2) { textBox.MaxLength = maxLength; }
	}

	public partial class ShellIcons
	{
		internal static void InsertItem(ArrayList list, int index, object value, int key1, int key2) { list.Insert(index, value); }
	}

	public partial class SoundPlayer
	{
		internal static OperatingSystem GetOperatingSystem(int key1, int key2) { return Environment.OSVersion; }
		internal static string ReplaceText(string text, string oldValue, string newValue, int key1, int key2) { return text.Replace(oldValue, newValue); }
	}

	public partial class StatusPresenter
	{
		internal static string ToLowerText(string text, int key1, int key2) { return text.ToLower(); }
	}

	public partial class TextCodec
	{
		internal static bool ContainsItem(ArrayList list, object item, int key1, int key2) { return list.Contains(item); }
		internal static bool FileExists(string path, int key1, int key2) { return File.Exists(path); }
	}

	public partial class TextFileEditor
	{
		internal static void SetControlLocation(Control control, Point location, int key1, int key2) { control.Location = location; }
		internal static void SetNumericMinimum(NumericUpDown numeric, decimal minimum, int key1, int key2) { numeric.Minimum = minimum; }
		internal static void SetRadioChecked(RadioButton radioButton, bool value, int key1, int key2) { radioButton.Checked = value; }
	}

	public partial class ThreadHelper
	{
		internal static int GetLastError(int key1, int key2) { return System.Runtime.InteropServices.Marshal.GetLastWin32Error(); }
		internal static void Sleep(int milliseconds, int key1, int key2) { Thread.Sleep(milliseconds); }
	}

	public partial class UpdateChecker
	{
		/// <summary>
		/// A key XOR of 94 sets AutoScale, 95 MaximizeBox, 96 MinimizeBox.
		/// </summary>
		internal static void ConfigureForm(Form form, bool value, int key1, int key2)
		{
			switch (key2 ^ key1)
			{
			case 94:
				form.AutoScale = value;
				return;
			case 95:
				form.MaximizeBox = value;
				return;
			case 96:
				form.MinimizeBox = value;
				return;
			}
			while (true)
			{
			}
		}

		internal static Size GetClientSize(Control control, int key1, int key2) { return control.ClientSize; }
		internal static string ReadSetting(WebHeaderCollection headers, string name, int key1, int key2) { return headers[name]; }
	}

	public partial class UpdateChecker2
	{
		internal static StringBuilder AppendChar(StringBuilder builder, char value, int key1, int key2) { return builder.Append(value); }

		/// <summary>
		/// A key XOR of 60 reads the control's Bounds, 61 the bounds of the screen that shows it.
		/// </summary>
		internal static Rectangle GetControlBounds(Control control, int key1, int key2)
		{
			switch (key2 ^ key1)
			{
			case 60:
				return control.ClientRectangle;
			case 61:
				return Screen.GetBounds(control);
			}
			while (true)
			{
			}
		}
	}

	public partial class UpdateInfo
	{
		internal static DialogResult ShowDialogOwner(CommonDialog dialog, IWin32Window owner, int key1, int key2) { return dialog.ShowDialog(owner); }
	}

	public partial class UserSettings
	{
		internal static string GetLocalPath(Uri uri, int key1, int key2) { return uri.LocalPath; }
		internal static ListView.SelectedListViewItemCollection GetSelectedItems(ListView listView, int key1, int key2) { return listView.SelectedItems; }
		internal static void SetControlText(Control control, string text, int key1, int key2) { control.Text = text; }
	}

	public partial class UserSettings2
	{
		internal static ToolBarButton GetClickedButton(ToolBarButtonClickEventArgs e, int key1, int key2) { return e.Button; }
		internal static string GetControlText(Control control, int key1, int key2) { return control.Text; }
		internal static object GetNodeTag(TreeNode node, int key1, int key2) { return node.Tag; }
	}

	public partial class WebRequestCreator
	{
		internal static TreeNode GetNode(TreeViewEventArgs e, int key1, int key2) { return e.Node; }
		internal static Process StartProcess(string fileName, int key1, int key2) { return Process.Start(fileName); }
	}

	public partial class WindowInfo
	{
		/// <summary>
		/// A key XOR of 109 sets RestoreDirectory, 110 CheckFileExists.
		/// </summary>
		internal static void ConfigureFileDialog(FileDialog dialog, bool value, int key1, int key2)
		{
			switch (key2 ^ key1)
			{
			case 109:
				dialog.RestoreDirectory = value;
				return;
			case 110:
				dialog.CheckFileExists = value;
				return;
			}
			while (true)
			{
			}
		}
	}
}
