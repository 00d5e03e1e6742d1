/*
 * Reads hardware properties through WMI queries and joins them into strings for the CPU, BIOS,
 * disk, motherboard, video card and network adapter, and show() displays all of them in a message
 * box. pack() reduces any text to a short numeric string using a position-weighted character sum.
 * Both identifier overloads catch all exceptions and return "" when nothing usable is found, so
 * any component string can be empty without an error being raised.
 */
using System;
using System.Windows.Forms;
using System.Management;


namespace App.Settings
{
		public class HardwareFingerPrint
		{


			/// <summary>
			/// Each character of the trimmed text is multiplied by its 1-based position and the
			/// products are summed, so order matters: "ab" gives 97*1 + 98*2 = 293, while "ba"
			/// gives 98 + 194 = 292.
			/// </summary>
			public static string pack(string text)
			{
				// Null, empty or whitespace-only input yields "" rather than "0".
				if (text==null || (text=text.Trim()).Equals(""))
				{
					return "";
				}
				int val=0;
				int charPos=0;
				foreach (char c in text)
				{
					charPos++;
					val+=c*charPos;
				}
				return val.ToString();
			}

			private static String identifier(String wmiClass, String wmiProperty, String wmiMustBeTrue)
			{
				string result="";
				try
				{
					ManagementClass mc = new ManagementClass(wmiClass);
					ManagementObjectCollection moc = mc.GetInstances();
					foreach (ManagementObject mo in moc)
					{
						// An instance whose flag property is null throws here, which is caught by
						// the outer catch and ends the search early.
						if (mo[wmiMustBeTrue].ToString().Equals("True"))
						{
							//Only get the first one
							if (result.Equals(""))
							{
								try
								{
									// A null property throws here and is caught below, so the
									// search moves on to the next instance whose flag is "True".
									result = mo[wmiProperty].ToString();
									break;
								}
								catch
								{
								}
							}
						}
					}
				}
				catch
				{
				}
				return result;
			}

			public static string macId()
			{
				return identifier("Win32_NetworkAdapterConfiguration",
					"MACAddress", "IPEnabled");
			}

			public static string videoId()
			{
				return identifier("Win32_VideoController", 
					"DriverVersion") 
					+ identifier("Win32_VideoController", 
					"Name");
			}
			public static string diskId()
			{
				return identifier("Win32_DiskDrive", "Model") 
					+ identifier("Win32_DiskDrive", "Manufacturer") 
					+ identifier("Win32_DiskDrive", "Signature") 
					+ identifier("Win32_DiskDrive", "TotalHeads");
			}

			public static void show()
			{
				string s="CPU:\t" + cpuId() + "\n"
					+"BIOS:\t" + biosId() + "\n" 
					+"DISK:\t" + diskId() + "\n"
					+"BASE:\t" + baseId() + "\n"
					+"VIDEO:\t" + videoId() + "\n"
					+"MAC:\t"+macId();
				
				MessageBox.Show(s);
			}

			//Return a hardware identifier
			private static String identifier(String wmiClass, String wmiProperty)
			{
				try
				{
					ManagementClass mc = new ManagementClass(wmiClass);
					ManagementObjectCollection moc = mc.GetInstances();
					foreach (ManagementObject mo in moc)
					{
						// Values that are not strings give null from the as-cast and are skipped,
						// so only the first non-blank string value, trimmed, is returned.
						string val=mo[wmiProperty] as string;
						if (val!=null)
						{
							val=val.Trim();
							if (!val.Equals(""))
							{
								return val;
							}
						}
					}
				}
				catch
				{
				}
				return "";
			}
			public static string cpuId()
			{
				//Uses first CPU identifier available in order of preference
				//Don't get all identifiers, as very time consuming
				string retVal = identifier("Win32_Processor", "UniqueId");
				// Clock speed is appended only when both UniqueId and ProcessorId are empty, so a
				// value from either of those stands alone.
				if (retVal.Equals(""))        //If no UniqueID, use ProcessorID
				{
					retVal = identifier("Win32_Processor", "ProcessorId");
					if (retVal.Equals(""))        //If no ProcessorId, use Name
					{
						retVal = identifier("Win32_Processor", "Name");
						if (retVal.Equals(""))      //If no Name, use Manufacturer
						{
							retVal = identifier("Win32_Processor", "Manufacturer");
                        }
                        //Add clock speed for extra security
                        retVal += identifier("Win32_Processor", "MaxClockSpeed");
					}
				}
				return retVal;
			}

			//BIOS Identifier
			public static string biosId()
			{
				// Fields are concatenated without separators, so blank fields simply drop out and
				// the boundaries between values cannot be recovered.
				return identifier("Win32_BIOS", "Manufacturer") 
				+ identifier("Win32_BIOS", "SMBIOSBIOSVersion")
				+ identifier("Win32_BIOS", "IdentificationCode")
				+ identifier("Win32_BIOS", "SerialNumber")
				+ identifier("Win32_BIOS", "ReleaseDate")
				+ identifier("Win32_BIOS", "Version");
			}

			//Motherboard ID
			public static string baseId()
			{
				return identifier("Win32_BaseBoard", "Model") + identifier(
					"Win32_BaseBoard", "Manufacturer") 
					+ identifier("Win32_BaseBoard", "Name") 
					+ identifier("Win32_BaseBoard", "SerialNumber");
			}            
		}
}
