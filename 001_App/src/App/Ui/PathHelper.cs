/*
 * Static string helpers for URL-like strings. They find the host, the directory, the last segment
 * and the extension, strip unsafe file-name characters, and resolve a relative link against a base
 * URL. Most of them first cut off any query at the last '?'. ExtractSegment and ExtractSegmentRaw
 * share one core routine that differs only in whether the segment is turned into a file name. No
 * state is kept between calls.
 */
using System;

namespace App.Ui
{
	public class PathHelper
	{
		public const char ReplacementChar = '-';

		public static string SubstringBefore(string value, char separator)
		{
			int num = value.LastIndexOf(separator);
			return value.Substring(0, num);
		}

		public static string SanitizeFileName(string name, char replacement)
		{
			if (name == null)
			{
				return null;
			}
			char[] array = name.ToCharArray();
			for (int i = 0; i < array.Length; i++)
			{
				char c = array[i];
				// These nine characters are replaced and all others pass through; e.g. "a:b?c"
				// with '-' gives "a-b-c".
				if (c == '\\' || c == '/' || c == ':' || c == '*' || c == '?' || c == '"' || c == '<' || c == '>' || c == '|')
				{
					array[i] = replacement;
				}
			}
			return new string(array);
		}

		public static string ExtractSegment(string url, char separator)
		{
			return PathHelper.ExtractSegmentCore(url, separator, true);
		}

		public static string ExtractSegmentRaw(string url, char separator)
		{
			return PathHelper.ExtractSegmentCore(url, separator, false);
		}

		public static string ExtractSegmentCore(string url, char separator, bool sanitize)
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
			// With no separator LastIndexOf gives -1, so the whole remaining string is kept.
			int num3 = url.LastIndexOf(separator);
			string text = Layout.ႰႷ(url.Substring(num3 + 1), 499, 503);
			if (sanitize)
			{
				if (StringUtil.Ⴜ(text, Layout.Ⴜ(1171164845, 4), 93, 102))
				{
					url += ResourceStrings.ResourceKeys.Ⴐ(1203724532, 1);
					text = url.Replace('/', '_');
				}
				return ႳႳႥ.Ⴈ(PathHelper.SanitizeFileName(text, PathHelper.ReplacementChar));
			}
			if (text.Equals(Layout.Ⴜ(1171164845, 4)))
			{
				return null;
			}
			return text;
		}

		public static string StripExtension(string name)
		{
			int num = name.LastIndexOf('.');
			if (num == -1)
			{
				return name;
			}
			return name.Substring(0, num);
		}

		public static string GetExtensionLower(string url, char separator)
		{
			if (url == null)
			{
				return Layout.Ⴜ(1171164845, 4);
			}
			int num3 = url.LastIndexOf('?');
			if (num3 != -1)
			{
				url = url.Substring(0, num3);
			}
			int num = url.LastIndexOf(separator);
			int num2 = url.LastIndexOf('.');
			// There is no extension when the last dot comes before the last separator (a dotted
			// folder) or is the final character; e.g. "a.b/c" has its dot at 1 and its slash at 3.
			if (num >= num2 || url.Length <= num2 + 1)
			{
				return Layout.Ⴜ(1171164845, 4);
			}
			return url.Substring(num2 + 1).ToLower();
		}

		public static string GetHostName(string url)
		{
			url = url.TrimEnd(new char[]
			{
				'/'
			});
			int num = url.IndexOf(':') + 3;
			num = url.IndexOf('/', (num < url.Length) ? num : 0);
			if (num == -1)
			{
				return url;
			}
			return url.Substring(0, num);
		}

		public static bool HasScheme(string url)
		{
			int num = url.IndexOf(':');
			if (num == -1)
			{
				return false;
			}
			int num2 = url.IndexOf('?');
			// A colon counts as a scheme only if it comes before any '?', so a colon inside the
			// query does not.
			return num2 == -1 || num < num2;
		}

		public static string GetDirectoryPath(string url)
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
			// If the last slash is the second slash of "://", the URL is only a host and gets a
			// closing slash.
			if (num3 == url.IndexOf(':') + 2)
			{
				return url + '/';
			}
			// A dot after the last slash marks a file name, and a '#' right after it marks a
			// fragment; either way the part after the slash is dropped and the slash is kept.
			if (num2 > num3 || url[num3 + 1] == '#')
			{
				return url.Substring(0, num3 + 1);
			}
			return url + '/';
		}

		public static string CombineUrl(string baseUrl, string pagePath, string relativeUrl)
		{
			if (relativeUrl.StartsWith(ResourceLookup.ႠႣ(819231998, 5)))
			{
				return StringLookup.Ⴓ(1544384647, 7) + relativeUrl;
			}
			int num = 0;
			// num2 is the index of the second slash of "://"; climbing never removes the host.
			int num2 = baseUrl.IndexOf(':') + 2;
			baseUrl = baseUrl.TrimEnd(new char[]
			{
				'/'
			});
			if (relativeUrl.StartsWith(StringLookup.Ⴓ(1544384655, 7)))
			{
				int num3 = baseUrl.IndexOf('/', num2 + 1);
				if (num3 == -1)
				{
					return baseUrl + relativeUrl;
				}
				return baseUrl.Substring(0, num3) + relativeUrl;
			}
			// Each three-character prefix removed counts one level to climb.
			while (relativeUrl.StartsWith(Lookup.ႳႭ(212424346, 3)))
			{
				relativeUrl = relativeUrl.Substring(3);
				num++;
			}
			relativeUrl = relativeUrl.TrimStart(new char[]
			{
				'.',
				'/'
			});
			while (num != 0)
			{
				int num4 = baseUrl.LastIndexOf('/');
				// Levels left over once the host is reached are ignored.
				if (num4 == num2 || num4 == -1)
				{
					break;
				}
				baseUrl = baseUrl.Substring(0, num4);
				num--;
			}
			// A relative URL that is only a query is attached to the page path.
			if (pagePath != null && relativeUrl.Length > 0 && relativeUrl[0] == '?')
			{
				relativeUrl = pagePath + relativeUrl;
			}
			return baseUrl + StringLookup.Ⴓ(1544384649, 1) + relativeUrl;
		}
	}
}
