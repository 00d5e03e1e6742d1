using System;
using System.Net;
using System.Web;
using System.Threading;
using System.Windows.Forms;

namespace Downloader
{
    public class RequestParser
    {
        public string Source = "";
        public string Prefix = "";
        public string Suffix = "";
        public string Tag = "";
        public LoadState Kind;
        public bool IsActive = true;

        public RequestParser(string source, string prefix, string suffix, string contentType, string tag)
        {
            this.Source = source;
            this.Prefix = prefix;
            this.Suffix = suffix;
            this.Tag = tag;
            // A null content type means no server response is available, so the kind comes from
            // the source text alone.
            if (contentType == null)
            {
                this.Kind = Classify(source);
            }
            else
            {
                this.Kind = ClassifyPair(contentType, suffix);
            }
        }

        public LoadState Classify(string source)
        {
            int dot;
            dot = FormLayout.LastIndexOfChar(source, '.', 372, 379);
            // With no dot, only a text match can still mark the source as loadable media.
            if (dot == -1)
            {
                if (SettingsPanel.TextMatches(source, TrayController.LookupString(1607455796, 3), 936, 958))
                {
                    return LoadState.Loading;
                }
                else if (SettingsPanel.TextMatches(source, ControlLayout.Ⴄ(137166000, 6), 713, 735))
                {
                    return LoadState.Loading;
                }
                return LoadState.Failed;
            }
            else if (dot + 3 >= source.Length)
            {
                return LoadState.Failed;
            }
            else if (source[dot + 1] == 's' && source[dot + 2] == 'w' && source[dot + 3] == 'f')
            {
                return LoadState.Waiting;
            }
            else if (SettingsPanel.TextMatches(source, TrayController.LookupString(1607455399, 7), 989, 970))
            {
                return LoadState.Ready;
            }
            else if (SettingsPanel.TextMatches(source, ControlLayout.Ⴄ(137165537, 4), 720, 711))
            {
                return LoadState.Ready;
            }
            else if (source[dot + 1] == 'f' && source[dot + 3] == 'v')
            {
                return LoadState.Loading;
            }
            else if (source[dot + 1] == 'm' && (source[dot + 2] == 'p' || source[dot + 3] == 'v'))
            {
                return LoadState.Loading;
            }
            else if (source[dot + 1] == 'w' && (source[dot + 2] == 'm' || (source[dot + 3] == 'b' && dot + 4 < source.Length && source[dot + 4] == 'm')))
            {
                return LoadState.Loading;
            }
            else if (source[dot + 1] == 'o' && source[dot + 2] == 'g')
            {
                return LoadState.Loading;
            }
            else if (source[dot + 1] == 'r' && source[dot + 2] == 'm')
            {
                return LoadState.Loading;
            }
            else if (source[dot + 1] == 'a' && ((source[dot + 2] == 's' && source[dot + 3] == 'f') || (source[dot + 2] == 'v' && source[dot + 3] == 'i')))
            {
                return LoadState.Loading;
            }

            return LoadState.Failed;
        }

        public LoadState ClassifyPair(string contentType, string suffix)
        {
            if (contentType != null)
            {
                if (CastHelper.StartsWithText(contentType, ControlLayout.Ⴄ(137165530, 0), 217, 186))
                {
                    // For a content type that matches this prefix, a suffix that is empty or
                    // starts with '0' is treated as unusable.
                    if (suffix != null && suffix.Length > 0 && suffix[0] != '0')
                    {
                        return LoadState.Loading;
                    }
                    else
                    {
                        return LoadState.Failed;
                    }
                }
                else if (CastHelper.StartsWithText(contentType, ControlLayout.Ⴄ(137165528, 8), 876, 783))
                {
                    return LoadState.Loading;
                }
                else if (CastHelper.StartsWithText(contentType, TrayController.LookupString(1607455393, 8), 246, 149))
                {
                    return LoadState.Ready;
                }
                else if (SettingsPanel.TextMatches(contentType, ControlLayout.Ⴄ(137165534, 8), 128, 151))
                {
                    return LoadState.Waiting;
                }
            }

            // If no content type matched, the suffix alone decides. A null suffix or one starting
            // with '0' gives Waiting, and an empty suffix or any other value gives Loading.
            if (suffix == null)
            {
                return LoadState.Waiting;
            }
            else if (suffix.Length <= 0)
            {
                return LoadState.Loading;
            }
            else if (suffix[0] == '0')
            {
                return LoadState.Waiting;
            }
            else
            {
                return LoadState.Loading;
            }
        }

        internal static void SetWindowState(Form form, FormWindowState state, int key1, int key2)
        {
            // The form's window state changes only when key2 XOR key1 is 47 or 48. Any other pair
            // leaves the form as it is.
            switch (key2 ^ key1)
            {
                case 47:
                    form.WindowState = state;
                    break;
                case 48:
                    form.WindowState = state;
                    break;
                default:
                    break;
            }
            return;
        }

        internal static void ThrottleConnections(int value, int key1, int key2)
        {
            // The XOR of the keys selects the action. 15 sleeps the calling thread for value
            // milliseconds, 16 sets the process-wide default connection limit to value, and any
            // other result does nothing. For example, keys 5 and 10 give 15, so the call sleeps.
            switch (key2 ^ key1)
            {
                case 15:
                    System.Threading.Thread.Sleep(value);
                    return;
                case 16:
                    ServicePointManager.DefaultConnectionLimit = value;
                    return;
            }
            return;
        }

        internal static string ReplaceChar(string text, char oldChar, char newChar, int key1, int key2)
        {
            // The text is changed only when the keys XOR to 45. Otherwise it is returned
            // unchanged.
            switch (key2 ^ key1)
            {
                case 45:
                    return text.Replace(oldChar, newChar);
            }
            return text;
        }

        internal static void AddCookie(CookieContainer container, Cookie cookie, int key1, int key2)
        {
            // The cookie is added only when the keys XOR to 123. Otherwise the container is left
            // untouched.
            switch (key2 ^ key1)
            {
                case 123:
                    container.Add(cookie);
                    return;
            }
            return;
        }

        internal static void SetReferer(HttpWebRequest request, string referer, int key1, int key2)
        {
            // The referer is set only when the keys XOR to 96.
            switch (key2 ^ key1)
            {
                case 96:
                    request.Referer = referer;
                    return;
            }
            return;
        }

        internal static void ReleaseLock(object lockObject, int key1, int key2)
        {
            // The lock is exited only when the keys XOR to 110. With any other pair the caller
            // still holds the monitor.
            switch (key2 ^ key1)
            {
                case 110:
                    Monitor.Exit(lockObject);
                    return;
            }
            return;
        }

    }

}
