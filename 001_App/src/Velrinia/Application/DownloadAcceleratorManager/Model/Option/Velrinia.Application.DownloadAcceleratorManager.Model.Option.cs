/*
 * Holds the free-disk-space threshold in bytes and stores it as the registry value
 * "freeSpaceLimit" under MainForm2.AppRegistryKey. Load and save report failure by showing the
 * exception text in a message box and returning false instead of throwing.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Microsoft.Win32;

#endregion Using Directives

namespace Velrinia.Application.DownloadAcceleratorManager.Model.Option
{
    /// <summary>
    /// Summary description for System Options.
    /// </summary>
    public class SystemOption
    {
        /// <summary>
        /// 52428800 is 50 × 1048576.
        /// </summary>
        public ulong freeDiskSpaceLimit = 52428800;     // 50MB measured as bytes
            

        public SystemOption() 
        {  
        
        }

        public bool loadFromRegistry() 
        {
            try
            {
                // The default string is used when the value is absent. Text that is not a
                // non-negative integer makes Parse throw, so the method returns false.
                freeDiskSpaceLimit = ulong.Parse((string)App.Settings.MainForm2.AppRegistryKey.GetValue("freeSpaceLimit", "52428800"));
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in loading system options.\n\n" + "Details:\n" + e.Message + "\n" + e.StackTrace);
                return false;
            }
        }


        public bool saveToRegistry() 
        {
            try 
            {
                // RegistryKey.SetValue stores a ulong as a string value, which matches the string
                // cast in loadFromRegistry.
                App.Settings.MainForm2.AppRegistryKey.SetValue("freeSpaceLimit", freeDiskSpaceLimit);
                return true;
            } 
            catch (Exception e) 
            {
                MessageBox.Show("Error in saving system options.\n\n" + "Details:\n" + e.Message + "\n" + e.StackTrace);
                return false;
            }
        }

    }

}
