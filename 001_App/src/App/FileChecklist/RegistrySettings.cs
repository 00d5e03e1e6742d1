/*
 * Keeps nine display flags, all true by default, and moves them to and from the application's
 * settings registry key as integers. LoadSettings reads each stored value, casts it to int and
 * turns it into a flag through BoolHelper.FromInt. SaveSettings writes each flag back as an int
 * produced by BoolHelper.ToInt. The static methods at the end each forward to one property or
 * conversion.
 */
using System;
using System.Windows.Forms;

namespace App.FileChecklist
{
	public class RegistrySettings
	{
		public bool ShowToolbar = true;

		public bool ShowStatusBar = true;

		public bool ShowSidebar = true;

		public bool ShowTreeView = true;

		public bool ShowTitle = true;

		public bool ShowMenu = true;

		public bool ShowIcons = true;

		public bool ShowHeader = true;

		public bool ShowFooter = true;

		public void LoadSettings()
		{
			// The key is read once from AppContext, so every read below uses the same open key.
			Microsoft.Win32.RegistryKey registryKey = AppContext.SettingsKey;
			// If a stored value is not an int, the cast throws and the empty catch ends loading.
			// Flags read before that point keep their new values, and the rest keep whatever they
			// held before.
			try
			{
				this.ShowToolbar = BoolHelper.FromInt((int)RegistryReader.GetValue(registryKey, ButtonTooltips.GetString(862769302, 7), 1, 29, 9));
				this.ShowStatusBar = BoolHelper.FromInt((int)RegistryReader.GetValue(registryKey, ConstantStrings.GetString(601122473, 1), 1, 93, 73));
				this.ShowSidebar = BoolHelper.FromInt((int)RegistryReader.GetValue(registryKey, KeyLookup.GetString(22389563, 3), 1, 817, 805));
				this.ShowTreeView = BoolHelper.FromInt((int)RegistryReader.GetValue(registryKey, ConstantText.GetString(436038190, 7), 1, 304, 292));
				ShowMenu = BoolHelper.FromInt((int)RegistryReader.GetValue(registryKey, LiteralPool.GetString(1837065761, 5), 1, 93, 73));
				this.ShowTitle = BoolHelper.FromInt((int)RegistryReader.GetValue(registryKey, ButtonTooltips.GetString(862769286, 4), 1, 547, 567));
				this.ShowIcons = BoolHelper.FromInt((int)RegistryReader.GetValue(registryKey, ConstantStrings.GetString(601122495, 2), 1, 591, 603));
				// Here the registry key is read directly, and 1 is the value returned when the
				// name is absent.
				this.ShowHeader = BoolHelper.FromInt((int)registryKey.GetValue(KeyLookup.GetString(22389521, 4), 1));
				this.ShowFooter = BoolHelper.FromInt((int)registryKey.GetValue(ConstantText.GetString(436038148, 3), 1));
			}
			catch (Exception)
			{
			}
		}

		public void SaveSettings()
		{
			// A write that throws skips every write after it, while values already written stay in
			// the registry.
			try
			{
				MethodCaller.SetValue(AppContext.SettingsKey, ButtonTooltips.GetString(862769302, 7), BoolHelper.ToInt(ShowToolbar), 317, 292);
				MethodCaller.SetValue(AppContext.SettingsKey, ConstantStrings.GetString(601122478, 6), BoolHelper.ToInt(ShowStatusBar), 695, 686);
				MethodCaller.SetValue(AppContext.SettingsKey, KeyLookup.GetString(22389567, 7), BoolHelper.ToInt(ShowSidebar), 299, 306);
				MethodCaller.SetValue(AppContext.SettingsKey, ConstantText.GetString(436038186, 3), BoolHelper.ToInt(ShowTreeView), 924, 901);
				MethodCaller.SetValue(AppContext.SettingsKey, LiteralPool.GetString(1837065763, 7), BoolHelper.ToInt(ShowMenu), 948, 941);
				MethodCaller.SetValue(AppContext.SettingsKey, ButtonTooltips.GetString(862769280, 2), BoolHelper.ToInt(ShowTitle), 42, 51);
				MethodCaller.SetValue(AppContext.SettingsKey, ConstantStrings.GetString(601122491, 6), BoolHelper.ToInt(ShowIcons), 264, 273);
				MethodCaller.SetValue(AppContext.SettingsKey, KeyLookup.GetString(22389520, 5), BoolHelper.ToInt(ShowHeader), 831, 806);
				AppContext.SettingsKey.SetValue(ConstantText.GetString(436038159, 8), BoolHelper.ToInt(ShowFooter));
			}
			catch (Exception ex)
			{
				// The message joins the error text and the stack trace around a separator string,
				// so a maintainer can see where the write failed.
				MessageBox.Show(ReflectionHelper.GetString(489863509, 6) + ex.Message + LiteralPool.GetString(1837065779, 3) + ex.StackTrace);
			}
		}

		internal static ToolBarButton GetToolBarButton(ToolBarButtonClickEventArgs toolBarButtonClickEventArgs, int key1, int key2)
		{
			return toolBarButtonClickEventArgs.Button;
		}

		internal static int GetMouseX(MouseEventArgs mouseEventArgs, int key1, int key2)
		{
			return mouseEventArgs.X;
		}

		/// <summary>
		/// The date is passed by ref and only read, and the result is its minute, from 0 to 59.
		/// </summary>
		internal static int GetMinute(ref DateTime dateTime, int key1, int key2)
		{
			return dateTime.Minute;
		}

		internal static char ToChar(byte value, int key1, int key2)
		{
			// Convert.ToChar maps a byte to the char with the same code, so 65 gives 'A'.
			return Convert.ToChar(value);
		}
	}
}
