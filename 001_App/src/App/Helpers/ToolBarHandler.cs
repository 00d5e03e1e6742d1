/*
 * Routes toolbar button clicks on a main window to calls on objects that the window holds. It also
 * supplies static one-line helpers, each forwarding to a single framework property or method. The
 * click handler gets the clicked button from UrlUtilities.GetClickedButton and compares it against
 * buttons held by the window's xu member, in a fixed order. The first match decides which single
 * call runs, and a click that matches none of them does nothing.
 */
using System;
namespace App.Helpers
{
    /// <summary>
    ///   Class encapsulating ToolBar's OnButtonClick delegate handler.
    /// </summary>
    public class ToolBarHandler
    {
        /// <summary>
        /// Set once by the constructor and read on every click and refresh. A null window makes
        /// each of those throw a NullReferenceException.
        /// </summary>
        private MainWindow mainWindow;

        public ToolBarHandler(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        public void OnToolBarButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // The == tests below compare object operands by reference, so a branch fires only if
            // the exact instance stored on xu is returned here.
            object button = UrlUtilities.GetClickedButton(e, 792, 796);
            if (button == this.mainWindow.xu.ahf)
            {
                this.mainWindow.xy.Ⴈ();
            }
            else if (button == this.mainWindow.xu.ahg)
            {
                this.mainWindow.xz.Ⴀ();
            }
            else if (button == this.mainWindow.xu.Ⴓ)
            {
                this.mainWindow.xz.Ⴃ();
            }
            else if (button == this.mainWindow.xu.Ⴜ)
            {
                this.mainWindow.ya.Ⴅ();
            }
            else if (button == this.mainWindow.xu.Ⴈ)
            {
                this.mainWindow.ya.Ⴄ();
            }
            else if (button == this.mainWindow.xu.ahh)
            {
                this.mainWindow.xz.Ⴅ();
            }
            else if (button == this.mainWindow.xu.Ⴐ)
            {
                this.mainWindow.ya.Ⴀ(false);
            }
            else if (button == this.mainWindow.xu.ahi)
            {
                this.mainWindow.yc.Ⴀ();
            }
            else if (button == this.mainWindow.xu.ahj)
            {
                this.mainWindow.yc.Ⴅ();
            }
            else if (button == this.mainWindow.xu.ႥႳ)
            {
                // Runs the same steps as the public RefreshStatus, so a click and a direct call
                // stay in step.
                this.RefreshStatus();
            }
            else if (button == this.mainWindow.xu.Ⴗ)
            {
                this.mainWindow.yd.Ⴜ();
            }
            else if (button == this.mainWindow.xu.ႥႣ)
            {
                this.mainWindow.xz.Ⴗ(false);
            }
            else if (button == this.mainWindow.xu.ႥႥ)
            {
                this.mainWindow.xz.Ⴅ(false);
            }
        }

        /// <summary>
        /// Calls the window's ႥႥ first, then passes xu.Ⴄ a string that StringHelper.ႤႠ builds from
        /// the ႥႳ button. The string is built only after ႥႥ returns.
        /// </summary>
        public void RefreshStatus()
        {
            this.mainWindow.ႥႥ();
            this.mainWindow.xu.Ⴄ(StringHelper.ႤႠ(this.mainWindow.xu.ႥႳ, 0x3a, 0x62));
        }

        /// <summary>
        /// None of these helpers checks its arguments, so errors such as a null argument come from
        /// the wrapped framework call itself.
        /// </summary>
        internal static System.Net.HttpStatusCode GetStatusCode(System.Net.HttpWebResponse response, int seed, int check)
        {
            return response.StatusCode;
        }

        internal static string[] SplitText(string text, char[] separators, int seed, int check)
        {
            // For example, "a,,b" split on ',' gives three entries, "a", "" and "b", because
            // adjacent separators yield an empty entry.
            return text.Split(separators);
        }

        internal static void SetTabIndex(System.Windows.Forms.PictureBox pictureBox, int tabIndex, int seed, int check)
        {
            pictureBox.TabIndex = tabIndex;
        }

        internal static bool MatchesPattern(System.Text.RegularExpressions.Regex regex, string input, int seed, int check)
        {
            return regex.IsMatch(input);
        }

        internal static System.IO.StreamWriter CreateTextWriter(string path, int seed, int check)
        {
            // File.CreateText creates or overwrites the file, and the caller owns the returned
            // writer and must dispose it.
            return System.IO.File.CreateText(path);
        }

        internal static bool HasKey(System.Collections.Hashtable table, object key, int seed, int check)
        {
            // Hashtable.ContainsKey throws ArgumentNullException for a null key.
            return table.ContainsKey(key);
        }

        internal static void SetProgressValue(System.Windows.Forms.ProgressBar progressBar, int value, int seed, int check)
        {
            // Throws ArgumentOutOfRangeException when value lies outside the bar's Minimum to
            // Maximum range.
            progressBar.Value = value;
        }

        internal static void SetFullRowSelect(System.Windows.Forms.ListView listView, bool fullRowSelect, int seed, int check)
        {
            listView.FullRowSelect = fullRowSelect;
        }

        internal static char GetCharAt(System.Text.StringBuilder builder, int index, int seed, int check)
        {
            return builder[index];
        }

        internal static void SetImageIndex(System.Windows.Forms.ToolBarButton button, int imageIndex, int seed, int check)
        {
            button.ImageIndex = imageIndex;
        }
    }
}
