using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Velrinia.Tool.Windows;

namespace Velrinia.Application.DownloadAcceleratorManager.Model.Option
{
	public class CookieOption
	{
		public struct Cookie
		{
			public string name, val, domain, path;

			public Cookie(string name, string val, string domain, string path)
			{
				this.name = name;
				this.val = val;
				this.domain = domain;
				this.path = path;
			}
		}

		public bool acceptReturnCookies = true;
		public bool importInternetExplorerCookies = false;
		public Cookie[] customCookies;
		public bool useCustomCookies = false;

		public CookieOption()
		{
		}

		public void loadFromRegistry()
		{
			try
			{
				RegistryKey key = DownloadAcceleratorManager.registryKeyApp;
				// The int cast throws if the value is stored as another type; the catch below
				// shows it and the remaining settings keep their current values.
				acceptReturnCookies = Tool.Windows.Registry.intToBool((int)key.GetValue("acceptCookies", (int)1));
				importInternetExplorerCookies = Tool.Windows.Registry.intToBool((int)key.GetValue("importIeCookies", (int)0));
				useCustomCookies = Tool.Windows.Registry.intToBool((int)key.GetValue("useCustomCookies", (int)0));

				// CreateSubKey rather than OpenSubKey, so a missing "Cookies" key is created
				// instead of giving null.
				RegistryKey cookieKey = DownloadAcceleratorManager.registryKeyApp.CreateSubKey("Cookies");
				string[] subKeyNames = cookieKey.GetSubKeyNames();
				// With no subkeys, customCookies keeps its previous value, which may be null.
				if(subKeyNames != null && subKeyNames.Length > 0)
				{
					// Array order follows GetSubKeyNames, not the numeric names written by
					// saveToRegistry.
					customCookies = new Cookie[subKeyNames.Length];
					for(int i= 0; i < subKeyNames.Length; i++)
					{
						string keyName = subKeyNames[i];
						RegistryKey k = cookieKey.OpenSubKey(keyName, false);
						// A missing value leaves that field null.
						customCookies[i] = new Cookie((string)k.GetValue("name", null), (string)k.GetValue("val", null), (string)k.GetValue("domain", null), (string)k.GetValue("path", null));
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

		public void saveToRegistry()
		{
			try
			{
				DownloadAcceleratorManager.registryKeyApp.SetValue("acceptCookies", Tool.Windows.Registry.boolToInt(acceptReturnCookies));
				DownloadAcceleratorManager.registryKeyApp.SetValue("importIeCookies", Tool.Windows.Registry.boolToInt(importInternetExplorerCookies));
				DownloadAcceleratorManager.registryKeyApp.SetValue("useCustomCookies", Tool.Windows.Registry.boolToInt(useCustomCookies));

				try
				{
					// The whole tree is removed first so cookies dropped from the list since the
					// last save do not remain; a missing key throws, which is ignored.
					DownloadAcceleratorManager.registryKeyApp.DeleteSubKeyTree("Cookies");
				}
				catch
				{
					//no matter
				}

				int count;

				// A null or empty list leaves no "Cookies" key at all.
				if(customCookies != null && (count = customCookies.Length) > 0)
				{
					RegistryKey cookieKey = DownloadAcceleratorManager.registryKeyApp.CreateSubKey("Cookies");
					for(int i=0; i < count; i++)
					{
						Cookie c = customCookies[i];
						RegistryKey k = cookieKey.CreateSubKey(i.ToString());
						Tool.Windows.Registry.setStrValue(k, "name", c.name);
						Tool.Windows.Registry.setStrValue(k, "val", c.val);
						Tool.Windows.Registry.setStrValue(k, "domain", c.domain);
						Tool.Windows.Registry.setStrValue(k, "path", c.path);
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
