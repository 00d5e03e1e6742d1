/*
 * Draws and drives a flat, non-wrapping toolbar of thirteen image buttons, split into groups by
 * three separators, and paints every button itself. Mouse moves and presses are mapped to a button
 * by horizontal position through ButtonAt and stored as the hot and pressed button. Each change
 * triggers a Refresh, so OnPaint redraws every button in its state through DrawButton. Mouse up
 * clears only the pressed button, while leaving the control clears both. UpdateToolTip writes a
 * paused flag into the host and mirrors it in the toggle state and tooltip of the twelfth button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Toolbar
{
	public class MainToolBar : ToolBar
	{
		public ToolBarButton FirstButton;
		public ToolBarButton SecondButton;
		public ToolBarButton ThirdButton;
		public ToolBarButton FifthButton;
		public ToolBarButton EighthButton;
		public ToolBarButton NinthButton;
		public ToolBarButton TenthButton;
		public ToolBarButton EleventhButton;
		/// <summary>
		/// Button under the pointer during a move, drawn with its alternate image; null when the
		/// pointer is over no button or has left the control.
		/// </summary>
		ToolBarButton hotButton;
		/// <summary>
		/// Button under the pointer at the last press, cleared on mouse up or leave; when painting
		/// it takes precedence over hotButton.
		/// </summary>
		ToolBarButton pressedButton;
		public ToolBarButton ThirteenthButton;
		public ToolBarButton FourthButton;
		public ToolBarButton SixthButton;
		public ToolBarButton SeventhButton;
		/// <summary>
		/// Owner kept for UpdateToolTip, which reads and writes state through it.
		/// </summary>
		private ApplicationHost host;
		public ToolBarButton TwelfthButton;

		public MainToolBar(ApplicationHost owner)
		{
			host = owner;
			this.Parent = owner.yg;
			// The text row in DrawButton is one Font.Height tall at a fixed y, so a larger font
			// can overflow the 60-pixel height.
			this.Font = new Font("Tahoma",7F);
			this.InitializeButtons();
			// With UserPaint on, OnPaint below draws every button; double buffering with
			// AllPaintingInWmPaint keeps the frequent Refresh calls from the mouse handlers from
			// flickering.
			this.SetStyle (ControlStyles.DoubleBuffer, true);
			this.SetStyle (ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle (ControlStyles.UserPaint, true);
			// The wiring crosses the names: moves go to HandleMouseDown, which tracks the hot
			// button, and presses go to HandleMouseMove, which tracks the pressed button.
			// Behaviour follows this wiring, so keep the pair together when renaming.
			this.MouseMove += new MouseEventHandler(this.HandleMouseDown);
			this.MouseDown += new MouseEventHandler(this.HandleMouseMove);
			this.MouseUp += new MouseEventHandler(this.HandleMouseUp);
			this.MouseLeave += new EventHandler(this.HandleMouseLeave);
		}

		protected void HandleMouseLeave(object sender,EventArgs e)
		{
			pressedButton = null;
			hotButton = null;
			this.Refresh();
		}


		protected void HandleMouseUp(object sender,MouseEventArgs e)
		{
			pressedButton = null;
			this.Refresh();
		}

		/// <summary>
		/// Runs on mouse move. It refreshes only when the pointer crosses into another button or
		/// off all buttons, so moving within one button causes no repaint.
		/// </summary>
		protected void HandleMouseDown(object sender,MouseEventArgs e)
		{
			ToolBarButton button;
			if((button = this.ButtonAt (e.X)) == hotButton)
				return;
			hotButton = button;
			this.Refresh();
		}
		/// <summary>
		/// Runs on mouse down, using the same compare-then-refresh as the move handler but for the
		/// pressed button.
		/// </summary>
		protected void HandleMouseMove(object sender,MouseEventArgs e)
		{
			ToolBarButton button;
			if((button = this.ButtonAt (e.X)) == pressedButton)
				return;
			pressedButton = button;
			this.Refresh();
		}
		/// <summary>
		/// Hit test by X only; Y is ignored because the non-wrapping toolbar is a single row. Both
		/// edges are inclusive and the first match in collection order wins. With a button at X=10,
		/// Width=40, any x from 10 to 50 hits it, and x=50 returns it even if a neighbour starts at
		/// 50. Separators can be returned too.
		/// </summary>
		public ToolBarButton ButtonAt(int x)
		{
			foreach(ToolBarButton button in this.Buttons)
			{
				if(button.Rectangle.X > x)
					continue;
				if(button.Rectangle.X + button.Rectangle.Width < x)
					continue;
				return button;
			}
			return null;
		}


		protected override void  OnPaint(PaintEventArgs e)
		{
            foreach (ToolBarButton button in this.Buttons)
			{
				// Pressed wins over hot, so a button that is both draws in its pressed state.
				if (pressedButton == button)
					DrawButton(e.Graphics, button, false, true);
				else if (hotButton == button)
					DrawButton(e.Graphics, button, true, false);
				else
					DrawButton(e.Graphics, button, false, false);
			}
		}
		protected void DrawButton(Graphics g,ToolBarButton button,bool hot,bool pressed)
		{
			int imageX,imageY,textX,textY;
			Image image;
			// Separators get only a vertical line near the centre, with no image or text. For
			// example, Width 8 gives X+(8-2)/2 = X+3.
			if(button.Style == ToolBarButtonStyle.Separator)
			{
				int lineX = button.Rectangle.X + (button.Rectangle.Width - 2) / 2;
				g.DrawLine(SystemPens.ControlDark, lineX, button.Rectangle.Y + 2, lineX, button.Rectangle.Height - 2);
				return;
			}
			image = this.ImageList.Images[button.ImageIndex];
			imageX = button.Rectangle.X + (button.Rectangle.Width - image.Width) / 2;
			// The image and text rows use fixed offsets (y=3 and y=47) rather than values derived
			// from the rectangle, so changing the toolbar height or image size means updating
			// these too.
			imageY = 3;
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			// Disabled buttons are drawn greyed and skip the hot, pressed and pushed handling
			// below.
			if (!button.Enabled)
			{
				ControlPaint.DrawImageDisabled(g, this.ImageList.Images[button.ImageIndex], imageX, imageY, this.Parent.BackColor);
				ControlPaint.DrawStringDisabled(g, button.Text, this.Font, Color.White,
					new Rectangle(button.Rectangle.X,47,button.Rectangle.Width,this.Font.Height),format);
			}
			else
			{
				textX = button.Rectangle.X;
				textY = 47;
				// Pressed or toggled-on buttons shift image and text one pixel right and down for
				// a sunken look. Only a Pushed toggle also gets the checked frame.
				if (pressed || button.Pushed)
				{
					if (button.Pushed)
						ControlPaint.DrawButton(g, button.Rectangle, ButtonState.Checked);
					imageX++;
					imageY++;
					textX++;
					textY++;
				}
				// Hot or pressed buttons that are not toggled on use the alternate image 13 slots
				// further on. The image list therefore needs entries up to ImageIndex+13, which is
				// index 25 for the thirteenth button at 12.
				if (!button.Pushed && (hot || pressed))
					image = this.ImageList.Images[button.ImageIndex+13];
				g.DrawImage(image,imageX,imageY);
				g.DrawString(button.Text,this.Font,new SolidBrush(this.Parent.ForeColor),
					new Rectangle(textX,textY,button.Rectangle.Width,this.Font.Height),format);
			}
			// Releases the fetched image and the string format once this button is drawn.
			image.Dispose();
			format.Dispose();
		}

		/// <summary>
		/// Stores paused into the host's Ⴅ and sets the twelfth button's Pushed state from it. The
		/// tooltip is rebuilt from the info message, the host's fy value and a paused or waiting
		/// text. A final Refresh shows the new toggle state.
		/// </summary>
		public void UpdateToolTip(bool paused)
		{
			host.ႰႰ().adq.Ⴅ = paused;
			TwelfthButton.Pushed = paused;
			TwelfthButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.info) + 
				Convert.ToString(host.ႰႰ().adq.fy) + 
				(paused ? DamLinkTransceiver.Properties.Resources.paused_by_modem : DamLinkTransceiver.Properties.Resources.waiting_for_request);
			this.Refresh();
		}
		/// <summary>
		/// Builds 16 entries: the 13 named buttons with image indexes 0 to 12 in order, plus three
		/// unnamed separators. The separators split the buttons into groups of five, two, two and
		/// four. Text and tooltips come from GetMessage over resource keys.
		/// </summary>
		private void InitializeButtons()
		{
			this.FirstButton = new System.Windows.Forms.ToolBarButton();
			this.SecondButton = new System.Windows.Forms.ToolBarButton();
			this.ThirdButton = new System.Windows.Forms.ToolBarButton();
			this.FourthButton = new System.Windows.Forms.ToolBarButton();
			this.FifthButton = new System.Windows.Forms.ToolBarButton();
			this.SixthButton = new System.Windows.Forms.ToolBarButton();
			this.SeventhButton = new System.Windows.Forms.ToolBarButton();
			this.EighthButton = new System.Windows.Forms.ToolBarButton();
			this.NinthButton = new System.Windows.Forms.ToolBarButton();
			this.TenthButton = new System.Windows.Forms.ToolBarButton();
			this.EleventhButton = new System.Windows.Forms.ToolBarButton();
			this.TwelfthButton = new System.Windows.Forms.ToolBarButton();
			this.ThirteenthButton = new System.Windows.Forms.ToolBarButton();

			System.Windows.Forms.ToolBarButton toolBarButton = new System.Windows.Forms.ToolBarButton();
			System.Windows.Forms.ToolBarButton toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			System.Windows.Forms.ToolBarButton toolBarButton2 = new System.Windows.Forms.ToolBarButton();

			toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																			   this.FirstButton,
																			   this.SecondButton,
																			   this.ThirdButton,
																			   this.FourthButton,
																			   this.FifthButton,
																			   toolBarButton,
																			   this.SixthButton,
																			   this.SeventhButton,
																			   toolBarButton1,
																			   this.EighthButton,
																			   this.NinthButton,
																			   toolBarButton2,
																			   this.TenthButton,
																			   this.EleventhButton,
																			   this.TwelfthButton,
																			   this.ThirteenthButton});
			this.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ShowToolTips = true;
			// The fixed 60-pixel height matches the y offsets used in DrawButton.
			this.Size = new System.Drawing.Size(638, 60);
			this.TabIndex = 0;
			this.Wrappable = false;
			this.FirstButton.ImageIndex = 0;
      this.FirstButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_settings);
			this.FirstButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_settings_f);
			this.SecondButton.ImageIndex = 1;
			this.SecondButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_stats);
			this.SecondButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_stats_f);
			this.ThirdButton.ImageIndex = 2;
			this.ThirdButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_network);
			this.ThirdButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_network_f);
			this.FourthButton.ImageIndex = 3;
			this.FourthButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_toolbox);
			this.FourthButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_toolbox_f);
			this.FifthButton.ImageIndex = 4;
			this.FifthButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_log);
			this.FifthButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_log_f);
			// The sixth and seventh buttons start disabled, so DrawButton renders them with the
			// greyed image and text.
			this.SixthButton.Enabled = false;
			this.SixthButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_help);
			this.SixthButton.ImageIndex = 5;
			this.SixthButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_help);
			this.SeventhButton.Enabled = false;
			this.SeventhButton.ImageIndex = 6;
			this.SeventhButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_launch);
			this.SeventhButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_launch_f);
			this.EighthButton.ImageIndex = 7;
			this.EighthButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_stop);
		  this.EighthButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_stop_f);
			this.NinthButton.ImageIndex = 8;
			this.NinthButton.Text =DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_stats);
			this.NinthButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_stats_f);
			this.TenthButton.ImageIndex = 9;
			this.TenthButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_exit);
			this.TenthButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_exit_f);
			this.EleventhButton.ImageIndex = 10;
			this.EleventhButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_help);
			this.EleventhButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_help_f);
			this.TwelfthButton.ImageIndex = 11;
			// The only toggle button. Its Pushed state and tooltip are set by UpdateToolTip, so no
			// tooltip is assigned here.
			this.TwelfthButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.TwelfthButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.info);
			this.ThirteenthButton.ImageIndex = 12;
			this.ThirteenthButton.Text = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_help);
			this.ThirteenthButton.ToolTipText = DamLinkTransceiver.DamLinkTransceiver.GetMessage(DamLinkTransceiver.Properties.Resources.mainb_help_f2);
		}

		/// <summary>
		/// Returns the path that Environment.GetFolderPath gives for folder.
		/// </summary>
		internal static string GetSpecialFolderPath(Environment.SpecialFolder folder,int firstKey,int secondKey)
		{
			return Environment.GetFolderPath (folder);
		}
	}
}
