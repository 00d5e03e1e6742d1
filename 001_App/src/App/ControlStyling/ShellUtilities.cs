/*
 * Static helpers that work on URL strings: they turn a URL into a file name, read its extension,
 * cut it back to its host or directory part, and resolve a relative link against a base URL. Most
 * of them cut off a query at '?' first, and treat a lookup result of -1 as "not found". The
 * methods share no state, so they can be called in any order. The last three members are thin
 * wrappers over WMI instance lookup, menu enabling and the Windows Forms thread-exception event.
 */
using System;
using System.Management;
using System.Threading;
using System.Windows.Forms;

namespace App.ControlStyling
{
    public class ShellUtilities
    {
        public const char Separator = '-';

        public static string TakeBefore(string text, char marker)
        {
            return text.Substring(0, CharIndexer.Find(text, marker, 148, 231));
        }

        /// <summary>
        /// A null input gives null. Each of the nine listed characters becomes the replacement. All
        /// other characters, control characters included, are kept.
        /// </summary>
        public static string ReplaceInvalidChars(string text, char replacement)
        {
            if (text == null)
                return (string)null;
            char[] charArray = CharSplitter.ToChars(text, 70, 92);
            for (int index = 0; index < charArray.Length; ++index)
            {
                switch (charArray[index])
                {
                    case '"':
                    case '*':
                    case '/':
                    case ':':
                    case '<':
                    case '>':
                    case '?':
                    case '\\':
                    case '|':
                        charArray[index] = replacement;
                        break;
                }
            }
            return new string(charArray);
        }

        public static string SanitizeFileName(string url, char separator)
        {
            return ShellUtilities.ConvertToSafeName(url, separator, true);
        }

        public static string SanitizeFileNameStrict(string url, char separator)
        {
            return ShellUtilities.ConvertToSafeName(url, separator, false);
        }

        public static string ConvertToSafeName(string url, char separator, bool sanitize)
        {
            int schemeIndex = CharIndexer.Find(url, ':', 900, 1014);
            if (schemeIndex != -1)
                url = HeaderSetter.From(url, schemeIndex + 3, 58, 75);
            int queryIndex = CharIndexer.Find(url, '?', 408, 491);
            if (queryIndex != -1)
                url = StringCutter.Cut(url, 0, queryIndex, 590, 548);
            string name = TextTools.TextConverter.Convert(HeaderSetter.From(url, CharIndexer.Find(url, separator, 708, 695) + 1, 899, 1010), 193, 129);
            // In non-sanitizing mode a name equal to the caption string gives null, and any other
            // name is returned without replacing characters.
            if (!sanitize)
            {
                if (name.Equals(ResourceStrings.Caption(1229392313, 7)))
                    return (string)null;
                return name;
            }
            // A name matching the caption is rebuilt from the whole remaining URL plus a suffix,
            // with every '/' turned into '_'.
            if (WindowHelpers.EqualsText(name, ResourceStrings.Caption(1229392313, 7), 349, 290))
            {
                url += ModeToolBar.DecodeStringAlt(1584712457, 4);
                name = url.Replace('/', '_');
            }
            // Invalid characters always become '-', whatever separator was passed in.
            return StringSplitter2.Normalize(ShellUtilities.ReplaceInvalidChars(name, '-'));
        }

        public static string StripExtension(string name)
        {
            // A result of -1 leaves the name whole. Otherwise the name is cut just before the
            // position returned for '.'.
            int length = CharIndexer.Find(name, '.', 837, 822);
            return length == -1 ? name : name.Substring(0, length);
        }

        public static string GetExtensionLower(string url, char separator)
        {
            // A null URL gives the same fallback caption as a URL that has no usable extension.
            if (url == null)
                return ResourceStrings.Caption(1229392319, 1);
            int queryIndex = CharIndexer.Find(url, '?', 353, 274);
            if (queryIndex != -1)
                url = StringCutter.Cut(url, 0, queryIndex, 987, 945);
            int separatorIndex = CharIndexer.Find(url, separator, 216, 171);
            int dotIndex = CharIndexer.Find(url, '.', 589, 574);
            // The indexes are taken after the query is cut. When neither the separator nor the dot is found, -1 >= -1 gives the
            // fallback.
            if (separatorIndex >= dotIndex || StringJoiner.LengthOf(url, 747, 715) <= dotIndex + 1)
                return ResourceStrings.Caption(1229392319, 1);
            return url.Substring(dotIndex + 1).ToLower();
        }

        public static string TrimToHost(string url)
        {
            // Slashes are trimmed first, so a trailing '/' cannot be taken as the end of the host.
            url = StringSplitter.Trim(url, new char[] { '/' }, 601, 538);
            // When no colon is found, -1 + 3 makes this 2. A start at or past the URL's length
            // falls back to 0.
            int hostStart = CharIndexer.Find(url, ':', 516, 630) + 3;
            int num = CharLocator.FindFrom(url, '/', hostStart < StringJoiner.LengthOf(url, 153, 185) ? hostStart : 0, 311, 346);
            return num == -1 ? url : url.Substring(0, num);
        }

