using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
	/// <summary>
	/// Sites options: a download folder and a login per site. Each site is stored under the
	/// "Sites" subkey in a subkey named by its position, "0" being the first.
	/// </summary>
	public partial class CookieStore
	{
		public partial class CookieEntry
		{
			public string Url;
			public string UserName;
			public string Password;
			// A null folder means that the usual download folder is used for this site.
			public string TargetFolder;

			public CookieEntry(string url, string userName, string password, string folder)
			{
				this.Url = url;
				this.UserName = userName;
				this.Password = password;
				this.TargetFolder = folder;
			}
		}

		public ArrayList Entries = new ArrayList();

		public CookieStore()
		{
		}

		/// <summary>
		/// Returns the first site, in list order, whose address starts the URL, ignoring case; for
		/// example "http://example.com/files" matches "http://example.com/files/a.zip". Null when
		/// no site matches.
		/// </summary>
		public CookieEntry FindMatch(string url)
		{
			foreach (CookieEntry entry in this.Entries)
			{
				if (entry.Url != null && url.StartsWith(entry.Url, StringComparison.OrdinalIgnoreCase))
				{
					return entry;
				}
			}
			return null;
		}

		/// <summary>
		/// Reads the subkeys "0", "1" and so on until one is missing, so the list keeps the order
		/// Save wrote it in.
		/// </summary>
		public void Load()
		{
			try
			{
				this.Entries.Clear();
				RegistryKey sitesKey = MainForm2.AppRegistryKey.CreateSubKey("Sites");
				for (int i = 0; ; i++)
				{
					RegistryKey k = sitesKey.OpenSubKey(i.ToString(), false);
					if (k == null)
					{
						break;
					}
					// A missing value leaves that field null.
					this.Entries.Add(new CookieEntry((string)k.GetValue("url", null), (string)k.GetValue("user", null), (string)k.GetValue("password", null), (string)k.GetValue("folder", null)));
					k.Close();
				}
				sitesKey.Close();
			}
			catch (Exception er)
			{
				MessageBox.Show("Error in loading sites options.\n\nDetails:\n" + er.Message + "\n" + er.StackTrace);
			}
		}

		public void Save()
		{
			try
			{
				try
				{
					// The whole tree is removed first so sites dropped from the list since the
					// last save do not remain; a missing key throws, which is ignored.
					MainForm2.AppRegistryKey.DeleteSubKeyTree("Sites");
				}
				catch
				{
				}
				RegistryKey sitesKey = MainForm2.AppRegistryKey.CreateSubKey("Sites");
				for (int i = 0; i < this.Entries.Count; i++)
				{
					CookieEntry entry = (CookieEntry)this.Entries[i];
					RegistryKey k = sitesKey.CreateSubKey(i.ToString());
					Helpers.SetRegistryValue(k, "url", entry.Url);
					Helpers.SetRegistryValue(k, "user", entry.UserName);
					Helpers.SetRegistryValue(k, "password", entry.Password);
					Helpers.SetRegistryValue(k, "folder", entry.TargetFolder);
					k.Close();
				}
				sitesKey.Close();
			}
			catch (Exception er)
			{
				MessageBox.Show("Error in saving sites options.\n\nDetails:\n" + er.Message + "\n" + er.StackTrace);
			}
		}
	}
}
