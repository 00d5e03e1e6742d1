using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
	/// <summary>
	/// Cookie options: AutoStart accepts the cookies a server returns, ShowHidden imports the
	/// browser's cookies, RunOnce sends the custom cookies in Entries.
	/// </summary>
	public partial class RegistrySnapshot
	{
		/// <summary>
		/// One custom cookie: Command holds the value, Location the domain and Arguments the path.
		/// </summary>
		public partial class Entry
		{
			public string Name, Command, Location, Arguments;

			public Entry(string name, string command, string location, string arguments)
			{
				this.Name = name;
				this.Command = command;
				this.Location = location;
				this.Arguments = arguments;
			}
		}

		public bool AutoStart = true;
		public bool ShowHidden = false;
		public Entry[] Entries;
		public bool RunOnce = false;

		public RegistrySnapshot()
		{
		}

		public void Load()
		{
			try
			{
				RegistryKey key = MainForm2.AppRegistryKey;
				// The int cast throws if the value is stored as another type; the catch below
				// shows it and the remaining settings keep their current values.
				AutoStart = Helpers.IsNonZero((int)key.GetValue("acceptCookies", (int)1));
				ShowHidden = Helpers.IsNonZero((int)key.GetValue("importIeCookies", (int)0));
				RunOnce = Helpers.IsNonZero((int)key.GetValue("useCustomCookies", (int)0));

				// CreateSubKey rather than OpenSubKey, so a missing "Cookies" key is created
				// instead of giving null.
				RegistryKey cookieKey = MainForm2.AppRegistryKey.CreateSubKey("Cookies");
				string[] subKeyNames = cookieKey.GetSubKeyNames();
				// With no subkeys, Entries keeps its previous value, which may be null.
				if(subKeyNames != null && subKeyNames.Length > 0)
				{
					// Array order follows GetSubKeyNames, not the numeric names written by
					// Save.
					Entries = new Entry[subKeyNames.Length];
					for(int i= 0; i < subKeyNames.Length; i++)
					{
						string keyName = subKeyNames[i];
						RegistryKey k = cookieKey.OpenSubKey(keyName, false);
						// A missing value leaves that field null.
						Entries[i] = new Entry((string)k.GetValue("name", null), (string)k.GetValue("val", null), (string)k.GetValue("domain", null), (string)k.GetValue("path", null));
						k.Close();
					}
				}
				cookieKey.Close();
			}
			catch(Exception er)
			{
				MessageBox.Show("Error in loading cookie options.\n\nDetails:\n"+er.Message+"\n"+er.StackTrace);
			}
		}

		public void Save()
		{
			try
			{
				MainForm2.AppRegistryKey.SetValue("acceptCookies", Helpers.BoolToInt(AutoStart));
				MainForm2.AppRegistryKey.SetValue("importIeCookies", Helpers.BoolToInt(ShowHidden));
				MainForm2.AppRegistryKey.SetValue("useCustomCookies", Helpers.BoolToInt(RunOnce));

				try
				{
					// The whole tree is removed first so cookies dropped from the list since the
					// last save do not remain; a missing key throws, which is ignored.
					MainForm2.AppRegistryKey.DeleteSubKeyTree("Cookies");
				}
				catch
				{
					//no matter
				}

				int count;

				// A null or empty list leaves no "Cookies" key at all.
				if(Entries != null && (count = Entries.Length) > 0)
				{
					RegistryKey cookieKey = MainForm2.AppRegistryKey.CreateSubKey("Cookies");
					for(int i=0; i < count; i++)
					{
						Entry c = Entries[i];
						RegistryKey k = cookieKey.CreateSubKey(i.ToString());
						Helpers.SetRegistryValue(k, "name", c.Name);
						Helpers.SetRegistryValue(k, "val", c.Command);
						Helpers.SetRegistryValue(k, "domain", c.Location);
						Helpers.SetRegistryValue(k, "path", c.Arguments);
						k.Close();
					}
					cookieKey.Close();
				}
			}
			catch(Exception er)
			{
				MessageBox.Show("Error in saving cookie options.\n\nDetails:\n"+er.Message+"\n"+er.StackTrace);
			}
		}
	}

}
