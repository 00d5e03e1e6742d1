namespace App.Helpers
{
    using System.Threading;
    using System.Windows.Forms;

/// <summary>
///     Keeps a secondary menu in step with the main window's menu.
/// </summary>
    public class MenuStateController : MenuUpdateBase
    {
        private MainWindow mainWindow;

        /// <summary>
        ///     Initializes a new instance of the class.
        /// </summary>
        /// <param name="mainWindow">The window whose menu state is mirrored.</param>
        public MenuStateController(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        /// <summary>
        ///     Copies item texts and enabled states from the main window's menu.
        /// </summary>
        public void ApplyMenuState()
        {
            BitmapRotator.ႤႨ(this.mainWindow.xu.ahf, Strings.Ⴜ(this.mainWindow.wo, 518, 560), 117, 1);
            BitmapRotator.ႤႨ(this.mainWindow.xu.ahg, Strings.Ⴜ(this.mainWindow.ႣႳ, 274, 292), 498, 390);
            BitmapRotator.ႤႨ(this.mainWindow.xu.Ⴓ, Strings.Ⴜ(this.mainWindow.wt, 691, 645), 1004, 920);
            BitmapRotator.ႤႨ(this.mainWindow.xu.Ⴜ, Strings.Ⴜ(this.mainWindow.xc, 828, 778), 76, 56);
            BitmapRotator.ႤႨ(this.mainWindow.xu.Ⴈ, Strings.Ⴜ(this.mainWindow.xb, 714, 764), 992, 916);
            BitmapRotator.ႤႨ(this.mainWindow.xu.ahh, Strings.Ⴜ(this.mainWindow.wv, 58, 12), 374, 258);
            // Unlike the lines above, this item takes only an enabled state from the main window,
            // with no caption.
            this.mainWindow.xu.Ⴐ.Enabled = Strings.Ⴜ(this.mainWindow.xd, 554, 540);
            this.mainWindow.xu.ahi.Enabled = this.mainWindow.yw.Enabled;
            this.mainWindow.xu.ahj.Enabled = this.mainWindow.yx.Enabled;
            this.mainWindow.xu.Ⴗ.Enabled = this.mainWindow.xn.Enabled;
            // Runs after all captions and enabled states are copied, passing the main window's
            // current selection state on last.
            this.mainWindow.xu.Ⴄ(this.mainWindow.ႰႰ().adp.Ⴄ);
        }

        /// <summary>
        /// The two int parameters are not read; the result depends only on the event's button.
        /// </summary>
        internal static MouseButtons GetMouseButton(MouseEventArgs e, int key1, int key2)
        {
            return e.Button;
        }

        /// <summary>
        /// The two int parameters are not read; this only forwards to Thread.Resume, which throws
        /// if the thread is not suspended.
        /// </summary>
        internal static void ResumeThread(Thread thread, int key1, int key2)
        {
            thread.Resume();
        }
    }
}
