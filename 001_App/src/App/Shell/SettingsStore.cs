using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Shell
{
public class SettingsStore
{
	public SettingEntry MainEntry;
	public SettingEntry AlternateEntry;
	public SettingEntry BackupEntry;
	public SettingEntry CustomEntry;
	public class SettingEntry
	{
		public SettingScope Scope;
		public bool IsEnabled = false;
		public string Text = null;
		public SettingEntry(SettingScope scope, Boolean isEnabled, String text)
		{
			this.Scope = scope;
			this.IsEnabled = isEnabled;
			// Text that is null or that trims to the compared value stays null, so callers test
			// Text for null rather than for content.
			if (text != null && text.Trim() != (ErrorStrings.Ⴅ(1956219632, 3)))
			{
				this.Text = text;
			}
		}
		static internal System.Windows.Forms.Control.ControlCollection GetControls(System.Windows.Forms.Control control, Int32 key1, Int32 key2)
		{
			return control.Controls;
		}
		static internal void CloseReader(System.IO.TextReader reader, Int32 key1, Int32 key2)
		{
			reader.Close();
		}
		static internal Char GetCharAt(System.Text.StringBuilder builder, Int32 index, Int32 key1, Int32 key2)
		{
			return builder[index];
		}
		static internal void SetPushed(System.Windows.Forms.ToolBarButton button, Boolean pushed, Int32 key1, Int32 key2)
		{
			button.Pushed = pushed;
		}
		static internal Int64 GetFileLength(System.IO.FileInfo file, Int32 key1, Int32 key2)
		{
			return file.Length;
		}
		static internal bool QueueWork(System.Threading.WaitCallback callback, Object state, Int32 key1, Int32 key2)
		{
			return System.Threading.ThreadPool.QueueUserWorkItem(callback, state);
		}
		static internal void AddItems(System.Collections.ArrayList list, System.Collections.ICollection items, Int32 key1, Int32 key2)
		{
			list.AddRange(items);
		}
		static internal void SetMultiSelect(System.Windows.Forms.ListView listView, Boolean multiSelect, Int32 key1, Int32 key2)
		{
			listView.MultiSelect = multiSelect;
		}
	}
	public enum SettingScope : byte
	{
		Main,
		Alternate,
		Backup,
		Custom,
	}
	public SettingsStore() { }
	public SettingEntry GetEntry(SettingScope scope)
	{
		switch (scope)
		{
			case SettingScope.Main:
				return MainEntry;
			case SettingScope.Alternate:
				return AlternateEntry;
			case SettingScope.Backup:
				return BackupEntry;
			case SettingScope.Custom:
				return CustomEntry;
		}
		// Reached only for a byte value outside the four named scopes.
		return null;
	}
	public void SetEntry(SettingScope scope, SettingEntry entry)
	{
		switch (scope)
		{
			case SettingScope.Main:
				this.MainEntry = entry;
				break;
			case SettingScope.Alternate:
				this.AlternateEntry = entry;
				break;
			case SettingScope.Backup:
				this.BackupEntry = entry;
				break;
			case SettingScope.Custom:
				this.CustomEntry = entry;
				break;
		}
	}
	public void LoadSettings()
	{
		try
		{
			RegistryKey settingsKey = AppState.yq.CreateSubKey((MessageStrings.Ⴜ(1856130334, 5)));
			if (settingsKey != null)
			{
				string[] subKeyNames = settingsKey.GetSubKeyNames();
				if (subKeyNames != null && subKeyNames.Length > 0)
				{

					for (int i = 0; i < subKeyNames.Length; i++)
					{
						string subKeyName = subKeyNames[i];
						// Each subkey gets its own try, so one unreadable entry leaves the other
						// scopes loaded.
						try
						{
							// The subkey name is mapped back to a scope; WriteEntry names each
							// subkey by the scope's byte value, so "0" is Main and "3" is Custom.
							// A name that fails here skips only that subkey.
							SettingScope scope = ((SettingScope)EnumResolver.Ⴜ(subKeyName, 972, 938));
							RegistryKey entryKey = settingsKey.OpenSubKey(subKeyName);
							// The flag is stored as an int, and a missing flag value reads as 0.
							// The text may be absent, giving null, which the constructor keeps as
							// null.
							SettingEntry entry = new SettingEntry(scope, RegistryValues.Ⴄ((int)entryKey.GetValue(StringCatalog.ႷႷ(1065749607, 2), 0)), (((string)(entryKey.GetValue((StringLookup.Ⴐ(348028703, 2)))))));
							ColumnHelper.ႣႰ(entryKey, 724, 719);
							// Entries not found in the registry keep whatever value the field
							// already held, so loading does not clear them.
							this.SetEntry(scope, entry);
						}
						catch (Exception) { }

					}
				}
			}
			// Runs even when CreateSubKey returned null, so a null key throws here; the outer
			// catch swallows that, as it does any other load failure.
			settingsKey.Close();
		}
		catch (Exception) { }
	}
	static private void WriteEntry(RegistryKey parentKey, SettingEntry entry)
	{
		if (entry != null)
		{
			RegistryKey entryKey = parentKey.CreateSubKey(((byte)entry.Scope).ToString());
			entryKey.SetValue(StringCatalog.ႷႷ(1065749604, 1), RegistryValues.Ⴃ(entry.IsEnabled));
			RegistryValues.Ⴐ(entryKey, (StringLookup.Ⴐ(348028693, 8)), entry.Text);
			entryKey.Close();
		}
	}
	public void SaveSettings()
	{
		try
		{
			try
			{
				// Runs before the settings key is reopened and written; its failure is ignored so
				// saving still goes ahead.
				KeyCreator.Ⴈ(AppState.yq, (MessageStrings.Ⴜ(1856130330, 1)), 782, 794);
			}
			catch { }
			var settingsKey = AppState.yq.CreateSubKey((MessageStrings.Ⴜ(1856130323, 8)));
			if (settingsKey == null)
			{
				return;
			}
			// A null entry writes nothing, so a scope cleared in memory leaves its old subkey in
			// place unless the call above removed it.
			WriteEntry(settingsKey, MainEntry);
			WriteEntry(settingsKey, AlternateEntry);
			WriteEntry(settingsKey, BackupEntry);
			WriteEntry(settingsKey, CustomEntry);
			ColumnHelper.ႣႰ(settingsKey, 424, 435);
		}
		catch (Exception ex)
		{

			// Only save failures reach the user; the message includes the exception text and its
			// stack trace.
			MessageBox.Show(StringCatalog.ႷႷ(1065749588, 7) + ExceptionFormatter.Ⴗ(ex, 400, 461) + ErrorStrings.Ⴅ(1956219854, 2) + ex.StackTrace);
		}
	}
	static internal Rectangle GetClientRectangle(Control control, Int32 key1, Int32 key2)
	{
		return control.ClientRectangle;
	}
	static internal Object GetListItem(System.Collections.ArrayList list, Int32 index, Int32 key1, Int32 key2)
	{
		return list[index];
	}
	static internal void SetRegistryValue(Microsoft.Win32.RegistryKey key, String name, Object value, Int32 key1, Int32 key2)
	{
		key.SetValue(name, value);
	}
	static internal void WriteText(System.IO.TextWriter writer, String text, Int32 key1, Int32 key2)
	{
		writer.Write(text);
	}
	static internal System.Windows.Forms.Menu.MenuItemCollection GetMenuItems(System.Windows.Forms.Menu menu, Int32 key1, Int32 key2)
	{
		return menu.MenuItems;
	}
}
}
