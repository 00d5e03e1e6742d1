/*
 * Decodes percent-escaped URL text and HTML character references into plain strings, and wraps a
 * few framework members in one-line helpers. Decode walks the input once. It collects each run of
 * %XX bytes in a MemoryStream and turns the run into characters with the chosen encoding. It
 * appends %uXXXX escapes, '+' and literal characters directly, after flushing any pending bytes.
 * DecodeHtmlTo scans for '&'…';' references: numeric ones are parsed, and named ones go through
 * the nested EntityTable, whose name-to-character Hashtable is built on first lookup under a lock.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace App.FileChecklist
{
	/// <summary>
	/// All decoding happens in static members; an instance holds no state.
	/// </summary>
	public sealed class UrlDecoder
	{
		/// <summary>
		/// Same as Decode(value, null), so escaped bytes are decoded with the code page 28591
		/// encoding.
		/// </summary>
		public static string Decode(string value)
		{
			return Decode(value, null);
		}

		/// <summary>
		/// GetBuffer returns the whole internal array, which can be longer than the data written,
		/// so only the first Length bytes are decoded. Callers then reset the stream with
		/// SetLength(0) and reuse the same buffer.
		/// </summary>
		private static char[] GetChars(MemoryStream stream, Encoding encoding)
		{
			return encoding.GetChars(stream.GetBuffer(), 0, (int)stream.Length);
		}

		/// <summary>
		/// Returns null for null input. The result is built left to right in sb. Bytes from %XX
		/// escapes wait in memoryStream until a non-byte item arrives or the input ends, so with
		/// UTF-8 a run like "%C3%A9" decodes as one character 'é', not two. Hex digits go through
		/// int.Parse, so a pair that is not hex throws FormatException.
		/// </summary>
		public static string Decode(string value, Encoding encoding)
		{
			if (value == null)
			{
				return null;
			}
			// With nothing to decode, the same string instance is returned and no builder or
			// stream is allocated.
			if (value.IndexOf('%') == -1 && value.IndexOf('+') == -1)
			{
				return value;
			}
			if (encoding == null)
			{
				// Default used when the caller passes null.
				encoding = Encoding.GetEncoding(28591);
			}
			StringBuilder sb = new StringBuilder();
			int count = value.Length;
			MemoryStream memoryStream = new MemoryStream();
			int i = 0;
			while (i < count)
			{
				// An escape needs two characters after '%'. For "%41" count is 3 and 0+2<3 holds.
				// For a trailing "%4", 2<2 fails, so the '%' is copied as an ordinary character.
				if (value[i] == '%' && i + 2 < count)
				{
					// "%u0041" needs i+5<count, six characters in all, and yields 'A' from the
					// four hex digits starting at i+2.
					if (value[i + 1] == 'u' && i + 5 < count)
					{
						// Pending bytes are flushed first, so the %u character lands after them in
						// output order.
						if (memoryStream.Length > 0L)
						{
							sb.Append(GetChars(memoryStream, encoding));
							memoryStream.SetLength(0L);
						}
						sb.Append((char)int.Parse(value.Substring(i + 2, 4), NumberStyles.HexNumber));
						// Together with the i++ at the end of the loop, this moves past all six
						// characters of the escape.
						i += 5;
					}
					else
					{
						// The byte is only buffered here. It becomes text when flushed later, so a
						// multibyte sequence spread over several escapes decodes as a whole.
						memoryStream.WriteByte((byte)int.Parse(value.Substring(i + 1, 2), NumberStyles.HexNumber));
						// Together with the loop's i++, this skips the '%' and both hex digits.
						i += 2;
					}
				}
				else
				{
					// Flushes before a literal character, for the same ordering reason as the %u
					// branch.
					if (memoryStream.Length > 0L)
					{
						sb.Append(GetChars(memoryStream, encoding));
						memoryStream.SetLength(0L);
					}
					// Only a bare '+' becomes a space; "%2B" goes through the byte path and never
					// reaches this check.
					if (value[i] == '+')
					{
						sb.Append(' ');
					}
					else
					{
						sb.Append(value[i]);
					}
				}
				i++;
			}
			// Bytes from escapes at the very end of the input are still pending here.
			if (memoryStream.Length > 0L)
			{
				sb.Append(GetChars(memoryStream, encoding));
			}
			memoryStream = null;
			return sb.ToString();
		}

		/// <summary>
		/// Returns null for null, and the same instance when there is no '&amp;'. Otherwise
		/// DecodeHtmlTo writes into a StringWriter that wraps the builder, and the builder's text
		/// is returned.
		/// </summary>
		public static string DecodeHtml(string value)
		{
			if (value == null)
			{
				return null;
			}
			if (value.IndexOf('&') < 0)
			{
				return value;
			}
			StringBuilder stringBuilder = new StringBuilder();
			StringWriter writer = new StringWriter(stringBuilder);
			DecodeHtmlTo(value, writer);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Copies value to output with character references replaced. Each loop pass writes one
		/// character c, normally value[i]. When a reference is recognised, c becomes the decoded
		/// character and i jumps to its ';', so the closing i++ resumes just after it. A null value
		/// writes nothing.
		/// </summary>
		public static void DecodeHtmlTo(string value, TextWriter output)
		{
			char[] anyOf = new char[]
			{
				';', '&'
			};
			if (value == null)
			{
				return;
			}
			if (value.IndexOf('&') < 0)
			{
				output.Write(value);
				return;
			}
			int num = value.Length;
			int i = 0;
			while (i < num)
			{
				char c = value[i];
				if (c == '&')
				{
					// Whichever of ';' or '&' comes first decides. If another '&' comes before any
					// ';', this '&' is written literally and the next one is tried. In "a & b
					// &amp;" only the second becomes '&'. j is -1 when neither occurs.
					int j = value.IndexOfAny(anyOf, i + 1);
					// j > 0 means the same as "found", since any hit is at or after i+1, which is
					// at least 1.
					if (j > 0 && value[j] == ';')
					{
						// The name between '&' and ';', for example "amp" for "&amp;" or "#65" for
						// "&#65;".
						string text = value.Substring(i + 1, j - i - 1);
						// Only references with at least one character after '#' count as numeric;
						// "&#;" falls through to the named lookup.
						if (text.Length > 1 && text[0] == '#')
						{
							try
							{
								int code;
								if (text[1] == 'x' || text[1] == 'X')
								{
									// "&#x41;" and "&#X41;" give 'A' through the hex path. "&#65;"
									// gives 'A' through the decimal path.
									code = int.Parse(text.Substring(2), NumberStyles.AllowHexSpecifier);
								}
								else
								{
									code = int.Parse(text.Substring(1));
								}
								// Code points above the 16-bit range need a surrogate pair.
								// "&#128512;" gives 0x1F600: the high surrogate is written here,
								// and the low one becomes c for the shared write below.
								if (code > 0xFFFF)
								{
									string pair = char.ConvertFromUtf32(code);
									output.Write(pair[0]);
									c = pair[1];
								}
								else
								{
									c = (char)code;
								}
								// Set only after parsing and conversion succeed, so a failed
								// reference leaves i at the '&'.
								i = j;
							}
							catch (FormatException)
							{
								// On failure c still holds '&', and the shared write below emits
								// it.
								i++;
							}
							catch (ArgumentException)
							{
								// ArgumentException covers ConvertFromUtf32 rejecting surrogate
								// values or numbers past 0x10FFFF.
								i++;
							}
							catch (OverflowException)
							{
								// int.Parse throws OverflowException for digit strings beyond the
								// int range, such as very long decimal numbers.
								i++;
							}
						}
						else
						{
							// i moves to the ';' before the lookup, so both outcomes resume after
							// it.
							i = j;
							char c2 = EntityTable.GetEntityChar(text);
							// '\0' is the lookup's not-found value. An unknown name is written
							// back unchanged as "&name;", and the loop continues after its ';'.
							if (c2 != '\0')
							{
								c = c2;
							}
							else
							{
								output.Write('&');
								output.Write(text);
								output.Write(';');
								i++;
								continue;
							}
						}
					}
				}
				// Writes either the original character or the one decoded from a reference.
				output.Write(c);
				i++;
			}
		}

		public UrlDecoder()
		{
		}

		/// <summary>
		/// Returns the enumerator's current character without advancing it; the caller must already
		/// have moved it onto an element.
		/// </summary>
		internal static char CharAt(CharEnumerator enumerator, int key1, int key2)
		{
			return enumerator.Current;
		}

		/// <summary>
		/// Reads the picker's current Value.
		/// </summary>
		internal static DateTime GetPickerValue(DateTimePicker picker, int key1, int key2)
		{
			return picker.Value;
		}

		/// <summary>
		/// Returns value minus other, which is positive when value is later; value is passed by ref
		/// but not changed.
		/// </summary>
		internal static TimeSpan DateDifference(ref DateTime value, DateTime other, int key1, int key2)
		{
			return value.Subtract(other);
		}

		/// <summary>
		/// Starts an asynchronous read in the stream's Begin/End pattern; the caller completes it
		/// with stream.EndRead on the returned IAsyncResult.
		/// </summary>
		internal static IAsyncResult BeginReadStream(Stream stream, byte[] buffer, int offset, int count, AsyncCallback callback, object state, int key1, int key2)
		{
			return stream.BeginRead(buffer, offset, count, callback, state);
		}

		/// <summary>
		/// Returns the URI's port; for an absolute URI with no explicit port, this is the scheme's
		/// default.
		/// </summary>
		internal static int UriPort(Uri uri, int key1, int key2)
		{
			return uri.Port;
		}

		/// <summary>
		/// char.Parse accepts only a string of exactly one character and throws for anything else.
		/// </summary>
		internal static char ParseChar(string value, int key1, int key2)
		{
			return char.Parse(value);
		}

		/// <summary>
		/// Maps entity names to single characters. Each entry string holds the character at index 0
		/// and the name from index 2 onward. The lookup table derived from the entries is built
		/// once, on first use.
		/// </summary>
		internal sealed class EntityTable
		{
			/// <summary>
			/// Filled by the static constructor and only read afterwards.
			/// </summary>
			private static string[] entries;

			/// <summary>
			/// Null until the first GetEntityChar call, then written once, after the table is
			/// complete.
			/// </summary>
			private static Hashtable table;

			/// <summary>
			/// Guards the one-time build of table.
			/// </summary>
			private static object syncRoot;

			/// <summary>
			/// Runs before any member of EntityTable is first used, so entries is set before
			/// GetEntityChar reads it.
			/// </summary>
			static EntityTable()
			{
				syncRoot = new object();
				// Sized for exactly the 252 entries assigned below.
				string[] array = new string[252];
				array[0] = ConstantStrings.GetString(601122332, 1);
				array[1] = ConstantText.GetString(436038315, 6);
				array[2] = ButtonTooltips.GetString(862770156, 1);
				array[3] = KeyLookup.GetString(22389691, 3);
				array[4] = LiteralPool.GetString(1837065889, 1);
				array[5] = ConstantStrings.GetString(601122323, 7);
				array[6] = ConstantText.GetString(436038295, 2);
				array[7] = ButtonTooltips.GetString(862769937, 7);
				array[8] = KeyLookup.GetString(22389636, 5);
				array[9] = KeyLookup.GetText(1428567634, 1);
				array[10] = LiteralPool.GetString(1837065909, 2);
				array[11] = ReflectionHelper.GetString(489863864, 2);
				array[12] = ConstantStrings.GetString(601122350, 0);
				array[13] = StreamUtil.GetString(1248644819, 4);
				array[14] = ConstantText.GetString(436038301, 7);
				array[15] = ButtonStateHelper.WaitRegistrar.GetString(1071034508, 4);
				array[16] = ButtonTooltips.GetString(862769946, 6);
				array[17] = PanelControl.GetString(1664701450, 6);
				array[18] = KeyLookup.GetString(22389652, 2);
				array[19] = KeyLookup.GetText(1428567644, 7);
				array[20] = LiteralPool.GetString(1837065915, 7);
				array[21] = ReflectionHelper.GetString(489863809, 2);
				array[22] = ConstantStrings.GetString(601122339, 5);
				array[23] = StreamUtil.GetString(1248644815, 1);
				array[24] = ConstantText.GetString(436038273, 2);
				array[25] = ButtonStateHelper.WaitRegistrar.GetString(1071034525, 3);
				array[26] = ButtonTooltips.GetString(862769932, 8);
				array[27] = PanelControl.GetString(1664701461, 1);
				array[28] = KeyLookup.GetString(22389658, 4);
				array[29] = KeyLookup.GetText(1428567628, 0);
				array[30] = LiteralPool.GetString(1837065860, 0);
				array[31] = ReflectionHelper.GetString(489863831, 1);
				array[32] = ConstantStrings.GetString(601122361, 8);
				array[33] = StreamUtil.GetString(1248644806, 3);
				array[34] = ConstantText.GetString(436038280, 1);
				array[35] = ButtonStateHelper.WaitRegistrar.GetString(1071034517, 1);
				array[36] = ButtonTooltips.GetString(862769975, 4);
				array[37] = PanelControl.GetString(1664701463, 8);
				array[38] = KeyLookup.GetString(22389604, 0);
				array[39] = KeyLookup.GetText(1428567665, 4);
				array[40] = LiteralPool.GetString(1837065864, 3);
				array[41] = ReflectionHelper.GetString(489863833, 1);
				array[42] = ConstantStrings.GetString(601122508, 6);
				array[43] = StreamUtil.GetString(1248644786, 8);
				array[44] = ConstantText.GetString(436038399, 3);
				array[45] = ButtonStateHelper.WaitRegistrar.GetString(1071034531, 8);
				array[46] = ButtonTooltips.GetString(862769982, 6);
				array[47] = PanelControl.GetString(1664701482, 8);
				array[48] = KeyLookup.GetString(22389611, 1);
				array[49] = KeyLookup.GetText(1428567673, 1);
				array[50] = LiteralPool.GetString(1837065878, 4);
				array[51] = ReflectionHelper.GetString(489863786, 8);
				array[52] = ConstantStrings.GetString(601122496, 4);
				array[53] = StreamUtil.GetString(1248644780, 3);
				array[54] = ConstantText.GetString(436038368, 3);
				array[55] = ButtonStateHelper.WaitRegistrar.GetString(1071034553, 7);
				array[56] = ButtonTooltips.GetString(862769959, 1);
				array[57] = PanelControl.GetString(1664701483, 0);
				array[58] = KeyLookup.GetString(22389630, 1);
				array[59] = KeyLookup.GetText(1428567653, 6);
				array[60] = LiteralPool.GetString(1837065872, 8);
				array[61] = ReflectionHelper.GetString(489863787, 0);
				array[62] = ConstantStrings.GetString(601122527, 3);
				array[63] = StreamUtil.GetString(1248644768, 4);
				array[64] = ConstantText.GetString(436038358, 0);
				array[65] = ButtonStateHelper.WaitRegistrar.GetString(1071034549, 0);
				array[66] = ButtonTooltips.GetString(862769967, 3);
				array[67] = PanelControl.GetString(1664701499, 5);
				array[68] = KeyLookup.GetString(22389573, 3);
				array[69] = KeyLookup.GetText(1428567571, 6);
				array[70] = LiteralPool.GetString(1837065957, 8);
				array[71] = ReflectionHelper.GetString(489863800, 6);
				array[72] = ConstantStrings.GetString(601122540, 5);
				array[73] = StreamUtil.GetString(1248644764, 6);
				array[74] = ConstantText.GetString(436038363, 4);
				array[75] = ButtonStateHelper.WaitRegistrar.GetString(1071034701, 5);
				array[76] = ButtonTooltips.GetString(862770015, 5);
				array[77] = PanelControl.GetString(1664701638, 6);
				array[78] = KeyLookup.GetString(22389580, 7);
				array[79] = KeyLookup.GetText(1428567579, 3);
				array[80] = LiteralPool.GetString(1837065974, 5);
				array[81] = ReflectionHelper.GetString(489863745, 0);
				array[82] = ConstantStrings.GetString(601122528, 0);
				array[83] = StreamUtil.GetString(1248644755, 3);
				array[84] = ConstantText.GetString(436038336, 5);
				array[85] = ButtonStateHelper.WaitRegistrar.GetString(1071034719, 0);
				array[86] = ButtonTooltips.GetString(862769985, 6);
				array[87] = PanelControl.GetString(1664701647, 4);
				array[88] = KeyLookup.GetString(22389585, 0);
				array[89] = KeyLookup.GetText(1428567555, 2);
				array[90] = LiteralPool.GetString(1837065968, 8);
				array[91] = ReflectionHelper.GetString(489863760, 4);
				array[92] = ConstantStrings.GetString(601122557, 7);
				array[93] = StreamUtil.GetString(1248644741, 2);
				array[94] = ConstantText.GetString(436038344, 5);
				array[95] = ButtonStateHelper.WaitRegistrar.GetString(1071034705, 3);
				array[96] = ButtonTooltips.GetString(862769995, 7);
				array[97] = PanelControl.GetString(1664701663, 1);
				array[98] = KeyLookup.GetString(22389536, 7);
				array[99] = KeyLookup.GetText(1428567606, 2);
				array[100] = LiteralPool.GetString(1837065931, 4);
				array[101] = ReflectionHelper.GetString(489863774, 1);
				array[102] = ConstantStrings.GetString(601122547, 4);
				array[103] = StreamUtil.GetString(1248644735, 3);
				array[104] = ConstantText.GetString(436038193, 1);
				array[105] = ButtonStateHelper.WaitRegistrar.GetString(1071034734, 6);
				array[106] = ButtonTooltips.GetString(862770040, 3);
				array[107] = PanelControl.GetString(1664701671, 6);
				array[108] = KeyLookup.GetString(22389541, 8);
				array[109] = KeyLookup.GetText(1428567611, 6);
				array[110] = LiteralPool.GetString(1837065943, 2);
				array[111] = ReflectionHelper.GetString(489863717, 4);
				array[112] = ConstantStrings.GetString(601122434, 2);
				array[113] = StreamUtil.GetString(1248644726, 7);
				array[114] = ConstantText.GetString(436038200, 1);
				array[115] = ButtonStateHelper.WaitRegistrar.GetString(1071034729, 8);
				array[116] = ButtonTooltips.GetString(862770018, 0);
				array[117] = PanelControl.GetString(1664701667, 8);
				array[118] = KeyLookup.GetString(22389563, 8);
				array[119] = KeyLookup.GetText(1428567598, 8);
				array[120] = LiteralPool.GetString(1837065944, 3);
				array[121] = ReflectionHelper.GetString(489863715, 8);
				array[122] = ConstantStrings.GetString(601122456, 4);
				array[123] = StreamUtil.GetString(1248644712, 0);
				array[124] = ConstantText.GetString(436038182, 7);
				array[125] = ButtonStateHelper.WaitRegistrar.GetString(1071034739, 4);
				array[126] = ButtonTooltips.GetString(862770017, 8);
				array[127] = PanelControl.GetString(1664701695, 2);
				array[128] = ButtonStateHelper.WaitRegistrar.GetString(1071034636, 1);
				array[129] = StreamUtil.GetString(1248644704, 1);
				array[130] = ReflectionHelper.GetString(489863732, 6);
				array[131] = KeyLookup.GetText(1428567593, 4);
				array[132] = PanelControl.GetString(1664701574, 7);
				array[133] = ButtonStateHelper.WaitRegistrar.GetString(1071034625, 4);
				array[134] = StreamUtil.GetString(1248644702, 7);
				array[135] = ReflectionHelper.GetString(489863742, 4);
				array[136] = KeyLookup.GetText(1428567507, 4);
				array[137] = PanelControl.GetString(1664701582, 5);
				array[138] = ButtonStateHelper.WaitRegistrar.GetString(1071034648, 2);
				array[139] = StreamUtil.GetString(1248644680, 7);
				array[140] = ReflectionHelper.GetString(489863690, 6);
				array[141] = KeyLookup.GetText(1428567507, 8);
				array[142] = PanelControl.GetString(1664701592, 4);
				array[143] = ButtonStateHelper.WaitRegistrar.GetString(1071034640, 2);
				array[144] = StreamUtil.GetString(1248644677, 0);
				array[145] = ReflectionHelper.GetString(489863697, 4);
				array[146] = KeyLookup.GetText(1428567500, 1);
				array[147] = PanelControl.GetString(1664701615, 8);
				array[148] = ButtonStateHelper.WaitRegistrar.GetString(1071034668, 1);
				array[149] = StreamUtil.GetString(1248644667, 5);
				array[150] = ReflectionHelper.GetString(489863710, 2);
				array[151] = KeyLookup.GetText(1428567545, 8);
				array[152] = PanelControl.GetString(1664701612, 2);
				array[153] = ButtonStateHelper.WaitRegistrar.GetString(1071034669, 8);
				array[154] = StreamUtil.GetString(1248644667, 8);
				array[155] = ReflectionHelper.GetString(489863651, 5);
				array[156] = KeyLookup.GetText(1428567548, 5);
				array[157] = PanelControl.GetString(1664701622, 4);
				array[158] = ButtonStateHelper.WaitRegistrar.GetString(1071034680, 5);
				array[159] = StreamUtil.GetString(1248644654, 5);
				array[160] = ReflectionHelper.GetString(489863657, 7);
				array[161] = KeyLookup.GetText(1428567522, 1);
				array[162] = PanelControl.GetString(1664702274, 5);
				array[163] = ButtonStateHelper.WaitRegistrar.GetString(1071034676, 7);
				array[164] = StreamUtil.GetString(1248644643, 0);
				array[165] = ReflectionHelper.GetString(489863664, 7);
				array[166] = KeyLookup.GetText(1428567442, 6);
				array[167] = PanelControl.GetString(1664702284, 6);
				array[168] = ButtonStateHelper.WaitRegistrar.GetString(1071034824, 0);
				array[169] = StreamUtil.GetString(1248644637, 6);
				array[170] = ReflectionHelper.GetString(489863676, 3);
				array[171] = KeyLookup.GetText(1428567448, 4);
				array[172] = PanelControl.GetString(1664702298, 6);
				array[173] = ButtonStateHelper.WaitRegistrar.GetString(1071034846, 0);
				array[174] = StreamUtil.GetString(1248644624, 1);
				array[175] = ReflectionHelper.GetString(489863618, 3);
				array[176] = KeyLookup.GetText(1428567429, 3);
				array[177] = PanelControl.GetString(1664702308, 2);
				array[178] = ButtonStateHelper.WaitRegistrar.GetString(1071034844, 8);
				array[179] = StreamUtil.GetString(1248644613, 2);
				array[180] = ReflectionHelper.GetString(489863638, 2);
				array[181] = KeyLookup.GetText(1428567425, 8);
				array[182] = PanelControl.GetString(1664702319, 0);
				array[183] = ButtonStateHelper.WaitRegistrar.GetString(1071034863, 4);
				array[184] = StreamUtil.GetString(1248644603, 7);
				array[185] = ReflectionHelper.GetString(489863641, 7);
				array[186] = KeyLookup.GetText(1428567474, 1);
				array[187] = PanelControl.GetString(1664702330, 8);
				array[188] = ButtonStateHelper.WaitRegistrar.GetString(1071034874, 4);
				array[189] = StreamUtil.GetString(1248644595, 1);
				array[190] = ReflectionHelper.GetString(489863591, 7);
				array[191] = KeyLookup.GetText(1428567460, 0);
				array[192] = PanelControl.GetString(1664702220, 8);
				array[193] = ButtonStateHelper.WaitRegistrar.GetString(1071034864, 5);
				array[194] = StreamUtil.GetString(1248644585, 0);
				array[195] = ReflectionHelper.GetString(489863599, 5);
				array[196] = KeyLookup.GetText(1428567467, 3);
				array[197] = PanelControl.GetString(1664702216, 5);
				array[198] = ButtonStateHelper.WaitRegistrar.GetString(1071034760, 2);
				array[199] = StreamUtil.GetString(1248644578, 2);
				array[200] = ReflectionHelper.GetString(489863604, 7);
				array[201] = KeyLookup.GetText(1428567381, 4);
				array[202] = PanelControl.GetString(1664702239, 8);
				array[203] = ButtonStateHelper.WaitRegistrar.GetString(1071034759, 4);
				array[204] = StreamUtil.GetString(1248644566, 1);
				array[205] = ReflectionHelper.GetString(489863555, 7);
				array[206] = KeyLookup.GetText(1428567384, 2);
				array[207] = PanelControl.GetString(1664702233, 1);
				array[208] = ButtonStateHelper.WaitRegistrar.GetString(1071034768, 6);
				array[209] = StreamUtil.GetString(1248644555, 5);
				array[210] = ReflectionHelper.GetString(489863567, 1);
				array[211] = KeyLookup.GetText(1428567375, 3);
				array[212] = PanelControl.GetString(1664702246, 4);
				array[213] = ButtonStateHelper.WaitRegistrar.GetString(1071034797, 2);
				array[214] = StreamUtil.GetString(1248644551, 3);
				array[215] = ReflectionHelper.GetString(489863581, 8);
				array[216] = KeyLookup.GetText(1428567413, 0);
				array[217] = PanelControl.GetString(1664702251, 1);
				array[218] = ButtonStateHelper.WaitRegistrar.GetString(1071034789, 0);
				array[219] = StreamUtil.GetString(1248644539, 2);
				array[220] = ReflectionHelper.GetString(489863578, 5);
				array[221] = KeyLookup.GetText(1428567416, 6);
				array[222] = PanelControl.GetString(1664702269, 1);
				array[223] = ButtonStateHelper.WaitRegistrar.GetString(1071034810, 7);
				array[224] = StreamUtil.GetString(1248644534, 7);
				array[225] = ReflectionHelper.GetString(489863525, 3);
				array[226] = KeyLookup.GetText(1428567394, 4);
				array[227] = PanelControl.GetString(1664702404, 0);
				array[228] = ButtonStateHelper.WaitRegistrar.GetString(1071034805, 0);
				array[229] = StreamUtil.GetString(1248644515, 5);
				array[230] = ReflectionHelper.GetString(489863526, 8);
				array[231] = KeyLookup.GetText(1428567400, 7);
				array[232] = PanelControl.GetString(1664702414, 0);
				array[233] = ButtonStateHelper.WaitRegistrar.GetString(1071034953, 5);
				array[234] = StreamUtil.GetString(1248644504, 4);
				array[235] = ReflectionHelper.GetString(489863538, 7);
				array[236] = KeyLookup.GetText(1428567326, 8);
				array[237] = PanelControl.GetString(1664702418, 4);
				array[238] = ButtonStateHelper.WaitRegistrar.GetString(1071034950, 2);
				array[239] = StreamUtil.GetString(1248644499, 0);
				array[240] = ReflectionHelper.GetString(489863547, 5);
				array[241] = KeyLookup.GetText(1428567327, 0);
				array[242] = PanelControl.GetString(1664702426, 2);
				array[243] = ButtonStateHelper.WaitRegistrar.GetString(1071034963, 8);
				array[244] = StreamUtil.GetString(1248644490, 0);
				array[245] = ReflectionHelper.GetString(489863491, 4);
				array[246] = KeyLookup.GetText(1428567301, 4);
				array[247] = PanelControl.GetString(1664702436, 6);
				array[248] = ButtonStateHelper.WaitRegistrar.GetString(1071034988, 2);
				array[249] = StreamUtil.GetString(1248644479, 0);
				array[250] = ReflectionHelper.GetString(489863501, 5);
				array[251] = KeyLookup.GetText(1428567304, 2);
				// Published only after every slot is filled.
				entries = array;
			}

			private EntityTable()
			{
			}

			/// <summary>
			/// Returns the character for an exact, case-sensitive name match, or '\0' when the name
			/// is unknown.
			/// </summary>
			internal static char GetEntityChar(string name)
			{
				// Double-checked build. The unlocked test skips locking once table exists. The
				// second test, inside the lock, keeps two threads that both passed the first test
				// from each building it.
				if (table == null)
				{
					lock (syncRoot)
					{
						if (table == null)
						{
							Hashtable hashtable = new Hashtable();
							string[] array = entries;
							int i = 0;
							while (i < array.Length)
							{
								string text = array[i];
								// Index 1 is skipped, so the key is the name from index 2 on. If
								// two entries share a name, the later one wins.
								hashtable[text.Substring(2)] = text[0];
								i++;
							}
							// Assigned last, so other threads see either null or the complete
							// table, which is never modified afterwards.
							table = hashtable;
						}
					}
				}
				// Hashtable returns null for a missing key, which becomes '\0' below.
				object obj = table[name];
				if (obj != null)
				{
					return (char)obj;
				}
				return '\0';
			}
		}
	}
}
