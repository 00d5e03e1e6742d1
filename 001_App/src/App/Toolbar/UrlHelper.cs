/*
 * Splits web addresses into parts using plain index searches rather than a URI parser: file name,
 * extension, server root and base path, and it joins relative references onto a base.
 * GetSafeFileName and GetFileName both go through ExtractFileName, and the safe path also runs
 * ReplaceInvalidFileNameChars. The methods are static, share no state and can be called in any
 * order.
 */
using System;
using System.IO;

namespace App.Toolbar
{
	public class UrlHelper
	{
		public const char InvalidCharReplacement = '-';

		/// <summary>
		/// If the separator is absent, LastIndexOf gives -1 and Substring throws. For example,
		/// "a/b/c" with '/' gives "a/b".
		/// </summary>
		public static string SubstringBeforeLast(string text, char separator)
		{
			return text.Substring(0, text.LastIndexOf(separator));
		}

		/// <summary>
		/// Works on a copied char array, so only the nine listed characters change. For example,
		/// "a:b?c" with '-' gives "a-b-c", and null gives null.
		/// </summary>
		public static string ReplaceInvalidFileNameChars(string name, char replacement)
		{
			if (name != null)
			{
				char[] chars = name.ToCharArray();
				for (int index = 0; index < chars.Length; index++)
				{
					char current = chars[index];
					if (current == '\\' || current == '/' || current == ':' || current == '*' || current == '?' || current == '"' || current == '<' || current == '>' || current == '|')
					{
						chars[index] = replacement;
					}
				}
				return new string(chars);
			}
			else
			{
				return null;
			}
		}

		public static string GetSafeFileName(string url, char separator)
		{
			return ExtractFileName(url, separator, true);
		}

		public static string GetFileName(string url, char separator)
		{
			return ExtractFileName(url, separator, false);
		}

		public static string ExtractFileName(string url, char separator, bool makeSafe)
		{
			int schemeEnd = url.IndexOf(':');
			if (schemeEnd != -1)
			{
				url = url.Substring(schemeEnd + 3);
			}
			int queryStart = url.LastIndexOf('?');
			if (queryStart != -1)
			{
				url = url.Substring(0, queryStart);
			}

			string fileName = Path.GetFileName(url.Substring(url.LastIndexOf(separator) + 1));

			if (makeSafe)
			{
				// On this match, the whole host and path plus a suffix, with '/' turned into '_',
				// becomes the name in place of the bare segment.
				if (fileName == StringResources.Ⴓ(1078309999, 3))
				{
					url += ႷႤ.Ⴜ(1109608229, 2);
					fileName = url.Replace('/', '_');
				}
				return ႷႷႷ.Ⴃ(ReplaceInvalidFileNameChars(fileName, InvalidCharReplacement));
			}

			// This null result applies only when makeSafe is false.
			if (fileName.Equals(StringResources.Ⴓ(1078309997, 1)))
			{
				return null;
			}

			return fileName;
		}

		/// <summary>
		/// Only the last dot counts, so "a.b.c" gives "a.b". A dot inside a directory part is also
		/// treated as a split point.
		/// </summary>
		public static string RemoveExtension(string fileName)
		{
			int dotIndex = fileName.LastIndexOf('.');
			if (dotIndex == -1)
			{
				return fileName;
			}
			else
			{
				return fileName.Substring(0, dotIndex);
			}
		}

		public static string GetExtension(string url, char separator)
		{
			int separatorIndex;
			int dotIndex;

			// A null address and an address with no usable extension both return this same string.
			if (url == null)
			{
				return StringResources.Ⴓ(1078309995, 7);
			}

			int queryStart = url.LastIndexOf('?');
			if (queryStart != -1)
			{
				url = url.Substring(0, queryStart);
			}

			separatorIndex = url.LastIndexOf(separator);
			dotIndex = url.LastIndexOf('.');

			// Both indexes come from the address without its query. A dot counts only if it lies after the last
			// separator and is not the final character, so "a/b.TXT" gives "txt".
			if (separatorIndex < dotIndex && url.Length > dotIndex + 1)
			{
				return url.Substring(dotIndex + 1).ToLower();
			}

			return StringResources.Ⴓ(1078309995, 7);
		}

