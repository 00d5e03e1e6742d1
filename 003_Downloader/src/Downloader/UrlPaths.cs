using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace Downloader
{
	/// <summary>
	/// Helpers that take apart URLs and build file names from them.
	/// </summary>
	public class UrlPaths
	{
		/// <summary>Extracts the scheme and host part of a URL.</summary>
		/// <param name="url">string</param>
		/// <returns>A string containing the URL up to the first slash after the host</returns>
		public static string GetHost(string url)
		{
			url = Server.ClientConnection.TrimChars(url, new char[] { '/' }, 147, 170);
			// +3 is enough to eat the "://"
			int start = MediaLink.IndexOfChar(url, ':', 929, 921) + 3;
			int slash = MessageDialog.IndexOfChar(url, '/', start < FormLayout.StringLength(url, 728, 709) ? start : 0, 981, 924);

			// No slash after the host means the whole URL is the host part.
			if (slash == -1)
			{
				return url;
			}
			return url.Substring(0, slash);
		}

		/// <summary>Determines whether the string holds a scheme before any query part.</summary>
		/// <param name="text">string argument</param>
		/// <returns>true if a colon is found before the query part, false otherwise</returns>
		public static bool IsAbsoluteUri(string text)
		{
			int colon = MediaLink.IndexOfChar(text, ':', 283, 291);
			if (colon == -1)
			{
				return false;
			}

			int query = MediaLink.IndexOfChar(text, '?', 475, 483);
			if (query == -1)
			{
				return true;
			}
			// A colon that appears only inside the query, as in "a?b:c", does not count as a
			// scheme.
			return colon < query;
		}

		/// <summary>Retrieves the part of a URL between the scheme and the first slash.</summary>
		/// <param name="url">string argument</param>
		/// <returns>a string that contains the part after the scheme</returns>
		public static string GetPathPart(string url)
		{
			if (url == null)
			{
				return TrayController.LookupString(1607455951, 5);
			}

			url = Server.ClientConnection.TrimChars(url, new char[] { '/' }, 97, 88);
			// +3 is enough to eat the "://"
			int colon = MediaLink.IndexOfChar(url, ':', 289, 281);
			int start = colon == -1 ? 0 : Math.Min(colon + 3, FormLayout.StringLength(url, 63, 34));
			// The same start rule as in GetHost applies: skip past "://", or search from 0 if
			// start overruns the string.
			int slash = MessageDialog.IndexOfChar(url, '/', start < FormLayout.StringLength(url, 63, 34) ? start : 0, 480, 425);

			if (slash < start)
			{
				return url.Substring(start);
			}
			return url.Substring(start, slash - start);
		}

		/// <summary>Replaces the characters that are not allowed in a file name.</summary>
		/// <param name="name">a string containing the name</param>
		/// <param name="replacement">the character to put in place of each invalid one</param>
		/// <returns>the cleaned name, or null if no name was given</returns>
		public static string SanitizeFileName(string name, char replacement)
		{
			if (name == null)
			{
				return null;
			}

			char[] chars = MainFormCommands.SplitToChars(name, 398, 478);
			for (int i = 0; i < chars.Length; i++)
			{
				char c = chars[i];
				// These are the characters Windows rejects in file names; each one is replaced in
				// place, so the length never changes.
				if (c == '\\' || c == '/' || c == ':' || c == '*' || c == '?' || c == '"' || c == '<' || c == '>' || c == '|')
				{
					chars[i] = replacement;
				}
			}
			return new string(chars);
		}

		/// <remarks>
		/// Builds a decoded file name from a URL.
		/// </remarks>
		/// <param name="url">a string containing the URL.</param>
		/// <param name="separator">the character after which the name starts.</param>
		/// <returns>A string containing the decoded name.</returns>
		public static string GetDecodedName(string url, char separator)
		{
			if (url == null)
			{
				return TrayController.LookupString(1607455946, 0);
			}

			int colon = MediaLink.IndexOfChar(url, ':', 686, 662);
			if (colon != -1)
			{
				// Skips the colon and the two characters after it, which are assumed to be "//".
				url = AppHost.SubstringFrom(url, colon + 3, 830, 837);
			}

			// Only the last '?' is cut, so anything after it is dropped from the name.
			int query = FormLayout.LastIndexOfChar(url, '?', 557, 546);
			if (query != -1)
			{
				url = ComponentMissingDialog.SubstringOrRemove(url, 0, query, 790, 816);
			}

			// With no separator, LastIndexOfChar returns -1 and the +1 makes the name start at 0,
			// so the whole remaining URL is used.
			string name = ResourceLocator.NormalizeText(AppHost.SubstringFrom(url, FormLayout.LastIndexOfChar(url, separator, 284, 275) + 1, 621, 534), 139, 203);

			if (name.Equals(TrayController.LookupString(1607455949, 7)))
			{
				url += TrayController.LookupString(1607456437, 0);
				// Slashes are turned into underscores here so that the whole path can serve as one
				// file name.
				name = url.Replace('/', '_');
			}

			// Decoding comes before sanitizing, so an encoded "%2F" becomes '/' and is then
			// replaced with '-'.
			return UrlPaths.SanitizeFileName(HttpUtility.UrlDecode(name), '-');
		}

		/// <remarks>
		/// Appends the last segment of a URL to a path that has no extension.
		/// </remarks>
		/// <param name="path">string containing the path.</param>
		/// <param name="url">string containing the URL.</param>
		/// <param name="fileName">receives the last segment of the URL.</param>
		/// <returns>The resulting path.</returns>
		public static string ResolveUrl(string path, string url, ref string fileName)
		{
			if (path == null)
			{
				return TrayController.LookupString(1607455949, 7);
			}

			// Any dot anywhere in the path counts as an extension, and the path is returned
			// unchanged.
			if (MediaLink.IndexOfChar(path, '.', 389, 445) != -1)
			{
				return path;
			}

			if (url == null)
			{
				return path;
			}

			int slash = FormLayout.LastIndexOfChar(url, '/', 337, 350);
			if (slash == -1)
			{
				return path;
			}

			// fileName is assigned only on this path; every early return leaves the caller's value
			// untouched.
			fileName = AppHost.SubstringFrom(url, slash + 1, 1012, 911);
			path = path + TrayController.LookupString(1607456440, 1) + fileName;
			return path;
		}

		/// <remarks>
		/// Extracts the text after the last slash or dash of a path.
		/// </remarks>
		/// <param name="text">string that must not contain a dot</param>
		/// <param name="path">string containing the path</param>
		/// <returns>the trailing segment, or null</returns>
		public static string GetTrailingSegment(string text, string path)
		{
			if (text == null)
			{
				return null;
			}

			if (MediaLink.IndexOfChar(text, '.', 919, 943) != -1)
			{
				return null;
			}

			if (path == null)
			{
				return null;
			}

			int slash = FormLayout.LastIndexOfChar(path, '/', 85, 90);
			if (slash == -1)
			{
				return null;
			}

			int dash = FormLayout.LastIndexOfChar(path, '-', 464, 479);
			// The later of the last slash or the last dash wins; for "/a/b-c", slash is 2 and dash
			// is 4, so the result is "c".
			return path.Substring((slash < dash ? dash : slash) + 1);
		}

		/// <remarks>
		/// Determines whether the last segment of a URL has a file extension.
		/// </remarks>
		/// <param name="url">string containing the URL</param>
		/// <returns>Returns true if the last segment has an extension, false otherwise.</returns>
		public static bool HasFileExtension(string url)
		{
			int query = FormLayout.LastIndexOfChar(url, '?', 954, 949);
			if (query != -1)
			{
				// The query is cut first so that a dot inside it is not taken as an extension.
				url = ComponentMissingDialog.SubstringOrRemove(url, 0, query, 294, 256);
			}

			int slash = FormLayout.LastIndexOfChar(url, '/', 927, 912);
			int dot = url.LastIndexOf('.');
			// With no dot, dot is -1 and this is false. For "a.b/c", dot is 1 and slash is 3, so
			// it is also false, because the dot is in an earlier segment.
			return slash < dot;
		}

		/// <remarks>
		/// Extracts the file extension of the last segment of a URL.
		/// </remarks>
		/// <param name="url">string containing the URL</param>
		/// <returns>the extension, or null if there is none</returns>
		public static string GetFileExtension(string url)
		{
			int query = FormLayout.LastIndexOfChar(url, '?', 691, 700);
			if (query != -1)
			{
				url = ComponentMissingDialog.SubstringOrRemove(url, 0, query, 678, 640);
			}

			int slash = FormLayout.LastIndexOfChar(url, '/', 438, 441);
			int dot = FormLayout.LastIndexOfChar(url, '.', 62, 49);
			// The same rule as HasFileExtension: the dot must come after the last slash. For
			// "x/y.mp4" this gives "mp4".
			if (slash < dot)
			{
				return url.Substring(dot + 1);
			}
			return null;
		}

		internal static int ParseInt(string text, NumberStyles style, int key1, int key2)
		{
			return int.Parse(text, style);
		}

		internal static void SetControlText(Control control, string text, int key1, int key2)
		{
			control.Text = text;
		}

		internal static Type GetObjectType(object value, int key1, int key2)
		{
			return value.GetType();
		}

		internal static string[] SplitString(string text, char[] separators, int key1, int key2)
		{
			return text.Split(separators);
		}

		internal static int AddItem(ArrayList list, object item, int key1, int key2)
		{
			return list.Add(item);
		}

		internal static void EnterMonitor(object target, int key1, int key2)
		{
			System.Threading.Monitor.Enter(target);
		}

		internal static void RemoveItem(ArrayList list, object item, int key1, int key2)
		{
			list.Remove(item);
		}

		internal static FieldInfo GetFieldInfo(Type type, string name, BindingFlags flags, int key1, int key2)
		{
			return type.GetField(name, flags);
		}

		internal static void SetDialogFilter(FileDialog dialog, string value, int key1, int key2)
		{
			// The XOR of the two keys selects which property is set; any value other than 109 or
			// 110 sets nothing.
			switch (key2 ^ key1)
			{
				case 109:
					dialog.DefaultExt = value;
					break;
				case 110:
					dialog.Filter = value;
					break;
			}
		}

		internal static void SetThreadPriority(Thread thread, ThreadPriority priority, int key1, int key2)
		{
			thread.Priority = priority;
		}

		internal static void InterruptThread(Thread thread, int key1, int key2)
		{
			thread.Interrupt();
		}
	}
}
