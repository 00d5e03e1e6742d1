/*
 * Static helpers that turn URL-like strings into file names, suffixes, directory parts and
 * combined paths, plus thin wrappers over Directory, Image, Control, Icon and Delegate calls. Most
 * methods cut the input at positions that helper calls report for ':', '?', '.', '/' or a given
 * separator, and treat -1 as "not found". No state is shared; TrimAfterChar and TrimBeforeChar
 * only choose TrimAtChar's normalize flag, and the normalizing path ends in
 * ReplaceInvalidFileChars.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace App.FileLists
{
	public class PathUtils
	{
		public const char ReplacementChar = '-';

		public static string TruncateAtLastChar(string text, char separator)
		{
			return text.Substring(0, IconHelper.LastIndexOfChar(text, separator, 205, 204));
		}

		/// <summary>
		/// Null input returns null. Each character in the set \ / : * ? " &lt; &gt; | is
		/// overwritten in a char array and others are kept, so the length never changes: "a:b?c"
		/// with '-' gives "a-b-c".
		/// </summary>
		public static string ReplaceInvalidFileChars(string name, char replacement)
		{
			if (name == null)
			{
				return null;
			}
			char[] array = CharArrayHelper.ႣႷ(name, 501, 453);
			for (int i = 0; i < array.Length; i++)
			{
				char c = array[i];
				if (c != '\\' && c != '/' && c != ':' && c != '*' && c != '?' && c != '"' && c != '<' && c != '>' && c != '|')
				{
					continue;
				}
				array[i] = replacement;
			}
			return new string(array);
		}

		public static string TrimAfterChar(string url, char separator)
		{
			return TrimAtChar(url, separator, normalize: true);
		}

		public static string TrimBeforeChar(string url, char separator)
		{
			return TrimAtChar(url, separator, normalize: false);
		}

		public static string TrimAtChar(string url, char separator, bool normalize)
		{
			int num = StringScanner.Ⴜ(url, ':', 499, 391);
			// Only a reported ':' position moves the url, by the offset num + 3.
			if (num != -1)
			{
				url = StringCut.ႭႭ(url, num + 3, 219, 147);
			}
			int num2 = IconHelper.LastIndexOfChar(url, '?', 871, 870);
			if (num2 != -1)
			{
				url = SettingsStore.Entry.Slice(url, 0, num2, 864, 813);
			}
			string text = TextHelper.Ⴅ(StringCut.ႭႭ(url, IconHelper.LastIndexOfChar(url, separator, 975, 974) + 1, 897, 969), 373, 352);
			// When normalizing, a text matching a looked-up string is rebuilt from the whole url
			// plus a looked-up suffix. Its '/' become '_' before invalid-character replacement, so
			// those slashes end as '_' rather than '-'. Without normalizing, a text equal to
			// another looked-up string yields null.
			if (normalize)
			{
				if (CharArrayHelper.ႷႷ(text, MainWindow.LookupString(1983017872, 7), 793, 821))
				{
					url += NumericStringTable.ႰႤ(726617948, 2);
					text = url.Replace('/', '_');
				}
				return PathNormalizer.Ⴓ(ReplaceInvalidFileChars(text, '-'));
			}
			if (text.Equals(MainWindow.LookupString(1983017874, 5)))
			{
				return null;
			}
			return text;
		}

		public static string RemoveExtension(string name)
		{
			int num = IconHelper.LastIndexOfChar(name, '.', 706, 707);
			// A name with no reported '.' comes back unchanged. Otherwise it is cut at that
			// position.
			if (num == -1)
			{
				return name;
			}
			return name.Substring(0, num);
		}

		public static string GetLowerSuffix(string url, char separator)
		{
			if (url == null)
			{
				return MainWindow.LookupString(1983017887, 8);
			}
			int num3 = IconHelper.LastIndexOfChar(url, '?', 63, 62);
			if (num3 != -1)
			{
				url = SettingsStore.Entry.Slice(url, 0, num3, 132, 201);
			}
			int num = IconHelper.LastIndexOfChar(url, separator, 520, 521);
			int num2 = IconHelper.LastIndexOfChar(url, '.', 510, 511);
			// Both positions being -1 also lands here, since -1 >= -1. A dot before the last
			// separator counts as part of a folder, not a suffix.
			if (num >= num2)
			{
				return MainWindow.LookupString(1983017887, 8);
			}
			if (CollectionMath.Ⴗ(url, 536, 586) <= num2 + 1)
			{
				return MainWindow.LookupString(1983017887, 8);
			}
			return url.Substring(num2 + 1).ToLower();
		}

		public static string StripAuthority(string url)
		{
			url = StringSplitter.Ⴍ(url, new char[] { '/' }, 471, 445);
			int num = StringScanner.Ⴜ(url, ':', 114, 6) + 3;
			// If the authority offset is not below the helper value of url, the '/' search starts
			// at 0 instead.
			int num2 = ControlExtensions.Ⴍ(url, '/', (num < CollectionMath.Ⴗ(url, 148, 198)) ? num : 0, 706, 750);
			if (num2 == -1)
			{
				return url;
			}
			return url.Substring(0, num2);
		}

		/// <summary>
		/// True only when a ':' is found and no '?' precedes it, so "page?a=b:c" is not absolute.
		/// </summary>
		public static bool IsAbsoluteUrl(string url)
		{
			int num = StringScanner.Ⴜ(url, ':', 656, 740);
			if (num == -1)
			{
				return false;
			}
			int num2 = StringScanner.Ⴜ(url, '?', 432, 452);
			if (num2 != -1 && num >= num2)
			{
				return false;
			}
			return true;
		}

		public static string GetDirectoryPart(string url)
		{
			int num = IconHelper.LastIndexOfChar(url, '?', 341, 340);
			if (num != -1)
			{
				url = url.Substring(0, num);
				// string.LastIndexOf returns -1 when no '/' exists, so the result is then empty:
				// "a/b/c?x" gives "a/b/", and "c?x" gives "".
				return url.Substring(0, url.LastIndexOf('/') + 1);
			}
			if (CharAccessor.Ⴃ(url, CollectionMath.Ⴗ(url, 597, 519) - 1, 797, 849) == '/')
			{
				return url;
			}
			int num2 = IconHelper.LastIndexOfChar(url, '.', 457, 456);
			int num3 = IconHelper.LastIndexOfChar(url, '/', 897, 896);
			int num4 = StringScanner.Ⴜ(url, ':', 1008, 900);
			if (num3 == num4 + 2)
			{
				return url + '/';
			}
			// A '.' after the last '/' marks a file name, which is dropped.
			if (num2 > num3)
			{
				return url.Substring(0, num3 + 1);
			}
			if (CharAccessor.Ⴃ(url, num3 + 1, 475, 407) == '#')
			{
				return url.Substring(0, num3 + 1);
			}
			return url + '/';
		}

		public static string CombineUrlPaths(string baseUrl, string query, string relative)
		{
			if (StringMatcher.ႠႰ(relative, TextHelper.Ⴃ(1517145170, 6), 423, 441))
			{
				return PathJoiner.ႣႥ(FormOwnerHelper.Ⴜ(1808018831, 0), relative, 170, 219);
			}
			int num = 0;
			int num2 = StringScanner.Ⴜ(baseUrl, ':', 479, 427) + 2;
			baseUrl = StringSplitter.Ⴍ(baseUrl, new char[] { '/' }, 966, 940);
			if (StringMatcher.ႠႰ(relative, MainWindow.LookupString(1983019794, 3), 490, 500))
			{
				int num3 = ControlExtensions.Ⴍ(baseUrl, '/', num2 + 1, 427, 391);
				if (num3 != -1)
				{
					return PathJoiner.ႣႥ(SettingsStore.Entry.Slice(baseUrl, 0, num3, 747, 678), relative, 757, 644);
				}
				return PathJoiner.ႣႥ(baseUrl, relative, 706, 691);
			}
			// Each match strips three characters and counts one level to climb.
			while (StringMatcher.ႠႰ(relative, StringTable.Ⴄ(1428752410, 6), 908, 914))
			{
				relative = StringCut.ႭႭ(relative, 3, 697, 753);
				num++;
			}
			relative = StringTrimmer.ႭႰ(relative, new char[] { '.', '/' }, 33, 34);
			while (num != 0)
			{
				int num4 = IconHelper.LastIndexOfChar(baseUrl, '/', 355, 354);
				// Climbing stops at the authority boundary or when no '/' is left, so surplus
				// levels are ignored.
				if (num4 == num2 || num4 == -1)
				{
					break;
				}
				baseUrl = baseUrl.Substring(0, num4);
				num--;
			}
			// A relative part that is only a query keeps the given query in front of it.
			if (query != null && relative.Length > 0 && relative[0] == '?')
			{
				relative = query + relative;
			}
			return baseUrl + MainWindow.LookupString(1983019798, 7) + relative;
		}

		/// <summary>
		/// The wrappers below ignore their two int arguments.
		/// </summary>
		internal static bool DirectoryExists(string path, int first, int second)
		{
			return Directory.Exists(path);
		}

		internal static void DisposeImage(Image image, int first, int second)
		{
			image.Dispose();
		}

		internal static void SetControlWidth(Control control, int width, int first, int second)
		{
			control.Width = width;
		}

		internal static Icon IconFromHandle(IntPtr handle, int first, int second)
		{
			return Icon.FromHandle(handle);
		}

		internal static object InvokeDelegate(Delegate method, object[] args, int first, int second)
		{
			return method.DynamicInvoke(args);
		}
	}
}
