/*
 * Draws a flat, single-row toolbar of thirteen image buttons and three separators entirely by
 * itself, tracking which button the pointer is over and which is held down. Mouse handlers map the
 * pointer's X position to a button through FindButton, store it as the hot or pressed button, and
 * repaint. OnPaint then passes each button's state to DrawButton. The image list comes from the
 * host context and must hold a highlight image thirteen entries after each button's normal image.
 * RefreshTips keeps a host setting, the filter toggle's pushed state and its tooltip in step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Config
{
	public class NavigationToolBar : ToolBar
	{
		#region Private Data Members
		public ToolBarButton HomeButton;
		public ToolBarButton BackButton;
		public ToolBarButton ForwardButton;
		public ToolBarButton SearchButton;
		public ToolBarButton PrintButton;
		public ToolBarButton SaveButton;
		public ToolBarButton ExportButton;
		public ToolBarButton HelpButton;
		public ToolBarButton SettingsButton;
		public ToolBarButton MessageCatalog;
		public ToolBarButton ZoomInButton;
		public ToolBarButton ZoomOutButton;
		public ToolBarButton DropDownButton;

		private HostContext host;
		/// <summary>
		/// Button under the pointer, updated on mouse movement; null when the pointer is over no
		/// button or has left the control.
		/// </summary>
		private ToolBarButton hotButton;
		/// <summary>
		/// Button under the pointer at the last press; cleared on release or leave, so the pressed
		/// look lasts only while the mouse is held.
		/// </summary>
		private ToolBarButton pressedButton;
		#endregion
		public NavigationToolBar(HostContext hostContext)
		{
			host =  hostContext;
			ImageList = hostContext.xq;
			Font = new Font("Verdana", 7f);
			InitializeButtons();
			// With UserPaint set, OnPaint draws every button, and double buffering keeps the
			// frequent Refresh calls from mouse movement smooth.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			// MouseMove is routed to HandleMouseDown, which tracks the hot button, and MouseDown
			// to HandleMouseMove, which tracks the pressed button.
			MouseMove += new MouseEventHandler(HandleMouseDown);
			MouseDown += new MouseEventHandler(HandleMouseMove);
			MouseUp += new MouseEventHandler(HandleMouseUp);
			MouseLeave += new EventHandler(HandleMouseLeave);
		}

		protected void HandleMouseLeave(object sender,EventArgs e)
		{
			pressedButton=null;
			hotButton=null;
			Invalidate();
		}


		protected void HandleMouseUp(object sender, MouseEventArgs e)
		{
			pressedButton=null;
			Invalidate();
		}


		/// <summary>
		/// Repaints only when the pointer crosses into a different button or into empty space, so
		/// moves within one button cost nothing.
		/// </summary>
		protected void HandleMouseDown(object sender, MouseEventArgs e)
		{
			ToolBarButton button=FindButton(e.X);

			if(button!=hotButton)
			{	
				hotButton=button;
				Refresh();
			}
		}


		protected void HandleMouseMove(object sender, MouseEventArgs e)
		{
			ToolBarButton button=FindButton(e.X);
			if(button!=pressedButton)
			{	
				pressedButton=button;
				Refresh();
			}		
		}



		/// <summary>
		/// Tests only the horizontal range, since the toolbar never wraps. Both edges are
		/// inclusive, so on a shared edge the earlier button wins: with bounds 0–50 and 50–100,
		/// x=50 returns the first.
		/// </summary>
		public ToolBarButton FindButton(int x)
		{
			foreach(ToolBarButton button in Buttons)
			{
				Rectangle bounds=button.Rectangle;
				if((bounds.X<=x)&&((bounds.X+bounds.Width)>=x))
					return button;
			}
			return null;
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			foreach(ToolBarButton button in Buttons)
			{
                // Pressed takes precedence over hot, so a button that is both is drawn as pressed.
                if(pressedButton==button)
					DrawButton(e.Graphics,button,false,true);
				else if(hotButton==button)
					DrawButton(e.Graphics,button,true,false);
				else
					DrawButton(e.Graphics,button,false,false);
			}
		}


		

		/// <summary>
		/// Separators return before the image lookup, because they have no ImageIndex.
		/// </summary>
		protected void DrawButton(Graphics graphics,ToolBarButton button,bool hot,bool pressed)
		{	
			
			int imageX,imageY,textX,textY;
			Image image;
			Rectangle bounds=button.Rectangle;
			

			// Separator
			if(button.Style==ToolBarButtonStyle.Separator)
			{
				// Centres the line in the slot: bounds.X 100 and width 8 give lineX 103.
				int lineX=bounds.X+(bounds.Width-2)/2;
				graphics.DrawLine(SystemPens.ControlDark,lineX,bounds.Y+2,lineX,bounds.Height-2);
				return;
			}

			image=base.ImageList.Images[button.ImageIndex];

			// Centres the image horizontally: X 0, width 50 and a 32-pixel image give imageX 9.
			imageX=bounds.X+(bounds.Width-image.Width)/2;
			
			imageY=3;

			StringFormat format=new StringFormat();
			format.Alignment=StringAlignment.Center;
			
			if(button.Enabled)
			{
				textX=bounds.X;
				textY=47;

				// Both a held press and a toggled-on button shift the image and text one pixel
				// right and down. Only the toggled-on state also draws the sunken frame.
				if(pressed||button.Pushed)
				{
					if(button.Pushed)
						ControlPaint.DrawButton(graphics,bounds,ButtonState.Checked);
					imageX++;
					imageY++;
					textX++;
					textY++;
				}

				// A toggled-on button keeps its normal image even while hot or pressed.
				if(!button.Pushed&&(hot||pressed))
					image=base.ImageList.Images[button.ImageIndex+13];

				//Draw Image
				graphics.DrawImage(image,imageX,imageY);
				graphics.DrawString(button.Text,Font,new SolidBrush(Parent.ForeColor),new Rectangle(textX,textY,bounds.Width,Font.Height),format);
			}
			else
			{
				// Disabled buttons ignore the hot and pressed states and are drawn greyed without
				// any offset.
				ControlPaint.DrawImageDisabled(graphics,ImageList.Images[button.ImageIndex],imageX,imageY,Parent.BackColor);
				ControlPaint.DrawStringDisabled(graphics,button.Text,Font,Color.White,new Rectangle(bounds.X,47,bounds.Width,Font.Height),format);
			}

			image.Dispose();
			format.Dispose();
		}

		public void RefreshTips(bool enabled)
		{
			host.ႰႰ().ack.Ⴈ=enabled;
			DropDownButton.Pushed=enabled;
		
			// The tooltip suffix depends only on enabled; the count in the middle comes from the
			// host.
			DropDownButton.ToolTipText="Global Ignores - "+FormatCatalog.Ⴃ(host.ႰႰ().ack.fl)+(enabled?" of 1000":" of 1259");

			Refresh();
		}

		private void InitializeButtons()
		{
			#region Initialize Command Buttons
			HomeButton=new ToolBarButton();
			BackButton=new ToolBarButton();
			ForwardButton=new ToolBarButton();
			MessageCatalog=new ToolBarButton();
			SearchButton=new ToolBarButton();
			ZoomInButton=new ToolBarButton();
			ZoomOutButton=new ToolBarButton();
			PrintButton=new ToolBarButton();
			SaveButton=new ToolBarButton();
			ExportButton=new ToolBarButton();
			HelpButton=new ToolBarButton();
			DropDownButton=new ToolBarButton();
			SettingsButton=new ToolBarButton();
			ToolBarButton separator1=new ToolBarButton();
			ToolBarButton separator2=new ToolBarButton();
			ToolBarButton separator3=new ToolBarButton();
			#endregion
			
			#region Initialize Toolbar
			separator1.Style=ToolBarButtonStyle.Separator;
			separator2.Style=ToolBarButtonStyle.Separator;
			separator3.Style=ToolBarButtonStyle.Separator;
			Appearance=ToolBarAppearance.Flat;
			// This order sets the display order, matching the ascending ImageIndex values assigned
			// below, with separators between groups.
			Buttons.AddRange(new ToolBarButton[]{HomeButton,BackButton,ForwardButton,MessageCatalog,SearchButton,separator1,ZoomInButton,ZoomOutButton,separator2,PrintButton,SaveButton,separator3,ExportButton,HelpButton,DropDownButton,SettingsButton});
			Name="toolBar";
			ShowToolTips=true;
			Size=new Size(638, 60);
			TabIndex=0;
			Wrappable=false;
			#endregion

			#region Set Properties of Button
			HomeButton.ImageIndex=0;
			HomeButton.Text="Notification Center";
			HomeButton.ToolTipText="Notification - New Messages - Not Connected";

			BackButton.ImageIndex=1;
			BackButton.Text="Connect";
			BackButton.ToolTipText="Connect / Disconnect";


			ForwardButton.ImageIndex=2;
			ForwardButton.Text="Quicklinks";
			ForwardButton.ToolTipText="Quicklinks Window - Close All Chat Windows";

			MessageCatalog.ImageIndex=3;
			MessageCatalog.Text="Download Manager";
			MessageCatalog.ToolTipText="Open Download Manager";

			SearchButton.ImageIndex=4;
			SearchButton.Text="Search";
			SearchButton.ToolTipText="Search Channels/Users";


			// These two start disabled, so they are drawn greyed and never take the highlight
			// image.
			ZoomInButton.Enabled=false;
			ZoomInButton.ImageIndex=5;
			ZoomInButton.Text="File Server";
			ZoomInButton.ToolTipText="File Server";

			ZoomOutButton.Enabled=false;
			ZoomOutButton.ImageIndex=6;
			ZoomOutButton.Text="Global Ignores";
			ZoomOutButton.ToolTipText="Global Ignore List";

			PrintButton.ImageIndex=7;
			PrintButton.Text="Help";
			PrintButton.ToolTipText="Help";


			SaveButton.ImageIndex=8;
			SaveButton.Text="Font";
			SaveButton.ToolTipText="Set Font";

			ExportButton.ImageIndex=9;
			ExportButton.Text="Tips";
			ExportButton.ToolTipText="Toggle Tips";

			HelpButton.ImageIndex=10;
			HelpButton.Text="Color";
			HelpButton.ToolTipText="Set Color";

			DropDownButton.ImageIndex=11;
			// ToggleButton style lets Pushed persist between clicks; RefreshTips sets it and
			// supplies the tooltip.
			DropDownButton.Style=ToolBarButtonStyle.ToggleButton;
			DropDownButton.Text="Filter Links";

			SettingsButton.ImageIndex=12;
			SettingsButton.Text="Help";
			SettingsButton.ToolTipText="Daemon Information";
			#endregion
		}
	}
}
