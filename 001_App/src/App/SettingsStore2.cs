/*
 * Keeps nine on/off display flags and moves them to and from integer values under
 * AppContext.SettingsKey, using ValueConverter.ToBool on read and ValueConverter.ToInt on write.
 * Each of the two methods handles the flags one after another inside a single try block, so a
 * failure stops the flags that come after it. Each static member forwards to one framework call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App
{
	public class SettingsStore2
	{
		public void LoadSettings()
		{
			// Any exception, including a failed cast, is caught silently and ends loading there.
			// Fields read before it keep their new values, and the rest keep what they held
			// before.
			try
			{
				// Every read passes 1 as the default, so a missing value yields 1. The (int) cast
				// throws if a value is stored as another type, such as a string.
				RegistryKey key = AppContext.SettingsKey;
				this.ShowBar = ValueConverter.ToBool((int)key.GetValue(NameLookup.GetString(1946976853, 5), 1));
				this.ShowPanel = ValueConverter.ToBool((int)key.GetValue(ValueReader.GetString(773784827, 7), 1));
				this.ShowLog = ValueConverter.ToBool((int)key.GetValue(NativeWindow.GetString(733936539, 7), 1));
				this.ShowWindow = ValueConverter.ToBool((int)key.GetValue(Strings.StringPool.GetString(440369588, 6), 1));
				this.ShowToolbar = ValueConverter.ToBool((int)key.GetValue(StringTable.GetString(537781390, 1), 1));
				this.ShowStatus = ValueConverter.ToBool((int)key.GetValue(NameLookup.GetString(1946976865, 0), 1));
				this.ShowTray = ValueConverter.ToBool((int)key.GetValue(ValueReader.GetString(773784720, 1), 1));
				this.ShowSearch = ValueConverter.ToBool((int)key.GetValue(NativeWindow.GetString(733936609, 8), 1));
				this.ShowHelp = ValueConverter.ToBool((int)key.GetValue(Strings.StringPool.GetString(440369537, 1), 1));
			}
			catch (Exception)
			{
			}
		}

		public void SaveSettings()
		{
			// A failed write skips every later write and is reported in a message box with the
			// exception's message and stack trace, unlike LoadSettings, which stays silent.
			try
			{
				RegistryKey key = AppContext.SettingsKey;
				key.SetValue(NameLookup.GetString(1946976854, 6), ValueConverter.ToInt(this.ShowBar));
				key.SetValue(ValueReader.GetString(773784825, 5), ValueConverter.ToInt(this.ShowPanel));
				key.SetValue(NativeWindow.GetString(733936539, 7), ValueConverter.ToInt(this.ShowLog));
				key.SetValue(Strings.StringPool.GetString(440369584, 2), ValueConverter.ToInt(this.ShowWindow));
				key.SetValue(StringTable.GetString(537781386, 5), ValueConverter.ToInt(this.ShowToolbar));
				key.SetValue(NameLookup.GetString(1946976868, 5), ValueConverter.ToInt(this.ShowStatus));
				key.SetValue(ValueReader.GetString(773784726, 7), ValueConverter.ToInt(this.ShowTray));
				key.SetValue(NativeWindow.GetString(733936622, 7), ValueConverter.ToInt(this.ShowSearch));
				key.SetValue(Strings.StringPool.GetString(440369540, 4), ValueConverter.ToInt(this.ShowHelp));
			}
			catch (Exception ex)
			{
				MessageBox.Show(FileUtil.GetString(534147359, 1) + ex.Message + ValueReader.GetString(773787342, 8) + ex.StackTrace);
			}
		}

		/// <summary>
		/// InitializeArray throws if the array's element type or size does not fit the field's
		/// data.
		/// </summary>
		internal static void InitArray(Array array, RuntimeFieldHandle field, int key1, int key2)
		{
			RuntimeHelpers.InitializeArray(array, field);
		}

		internal static void SetMenuEnabled(MenuItem item, bool enabled, int key1, int key2)
		{
			item.Enabled = enabled;
		}

		internal static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, int key1, int key2)
		{
			return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
		}

		internal static string BuilderToString(StringBuilder builder, int key1, int key2)
		{
			return builder.ToString();
		}

		internal static void AddButtonClick(ToolBar toolBar, ToolBarButtonClickEventHandler handler, int key1, int key2)
		{
			toolBar.ButtonClick += handler;
		}

		/// <summary>
		/// All flags start true, so an instance that never loads reads as every flag on.
		/// </summary>
		public bool ShowBar = true;

		public bool ShowPanel = true;

		public bool ShowLog = true;

		public bool ShowWindow = true;

		public bool ShowStatus = true;

		public bool ShowToolbar = true;

		public bool ShowTray = true;

		public bool ShowSearch = true;

		public bool ShowHelp = true;
	}
}
