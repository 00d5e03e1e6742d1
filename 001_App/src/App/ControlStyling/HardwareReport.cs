/*
 * Reads hardware and system details from WMI and shows them together in a message box; it also
 * turns a string into a numeric checksum. Every getter funnels through GetWmiProperty or
 * GetFlaggedProperty, which enumerate the instances of a named management class, swallow any
 * exception and fall back to a fixed string, so the getters never throw from WMI failures.
 * ShowSystemReport calls the getters in a fixed order and joins their results. The four methods at
 * the end pick a result by XOR-ing their last two arguments.
 */
using  System;
using System.Windows.Forms;
using System.Net;
using System.Management;
using System.Diagnostics;


namespace App.ControlStyling
{
	public class HardwareReport
	{
		/// <summary>
		/// The text is first passed through ToolBarDrawing.ႥႷ.Ⴐ. The loop runs only when that
		/// result fails the ImageListSettings.Ⴜ test; null input or a passing result both yield the
		/// same fixed string.
		/// </summary>
		public static string ComputePositionalChecksum(string text)
		{
			bool hasText = text != null;
			 
            string result;
			
			if (hasText)
			{
				text = ToolBarDrawing.ႥႷ.Ⴐ(text, 414, 403);
				bool isMatch = ImageListSettings.Ⴜ(text, Ⴈ.CaptionText.Ⴓ(425190709, 7), 490, 481);
				if (!isMatch)
				{
					int num = 0;
					int num2 = 0;
					foreach (char c in text)
					{
						// Each character code is weighted by its 1-based position, so a value
						// reaching the loop as "AB" gives 65*1 + 66*2 = 197. There is no checked
						// block, so under default unchecked settings a long string wraps the int
						// sum silently.
						num += (int)c * ++num2;
					}
					result = num.ToString();
				}
				else
				{
					result = Ⴈ.CaptionText.Ⴓ(425190711, 5);
				}
			}
			else
			{
				result = Ⴈ.CaptionText.Ⴓ(425190711, 5);
			}
			return result;
			
		}

