using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Velrinia.Application.DownloadAcceleratorManager.Model.Option
{
	/// <summary>
	/// Summary description for ConnectionOption.
	/// </summary>
	public class ConnectionOption
	{
		public uint   connectionSpeed				= 0;
		public ushort timeout						= 60; 
		public ushort retryNumber					= 1;
		public ushort retryDelay					= 5;
		public ushort maxConnectionNumber			= 3;
		public ushort maxSimultanenousDownloads		= 2;		

		public ConnectionOption()
		{			
		}

		/// <summary>
		/// Registry values are stored as DWORDs, so each one is read as int and then narrowed. A
		/// value of another type makes the cast throw; fields read before the failure keep their
		/// new values and the rest keep their previous ones.
		/// </summary>
		public void loadFromRegistry()
        {
            try
            {
                RegistryKey key = DownloadAcceleratorManager.registryKeyApp;
                // A negative stored int wraps around, for example -1 becomes 4294967295.
                connectionSpeed = (uint)((int)key.GetValue("connSpeed", 0));
                // Only the low 16 bits survive, for example 65596 becomes 60.
                timeout = (ushort)((int)key.GetValue("timeout", 60));
                retryNumber = (ushort)((int)key.GetValue("retryNum", 1));
                retryDelay = (ushort)((int)key.GetValue("retryDelay", 5));
                maxConnectionNumber = (ushort)((int)key.GetValue("maxConnNum", 3));
                maxSimultanenousDownloads = (ushort)((int)key.GetValue("maxSimDls", 2));
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in loading connection options.\n\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }
        public void saveToRegistry()
        {
            try
            {
                // Values are widened to int so SetValue writes DWORDs that loadFromRegistry can
                // cast back. A connectionSpeed above int.MaxValue is stored as a negative int.
                DownloadAcceleratorManager.registryKeyApp.SetValue("connSpeed", (int)connectionSpeed);
                DownloadAcceleratorManager.registryKeyApp.SetValue("timeout", (int)timeout);
                DownloadAcceleratorManager.registryKeyApp.SetValue("retryNum", (int)retryNumber);
                DownloadAcceleratorManager.registryKeyApp.SetValue("retryDelay", (int)retryDelay);
                DownloadAcceleratorManager.registryKeyApp.SetValue("maxConnNum", (int)maxConnectionNumber);
                DownloadAcceleratorManager.registryKeyApp.SetValue("maxSimDls", (int)maxSimultanenousDownloads);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in saving connection options.\n\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }        
	}
}
