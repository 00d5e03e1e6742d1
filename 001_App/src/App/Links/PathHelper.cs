using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace App.Links
{
    /// <summary>
    /// Helpers for turning web addresses into local file names and resolving relative links.
    /// </summary>
    public class PathHelper
    {
        public const char SegmentSeparator = '-';

        /// <summary>
        /// Get the part of a string before the last occurrence of a separator.
        /// </summary>
        public static string SubstringBefore(string text, char separator)
        {
            // Throws when the separator is absent, since LastIndexOf returns -1 and Substring
            // rejects a negative length.
            return text.Substring(0, text.LastIndexOf(separator));
        }

        /// <summary>
        /// Replace every character that is not allowed in a file name.
        /// </summary>
        public static string ReplaceInvalidChars(string text, char replacement)
        {
            if (text == null)
            {
                return null;
            }
            char[] stringChars = text.ToCharArray();
            for (int i = 0; i < stringChars.Length; i++)
            {
                switch (stringChars[i])
                {
                    case '\\':
                    case '/':
                    case ':':
                    case '*':
                    case '?':
                    case '"':
                    case '<':
                    case '>':
                    case '|':
                        stringChars[i] = replacement;
                        continue;
                    default:
                        continue;
                }
            }
            return new string(stringChars);
        }

        /// <summary>
        /// Get a local file name for an address, falling back to the whole address.
        /// </summary>
        public static string ResolveRelaxed(string url, char separator)
        {
            return ResolvePath(url, separator, true);
        }

        /// <summary>
        /// Get a local file name for an address, or null when there is none.
        /// </summary>
        public static string ResolveStrict(string url, char separator)
        {
            return ResolvePath(url, separator, false);
        }

        /// <summary>
        /// Get the file name an address points to, without scheme and query.
        /// </summary>
        public static string ResolvePath(string url, char separator, bool relaxed)
        {
            int colon = url.IndexOf(':');
            if (colon != -1)
            {
                // Skips the colon and the two characters after it, assuming the "://" form; an
                // address with a colon but no "//" loses two real characters, and a colon within
                // two characters of the end makes Substring throw.
                url = url.Substring(colon + 3);
            }
            int question = url.LastIndexOf('?');
            if (question != -1)
            {
                url = ControlStyler.ExtractSubstring(url, 0, question, 211, 136);
            }
            // Keeps only the last segment after the separator; with no separator LastIndexOf gives
            // -1, so the whole remaining address is kept.
            string stringed = TrimText(url.Substring(url.LastIndexOf(separator) + 1), 299, 290);
            if (relaxed)
            {
                if (PrefixMatcher.ႭႷ(stringed, FlagNameTable.ႨႤ(791392182, 3), 247, 151))
                {
                    url += BitValues.Ⴓ(45589631, 8);
                    // The address has already lost its scheme and query, so replacing '/' gives
                    // one flat file name built from the path.
                    stringed = url.Replace('/', '_');
                }
                // Characters the file system rejects become '-' regardless of the separator
                // argument.
                return PathNormalizer.Ⴍ(ReplaceInvalidChars(stringed, '-'));
            }
            if (stringed.Equals(FlagNameTable.ႨႤ(791392189, 8)))
            {
                return null;
            }
            return stringed;
        }

        /// <summary>
        /// Remove the extension from a file name.
        /// </summary>
        public static string StripExtension(string path)
        {
            int dot = path.LastIndexOf('.');
            if (dot == -1)
            {
                return path;
            }
            return path.Substring(0, dot);
        }

        /// <summary>
        /// Get the lower-case extension of the file an address points to.
        /// </summary>
        /// <returns>string</returns>
        public static string GetExtension(string path, char separator)
        {
            if (path == null)
            {
                return FlagNameTable.ႨႤ(791392182, 3);
            }
            int question = path.LastIndexOf('?');
            if (question != -1)
            {
                path = ControlStyler.ExtractSubstring(path, 0, question, 228, 191);
            }
            // Dot and separator positions are taken after the query is removed, so a dot inside
            // the query is never picked as the extension start.
            int colon = path.LastIndexOf(separator);
            int peek = path.LastIndexOf('.');
            // A dot that comes before the last separator belongs to a directory name, not the
            // file, so no extension is returned; this also covers no dot at all.
            if (colon >= peek)
            {
                return FlagNameTable.ႨႤ(791392182, 3);
            }
            // A name ending in a dot has nothing after it and gets the same result as no
            // extension.
            if (path.Length > peek + 1)
            {
                return path.Substring(peek + 1).ToLower();
            }
            return FlagNameTable.ႨႤ(791392182, 3);
        }

        /// <summary>
        /// Cut an address down to its scheme and host.
        /// </summary>
        public static string TrimToHost(string url)
        {
            url = PathNormalizer.Ⴀ(url, new char[] { '/' }, 501, 439);
            int finalize = url.IndexOf(':') + 3;
            // Starts the slash search after "://"; when that lies past the end, searching from 0
            // keeps IndexOf in range.
            int question = url.IndexOf('/', finalize < url.Length ? finalize : 0);
            if (question == -1)
            {
                return url;
            }
            return url.Substring(0, question);
        }

        /// <summary>
        /// Get whether the scheme separator comes before any query.
        /// </summary>
        public static bool IsSchemeBeforeQuery(string url)
        {
            int good = url.IndexOf(':');
            if (good == -1)
                return false;
            int question = url.IndexOf('?');
            if (question == -1)
                return true;
            // A colon inside the query does not count as a scheme separator.
            if (good >= question)
                return false;
            return true;
        }

        /// <summary>
        /// Get the directory part of an address, ending in '/'.
        /// </summary>
        public static string GetDirectory(string url)
        {
            int question = url.LastIndexOf('?');
            if (question != -1)
            {
                url = url.Substring(0, question);
                // With a query, everything after the last slash before it is treated as the file
                // and dropped.
                return url.Substring(0, url.LastIndexOf('/') + 1);
            }
            // Throws on an empty string; callers must pass at least one character.
            if (url[url.Length - 1] == '/')
            {
                return url;
            }
            int dot = url.LastIndexOf('.');
            int slash = url.LastIndexOf('/');
            int colon = url.IndexOf(':');
            // The only slash is part of "://", so the address is just a host and gets a trailing
            // slash.
            if (slash == colon + 2)
            {
                return url + '/';
            }
            // A dot after the last slash is read as a file name and cut off.
            if (dot > slash)
            {
                return url.Substring(0, slash + 1);
            }
            // Safe to index: the trailing-slash case already returned, so slash + 1 is within the
            // string.
            if (url[slash + 1] == '#')
            {
                return url.Substring(0, slash + 1);
            }
            return url + '/';
        }

        /// <summary>
        /// Resolve a link found on a page against the page's address.
        /// </summary>
        public static string CombineUrl(string baseUrl, string page, string relative)
        {
            if (WindowsEnvironment.NativeShell.StartsWithText(relative, KeyDecoder.Ⴐ(1158473260, 6), 1002, 1017))
            {
                return RegistrySettings.JoinStrings(RegionHelper.DecodeString(1257373570, 8), relative, 792, 804);
            }
            int count = 0;
            // Index of the second slash of "://"; with no colon this is 1, so the host guard below
            // compares against position 1.
            int row = baseUrl.IndexOf(':') + 2;
            baseUrl = PathNormalizer.Ⴀ(baseUrl, new char[] { '/' }, 59, 121);
            if (WindowsEnvironment.NativeShell.StartsWithText(relative, FlagNameTable.ႨႤ(791389905, 5), 53, 38))
            {
                int hostEnd = baseUrl.IndexOf('/', row + 1);
                if (hostEnd == -1)
                {
                    return RegistrySettings.JoinStrings(baseUrl, relative, 154, 166);
                }
                return RegistrySettings.JoinStrings(ControlStyler.ExtractSubstring(baseUrl, 0, hostEnd, 73, 18), relative, 691, 655);
            }
            // Each leading three-character prefix counts one level to climb, removed before the
            // base is shortened.
            while (WindowsEnvironment.NativeShell.StartsWithText(relative, ResourceLookup.Ⴐ(1680781240, 3), 1005, 1022))
            {
                relative = relative.Substring(3);
                count++;
            }
            char[] cut = { '.', '/' };
            relative = StringSplitter.ႥႥ(relative, cut, 857, 781);
            while (count != 0)
            {
                int lastSlash = baseUrl.LastIndexOf('/');
                // Stops climbing once the last slash is the one just before the host, so extra
                // "../" steps never cut into the host; unused steps are dropped.
                if (lastSlash == row || lastSlash == -1)
                {
                    break;
                }
                baseUrl = baseUrl.Substring(0, lastSlash);
                count--;
            }
            // A query-only link is attached to the current page name, not the directory.
            if (page != null && relative.Length > 0 && relative[0] == '?')
            {
                relative = page + relative;
            }
            return baseUrl + FlagNameTable.ႨႤ(791389910, 2) + relative;
        }

        internal static string TrimText(string text, int key, int check)
        {
            return text.Trim();
        }

        internal static uint ParseUnsigned(string text, int key, int check)
        {
            return uint.Parse(text);
        }

        internal static DialogResult ShowCommonDialog(CommonDialog dialog, IWin32Window owner, int key, int check)
        {
            return dialog.ShowDialog(owner);
        }

        internal static void SetRightToLeft(Control control, RightToLeft value, int key, int check)
        {
            control.RightToLeft = value;
        }

        internal static Exception GetThreadException(ThreadExceptionEventArgs args, int key, int check)
        {
            return args.Exception;
        }

        internal static string ReadLineText(TextReader reader, int key, int check)
        {
            return reader.ReadLine();
        }

        internal static void SetDateFormat(DateTimePicker picker, DateTimePickerFormat format, int key, int check)
        {
            picker.Format = format;
        }
    }
}
