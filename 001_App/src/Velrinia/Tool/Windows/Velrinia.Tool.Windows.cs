#region Using Directives

using System;
using System.Management;

#endregion Using Directives

namespace Velrinia.Tool.Windows
{
    /// <summary>
    /// Summary description for MemoryManager.
    /// </summary>
    public class MemoryManager
    {
        /// <summary>
        /// Get ManagementObject from a disk drive path
        /// </summary>
        /// <example>
        /// get ManagementObject from C:\Windows\System32\
        /// </example>
        /// <param name="sPath">
        /// path to a certain disk
        /// </param>
        /// <returns>
        /// ManagementObject object
        /// </returns>
        public static ManagementObject getManagementObject(string sPath)
        {
            try
            {
                // The drive letter is everything before the first colon: "C:\Windows" gives "C". A
                // path without a colon is used whole.
                int colon = sPath.IndexOf(':');
                string uncPath = sPath.Substring(0, colon == -1 ? sPath.Length : colon);

                string diskLetter = "win32_logicaldisk.deviceid=\"" + uncPath + ":\"";

                // A null path throws above and yields null. A drive that does not exist is only
                // reported when Get runs in getFreeSpace.
                System.Management.ManagementObject managementObject = new ManagementObject(diskLetter);

                return managementObject;
            }
            catch (Exception)
            {
                return null;
            }          
        }

        public static ulong getFreeSpace(ManagementObject managementObject)
        {
            // Get re-reads the WMI properties, so each call returns the current free space.
            managementObject.Get();
            return (ulong)(managementObject.Properties["FreeSpace"].Value);
        }

    }    
}
