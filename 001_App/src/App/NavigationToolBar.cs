/*
 * A WinForms ToolBar that paints its own buttons: a normal look, a highlighted look when the mouse
 * is over a button, and a pressed look that shifts the button one pixel. Mouse handlers find the
 * button under the cursor by its x position with GetButtonAt and store it in hotButton or
 * pressedButton. They call Refresh only when that button changes, and OnPaint then picks each
 * button's look from those two fields. Highlighted images sit 13 entries after the normal image in
 * the context's image list.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Management;
namespace App
{
	public class NavigationToolBar : ToolBar
	{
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

		private AppContext appContext;

		/// <summary>
		/// Button under the cursor, or null when there is none; it is drawn with its highlighted
		/// image unless it is pushed.
		/// </summary>
		private ToolBarButton hotButton;

		/// <summary>
		/// Button being held down; it is cleared on mouse up and on mouse leave, so the pressed
		/// look lasts only while the button is held.
		/// </summary>
		private ToolBarButton pressedButton;

		public NavigationToolBar(AppContext context)
		{
			this.appContext = context;
			// Each button's highlighted image is at ImageIndex + 13, so with indices 0 to 12 this
			// list needs entries up to 25.
			base.ImageList = context.xu;
			StringSlicer.ႳႳ(this, new Font(HardwareSource.Ⴍ(109791256, 3), 7f), 345, 363);
			this.InitializeComponent();
			// With these three styles the control draws itself in OnPaint, with double buffering.
			base.SetStyle(ControlStyles.UserPaint, true);
			base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			base.SetStyle(ControlStyles.DoubleBuffer, true);
			u.Ⴍ(this, new MouseEventHandler(this.TrackHotButton), 133, 155);
			u.Ⴍ(this, new MouseEventHandler(this.TrackPressedButton), 181, 170);
			base.MouseUp += new MouseEventHandler(this.HandleMouseUp);
			base.MouseLeave += new EventHandler(this.HandleMouseLeave);
		}

		protected void HandleMouseLeave(object sender, EventArgs e)
		{
			// Both fields are cleared so no button stays highlighted or pressed after the cursor
			// leaves the toolbar.
			this.pressedButton = null;
			this.hotButton = null;
			ႣႰ.ႰႠ(this, 705, 694);
		}

		protected void HandleMouseUp(object sender, MouseEventArgs e)
		{
			this.pressedButton = null;
			ႣႰ.ႰႠ(this, 149, 226);
		}

		protected void TrackHotButton(object sender, MouseEventArgs e)
		{
			ToolBarButton toolBarButton = this.GetButtonAt(e.X);
			bool flag = toolBarButton != this.hotButton;
			if (flag)
			{
				this.hotButton = toolBarButton;
				base.Refresh();
			}
		}

		protected void TrackPressedButton(object sender, MouseEventArgs e)
		{
			ToolBarButton toolBarButton = this.GetButtonAt(e.X);
			bool flag = toolBarButton != this.pressedButton;
			if (flag)
			{
				this.pressedButton = toolBarButton;
				base.Refresh();
			}
		}

		/// <summary>
		/// Only x is tested because the buttons sit in one row. Both edges count, so with buttons
		/// at X=0 (width 40) and X=40, x=40 returns the first one. Separators can also be returned,
		/// and null comes back past the last button.
		/// </summary>
		public ToolBarButton GetButtonAt(int x)
		{
			foreach (object obj in base.Buttons)
			{
				ToolBarButton toolBarButton = (ToolBarButton)obj;
				bool flag = toolBarButton.Rectangle.X <= x;
				if (flag)
				{
					bool flag2 = toolBarButton.Rectangle.X + toolBarButton.Rectangle.Width >= x;
					if (flag2)
					{
						return toolBarButton;
					}
				}
			}
			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			foreach (object obj in base.Buttons)
			{
				ToolBarButton toolBarButton = (ToolBarButton)obj;
				// If a button is both pressed and hot, it is drawn as pressed.
				bool flag = this.pressedButton == toolBarButton;
				if (flag)
				{
					this.DrawButton(e.Graphics, toolBarButton, false, true);
				}
				else
				{
					bool flag2 = this.hotButton == toolBarButton;
					if (flag2)
					{
						this.DrawButton(e.Graphics, toolBarButton, true, false);
					}
					else
					{
						this.DrawButton(e.Graphics, toolBarButton, false, false);
					}
				}
			}
		}

		protected void DrawButton(Graphics graphics, ToolBarButton button, bool hot, bool pressed)
		{
			Rectangle bounds = button.Rectangle;
			bool flag = button.Style == ToolBarButtonStyle.Separator;
			if (flag)
			{
				// The separator's line is centred, so a bounds.X of 100 with a width of 8 gives
				// lineX = 103.
				int lineX = bounds.X + (bounds.Width - 2) / 2;
				int lineTop = bounds.Y + 2;
				int lineBottom = bounds.Height - 2;
				CharComparer.ႤႠ(graphics, NativeIconHelpers.ႭႣ(230, 205), lineX, lineTop, lineX, lineBottom, 41, 75);
				return;
			}
			Image image = base.ImageList.Images[button.ImageIndex];
			int imageX = bounds.X + (bounds.Width - image.Width) / 2;
			int imageY = 3;
			StringFormat stringFormat = new StringFormat();
			ArrayJoiner.ႷႳ(stringFormat, StringAlignment.Center, 336, 332);
			bool enabled = button.Enabled;
			if (enabled)
			{
				int textX = bounds.X;
				// The caption is drawn at a fixed y of 47, below the image drawn at y 3.
				int textY = 47;
				bool pushed = button.Pushed;
				// A pressed or pushed button moves its image and caption one pixel right and down;
				// a pushed toggle button also gets the checked frame.
				if (pressed || pushed)
				{
					if (pushed)
					{
						ႷႷ.ႣႳ(graphics, bounds, ButtonState.Checked, 501, 455);
					}
					imageX++;
					imageY++;
					textX++;
					textY++;
				}
				// A pushed button keeps its normal image even when hot.
				bool flag2 = !pushed && (hot || pressed);
				if (flag2)
				{
					image = base.ImageList.Images[button.ImageIndex + 13];
				}
				graphics.DrawImage(image, imageX, imageY);
				graphics.DrawString(button.Text, this.Font, new SolidBrush(base.Parent.ForeColor), new Rectangle(textX, textY, bounds.Width, this.Font.Height), stringFormat);
			}
			else
			{
				ControlPaint.DrawImageDisabled(graphics, base.ImageList.Images[button.ImageIndex], imageX, imageY, base.Parent.BackColor);
				ControlPaint.DrawStringDisabled(graphics, button.Text, this.Font, Color.White, new Rectangle(bounds.X, 47, bounds.Width, this.Font.Height), stringFormat);
			}
			image.Dispose();
			stringFormat.Dispose();
		}

		/// <summary>
		/// Stores the flag in the context's state, then rebuilds ThirteenthButton's tooltip from
		/// that state and repaints.
		/// </summary>
		public void RefreshTooltip(bool enabled)
		{
			this.appContext.ႰႰ().acu.fv = enabled;
			ႠႠ.ႭႭ(this.ThirteenthButton, enabled, 179, 224);
			this.ThirteenthButton.ToolTipText = RectangleValues.Ⴃ(HardwareSource.Ⴍ(109789933, 7), global::App.Ⴄ.Ⴐ(this.appContext.ႰႰ().acu.fw), enabled ? ButtonBounds.ႭႥ(1350802107, 7) : NetworkSource.Ⴓ(1598712595, 3), 862, 818);
			base.Refresh();
		}

		/// <summary>
		/// Buttons are added in display order, which differs from their field names; each
		/// ImageIndex follows its display position, with separators skipped. ThirteenthButton is
		/// the only toggle button.
		/// </summary>
		private void InitializeComponent()
		{
			this.FirstButton = new ToolBarButton();
			this.SecondButton = new ToolBarButton();
			this.ThirdButton = new ToolBarButton();
			this.TenthButton = new ToolBarButton();
			this.FourthButton = new ToolBarButton();
			this.EleventhButton = new ToolBarButton();
			this.TwelfthButton = new ToolBarButton();
			this.FifthButton = new ToolBarButton();
			this.SixthButton = new ToolBarButton();
			this.SeventhButton = new ToolBarButton();
			this.EighthButton = new ToolBarButton();
			this.ThirteenthButton = new ToolBarButton();
			this.NinthButton = new ToolBarButton();
			ToolBarButton firstSeparator = new ToolBarButton();
			ToolBarButton secondSeparator = new ToolBarButton();
			ToolBarButton thirdSeparator = new ToolBarButton();
			firstSeparator.Style = ToolBarButtonStyle.Separator;
			secondSeparator.Style = ToolBarButtonStyle.Separator;
			thirdSeparator.Style = ToolBarButtonStyle.Separator;
			base.Appearance = ToolBarAppearance.Flat;
			base.Buttons.AddRange(new ToolBarButton[]
			{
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
				this.NinthButton
			});
			ControlBounds.mg(this, ButtonBounds.ResourceStrings.Ⴃ(482141388, 6), 794, 807);
			global::App.Ⴍ.ႷႰ(this, true, 254, 165);
			ႰႰ.ႷႰ(this, new Size(638, 60), 184, 232);
			global::App.Ⴜ.ႭႣ(this, 0, 985, 1005);
			HardwareSource.ႷႼ(this, false, 508, 439);
			this.FirstButton.ImageIndex = 0;
			this.FirstButton.Text = ConstantTable.ႷႥ(1716704436, 1);
			this.FirstButton.ToolTipText = HardwareSource.Ⴍ(109789905, 4);
			this.SecondButton.ImageIndex = 1;
			this.SecondButton.Text = ResourceStrings.Ⴀ(32862316, 5);
			this.SecondButton.ToolTipText = NetworkSource.Ⴓ(1598712684, 3);
			this.ThirdButton.ImageIndex = 2;
			this.ThirdButton.Text = NetworkSource.Ⴓ(1598713628, 7);
			this.ThirdButton.ToolTipText = ResourceStrings.Ⴀ(32863483, 5);
			this.TenthButton.ImageIndex = 3;
			this.TenthButton.Text = ButtonBounds.ResourceStrings.Ⴃ(482142412, 3);
			this.TenthButton.ToolTipText = ArrayJoiner.Ⴃ(747793190, 5);
			this.FourthButton.ImageIndex = 4;
			this.FourthButton.Text = WindowsSupport.StringResources.DecodeString(52779555, 3);
			this.FourthButton.ToolTipText = ReportSource.Captions.Ⴜ(400602658, 1);
			ႼႳ.ႥႤ(this.EleventhButton, false, 687, 720);
			this.EleventhButton.ImageIndex = 5;
			this.EleventhButton.Text = ReportSource.Captions.Ⴜ(400602708, 1);
			this.EleventhButton.ToolTipText = ArrayJoiner.Ⴃ(747793157, 0);
			ႼႳ.ႥႤ(this.TwelfthButton, false, 425, 470);
			this.TwelfthButton.ImageIndex = 6;
			this.TwelfthButton.Text = ArrayJoiner.Ⴃ(747793104, 2);
			this.TwelfthButton.ToolTipText = ResourceStrings.Ⴀ(32863418, 8);
			this.FifthButton.ImageIndex = 7;
			this.FifthButton.Text = ResourceStrings.Ⴀ(32865001, 7);
			this.FifthButton.ToolTipText = ArrayJoiner.Ⴃ(747793068, 6);
			this.SixthButton.ImageIndex = 8;
			this.SixthButton.Text = HardwareSource.Ⴍ(109789727, 4);
			this.SixthButton.ToolTipText = ReportSource.Captions.Ⴜ(400602690, 1);
			this.SeventhButton.ImageIndex = 9;
			this.SeventhButton.Text = ArrayJoiner.Ⴃ(747791445, 2);
			this.SeventhButton.ToolTipText = ButtonBounds.ႭႥ(1350802077, 3);
			this.EighthButton.ImageIndex = 10;
			this.EighthButton.Text = NetworkSource.Ⴓ(1598713320, 6);
			this.EighthButton.ToolTipText = ReportSource.Captions.Ⴜ(400602519, 4);
			this.ThirteenthButton.ImageIndex = 11;
			this.ThirteenthButton.Style = ToolBarButtonStyle.ToggleButton;
			this.ThirteenthButton.Text = ReportSource.Captions.Ⴜ(400605004, 8);
			this.NinthButton.ImageIndex = 12;
			this.NinthButton.Text = ButtonBounds.ResourceStrings.Ⴃ(482142252, 2);
			this.NinthButton.ToolTipText = ArrayJoiner.Ⴃ(747793043, 6);
		}
	}
}
