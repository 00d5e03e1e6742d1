/*
 * Draws a flat toolbar by hand, with a row of command buttons and three separators, and tracks
 * which button the mouse is over and which is held down. Mouse events update two fields, the hot
 * button and the pressed button, and call Refresh only when one of them changes. OnPaint then
 * draws each button through DrawButton in a normal, hot or pressed state. The owner form supplies
 * the image list, and SetTooltipsEnabled keeps the toggle button's pushed state and tooltip in
 * step with a flag held by the form.
 */
using System;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;

namespace App.Styling
{
    public class ActionToolBar : ToolBar
    {
        public ToolBarButton NewButton;

        public ToolBarButton OpenButton;

        public ToolBarButton SaveButton;

        public ToolBarButton PrintButton;

        public ToolBarButton ExportButton;

        public ToolBarButton SettingsButton;

        public ToolBarButton ZoomInButton;

        public ToolBarButton ZoomOutButton;

        public ToolBarButton AboutButton;

        public ToolBarButton RefreshButton;

        public ToolBarButton CopyButton;

        public ToolBarButton PasteButton;

        public ToolBarButton ExitButton;

        private ApplicationForm form;

        /// <summary>
        /// Button under the pointer, set on mouse movement and cleared when the mouse leaves.
        /// </summary>
        private ToolBarButton hotButton;

        /// <summary>
        /// Button under the pointer at mouse-down, cleared on mouse-up or leave.
        /// </summary>
        private ToolBarButton pressedButton;

        public ActionToolBar(ApplicationForm owner)
        {
            form = owner;
            ImageList = owner.yv;
            Font = new Font(LocalizedStrings.Ⴗ(1447320306, 3), 7f);
            InitializeComponent();
            // With UserPaint set, OnPaint draws all of the control, and double buffering keeps the
            // frequent Refresh calls from flickering.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            // MouseMove runs HandleMouseDown, which sets the hot button, and MouseDown runs
            // HandleMouseMove, which sets the pressed button.
            MouseMove += HandleMouseDown;
            MouseDown += HandleMouseMove;
            MouseUp += HandleMouseUp;
            MouseLeave += HandleMouseLeave;
        }

        protected void HandleMouseLeave(object sender, EventArgs e)
        {
            pressedButton = null;
            hotButton = null;
            Refresh();
        }

        protected void HandleMouseUp(object sender, MouseEventArgs e)
        {
            pressedButton = null;
            Refresh();
        }

        protected void HandleMouseDown(object sender, MouseEventArgs e)
        {
            ToolBarButton button = ButtonAt(e.X);
            if (button != hotButton)
            {
                hotButton = button;
                Refresh();
            }
        }

        protected void HandleMouseMove(object sender, MouseEventArgs e)
        {
            ToolBarButton button = ButtonAt(e.X);
            if (button != pressedButton)
            {
                pressedButton = button;
                Refresh();
            }
        }

