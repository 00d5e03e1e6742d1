/*
 * Holds the proxy settings as public fields and copies them to and from named values under the
 * application's shared registry key, a static on DownloadAcceleratorManager. Both methods use the
 * same value names and report any exception in a message box instead of passing it on.
 */
using System;
using System.Windows.Forms;

namespace Velrinia.Application.DownloadAcceleratorManager.Model.Option
{
	public class ProxyOption
	{
		public bool enabled = false;
		public string address = null;
		public int port = 8080;
		public string login = null;
		public string password = null;

		public ProxyOption()
		{
		}
		
		public void loadFromRegistry()
		{
			try
			{
				// A missing value yields the given default; a stored value of another type makes
				// its cast throw, so fields before it are already loaded and later ones keep their
				// old values.
				this.enabled = Velrinia.Tool.Windows.Registry.intToBool((int)Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.GetValue("proxy", 0x00));
				this.address = (string)Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.GetValue("proxyAddress", null);
				// 0x1F90 equals 8080, so a missing value gives the same port as the field default.
				this.port = (int)Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.GetValue("proxyPort", 0x1F90);
				this.login = (string)Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.GetValue("proxyLogin", null);
				this.password = (string)Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.GetValue("proxyPassword", null);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in loading proxy options." + "\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}

		public void saveToRegistry()
		{
			try
			{
				// Stored as an integer through boolToInt, matching the intToBool read in
				// loadFromRegistry.
				Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.SetValue("proxy", Velrinia.Tool.Windows.Registry.boolToInt(this.enabled));
				
				// A null address, login or password writes nothing, so any value stored earlier
				// under that name stays in the registry.
				if (address != null)
				{
					Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.SetValue("proxyAddress", this.address);
				}
				
				Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.SetValue("proxyPort", this.port);
			
				if (login != null)
				{
					Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.SetValue("proxyLogin", this.login);
				}
				if (password != null)
				{
					Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.SetValue("proxyPassword", this.password);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in saving proxy options." + "\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}

	}
}
