using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
	/// <summary>
	/// Connection options: Flags is the connection speed, Timeout the timeout in seconds, Mode
	/// the retry count, Retries the pause between retries in seconds, Level the connections per
	/// download and Version the downloads running at once.
	/// </summary>
	public partial class UserSettings
	{
		public uint   Flags				= 0;
		public ushort Timeout						= 60; 
		public ushort Mode					= 1;
		public ushort Retries					= 5;
		public ushort Level			= 3;
		public ushort Version		= 2;		

		public UserSettings()
		{			
		}

		/// <summary>
		/// Registry values are stored as DWORDs, so each one is read as int and then narrowed. A
		/// value of another type makes the cast throw; fields read before the failure keep their
		/// new values and the rest keep their previous ones.
		/// </summary>
		public void Load()
        {
            try
            {
                RegistryKey key = MainForm2.AppRegistryKey;
                // A negative stored int wraps around, for example -1 becomes 4294967295.
                Flags = (uint)((int)key.GetValue("connSpeed", 0));
                // Only the low 16 bits survive, for example 65596 becomes 60.
                Timeout = (ushort)((int)key.GetValue("timeout", 60));
                Mode = (ushort)((int)key.GetValue("retryNum", 1));
                Retries = (ushort)((int)key.GetValue("retryDelay", 5));
                Level = (ushort)((int)key.GetValue("maxConnNum", 3));
                Version = (ushort)((int)key.GetValue("maxSimDls", 2));
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in loading connection options.\n\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }
        public void Save()
        {
            try
            {
                // Values are widened to int so SetValue writes DWORDs that Load can
                // cast back. A Flags value above int.MaxValue is stored as a negative int.
                MainForm2.AppRegistryKey.SetValue("connSpeed", (int)Flags);
                MainForm2.AppRegistryKey.SetValue("timeout", (int)Timeout);
                MainForm2.AppRegistryKey.SetValue("retryNum", (int)Mode);
                MainForm2.AppRegistryKey.SetValue("retryDelay", (int)Retries);
                MainForm2.AppRegistryKey.SetValue("maxConnNum", (int)Level);
                MainForm2.AppRegistryKey.SetValue("maxSimDls", (int)Version);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in saving connection options.\n\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }        
	}
}
