/*
 * Holds nine on/off flags for display and behaviour, all true by default, and moves them to and
 * from the registry key in AppContext.SettingsKey. Each flag is stored as an integer and converted
 * with ReportJoiner.ToBool and ToInt. Loading falls back to 1 for a missing value and quietly
 * stops on any exception. Saving shows failures in a message box. The static helpers pass a call
 * through to MessageBox, IndexOfAny or RequestUri only when their key and check values match.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Net;


namespace App
{
	public class ShellSettings
	{
		public bool ShowClock = true;

		public bool ShowDate = true;

		public bool ShowNetwork = true;

		public bool ShowBattery = true;

		public bool AutoStart = true;

		public bool ShowVolume = true;

		public bool ShowTooltips = true;

		public bool ShowPanel = true;

		public bool CloseToTray = true;

		
		public void LoadSettings()
		{
			RegistryKey key;
			try
			{
				key = AppContext.SettingsKey;
				// Every value name comes from a decoding call, and GetValue returns the default 1
				// (true) when the name is absent. The (int) cast throws if the stored value is not
				// an integer. Loading then stops at that flag: earlier fields keep what was read,
				// and later ones keep their current values.
				this.ShowClock = ReportJoiner.ToBool((int)key.GetValue(ButtonBounds.DecodeString(1350801802, 7), (object)1));
				this.ShowDate = ReportJoiner.ToBool((int)key.GetValue(WindowsSupport.StringResources.DecodeString(52778702, 8), (object)1));
				this.ShowNetwork = ReportJoiner.ToBool((int)key.GetValue(TextTable.DecodeString(1495125482, 4), (object)1));
				this.ShowBattery = ReportJoiner.ToBool((int)key.GetValue(ConstantTable.DecodeString(1716706471, 2), (object)1));
				this.ShowVolume = ReportJoiner.ToBool((int)key.GetValue(ButtonBounds.ResourceStrings.DecodeString(482141595, 8), (object)1));
				this.AutoStart = ReportJoiner.ToBool((int)key.GetValue(ButtonBounds.DecodeString(1350801918, 0), (object)1));
				this.ShowTooltips = ReportJoiner.ToBool((int)key.GetValue(WindowsSupport.StringResources.DecodeString(52778714, 1), (object)1));
				this.ShowPanel = ReportJoiner.ToBool((int)key.GetValue(TextTable.DecodeString(1495125502, 5), (object)1));
				this.CloseToTray = ReportJoiner.ToBool((int)key.GetValue(ConstantTable.DecodeString(1716706495, 8), (object)1));
				return;
			}
			catch (Exception)
			{
				return;
			}
		}


		
		public void SaveSettings()
		{
			try
			{
				RegistryKey key = AppContext.SettingsKey;
				// Each flag is written as an int, which the registry stores as a DWORD, so
				// LoadSettings can read it back with its (int) cast.
				key.SetValue(ButtonBounds.DecodeString(1350801806, 3), ReportJoiner.ToInt(this.ShowClock));
				key.SetValue(WindowsSupport.StringResources.DecodeString(52778702, 8), ReportJoiner.ToInt(this.ShowDate));
				key.SetValue(TextTable.DecodeString(1495125480, 6), ReportJoiner.ToInt(this.ShowNetwork));
				key.SetValue(ConstantTable.DecodeString(1716706477, 8), ReportJoiner.ToInt(this.ShowBattery));
				key.SetValue(ButtonBounds.ResourceStrings.DecodeString(482141586, 1), ReportJoiner.ToInt(this.ShowVolume));
				key.SetValue(ButtonBounds.DecodeString(1350801917, 3), ReportJoiner.ToInt(this.AutoStart));
				key.SetValue(WindowsSupport.StringResources.DecodeString(52778715, 0), ReportJoiner.ToInt(this.ShowTooltips));
				key.SetValue(TextTable.DecodeString(1495125501, 6), ReportJoiner.ToInt(this.ShowPanel));
				key.SetValue(ConstantTable.DecodeString(1716706482, 5), ReportJoiner.ToInt(this.CloseToTray));
				return;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ReportSource.Captions.DecodeString(400602061, 7) + ex.Message + WindowsSupport.StringResources.DecodeString(52780032, 2) + ex.StackTrace);
				return;
			}
		}


		/// <summary>
		/// The message box is shown only when check XOR key equals 8.
		/// </summary>
		internal static System.Windows.Forms.DialogResult ShowMessage(System.Windows.Forms.IWin32Window owner, string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, int key, int check)
		{
			if ((check ^ key) == 8)
			{
				return System.Windows.Forms.MessageBox.Show(owner, text, caption, buttons, icon);
			}
			while (true)
			{
			}
		}
		/// <summary>
		/// When check equals key this returns the IndexOfAny result, which is -1 if no character
		/// occurs. Otherwise it returns 0, the same value as a match at the start of the text.
		/// </summary>
		internal static int FindFirstOfAny(string text, char[] chars, int key, int check)
		{
			if (check == key)
			{
				return text.IndexOfAny(chars);
			}
			return 0;
		}
		/// <summary>
		/// The request's RequestUri is returned when check equals key; otherwise the result is
		/// null.
		/// </summary>
		internal static System.Uri GetRequestUri(System.Net.WebRequest request, int key, int check)
		{
			if (check == key)
			{
				return request.RequestUri;
			}
			return null;
		}
	}
}
