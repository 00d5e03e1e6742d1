using System;

namespace App.Settings
{
	public partial class UpdateInfo
	{
		public enum Availability : byte
		{
			NotAvailable			= 0x00,
			Available				= 0x01,
			OtherEditionAvailable	= 0x02,
			OtherProductAvailable	= 0x03
		}

		public Availability availability = Availability.NotAvailable;
		public string name = null;
		public string version = null;
		public string edition = null;
		public string downloadUrl = null;
		public string homePage = null;
		public string msg = null;

		public static Availability toAvailability(string statusStr)
		{
			statusStr = statusStr.Trim();
			if (statusStr.Equals("0"))
			{
				return Availability.NotAvailable;
			}
			else if (statusStr.Equals("1"))
			{
				return Availability.Available;
			}
			else if (statusStr.Equals("2"))
			{
				return Availability.OtherEditionAvailable;
			}
			else if (statusStr.Equals("3"))
			{
				return Availability.OtherProductAvailable;
			}
			else
			{
				throw new Exception("Unhandled status: " + statusStr);
			}
		}

		public static UpdateInfo parse(string updateData)
		{
			string[] updateDataLines;
			UpdateInfo pui = new UpdateInfo();
			
			updateDataLines = updateData.Split('\n');
			
			if (updateDataLines == null || updateDataLines.Length < 2 || updateDataLines[0].Trim().Equals("0"))
			{
				pui.availability = Availability.NotAvailable;
			}
			else
			{
				pui.availability = toAvailability(updateDataLines[0]);
				
				string theLine;
				for (int i=1; i<updateDataLines.Length; i++)
				{
					theLine = updateDataLines[i].Trim();
					setValue(theLine, pui);
				}
			}
			return pui;
		}

		public static void setValue(string line, UpdateInfo pui)
		{
			if (line.Equals(""))
			{
				return;
			}
			
			string[] paramValue = line.Split(new char[] { '=' }, 2);
			string param = paramValue[0].ToLower();
			string val = paramValue[1];
			
			if (param.Equals("name"))
			{
				pui.name = val;
			}
			else if (param.Equals("edition"))
			{
				pui.edition = val;
			}
			else if (param.Equals("version"))
			{
				pui.version = val;
			}
			else if (param.Equals("downloadurl"))
			{
				pui.downloadUrl = val;
			}
			else if (param.Equals("homepage"))
			{
				pui.homePage = val;
			}
			else if (param.Equals("msg"))
			{
				pui.msg = val;
			}
			else
			{
				return;
			}
			
		}
	}
}
