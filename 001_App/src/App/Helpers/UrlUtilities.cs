/*
 * Splits and rebuilds URL and file-name strings by searching for ':', '?', '/' and '.' by index
 * rather than by parsing a Uri object, so every result depends on where those characters sit. It
 * strips schemes and queries, derives names and extensions, tests for an absolute form, finds host
 * and directory parts, and resolves a relative reference against a base URL by climbing one
 * segment for each leading three-character step. Several branches compare against strings from
 * lookup calls, and their results follow those values.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using DamLinkHandler;

namespace App.Helpers
{
	public class UrlUtilities
	{
		public const char ReplacementChar = '-';

		public static string SubstringBeforeChar(string text, char separator)
		{
			return text.Substring(0, CharSearch.Ⴜ(text, separator, 189, 150));
		}
		/// <summary>
		/// Normalizes a windows filename (replaces illegal characters)
		/// </summary>
		public static string ReplaceInvalidChars(string fileName, char replacement)
		{
			// Null gives null; otherwise each of the nine characters is swapped one for one, so
			// the length never changes. For example, "a:b?c" with '-' becomes "a-b-c".
			if(fileName == null)
				return null;
			char[] chars = fileName.ToCharArray();
			for(int i = 0; i < chars.Length; i++)
			{
				char current = chars[i];
				if(current == '\\' || 
					current == '/' ||
					current == ':' ||
					current == '*' ||
					current == '?' ||
					current == '\"' ||
					current == '<' ||
					current == '>' ||
					current == '|')
				{
					chars[i] = replacement;
				}
			}
			return new string(chars);
		}
				public static string NormalizeUrlKeepingQuery(string url, char separator)
				{
					return NormalizeUrl(url, separator, true);
				}
				public static string NormalizeUrlDroppingQuery(string url, char separator)
				{
					return NormalizeUrl(url, separator, false);
				}
		public static string NormalizeUrl(string url, char separator, bool asFileName)
		{
			int colon, question;
			colon = url.IndexOf(':');
			if(colon != -1)
				url = url.Substring(colon + 3);
			question = CharSearch.Ⴜ(url, '?', 498, 473);
			if(question != -1)
				url = url.Substring(0, question);
			// If the separator is absent, LastIndexOf returns -1 and the whole remaining text is
			// used.
			string name = TextCleaner.Ⴓ(url.Substring(url.LastIndexOf(separator) + 1), 
				76,
				66);
			if(asFileName)
			{
				if(ControlLayout.ႤႣ(name, ControlLayout.ႤႨ(908630372, 6), 714, 657))
				{
					url += ResourceLookup.Ⴗ(1094072112, 8);
					// The name is built from the whole remaining URL, so host and path become part
					// of it.
					name = url.Replace('/', '_');
				}
				return StringResources.Ⴓ(UrlUtilities.ReplaceInvalidChars(name, '-'));
			}
			// Only in the non-file-name mode can a name equal to this looked-up value come back as
			// null.
			if(name.Equals(ControlLayout.ႤႨ(908630370, 0)))
				return null;
			return name;
		}
		public static string StripExtension(string fileName)
		{
			// Only the last extension is removed, so "a.tar.gz" becomes "a.tar".
			int dot = fileName.LastIndexOf('.');
			if(dot == -1)
				return fileName;
			return fileName.Substring(0, dot);
		}
				public static string GetExtension(string url, char separator)
				{
					if(url == null)
						return ControlLayout.ႤႨ(908630374, 4);
					int question = CharSearch.Ⴜ(url, '?', 554, 513);
					// The query is cut before the indexes are taken, so a dot inside it is not used.
					if(question != -1)
						url = url.Substring(0, question);
					int separatorIndex = CharSearch.Ⴜ(url, separator, 58, 17);
					int dot = url.LastIndexOf('.');
					// The fallback value is returned when the separator index is not before the
					// last dot. This includes the case where both indexes are -1.
					if(separatorIndex >= dot)
						return ControlLayout.ႤႨ(908630374, 4);
					// A trailing dot, as in "file.", also gives the fallback value. Otherwise
					// "b.TXT" gives "txt".
					if(url.Length <= dot + 1)
						return ControlLayout.ႤႨ(908630374, 4);

					return url.Substring(dot + 1).ToLower();
				}
		public static string GetHostPart(string url)
		{
			url = Concatenator.Ⴍ(url, new char[] { '/' }, 830, 882);
			int start = url.IndexOf(':') + 3;
			int slash = url.IndexOf('/', start < url.Length ? start : 0);
			if(slash == -1)
				return url;
			return url.Substring(0, slash);
		}
				public static bool IsAbsoluteUri(string url)
				{
					// "a:b" is absolute, while "a?b:c" is not, because its colon comes after the
					// '?'.
					int colon = url.IndexOf(':');
					if(colon == -1)
						return false;
					int question;
					if((question = url.IndexOf('?')) == -1)//not found
						return true;

					if(colon < question)
						return true;
					return false;
				}
		public static string GetDirectoryPart(string url)
		{
							
			int question = url.LastIndexOf('?');
			if(question != -1)
			{
				//query present, cut it and the file
				url = url.Substring(0, question);
				// Uses the last '?', then keeps everything up to and including the last slash
				// before it.
				return url.Substring(0, url.LastIndexOf('/') + 1);
			}
			//already a directory
			if(url[url.Length - 1] == '/')
				return url;
			int dot = url.LastIndexOf('.');
			int slash = url.LastIndexOf('/');
			//host only
			if(slash == url.IndexOf(':') + 2)
				return string.Concat(url, '/');
			//file extension, cut
			if(dot > slash)
				return url.Substring(0, slash + 1);
			// A last segment that begins with '#' is treated as a fragment and cut like a file.
			if(url[slash + 1] == '#')
				return url.Substring(0, slash + 1);
			//no file extension, end of path
			return string.Concat(url, '/');
		}

		/// <summary>
		/// This takes a URL and a URL that may be relative to the first
		/// one and returns the full URL of the second one.
		/// </summary>
		public static string CombineUri(string baseUrl, string prefix, string relativeUrl)
		{

			if(ControlLayout.ႤႣ(relativeUrl, ControlLayout.ႤႨ(908628206, 8), 819, 879))
				return Concatenator.Ⴐ(ResourceCatalog.ႳႤ(1414599829, 5)
					,relativeUrl, 48,115);
			int depth = 0;
			int colon = baseUrl.IndexOf(':');
			// The index of the second slash after the scheme; the climbing loop never cuts the
			// base at or before it.
			int hostSlash = colon + 2;

			baseUrl = Concatenator.Ⴍ(baseUrl, new char[] { '/' }, 349, 273);

			if(ControlLayout.ႤႣ(relativeUrl, ResourceCatalog.Ⴜ(787711579, 2), 572, 608))
			{
				// The search for the first slash starts after the host, so the relative part
				// replaces the whole path.
				int pathSlash = ForwardSearch.ႨႥ(baseUrl, '/', hostSlash + 1, 190, 197);
				if(pathSlash == -1)
					return Concatenator.Ⴐ(baseUrl, relativeUrl, 14,77);
				return Concatenator.Ⴐ(RangeSlicer.Ⴜ(baseUrl, 0, pathSlash, 766, 725)
					,relativeUrl, 34,97);
			}

			while(ControlLayout.ႤႣ(relativeUrl, AsyncWebOperation.LookupString(294263701, 7),426,502))
			{
				// Each leading match removes three characters and raises depth by one segment to
				// climb.
				relativeUrl = TextSlicer.Ⴜ(relativeUrl, 3, 1005, 976);
				depth++;
			}
			relativeUrl = ႠႨႰ.Ⴃ(relativeUrl, new char[] { '.', '/' }, 927, 928);
			while(depth != 0)
			{
				int lastSlash = CharSearch.Ⴜ(baseUrl, '/', 761, 722);
				// The loop stops early at the host's slash or when no slash is left, so extra
				// leading steps are ignored.
				if(lastSlash == hostSlash || lastSlash == -1)
					break;
				baseUrl = baseUrl.Substring(0, lastSlash);
				depth--;
			}
			// The prefix is inserted only before a relative part that starts with '?'.
			if(prefix != null && relativeUrl.Length > 0 && relativeUrl[0] == '?')
				relativeUrl = prefix + relativeUrl;

			return baseUrl + ResourceCatalog.Ⴜ(787711579, 2) + relativeUrl;
		
		}

		internal static Type GetObjectType(object value, int key1, int key2)
		{
			return value.GetType();
		}

		internal static string GetControlText(Control control, int key1, int key2)
		{
			return control.Text;
		}

		internal static void StartThread(Thread thread, int key1, int key2)
		{
			thread.Start();
		}

		internal static ToolBarButton GetClickedButton(ToolBarButtonClickEventArgs e, int key1, int key2)
		{
			return e.Button;
		}

	}
}
