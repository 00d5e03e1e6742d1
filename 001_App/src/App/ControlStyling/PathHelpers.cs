/*
 * Turns URL-like or file-like path strings into file names, lookup keys, extensions, directory
 * parts and combined addresses, using plain index searches for ':', '?', '.', '/' and a given
 * separator rather than a URI parser. NormalizePathKey and NormalizePath share NormalizePathCore,
 * which strips a scheme and query before working on the last segment. Most methods assume a
 * non-null, non-empty input and throw otherwise. Three small helpers at the end attach WinForms
 * handlers or set a NumericUpDown value.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace App.ControlStyling
{
    public class PathHelpers
    {
        /// <summary>
        /// Same character as the '-' literal that NormalizePathCore passes to SanitizeFileName.
        /// </summary>
        public const char ReplacementChar = '-';

        /// <summary>
        /// The separator must occur in text; otherwise LastIndexOf gives -1 and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string SubstringBefore(string text, char separator)
        {
            return text.Substring(0, text.LastIndexOf(separator));
        }

        /// <summary>
        /// Works on a char array copy, so the length never changes: "a:b?c" with '-' becomes
        /// "a-b-c". A null input gives null.
        /// </summary>
        public static string SanitizeFileName(string text, char replacement)
        {
            char[] chars;
            int index;
            char current;

            if (text == null) return null;
            chars = text.ToCharArray();
            for (index = 0; index < chars.Length; index++)
            {
                current = chars[index];

                if (current == '\\') chars[index] = replacement;
                else if (current == '/') chars[index] = replacement;
                else if (current == ':') chars[index] = replacement;
                else if (current == '*') chars[index] = replacement;
                else if (current == '?') chars[index] = replacement;
                else if (current == '"') chars[index] = replacement;
                else if (current == '<') chars[index] = replacement;
                else if (current == '>') chars[index] = replacement;
                else if (current == '|') chars[index] = replacement;
            }
            return new String(chars);
        }

        public static string NormalizePathKey(string path, char separator)
        {
            return NormalizePathCore(path, separator, true);
        }

        public static string NormalizePath(string path, char separator)
        {
            return NormalizePathCore(path, separator, false);
        }
        public static string NormalizePathCore(string path, char separator, bool flatten)
        {
            int schemeIndex, queryIndex;
            string name;

            schemeIndex = path.IndexOf(':');

            if (schemeIndex != -1) path = path.Substring(schemeIndex + 3);

            queryIndex = path.LastIndexOf('?');

            if (queryIndex != -1) path = path.Substring(0, queryIndex);

            name = ToolBarDrawing.Transcoder.Convert(path.Substring(path.LastIndexOf(separator) + 1), 86, 91);

            if (flatten == true)
            {
                // On a match, the whole path, with a decoded suffix added and '/' turned into '_',
                // replaces the last segment as the key.
                if (ImageListSettings.Matches(name, CaptionText.Decode(425190708, 6), 323, 328))
                {
                    path += ButtonTextSetter.Decode(1643350828, 5);
                    name = path.Replace('/', '_');
                }

                return StringSearch.Normalize(SanitizeFileName(name, '-'));
            }

            // In non-flattening mode, a segment equal to this decoded value yields null instead of
            // a name.
            if (name.Equals(CaptionText.Decode(425190709, 7)))
            {
                return null;
            }

            return name;
        }

        /// <summary>
        /// Cuts at the last dot, not the first: "a.b.c" gives "a.b"; text with no dot is returned
        /// whole.
        /// </summary>
        public static string BeforeFirstDot(string text)
        {
            int dotIndex;

            dotIndex = text.LastIndexOf('.');

            if (dotIndex == -1) return text;

            return text.Substring(0, dotIndex);
        }

        public static string ExtractLowerSuffix(string path, char separator)
        {
            int separatorIndex, dotIndex, queryIndex;

            if (path == null) return CaptionText.Decode(425190704, 2);

            queryIndex = path.LastIndexOf('?');

            if (queryIndex != -1)
            {
                path = path.Substring(0, queryIndex);
            }
            // These indices come from the path after the query is cut, so a dot in the query is
            // never taken for the extension.
            separatorIndex = path.LastIndexOf(separator);
            dotIndex = path.LastIndexOf('.');

            // This also covers the no-dot case, where both indices are -1. It rejects a dot that
            // lies in a directory, such as "a.b/c".
            if (separatorIndex >= dotIndex) return CaptionText.Decode(425190704, 2);
            // A trailing dot, as in "a.", leaves no extension and also gets the fallback.
            if (path.Length <= dotIndex + 1) return CaptionText.Decode(425190704, 2);
            return path.Substring(dotIndex + 1).ToLower();
        }

        public static string FirstPathSegment(string path)
        {
            int schemeEnd, slashIndex;

            path = path.TrimEnd(new char[] { '/' });
            schemeEnd = path.IndexOf(':') + 3;

            slashIndex = path.IndexOf('/', schemeEnd < path.Length ? schemeEnd : 0);

            if (slashIndex == -1) return path;
            return path.Substring(0, slashIndex);

        }

        public static Boolean HasUriScheme(string path)
        {
            int colonIndex, queryIndex;

            colonIndex = path.IndexOf(':');
            queryIndex = path.IndexOf('?');
            // True only when a colon exists and comes before any '?': "a?b:c" gives false.
            if (colonIndex == -1) return false;
            if (queryIndex == -1) return true;
            if (colonIndex > queryIndex) return false;
            else return true;
        }

        public static string GetDirectoryPart(string path)
        {
            int queryIndex, dotIndex, slashIndex, colonIndex;

            queryIndex = path.LastIndexOf('?');
            if (queryIndex != -1)
            {
                path = path.Substring(0, queryIndex);
                return path.Substring(0, path.LastIndexOf('/') + 1);
            }

            // path must be non-empty, or this index is -1 and throws.
            if (path[path.Length - 1] == '/') return path;

            dotIndex = path.LastIndexOf('.');
            slashIndex = path.LastIndexOf('/');
            colonIndex = path.IndexOf(':');

            if (slashIndex == colonIndex + 2) return path + '/';
            if (dotIndex > slashIndex) return path.Substring(0, slashIndex + 1);
            if (path[slashIndex + 1] == '#') return path.Substring(0, slashIndex + 1);

            return path + '/';
        }
        public static string CombinePaths(string baseUrl, string query, string relative)
        {
            int depth, schemeEnd, rootIndex, lastSlash;

            if (relative.StartsWith(ToolbarController.DecodeString(2143024721, 1))) return StringTable.Decode(107390793, 5) + relative;

            depth = 0;
            // This points at the second slash of "://", which the climbing loop below never cuts
            // past.
            schemeEnd = baseUrl.IndexOf(':') + 2;
            baseUrl = baseUrl.TrimEnd(new char[] { '/' });

            if (relative.StartsWith(StringTable.Decode(107390784, 4)))
            {
                // The base is cut at the first slash after the host, and relative is appended
                // there.
                rootIndex = baseUrl.IndexOf('/', schemeEnd + 1);

                if (rootIndex == -1) return baseUrl + relative;
                return baseUrl.Substring(0, rootIndex) + relative;
            }

            // Each three-character prefix that is stripped raises depth by one level.
            while (relative.StartsWith(ResourceStrings.Decode(698460450, 5)))
            {
                relative = relative.Substring(3);

                depth++;
            }

            relative = relative.TrimStart(new char[] { '.', '/' });

            while (depth != 0)
            {
                lastSlash = baseUrl.LastIndexOf('/');

                if (lastSlash == schemeEnd || lastSlash == -1) break;

                baseUrl = baseUrl.Substring(0, lastSlash);

                depth--;
            }

            // A relative part that is only a query is placed after the given query value.
            if (query != null && relative.Length > 0 && relative[0] == '?')
            {
                relative = query + relative;
            }

            return baseUrl + StringTable.Decode(107390791, 3) + relative;
        }

        /// <summary>
        /// Events add handlers cumulatively, so calling this twice makes the handler run twice per
        /// press.
        /// </summary>
        internal static void BindMouseDown(Control control, MouseEventHandler handler, int first, int second)
        {
            control.MouseDown += handler;
        }

        /// <summary>
        /// NumericUpDown throws ArgumentOutOfRangeException for a value outside Minimum..Maximum,
        /// and raises ValueChanged when the value actually changes.
        /// </summary>
        internal static void AssignNumericValue(NumericUpDown control, decimal value, int first, int second)
        {
            control.Value = value;
        }

        internal static void BindNumericValueChanged(NumericUpDown control, EventHandler handler, int first, int second)
        {
            control.ValueChanged += handler;
        }
    }
}
