using System;
using System.Windows.Forms;

namespace App
{
	/// <summary>
	/// Helper methods for paths and URLs.
	/// </summary>
	public class PathHelper
	{
		public const char DashChar = '-';

		/// <summary>
		/// Returns the part of the path before the last occurrence of the given character.
		/// </summary>
		public static string SubstringBeforeChar(string path, char separator)
		{
			return path.Substring(0, WindowsSupport.StringResources.LastIndexOfChar(path, separator, 435, 422));
		}

		/// <summary>
		/// Makes a string safe to use as a file name.
		/// </summary>
		/// <param name="name">The string to clean.</param>
		/// <param name="replacement">The character that replaces each illegal character.</param>
		/// <returns>The new safe file name.</returns>
		public static string SanitizeFileName(string name, char replacement)
		{
			char[] array;
			if (name == null)
			{
				return null;
			}
			array = CharConverter.ToCharArray(name, 559, 622);
			for (int i = 0; i < array.Length; i++)
			{
				char c = array[i];
				if (c == '\\')
				{
					array[i] = replacement;
					continue;
				}
				if (c == '/')
				{
					array[i] = replacement;
					continue;
				}
				if (c == ':')
				{
					array[i] = replacement;
					continue;
				}
				if (c == '*')
				{
					array[i] = replacement;
					continue;
				}
				if (c == '?')
				{
					array[i] = replacement;
					continue;
				}
				if (c == '"')
				{
					array[i] = replacement;
					continue;
				}
				if (c == '<')
				{
					array[i] = replacement;
					continue;
				}
				if (c == '>')
				{
					array[i] = replacement;
					continue;
				}
				if (c == '|')
				{
					array[i] = replacement;
				}
			}
			return new string(array);
		}

		/// <summary>
		/// Cleans the path.
		/// </summary>
		public static string NormalizeFileName(string path, char separator)
		{
			return PathHelper.NormalizeSegment(path, separator, true);
		}

		/// <summary>
		/// Takes the last segment of a path without sanitizing it.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="separator">The segment separator.</param>
		/// <returns>The last segment of the path.</returns>
		public static string NormalizeFileNameKeepSlashes(string path, char separator)
		{
			return PathHelper.NormalizeSegment(path, separator, false);
		}

		/// <summary>
		/// Takes the last segment of a path, ignoring scheme and query.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="separator">The segment separator.</param>
		/// <param name="sanitize">Whether to make the segment safe for use as a file name.</param>
		/// <returns>The segment, or null if it cannot be used.</returns>
		public static string NormalizeSegment(string path, char separator, bool sanitize)
		{
			int schemeEnd = NavigationToolBar.IndexOfChar(path, ':', 476, 403);
			if (schemeEnd != -1)
			{
				path = StringSlicer.Substring(path, schemeEnd + 3, 180, 212);
			}
			// The query is cut before the last segment is taken, so a separator inside the query
			// cannot pick the wrong segment.
			int queryStart = WindowsSupport.StringResources.LastIndexOfChar(path, '?', 356, 369);
			if (queryStart != -1)
			{
				path = StringSubstring.Substring(path, 0, queryStart, 463, 439);
			}
			// When the separator is absent, LastIndexOfChar gives -1 and the +1 makes the whole
			// path the segment.
			string text = StringSlicer2.Clean(StringSlicer.Substring(path, WindowsSupport.StringResources.LastIndexOfChar(path, separator, 182, 163) + 1, 586, 554), 935, 958);
			if (sanitize)
			{
				if (FileChecker.StartsWith(text, ButtonBounds.ResourceStrings.Decode(482143922, 6), 683, 685))
				{
					// Here the name is built from the whole remaining path with every '/' turned
					// to '_', rather than from the last segment alone.
					path += ButtonBounds.DecodeString(1350802133, 3);
					text = path.Replace('/', '_');
				}
				return WmiPropertyReader.Filter(SanitizeFileName(text, '-'));
			}
			// Without sanitizing, one particular segment value is reported as unusable by
			// returning null.
			if (text.Equals(ButtonBounds.ResourceStrings.Decode(482143923, 7)))
			{
				return null;
			}
			return text;
		}

		/// <summary>
		/// Removes the extension from a path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns>The path without its extension.</returns>
		public static string StripExtension(string path)
		{
			int dot = WindowsSupport.StringResources.LastIndexOfChar(path, '.', 339, 326);
			if (dot != -1)
			{
				return path.Substring(0, dot);
			}
			return path;
		}

		/// <summary>
		/// Gets the lower-case file extension of the last segment, ignoring any query.
		/// </summary>
		public static string GetSegmentAfterLastChar(string path, char separator)
		{
			// A null path returns the same value as a path with no extension, so callers never
			// receive null here.
			if (path == null)
			{
				return ButtonBounds.ResourceStrings.Decode(482143921, 5);
			}
			int queryStart = WindowsSupport.StringResources.LastIndexOfChar(path, '?', 846, 859);
			if (queryStart != -1)
			{
				path = StringSubstring.Substring(path, 0, queryStart, 396, 500);
			}
			int lastSeparator = WindowsSupport.StringResources.LastIndexOfChar(path, separator, 399, 410);
			int lastDot = WindowsSupport.StringResources.LastIndexOfChar(path, '.', 443, 430);
			// The dot must come after the last separator, so a dot in a folder name is never read
			// as an extension, and at least one character must follow the dot. Both are taken
			// after the query is cut, so a dot or separator in the query is not used.
			if (lastSeparator < lastDot && StringLengthUtil.GetLength(path, 402, 455) > lastDot + 1)
			{
				return path.Substring(lastDot + 1).ToLower();
			}
			return ButtonBounds.ResourceStrings.Decode(482143921, 5);
		}

