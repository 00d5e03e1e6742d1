/*
 * Gathers machine details through WMI and shows them in a message box. QueryWmiValue enumerates
 * every instance of a WMI class and returns the first trimmed string property that differs from a
 * decoded default, or that default when none qualifies or the query throws. The Build and Get
 * methods join several such lookups, and ShowSystemReport places their results between decoded
 * labels in one twelve-part string. SumWeightedChars turns a string into a number by weighting
 * each character with its position. The small wrappers at the end set or read a single property
 * and return only when their two keys XOR to a fixed value.
 */
using System;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
namespace App.Config
{
	public class SystemReporter
	{
		public static string SumWeightedChars(string text)
		{
			// A null input gives the same decoded result as a trimmed input that matches the
			// decoded comparison string.
			if (text == null)
			{
				return StringTable.DecodeText(710314977, 7);
			}
			if (global::SizeSetter.AreEqual(text = ComponentUtil.TrimText(text, 850, 869), StringTable.DecodeText(710314976, 6), 481, 452))
			{
				return StringTable.DecodeText(710314977, 7);
			}
			int sum = 0;
			int position = 0;
			CharEnumerator charEnumerator = CharEnumeration.Create(text, 611, 525);
			while (charEnumerator.MoveNext())
			{
				char value = ColumnAccess.ConditionHelper.GetCurrent(charEnumerator, 968, 969);
				position++;
				// Positions start at 1, so "AB" gives 65 * 1 + 66 * 2 = 197.
				sum += value * position;
			}
			return sum.ToString();
		}

