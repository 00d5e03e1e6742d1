/*
 * A Windows Forms toolbar that paints its own flat buttons, lighting up the button under the mouse
 * and shifting the one being pressed. The constructor builds the buttons, switches on user
 * painting with double buffering, and wires the mouse handlers. Those handlers find a button by
 * its x coordinate, keep it in the hot or pressed field, and call Refresh, so OnPaint redraws each
 * button through DrawButton in its current state. SetTooltipState keeps the toggle button in step
 * with a flag on the owner's model. The static helpers at the end pass calls straight on to
 * Control, Graphics and Marshal members.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.Settings
{
    public class MainToolBar : ToolBar
    {
        /// <summary>
        /// Assigned in InitializeButtons, where the order in Buttons sets their left-to-right place
        /// and their ImageIndex (0 to 12), not the number in the field name.
        /// </summary>
        public ToolBarButton FirstButton;
        public ToolBarButton SecondButton;
        public ToolBarButton ThirdButton;
        public ToolBarButton FourthButton;
        public ToolBarButton FifthButton;
        public ToolBarButton SixthButton;
        public ToolBarButton SeventhButton;
        public ToolBarButton EighthButton;
        public ToolBarButton NinthButton;
        public ToolBarButton TenthButton;
        public ToolBarButton EleventhButton;
        public ToolBarButton TwelfthButton;
        public ToolBarButton ThirteenthButton;
        /// <summary>
        /// Reached only by SetTooltipState, to get at the owner's model.
        /// </summary>
        private MainForm2 mainForm;
        /// <summary>
        /// The button under the cursor, or null when the cursor is over a gap or outside the
        /// control.
        /// </summary>
        private ToolBarButton hotButton;
        /// <summary>
        /// Set on mouse down and cleared on mouse up or leave; when drawing, it wins over
        /// hotButton.
        /// </summary>
        private ToolBarButton pressedButton;

        public MainToolBar(MainForm2 owner)
        {
            this.mainForm = owner;
            // The list is shared with the owner, and DrawButton reads highlight images 13 places
            // after each normal one, so it must hold at least 26 images (12 + 13 = 25 is the
            // highest index).
            this.ImageList = owner.IconImageList;
            this.Font = new Font(EditorForm.GetText(1575954003, 3), 7f);
            this.InitializeButtons();
            // UserPaint hands all drawing to OnPaint below; the other two styles draw into a
            // buffer and cut flicker from the frequent Refresh calls.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // Mouse movement updates the hot button and mouse down updates the pressed button.
            this.MouseMove += new MouseEventHandler(this.HandleMouseMove);
            this.MouseDown += new MouseEventHandler(this.HandleMouseDown);
            this.MouseUp += new MouseEventHandler(this.HandleMouseUp);
            this.MouseLeave += new EventHandler(this.HandleMouseLeave);
        }

        /// <summary>
        /// Clears both states so that no button stays lit after the cursor has left.
        /// </summary>
        protected void HandleMouseLeave(Object sender, EventArgs e)
        {
            this.pressedButton = null;
            this.hotButton = null;
            this.Refresh();
        }

        /// <summary>
        /// Only the pressed state is cleared, so the button still under the cursor goes back to its
        /// hover look.
        /// </summary>
        protected void HandleMouseUp(Object sender, MouseEventArgs e)
        {
            this.pressedButton = null;
            this.Refresh();
        }

        protected void HandleMouseMove(Object sender, MouseEventArgs e)
        {
            ToolBarButton button = HitTestButton(e.X);
            // Repaints only when the hovered button changes, not on every move inside the same
            // button.
            if (button == this.hotButton)
            {
                return;
            }
            this.hotButton = button;
            this.Refresh();
        }

        protected void HandleMouseDown(Object sender, MouseEventArgs e)
        {
            // Pressing over a gap returns null, which clears any earlier pressed button.
            ToolBarButton button = HitTestButton(e.X);
            if (button == this.pressedButton)
            {
                return;
            }
            this.pressedButton = button;
            this.Refresh();
        }

        /// <summary>
        /// Tests only x, which works because Wrappable is false and keeps all buttons in one row.
        /// Both edges count, so on a shared border the earlier button wins: with A at X=0, Width=40
        /// and B at X=40, x=40 returns A. Separators can match too.
        /// </summary>
        public ToolBarButton HitTestButton(int x)
        {
            foreach (ToolBarButton button in this.Buttons)
            {
                Rectangle bounds = button.Rectangle;
                if (bounds.X <= x && bounds.X + bounds.Width >= x)
                {
                    return button;
                }
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Pressed is checked before hot, so a hovered button that is also pressed is drawn
            // pressed.
            foreach (ToolBarButton button in this.Buttons)
            {
                if (this.pressedButton == button)
                {
                    this.DrawButton(e.Graphics, button, false, true);
                }
                else if (this.hotButton == button)
                {
                    this.DrawButton(e.Graphics, button, true, false);
                }
                else
                {
                    this.DrawButton(e.Graphics, button, false, false);
                }
            }
        }

        protected void DrawButton(Graphics graphics, ToolBarButton button, bool hot, bool pressed)
        {
            // Separators get a thin vertical line and ignore hot and pressed states.
            if (button.Style == ToolBarButtonStyle.Separator)
            {
                // Centres a 2-pixel line: X=100 and Width=8 give lineX = 100 + 3 = 103.
                int lineX = button.Rectangle.X + (button.Rectangle.Width - 2) / 2;
                int lineTop = button.Rectangle.Y + 2;
                int lineBottom = button.Rectangle.Height - 2;
                graphics.DrawLine(MessageDialog.GetSeparatorPen(961, 990), lineX, lineTop, lineX, lineBottom);
                return;
            }

            Image image = this.ImageList.Images[button.ImageIndex];
            // Centres the image across the button: X=50, Width=60 and a 32-pixel image give imageX
            // = 50 + 14 = 64. The image row at y=3 and the text row at y=47 fit the 60-pixel
            // height set in InitializeButtons.
            int imageX = button.Rectangle.X + (button.Rectangle.Width - image.Width) / 2;
            int imageY = 3;
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;

            if (button.Enabled)
            {
                int textX = button.Rectangle.X;
                int textY = 47;
                // A press, or a toggle held down, moves the image and text one pixel right and
                // down. Only the held toggle also gets the checked frame.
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

                // Hover or press swaps in the highlight image 13 places on (ImageIndex 4 uses 17),
                // but not for a toggle that is held down.
                if (!button.Pushed && (hot || pressed))
                {
                    image = this.ImageList.Images[button.ImageIndex + 13];
                }

                graphics.DrawImage(image, imageX, imageY);
                // The text uses the parent's ForeColor, so the toolbar needs a parent when it
                // paints. The text box is as tall as the font and the text is centred in it
                // vertically.
                graphics.DrawString(button.Text, this.Font, new SolidBrush(this.Parent.ForeColor), new Rectangle(textX, textY, button.Rectangle.Width, this.Font.Height), format);
            }
            else
            {
                // Disabled buttons get a greyed image and text and never show hover or press, so
                // EleventhButton and TwelfthButton stay plain while disabled.
                ControlPaint.DrawImageDisabled(graphics, this.ImageList.Images[button.ImageIndex], imageX, imageY, this.Parent.BackColor);
                ControlPaint.DrawStringDisabled(graphics, button.Text, this.Font, Color.White, new Rectangle(button.Rectangle.X, 47, button.Rectangle.Width, this.Font.Height), format);
            }

            image.Dispose();
            format.Dispose();
        }

        /// <summary>
        /// Copies state to the AutoStart flag on the owner's model label and to the toggle's
        /// Pushed. It rebuilds the tooltip from a prefix, the label's mode description and a suffix
        /// chosen by state, then repaints because Pushed changes how the button is drawn.
        /// </summary>
        public void SetTooltipState(bool state)
        {
            this.mainForm.GetAppModel().TitleLabel.AutoStart = state;
            this.ThirteenthButton.Pushed = state;
            this.ThirteenthButton.ToolTipText = IconHelper.DecodeStringB(604082852, 3) + SettingsStore2.DescribeMode(this.mainForm.GetAppModel().TitleLabel.Mode) + (state ? FlatStyler.DecodeString(1343917693, 4) : MessageDialog.DecryptString(299653270, 6));
            this.Refresh();
        }

        /// <summary>
        /// Creates the 13 buttons and three separators. The array order below sets their layout and
        /// hit-test order.
        /// </summary>
        private void InitializeButtons()
        {
            ToolBarButton separator1;
            ToolBarButton separator2;
            ToolBarButton separator3;

            this.FirstButton = new System.Windows.Forms.ToolBarButton();
            this.SecondButton = new System.Windows.Forms.ToolBarButton();
            this.ThirdButton = new System.Windows.Forms.ToolBarButton();
            this.TenthButton = new System.Windows.Forms.ToolBarButton();
            this.FourthButton = new System.Windows.Forms.ToolBarButton();
            this.EleventhButton = new System.Windows.Forms.ToolBarButton();
            this.TwelfthButton = new System.Windows.Forms.ToolBarButton();
            this.FifthButton = new System.Windows.Forms.ToolBarButton();
            this.SixthButton = new System.Windows.Forms.ToolBarButton();
            this.SeventhButton = new System.Windows.Forms.ToolBarButton();
            this.EighthButton = new System.Windows.Forms.ToolBarButton();
            this.ThirteenthButton = new System.Windows.Forms.ToolBarButton();
            this.NinthButton = new System.Windows.Forms.ToolBarButton();
            separator1 = new System.Windows.Forms.ToolBarButton();
            separator2 = new System.Windows.Forms.ToolBarButton();
            separator3 = new System.Windows.Forms.ToolBarButton();
            separator1.Style = ToolBarButtonStyle.Separator;
            separator2.Style = ToolBarButtonStyle.Separator;
            separator3.Style = ToolBarButtonStyle.Separator;

            this.Appearance = ToolBarAppearance.Flat;
            // Separators split the row into four groups, and the ImageIndex values below rise in
            // this same order.
            this.Buttons.AddRange(new ToolBarButton[]
            {
                this.FirstButton,
                this.SecondButton,
                this.ThirdButton,
                this.TenthButton,
                this.FourthButton,
                separator1,
                this.EleventhButton,
                this.TwelfthButton,
                separator2,
                this.FifthButton,
                this.SixthButton,
                separator3,
                this.SeventhButton,
                this.EighthButton,
                this.ThirteenthButton,
                this.NinthButton
            });
            this.Name = MenuController.GetPooledString(1057607777, 7);
            this.ShowToolTips = true;
            this.Size = new Size(638, 60);
            this.TabIndex = 0;
            // Keeps one row of buttons, which the x-only HitTestButton relies on.
            this.Wrappable = false;

            this.FirstButton.ImageIndex = 0;
            this.FirstButton.Text = MessageDialog.DecryptString(299653252, 3);
            this.FirstButton.ToolTipText = IconHelper.DecodeStringB(604082547, 1);

            this.SecondButton.ImageIndex = 1;
            this.SecondButton.Text = EditorForm.GetText(1575953995, 3);
            this.SecondButton.ToolTipText = MessageDialog.DecryptString(299653249, 0);

            this.ThirdButton.ImageIndex = 2;
            this.ThirdButton.Text = FontHelper.ColumnWidthSetter.GetString(703790036, 5);
            this.ThirdButton.ToolTipText = EditorForm.GetText(1575953984, 1);

            this.TenthButton.ImageIndex = 3;
            this.TenthButton.Text = IconHelper.DecodeStringA(523396794, 6);
            this.TenthButton.ToolTipText = FontHelper.ColumnWidthSetter.GetString(703789993, 0);

            this.FourthButton.ImageIndex = 4;
            this.FourthButton.Text = IconHelper.DecodeStringB(604082532, 3);
            this.FourthButton.ToolTipText = IconHelper.DecodeStringA(523396737, 0);

            // EleventhButton and TwelfthButton start disabled, so they are drawn greyed.
            this.EleventhButton.Enabled = false;
            this.EleventhButton.ImageIndex = 5;
            this.EleventhButton.Text = IconHelper.DecodeStringA(523396759, 8);
            this.EleventhButton.ToolTipText = FontHelper.ColumnWidthSetter.GetString(703789967, 0);

            this.TwelfthButton.Enabled = false;
            this.TwelfthButton.ImageIndex = 6;
            this.TwelfthButton.Text = FontHelper.ColumnWidthSetter.GetString(703789144, 0);
            this.TwelfthButton.ToolTipText = EditorForm.GetText(1575953944, 6);

            this.FifthButton.ImageIndex = 7;
            this.FifthButton.Text = IconHelper.DecodeStringA(523396961, 0);
            this.FifthButton.ToolTipText = FontHelper.ColumnWidthSetter.GetString(703789137, 5);

            this.SixthButton.ImageIndex = 8;
            this.SixthButton.Text = IconHelper.DecodeStringB(604082449, 2);
            this.SixthButton.ToolTipText = IconHelper.DecodeStringA(523396962, 8);

            this.SeventhButton.ImageIndex = 9;
            this.SeventhButton.Text = CategoryController.DecodeString(1952354656, 7);
            this.SeventhButton.ToolTipText = FlatStyler.DecodeString(1343917685, 4);

            this.EighthButton.ImageIndex = 10;
            this.EighthButton.Text = IconHelper.DecodeStringB(604082433, 4);
            this.EighthButton.ToolTipText = IconHelper.DecodeStringA(523396957, 7);

            this.ThirteenthButton.ImageIndex = 11;
            // The only toggle button. It gets no tooltip here; SetTooltipState sets both its
            // tooltip and its Pushed state.
            this.ThirteenthButton.Style = ToolBarButtonStyle.ToggleButton;
            this.ThirteenthButton.Text = MenuController.GetPooledString(1057607789, 5);

            this.NinthButton.ImageIndex = 12;
            this.NinthButton.Text = IconHelper.DecodeStringA(523396923, 0);
            this.NinthButton.ToolTipText = FontHelper.ColumnWidthSetter.GetString(703789057, 2);
        }

        /// <summary>
        /// Returns the event's X coordinate, the same value the mouse handlers read directly.
        /// </summary>
        internal static int MouseXOf(MouseEventArgs e, int key1, int key2)
        {
            return e.X;
        }

        /// <summary>
        /// Adds the handler to the control's Click event.
        /// </summary>
        internal static void AddClickHandler(Control control, EventHandler handler, int key1, int key2)
        {
            control.Click += handler;
        }

        internal static void SetButtonTag(Control control, object tag, int key1, int key2)
        {
            control.Tag = tag;
        }

        /// <summary>
        /// Marshal.PtrToStructure copies the unmanaged memory at pointer into a new boxed instance
        /// of structureType, so pointer must refer to memory laid out as that type.
        /// </summary>
        internal static object ReadStructure(IntPtr pointer, Type structureType, int key1, int key2)
        {
            return Marshal.PtrToStructure(pointer, structureType);
        }

        internal static SizeF MeasureText(Graphics graphics, string text, Font font, int width, int key1, int key2)
        {
            // The width is the largest layout width, so long text wraps and the returned height
            // grows.
            return graphics.MeasureString(text, font, width);
        }
    }
}
