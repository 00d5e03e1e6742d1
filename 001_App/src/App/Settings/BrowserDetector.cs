/*
 * Tracks which web browsers are enabled and keeps an ordered list of browser name strings, storing
 * both in the Windows registry. ScanInstalledBrowsers fills the seven flags: it walks the subkeys
 * of a key under HKEY_LOCAL_MACHINE and passes each subkey name and value to SetBrowserFlag.
 * SaveBrowserFlags writes the flags back through WriteRegistryValue, one key per browser under
 * HKEY_LOCAL_MACHINE. The list and WriteEnabled live under MainForm2.AppRegistryKey: LoadBrowsers
 * reads them after scanning, and SaveBrowserList replaces them. AddBrowser and RemoveBrowser both
 * put the entry they handle at index 0.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
	public partial class BrowserDetector
	{
		public const string InternetExplorerProcess = "iexplore.exe";

		public const string FirefoxProcess = "firefox.exe";

		public const string ChromeProcess = "chrome.exe";

		public const string SafariProcess = "safari.exe";

		public const string MozillaProcess = "mozilla.exe";

		public const string NetscapeProcess = "netscape.exe";

		public const string OperaProcess = "opera.exe";

		public const string InternetExplorerName = "Internet Explorer";

		public const string MozillaFirefoxName = "Mozilla Firefox";

		public const string GoogleChromeName = "Google Chrome";

		public const string SafariName = "Safari";

		public const string MozillaName = "Mozilla";

		public const string NetscapeName = "Netscape";

		public const string OperaName = "Opera";

		/// <summary>
		/// Each per-browser flag starts false until EnableAllBrowsers, SetDefaultBrowserFlags or a
		/// registry scan sets it.
		/// </summary>
		public bool InternetExplorerEnabled = false;

		public bool FirefoxEnabled = false;

		public bool ChromeEnabled = false;

		public bool SafariEnabled = false;

		public bool MozillaEnabled = false;

		public bool NetscapeEnabled = false;

		public bool OperaEnabled = false;

		/// <summary>
		/// Defaults to true, and LoadBrowsers also treats a missing registry value as 1.
		/// </summary>
		public bool WriteEnabled = true;

		/// <summary>
		/// Holds browser name strings. AddBrowser and RemoveBrowser put entries at index 0, and
		/// SaveBrowserList stores each entry under its index.
		/// </summary>
		public ArrayList BrowserList = new ArrayList();


		public void EnableAllBrowsers()
		{
			this.InternetExplorerEnabled = true;
			this.FirefoxEnabled = true;
			this.ChromeEnabled = true;
			this.SafariEnabled = true;
			this.MozillaEnabled = true;
			this.NetscapeEnabled = true;
			this.OperaEnabled = true;
		}


		/// <summary>
		/// Unlike EnableAllBrowsers, this turns on only Internet Explorer and Firefox and clears
		/// the other five flags.
		/// </summary>
		public void SetDefaultBrowserFlags()
		{
			this.InternetExplorerEnabled = true;
			this.FirefoxEnabled = true;
			this.ChromeEnabled = false;
			this.SafariEnabled = false;
			this.MozillaEnabled = false;
			this.NetscapeEnabled = false;
			this.OperaEnabled = false;
		}


		/// <summary>
		/// Null is ignored. A name already in the list is left where it is, so duplicates never
		/// arise here. A new name goes to the front.
		/// </summary>
		public void AddBrowser(string text)
		{
			if (text != null)
			{
				IEnumerator enumerator = this.BrowserList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						if ((string)enumerator.Current == text)
						{
							return;
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
				this.BrowserList.Insert(0, text);
			}
		}

		/// <summary>
		/// Despite the name, the first matching entry is not dropped but moved to index 0. For
		/// example, ["a","b","c"] with "c" becomes ["c","a","b"]. A null or absent name leaves the
		/// list unchanged.
		/// </summary>
		public void RemoveBrowser(string text)
		{
			if (text == null)
			{
				return;
			}
			for (int index = 0; index < this.BrowserList.Count; index++)
			{
				if ((string)this.BrowserList[index] == text)
				{
					this.BrowserList.RemoveAt(index);
					this.BrowserList.Insert(0, text);
					return;
				}
			}
		}

		/// <summary>
		/// A non-null varValue must be a boxed int, or the cast throws. Null counts as disabled.
		/// The name is matched against seven decoded strings in turn, and a name that matches none
		/// changes no flag.
		/// </summary>
		public void SetBrowserFlag(string name, object varValue, string browserExceptionName)
		{
			bool value;
			if (varValue != null)
			{
				value = Helpers.IsNonZero((int)varValue);
			}
			else
			{
				value = false;
			}

			if (name == MenuController.GetPooledString(1057609377, 2))
			{
				this.InternetExplorerEnabled = value;
			}
			else if (name == EditorForm.GetText(1575953200, 6))
			{
				this.FirefoxEnabled = value;
			}
			else if (name == SettingsPanel.DecodeString(459484339, 4))
			{
				this.ChromeEnabled = value;
			}
			else if (name == IconHelper.DecodeStringB(604083593, 7))
			{
				this.SafariEnabled = value;
			}
			else if (name == FlatStyler.DecodeString(1343916701, 3))
			{
				this.MozillaEnabled = value;
			}
			else if (name == FontHelper.ColumnWidthSetter.DecodeString(703790230, 4))
			{
				this.NetscapeEnabled = value;
			}
			else if (name.Equals(AboutForm.DecodeString(2059392943, 6)))
			{
				this.OperaEnabled = value;
			}
		}

		/// <summary>
		/// Returns false, with no flag changed, only when the parent key cannot be opened. It opens
		/// that key read-only.
		/// </summary>
		public bool ScanInstalledBrowsers()
		{
			RegistryKey registryKey = null;
			registryKey = Registry.LocalMachine.OpenSubKey(CategoryController.DecodeString(1952355571, 8), false);
			if (registryKey == null)
			{
				return false;
			}
			string[] subKeyNames = registryKey.GetSubKeyNames();
			if (subKeyNames != null && subKeyNames.Length > 0)
			{
				string[] array = subKeyNames;
				for (int i = 0; i < array.Length; i++)
				{
					string name = array[i];
					RegistryKey registryKey2 = registryKey.OpenSubKey(name, false);
					// Each subkey name is taken as a browser name, and one of its values supplies
					// the enabled state.
					this.SetBrowserFlag(name, registryKey2.GetValue(MessageDialog.DecryptString(299654456, 2)), null);
					registryKey2.Close();
				}
			}
			registryKey.Close();
			return true;
		}

		/// <summary>
		/// Any exception is swallowed, so a failure partway leaves whatever was already scanned or
		/// loaded in place. BrowserList is not cleared first, so loaded entries join any existing
		/// ones.
		/// </summary>
		public void LoadBrowsers()
		{
			try
			{
				this.ScanInstalledBrowsers();
				MainForm2.AppRegistryKey.GetValue(FlatStyler.DecodeString(1343916782, 2), null);
				this.WriteEnabled = Helpers.IsNonZero((int)MainForm2.AppRegistryKey.GetValue(SettingsPanel.DecodeString(459484326, 6), 1));
				// CreateSubKey opens the subkey, or creates it empty if absent, so the loop below
				// may simply run zero times.
				RegistryKey registryKey = MainForm2.AppRegistryKey.CreateSubKey(IconHelper.DecodeStringA(523395761, 3));
				string[] valueNames = registryKey.GetValueNames();
				string[] array = valueNames;
				for (int i = 0; i < array.Length; i++)
				{
					string text = array[i];
					object value = registryKey.GetValue(text);
					if (value == null)
					{
						continue;
					}
					// A value that is not a string is added as null.
					string text2 = value as string;
					try
					{
						// Value names are meant to be positions. Insert is used only if the list
						// already reaches that index, otherwise the entry is appended. For
						// example, names read in the order "2","0": "2" is appended at index 0,
						// then "0" finds Count 1 > 0 and is inserted in front of it. A name that
						// is not numeric is appended.
						int num = int.Parse(text);
						if (this.BrowserList.Count > num)
						{
							this.BrowserList.Insert(num, text2);
						}
						else
						{
							this.BrowserList.Add(text2);
						}
					}
					catch
					{
						this.BrowserList.Add(text2);
					}
				}
				registryKey.Close();
			}
			catch (Exception)
			{
			}
		}


		/// <summary>
		/// Opens or creates a key under HKEY_LOCAL_MACHINE named by a fixed prefix plus the browser
		/// name, and stores the flag as an int. Exceptions reach the caller.
		/// </summary>
		public static void WriteRegistryValue(string name, bool value, string browserExceptionName)
		{
			RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(CategoryController.DecodeString(1952355583, 4) + name);
			registryKey.SetValue(MessageDialog.DecryptString(299654460, 6), Helpers.BoolToInt(value));
			if (browserExceptionName != null)
			{
				registryKey.SetValue(FontHelper.ColumnWidthSetter.DecodeString(703790646, 0), browserExceptionName);
			}
			registryKey.Close();
		}

		/// <summary>
		/// An unmatched enum value throws, with the component's name appended to the message.
		/// </summary>
		private static string GetBrowserKeyName(ComponentSelector.ComponentId component)
		{
			switch (component)
			{
			case ComponentSelector.ComponentId.Client:
				return MenuController.GetPooledString(1057609387, 8);
			case ComponentSelector.ComponentId.Server:
				return EditorForm.GetText(1575953207, 1);
			case ComponentSelector.ComponentId.Tools:
				return SettingsPanel.DecodeString(459484337, 6);
			case ComponentSelector.ComponentId.Samples:
				return IconHelper.DecodeStringB(604083599, 1);
			case ComponentSelector.ComponentId.Runtime:
				return AboutForm.DecodeString(2059392939, 2);
			case ComponentSelector.ComponentId.Plugins:
				return FlatStyler.DecodeString(1343916701, 3);
			case ComponentSelector.ComponentId.Templates:
				return FontHelper.ColumnWidthSetter.DecodeString(703790225, 3);
			default:
				throw new Exception(FlatStyler.DecodeString(1343916789, 8) + component.ToString());
			}
		}

		public static void WriteRegistryValue(ComponentSelector.ComponentId component, bool value)
		{
			BrowserDetector.WriteRegistryValue(GetBrowserKeyName(component), value, null);
		}

		/// <summary>
		/// Writes are done one after another with no catch, so an exception stops the remaining
		/// flags from being saved.
		/// </summary>
		public void SaveBrowserFlags()
		{
			BrowserDetector.WriteRegistryValue(MenuController.GetPooledString(1057609380, 7), this.InternetExplorerEnabled, null);
			BrowserDetector.WriteRegistryValue(EditorForm.GetText(1575953205, 3), this.FirefoxEnabled, null);
			BrowserDetector.WriteRegistryValue(SettingsPanel.DecodeString(459484343, 0), this.ChromeEnabled, null);
			BrowserDetector.WriteRegistryValue(IconHelper.DecodeStringB(604083597, 3), this.SafariEnabled, null);
			BrowserDetector.WriteRegistryValue(FlatStyler.DecodeString(1343916697, 7), this.MozillaEnabled, null);
			BrowserDetector.WriteRegistryValue(FontHelper.ColumnWidthSetter.DecodeString(703790230, 4), this.NetscapeEnabled, null);
			BrowserDetector.WriteRegistryValue(AboutForm.DecodeString(2059392929, 8), this.OperaEnabled, null);
		}

		/// <summary>
		/// Stores each entry's decimal index as its value name, which is the form LoadBrowsers
		/// parses back into positions.
		/// </summary>
		public void SaveBrowserList()
		{
			try
			{
				MainForm2.AppRegistryKey.SetValue(SettingsPanel.DecodeString(459484322, 2), Helpers.BoolToInt(this.WriteEnabled));
				// Passing false means a missing subkey does not throw. Deleting first clears out
				// value names left from a longer earlier list.
				MainForm2.AppRegistryKey.DeleteSubKey(IconHelper.DecodeStringA(523395762, 0), false);
				RegistryKey registryKey = MainForm2.AppRegistryKey.CreateSubKey(IconHelper.DecodeStringA(523395770, 8));
				if (this.BrowserList.Count > 0)
				{
					for (int num = 0; num < this.BrowserList.Count; num++)
					{
						registryKey.SetValue(num.ToString(), (string)this.BrowserList[num]);
					}
				}
				registryKey.Close();
			}
			catch (Exception ex)
			{
				// A failure is reported to the user with the exception message and stack trace
				// rather than rethrown.
				MessageBox.Show(FontHelper.ColumnWidthSetter.DecodeString(703790439, 4) + ex.Message + MenuController.GetPooledString(1057607804, 1) + ex.StackTrace);
			}
		}
	}
}
