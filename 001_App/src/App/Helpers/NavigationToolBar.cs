/*
 * Draws a flat navigation toolbar of thirteen image-and-caption buttons in three separator-divided
 * groups, painting every button itself instead of relying on the stock renderer. Mouse handlers
 * track which button is under the cursor and which is held down, then call Refresh so OnPaint
 * redraws each button through DrawButton with the matching hot or pressed look. The owner window
 * supplies the image list and the settings object that SetTooltipsVisible writes to. The image
 * list must hold each button's normal image at its ImageIndex and the highlighted version thirteen
 * slots later.
 */
namespace App.Helpers
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Because UserPaint is set, the appearance comes entirely from OnPaint and DrawButton; the
    /// base ToolBar still keeps each button's Rectangle, Enabled and Pushed state, which the
    /// drawing reads.
    /// </summary>
    public class NavigationToolBar : ToolBar
    {
        public ToolBarButton BackButton;
        public ToolBarButton ForwardButton;
        public ToolBarButton StopButton;
        public ToolBarButton HomeButton;
        public ToolBarButton HistoryButton;
        public ToolBarButton PrintButton;
        public ToolBarButton MailButton;
        public ToolBarButton EditButton;
        public ToolBarButton HelpButton;
        public ToolBarButton RefreshButton;
        public ToolBarButton SearchButton;
        public ToolBarButton FavoritesButton;
        public ToolBarButton ShareButton;
        /// <summary>
        /// Owner window, kept so SetTooltipsVisible can reach its settings.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// Button under the cursor, or null when the cursor is outside every button or has left the
        /// control.
        /// </summary>
        private ToolBarButton hoverButton;
        /// <summary>
        /// Button under the cursor at the last mouse-down, or null once the mouse is released or
        /// leaves; while set it is drawn pressed even if the cursor moves elsewhere.
        /// </summary>
        private ToolBarButton pressedButton;

        public NavigationToolBar(MainWindow owner)
        {
            this.mainWindow = owner;
            // The image list is assigned before InitializeButtons so the ImageIndex values set
            // there refer to the owner's images.
            this.ImageList = owner.ToolBarImages;
            this.Font = new Font(AsyncWebOperation.LookupString(294261564, 7), 7f);
            this.InitializeButtons();
            // These three styles make the control paint only through OnPaint, skip separate
            // background erasing and draw into an off-screen buffer, so the Refresh on every hover
            // change does not flicker.
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.MouseMove += new MouseEventHandler(this.HandleMouseMove);
            base.MouseDown += new MouseEventHandler(this.HandleMouseDown);
            base.MouseUp += new MouseEventHandler(this.HandleMouseUp);
            base.MouseLeave += new EventHandler(this.HandleMouseLeave);
        }

        protected void HandleMouseLeave(object sender, EventArgs e)
        {
            this.pressedButton = null;
            this.hoverButton = null;
            this.Refresh();
        }

        /// <summary>
        /// Hover is kept, so a button released under the cursor goes back to its hot look rather
        /// than its plain one.
        /// </summary>
        protected void HandleMouseUp(object sender, MouseEventArgs e)
        {
            this.pressedButton = null;
            this.Refresh();
        }

        /// <summary>
        /// Repaints only when the hovered button changes, not on every pixel of movement.
        /// </summary>
        protected void HandleMouseMove(object sender, MouseEventArgs e)
        {
            ToolBarButton button = this.FindButtonAt(e.X);
            if (button != this.hoverButton)
            {
                this.hoverButton = button;
                this.Refresh();
            }
        }

        protected void HandleMouseDown(object sender, MouseEventArgs e)
        {
            ToolBarButton button = this.FindButtonAt(e.X);
            if (button != this.pressedButton)
            {
                this.pressedButton = button;
                this.Refresh();
            }
        }

        /// <summary>
        /// Tests only the horizontal position, since the bar is a single row; both edges count as
        /// inside. For a button at X=0 with Width=24, x=24 matches it, and because buttons are
        /// checked in bar order an earlier button wins on a shared edge. Separators can be
        /// returned, and null means no button spans x.
        /// </summary>
        public ToolBarButton FindButtonAt(int x)
        {
            foreach (ToolBarButton button in this.Buttons)
            {
                Rectangle rectangle = button.Rectangle;
                if (rectangle.X <= x)
                {
                    rectangle = button.Rectangle;
                    if ((rectangle.X + rectangle.Width) >= x)
                    {
                        return button;
                    }
                }
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A held-down button takes priority over hover, so the button being clicked shows its
            // pressed look.
            foreach (ToolBarButton button in this.Buttons)
            {
                if (this.pressedButton == button)
                {
                    this.DrawButton(e.Graphics, button, false, true);
                }
                else if (this.hoverButton == button)
                {
                    this.DrawButton(e.Graphics, button, true, false);
                }
                else
                {
                    this.DrawButton(e.Graphics, button, false, false);
                }
            }
        }

        /// <summary>
        /// Places the image centred horizontally at y=3 and the caption centred below it at y=47.
        /// For a button at X=50, Width=40 with a 24-pixel-wide image, imageX is 50 + (40 - 24) / 2
        /// = 58.
        /// </summary>
        protected void DrawButton(Graphics graphics, ToolBarButton button, bool hot, bool pressed)
        {
            Rectangle rectangle;
            // Separators draw only a thin vertical line near their middle and no image or caption.
            if (button.Style == ToolBarButtonStyle.Separator)
            {
                rectangle = button.Rectangle;
                int lineX = rectangle.X + (rectangle.Width - 2) / 2;
                int lineTop = rectangle.Y + 2;
                int lineBottom = rectangle.Width - 2;
                graphics.DrawLine(WindowRefresher.GetSeparatorPen(242, 174), lineX, lineTop, lineX, lineBottom);
                return;
            }

            Image image = this.ImageList.Images[button.ImageIndex];
            rectangle = button.Rectangle;
            int imageX = rectangle.X + (rectangle.Width - image.Width) / 2;
            int imageY = 3;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

            // Disabled buttons are greyed against the parent's back colour, so this path needs a
            // non-null Parent.
            if (!button.Enabled)
            {
                ControlPaint.DrawImageDisabled(graphics, this.ImageList.Images[button.ImageIndex], imageX, imageY, base.Parent.BackColor);
                rectangle = button.Rectangle;
                ControlPaint.DrawStringDisabled(graphics, button.Text, this.Font, Color.White, new Rectangle(rectangle.X, 47, rectangle.Width, this.Font.Height), format);
            }
            else
            {
                int textX = button.Rectangle.X;
                int textY = 47;
                // A held-down or toggled-on button shifts its image and caption one pixel right
                // and down; only a toggled-on button also gets the sunken checked frame behind it.
                if (pressed || button.Pushed)
                {
                    if (button.Pushed)
                    {
                        ControlPaint.DrawButton(graphics, button.Rectangle, ButtonState.Checked);
                    }
                    imageX++;
                    imageY++;
                    textX++;
                    textY++;
                }
                // The highlighted image sits thirteen slots after the normal one: Back at index 0
                // uses 13, Help at index 12 uses 25. A toggled-on button keeps its normal image
                // even when hovered.
                if (!button.Pushed && (hot || pressed))
                {
                    image = this.ImageList.Images[button.ImageIndex + 13];
                }
                graphics.DrawImage(image, imageX, imageY);
                graphics.DrawString(button.Text, this.Font, new SolidBrush(base.Parent.ForeColor), new Rectangle(textX, textY, button.Rectangle.Width, this.Font.Height), format);
            }

            image.Dispose();
            format.Dispose();
        }

        /// <summary>
        /// Stores the flag in the owner's toolbar settings and enables the toggle button to match.
        /// Its tooltip is rebuilt from a format string, the shortcut text of the stored shortcut
        /// and one of two strings chosen by the flag.
        /// </summary>
        public void SetTooltipsVisible(bool visible)
        {
            this.mainWindow.GetSettings().ToolBar.TooltipsVisible = visible;
            this.ShareButton.Enabled = visible;
            this.ShareButton.ToolTipText = string.Format(AsyncWebOperation.LookupString(294263392, 0), ControlLookup.GetShortcutText(this.mainWindow.GetSettings().ToolBar.Shortcut), visible ? ResourceLookup.GetString(1094072143, 7) : MenuStateController.DecodeString(1939328555, 0));
            this.Refresh();
        }

        private void InitializeButtons()
        {
            this.BackButton = new ToolBarButton();
            this.ForwardButton = new ToolBarButton();
            this.StopButton = new ToolBarButton();
            this.RefreshButton = new ToolBarButton();
            this.HomeButton = new ToolBarButton();
            this.SearchButton = new ToolBarButton();
            this.FavoritesButton = new ToolBarButton();
            this.HistoryButton = new ToolBarButton();
            this.PrintButton = new ToolBarButton();
            this.MailButton = new ToolBarButton();
            this.EditButton = new ToolBarButton();
            this.ShareButton = new ToolBarButton();
            this.HelpButton = new ToolBarButton();
            ToolBarButton button1 = new ToolBarButton();
            ToolBarButton button2 = new ToolBarButton();
            ToolBarButton button3 = new ToolBarButton();
            button1.Style = ToolBarButtonStyle.Separator;
            button2.Style = ToolBarButtonStyle.Separator;
            button3.Style = ToolBarButtonStyle.Separator;
            this.Appearance = ToolBarAppearance.Flat;
            // The order here sets left-to-right placement and the order FindButtonAt searches; the
            // three separators split the buttons into groups after Home, after Favorites and after
            // Print.
            this.Buttons.AddRange(new ToolBarButton[] { 
                this.BackButton, this.ForwardButton, this.StopButton, this.RefreshButton, this.HomeButton, button1, this.SearchButton, this.FavoritesButton, button2, this.HistoryButton, 
                this.PrintButton, button3, this.MailButton, this.EditButton, this.ShareButton, this.HelpButton
             });
            this.Name = ResourceCatalog.GetString(787711441, 1);
            this.ShowToolTips = true;
            // Sixty pixels of height leave room for the image at y=3 and the caption line at y=47;
            // Wrappable false keeps all buttons in one row, which FindButtonAt depends on.
            this.Size = new Size(638, 60);
            this.TabIndex = 0;
            this.Wrappable = false;
            this.BackButton.ImageIndex = 0;
            this.BackButton.Text = ControlLayout.GetString(908631025, 5);
            this.BackButton.ToolTipText = AsyncWebOperation.LookupString(294263728, 5);
            this.ForwardButton.ImageIndex = 1;
            this.ForwardButton.Text = ResourceStrings.GetString(109598099, 3);
            this.ForwardButton.ToolTipText = MenuStateController.DecodeString(1939328551, 5);
            this.StopButton.ImageIndex = 2;
            this.StopButton.Text = MenuStateController.DecodeString(1939326326, 2);
            this.StopButton.ToolTipText = ResourceStrings.GetString(109600499, 6);
            this.RefreshButton.ImageIndex = 3;
            this.RefreshButton.Text = ResourceCatalog.GetString(787712228, 6);
            this.RefreshButton.ToolTipText = StringResources.GetString(278553224, 0);
            this.HomeButton.ImageIndex = 4;
            this.HomeButton.Text = ResourceCatalog.GetText(1414600912, 0);
            this.HomeButton.ToolTipText = ArrayJoiner.GetString(601235583, 0);
            // Search and Favorites start disabled and so are drawn greyed until something enables
            // them.
            this.SearchButton.Enabled = false;
            this.SearchButton.ImageIndex = 5;
            this.SearchButton.Text = ArrayJoiner.GetString(601235464, 1);
            this.SearchButton.ToolTipText = StringResources.GetString(278553316, 6);
            this.FavoritesButton.Enabled = false;
            this.FavoritesButton.ImageIndex = 6;
            this.FavoritesButton.Text = StringResources.GetString(278553150, 7);
            this.FavoritesButton.ToolTipText = ResourceStrings.GetString(109600411, 3);
            this.HistoryButton.ImageIndex = 7;
            this.HistoryButton.Text = ResourceStrings.GetString(109597553, 5);
            this.HistoryButton.ToolTipText = StringResources.GetString(278553100, 1);
            this.PrintButton.ImageIndex = 8;
            this.PrintButton.Text = AsyncWebOperation.LookupString(294263715, 3);
            this.PrintButton.ToolTipText = ArrayJoiner.GetString(601235481, 6);
            this.MailButton.ImageIndex = 9;
            this.MailButton.Text = StringResources.GetString(278556469, 4);
            this.MailButton.ToolTipText = ResourceLookup.GetString(1094072133, 5);
            this.EditButton.ImageIndex = 10;
            this.EditButton.Text = MenuStateController.DecodeString(1939327357, 8);
            this.EditButton.ToolTipText = ArrayJoiner.GetString(601235659, 4);
            this.ShareButton.ImageIndex = 11;
            // The toggle style lets this button stay Pushed, which DrawButton draws as a checked
            // frame; its tooltip is set by SetTooltipsVisible rather than here.
            this.ShareButton.Style = ToolBarButtonStyle.ToggleButton;
            this.ShareButton.Text = ArrayJoiner.GetString(601238333, 2);
            this.HelpButton.ImageIndex = 12;
            this.HelpButton.Text = ResourceCatalog.GetString(787712134, 3);
            this.HelpButton.ToolTipText = StringResources.GetString(278553210, 4);
        }

        /// <summary>
        /// Shows the form modally over the given owner and returns the result it closed with; the
        /// call blocks until the form is dismissed.
        /// </summary>
        internal static DialogResult ShowModalForm(Form form, IWin32Window owner, int key1, int key2)
        {
            return form.ShowDialog(owner);
        }
    }
}