		/// <summary>
		/// Starts from a decoded initial text and looks only at instances whose filter property,
		/// read as text, equals a decoded value. From a matching instance it reads propertyName and
		/// stops. If reading that property throws, it moves on to the next instance; if the class
		/// lookup throws, the initial text is returned.
		/// </summary>
		private static string FindWmiValue(string className, string propertyName, string filterPropertyName)
		{
			ManagementObject managementObject = null;
			string text = StringTable.DecodeText(710314982, 0);
			try
			{
				ManagementClass managementClass = new ManagementClass(className);
				ManagementObjectCollection managementObjectCollection = WmiQuery.GetInstances(managementClass, 842, 894);
				ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = ToolbarClickHandler.GetManagementEnumerator(managementObjectCollection, 45, 112);
				try
				{
					while (managementObjectEnumerator.MoveNext())
					{
						managementObject = (ManagementObject)managementObjectEnumerator.Current;
						if (!global::SizeSetter.AreEqual(Platform.ToText(FileNameHelpers.PathSegments.GetPropertyValue(managementObject, filterPropertyName, 710, 706), 225, 242), FileNameHelpers.PathSegments.DecodeString(1217979355, 7), 625, 596))
						{
							continue;
						}
						// The property is read only while text still equals this decoded value.
						if (global::SizeSetter.AreEqual(text, StringTable.DecodeText(710314980, 2), 677, 640))
						{
							try
							{
								text = FileNameHelpers.PathSegments.GetPropertyValue(managementObject, propertyName, 172, 168).ToString();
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
					// The finally block disposes the enumerator even when the loop ends early
					// through break.
					if (managementObjectEnumerator != null)
					{
						managementObjectEnumerator.Dispose();
					}
				}
			}
			catch
			{
			}
			return text;
		}

		public static string GetHardwareWmiValue()
		{
			// Class, property and filter names all come from decoded strings passed to
			// FindWmiValue.
			return SystemReporter.FindWmiValue(Localizer.DecodeText(1833656852, 4), FileNameHelpers.PathSegments.DecodeText(1376814155, 8), Localizer.DecodeText(1833656883, 7));
		}

		public static string GetStorageInfo()
		{
			// Two lookups, joined by FormatCatalog.Combine.
			return FormatCatalog.Combine(QueryWmiValue(MainMenuController.DecodeText(2010104032, 4), DialogCatalog.DecodeText(1985915312, 6)), QueryWmiValue(MainMenuController.DecodeText(2010104037, 1), MainMenuController.DecodeText(2010104058, 6)), 1011, 918);
		}

		public static string BuildSystemSummary()
		{
			return Platform.Shell.ConcatParts(QueryWmiValue(MessageCaptions.DecodeText(1958755275, 0), ComponentNames.DecodeText(503591440, 6)), QueryWmiValue(MessageCaptions.DecodeText(1958755274, 1), MessageCaptions.DecodeText(1958755257, 0)), QueryWmiValue(MessageCaptions.DecodeText(1958755272, 3), ComponentNames.DecodeText(503591450, 4)),
				QueryWmiValue(MessageCaptions.DecodeText(1958755279, 4), MessageCaptions.DecodeText(1958755247, 5)), 117, 28);
		}

		public static void ShowSystemReport()
		{
			// Even slots hold decoded labels and odd slots hold the section built next to them, so
			// the final text alternates label and value.
			string[] parts = new string[12];
			parts[0] = StringTable.DecodeText(710314274, 3);
			parts[1] = BuildBiosSection();
			parts[2] = FormatCatalog.DecodeText(1273091569, 7);
			parts[3] = BuildNetworkSection();
			parts[4] = FileNameHelpers.PathSegments.DecodeText(1376814161, 7);
			parts[5] = BuildSystemSummary();
			parts[6] = MainMenuController.DecodeText(2010103941, 2);
			parts[7] = BuildOsSection();
			parts[8] = ComponentNames.DecodeText(503591466, 0);
			parts[9] = GetStorageInfo();
			parts[10] = FileNameHelpers.PathSegments.DecodeText(1376814187, 7);
			parts[11] = GetHardwareWmiValue();
			string text = SizeSetter.ConcatAll(parts, 965, 1000);
			MessageBox.Show(text);
		}

		/// <summary>
		/// Instances whose property is not a string are skipped, as are values that equal the
		/// decoded default after trimming. The first other value is returned at once, and the
		/// finally block still disposes the enumerator.
		/// </summary>
		private static string QueryWmiValue(string className, string propertyName)
		{
			ManagementClass managementClass = null;
			ManagementObject managementObject = null;
			string text = null;
			try
			{
				managementClass = new ManagementClass(className);
				ManagementObjectCollection managementObjectCollection = WmiQuery.GetInstances(managementClass, 339, 359);
				ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = ToolbarClickHandler.GetManagementEnumerator(managementObjectCollection, 697, 740);
				try
				{
					while (managementObjectEnumerator.MoveNext())
					{
						managementObject = (ManagementObject)managementObjectEnumerator.Current;
						text = FileNameHelpers.PathSegments.GetPropertyValue(managementObject, propertyName, 937, 941) as string;
						if (text == null)
						{
							continue;
						}
						if (global::SizeSetter.AreEqual(text = ComponentUtil.TrimText(text, 903, 944), StringTable.DecodeText(710314983, 1), 359, 322))
						{
							continue;
						}
						return text;
					}
				}
				finally
				{
					if (managementObjectEnumerator != null)
					{
						managementObjectEnumerator.Dispose();
					}
				}
			}
			catch
			{
			}
			// Reached when no instance gave a usable value or the query threw.
			return StringTable.DecodeText(710314983, 1);
		}

		/// <summary>
		/// Tries several lookups in turn. The first result is returned unless it equals one decoded
		/// value, and the second unless it equals another. If the third result equals
		/// QueryWmiValue's default, a fourth lookup replaces it.
		/// </summary>
		public static string BuildBiosSection()
		{
			string text = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814176, 3), Localizer.DecodeText(1833656871, 7));
			if (!global::SizeSetter.AreEqual(text, StringTable.DecodeText(710314980, 2), 691, 662))
			{
				return text;
			}
			text = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814176, 3), FormatCatalog.DecodeText(1273091576, 0));
			if (!global::SizeSetter.AreEqual(text, StringTable.DecodeText(710314982, 0), 340, 369))
			{
				return text;
			}
			text = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814183, 4), MainMenuController.DecodeText(2010104061, 1));
			if (global::SizeSetter.AreEqual(text, StringTable.DecodeText(710314983, 1), 793, 828))
			{
				text = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814180, 7), MessageCaptions.DecodeText(1958755262, 7));
			}
			// Only the third and fourth attempts reach this line, and the result of one more
			// lookup is appended to the text in both cases.
			text += QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814179, 0), FileNameHelpers.PathSegments.DecodeString(1217979171, 6));
			return text;
		}

		public static string BuildNetworkSection()
		{
			// Six lookups made in a fixed order from a few WMI classes, then joined by ConcatAll.
			string[] array = new string[6];
			array[0] = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814194, 3), MessageCaptions.DecodeText(1958755257, 0));
			array[1] = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814193, 0), ButtonHelper.DecodeText(903560525, 1));
			array[2] = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814194, 3), DialogCatalog.DecodeText(1985915265, 7));
			array[3] = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814193, 0), FileNameHelpers.PathSegments.DecodeString(1217979185, 4));
			array[4] = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814192, 1), MessageCaptions.DecodeText(1958755220, 1));
			array[5] = QueryWmiValue(FileNameHelpers.PathSegments.DecodeText(1376814196, 5), Localizer.DecodeText(1833657308, 1));
			return SizeSetter.ConcatAll(array, 824, 789);
		}

		public static string BuildOsSection()
		{
			// Four lookups joined through ConcatParts; 879 ^ 774 = 105 meets that method's key
			// check.
			return Platform.Shell.ConcatParts(QueryWmiValue(ComponentNames.DecodeText(503591477, 0), ComponentNames.DecodeText(503591454, 8)), QueryWmiValue(ComponentNames.DecodeText(503591485, 8), MessageCaptions.DecodeText(1958755257, 0)), QueryWmiValue(ComponentNames.DecodeText(503591474, 7), MainMenuController.DecodeText(2010104059, 7)), QueryWmiValue(ComponentNames.DecodeText(503591473, 4), FileNameHelpers.PathSegments.DecodeString(1217979190, 3)), 879, 774);
		}

		internal static void SetTextAlign(TextBox textBox, HorizontalAlignment alignment, int key1, int key2)
		{
			// The keys must XOR to 114; otherwise this loop never ends.
			while ((key2 ^ key1) != 114)
			{
			}
			textBox.TextAlign = alignment;
		}

		internal static void SetRightToLeft(Control control, RightToLeft rightToLeft, int key1, int key2)
		{
			// Needs an XOR of 93.
			while ((key2 ^ key1) != 93)
			{
			}
			control.RightToLeft = rightToLeft;
		}

		internal static void CloseReader(TextReader reader, int key1, int key2)
		{
			// Also needs an XOR of 93 before the reader is closed.
			while ((key2 ^ key1) != 93)
			{
			}
			reader.Close();
		}

		internal static int GetDayOfYear(ref DateTime date, int key1, int key2)
		{
			// The date is passed by reference, and only its DayOfYear is read after the keys XOR
			// to 90.
			while ((key2 ^ key1) != 90)
			{
			}
			return date.DayOfYear;
		}

		internal static int GetRectangleHeight(ref Rectangle rectangle, int key1, int key2)
		{
			// Needs an XOR of 89.
			while ((key2 ^ key1) != 89)
			{
			}
			return rectangle.Height;
		}

		internal static bool IsSameHandle(IntPtr handle, nint other, int key1, int key2)
		{
			// An XOR of 0 means the two keys must be equal.
			while ((key2 ^ key1) != 0)
			{
			}
			return handle == other;
		}
	}
}
