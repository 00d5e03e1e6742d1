/*
 * A flat toolbar that draws all of its own buttons. The mouse handlers track which button is under
 * the pointer (hot) and which was pressed, then call Refresh. OnPaint then has DrawButton draw
 * each button in that state. Hit-testing looks only at the X coordinate. Images come from the
 * ImageList, and each button's hover/press image sits 13 slots after its normal one.
 * ApplyDisplayMode keeps the toggle button in step with the app's preview setting. The static
 * helpers at the end each set or read a single property and ignore both int arguments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace App.FileLists
{
	public class ActionToolBar : ToolBar
	{
		public System.Windows.Forms.ToolBarButton FirstButton;
		public System.Windows.Forms.ToolBarButton SecondButton;
		public System.Windows.Forms.ToolBarButton ThirdButton;
		public System.Windows.Forms.ToolBarButton FourthButton;
		public System.Windows.Forms.ToolBarButton FifthButton;
		public System.Windows.Forms.ToolBarButton SixthButton;
		public System.Windows.Forms.ToolBarButton SeventhButton;
		public System.Windows.Forms.ToolBarButton EighthButton;
		public System.Windows.Forms.ToolBarButton NinthButton;
		public System.Windows.Forms.ToolBarButton TenthButton;
		public System.Windows.Forms.ToolBarButton EleventhButton;
		public System.Windows.Forms.ToolBarButton TwelfthButton;
		public System.Windows.Forms.ToolBarButton ThirteenthButton;
		private MainApp app;
		private System.Windows.Forms.ToolBarButton hotButton;
		private System.Windows.Forms.ToolBarButton pressedButton;
		public ActionToolBar(MainApp app)
		{
			this.app = app;
			BackColor = app.ToolBarBackColor;
			Font = new Font("Tahoma", ((float)(7)));
			this.InitializeComponent();
			// With UserPaint on, OnPaint does all the drawing. Double buffering and painting in
			// WM_PAINT cut flicker from the frequent Refresh calls.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.MouseMove += new MouseEventHandler(this.HandleMouseMove);
			this.MouseDown += new MouseEventHandler(this.HandleMouseDown);
			this.MouseUp += new MouseEventHandler(this.HandleMouseUp);
			this.MouseLeave += new EventHandler(this.HandleMouseLeave);
		}
		protected void HandleMouseLeave(object sender, EventArgs e)
		{
			// Both states are cleared, so no button stays highlighted once the pointer is outside
			// the toolbar.
			this.pressedButton = null;
			this.hotButton = null;
			this.Refresh();
		}
		protected void HandleMouseUp(object sender, MouseEventArgs e)
		{
			// The hot state is kept, so after release the button under the pointer returns to its
			// hover look.
			this.pressedButton = null;
			this.Refresh();
		}
		protected void HandleMouseMove(object sender, MouseEventArgs e)
		{
			System.Windows.Forms.ToolBarButton button = this.GetButtonAt(e.X);
			// Repaints only when the hot button changes, not on every mouse move.
			if (button != this.hotButton)
			{
				this.hotButton = button;
				this.Refresh();
			}
		}
		protected void HandleMouseDown(object sender, MouseEventArgs e)
		{
			System.Windows.Forms.ToolBarButton button = this.GetButtonAt(e.X);
			// Pressing over a separator is stored like any button, and pressing past the last
			// button gives null.
			if (button != this.pressedButton)
			{
				this.pressedButton = button;
				this.Refresh();
			}
		}
		public System.Windows.Forms.ToolBarButton GetButtonAt(int x)
		{
			foreach (System.Windows.Forms.ToolBarButton button in Buttons)
			{
				// Both edges are inclusive, so a shared border hits the earlier button. With one
				// button at X=0, width 40, and the next at X=40, x=40 returns the first.
				if (button.Rectangle.X <= x && button.Rectangle.X + button.Rectangle.Width >= x)
				{
					return button;
				}
			}
			return null;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
            foreach (System.Windows.Forms.ToolBarButton button in Buttons)
            {
                // The pressed look wins over the hover look for the same button.
                if (this.pressedButton == button)
                {
                    this.DrawButton(e.Graphics, button, false, true);
                }
                else
                {
                    if (this.hotButton == button)
                    {
                        this.DrawButton(e.Graphics, button, true, false);
                    }
                    else
                    {
                        this.DrawButton(e.Graphics, button, false, false);
                    }
                }
            }
		}
		protected void DrawButton(Graphics graphics, System.Windows.Forms.ToolBarButton button, bool hot, bool pressed)
		{
			Rectangle bounds;
			int lineX;
			int lineTop;
			int lineBottom;
			Image image;
			int imageX;
			int imageY;
			StringFormat format;
			int textX;
			int textY;
			bounds = button.Rectangle;
			if (button.Style == System.Windows.Forms.ToolBarButtonStyle.Separator)
			{
				// Centres a line about 2 pixels wide. For X=100 and width 8, lineX = 100 + 3 =
				// 103.
				lineX = bounds.X + (bounds.Width - 2) / 2;
				lineTop = bounds.Y + 2;
				lineBottom = bounds.Bottom - 2;
				graphics.DrawLine(ResourceStrings.GetSeparatorPen(), lineX, lineTop, lineX, lineBottom);
				return;
			}
			image = this.ImageList.Images[button.ImageIndex];
			// The image is centred horizontally and sits 3 pixels from the top. The text is drawn
			// at the fixed row 47.
			imageX = bounds.X + (bounds.Width - image.Width) / 2;
			imageY = 3;
			format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			// A disabled button gets a greyed image and string on the parent's back colour, and
			// hot or pressed state is ignored.
			if (!button.Enabled)
			{
				ControlPaint.DrawImageDisabled(graphics, this.ImageList.Images[button.ImageIndex], imageX, imageY, Parent.BackColor);
				ControlPaint.DrawStringDisabled(graphics, button.Text, this.Font, Color.White, new Rectangle(bounds.X, 47, bounds.Width, this.Font.Height), format);
			}
			else
			{
				textX = bounds.X;
				textY = 47;
				// A pressed or toggled-on button shifts its image and text 1 pixel right and down
				// to look sunken. Only a toggled-on (Pushed) button also gets the checked frame.
				if (pressed || button.Pushed)
				{
					if (button.Pushed)
					{
						ControlPaint.DrawButton(graphics, bounds, ButtonState.Checked);
					}
					imageX++;
					imageY++;
					textX++;
					textY++;
				}
				if (!button.Pushed && (hot || pressed))
				{
					// The 13 non-separator buttons use images 0–12, so the alternate image is
					// ImageIndex + 13. For example, index 4 becomes 17. A Pushed button keeps its
					// normal image.
					image = this.ImageList.Images[button.ImageIndex + 13];
				}
				graphics.DrawImage(image, imageX, imageY);
				graphics.DrawString(button.Text, this.Font, new SolidBrush(Parent.ForeColor), new Rectangle(textX, textY, bounds.Width, this.Font.Height), format);
			}
			image.Dispose();
			format.Dispose();
		}
		/// <summary>
		/// The preview setting, the button's Pushed state and its tooltip change together. The
		/// tooltip names the configured key and offers the opposite action.
		/// </summary>
		public void ApplyDisplayMode(bool show)
		{
			if (show)
			{
				this.app.GetSettings().Preview.Visible = true;
				this.ThirteenthButton.Pushed = true;
				this.ThirteenthButton.ToolTipText = "Hide Preview" + " (" + KeyNames.GetName(this.app.GetSettings().Preview.Key) + ")";

			}
			else
			{
				this.app.GetSettings().Preview.Visible = false;
				this.ThirteenthButton.Pushed = false;
				this.ThirteenthButton.ToolTipText = "Preview".ToString() + " (" + KeyNames.GetName(this.app.GetSettings().Preview.Key) + ")";
			}
			this.Refresh();
		}
		/// <summary>
		/// The Buttons order, not the field names, sets the left-to-right layout and GetButtonAt's
		/// search order. ImageIndex values follow that order and skip the separators.
		/// </summary>
		private void InitializeComponent()
		{
			this.FirstButton = new System.Windows.Forms.ToolBarButton();
			this.SecondButton = new System.Windows.Forms.ToolBarButton();
			this.ThirdButton = new System.Windows.Forms.ToolBarButton();
			this.TenthButton = new System.Windows.Forms.ToolBarButton();
			this.FourthButton = new System.Windows.Forms.ToolBarButton();
			System.Windows.Forms.ToolBarButton firstSeparator = new System.Windows.Forms.ToolBarButton();
			this.EleventhButton = new System.Windows.Forms.ToolBarButton();
			this.TwelfthButton = new System.Windows.Forms.ToolBarButton();
			System.Windows.Forms.ToolBarButton secondSeparator = new System.Windows.Forms.ToolBarButton();
			this.FifthButton = new System.Windows.Forms.ToolBarButton();
			this.SixthButton = new System.Windows.Forms.ToolBarButton();
			System.Windows.Forms.ToolBarButton thirdSeparator = new System.Windows.Forms.ToolBarButton();
			this.SeventhButton = new System.Windows.Forms.ToolBarButton();
			this.EighthButton = new System.Windows.Forms.ToolBarButton();
			this.ThirteenthButton = new System.Windows.Forms.ToolBarButton();
			this.NinthButton = new System.Windows.Forms.ToolBarButton();
			firstSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			secondSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			thirdSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] { this.FirstButton, this.SecondButton, this.ThirdButton, this.TenthButton, this.FourthButton, firstSeparator, this.EleventhButton, this.TwelfthButton, secondSeparator, this.FifthButton, this.SixthButton, thirdSeparator, this.SeventhButton, this.EighthButton, this.ThirteenthButton, this.NinthButton });
			this.Name = "actionToolBar";
			this.ShowToolTips = true;
			this.Size = new System.Drawing.Size(638, 60);
			this.TabIndex = 0;
			this.Wrappable = false;
			this.FirstButton.ImageIndex = 0;
			this.FirstButton.Text = "Deselect";
			this.FirstButton.ToolTipText = "Deselect (N)";
			this.SecondButton.ImageIndex = 1;
			this.SecondButton.Text = "Zoom+";
			this.SecondButton.ToolTipText = "Zoom+";
			this.ThirdButton.ImageIndex = 2;
			this.ThirdButton.Text = "Java Configure";
			this.ThirdButton.ToolTipText = "Java Configure (T)";
			this.TenthButton.ImageIndex = 3;
			this.TenthButton.Text = "Clear Log";
			this.TenthButton.ToolTipText = "Clear Browser (LOG)";
			this.FourthButton.ImageIndex = 4;
			this.FourthButton.Text = "ConvCopy";
			this.FourthButton.ToolTipText = "Convert and copy to clipboard (O)";
			this.EleventhButton.Enabled = false;
			this.EleventhButton.ImageIndex = 5;
			this.EleventhButton.Text = "Zoom-";
			this.EleventhButton.ToolTipText = "Zoom-";
			this.TwelfthButton.Enabled = false;
			this.TwelfthButton.ImageIndex = 6;
			this.TwelfthButton.Text = "Clear";
			this.TwelfthButton.ToolTipText = "Clear Log";
			this.FifthButton.ImageIndex = 7;
			this.FifthButton.Text = "Undo";
			this.FifthButton.ToolTipText = "DIM Undo (U)";
			this.SixthButton.ImageIndex = 8;
			this.SixthButton.Text = "Check";
			this.SixthButton.ToolTipText = "Check SMP (C)";
			this.SeventhButton.ImageIndex = 9;
			this.SeventhButton.Text = "Java";
			this.SeventhButton.ToolTipText = "View In Java (V)";
			this.EighthButton.ImageIndex = 10;
			this.EighthButton.Text = "Submit";
			this.EighthButton.ToolTipText = "Submit (L)";
			this.ThirteenthButton.ImageIndex = 11;
			this.ThirteenthButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.ThirteenthButton.Text = "Preview";
			this.NinthButton.ImageIndex = 12;
			this.NinthButton.Text = "Help";
			this.NinthButton.ToolTipText = "Help (F6)";
		}
		/// <summary>
		/// Each helper forwards to one property or method of its first argument and never reads
		/// first or second.
		/// </summary>
		internal static System.Windows.Forms.Menu.MenuItemCollection GetMenuItems(System.Windows.Forms.Menu menu, int first, int second)
		{
			return menu.MenuItems;
		}
		internal static void SetLabelTabStop(System.Windows.Forms.Label label, bool value, int first, int second)
		{
			label.TabStop = value;
		}
		internal static void SetTreeHideSelection(System.Windows.Forms.TreeView tree, bool value, int first, int second)
		{
			tree.HideSelection = value;
		}
		internal static void SelectAllText(System.Windows.Forms.TextBoxBase textBox, int first, int second)
		{
			textBox.SelectAll();
		}
		internal static string GetPassword(System.Net.NetworkCredential credential, int first, int second)
		{
			return credential.Password;
		}
		internal static void SetControlTag(System.Windows.Forms.Control control, object value, int first, int second)
		{
			control.Tag = value;
		}
		internal static void SetMenuItemChecked(System.Windows.Forms.MenuItem item, bool value, int first, int second)
		{
			item.Checked = value;
		}
		internal static System.Windows.Forms.ScrollableControl.DockPaddingEdges GetDockPadding(System.Windows.Forms.ScrollableControl control, int first, int second)
		{
			return control.DockPadding;
		}
		internal static void SetReferer(System.Net.HttpWebRequest request, string value, int first, int second)
		{
			request.Referer = value;
		}
		internal static void SetWindowStyle(System.Diagnostics.ProcessStartInfo startInfo, System.Diagnostics.ProcessWindowStyle value, int first, int second)
		{
			startInfo.WindowStyle = value;
		}
	}
}