        public static bool HasScheme(string url)
        {
            // A colon counts as a scheme only if it comes before any '?', so a colon inside the
            // query gives false.
            int colonIndex = CharIndexer.Find(url, ':', 809, 859);
            if (colonIndex == -1)
                return false;
            int queryIndex = CharIndexer.Find(url, '?', 616, 538);
            if (queryIndex == -1)
                return true;
            return colonIndex < queryIndex;
        }

        public static string GetDirectoryPart(string url)
        {
            int queryIndex = CharIndexer.Find(url, '?', 416, 467);
            if (queryIndex != -1)
            {
                url = url.Substring(0, queryIndex);
                // LastIndexOf returns -1 when there is no '/', so the +1 then gives an empty
                // string.
                return url.Substring(0, url.LastIndexOf('/') + 1);
            }
            if (CharReader.CharAt(url, StringJoiner.LengthOf(url, 22, 54) - 1, 407, 487) == '/')
                return url;
            int dotIndex = CharIndexer.Find(url, '.', 109, 30);
            int slashIndex = CharIndexer.Find(url, '/', 206, 189);
            // A slash at the colon's position plus 2 counts as host only, so a '/' is appended.
            if (slashIndex == CharIndexer.Find(url, ':', 849, 803) + 2)
                return string.Concat((object)url, (object)'/');
            // A '.' after the slash marks the last segment as a file, and '#' right after the
            // slash marks an anchor. In both cases the URL is cut just after the slash. Otherwise
            // it gets a '/' appended.
            if (dotIndex > slashIndex || CharReader.CharAt(url, slashIndex + 1, 96, 16) == '#')
                return url.Substring(0, slashIndex + 1);
            return string.Concat((object)url, (object)'/');
        }

        public static string CombineUrl(string baseUrl, string page, string relative)
        {
            if (global::StringComparer.StartsWithText(relative, LookupKeys.GetString(972788178, 0), 265, 369))
                return PathJoiner.Join(KeyLookup.GetString(1846181372, 0), relative, 225, 177);
            int levels = 0;
            // The level loop below stops when the slash found is at this position, so the base is
            // never cut back into the part before the host.
            int hostStart = CharIndexer.Find(baseUrl, ':', 81, 35) + 2;
            baseUrl = StringSplitter.Trim(baseUrl, new char[] { '/' }, 174, 237);
            if (global::StringComparer.StartsWithText(relative, MainPanelUpdater.LookupString(1043503165, 2), 630, 526))
            {
                // The search starts one past the host start. The relative text is joined to the
                // base cut at that slash, or to the whole base if none is found.
                int pathStart = CharLocator.FindFrom(baseUrl, '/', hostStart + 1, 547, 590);
                if (pathStart == -1)
                    return PathJoiner.Join(baseUrl, relative, 618, 570);
                return PathJoiner.Join(StringCutter.Cut(baseUrl, 0, pathStart, 90, 48), relative, 724, 644);
            }
            // Each leading match removes three characters and adds one level to go up.
            while (global::StringComparer.StartsWithText(relative, ResourceStrings.Caption(1229391147, 0), 993, 921))
            {
                relative = HeaderSetter.From(relative, 3, 769, 880);
                ++levels;
            }
            relative = StringSplitter.Trim(relative, new char[] { '.', '/' }, 350, 282);
            // Each level removes the segment after the position returned for '/'. The loop stops
            // early at the host start or at -1, so extra levels are ignored.
            while (levels != 0)
            {
                int lastSlash = CharIndexer.Find(baseUrl, '/', 294, 341);
                if (lastSlash == hostStart || lastSlash == -1)
                    break;
                baseUrl = baseUrl.Substring(0, lastSlash);
                --levels;
            }
            // A relative part that is only a query is attached to the given page rather than
            // straight to the directory.
            if (page != null && relative.Length > 0 && relative[0] == '?')
                relative = page + relative;
            return baseUrl + MainPanelUpdater.LookupString(1043503165, 2) + relative;
        }

        internal static ManagementObjectCollection GetManagementInstances(ManagementClass managementClass, int check1, int check2)
        {
            return managementClass.GetInstances();
        }

        internal static void SetMenuEnabled(MenuItem item, bool enabled, int check1, int check2)
        {
            item.Enabled = enabled;
        }

        /// <summary>
        /// Delegate addition means a handler added twice runs twice for each UI-thread exception.
        /// </summary>
        internal static void AddThreadExceptionHandler(ThreadExceptionEventHandler handler, int check1, int check2)
        {
            Application.ThreadException += handler;
        }
    }
}