		public static string GetHostPart(string url)
		{
			url = WindowsSupport.StringResources.TrimEndChars(url, new char[1]
			{
				'/'
			}, 659, 686);
			// With no colon IndexOfChar gives -1 and start becomes 2; when start is past the end,
			// the search begins at 0 instead.
			int start = NavigationToolBar.IndexOfChar(url, ':', 430, 481) + 3;
			int slash = CharLocator.IndexOfFrom(url, '/', (start < StringLengthUtil.GetLength(url, 265, 348)) ? start : 0, 478, 483);
			if (slash != -1)
			{
				return url.Substring(0, slash);
			}
			return url;
		}

		public static bool HasScheme(string url)
		{
			int colon = NavigationToolBar.IndexOfChar(url, ':', 75, 4);
			if (colon == -1)
			{
				return false;
			}
			int queryStart = NavigationToolBar.IndexOfChar(url, '?', 257, 334);
			if (queryStart == -1)
			{
				return true;
			}
			// A colon that appears only inside the query does not count as a scheme.
			return colon < queryStart;
		}

		/// <summary>
		/// Finds the containing folder of a given uri.
		/// </summary>
		public static string TrimToDirectory(string url)
		{
			int queryStart = WindowsSupport.StringResources.LastIndexOfChar(url, '?', 357, 368);
			if (queryStart != -1)
			{
				url = url.Substring(0, queryStart);
				return url.Substring(0, url.LastIndexOf('/') + 1);
			}
			if (CharReader.CharAt(url, StringLengthUtil.GetLength(url, 994, 951) - 1, 449, 494) == '/')
			{
				return url;
			}
			int lastDot = WindowsSupport.StringResources.LastIndexOfChar(url, '.', 1001, 1020);
			int lastSlash = WindowsSupport.StringResources.LastIndexOfChar(url, '/', 570, 559);
			int colon = NavigationToolBar.IndexOfChar(url, ':', 638, 561);
			// The last slash is part of the "://" after the scheme, so the address is a bare host
			// and is treated as a folder.
			if (lastSlash == colon + 2)
			{
				return url + '/';
			}
			// A dot after the last slash marks a file name, which is dropped to leave the folder.
			if (lastDot > lastSlash)
			{
				return url.Substring(0, lastSlash + 1);
			}
			// A segment starting with '#' is a fragment and is removed; any other extension-less
			// segment is taken to be a folder.
			if (CharReader.CharAt(url, lastSlash + 1, 525, 546) != '#')
			{
				return url + '/';
			}
			return url.Substring(0, lastSlash + 1);
		}

		public static string CombinePaths(string baseUrl, string query, string relative)
		{
			if (CharLocator.StartsWith(relative, ConstantTable.DecodeString(1716706845, 5), 953, 1018))
			{
				return ReportSource.PathResolver.Resolve(WindowsSupport.StringResources.DecodeString(52778805, 6), relative, 421, 399);
			}
			int levels = 0;
			// Index of the second slash in "://"; climbing stops there so parent steps never
			// remove the host.
			int rootSlash = NavigationToolBar.IndexOfChar(baseUrl, ':', 666, 725) + 2;
			baseUrl = WindowsSupport.StringResources.TrimEndChars(baseUrl, new char[1]
			{
				'/'
			}, 52, 9);
			if (CharLocator.StartsWith(relative, ButtonBounds.ResourceStrings.Decode(482141795, 1), 799, 860))
			{
				int hostEnd = CharLocator.IndexOfFrom(baseUrl, '/', rootSlash + 1, 773, 824);
				if (hostEnd != -1)
				{
					return ReportSource.PathResolver.Resolve(StringSubstring.Substring(baseUrl, 0, hostEnd, 116, 12), relative, 957, 919);
				}
				return ReportSource.PathResolver.Resolve(baseUrl, relative, 167, 141);
			}
			while (CharLocator.StartsWith(relative, HardwareSource.DecodeString(109789801, 0), 413, 478))
			{
				relative = StringSlicer.Substring(relative, 3, 363, 267);
				levels++;
			}
			relative = StringSplitter.TrimStartChars(relative, new char[2]
			{
				'.',
				'/'
			}, 503, 487);
			while (levels != 0)
			{
				int lastSlash = WindowsSupport.StringResources.LastIndexOfChar(baseUrl, '/', 459, 478);
				// More parent steps than folders simply stop at the host, with the extra steps
				// ignored.
				if (lastSlash == rootSlash || lastSlash == -1)
				{
					break;
				}
				baseUrl = baseUrl.Substring(0, lastSlash);
				levels--;
			}
			// A relative link that is only a query gets the supplied query placed in front of it.
			if (query != null && relative.Length > 0 && relative[0] == '?')
			{
				relative = query + relative;
			}
			return baseUrl + ButtonBounds.ResourceStrings.Decode(482141793, 3) + relative;
		}

		/// <summary>
		/// key1 and key2 are not used.
		/// </summary>
		internal static void SetButtonResult(Button button, DialogResult result, int key1, int key2)
		{
			button.DialogResult = result;
		}
	}
}