        /// <summary>
        /// Tests only the x coordinate, and both edges count as inside. A point on an edge shared
        /// by two buttons goes to the earlier one in Buttons. Separators can match, and a point
        /// past the last button gives null.
        /// </summary>
        public ToolBarButton ButtonAt(int x)
        {
            foreach (ToolBarButton button in Buttons)
            {
                Rectangle bounds = button.Rectangle;
                if (bounds.X <= x && bounds.Width + bounds.X >= x)
                {
                    return button;
                }
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (ToolBarButton button in Buttons)
            {
                // Pressed is tested before hot, so a pressed button never draws as hot.
                if (pressedButton == button)
                {
                    DrawButton(e.Graphics, button, false, true);
                }
                else if (hotButton == button)
                {
                    DrawButton(e.Graphics, button, true, false);
                }
                else
                {
                    DrawButton(e.Graphics, button, false, false);
                }
            }
        }

        protected void DrawButton(Graphics graphics, ToolBarButton button, bool hot, bool pressed)
        {
            Rectangle bounds;
            if (button.Style == ToolBarButtonStyle.Separator)
            {
                bounds = button.Rectangle;
                // Centres a line about two pixels wide. For example, X = 100 and Width = 8 puts
                // the line at x = 103, inset 2 pixels top and bottom.
                int lineX = bounds.X + (bounds.Width - 2) / 2;
                int top = bounds.Y + 2;
                int bottom = bounds.Bottom - 2;
                graphics.DrawLine(ႷႳ.ႳႰ(502, 412), lineX, top, lineX, bottom);
                return;
            }

            Image image = ImageList.Images[button.ImageIndex];
            bounds = button.Rectangle;
            // Centres the image across the button. The top is fixed at 3, and the text row starts
            // at y = 47 inside the 60-pixel-high toolbar.
            int imageLeft = bounds.X + (bounds.Width - image.Width) / 2;
            int imageTop = 3;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

            if (!button.Enabled)
            {
                ControlPaint.DrawImageDisabled(graphics, ImageList.Images[button.ImageIndex], imageLeft, imageTop, Parent.BackColor);
                bounds = button.Rectangle;
                ControlPaint.DrawStringDisabled(graphics, button.Text, Font, Color.White, new Rectangle(bounds.X, 47, bounds.Width, Font.Height), format);
            }
            else
            {
                int textLeft = bounds.X;
                int textTop = 47;
                if (pressed || button.Pushed)
                {
                    if (button.Pushed)
                    {
                        ControlPaint.DrawButton(graphics, button.Rectangle, ButtonState.Checked);
                    }
                    // Moves the image and text one pixel down and right so the button looks
                    // pressed in.
                    imageLeft++;
                    imageTop++;
                    textLeft++;
                    textTop++;
                }
                if (!button.Pushed && (hot || pressed))
                {
                    // Relies on the image list holding a second set of images 13 entries after the
                    // normal ones. Button images use indices 0 to 12, so index 4 shows image 17
                    // when hot or pressed.
                    image = ImageList.Images[button.ImageIndex + 13];
                }
                graphics.DrawImage(image, imageLeft, imageTop);
                bounds = button.Rectangle;
                graphics.DrawString(button.Text, Font, new SolidBrush(Parent.ForeColor), new Rectangle(textLeft, textTop, bounds.Width, Font.Height), format);
            }

            image.Dispose();
            format.Dispose();
        }

        public void SetTooltipsEnabled(bool enabled)
        {
            form.ႠႠ().Ⴍ.Ⴃ = enabled;
            ExitButton.Pushed = enabled;
            // Builds the tooltip from a fixed prefix, a value read from the form's object, and one
            // of two suffixes picked by the flag. The toolbar setup gives this button no tooltip
            // text of its own.
            ExitButton.ToolTipText = LocalizedStrings.Ⴗ(1447319256, 0) + Ⴓ.Ⴅ(form.ႠႠ().Ⴍ.ge) + (enabled ? KeyNames.Ⴜ(1170997256, 7) : ResourceLookupB.Ⴅ(986877333, 8));
            Refresh();
        }

        /// <summary>
        /// The order of Buttons sets both the layout and the order in which ButtonAt searches. Copy
        /// and Paste start disabled, and the button at image index 11 is a toggle button.
        /// </summary>
        private void InitializeComponent()
        {
            NewButton = new ToolBarButton();
            OpenButton = new ToolBarButton();
            SaveButton = new ToolBarButton();
            RefreshButton = new ToolBarButton();
            PrintButton = new ToolBarButton();
            CopyButton = new ToolBarButton();
            PasteButton = new ToolBarButton();
            ExportButton = new ToolBarButton();
            SettingsButton = new ToolBarButton();
            ZoomInButton = new ToolBarButton();
            ZoomOutButton = new ToolBarButton();
            ExitButton = new ToolBarButton();
            AboutButton = new ToolBarButton();
            ToolBarButton separator1 = new ToolBarButton();
            ToolBarButton separator2 = new ToolBarButton();
            ToolBarButton separator3 = new ToolBarButton();
            separator1.Style = ToolBarButtonStyle.Separator;
            separator2.Style = ToolBarButtonStyle.Separator;
            separator3.Style = ToolBarButtonStyle.Separator;

            Appearance = ToolBarAppearance.Flat;
            Buttons.AddRange(new ToolBarButton[]
            {
                NewButton,
                OpenButton,
                SaveButton,
                RefreshButton,
                PrintButton,
                separator1,
                CopyButton,
                PasteButton,
                separator2,
                ExportButton,
                SettingsButton,
                separator3,
                ZoomInButton,
                ZoomOutButton,
                ExitButton,
                AboutButton
            });
            Name = ConfigNames.Ⴓ(176507588, 4);
            ShowToolTips = true;
            Size = new Size(638, 60);
            TabIndex = 0;
            Wrappable = false;

            NewButton.ImageIndex = 0;
            NewButton.Text = LabelNames.Ⴅ(1326883635, 2);
            NewButton.ToolTipText = LocalizedStrings.Ⴗ(1447319181, 6);

            OpenButton.ImageIndex = 1;
            OpenButton.Text = MessagePrefix.ႠႣ(1262031855, 6);
            OpenButton.ToolTipText = ResourceLookupB.Ⴅ(986877334, 2);

            SaveButton.ImageIndex = 2;
            SaveButton.Text = ResourceLookupB.Ⴅ(986877200, 5);
            SaveButton.ToolTipText = MessagePrefix.ႠႣ(1262031603, 3);

            RefreshButton.ImageIndex = 3;
            RefreshButton.Text = MessageCaption.Ⴜ(369734839, 8);
            RefreshButton.ToolTipText = SoundPlayer.DecodeString(1705262821, 2);

            PrintButton.ImageIndex = 4;
            PrintButton.Text = LocalizedStrings.Ⴗ(1447319198, 6);
            PrintButton.ToolTipText = MessageCaption.Ⴜ(369734826, 6);

            CopyButton.Enabled = false;
            CopyButton.ImageIndex = 5;
            CopyButton.Text = MessageCaption.Ⴜ(369734812, 6);
            CopyButton.ToolTipText = SoundPlayer.DecodeString(1705262725, 4);

            PasteButton.Enabled = false;
            PasteButton.ImageIndex = 6;
            PasteButton.Text = SoundPlayer.DecodeString(1705262679, 1);
            PasteButton.ToolTipText = MessagePrefix.ႠႣ(1262031369, 4);

            ExportButton.ImageIndex = 7;
            ExportButton.Text = MessagePrefix.ႠႣ(1262033440, 0);
            ExportButton.ToolTipText = SoundPlayer.DecodeString(1705262682, 0);

            SettingsButton.ImageIndex = 8;
            SettingsButton.Text = LocalizedStrings.Ⴗ(1447319205, 1);
            SettingsButton.ToolTipText = MessageCaption.Ⴜ(369734799, 3);

            ZoomInButton.ImageIndex = 9;
            ZoomInButton.Text = DialogRunner.ႨႥ(727972017, 5);
            ZoomInButton.ToolTipText = KeyNames.Ⴜ(1170997253, 2);

            ZoomOutButton.ImageIndex = 10;
            ZoomOutButton.Text = LocalizedStrings.Ⴗ(1447319218, 8);
            ZoomOutButton.ToolTipText = MessageCaption.Ⴜ(369735518, 2);

            ExitButton.ImageIndex = 11;
            ExitButton.Style = ToolBarButtonStyle.ToggleButton;
            ExitButton.Text = MessageCaption.Ⴜ(369736889, 7);

            AboutButton.ImageIndex = 12;
            AboutButton.Text = MessageCaption.Ⴜ(369735485, 0);
            AboutButton.ToolTipText = SoundPlayer.DecodeString(1705262597, 8);
        }

        internal static void StopTimer(Timer timer, int key1, int key2)
        {
            timer.Stop();
        }

        /// <summary>
        /// Sends size bytes from the start of buffer and returns the byte count that Socket.Send
        /// reports.
        /// </summary>
        internal static int SendData(Socket socket, byte[] buffer, int size, SocketFlags flags, int key1, int key2)
        {
            return socket.Send(buffer, size, flags);
        }

        internal static ImageList GetImageList(ToolBar toolBar, int key1, int key2)
        {
            return toolBar.ImageList;
        }
    }
}
