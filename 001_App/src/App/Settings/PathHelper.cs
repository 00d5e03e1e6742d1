/*
 * Static helpers that turn URLs and paths into names usable on disk and resolve relative links
 * against a base URL. Input is cut by index arithmetic: a scheme ends at the first ':' and is
 * skipped three characters further, a query starts at the last '?', and the given separator marks
 * the last segment. SanitizeFileName and SanitizePathSegment both route through
 * SanitizeWithOptions, which uses ReplaceInvalidChars for file names. No state is shared between
 * calls.
 */
using System;

namespace App.Settings
{
	public partial class PathHelper
	{
		public const char ReplacementChar = '-';
		public static string TakeUntilChar(string text, char stopChar)
		{
			// If stopChar is absent, LastIndexOf returns -1 and Substring throws
			// ArgumentOutOfRangeException.
			return text.Substring(0, text.LastIndexOf(stopChar));
		}
		public static string ReplaceInvalidChars(string text, char replacement)
		{
			if (text == null)
			{
				return null;
			}
			// Works on a copy, swapping each listed character one-for-one so the length is kept;
			// "a:b?c" with '-' gives "a-b-c".
			char[] array = text.ToCharArray();
			for (int i = 0; i < array.Length; i++)
			{
				switch (array[i])
				{
				case '\\':
					array[i] = replacement;
					continue;
				case '/':
					array[i] = replacement;
					continue;
				case ':':
					array[i] = replacement;
					continue;
				case '*':
					array[i] = replacement;
					continue;
				case '?':
					array[i] = replacement;
					continue;
				case '"':
					array[i] = replacement;
					continue;
				case '<':
					array[i] = replacement;
					continue;
				case '>':
					array[i] = replacement;
					continue;
				case '|':
					array[i] = replacement;
					continue;
				}
			}
			return new string(array);
		}
		public static string SanitizeFileName(string url, char separator)
		{
			return SanitizeWithOptions(url, separator, true);
		}
		public static string SanitizePathSegment(string url, char separator)
		{
			return SanitizeWithOptions(url, separator, false);
		}
		public static string SanitizeWithOptions(string url, char separator, bool sanitize)
		{
			int num = url.IndexOf(':');
			if (num != -1)
			{
				url = url.Substring(num + 3);
			}
			int num2 = url.LastIndexOf('?');
			if (num2 != -1)
			{
				url = url.Substring(0, num2);
			}
			string text = url.Substring(url.LastIndexOf(separator) + 1).Trim();
			if (sanitize)
			{
				// When the segment matches this decoded value, a decoded suffix is appended and
				// the whole remaining url, with '/' turned into '_', becomes the name instead.
				if (text == MessageDialog.DecryptString(299653655, 0))
				{
					url += FlatStyler.DecodeString(1343917679, 2);
					text = url.Replace('/', '_');
				}
				return (ReplaceInvalidChars(text, '-') ?? "").Trim();
			}
			// In path-segment mode a segment matching this decoded value yields null, so callers
			// must handle null.
			if (text.Equals(MessageDialog.DecryptString(299653651, 4)))
			{
				return null;
			}
			return text;
		}
		public static string StripExtension(string path)
		{
			int num = path.LastIndexOf('.');
			if (num == -1)
			{
				return path;
			}
			return path.Substring(0, num);
		}
		public static string GetLowerExtension(string path, char separator)
		{
			if (path != null)
			{
				int num3 = path.LastIndexOf('?');
				if (num3 != -1)
				{
					path = path.Substring(0, num3);
				}
				int num = path.LastIndexOf(separator);
				int num2 = path.LastIndexOf('.');
				// The dot must follow the last separator and have at least one character after it;
				// "a.b/c" and "file." fall through to the default string.
				if (num < num2 && path.Length > num2 + 1)
				{
					return path.Substring(num2 + 1).ToLower();
				}
			}
			return MessageDialog.DecryptString(299653650, 5);
		}
		public static string GetUrlHost(string url)
		{
			url = url.TrimEnd('/');
			int num = url.IndexOf(':') + 3;
			int num2 = url.IndexOf('/', (num < url.Length) ? num : 0);
			if (num2 == -1)
			{
				return url;
			}
			return url.Substring(0, num2);
		}
		public static bool HasUrlScheme(string url)
		{
			int num = url.IndexOf(':');
			if (num == -1)
			{
				return false;
			}
			int num2 = url.IndexOf('?');
			if (num2 == -1)
			{
				return true;
			}
			// A ':' counts as a scheme only before any '?', so "page?t=a:b" gives false.
			return num < num2;
		}
		public static string GetParentDirectory(string url)
		{
			int num = url.LastIndexOf('?');
			if (num != -1)
			{
				url = url.Substring(0, num);
				return url.Substring(0, url.LastIndexOf('/') + 1);
			}
			if (url[url.Length - 1] == '/')
			{
				return url;
			}
			int num2 = url.LastIndexOf('.');
			int num3 = url.LastIndexOf('/');
			int num4 = url.IndexOf(':');
			if (num3 == num4 + 2)
			{
				return url + '/';
			}
			if (num2 > num3 || url[num3 + 1] == '#')
			{
				return url.Substring(0, num3 + 1);
			}
			return url + '/';
		}
		public static string ResolveRelativeUrl(string baseUrl, string prefix, string relative)
		{
			if (relative.StartsWith(AboutForm.DecodeString(2059391021, 7)))
			{
				return CategoryController.DecodeString(1952354682, 1) + relative;
			}
			int depth = 0;
			int hostStart = baseUrl.IndexOf(':') + 2;
			baseUrl = baseUrl.TrimEnd('/');
			if (relative.StartsWith(CategoryController.DecodeString(1952354658, 1)))
			{
				int pathStart = baseUrl.IndexOf('/', hostStart + 1);
				if (pathStart == -1)
				{
					return baseUrl + relative;
				}
				return baseUrl.Substring(0, pathStart) + relative;
			}
			while (relative.StartsWith(IconHelper.DecodeStringB(604082850, 3)))
			{
				relative = relative.Substring(3);
				depth++;
			}
			relative = relative.TrimStart('.', '/');
			while (depth != 0)
			{
				int lastSlash = baseUrl.LastIndexOf('/');
				if (lastSlash == hostStart || lastSlash == -1)
				{
					break;
				}
				baseUrl = baseUrl.Substring(0, lastSlash);
				depth--;
			}
			if (prefix != null && relative.Length > 0 && relative[0] == '?')
			{
				relative = prefix + relative;
			}
			return baseUrl + CategoryController.DecodeString(1952354663, 4) + relative;
		}
	}
}
