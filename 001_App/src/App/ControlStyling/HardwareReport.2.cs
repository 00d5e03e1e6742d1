/*
 * Gathers hardware details through WMI queries and shows them in one message box. It also holds a
 * string decoder over a character table and thin setter wrappers for toolbar, form, menu, list and
 * hashtable members. ShowHardwareReport calls GetNetworkAdapters, GetMemoryInfo, GetCpuDetails,
 * GetDriveInfo, GetMachineIdentity and GetSystemSerial in that order, and each of those funnels
 * through GetWmiProperty or GetWmiPropertyWhere, which catch every exception and fall back to a
 * resource string. Class, property and label names come from DecodeString and from decoders in
 * other classes, so DecodeString relies on the static constructor having filled encodedData and
 * keyChars first. ComputeChecksum stands apart, turning a string into a position-weighted
 * character sum.
 */
using System;
using System.Collections;
using System.Management;
using System.Reflection;
using System.Windows.Forms;

namespace App.ControlStyling
{
	/// <summary>
	/// Every member is static, and the static constructor must finish before DecodeString can
	/// return anything, so the first touch of any member triggers table and key setup.
	/// </summary>
	public class HardwareReport
	{
		/// <summary>
		/// Holds one char per byte of the executing assembly's public key token, each mixed as b ^
		/// (b &lt;&lt; 4). DecodeString cycles through this array, so its length sets the repeat
		/// period of the XOR key.
		/// </summary>
		private static readonly char[] keyChars;

		/// <summary>
		/// Holds records laid end to end. Each record is a slot char, the low 16 bits of the
		/// length, the high 16 bits of the length, then that many encoded chars. DecodeString is
		/// handed record start offsets, not slots.
		/// </summary>
		private static readonly char[] encodedData;

		/// <summary>
		/// Indexed by a record's slot and filled lazily. After the first decode of a slot, later
		/// calls for that slot return the cached string instance.
		/// </summary>
		private static readonly string[] decodedCache;

		/// <summary>
		/// Weights each character code by its 1-based position and returns the total as decimal
		/// text. For example, "AB" gives 65*1 + 66*2 = 197, so "197"; the sum is taken over the
		/// text after the TextTools.TextConverter.Ⴀ conversion. Null input, and converted text that
		/// EqualsText matches against the resource string, both return the same resource string
		/// instead of a number. An empty converted string that is not matched returns "0".
		/// </summary>
		public static string ComputeChecksum(string text)
		{
			if (text == null)
			{
				return ResourceStrings.Caption(1229392315, 5);
			}
			// The assignment inside the condition replaces text with its converted form, so the
			// enumeration below walks the converted string, not the caller's.
			if (WindowHelpers.EqualsText(text = TextTools.TextConverter.Ⴀ(text, 651, 715), ResourceStrings.Caption(1229392316, 2), 988, 931))
			{
				return ResourceStrings.Caption(1229392315, 5);
			}
			var sum = 0;
			var position = 0;
			CharEnumerator enumerator = CharSequenceReader.Ⴜ(text, 342, 355);
			while (enumerator.MoveNext())
			{
				char current = StringJoiner.Ⴜ(enumerator, 874, 841);
				// Incremented before use, so the first character is weighted by 1, not 0.
				position++;
				// This is int arithmetic: in the default unchecked context, a long enough string
				// wraps the total past int.MaxValue into negative numbers.
				sum += current * position;
			}
			return sum.ToString();
		}

