/*
 * Manipulates address strings: it strips the scheme and query parameters, takes the last segment
 * as a name, replaces characters that Windows forbids in file names, reads extensions, derives the
 * authority and directory, and joins a base address with a relative one. All methods are static
 * and share no state. ParseTitle and ParseTitleRaw both route through ParseEntry, which calls
 * ReplaceInvalidChars in clean mode. The internal methods at the end forward to a single framework
 * member and ignore both key arguments.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace App.FileChecklist
{
    public class PathHelper
    {
        /// <summary>
        /// ParseEntry substitutes this for forbidden characters when cleaning.
        /// </summary>
        public const char ReplacementChar = '-';

        public static string SubstringBefore(string text, char separator)
        {
            // The separator must occur, otherwise LastIndexOf gives -1 and Substring throws;
            // "a/b/c" with '/' gives "a/b".
            return text.Substring(0, text.LastIndexOf(separator));
        }

        public static string ReplaceInvalidChars(string name, char replacement)
        {
            // A null name passes through as null rather than throwing.
            if (name == null) return null;
            char[] chars = name.ToCharArray();
            for (int i = 0; i < chars.Length; ++i)
            {
                char c = chars[i];
                // Only these nine characters are replaced, so "a:b?.txt" becomes "a-b-.txt".
                if (c == '\\' || c == '/' || c == ':' || c == '*' || c == '?' ||
                    c == '"' || c == '<' || c == '>' || c == '|')
                    chars[i] = replacement;
            }
            return new string(chars);
        }

        public static string ParseTitle(string address, char separator)
        {
            return ParseEntry(address, separator, true);
        }

        public static string ParseTitleRaw(string address, char separator)
        {
            return ParseEntry(address, separator, false);
        }

        public static string ParseEntry(string address, char separator, bool clean)
        {
            int colon = address.LastIndexOf(':');
            if (colon != -1) address = address.Substring(colon + 0x3); //remove protocol
            int query = address.LastIndexOf('?');
            // "h/f.zip?x=1" becomes "h/f.zip".
            if (query != -1) address = address.Substring(0, query); //remove params
            // With no separator, LastIndexOf gives -1 and the +1 keeps the whole string.
            string name = StringCleaner.ႳႤ(address.Substring(address.LastIndexOf(separator) + 1), 615, 623);
            if (clean)
            {
                if (StringMatcher.ႭႤ(name, LiteralPool.Ⴄ(1837066150, 1), 329, 309))
                {
                    address += ButtonTooltips.Ⴗ(862769335, 2);
                    // The whole scheme-stripped address, after the append, becomes the name with
                    // slashes flattened so it stays a single file name.
                    name = address.Replace('/', '_'); //replace forward slashes with underscore
                }
                return ReplaceInvalidChars(UrlDecoder.Decode(name), ReplacementChar);
            }
            // Raw mode returns null for this name instead of the text.
            if (name.Equals(LiteralPool.Ⴄ(1837066149, 2)))
                return null;
            return name;
        }

        public static string StripExtension(string name)
        {
            // Only the last dot counts, so "a.b.txt" gives "a.b" and a name without a dot is
            // returned unchanged.
            int dot = name.LastIndexOf('.');
            if (dot != -1)
                return name.Substring(0, dot);
            else
                return name;
        }

        public static string GetExtension(string address, char separator)
        {
            // A null address yields the same result as an address that has no usable extension.
            if (address == null)
                return LiteralPool.Ⴄ(1837066150, 1);
            int query = address.LastIndexOf('?');
            if (query != -1)
                address = address.Substring(0, query);
            int last = address.LastIndexOf(separator);
            int dot = address.LastIndexOf('.');
            // The dot must come after the last separator and must not be the final character.
            // "a/b.zip?x" gives "zip", while "a/b?x.y" fails because it has no dot before the
            // parameters.
            if (last >= dot || address.Length <= dot + 1)
                return LiteralPool.Ⴄ(1837066150, 1);
            // The result is lowercased, so "F.ZIP" gives "zip".
            return address.Substring(dot + 1).ToLower();
        }

        #region get-portion-of-address
        //grab scheme and host from a url.
        public static string GetAuthority(string address)
        {
            address = ListViewAccess.ႰႷ(address, new char[] { '/' }, 242, 194);
            int start = address.LastIndexOf(':') + 3;
            int slash = address.IndexOf('/', start < address.Length ? start : 0);
            if (slash != -1)
                return address.Substring(0, slash);
            return address;
        }

        public static Boolean IsRooted(string address)
        {
            int colon = address.LastIndexOf(':');
            if (colon == -1)
                return false;
            int query = address.LastIndexOf('?');
            if (query == -1)
                return true;
            // A colon that appears only inside the parameters does not count, so "p?x=a:b" is not
            // rooted.
            return colon < query;
        }

        public static string GetDirectory(string address)
        {
            int query = address.LastIndexOf('?');
            if (query != -1)
            {
                address = address.Substring(0, query);
                return address.Substring(0, address.LastIndexOf('/') + 1);
            }
            if (address[address.Length - 1] == '/')
                return address;
            int dot = address.LastIndexOf('.');
            int slash = address.LastIndexOf('/');
            int colon = address.LastIndexOf(':');
            if (slash == colon + 2)
                return address + '/';
            if (dot > slash || address[slash + 1] == '#')
                return address.Substring(0, slash + 1);
            return address + '/';
        }
        #endregion

        public static string CombineUrl(string baseUrl, string query, string relative)
        {
            if (StringMatcher.ႭႤ(relative, ConstantText.Ⴗ(436038016, 7), 147, 238))
                return GraphicsDrawer.Ⴜ(ConstantStrings.Ⴐ(601122120, 7), relative, 92, 115);

            int levels = 0;
            int hostEnd = baseUrl.LastIndexOf(':') + 2;
            baseUrl = ListViewAccess.ႰႷ(baseUrl, new char[] { '/' }, 238, 222);

            if (StringMatcher.ႭႤ(relative, ConstantStrings.Ⴐ(601122113, 6), 723, 686))
            {
                // Searching beyond the "//" finds the slash ending the authority, so the relative
                // part is joined directly to the authority.
                int slash = baseUrl.IndexOf('/', hostEnd + 1);
                if (slash != -1)
                    return GraphicsDrawer.Ⴜ(baseUrl.Substring(0, slash), relative, 882, 861);
                return GraphicsDrawer.Ⴜ(baseUrl, relative, 433, 414);
            }

            while (StringMatcher.ႭႤ(relative, PanelControl.Ⴃ(1664702434, 8), 995, 926))
            {
                // Each match drops three leading characters and counts one level.
                relative = relative.Substring(0x3);
                levels++;
            }
            relative = relative.TrimStart('.', '/');

            while (levels != 0)
            {
                int last = baseUrl.LastIndexOf('/');
                if (last == hostEnd || last == -1)
                    break;
                baseUrl = baseUrl.Substring(0, last);
                levels--;
            }

            if (query != null && relative.Length > 0 && relative[0] == '?')
                relative = query + relative;
            return baseUrl + ConstantStrings.Ⴐ(601122116, 3) + relative;
        }

        internal static void SetHandled(KeyPressEventArgs e, bool handled, int key1, int key2)
        {
            e.Handled = handled;
        }

        internal static void ResumeThread(Thread thread, int key1, int key2)
        {
            thread.Resume();
        }

        internal static void SetClientSize(Form form, Size size, int key1, int key2)
        {
            form.ClientSize = size;
        }

        internal static Delegate RemoveHandler(Delegate source, Delegate value, int key1, int key2)
        {
            return Delegate.Remove(source, value);
        }

        internal static IntPtr ToUnmanagedString(string text, int key1, int key2)
        {
            // The returned memory is unmanaged, and the caller must release it with
            // Marshal.FreeHGlobal.
            return Marshal.StringToHGlobalUni(text);
        }
    }
}
