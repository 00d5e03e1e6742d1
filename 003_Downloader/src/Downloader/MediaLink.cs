using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Velrinia.Application.DownloadAcceleratorManager;

namespace Downloader
{
    public partial class MediaLink
    {
        /// <summary>
        /// Filled from the parsed headers. When this stays null, or its Root is null, State becomes
        /// Missing.
        /// </summary>
        public ResourceLocator Details;
        public RequestParser Item;
        /// <summary>
        /// Stays -1 when the status field is absent or cannot be converted.
        /// </summary>
        public int ErrorCode = 0;
        public LinkState State = LinkState.None;
        public string Url = null;
        public string Header = null;
        /// <summary>
        /// Bit set built from LinkFlags values through SetFlag. Bits are only ever added, never
        /// cleared.
        /// </summary>
        byte flags = 0;

        public enum LinkState : byte
        {
            None = 0,
            Found = 1,
            Missing = 2
        }

        public MediaLink()
        {
        }

        public MediaLink(IList data)
        {
            try
            {
                // Any failure to read or convert this field is caught below, so construction never
                // throws here.
                ErrorCode = ControlLayout.ႰႥ(ReadField(ref data, ControlLayout.Ⴄ(137165809, 3)), 720, 685);
            }
            catch (Exception)
            {
                ErrorCode = -1;
            }

            // Byte 9 of an HTTP response status line ("HTTP/1.1 200") is the first status digit.
            // Responses outside 2xx set FlagOne, and the locator parse below is then skipped.
            if (data.Count > 9)
                if (((byte)data[0]) == 'G')
                    Header = ReadField(ref data, ControlLayout.Ⴄ(137165806, 6));
                else if (((byte)data[0]) == 'H' && ((byte)data[9]) != '2')
                    SetFlag(LinkFlags.FlagOne);
            if (!IsFlagOneSet())
            {
                Details = ParseDetails(ref data);
                Item = CreateItem(Details, ErrorCode);
            }

            // Found only when a request line was parsed into a root. A skipped or failed parse
            // gives Missing.
            State = (Details != null && Details.Root != null) ? LinkState.Found : LinkState.Missing;
            if (State == LinkState.Found)
                try
                {
                    // Checked only for found links. Any read error just leaves FlagFour unset.
                    if (ReadField(ref data, TrayController.LookupString(1607455347, 7)) != null)
                        SetFlag(LinkFlags.FlagFour);
                }
                catch (Exception)
                {
                }
        }

        void SetFlag(LinkFlags flag)
        {
            flags |= (byte)flag;
        }

        bool HasFlag(LinkFlags flag)
        {
            return (flags & (byte)flag) != 0;
        }

        public bool IsFlagOneSet()
        {
            return HasFlag(LinkFlags.FlagOne);
        }

        public bool IsFlagTwoSet()
        {
            return HasFlag(LinkFlags.FlagTwo);
        }

        public bool IsFlagFourSet()
        {
            return HasFlag(LinkFlags.FlagFour);
        }

        public bool HasUrl()
        {
            return Url != null;
        }

        public bool IsUrlMarkedFailed()
        {
            // Calling this without a Url throws rather than returning false.
            if (Url == null)
                throw new Exception(ControlLayout.Ⴄ(137165795, 4));
            return SettingsPanel.TextMatches(Url, TrayController.LookupString(1607455946, 0), 558, 568);
        }