		/// <summary>
		/// Reads propertyName from a WMI instance of className, but only from instances whose
		/// filterPropertyName value, after WmiValueFormatter.Ⴜ, EqualsText-matches a LookupKeys
		/// string. The first matching instance whose read succeeds wins and stops the loop; a read
		/// that throws is ignored and the next matching instance is tried. Any failure in building
		/// or enumerating the class leaves the initial resource string as the result.
		/// </summary>
		private static string GetWmiPropertyWhere(string className, string propertyName, string filterPropertyName)
		{
			// The starting value doubles as the result returned when no instance passes the filter
			// or every read fails.
			var result = ResourceStrings.Caption(1229392310, 8);
			try
			{
				var managementClass = new ManagementClass(className);
				var instances = ShellUtilities.GetManagementInstances(managementClass, 1020, 953);
				// The using block disposes the enumerator on every exit, including the break below
				// and any exception.
				using (var enumerator = WmiEnumerators.ႰႭ(instances, 467, 460))
				{
					while (enumerator.MoveNext())
					{
						var instance = (ManagementObject)enumerator.Current;
						// Instances failing the filter are skipped before any attempt to read
						// propertyName.
						if (!WindowHelpers.EqualsText(WmiValueFormatter.Ⴜ(WmiPropertyReader.ႨႳ(instance, filterPropertyName, 461, 466), 759, 674), LookupKeys.Ⴃ(972790564, 7), 473, 422))
						{
							continue;
						}
						// The read is attempted only while result matches this resource string.
						// Result is reassigned only immediately before break, so within one call
						// this check always sees the initial value.
						if (WindowHelpers.EqualsText(result, ResourceStrings.Caption(1229392313, 7), 141, 242))
						{
							try
							{
								// If ႨႳ returns null, ToString throws NullReferenceException; the
								// empty catch absorbs it and the loop moves on to the next
								// instance.
								result = WmiPropertyReader.ႨႳ(instance, propertyName, 99, 124).ToString();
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
			// Holds the read value on success, otherwise the initial resource string.
			return result;
		}

		/// <summary>
		/// Passes three decoded names to GetWmiPropertyWhere as class, property and filter
		/// property, in that parameter order.
		/// </summary>
		public static string GetSystemSerial()
		{
			return GetWmiPropertyWhere(LookupKeys.Ⴃ(972790587, 7), ButtonCodes.Ⴃ(620427015, 0), ResourceStrings.Caption(1229392717, 7));
		}

		/// <summary>
		/// Queries two class/property pairs through GetWmiProperty, left to right, and hands both
		/// results with 903 and 983 to PathJoiner.Ⴃ. A failed query contributes GetWmiProperty's
		/// fallback string rather than aborting the call.
		/// </summary>
		public static string GetMachineIdentity()
		{
			return PathJoiner.Ⴃ(GetWmiProperty(ResourceStrings.Caption(1229392569, 7), ModeToolBar.DecodeStringAlt(1584713080, 1)), GetWmiProperty(ResourceStrings.Caption(1229392574, 0), KeyLookup.Ⴀ(1846179593, 1)), 903, 983);
		}

		/// <summary>
		/// Runs four independent GetWmiProperty queries, whose class names come from this class's
		/// DecodeString, left to right and passes their results to LineFormatter.Ⴅ. Each failed
		/// query contributes the fallback string in its position.
		/// </summary>
		public static string GetCpuDetails()
		{
			return LineFormatter.Ⴅ(GetWmiProperty(DecodeString(2010649869, 3), ModeToolBar.DecodeString(569565633, 3)), GetWmiProperty(DecodeString(2010649862, 8), MainPanelUpdater.LookupString(1043500354, 3)), GetWmiProperty(DecodeString(2010649868, 2), ResourceStrings.Caption(1229392547, 5)), GetWmiProperty(DecodeString(2010649866, 4), ModeToolBar.DecodeString(569565643, 1)), 589, 632);
		}

		/// <summary>
		/// Builds a 12-entry array that alternates resource strings (even indices) with gathered
		/// values (odd indices), passes it to StringJoiner.ႷႥ and shows the result. All WMI queries
		/// run synchronously on the calling thread before the box appears, and MessageBox.Show
		/// blocks until the user closes it.
		/// </summary>
		public static void ShowHardwareReport()
		{
			var parts = new string[12];
			parts[0] = MainPanelUpdater.LookupString(1043500340, 6);
			parts[1] = GetNetworkAdapters();
			parts[2] = DecodeString(2010650097, 1);
			parts[3] = GetMemoryInfo();
			parts[4] = LookupKeys.Ⴃ(972790554, 2);
			parts[5] = GetCpuDetails();
			parts[6] = ModeToolBar.DecodeString(569565663, 8);
			parts[7] = GetDriveInfo();
			parts[8] = ButtonCodes.Ⴃ(620427016, 2);
			parts[9] = GetMachineIdentity();
			parts[10] = ButtonCodes.Ⴃ(620427032, 7);
			parts[11] = GetSystemSerial();
			// The array order fixes the report order, so a new section needs a label and value
			// pair and a larger array size.
			var report = StringJoiner.ႷႥ(parts, 603, 567);
			MessageBox.Show(report);
		}

		/// <summary>
		/// Returns the converted value of propertyName from the first instance of className whose
		/// value is a string and, once converted, does not EqualsText-match a resource string. Null
		/// values and values that are not strings are skipped by the as-cast. An exception anywhere
		/// is caught, and the same fallback resource string is returned as when no instance
		/// qualifies.
		/// </summary>
		private static string GetWmiProperty(string className, string propertyName)
		{
			try
			{
				var managementClass = new ManagementClass(className);
				var instances = ShellUtilities.GetManagementInstances(managementClass, 24, 93);
				// The using block disposes the enumerator on the early return and on exceptions as
				// well as on normal completion.
				using (var enumerator = WmiEnumerators.ႰႭ(instances, 9, 22))
				{
					while (enumerator.MoveNext())
					{
						var instance = (ManagementObject)enumerator.Current;
						var value = WmiPropertyReader.ႨႳ(instance, propertyName, 974, 977) as string;
						// A property that is missing a value or holds a non-string value moves on
						// to the next instance instead of ending the search.
						if (value == null)
						{
							continue;
						}
						// Conversion happens before the comparison, and the converted text is what
						// gets returned, so callers never see the raw property value.
						if (!WindowHelpers.EqualsText(value = TextTools.TextConverter.Ⴀ(value, 42, 106), ResourceStrings.Caption(1229392312, 6), 677, 730))
						{
							return value;
						}
					}
				}
			}
			catch
			{
			}
			return ResourceStrings.Caption(1229392317, 3);
		}

		/// <summary>
		/// Works as a fallback chain. The first result is returned unless it matches one resource
		/// string, and the second is returned unless it matches another. The third is kept unless
		/// it matches a third string, in which case a fourth query replaces it. Only on that third
		/// or fourth path is a fifth query's result appended.
		/// </summary>
		public static string GetNetworkAdapters()
		{
			var result = GetWmiProperty(ButtonCodes.Ⴃ(620427041, 7), ResourceStrings.Caption(1229392540, 6));
			if (!WindowHelpers.EqualsText(result, ResourceStrings.Caption(1229392318, 0), 51, 76))
			{
				return result;
			}
			result = GetWmiProperty(ButtonCodes.Ⴃ(620427040, 6), KeyLookup.Ⴀ(1846179590, 7));
			if (!WindowHelpers.EqualsText(result, ResourceStrings.Caption(1229392312, 6), 803, 860))
			{
				return result;
			}
			result = GetWmiProperty(ButtonCodes.Ⴃ(620427040, 6), KeyLookup.Ⴀ(1846179598, 6));
			// Only the third query's result is tested here; the fourth query's result is used as
			// is, even if it is the fallback string.
			if (WindowHelpers.EqualsText(result, ResourceStrings.Caption(1229392315, 5), 681, 726))
			{
				result = GetWmiProperty(ButtonCodes.Ⴃ(620427046, 0), MainPanelUpdater.LookupString(1043500359, 6));
			}
			// Appends with plain concatenation and no separator, so the two values run together
			// unless the strings themselves carry one.
			result += GetWmiProperty(ButtonCodes.Ⴃ(620427054, 8), ModeToolBar.DecodeStringAlt(1584712971, 2));
			return result;
		}

		/// <summary>
		/// Runs six separate queries, each its own WMI round trip even where class arguments
		/// repeat. The results are collected in order and passed with 238 and 130 to
		/// StringJoiner.ႷႥ.
		/// </summary>
		public static string GetMemoryInfo()
		{
			var parts = new string[6];
			parts[0] = GetWmiProperty(ModeToolBar.DecodeStringAlt(1584712977, 8), MainPanelUpdater.LookupString(1043500352, 1));
			parts[1] = GetWmiProperty(ModeToolBar.DecodeStringAlt(1584712985, 0), DecodeString(2010650094, 4));
			parts[2] = GetWmiProperty(ModeToolBar.DecodeStringAlt(1584712977, 8), DecodeString(2010650075, 5));
			parts[3] = GetWmiProperty(ModeToolBar.DecodeStringAlt(1584712989, 4), DecodeString(2010650059, 8));
			parts[4] = GetWmiProperty(ModeToolBar.DecodeStringAlt(1584712985, 0), DecodeString(2010650032, 2));
			parts[5] = GetWmiProperty(ModeToolBar.DecodeStringAlt(1584712977, 8), DecodeString(2010650021, 5));
			return StringJoiner.ႷႥ(parts, 238, 130);
		}

		/// <summary>
		/// Makes four queries over two pairs of class arguments, evaluated left to right and passed
		/// to LineFormatter.Ⴅ. Each query that fails contributes the fallback string in its
		/// position.
		/// </summary>
		public static string GetDriveInfo()
		{
			return LineFormatter.Ⴅ(GetWmiProperty(ModeToolBar.DecodeString(569565653, 8), ModeToolBar.DecodeString(569565633, 3)), GetWmiProperty(ModeToolBar.DecodeString(569565661, 0), MainPanelUpdater.LookupString(1043500355, 2)), GetWmiProperty(ModeToolBar.DecodeString(569565653, 8), KeyLookup.Ⴀ(1846179597, 5)), GetWmiProperty(ModeToolBar.DecodeString(569565661, 0), DecodeString(2010650051, 0)), 8, 61);
		}

		/// <summary>
		/// Runs once, before the first use of any static member, so encodedData, keyChars and
		/// decodedCache are all set before DecodeString can run.
		/// </summary>
		static HardwareReport()
		{
			encodedData = new char[]
			{
				'\0', '\u0011', '\0', 'ཎ', 'ซ', 'ಜ', '൸', '୍', '਼', 'ʺ', '\u0B3A', '\u0F48', 'ผ', 'ಁ', '൯', '\u0B51', 'ਰ', 'ʠ', 'ଠ', '༾',
				'\u0001', '\t', '\0', 'พ', 'ಁ', '൳', '୍', 'ਯ', 'ʌ', '୵', 'ས', '่',
				'\u0002', '\u000C', '\0', 'ಥ', '൹', '\u0B4A', 'ਬ', 'ʧ', '୵', '\u0F70', '๙', 'ಚ', '൲', '\u0B5E', 'ਰ',
				'\u0003', '\u0017', '\0', '൰', '\u0B59', '\u0A3D', 'ʫ', '୶', 'ཛ', 'ท', 'ಅ', '൵', '\u0B4A', 'ਰ', 'ʠ', '୷', 'ཻ', 'ท', 'ಇ', 'ൊ', '\u0B5D', 'ਭ', 'ʽ', '୳', 'ཱ', 'ท',
				'\u0004', '\u0002', '\0', '୷', 'ਔ',
				'\u0005', '\t', '\0', 'ਞ', 'ʬ', '୵', 'ཫ', 'ญ', 'ವ', '൳', '\u0B4A', 'ਲ',
				'\u0006', '%', '\0', 'ʭ', '୲', 'ཻ', 'บ', 'ಘ', '൞', 'ୗ', 'ਧ', 'ʁ', '୴', '\u0F4D', 'ญ', 'ಒ', '൮', 'ୌ', 'ਪ', 'ʾ', '\u0B49', 'ཪ', 'ธ', 'ಁ', '൨', '୭', '\u0A31', 'ʨ', '୳', '\u0F70', 'ฐ', 'ಀ', '൴', '\u0B5D', '\u0A3B', 'ʈ', '୳', 'ི', 'ผ', 'ಀ',
				'\u0007', '\u0004', '\0', 'ୖ', 'ཱ', 'บ', 'ಘ',
				'\u0008', '\u0017', '\0', 'ཝ', 'ถ', 'ಞ', '൱', '\u0B59', '\u0A31', 'ʪ', '\u0B3A', 'ི', 'ฐ', 'ಝ', '൹', 'ଘ', 'ਯ', 'ʯ', '୨', 'ཿ', 'ด', 'ಖ', '൨', '\u0B5D', 'ਭ', 'ʽ',
				'\t', '\u0019', '\0', 'ส', 'ಖ', '൰', '\u0B5D', '਼', 'ʺ', '\u0B3A', '\u0F48', 'ฐ', 'ಁ', '൩', 'ୋ', '\u0A7F', 'ʝ', '\u0B79', 'ཿ', 'ท', 'ಝ', '൹', '\u0B4A', '\u0A7F', 'ʞ', '\u0B7B', 'ཪ', 'ฑ',
				'\n', '\u0007', '\0', 'ರ', '൳', 'ୗ', '\u0A34', 'ʧ', '\u0B7F', '༤',
				'\u000B', '\u0006', '\0', '൰', '\u0B59', '\u0A3D', 'ʫ', '୶', '༪',
				'\u000C', '\u0006', '\0', '\u0B7B', 'ਾ', 'ʠ', '\u0B79', 'ཻ', 'ต',
				'\r', '\n', '\0', 'ਞ', 'ʪ', '\u0B7E', 'ཋ', 'ซ', 'ಟ', '൚', 'ୗ', 'ਭ', 'ʣ',
				'\u000E', '\u0008', '\0', 'ʪ', '୶', 'མ', 'ถ', 'ಟ', '൸', '\u0B5D', 'ਭ',
				'\u000F', '\u0005', '\0', '୳', '\u0F73', 'พ', '\u0CBA', '൸',
				'\u0010', '\u000B', '\0', '༔', '\u0E73', 'ಷ', '൹', 'ୌ', 'ਾ', 'ʧ', '୶', '\u0F6D', 'ใ', '\u0CF9',
				'\u0011', '\u0016', '\0', 'พ', 'ಁ', '൳', '୍', 'ਯ', 'ʌ', '୵', 'ས', 'ห', 'ಖ', '൬', '\u0B54', 'ਾ', 'ʭ', '\u0B7F', 'ཎ', 'ธ', 'ಇ', '൨', '\u0B5D', 'ਭ', 'ʠ',
				'\u0012', '\u0019', '\0', 'ಡ', '൹', 'ୈ', '\u0A33', 'ʯ', '\u0B79', 'ཻ', '๙', 'ಒ', '൯', 'ୌ', '\u0A3A', 'ʼ', '୳', '\u0F6D', 'ฒ', '\u0CD3', 'ഴ', '\u0B12', '੶', 'ˮ', '୭', 'ཷ', 'ญ', 'ಛ',
				'\u0013', '\u0017', '\0', '൲', '୍', 'ਲ', 'ʫ', '୨', 'ཷ', 'บ', 'ದ', '൬', '\u0B7C', 'ਰ', 'ʹ', '୴', 'མ', 'ซ', 'ಜ', '൱', '୶', 'ਪ', 'ʣ', '\u0B78', 'ཻ', 'ซ',
				'\u0014', '\u000E', '\0', '୯', '\u0A36', 'ʢ', '\u0B7E', 'ཽ', 'ธ', 'ಁ', '൸', 'ଘ', 'ਬ', 'ʧ', 'ୠ', 'ཻ', 'ใ',
				'\u0015', '\u0007', '\0', 'ਓ', 'ʫ', '୮', 'ཪ', 'ผ', 'ಁ', '൯',
				'\u0016', '\u0003', '\0', 'ˠ', '\u0B34', '༰',
				'\u0017', '\u000F', '\0', '୮', 'ཻ', 'ก', 'ಇ', '൞', 'ୗ', 'ਧ', 'ʂ', '\u0B7B', '\u0F6D', 'ญ', 'ವ', '൵', '\u0B54', '\u0A3A',
				'\u0018', '\t', '\0', 'མ', 'ฐ', 'ಟ', '൹', 'ଘ', '\u0A36', 'ʠ', '\u0B7C', 'ཱ',
				'\u0019', '\u0012', '\0', 'ุ', 'ಗ', '൸', 'ଘ', '\u0A3D', 'ʯ', '୮', 'ཽ', 'ฑ', '\u0CD3', '൸', 'ୗ', 'ਨ', 'ʠ', '୶', 'ཱ', 'ธ', 'ಗ',
				'\u001A', '\u000C', '\0', 'ರ', 'ൽ', 'ୌ', '\u0A3A', 'ʩ', '୵', 'ཬ', '\u0E00', 'ವ', '൳', '\u0B4A', 'ਲ',
				'\u001B', '\u0011', '\0', 'ൟ', '\u0B4A', '\u0A3A', 'ʯ', '୮', 'ཻ', '๙', 'ಽ', '൹', '\u0B4F', '\u0A7F', 'ʈ', '୵', 'ི', 'ฝ', 'ಖ', '൮',
				'\u001C', 'A', '\0', '\u0B7D', 'ਭ', 'ʼ', '୵', 'ཬ', '๕', '\u0CD3', 'ൻ', '\u0B5D', 'ਫ', 'ʈ', '୳', 'ི', 'ผ', 'ಝ', 'ൽ', '୕', '\u0A3A', 'ʌ', 'ୣ', 'མ', 'ฐ', 'ಟ', '൹', '\u0B7D', 'ਧ', 'ʺ', '\u0B7F', '\u0F70', 'ช', 'ಚ', '൳', 'ୖ', 'ਖ', 'ʠ', '\u0B7C', 'ཱ', '๑', '\u0CDA', 'ര', 'ଘ', 'ਹ', 'ʧ', '୶', 'ཻ', 'ก', 'ಇ', 'ൕ', 'ୖ', 'ਹ', 'ʡ', '\u0B3A', 'ཫ', 'ท', 'ಘ', '൲', 'ୗ', 'ਨ', 'ʠ', '\u0B3A', '\u0F78', 'ต', 'ಒ', 'ൻ', 'ଖ',
				'\u001D', '\u0004', '\0', 'ਾ', 'ʽ', '୪', 'ས',
				'\u001E', '\u0003', '\0', 'ʬ', '୷', '\u0F6E',
				'\u001F', '\u0019', '\0', '୶', 'ཷ', 'ช', 'ಇ', 'ൊ', '\u0B51', '\u0A3A', 'ʹ', '\u0B5C', 'ཷ', 'ต', 'ಇ', '൹', '\u0B4A', 'ਝ', 'ʷ', '\u0B5C', 'ཷ', 'ต', 'ಖ', 'ൈ', 'ୁ', 'ਯ', 'ʫ', '୩',
				' ', '\u001F', '\0', 'ོ', 'ฌ', 'ಇ', '൨', 'ୗ', '\u0A31', 'ʌ', '୨', 'ཱ', 'ฎ', 'ಀ', '൹', '\u0B7E', 'ਰ', 'ʼ', '\u0B59', 'ཫ', 'ช', 'ಇ', '൳', '୕', '\u0A0C', 'ʯ', '୬', 'ཻ', '฿', 'ಜ', '൰', '\u0B5C', '\u0A3A', 'ʼ',
				'!', '\u0003', '\0', 'ธ', 'ಁ', 'ൿ',
				'"', '\u0003', '\0', 'ಞ', '൬', 'ଋ',
				'#', '\u0003', '\0', '൹', 'ୀ', '\u0A3A',
				'$', '\u0003', '\0', '୕', 'ਯ', 'ʩ',
				'%', '\u000F', '\0', 'ਈ', 'ʧ', '୴', '༭', '๋', 'ಬ', '൘', '\u0B51', 'ਬ', 'ʥ', '\u0B5E', 'ཬ', 'ฐ', 'ಅ', '൹',
				'&', '\u0007', '\0', '˄', '\u0B58', '\u0F57', 'ึ', 'ಠ', 'ദ', '\u0B31',
				'\'', '\u0011', '\0', '\u0B49', 'ན', '\u0E3B', '\u0CBA', '\u0D53', '୫', 'ਝ', 'ʇ', '୕', '\u0F4D', 'ฯ', 'ಖ', '൮', 'ୋ', '\u0A36', 'ʡ', '୴',
				'(', '\u0012', '\0', '\u0F57', 'ฝ', 'ಖ', '൲', 'ୌ', '\u0A36', 'ʨ', '୳', 'ཽ', 'ธ', 'ಇ', '൵', 'ୗ', '\u0A31', 'ʍ', '୵', 'ེ', 'ผ',
				')', '\u000C', '\0', 'ส', 'ಖ', '൮', '\u0B51', 'ਾ', 'ʢ', '\u0B54', 'ཫ', 'ด', '\u0C91', '൹', '\u0B4A',
				'*', '\u000B', '\0', 'ಡ', '൹', '\u0B54', '\u0A3A', 'ʯ', '୩', 'ཻ', '\u0E3D', 'ಒ', '൨', '\u0B5D',
				'+', '\u0007', '\0', 'ൊ', '\u0B5D', 'ਭ', 'ʽ', '୳', 'ཱ', 'ท',
				',', '\n', '\0', '\u0B7B', 'ਾ', 'ʺ', '\u0B7F', 'ཹ', 'ถ', 'ಁ', '൵', '\u0B5D', 'ਬ',
				'-', '\u0010', '\0', 'ਜ', 'ʯ', '୮', 'ཻ', 'พ', 'ಜ', '൮', 'ୁ', '\u0A0B', 'ʼ', '\u0B7F', 'ཻ', 'ฯ', 'ಚ', '൹', '\u0B4F',
				'.', '.', '\0', 'ʋ', '୨', 'ཬ', 'ถ', 'ಁ', '഼', '\u0B51', '\u0A31', 'ˮ', '୩', 'ཿ', 'ฏ', 'ಚ', '൲', 'ୟ', '\u0A7F', 'ʭ', '୵', '\u0F70', 'ท', 'ಖ', 'ൿ', 'ୌ', '\u0A36', 'ʡ', '୴', '༾', 'ถ', 'ಃ', '൨', '\u0B51', 'ਰ', 'ʠ', '୩', '༰', '\u0E73', '\u0CF9', '൘', '\u0B5D', 'ਫ', 'ʯ', '୳', 'ི', 'ช', '\u0CC9', 'ഖ',
				'/', '\u0005', '\0', 'ଫ', '༪', '๗', 'ೇ', 'ൗ',
				'0', '\u0012', '\0', 'ཟ', 'บ', 'ಐ', '൹', '\u0B54', '\u0A3A', 'ʼ', '\u0B7B', 'ཪ', 'ฐ', 'ಜ', '൲', 'ଘ', 'ਲ', 'ʡ', '\u0B7E', 'ཻ', 'ใ',
				'1', '\u0002', '\0', '๊', 'ಋ',
				'2', '\u000E', '\0', 'ಧ', '൵', '୕', '\u0A3A', 'ʡ', '୯', 'ཪ', '๙', '\u0CDB', '൯', '\u0B5D', '਼', '˧', 'ଠ',
				'3', '¤', '\0', '൙', 'ୖ', 'ਫ', 'ʫ', '୨', '༾', 'ญ', 'ಛ', '൹', 'ଘ', 'ਬ', 'ʻ', '\u0B78', '\u0F6D', 'ผ', 'ಇ', '഼', 'ୗ', 'ਹ', 'ˮ', '\u0B4F', 'ཌ', 'ะ', 'ಀ', '഼', 'ୗ', '\u0A31', 'ˮ', '୮', '\u0F76', 'ผ', '\u0CD3', '൳', '\u0B4A', '\u0A36', 'ʩ', '୳', '\u0F70', '๙', 'ಀ', '൹', '\u0B4A', '\u0A29', 'ʫ', '୨', '༾', 'ญ', 'ಜ', '഼', '\u0B4F', '\u0A37', 'ʧ', '\u0B79', '\u0F76', '๙', 'ಇ', '൴', '\u0B51', 'ਬ', 'ˮ', '\u0B79', 'ཱ', 'ถ', 'ಘ', '൵', '\u0B5D', '\u0A7F', 'ʯ', '୪', '\u0F6E', 'ต', 'ಚ', '൹', 'ୋ', 'ੱ', '˄', 'ୖ', 'ཻ', 'ธ', 'ಅ', '൹', 'ଘ', '\u0A36', 'ʺ', '\u0B3A', 'ོ', 'ต', 'ಒ', '൲', '\u0B53', '\u0A7F', 'ʧ', '\u0B7C', '༾', 'ญ', 'ಛ', '൵', 'ୋ', '\u0A7F', 'ʭ', '୵', 'ཱ', 'ฒ', 'ಚ', '൹', 'ଘ', 'ਨ', 'ʧ', '୶', 'ི', '๙', '\u0C91', '൹', 'ଘ', 'ਬ', 'ʫ', '୴', 'ཪ', '๙', 'ಇ', '൳', 'ଘ', 'ਾ', 'ʢ', '୶', '༾', 'ฉ', 'ಒ', 'ൻ', '\u0B5D', 'ਬ', 'ˮ', '୵', '\u0F70', '๙', 'ಇ', '൴', '\u0B5D', '\u0A7F', 'ʡ', '୨', 'ཷ', 'พ', 'ಚ', '൲', 'ଘ', 'ਬ', 'ʫ', '୨', 'ཨ', 'ผ', 'ಁ', '഼', 'ୗ', 'ਭ', 'ˮ', '୩', 'ཻ', 'ซ', 'ಅ', '൹', '\u0B4A', 'ਬ', 'ˠ',
				'4', 'O', '\0', '\u0B79', '\u0A7F', 'ʭ', '୵', 'ཱ', 'ฒ', 'ಚ', '൹', 'ଘ', '\u0A29', 'ʯ', '୶', 'ཫ', 'ผ', '\u0CD3', 'ൿ', '\u0B59', '\u0A31', 'ˮ', '୴', 'ཱ', 'ญ', '\u0CD3', 'ൿ', 'ୗ', '\u0A31', 'ʺ', '\u0B7B', 'ཷ', 'ท', '\u0CD3', 'ൽ', 'ୖ', 'ਦ', 'ˮ', '୵', '\u0F78', '๙', 'ಇ', '൴', '\u0B5D', 'ਬ', 'ʫ', '\u0B3A', 'ཽ', 'ฑ', 'ಒ', '൮', '\u0B59', '਼', 'ʺ', '\u0B7F', 'ཬ', 'ช', '\u0CC9', '഼', 'ୋ', '\u0A3A', 'ʣ', '୳', 'ཽ', 'ถ', 'ಟ', '൳', 'ୖ', '\u0A77', '˵', 'ଳ', '༲', '๙', 'ಐ', '൳', '୕', 'ਲ', 'ʯ', 'ଲ', '༲', '๐', 'ೝ',
				'5', '\u0007', '\0', 'ਚ', 'ʼ', '୨', 'ཱ', 'ซ', '\u0CDF', '഼',
				'6', '\u0005', '\0', 'ʘ', '\u0B7B', 'ི', 'ฌ', 'ಖ',
				'7', '\u000C', '\0', '୷', 'ཹ', 'ซ', 'ಒ', 'ൾ', '\u0B5A', '\u0A3A', 'ʼ', '\u0B34', 'ཹ', 'ฐ', 'ಕ',
				'8', '(', '\0', '༾', 'ภ', 'ಜ', '൩', '\u0B4A', '\u0A7F', 'ʽ', '୯', '\u0F6E', 'ฉ', 'ಜ', '൮', 'ୌ', '\u0A7F', 'ʹ', '୳', 'ི', 'ต', '\u0CD3', '൱', '\u0B59', '\u0A34', 'ʫ', '\u0B3A', 'ཚ', 'ุ', 'ಾ', '഼', '\u0B5D', '\u0A29', 'ʫ', '୴', '༾', 'ป', 'ಖ', '൨', 'ୌ', '\u0A3A', 'ʼ', '\u0B3B',
				'9', '\u0015', '\0', 'บ', 'ಛ', '൹', '\u0B5B', '\u0A34', 'ʌ', '୵', 'ས', '\u0E3D', 'ಜ', '൲', 'ୌ', '\u0A0C', 'ʦ', '୵', '\u0F69', 'ุ', 'ಔ', 'ൽ', '\u0B51', '\u0A31',
				':', '\u000B', '\0', 'ಀ', 'ൃ', '୶', '\u0A3A', 'ʺ', '\u0B59', 'ཱ', 'ท', 'ಕ', '൵', 'ୟ',
				';', '\u0005', '\0', '൯', 'ୌ', 'ਾ', 'ʼ', '୮',
				'<', '\t', '\0', '\u0B5E', '\u0A36', 'ʢ', '\u0B7F', '\u0F70', 'ธ', 'ಞ', '൹', 'ଅ',
				'=', '&', '\0', 'ਏ', 'ʢ', '\u0B7F', 'ཿ', 'ช', 'ಖ', '഼', '\u0B5D', '\u0A31', 'ʺ', '\u0B7F', 'ཬ', '๙', 'ಒ', '഼', 'ୖ', 'ਪ', 'ʣ', '\u0B7F', 'ཬ', 'ฐ', 'ಐ', '഼', '\u0B4E', 'ਾ', 'ʢ', '୯', 'ཻ', '๙', 'ಇ', '൳', 'ଘ', 'ਸ', 'ʡ', '\u0B3A', 'ཱ', 'ท', 'ೝ',
				'>', '\u000E', '\0', 'ʩ', '୨', 'ཱ', 'ฌ', 'ಃ', '൞', 'ୗ', 'ਧ', 'ʊ', '୳', 'ཿ', 'ต', 'ದ', '൬',
				'?', '\u0010', '\0', '\u0B5E', 'ཷ', 'ธ', 'ಟ', 'റ', '୍', 'ਯ', 'ˮ', '୩', 'ཻ', 'ญ', 'ಇ', '൵', 'ୖ', 'ਸ', 'ʽ',
				'@', '\u0015', '\0', 'ཪ', 'ผ', 'ಋ', '൨', '\u0B7A', 'ਰ', 'ʶ', '\u0B5E', 'ཷ', 'ธ', 'ಟ', '\u0D49', 'ୈ', 'ਏ', 'ʯ', '୩', '\u0F6D', 'ฎ', 'ಜ', '൮', '\u0B5C',
				'A', '\u0003', '\0', 'ฌ', 'ಁ', '൰',
				'B', '\u0002', '\0', 'ೞ', 'ഭ',
				'C', '\t', '\0', 'ൽ', '\u0B5C', '\u0A3B', 'ʫ', '\u0B7E', 'ཊ', 'ฐ', 'ಞ', '൹',
				'D', '\t', '\0', '୍', 'ਬ', 'ʫ', '୨', 'ཟ', 'พ', 'ಖ', '൲', 'ୌ',
				'E', '\n', '\0', 'ਜ', 'ʡ', '୴', '\u0F70', 'ผ', 'ಐ', '൨', '\u0B51', '\u0A31', 'ʩ',
				'F', '\t', '\0', 'ʍ', '୵', '\u0F73', 'ฉ', 'ಟ', '൹', 'ୌ', '\u0A3A', 'ʪ',
				'G', '\u0005', '\0', '଼', '༳', 'ธ', 'ಞ', '൬',
				'H', '\u000F', '\0', 'ཝ', 'ฑ', 'ಖ', 'ൿ', '\u0B53', '\u0A7F', 'ʨ', '୵', 'ཬ', '๙', 'ಅ', '൵', '\u0B4A', 'ਪ', 'ʽ',
				'I', '\t', '\0', 'ึ', 'ಃ', '൹', 'ୖ', '\u0A7F', 'ʨ', '୳', 'ི', 'ผ',
				'J', '\n', '\0', '\u0C91', '൩', 'ୌ', 'ਫ', 'ʡ', '୴', 'ད', 'ฉ', 'ಖ', '൲',
				'K', '\u0008', '\0', 'ൎ', '\u0B5D', '਼', 'ʫ', '୳', 'ཨ', 'ผ', 'ಗ',
				'L', '7', '\0', '\u0B79', 'ਭ', 'ʫ', '\u0B3A', 'ཧ', 'ถ', 'ಆ', '഼', 'ୋ', 'ਪ', 'ʼ', '\u0B7F', '༾', '\u0E00', 'ಜ', '൩', 'ଘ', 'ਨ', 'ʯ', '୴', 'ཪ', '๙', 'ಇ', '൳', 'ଘ', 'ਭ', 'ʫ', '୷', 'ཱ', 'ฏ', 'ಖ', '഼', '\u0B59', '\u0A33', 'ʢ', '\u0B3A', '\u0F78', 'ฐ', 'ಝ', '൵', 'ୋ', '\u0A37', 'ʫ', '\u0B7E', '༾', 'ฝ', 'ಜ', '൫', 'ୖ', '\u0A33', 'ʡ', '\u0B7B', 'ེ', 'ช', 'ೌ',
				'M', '\u001C', '\0', '਼', 'ʦ', '\u0B7F', 'ཽ', 'ฒ', 'ಱ', '൳', 'ୀ', '\u0A0D', 'ʫ', '୷', 'ཻ', 'ด', '\u0C91', '൹', '\u0B4A', 'ਓ', 'ʯ', '୩', 'ཪ', '\u0E3D', 'ಟ', '൚', 'ୗ', '\u0A33', 'ʪ', '\u0B7F', 'ཬ',
				'N', '\u0010', '\0', 'ʚ', '\u0B7F', '\u0F73', 'ฉ', 'ಜ', '൮', '\u0B59', 'ਭ', 'ʷ', '\u0B3A', '\u0F78', 'ถ', 'ಟ', '൸', '\u0B5D', 'ਭ',
				'O', '\u0013', '\0', '\u0B4F', '\u0F6D', 'ผ', '\u0CD3', '൯', 'ୈ', '\u0A3A', 'ʭ', '୳', '\u0F78', 'ฐ', 'ಐ', '഼', '\u0B5E', 'ਰ', 'ʢ', '\u0B7E', 'ཻ', 'ซ',
				'P', '\u0011', '\0', 'ཌ', 'ผ', 'ಐ', '൹', '\u0B51', '\u0A29', 'ʧ', '୴', 'ཹ', '๙', 'ಗ', 'ൽ', 'ୌ', 'ਾ', 'ˠ', '\u0B34', '༰',
				'Q', '\u0011', '\0', 'ญ', 'ಖ', '\u0D64', 'ୌ', 'ਝ', 'ʡ', 'ୢ', 'ན', 'ช', 'ಔ', '൘', '\u0B5D', 'ਫ', 'ʯ', '୳', 'ི', 'ช',
				'R', '\u000F', '\0', 'ಞ', '൵', 'ୖ', '\u0A36', 'ʣ', '୳', 'ཤ', 'ผ', '಼', '൲', '୫', 'ਫ', 'ʯ', '୨', 'ཪ',
				'S', '\t', '\0', 'ൟ', 'ୗ', 'ਯ', 'ʷ', '\u0B3A', 'ཊ', 'ผ', 'ಋ', '൨',
				'T', '\u000F', '\0', '\u0B54', 'ਾ', 'ʬ', '\u0B7F', 'ི', '฿', 'ಚ', '൰', '\u0B5D', 'ਙ', 'ʡ', '୶', 'ེ', 'ผ', 'ಁ',
				'U', '\u000C', '\0', '\u0A3A', 'ʶ', '୪', 'ི', 'ถ', 'ಁ', '൹', '\u0B4A', 'ੱ', 'ʫ', 'ୢ', 'ཻ',
				'V', '\u0013', '\0', 'ʋ', 'ୢ', '\u0F6E', 'ถ', 'ಁ', '൨', 'ଘ', 'ਊ', 'ʜ', 'ୖ', '\u0F6D', '๙', 'ಇ', '൳', 'ଘ', 'ਹ', 'ʧ', '୶', 'ཻ',
				'W', '\u0005', '\0', '୵', 'ཬ', 'ฝ', 'ಖ', '൮',
				'X', '\u0015', '\0', 'ཽ', 'ฑ', 'ಖ', 'ൿ', '\u0B53', 'ਝ', 'ʡ', 'ୢ', 'ཟ', 'ฌ', 'ಇ', '൴', 'ୗ', 'ਭ', 'ʧ', 'ୠ', 'ཿ', 'ญ', 'ಚ', '൳', 'ୖ',
				'Y', '\u0012', '\0', 'ญ', 'ಖ', '\u0D64', 'ୌ', 'ਝ', 'ʡ', 'ୢ', '\u0F52', 'ธ', 'ಀ', '൨', '୬', 'ਭ', 'ʷ', '\u0B5E', 'ཿ', 'ญ', 'ಖ',
				'Z', '\u000F', '\0', 'ವ', '൵', '\u0B54', '\u0A3A', 'ˮ', '\u0B4A', 'ཬ', 'ถ', 'ಃ', '൹', '\u0B4A', 'ਫ', 'ʧ', '\u0B7F', '\u0F6D',
				'[', '"', '\0', '൘', 'ୗ', 'ਨ', 'ʠ', '୶', 'ཱ', 'ธ', 'ಗ', '഼', '\u0B79', '਼', 'ʭ', '\u0B7F', 'ི', 'ผ', 'ಁ', 'ൽ', 'ୌ', 'ਰ', 'ʼ', '\u0B3A', 'ན', 'ธ', 'ಝ', 'ൽ', 'ୟ', '\u0A3A', 'ʼ', '\u0B3A', '༳', '๙', 'ಷ', '൝', '୵',
				'\\', '\u000E', '\0', 'ଗ', 'ਬ', 'ˮ', 'ଵ', 'ཽ', 'ถ', 'ಗ', '൹', '\u0B5A', 'ਾ', 'ʽ', '\u0B7F', '༾', '๛',
				']', '\u0006', '\0', 'ਖ', 'ʣ', '୪', 'ཱ', 'ซ', 'ಇ',
				'^', '\u0004', '\0', 'ʈ', '୳', 'ི', 'ผ',
				'_', '\u0007', '\0', '\u0B4E', 'ཱ', 'ถ', 'ಟ', 'ൾ', '\u0B59', 'ਭ',
				'`', '\u0014', '\0', 'ཟ', 'ซ', 'ಁ', 'ൽ', 'ୖ', 'ਸ', 'ʫ', '\u0B3A', 'ེ', 'ถ', '಄', '൲', '\u0B54', 'ਰ', 'ʯ', '\u0B7E', '\u0F6D', '๙', '\u0C91', '\u0D65',
				'a', '\u000C', '\0', 'ส', 'ಐ', '൴', '\u0B5D', '\u0A3B', 'ʻ', '୶', 'ཻ', 'ซ', 'ೝ', 'ല', 'ଖ',
				'b', '\u0004', '\0', '\u0CBB', '൹', '\u0B54', 'ਯ',
				'c', '\u000C', '\0', 'ൿ', 'ୗ', '\u0A31', 'ʺ', '\u0B7F', '\u0F70', 'ญ', 'ಣ', 'ൽ', 'ୖ', '\u0A3A', 'ʢ',
				'd', '\u0003', '\0', 'ଗ', '\u0A3D', 'ʧ',
				'e', '\u0006', '\0', '\u0A7F', 'ʨ', '୳', 'ི', 'ผ', 'ಀ',
				'f', '\t', '\0', 'ʯ', '୴', 'ཱ', 'ท', 'ಊ', '൱', 'ୗ', 'ਪ', 'ʽ',
				'g', '\u0005', '\0', '\u0B49', '\u0F57', 'ร', 'ಶ', '഼',
				'h', '!', '\0', 'ཝ', 'ถ', 'ಆ', '൰', '\u0B5C', '\u0A31', '˩', '୮', '༾', 'บ', 'ಜ', '൲', 'ୖ', '\u0A3A', 'ʭ', '୮', '༾', 'ญ', 'ಜ', '഼', '\u0B4A', '\u0A3A', 'ʣ', '୵', 'ཪ', 'ผ', '\u0CD3', '൯', '\u0B5D', 'ਭ', 'ʸ', '\u0B7F', 'ཬ',
				'i', '\u0006', '\0', 'อ', 'ಪ', 'ൌ', '\u0B7D', '\u0A7F', 'ʇ',
				'j', '\u0005', '\0', 'ಡ', '൙', '୬', '\u0A0D', 'ˮ',
				'k', '\u0005', '\0', '൘', '\u0B7D', 'ਓ', 'ʋ', '\u0B3A',
				'l', '\u0004', '\0', '\u0B7B', 'ਈ', 'ʊ', '\u0B3A',
				'm', '\n', '\0', '਼', 'ʦ', '୨', 'ཱ', 'ด', 'ಖ', 'ല', '\u0B5D', 'ਧ', 'ʫ',
				'n', '\u000C', '\0', 'ʠ', '\u0B7F', 'ཪ', 'ช', 'ಐ', 'ൽ', 'ୈ', '\u0A3A', 'ˠ', '\u0B7F', 'ས', 'ผ',
				'o', '1', '\0', '\u0B49', 'ཱ', 'ฟ', 'ಇ', '൫', '\u0B59', 'ਭ', 'ʫ', '\u0B46', 'ཊ', 'ผ', 'ಝ', '൯', 'ୗ', '\u0A31', 'ʽ', '\u0B46', 'ཚ', 'ถ', '಄', '൲', '\u0B54', 'ਰ', 'ʯ', '\u0B7E', '༾', 'ุ', 'ಐ', 'ൿ', '\u0B5D', '\u0A33', 'ʫ', '୨', 'ཿ', 'ญ', 'ಜ', '൮', 'ଘ', '\u0A12', 'ʯ', '୴', 'ཿ', 'พ', 'ಖ', '൮', '\u0B64', 'ਝ', 'ʧ', '\u0B46',
				'p', '\r', '\0', 'ཙ', 'ถ', 'ಜ', 'ൻ', '\u0B54', '\u0A3A', 'ˮ', '\u0B59', '\u0F76', 'ซ', 'ಜ', '൱', '\u0B5D',
				'q', '\u0013', '\0', 'ุ', 'ಃ', '൬', '\u0B54', '\u0A36', 'ʭ', '\u0B7B', 'ཪ', 'ฐ', 'ಜ', '൲', '\u0B64', 'ਏ', 'ʢ', '୯', 'ཹ', 'ฐ', 'ಝ', '൯',
				'r', '\u000B', '\0', 'ಣ', '൰', '୍', 'ਸ', 'ʧ', '୴', '༾', 'ษ', 'ಒ', '൨', '\u0B50',
				's', '\u0015', '\0', 'ൎ', '୍', '\u0A31', 'ˮ', '\u0B5E', 'ཟ', 'ิ', '\u0CD3', '\u0D51', '\u0B5D', '\u0A3B', 'ʧ', '\u0B7B', '༸', '\u0E3E', 'ಁ', 'ൽ', '\u0B5A', '\u0A3D', 'ʫ', '୨',
				't', '\u001A', '\0', '\u0B64', '\u0A12', 'ʡ', 'ୠ', 'ཷ', 'ต', 'ಟ', 'ൽ', '\u0B64', 'ਙ', 'ʧ', '୨', 'ཻ', 'ฟ', 'ಜ', '\u0D64', '\u0B64', 'ਏ', 'ʼ', '୵', '\u0F78', 'ฐ', 'ಟ', '൹', 'ୋ', 'ਃ',
				'u', '\u000F', '\0', 'ਃ', 'ʫ', 'ୢ', 'ཪ', 'ผ', 'ಝ', '൯', '\u0B51', 'ਰ', 'ʠ', '୩', '༰', 'ฐ', 'ಝ', '൵',
				'v', '\u0007', '\0', 'ʞ', '୨', 'ཷ', 'ฏ', 'ಒ', 'ൿ', 'ୁ',
				'w', '\u0016', '\0', '\u0B49', 'ཿ', 'ฏ', 'ಖ', '഼', '\u0B59', '\u0A3B', 'ʪ', '\u0B7F', 'ེ', '๙', 'ದ', 'ൎ', '୴', '\u0A7F', 'ʦ', '୳', '\u0F6D', 'ญ', 'ಜ', '൮', 'ୁ',
				'x', '+', '\0', '\u0F76', 'ญ', 'ಇ', '൬', 'ଂ', 'ੰ', 'ˡ', '୭', '\u0F69', 'ฎ', 'ೝ', '൨', '\u0B5D', '\u0A31', 'ʽ', '୵', '\u0F70', 'ช', 'ೝ', 'ൿ', 'ୗ', 'ਲ', 'ˡ', '୮', 'ཻ', 'ต', 'ಟ', 'ൽ', '\u0B5E', 'ਭ', 'ʧ', '\u0B7F', '\u0F70', 'ฝ', '೜', 'ണ', 'ୈ', '\u0A36', 'ʪ', 'ଧ', '༮', '้', 'ೀ',
				'y', '\n', '\0', '\u0E3D', 'ಜ', '൫', 'ୖ', '\u0A33', 'ʡ', '\u0B7B', 'ེ', 'ฬ', '\u0CBA',
				'z', '\r', '\0', 'ಽ', '൳', 'ୌ', '\u0A36', 'ʨ', '୳', 'ཽ', 'ธ', 'ಇ', '൵', 'ୗ', '\u0A31', 'ʽ',
				'{', '\u001B', '\0', 'ൿ', '\u0B50', '\u0A3A', 'ʭ', 'ୱ', '\u0F5C', 'ถ', 'ಋ', '\u0D52', 'ୗ', 'ਫ', 'ʧ', '\u0B7C', 'ཧ', '\u0E3D', 'ಜ', '൫', 'ୖ', '\u0A33', 'ʡ', '\u0B7B', 'ེ', '฿', 'ಒ', '൵', '\u0B54', 'ਬ',
				'|', '\'', '\0', '\u0B7B', 'ਰ', 'ʠ', '\u0B7C', 'ཷ', 'ซ', 'ಞ', '഼', '\u0B5E', '\u0A36', 'ʢ', '\u0B7F', '༾', 'ซ', 'ಖ', '൱', 'ୗ', '\u0A29', 'ʯ', '୶', '༾', 'ฟ', 'ಁ', '൳', '୕', '\u0A7F', 'ʪ', '୵', '\u0F69', 'ท', 'ಟ', '൳', '\u0B59', '\u0A3B', 'ˮ', '୶', 'ཷ', 'ช', 'ಇ',
				'}', '\u0013', '\0', '\u0A12', 'ʧ', '୴', 'ཷ', 'ด', 'ಚ', '൦', '\u0B5D', '\u0A7F', 'ʡ', '୴', '༾', 'บ', 'ಟ', '൳', 'ୋ', '\u0A36', 'ʠ', '\u0B7D',
				'~', '\u001D', '\0', 'ʭ', '୲', 'ཻ', 'บ', 'ಘ', '൞', 'ୗ', 'ਧ', 'ʞ', '୨', 'ཱ', 'พ', 'ಁ', 'ൽ', '୕', '\u0A0C', 'ʺ', '\u0B7B', 'ཬ', 'ญ', 'ಾ', '൵', 'ୖ', '\u0A36', 'ʣ', '୳', 'ཤ', 'ผ', 'ಗ',
				'\u007F', '\u000B', '\0', '୪', 'ཿ', 'ท', 'ಖ', '൰', '\u0B7A', 'ਰ', 'ʺ', '୮', 'ཱ', 'ด',
				'\u0080', '\t', '\0', '\u0F6E', 'ธ', 'ಝ', '൹', '\u0B54', 'ਓ', 'ʫ', '\u0B7C', 'ཪ',
				'\u0081', '\n', '\0', 'ฺ', 'ಜ', '൲', 'ୖ', '\u0A3A', 'ʭ', '୮', 'ཷ', 'ถ', 'ಝ',
				'\u0082', '\t', '\0', 'ಠ', 'ൿ', '\u0B50', '\u0A3A', 'ʪ', '୯', 'ི', 'ผ', 'ಁ',
				'\u0083', '\u0006', '\0', '൏', 'ୗ', 'ਪ', 'ʠ', '\u0B7E', '\u0F6D',
				'\u0084', '\u001F', '\0', '\u0B50', 'ਫ', 'ʺ', '୪', '༤', '๖', '೜', '൩', 'ୈ', '\u0A3B', 'ʯ', '୮', 'ཻ', '๗', 'ಇ', '൹', 'ୖ', 'ਬ', 'ʡ', '୴', '\u0F6D', '๗', 'ಐ', '൳', '୕', 'ੰ', '˱', '୪', 'ཷ', 'ฝ', '\u0CCE',
				'\u0085', '\u0002', '\0', 'ਞ', 'ˮ',
				'\u0086', '$', '\0', 'ʛ', '୴', '\u0F76', 'ธ', 'ಝ', '൸', '\u0B54', '\u0A3A', 'ʪ', '\u0B3A', 'ཫ', 'ฉ', 'ಗ', 'ൽ', 'ୌ', '\u0A3A', 'ˮ', '\u0B7B', 'ཨ', 'ธ', 'ಚ', '൰', '\u0B59', '\u0A3D', 'ʧ', '୶', 'ཷ', 'ญ', 'ಊ', '഼', '\u0B5B', 'ਰ', 'ʪ', '\u0B7F', '༤', '๙',
				'\u0087', '\u0012', '\0', '\u0B78', 'ཫ', 'ญ', 'ಇ', '൳', 'ୖ', 'ਙ', 'ʧ', '୴', 'ེ', 'ฮ', 'ಖ', 'ൾ', '୨', 'ਭ', 'ʡ', 'ୢ', 'ཧ',
				'\u0088', '\u0017', '\0', 'ཪ', 'ผ', 'ಋ', '൨', '\u0B7A', 'ਰ', 'ʶ', '୍', 'ཻ', 'ป', 'ಣ', '൮', 'ୗ', 'ਧ', 'ʷ', '\u0B4A', 'ཿ', 'ช', 'ಀ', '൫', 'ୗ', 'ਭ', 'ʪ',
				'\u0089', '-', '\0', '\u0E3C', 'ಁ', '൮', 'ୗ', 'ਭ', 'ˮ', '୳', '\u0F70', '๙', 'ಀ', 'ൽ', '\u0B4E', '\u0A36', 'ʠ', '\u0B7D', '༾', 'ช', 'ಐ', '൴', '\u0B5D', '\u0A3B', 'ʻ', '୶', 'ཻ', 'ซ', '\u0CD3', '൳', 'ୈ', 'ਫ', 'ʧ', '୵', '\u0F70', 'ช', 'ೝ', 'ഖ', 'ଲ', 'ਛ', 'ʫ', '୮', 'ཿ', 'ฐ', 'ಟ', '൯', 'ଂ', '\u0A55',
				'\u008A', '\u0008', '\0', 'ಠ', 'ൽ', 'ୌ', 'ਪ', 'ʼ', '\u0B7E', 'ཿ', '\u0E00',
				'\u008B', '\u0008', '\0', 'ൈ', '\u0B50', 'ਪ', 'ʼ', '୩', 'ེ', 'ธ', 'ಊ',
				'\u008C', '\u001E', '\0', '\u0B4A', 'ਾ', 'ʪ', '୳', 'ཱ', '\u0E3B', 'ಆ', '൨', 'ୌ', 'ਰ', 'ʠ', '\u0B49', 'ཪ', 'ธ', 'ಁ', '൨', '୫', '਼', 'ʦ', '\u0B7F', 'ེ', 'ฌ', 'ಟ', '൹', '\u0B4A', 'ਛ', 'ʯ', '୳', 'ི', '\u0E00',
				'\u008D', '\u001D', '\0', 'ਭ', 'ʯ', '\u0B7E', 'ཷ', 'ถ', 'ಱ', '൩', 'ୌ', 'ਫ', 'ʡ', '୴', '\u0F4D', 'ญ', 'ಒ', '൮', 'ୌ', '\u0A0C', 'ʭ', '୲', 'ཻ', 'ฝ', 'ಆ', '൰', '\u0B5D', 'ਭ', 'ʁ', '୴', 'ཽ', 'ผ',
				'\u008E', '\u000F', '\0', 'ʝ', '\u0B79', '\u0F76', 'ผ', 'ಗ', '൩', '\u0B54', '\u0A3A', 'ʪ', '\u0B3A', '\u0F6D', 'ญ', 'ಒ', '൮', 'ୌ',
				'\u008F', '\u0005', '\0', 'ୟ', 'ཨ', 'ผ', 'ಝ', '൨',
				'\u0090', '\u0005', '\0', '༾', '๑', 'ಜ', '൲', '\u0B11',
				'\u0091', '\u0007', '\0', 'ญ', 'ಜ', '൳', '\u0B54', 'ਝ', 'ʯ', '୨',
				'\u0092', '"', '\0', 'ಣ', 'ൽ', '୍', 'ਬ', 'ʫ', '\u0B3A', 'ེ', 'ถ', '಄', '൲', '\u0B54', 'ਰ', 'ʯ', '\u0B7E', 'ཷ', 'ท', 'ಔ', '഼', 'ୋ', '\u0A3A', 'ʢ', '\u0B7F', 'ཽ', 'ญ', 'ಖ', '൸', 'ଘ', 'ਹ', 'ʧ', '୶', 'ཻ', '๑', 'ಀ', 'വ',
				'\u0093', 'H', '\0', '\u0D51', 'ୗ', '\u0A29', 'ʫ', '\u0B3A', 'ཫ', 'ฉ', '\u0CD3', '൯', '\u0B5D', '\u0A33', 'ʫ', '\u0B79', 'ཪ', 'ผ', 'ಗ', '഼', '\u0B5C', 'ਰ', 'ʹ', '୴', 'ི', 'ถ', 'ಒ', '൸', 'ଐ', 'ਬ', '˧', '\u0B34', '༾', 'ส', 'ಖ', '൰', '\u0B5D', '਼', 'ʺ', '\u0B3A', '༹', 'ึ', 'ಁ', '൸', '\u0B5D', 'ਭ', 'ˮ', '୵', '\u0F78', '๙', 'ಷ', '൳', '\u0B4F', '\u0A31', 'ʢ', '୵', 'ཿ', 'ฝ', 'ಀ', '഻', 'ଘ', '਼', 'ʯ', '୮', 'ཻ', 'พ', 'ಜ', '൮', 'ୁ', '\u0A7F', 'ʨ', '୳', 'ཬ', 'ช', 'ಇ',
				'\u0094', '-', '\0', '୪', '\u0A3A', 'ʣ', '୵', 'ཨ', 'ผ', '\u0CD3', 'ൽ', '\u0B54', '\u0A33', 'ˮ', '\u0B79', 'ཱ', 'ด', 'ಃ', '൰', '\u0B5D', 'ਫ', 'ʫ', '\u0B7E', '༾', 'ฟ', 'ಚ', '൰', '\u0B5D', 'ਬ', 'ˮ', '\u0B7C', 'ཬ', 'ถ', 'ಞ', '഼', '\u0B5C', 'ਰ', 'ʹ', '୴', 'ི', 'ถ', 'ಒ', '൸', 'ଘ', '\u0A33', 'ʧ', '୩', 'ཪ',
				'\u0095', 'E', '\0', 'ਝ', 'ʼ', '୵', '\u0F69', 'ช', 'ಖ', '൮', 'ଘ', '\u0A36', 'ʠ', '୮', 'ཻ', 'พ', 'ಁ', 'ൽ', 'ୌ', '\u0A36', 'ʡ', '୴', '༲', '๙', 'ಗ', '൳', '\u0B4F', '\u0A31', 'ʢ', '୵', 'ཿ', 'ฝ', '\u0CD3', 'ൺ', 'ୗ', '\u0A33', 'ʪ', '\u0B7F', 'ཬ', '๕', '\u0CD3', 'ൿ', 'ୗ', '\u0A31', 'ʠ', '\u0B7F', 'ཽ', 'ญ', 'ಚ', '൳', 'ୖ', '\u0A7F', 'ʽ', '\u0B7F', 'ཪ', 'ญ', 'ಚ', '൲', 'ୟ', 'ਬ', 'ˢ', '\u0B3A', 'ཿ', 'ท', 'ಗ', '഼', 'ୗ', 'ਫ', 'ʦ', '\u0B7F', 'ཬ', 'ช',
				'\u0096', '\u001E', '\0', 'ʝ', '\u0B7F', 'ཪ', 'ญ', 'ಚ', '൲', 'ୟ', 'ਬ', 'ˮ', '\u0B7C', 'ཱ', 'ซ', '\u0CD3', '൯', '\u0B5B', '\u0A37', 'ʫ', '\u0B7E', 'ཫ', 'ต', 'ಖ', '൸', 'ଘ', 'ਹ', 'ʧ', '୶', 'ཻ', '๑', 'ಀ', 'വ'
			};
			// The key depends on the signing key of the executing assembly, so a different
			// strong-name key yields different decoded text. If the token is empty, keyLength is
			// zero and DecodeString's modulo throws DivideByZeroException for any non-empty
			// record.
			var token = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
			var key = new char[token.Length];
			for (var i = 0; i < token.Length; i++)
			{
				var value = token[i] & 255;
				// For example, byte 0x12 gives 0x12 ^ 0x120 = 0x132. The shift spreads each byte
				// over 12 bits, so every key char stays below 0x1000.
				key[i] = (char)(value ^ value << 4);
			}
			keyChars = key;
			// Has one entry per slot; a slot value of 151 or more would throw
			// IndexOutOfRangeException in DecodeString.
			decodedCache = new string[151];
		}

		/// <summary>
		/// Turns (id, salt) into an offset into encodedData by XOR with a fixed constant, reads
		/// that record's slot and returns the cached string if present. Otherwise it reads the
		/// 32-bit length from the next two chars and XORs each payload char with keyChars[(i +
		/// slot) % keyLength], so each record starts at its own point in the key cycle. The decoded
		/// string is then cached and returned.
		/// </summary>
		internal static string DecodeString(int id, int salt)
		{
			// XOR is its own inverse, so id = 2010650488 ^ 5 with salt 0 and id = 2010650488 with
			// salt 5 both give offset 5. A pair that does not land on a record start reads the
			// wrong fields.
			var index = id ^ 2010650488 ^ salt;
			var data = encodedData;
			int slot = data[index];
			var result = decodedCache[slot];
			if (result != null)
			{
				return result;
			}
			int length = data[index + 1];
			// The length is high * 65536 + low; for example, chars 0x0003 then 0x0001 give 65539.
			length = (data[index + 2] << 16) + length;
			var chars = new char[length];
			var key = keyChars;
			var keyLength = key.Length;
			// Skips the three header chars so that index points at the first payload char.
			index += 3;
			for (var i = 0; i < length; i++)
			{
				// The key position is shifted by slot: for slot 2 and an 8-char key, payload char
				// 0 uses key[2] and char 6 uses key[0].
				chars[i] = (char)(data[index + i] ^ key[(i + slot) % keyLength]);
			}
			result = new string(chars);
			// If two threads miss the cache at the same time, both decode, and the later write
			// replaces the earlier one with an equal string.
			decodedCache[slot] = result;
			return result;
		}

		/// <summary>
		/// Assigns the Enabled property directly; a null button throws NullReferenceException.
		/// </summary>
		internal static void SetButtonEnabled(ToolBarButton button, bool enabled, int check1, int check2)
		{
			button.Enabled = enabled;
		}

		/// <summary>
		/// Uses the Hashtable indexer, so an existing key is overwritten instead of rejected as Add
		/// would do; a null key throws ArgumentNullException.
		/// </summary>
		internal static void AddToTable(Hashtable table, object key, object value, int check1, int check2)
		{
			table[key] = value;
		}

		/// <summary>
		/// ArrayList.Contains scans linearly and compares with Equals, so a null item matches a
		/// null element.
		/// </summary>
		internal static bool ListContains(ArrayList list, object item, int check1, int check2)
		{
			return list.Contains(item);
		}

		/// <summary>
		/// Assigns Form.AutoScale directly on the given form; a null form throws
		/// NullReferenceException.
		/// </summary>
		internal static void SetAutoScale(Form form, bool autoScale, int check1, int check2)
		{
			form.AutoScale = autoScale;
		}

		/// <summary>
		/// Subscribes with +=, so calling this twice with the same handler makes it run twice per
		/// click; nothing here unsubscribes it.
		/// </summary>
		internal static void AddClickHandler(MenuItem item, EventHandler handler, int check1, int check2)
		{
			item.Click += handler;
		}

		/// <summary>
		/// Assigns the button's Text directly; a null button throws NullReferenceException.
		/// </summary>
		internal static void SetButtonText(ToolBarButton button, string text, int check1, int check2)
		{
			button.Text = text;
		}
	}
}