		/// <summary>
		/// Returns the value property of the first instance whose flag property passes the test.
		/// Until one is read, result keeps its initial fallback string.
		/// </summary>
		private static string GetFlaggedProperty(string className, string valueProperty, string flagProperty)
		{
			string result = Ⴈ.CaptionText.Ⴓ(425190711, 5);
			try
			{
				ManagementClass managementClass = new ManagementClass(className);
				ManagementObjectCollection instances = managementClass.GetInstances();
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = instances.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ManagementObject managementObject = (ManagementObject)enumerator.Current;
						bool isFlagged = ImageListSettings.Ⴜ(ႠႥ.ႨႠ(MemberInvoker.ႭႨ(managementObject, flagProperty, 371, 257), 246, 179), Ⴈ.CaptionText.Ⴓ(425190939, 4), 947, 952);
						// The second test is on result itself, so once result changes this branch
						// no longer fires.
						if (isFlagged && ImageListSettings.Ⴜ(result, Ⴈ.CaptionText.Ⴓ(425190705, 3), 245, 254))
						{
							// A failed read is ignored and the loop goes on to the next instance;
							// the break runs only after a successful read.
							try
							{
								result = MemberInvoker.ႭႨ(managementObject, valueProperty, 732, 686).ToString();
								break;
							}
							catch
							{
							}
						}
					}
				}
				finally
				{
					// The enumerator holds WMI resources, so it is disposed even when the loop
					// exits by break or by exception.
					if (enumerator != null)
					{
						((IDisposable)enumerator).Dispose();
					}
				}
			}
			catch { }
			return result;
			
		}

		public static string GetBiosInfo()
		{
			// The first argument names the management class, the second the value property and the
			// third the flag property.
			return HardwareReport.GetFlaggedProperty(StringTable.Ⴗ(799151097, 7), ResourceStringsC.Ⴅ(259493884, 7), StringTable.Ⴗ(799150851, 1));
		}

		public static string GetOperatingSystemName()
		{
			return ControlsHelper.ႭႨ(HardwareReport.GetWmiProperty(StringTable.Ⴅ(107389631, 6), ResourceStrings.Ⴜ(698461233, 0)), HardwareReport.GetWmiProperty(StringTable.Ⴅ(107389630, 7), StringTable.Ⴅ(107389606, 7)), 409, 451);
		}

		public static string GetMemorySummary()
		{
			return ႭႼ.Ⴅ(HardwareReport.GetWmiProperty(MessageText.Messages.Ⴀ(737394434, 5), ButtonTextSetter.Ⴀ(1643351285, 1)), HardwareReport.GetWmiProperty(MessageText.Messages.Ⴀ(737394447, 8), MessageText.Messages.Ⴀ(737394455, 2)), HardwareReport.GetWmiProperty(MessageText.Messages.Ⴀ(737394434, 5), ButtonTextSetter.Ⴀ(1643351284, 8)), HardwareReport.GetWmiProperty(MessageText.Messages.Ⴀ(737394438, 1), MessageText.Messages.Ⴀ(737394466, 6)), 997, 934);
		}

		public static void ShowSystemReport()
		{
			// Six fixed strings are interleaved with six getter calls. Every WMI query runs, one
			// after another, before the box is built.
			string text = ႤႠ.Ⴈ(new string[]
			{
				SoundPlayer.DecodeString(1341498097, 1),
				HardwareReport.GetDiskInfo(),
				ToolbarController.DecodeString(2143024059, 3),
				HardwareReport.GetGraphicsInfo(),
				ResourceStringsC.Ⴅ(259493866, 6),
				HardwareReport.GetMemorySummary(),
				StringTable.Ⴅ(107389596, 4),
				HardwareReport.GetNetworkInfo(),
				ButtonTextSetter.Ⴀ(1643351180, 4),
				HardwareReport.GetOperatingSystemName(),
				ResourceStringsC.Ⴅ(259493859, 1),
				HardwareReport.GetBiosInfo()
			}, 545, 603);
			// Blocks the calling thread until the user dismisses the box.
			MessageBox.Show(text);
		}

		private static string GetWmiProperty(string className, string propertyName)
		{
			try
			{
				ManagementClass managementClass = new ManagementClass(className);
				ManagementObjectCollection instances = managementClass.GetInstances();
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = instances.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ManagementObject managementObject = (ManagementObject)enumerator.Current;
						// The cast with as yields null for missing or non-string values, so those
						// instances are skipped rather than failing.
						string text = MemberInvoker.ႭႨ(managementObject, propertyName, 890, 776) as string;
						bool hasValue = text != null;
						if (hasValue)
						{
							bool isMatch = ImageListSettings.Ⴜ(text = ToolBarDrawing.ႥႷ.Ⴐ(text, 346, 343), Ⴈ.CaptionText.Ⴓ(425190706, 0), 220, 215);
							if (!isMatch)
							{
								return text;
							}
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						((IDisposable)enumerator).Dispose();
					}
				}
			}
			catch { }
			// Reached when no instance gives a usable string or when any WMI call throws.
			return Ⴈ.CaptionText.Ⴓ(425190710, 4);
		}

		public static string GetDiskInfo()
		{
			// Each later query runs only when the previous result passes its ImageListSettings.Ⴜ
			// test, forming a chain of fallbacks.
			string text = HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493786, 1), StringTable.Ⴗ(799150859, 5));
			bool isDefault = ImageListSettings.Ⴜ(text, Ⴈ.CaptionText.Ⴓ(425190711, 5), 855, 860);
			if (isDefault)
			{
				text = HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493784, 3), ToolbarController.DecodeString(2143024053, 3));
				bool isSecondMatch = ImageListSettings.Ⴜ(text, Ⴈ.CaptionText.Ⴓ(425190714, 8), 785, 794);
				if (isSecondMatch)
				{
					text = HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493787, 0), StringTable.Ⴅ(107389603, 2));
					bool isThirdMatch = ImageListSettings.Ⴜ(text, Ⴈ.CaptionText.Ⴓ(425190706, 0), 400, 411);
					if (isThirdMatch)
					{
						text = HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493787, 0), MessageText.Messages.Ⴀ(737394451, 6));
					}
					// The result of this last query is appended to text rather than replacing it.
					text += HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493789, 6), Ⴈ.CaptionText.Ⴓ(425190928, 8));
				}
			}
			return text;
		}

		public static string GetGraphicsInfo()
		{
			return ႤႠ.Ⴈ(new string[]
			{
				HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493772, 5), MessageText.Messages.Ⴀ(737394454, 3)),
				HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493771, 2), ButtonStyles.Ⴃ(117341198, 7)),
				HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493775, 6), ResourceStrings.Ⴜ(698461637, 4)),
				HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493774, 7), Ⴈ.CaptionText.Ⴓ(425190920, 0)),
				HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493775, 6), MessageText.Messages.Ⴀ(737394487, 6)),
				HardwareReport.GetWmiProperty(ResourceStringsC.Ⴅ(259493771, 2), StringTable.Ⴗ(799150906, 1))
			}, 528, 618);
		}

		public static string GetNetworkInfo()
		{
			return ႭႼ.Ⴅ(HardwareReport.GetWmiProperty(ButtonTextSetter.Ⴀ(1643351185, 4), ButtonTextSetter.Ⴀ(1643351282, 6)), HardwareReport.GetWmiProperty(ButtonTextSetter.Ⴀ(1643351190, 3), MessageText.Messages.Ⴀ(737394461, 8)), HardwareReport.GetWmiProperty(ButtonTextSetter.Ⴀ(1643351188, 1), StringTable.Ⴅ(107389601, 0)), HardwareReport.GetWmiProperty(ButtonTextSetter.Ⴀ(1643351191, 2), Ⴈ.CaptionText.Ⴓ(425190926, 6)), 187, 248);
		}

		internal static int GetVersionComponent(Version version, int key, int selector)
		{
			// Only the XOR of the two arguments matters. With key 0x20 and selector 0x0F the XOR
			// is 0x2F and Major is returned; any other XOR returns Minor.
			switch (selector ^ key)
			{
				case 0x2f:
					return version.Major;

				case 0x30:
					return version.Minor;
			}
			return version.Minor;
		}

		internal static Delegate CombineDelegates(Delegate first, Delegate second, int key, int selector)
		{
			// Every branch makes the same Delegate.Combine call, so key and selector do not change
			// the result.
			switch (selector ^ key)
			{
				case 0x73:
					return Delegate.Combine(first, second);
			}
			return Delegate.Combine(first, second);
		}

		internal static ProcessStartInfo GetProcessStartInfo(Process process, int key, int selector)
		{
			// Both paths return process.StartInfo, whatever the arguments.
			switch (selector ^ key)
			{
				case 0x18:
					return process.StartInfo;
			}
			return process.StartInfo;
		}

		internal static ICredentials GetProxyCredentials(WebProxy proxy, int key, int selector)
		{
			// Both paths return proxy.Credentials, whatever the arguments.
			switch (selector ^ key)
			{
				case 0x1d:
					return proxy.Credentials;
			}
			return proxy.Credentials;
		}
	}
}
