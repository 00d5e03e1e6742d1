/*
 * Owner-drawn flat toolbar. Mouse handlers record which button is hovered or pressed and trigger a
 * repaint, and OnPaint then draws every button through DrawButton based on those two fields. Hit
 * testing goes through ButtonAt and uses the horizontal position only. SetActive writes the active
 * flag into the shared application options, mirrors it on the toggle button and rebuilds that
 * button's tooltip from the options interval.
 */
using System;
using System.Net;
using System.Drawing;
using System.Collections;

namespace App.FileChecklist
{
	public class MenuToolBar : System.Windows.Forms.ToolBar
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
		private AppContext appContext;
		/// <summary>
		/// Button under the pointer, or null when the pointer is over no button or has left the
		/// control.
		/// </summary>
		private System.Windows.Forms.ToolBarButton hotButton;
		/// <summary>
		/// Button under the last mouse press; cleared on mouse up and on mouse leave.
		/// </summary>
		private System.Windows.Forms.ToolBarButton pressedButton;

		public MenuToolBar(AppContext context)
		{
			appContext = context;

			ControlLayout.SetImageList(this, context.ImageList, 980, 901);

			ControlFontLayout.SetFont(this, new System.Drawing.Font(KeyLookup.GetString(1428567291, 2), 7.0f), 197, 139);
			this.InitializeComponent();

			// With user painting, painting confined to WM_PAINT and double buffering, OnPaint
			// draws every button itself without flicker.
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			MouseEventBinder.AddMouseMove(this, new System.Windows.Forms.MouseEventHandler(this.HandleMouseMove), 66, 53);
			RectangleFactory.AddMouseDown(this, new System.Windows.Forms.MouseEventHandler(this.HandleMouseDown), 1000, 964);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HandleMouseUp);
			this.MouseLeave += new EventHandler(this.HandleMouseLeave);
		}

		protected void HandleMouseLeave(object sender, System.EventArgs e)
		{
			// Both states are cleared so that no button stays highlighted once the pointer leaves
			// the toolbar.
			this.pressedButton = null;
			this.hotButton = null;
			ContentLengthWriter.RefreshControl(this, 45, 120);
		}

		protected void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only the pressed state is cleared, because the pointer is still over the hot button.
			this.pressedButton = null;
			ContentLengthWriter.RefreshControl(this, 531, 582);
		}

		protected void HandleMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Windows.Forms.ToolBarButton button;
			button = this.ButtonAt(RegistrySettings.GetMouseX(e, 857, 864));

			// The control repaints only when the hovered button changes, so moving within one
			// button, or across empty space from null to null, causes no redraw.
			if (button == hotButton)
			{
				return;
			}

			hotButton = button;
			this.Refresh();
		}

		protected void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Windows.Forms.ToolBarButton button;
			button = this.ButtonAt(RegistrySettings.GetMouseX(e, 314, 259));

			// A repeated press on the same button skips the repaint.
			if (button == pressedButton)
			{
				return;
			}

			pressedButton = button;
			this.Refresh();
		}

		/// <summary>
		/// Returns the first button whose rectangle spans x, inclusive at both edges, and ignores
		/// y. For example, X=10 with Width=40 matches any x from 10 to 50. Separators can match,
		/// and null is returned past the last button.
		/// </summary>
		public System.Windows.Forms.ToolBarButton ButtonAt(int x)
		{
			System.Drawing.Rectangle bounds;

			foreach (System.Windows.Forms.ToolBarButton button in this.Buttons)
			{
				bounds = GetButtonRectangle(button, 560, 569);

				if (bounds.X <= x)
				{
					if (bounds.X + bounds.Width >= x)
					{
						return button;
					}
				}
			}

			return null;
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			foreach (System.Windows.Forms.ToolBarButton button in this.Buttons)
			{
				// Pressed takes precedence over hot when the pointer is held down on the hovered
				// button.
				if (pressedButton == button)
				{
					this.DrawButton(e.Graphics, button, false, true);
				}
				else if (hotButton == button)
				{
					this.DrawButton(e.Graphics, button, true, false);
				}
				else
				{
					this.DrawButton(e.Graphics, button, false, false);
				}
			}
		}

		protected void DrawButton(System.Drawing.Graphics graphics, System.Windows.Forms.ToolBarButton button, bool hot, bool pressed)
		{
			int lineX;
			int lineTop;
			int lineBottom;
			System.Drawing.Image image;
			int imageX;
			int imageY;
			System.Drawing.StringFormat format;
			int textX;
			int textY;
			System.Drawing.Rectangle bounds;

			// A separator is drawn as a light gray vertical line centred in its rectangle, with
			// the top 2 pixels inset. For example, X=100 and Width=8 give lineX=103.
			if (button.Style == System.Windows.Forms.ToolBarButtonStyle.Separator)
			{
				bounds = GetButtonRectangle(button, 265, 256);
				lineX = bounds.X + (bounds.Width - 2) / 2;

				bounds = GetButtonRectangle(button, 745, 736);
				lineTop = bounds.Y + 2;

				bounds = GetButtonRectangle(button, 149, 156);
				lineBottom = bounds.Height - 2;

				GraphicsDrawer.DrawLine(graphics, WindowsHelper.FileAssociation.GetLightGrayPen(242, 154), lineX, lineTop, lineX, lineBottom, 399, 446);
				return;
			}

			image = base.ImageList.Images[button.ImageIndex];

			bounds = GetButtonRectangle(button, 12, 5);
			// The image is centred horizontally with a fixed top of 3. For example, X=0, Width=60
			// and an image 32 wide give imageX=14.
			imageX = bounds.X + (bounds.Width - image.Width) / 2;
			imageY = 3;

			format = new System.Drawing.StringFormat();
			format.Alignment = System.Drawing.StringAlignment.Center;

			if (button.Enabled == true)
			{
				bounds = GetButtonRectangle(button, 242, 251);
				textX = bounds.X;
				// The text sits at a fixed y of 47, below the image, and the centre-aligned format
				// centres it across the button width.
				textY = 47;

				// Pressed or pushed buttons shift the image and text one pixel right and down.
				// Only pushed buttons also get a checked button frame.
				if (pressed == true || button.Pushed == true)
				{
					if (button.Pushed == true)
					{
						ButtonPainter.DrawButton(graphics, GetButtonRectangle(button, 687, 678), System.Windows.Forms.ButtonState.Checked, 890, 775);
					}

					imageX++;
					imageY++;
					textX++;
					textY++;
				}

				// Unpushed buttons that are hot or pressed use the image 13 slots after their
				// normal one, so index 2 becomes 15. The image list must hold these variants.
				if (button.Pushed == false && (hot == true || pressed == true))
				{
					image = base.ImageList.Images[button.ImageIndex + 13];
				}

				graphics.DrawImage(image, imageX, imageY);
				graphics.DrawString(button.Text, this.Font, new System.Drawing.SolidBrush(base.Parent.ForeColor), new System.Drawing.Rectangle(textX, textY, button.Rectangle.Width, this.Font.Height), format);
			}
			else
			{
				// Disabled buttons draw a grayed image against the parent back color and
				// disabled-style text at the same y of 47.
				System.Windows.Forms.ControlPaint.DrawImageDisabled(graphics, base.ImageList.Images[button.ImageIndex], imageX, imageY, base.Parent.BackColor);
				System.Windows.Forms.ControlPaint.DrawStringDisabled(graphics, button.Text, this.Font, System.Drawing.Color.White, new System.Drawing.Rectangle(button.Rectangle.X, 47, button.Rectangle.Width, this.Font.Height), format);
			}

			image.Dispose();
			format.Dispose();
		}

		/// <summary>
		/// The flag is stored in the shared options before the tooltip is built, because the
		/// tooltip reads the interval from those same options.
		/// </summary>
		public void SetActive(bool active)
		{
			appContext.GetState().Options.Active = active;
			SetPushed(this.ThirteenthButton, active, 652, 749);

			this.ThirteenthButton.ToolTipText = ChildWindow.Concat(PanelControl.GetString(1664702451, 3), HostInfo.FormatValue(appContext.GetState().Options.Interval), (active == true ? ButtonTooltips.GetString(862769314, 3) : StreamUtil.GetString(1248644284, 1)), 968, 1023);
			this.Refresh();
		}

		/// <summary>
		/// The buttons are added with three separators in a display order that differs from the
		/// field names. Image indexes 0 to 12 follow that display order. The eleventh and twelfth
		/// buttons start disabled, and the thirteenth is a toggle button whose tooltip is set by
		/// SetActive.
		/// </summary>
		private void InitializeComponent()
		{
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
			System.Windows.Forms.ToolBarButton firstSeparator = new System.Windows.Forms.ToolBarButton();
			System.Windows.Forms.ToolBarButton secondSeparator = new System.Windows.Forms.ToolBarButton();
			System.Windows.Forms.ToolBarButton thirdSeparator = new System.Windows.Forms.ToolBarButton();
			RectangleFactory.SetStyle(firstSeparator, System.Windows.Forms.ToolBarButtonStyle.Separator, 1002, 968);
			RectangleFactory.SetStyle(secondSeparator, System.Windows.Forms.ToolBarButtonStyle.Separator, 873, 843);
			RectangleFactory.SetStyle(thirdSeparator, System.Windows.Forms.ToolBarButtonStyle.Separator, 450, 480);
			FieldAccessor.SetAppearance(this, System.Windows.Forms.ToolBarAppearance.Flat, 757, 727);
			ViewStateUpdater.GetToolBarButtons(this, 546, 610).AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.FirstButton,
			 this.SecondButton,
			 this.ThirdButton,
			 this.TenthButton,
			 this.FourthButton,
			 firstSeparator,
			 this.EleventhButton,
			 this.TwelfthButton,
			 secondSeparator,
			 this.FifthButton,
			 this.SixthButton,
			 thirdSeparator,
			 this.SeventhButton,
			 this.EighthButton,
			 this.ThirteenthButton,
			 this.NinthButton});
			ControlTextHelper.SetName(this, LiteralPool.GetString(1837065732, 1), 284, 341);
			ToolBarUpdater.SetToolBarFlag(this, true, 421, 477);
			ViewStateUpdater.SetControlSize(this, new System.Drawing.Size(638, 60), 988, 1016);
			UiUtilities.SetControlLayout(this, 0, 651, 657);
			ToolBarUpdater.SetToolBarFlag(this, false, 364, 277);
			ButtonImageSetter.SetImageIndex(this.FirstButton, 0, 305, 378);
			GraphicsDrawer.SetText(this.FirstButton, StreamUtil.GetString(1248644273, 5), 491, 449);
			ButtonTextSetter.SetToolTipText(this.FirstButton, PanelControl.GetString(1664702381, 8), 74, 84);
			ButtonImageSetter.SetImageIndex(this.SecondButton, 1, 745, 674);
			GraphicsDrawer.SetText(this.SecondButton, KeyLookup.GetString(1428567266, 3), 257, 299);
			ButtonTextSetter.SetToolTipText(this.SecondButton, StreamUtil.GetString(1248644262, 8), 249, 231);
			ButtonImageSetter.SetImageIndex(this.ThirdButton, 2, 51, 120);
			GraphicsDrawer.SetText(this.ThirdButton, ButtonStateHelper.WaitRegistrar.GetString(1071034893, 8), 95, 117);
			ButtonTextSetter.SetToolTipText(this.ThirdButton, KeyLookup.GetString(1428567266, 8), 140, 146);
			ButtonImageSetter.SetImageIndex(this.TenthButton, 3, 911, 964);
			GraphicsDrawer.SetText(this.TenthButton, ReflectionHelper.GetString(489863252, 0), 683, 641);
			ButtonTextSetter.SetToolTipText(this.TenthButton, ButtonStateHelper.WaitRegistrar.GetString(1071034911, 2), 818, 812);
			ButtonImageSetter.SetImageIndex(this.FourthButton, 4, 744, 675);
			GraphicsDrawer.SetText(this.FourthButton, PanelControl.GetString(1664702385, 1), 994, 968);
			ButtonTextSetter.SetToolTipText(this.FourthButton, ReflectionHelper.GetString(489863263, 6), 685, 691);
			ContentLengthWriter.SetEnabled(this.EleventhButton, false, 232, 245);
			ButtonImageSetter.SetImageIndex(this.EleventhButton, 5, 991, 916);
			GraphicsDrawer.SetText(this.EleventhButton, ReflectionHelper.GetString(489863223, 0), 358, 332);
			ButtonTextSetter.SetToolTipText(this.EleventhButton, ButtonStateHelper.WaitRegistrar.GetString(1071034929, 6), 1003, 1013);
			ContentLengthWriter.SetEnabled(this.TwelfthButton, false, 455, 474);
			ButtonImageSetter.SetImageIndex(this.TwelfthButton, 6, 589, 518);
			GraphicsDrawer.SetText(this.TwelfthButton, ButtonStateHelper.WaitRegistrar.GetString(1071035016, 2), 65, 107);
			this.TwelfthButton.ToolTipText = KeyLookup.GetString(1428567221, 2);
			this.FifthButton.ImageIndex = 7;
			this.FifthButton.Text = ReflectionHelper.GetString(489863226, 3);
			this.FifthButton.ToolTipText = ButtonStateHelper.WaitRegistrar.GetString(1071035035, 5);
			this.SixthButton.ImageIndex = 8;
			this.SixthButton.Text = PanelControl.GetString(1664702018, 6);
			this.SixthButton.ToolTipText = ReflectionHelper.GetString(489863175, 5);
			this.SeventhButton.ImageIndex = 9;
			this.SeventhButton.Text = ConstantStrings.GetString(601122140, 7);
			this.SeventhButton.ToolTipText = ButtonTooltips.GetString(862769324, 5);
			this.EighthButton.ImageIndex = 10;
			this.EighthButton.Text = PanelControl.GetString(1664702038, 0);
			this.EighthButton.ToolTipText = ReflectionHelper.GetString(489865202, 0);
			this.ThirteenthButton.ImageIndex = 11;
			this.ThirteenthButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.ThirteenthButton.Text = LiteralPool.GetString(1837065737, 2);

			this.NinthButton.ImageIndex = 12;
			this.NinthButton.Text = ReflectionHelper.GetString(489865171, 0);
			this.NinthButton.ToolTipText = ButtonStateHelper.WaitRegistrar.GetString(1071035067, 8);
		}

		/// <summary>
		/// None of these static one-line wrappers uses its two int parameters.
		/// </summary>
		internal static bool HashtableHasKey(System.Collections.Hashtable table, object key, int token1, int token2)
		{
			return table.ContainsKey(key);
		}

		internal static void SetCredentials(System.Net.WebRequest request, System.Net.ICredentials credentials, int token1, int token2)
		{
			request.Credentials = credentials;
		}

		internal static void SetHashtableValue(System.Collections.Hashtable table, object key, object value, int token1, int token2)
		{
			table[key] = value;
		}

		/// <summary>
		/// Drawing and hit testing use this to get the button's current layout rectangle.
		/// </summary>
		internal static System.Drawing.Rectangle GetButtonRectangle(System.Windows.Forms.ToolBarButton button, int token1, int token2)
		{
			return button.Rectangle;
		}

		internal static void SetPushed(System.Windows.Forms.ToolBarButton button, bool pushed, int token1, int token2)
		{
			button.Pushed = pushed;
		}

		internal static System.TimeSpan SecondsToTimeSpan(double seconds, int token1, int token2)
		{
			return System.TimeSpan.FromSeconds(seconds);
		}
	}
}