        internal static int IndexOfChar(string text, char value, int key1, int key2)
        {
            return text.IndexOf(value);
        }
        internal static void SetStreamLength(System.IO.Stream stream, long length, int key1, int key2) { stream.SetLength(length); }
        internal static void SetWatcherQuery(ManagementEventWatcher watcher, EventQuery query, int key1, int key2) { watcher.Query = query; }
        internal static void SetTabIndex(Control control, int index, int key1, int key2){ control.TabIndex = index; }
        internal static void SetFlatStyle(ButtonBase button, FlatStyle style, int key1, int key2) { button.FlatStyle = style; }
        internal static bool HandleLinks(string[] links, int key1, int key2) { return LinkHandler.handleLinksStringArrayForMediaGrabber(links); }
        /// <summary>
        /// The XOR of the two keys selects the call: 15 begins the update and 16 ends it. Any other
        /// value does nothing.
        /// </summary>
        internal static void SetListUpdating(ListView list, int key1, int key2) { switch (key1 ^ key2) { case (15): list.BeginUpdate(); break; case (16): list.EndUpdate(); break; } }
        internal static MethodInfo FindMethod(Type type, string name, BindingFlags bindingFlags, int key1, int key2) { return type.GetMethod(name, bindingFlags); }
        internal static void CloseReader(TextReader reader, int key1, int key2) { reader.Close(); }
        internal static void CloseResponse(WebResponse response, int key1, int key2) { response.Close(); }

        public static MediaLink Create(string value1, string value2, string value3, string value4, string value5, string value6)
        {
            MediaLink link = new MediaLink();
            link.Details = new ResourceLocator(value1, value2, value3, value4, value5, value6);
            // -999 marks entries built from supplied values rather than from captured bytes.
            link.Item = CreateItem(link.Details, -999);
            return link;
        }

        public static ResourceLocator ParseDetails(ref IList data)
        {
            // Every field here is looked up independently. Any field that is absent comes back
            // null.
            string root = ParseHeaders(ref data, data.Count), second = ReadField(ref data, TrayController.LookupString(1607455348, 8)), first = ReadField(ref data, TrayController.LookupString(1607455343, 8)), fifth = ReadField(ref data, TrayController.LookupString(1607455329, 8)), sixth = ReadField(ref data, TrayController.LookupString(1607455323, 3));
            return new ResourceLocator(root, first, second, null, fifth, sixth);
        }

        public static RequestParser CreateItem(ResourceLocator details, int code)
        {
            string size = FormatSize(details.Label), path;
            DateTime now = UrlDecoder.GetCurrentTime(646, 755);
            TimeSpan time = FormLayout.GetTimeOfDay(ref now, 413, 472);
            string timeText = time.ToString();
            try
            {
                // Drops the fractional seconds, so "14:03:27.1234567" becomes "14:03:27". If
                // trimming fails, the full text is kept.
                timeText = ComponentMissingDialog.SubstringOrRemove(timeText, 0, FormLayout.LastIndexOfChar(timeText, '.', 85, 90), 147, 181);
            }
            catch (Exception)
            {
            }

            path = details.GetTrimmedPath();
            string address = string.Concat(UrlPaths.GetDecodedName(details.Root, '/'), (path == null) ? TrayController.LookupString(1607455948, 6) : TrayController.ConcatStrings(TrayController.LookupString(1607456433, 8), path, 861, 880));
            RequestParser item = new RequestParser(address, UrlPaths.GetPathPart(details.Address), size, details.Path, timeText);
            return item;
        }

        public static string FormatSize(string length)
        {
            double megabytes;
            string text;
            try
            {
                long bytes = MessageDialog.ParseLong(length, 311, 309);
                // Binary megabytes rounded to two places, e.g. 1572864 bytes gives 1.5.
                megabytes = ResourceLocator.RoundDouble(bytes / (1024.0 * 1024.0), 2, 829, 833);
                text = TrayController.ConcatStrings(megabytes.ToString(), TrayController.LookupString(1607455305, 0), 684, 641);
            }
            catch (Exception)
            {
                // Used whenever the length is missing or not a valid number.
                text = TrayController.LookupString(1607455950, 4);
            }
            return text;
        }