		public static string GetServerRoot(string url)
		{
			int slashIndex;

			url = url.TrimEnd(new char[] { '/' });
			int hostStart = url.IndexOf(':') + 3;
			slashIndex = url.IndexOf('/', hostStart < url.Length ? hostStart : 0);
			if (slashIndex == -1)
			{
				return url;
			}

			return url.Substring(0, slashIndex);
		}

		public static bool HasQueryString(string url)
		{
			// The result is true only when a colon exists and the first '?' comes after it, so
			// "a?b" gives false.
			int colonIndex = url.IndexOf(':');
			if (colonIndex == -1)
			{
				return false;
			}

			int queryStart = url.IndexOf('?');
			if (queryStart == -1)
			{
				return false;
			}

			if (colonIndex >= queryStart)
			{
				return false;
			}

			return true;
		}

		public static string GetBaseUrl(string url)
		{
			int queryStart = url.LastIndexOf('?');
			if (queryStart != -1)
			{
				url = url.Substring(0, queryStart);
				return url.Substring(0, url.LastIndexOf('/') + 1);
			}

			// An empty string throws here. After a query is found, the result keeps everything
			// through the last '/' before it.
			if (url[url.Length - 1] == '/')
			{
				return url;
			}

			int dotIndex = url.LastIndexOf('.');
			int slashIndex = url.LastIndexOf('/');
			int colonIndex = url.IndexOf(':');
			if (slashIndex == colonIndex + 2)
			{
				return url + '/';
			}

			if (dotIndex > slashIndex)
			{
				return url.Substring(0, slashIndex + 1);
			}

			if (url[slashIndex + 1] == '#')
			{
				return url.Substring(0, slashIndex + 1);
			}

			return url + '/';
		}

		public static string ResolveUrl(string baseUrl, string pathPrefix, string relativeUrl)
		{
			int levelsUp;
			int hostStart;
			int slashIndex;

			if (relativeUrl.StartsWith(ႷႣ.Ⴜ(1506200988, 6)))
			{
				return ႨႼ.Ⴓ(1962900926, 1) + relativeUrl;
			}

			levelsUp = 0;
			// hostStart is the index of the second slash in "://".
			hostStart = baseUrl.IndexOf(':') + 2;

			baseUrl = baseUrl.TrimEnd(new char[] { '/' });

			if (relativeUrl.StartsWith(ႨႼ.Ⴓ(1962900902, 1)))
			{
				int rootEnd = baseUrl.IndexOf('/', hostStart + 1);
				if (rootEnd == -1)
				{
					return baseUrl + relativeUrl;
				}
				return baseUrl.Substring(0, rootEnd) + relativeUrl;
			}

			// Each leading match removes three characters and counts one level up.
			while (relativeUrl.StartsWith(Ⴗ.ႷႷ(130942111, 5)))
			{
				relativeUrl = relativeUrl.Substring(3);
				levelsUp++;
			}

			relativeUrl = relativeUrl.TrimStart(new char[] { '.', '/' });

			while (levelsUp != 0)
			{
				slashIndex = baseUrl.LastIndexOf('/');
				if (slashIndex == hostStart || slashIndex == -1)
				{
					break;
				}

				baseUrl = baseUrl.Substring(0, slashIndex);
				levelsUp--;
			}

			// pathPrefix is added only to a non-empty remainder that does not start with '?'.
			if (pathPrefix != null && relativeUrl.Length > 0 && relativeUrl[0] != '?')
			{
				relativeUrl = pathPrefix + relativeUrl;
			}

			return baseUrl + ႨႼ.Ⴓ(1962900901, 2) + relativeUrl;
		}
	}
}
