/*
 * Turns URLs and paths into file names, extensions, host parts, parent folders and combined URLs
 * by slicing strings at the positions of ':', '?', '.', '/' or a caller-given separator. Each
 * string method works only on its arguments, so they can be called in any order. The character
 * positions come from helper calls such as CharLocator.Locate and Platform.IndexOfChar, and a
 * result of -1 is treated as "not found". The internal methods at the end each wrap one framework
 * call behind a pair of int arguments.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Drawing;
using App.Config;

namespace App.Config
{
    /// <summary>
    /// Static helpers with no instance state; the only shared value is ReplacementChar.
    /// </summary>
    public class PathTools
    {
        public const Char ReplacementChar = '-';
        public static string TextBefore(string text, char separator)
        {
            // Substring starts at index 0, so a Locate result of -1 (no separator) makes Substring
            // throw ArgumentOutOfRangeException.
            return text.Substring(0, CharLocator.Locate(text, separator, 123, 12));
        }

        public static string ReplaceInvalidChars(string text, char replacement)
        {
            // Null gives null rather than an exception, so callers can pass unchecked names.
            if (text == null) return null;
            char[] chars = CharConverter.ToChars(text, 483, 455);
            // Each of the nine characters \ / : * ? " < > | is overwritten in place; for example
            // "a:b?c" with '-' gives "a-b-c".
            for (int index = 0; index < chars.Length; index++)
            {
                char current = chars[index];
                if (current == '\\') { chars[index] = replacement; continue; }
                if (current == '/') { chars[index] = replacement; continue; }
                if (current == ':') { chars[index] = replacement; continue; }
                if (current == '*') { chars[index] = replacement; continue; }
                if (current == '?') { chars[index] = replacement; continue; }
                if (current == '\"') { chars[index] = replacement; continue; }
                if (current == '<') { chars[index] = replacement; continue; }
                if (current == '>') { chars[index] = replacement; continue; }
                if (current == '|') { chars[index] = replacement; continue; }
            }

            return new string(chars);
        }

        public static string ToSafeFileName(string url, char separator)
        {
            // Sanitized variant: the name is cleaned and never null from the raw-name check.
            return ToSafeFileNameCore(url, separator, true);
        }

        public static string ToSafeFileNameRaw(string url, char separator)
        {
            // Raw variant: no character replacement, and it may return null.
            return ToSafeFileNameCore(url, separator, false);
        }

        public static string ToSafeFileNameCore(string url, char separator, bool sanitize)
        {
            int schemeIndex = Platform.IndexOfChar(url, ':', 167, 180);
            if (schemeIndex != -1)
                url = RegistrySettingsStore.SubstringFrom(url, schemeIndex + 3, 74, 2);

            // Anything from '?' on is cut so query text never reaches the file name.
            int queryIndex = CharLocator.Locate(url, '?', 739, 660);
            if (queryIndex != -1)
                url = StringSlicer.Slice(url, 0, queryIndex, 525, 560);

            // The name starts one past the separator position; if Locate returns -1 this is index
            // 0, so the whole remaining URL is used.
            string name = ControlGeometry.Normalize(RegistrySettingsStore.SubstringFrom(url, CharLocator.Locate(url, separator, 766, 649) + 1, 25, 81), 677, 658);

            if (sanitize)
            {
                // When the name matches this text, a suffix is added to the URL, and the whole URL
                // with '/' turned into '_' becomes the name instead.
                if (SizeSetter.Matches(name, CharLocator.GetText(710314976, 6), 898, 935))
                {
                    url += KeyNames.GetText(503592561, 2);
                    name = url.Replace('/', '_');
                }
                // Invalid path characters become ReplacementChar before UriFormatter.Format gets
                // the name.
                return UriFormatter.Format(ReplaceInvalidChars(name, ReplacementChar));
            }

            // In raw mode this one name is reported as null instead of being returned.
            if (name.Equals(CharLocator.GetText(710314978, 4)))
                return null;
            return name;
        }

        public static string StripExtension(string path)
        {
            // With no dot the path comes back unchanged; otherwise everything from the dot is
            // dropped.
            int dotIndex = CharLocator.Locate(path, '.', 270, 377);
            if (dotIndex == -1)
                return path;

            return path.Substring(0, dotIndex);
        }

        public static string ExtractLowerSuffix(string path, char separator)
        {
            // Null, no usable dot, or a dot with nothing after it all give the same fallback text
            // from GetText.
            if (path == null)
                return CharLocator.GetText(710314979, 5);

            int queryIndex = CharLocator.Locate(path, '?', 699, 716);
            if (queryIndex != -1)
                path = StringSlicer.Slice(path, 0, queryIndex, 924, 929);
            // Both positions come from the same path after the query is cut, so they are
            // comparable.
            int separatorIndex = CharLocator.Locate(path, separator, 468, 419);
            int dotIndex = CharLocator.Locate(path, '.', 425, 478);

            // A dot that is not after the separator belongs to a folder name, not an extension.
            if (separatorIndex >= dotIndex)
                return CharLocator.GetText(710314979, 5);

            // Example: "dir/file.TXT" has its dot at 8, and length 12 > 9, so the result is "txt".
            if (IconBitmaps.GetLength(path, 117, 23) > dotIndex + 1) return path.Substring(dotIndex + 1).ToLower();

            else return CharLocator.GetText(710314979, 5);
        }

        public static string GetHostPart(string url)
        {
            url = TrustAllCertificatesPolicy.TrimStringEnds(url, new char[] { '/' }, 543, 601);
            int hostStart = Platform.IndexOfChar(url, ':', 279, 260) + 3;
            // If hostStart is past the end, the search falls back to index 0.
            int slashIndex = CharFinder.Find(url, '/', hostStart < IconBitmaps.GetLength(url, 517, 615) ? hostStart : 0, 644, 650);
            return slashIndex == -1 ? url : url.Substring(0, slashIndex);
        }

        public static bool HasScheme(string url)
        {
            int colonIndex = Platform.IndexOfChar(url, ':', 1001, 1018);
            if (colonIndex != -1)
            {
                int queryIndex = Platform.IndexOfChar(url, '?', 62, 45);
                if (queryIndex == -1 || colonIndex < queryIndex)
                    return true;
            }

            return false;
        }

        public static string GetParentPath(string path)
        {
            // With a query, the result is everything up to and including the last '/' before the
            // '?'.
            int queryIndex = CharLocator.Locate(path, '?', 398, 505);
            if (queryIndex != -1)
            {
                path = path.Substring(0, queryIndex);
                return path.Substring(0, path.LastIndexOf('/') + 1);
            }

            // A path already ending in '/' is treated as a folder and returned as is.
            if (CharAccessor.GetChar(path, IconBitmaps.GetLength(path, 665, 763) - 1, 328, 270) == '/')
                return path;

            int dotIndex = CharLocator.Locate(path, '.', 336, 295);
            int slashIndex = CharLocator.Locate(path, '/', 156, 235);
            int colonIndex = Platform.IndexOfChar(path, ':', 367, 380);
            // A slash just two after the colon is the first slash of "://", so the text is treated
            // as a bare host and gets a trailing '/'.
            if (slashIndex == colonIndex + 2)
                return path + '/';

            // A dot after the slash (a file name) or a '#' right after it means the folder ends at
            // that slash.
            if (dotIndex > slashIndex || CharAccessor.GetChar(path, slashIndex + 1, 960, 902) == '#')
                return path.Substring(0, slashIndex + 1);

            return path + '/';
        }

        public static string CombinePaths(string baseUrl, string currentUrl, string relative)
        {
            // For a relative URL matching this prefix, a fixed text is joined in front and the
            // base is ignored.
            if (FormatCatalog.Matches(relative, FormatCatalog.GetText(1273090213, 2), 457, 511))
                return FormatCatalog.Join(MainMenuController.DecodeText(2010105087, 7), relative, 504, 413);

            int levels = 0;
            int rootSlash = Platform.IndexOfChar(baseUrl, ':', 2, 17) + 2;
            baseUrl = TrustAllCertificatesPolicy.TrimStringEnds(baseUrl, new char[] { '/' }, 394, 460);

            // For this prefix, the relative part is joined to the base cut at the end of the host,
            // or to the whole base if it has no path.
            if (FormatCatalog.Matches(relative, MainMenuController.DecodeText(2010104964, 4), 630, 576))
            {
                int hostEnd = CharFinder.Find(baseUrl, '/', rootSlash + 1, 268, 258);
                if (hostEnd != -1)
                    return FormatCatalog.Join(StringSlicer.Slice(baseUrl, 0, hostEnd, 379, 326), relative, 128, 229);
                return FormatCatalog.Join(baseUrl, relative, 251, 158);
            }

            // Each match of the prefix strips three characters from the relative URL and adds one
            // folder level to climb.
            while (FormatCatalog.Matches(relative, CharConverter.GetText(1985916262, 2), 564, 514))
            {
                relative = RegistrySettingsStore.SubstringFrom(relative, 3, 832, 776);
                levels++;
            }
            relative = TrustAllCertificatesPolicy.TrimStringEnds(relative, new char[] { '.', '/' }, 449, 390);

            // Climbing stops early at the root slash or when no slash is left, so the host is
            // never cut away.
            while (levels != 0)
            {
                int lastSlash = CharLocator.Locate(baseUrl, '/', 746, 669);
                if (lastSlash == rootSlash || lastSlash == -1)
                    break;
                baseUrl = baseUrl.Substring(0, lastSlash);
                levels--;
            }

            // A relative part that is only a query string is attached to currentUrl when one is
            // given.
            if (currentUrl != null && relative.Length > 0 && relative[0] == '?')
                relative = currentUrl + relative;

            return baseUrl + MainMenuController.DecodeText(2010104961, 1) + relative;
        }

        /// <summary>
        /// Parses with long.Parse once second XOR first equals the tested value.
        /// </summary>
        internal static long ParseInt64(string text, int first, int second)
        {
            while (true)
            {
                if ((second ^ first) == 32)
                    return long.Parse(text);
            }
        }

        internal static Menu.MenuItemCollection GetMenuItems(Menu menu, int first, int second)
        {
            while (true)
            {
                if ((second ^ first) == 16)
                    return menu.MenuItems;
            }
        }

        internal static void SetControlFont(Control control, Font font, int first, int second)
        {
            while (true)
            {
                if ((second ^ first) == 107)
                {
                    control.Font = font;
                    return;
                }
            }
        }

        internal static void SetGridLines(ListView listView, bool gridLines, int first, int second)
        {
            while (true)
            {
                if ((second ^ first) == 83)
                {
                    listView.GridLines = gridLines;
                    return;
                }
            }
        }

        internal static string GetAbsoluteUri(Uri uri, int first, int second)
        {
            while (true)
            {
                if ((second ^ first) == 113)
                    return uri.AbsoluteUri;
            }
        }

        /// <summary>
        /// The XOR of the two ints picks the action: one value interrupts the thread and the other
        /// resumes it.
        /// </summary>
        internal static void InterruptOrResume(Thread thread, int first, int second)
        {
            while (true)
            {
                int key = second ^ first;
                if (key == 81)
                {
                    thread.Interrupt();
                    return;
                }
                if (key == 82)
                {
                    thread.Resume();
                    return;
                }
            }
        }

        /// <summary>
        /// Encodes the chars with the given Encoding once second XOR first equals the tested value.
        /// </summary>
        internal static byte[] EncodeChars(Encoding encoding, char[] chars, int first, int second)
        {
            while (true)
            {
                if ((second ^ first) == 14)
                    return encoding.GetBytes(chars);
            }
        }
    }
}