        public static string ReadField(ref IList data, string name)
        {
            // Field names match only at the start of a line, never on the first line.
            int count = data.Count, position = IndexOfSequence(ref data, count, name, FormLayout.StringLength(name, 365, 368));
            if (position == -1)
                return null;
            int next = FindLineBreak(ref data, count, position), end;
            if (next != -1)
                end = next - 1;
            else
                end = count - 1;

            next = end;
            StringBuilder builder = new StringBuilder(TrayController.LookupString(1607455948, 6));
            // Skips the name plus two bytes, the separator before the value. The copy stops before
            // the byte at end, which is the one before the next line's start.
            for (position += FormLayout.StringLength(name, 367, 370) + 2; position < next; position++)
                ControlLayout.ႰႳ(builder, (char)((byte)data[position]), 746, 660);

            string value = ResourceLocator.NormalizeText(ResourceLocator.BuilderToString(builder, 429, 384), 4, 68);
            // A value equal to this lookup string is reported as absent.
            if (!value.Equals(TrayController.LookupString(1607455944, 2)))
                return value;

            return null;
        }

        /// <summary>
        /// Returns the index of the line that follows position. It skips 3 bytes, scans for '\r',
        /// and steps past the assumed '\n'. For "\r\nHost" starting at 0, the result is 2. Running
        /// off the end is caught and gives -1.
        /// </summary>
        public static int FindLineBreak(ref IList data, int count, int position)
        {
            int result;
            if (position >= count)
            {
                return -1;
            }
            // A CR with fewer than four bytes left cannot start another line.
            if ((byte)data[position] == '\r' && position + 3 >= count)
            {
                return -1;
            }
            try
            {
                position += 3;
                while ((byte)data[position++] != '\r');
                result = position + 1;
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }

        public static bool MatchesAt(ref IList data, int count, int start, string text, int length)
        {
            // A match that would run past count fails instead of reading out of range.
            if (length > count - start)
            {
                return false;
            }
            for (int index = 0; index < length; index++)
            {
                if ((byte)data[start + index] != CharAccess.Ⴀ(text, index, 217, 145))
                {
                    return false;
                }
            }
            return true;
        }

        public static int IndexOfSequence(ref IList data, int count, string text, int length)
        {
            int position = 0;
            // The scan starts from the second line, because the first line can never match.
            while ((position = FindLineBreak(ref data, count, position)) != -1 && position < count)
            {
                if (MatchesAt(ref data, count, position, text, length))
                {
                    break;
                }
            }
            return position;
        }

        public static string ReadText(ref IList data, ref string prefix, int start, int end)
        {
            StringBuilder builder = new StringBuilder(prefix);
            while (start < end)
            {
                ControlLayout.ႰႳ(builder, (char)((byte)data[start]), 784, 878);
                start++;
            }
            return builder.ToString();
        }

        /// <summary>
        /// When the value is absent, this returns count - 1, not -1, so callers read up to the last
        /// byte without including it.
        /// </summary>
        public static int IndexOfValue(ref IList data, int count, int start, int value)
        {
            while (start < count)
            {
                if ((byte)data[start] == value)
                {
                    return start;
                }
                start++;
            }
            return count - 1;
        }

        public static string ParseHeaders(ref IList data, int count)
        {
            if (count < 3)
            {
                return null;
            }
            // Only GET requests yield a root. All other data returns null.
            if ((byte)data[0] != 'G'
                || (byte)data[1] != 'E'
                || (byte)data[2] != 'T')
            {
                return null;
            }
            int position = IndexOfSequence(ref data, count, TrayController.LookupString(1607455667, 4), 4);
            if (position == -1)
            {
                return null;
            }
            string text = TrayController.LookupString(1607455668, 8);
            // Takes the text that begins 6 bytes into the matched line and runs up to the CR.
            text = ReadText(ref data, ref text, position + 6, IndexOfValue(ref data, count, position + 6, 13));
            // Appends the request target, which starts after "GET " at offset 4 and ends at the
            // first space.
            text = ReadText(ref data, ref text, 4, IndexOfValue(ref data, count, 4, ' '));
            return Server.ClientConnection.TrimChars(text, new char[0], 213, 236);
        }
    }
}
