/*
 * A small borderless, always-on-top, semi-transparent 48-pixel window that takes dragged links or
 * shortcut files and passes each one to the owning main form as a new download task. Holding the
 * left mouse button and moving drags the window around the screen. DragEnter accepts a drop, sets
 * the drag-over flag and starts a blink timer, while DragLeave and DragDrop stop the timer, clear
 * the flag and repaint. OnPaint draws the icon in full colour during a drag and greyed otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace App.Settings
{
	public partial class DragDropOverlayForm : Form
	{
		private System.ComponentModel.IContainer components;
		private MainForm2 mainForm;
		private Point mouseStart;
		private ImageList images;
		private bool isMouseDown=false;
		private bool isDragOver=false;
		private System.Windows.Forms.Timer blinkTimer;

		public DragDropOverlayForm( MainForm2 owner )
		{
			this.AllowDrop=true;
			mainForm=owner;
			InitializeComponent();
			// Runs after InitializeComponent, because the 48 by 48 client size is only set there.
			Region = ControlUtilities.CreateRoundedRegion(this,this.ClientSize.Width,this.ClientSize.Height);
			this.Text=IconHelper.DecodeStringA(523396622,2);
			this.AttachContextMenu();
			this.InitializeTimer();
			this.Refresh();
			GC.Collect();
		}

		private void AttachContextMenu()
		{
			this.ContextMenu=mainForm.TrayContextMenu;
		}

		private void InitializeTimer()
		{
			blinkTimer=new System.Windows.Forms.Timer();
			// Each tick draws the icon greyed, waits 250 ms, then draws it in full, so the icon
			// blinks every 500 ms while a drag is over the window.
			blinkTimer.Interval=500;
			blinkTimer.Tick+=new EventHandler(OnTimerTick);
		}

		protected void OnTimerTick( object sender, System.EventArgs e )
		{
			Graphics graphics;
			graphics=Graphics.FromHwnd(Handle);
			DrawDisabledIcon(graphics);
			Thread.Sleep(250);
			DrawIcon(graphics);
			GC.Collect();
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Painting can be requested before InitializeComponent has created the image list, so
			// nothing is drawn until it exists.
			if ( images==null ) return;
			if ( isDragOver )
				DrawIcon( e.Graphics );
			else
				DrawDisabledIcon(e.Graphics);
		}

		protected void DrawIcon(Graphics graphics)
		{
			if ( graphics != null )
				graphics.DrawImage(images.Images[0],ClientRectangle.X,ClientRectangle.Y,48,48);
		}

		protected void DrawDisabledIcon(Graphics graphics)
		{
			if ( graphics !=  null )
				ControlPaint.DrawImageDisabled(graphics,images.Images[0],ClientRectangle.X,ClientRectangle.Y,images.TransparentColor);
		}

		private void OnMouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Left )
			{
				// Uses screen coordinates rather than e.Location, so the offsets stay correct
				// while the window moves under the cursor.
				mouseStart=Control.MousePosition;
				isMouseDown=true;
			}
		}
  
		private void OnMouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
        {
			if ( e.Button == MouseButtons.Left )
				isMouseDown=false;
		}

		private void OnFormMouseMove( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			// While the left button is held, the window follows the cursor by the distance moved
			// since the last event.
			if ( isMouseDown )
			{
				Point position=Control.MousePosition;
				// Example: a start of (100,100) and a cursor at (105,98) moves a window at
				// (300,200) to (305,198).
				Location=new Point(Location.X+position.X-mouseStart.X,Location.Y+position.Y-mouseStart.Y);
				mouseStart=position;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DragDropOverlayForm));
			this.images = new System.Windows.Forms.ImageList(this.components);
			this.images.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.images.ImageSize = new System.Drawing.Size(48, 48);
			// Image 0 of this list is the only image the form draws.
			this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("rhStream")));
			this.images.TransparentColor = System.Drawing.Color.Transparent;
			UpdateChecker.ConfigureForm(this, false, 611, 573);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(48, 48);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			UpdateChecker.ConfigureForm(this, false, 412, 451);
			UpdateChecker.ConfigureForm(this, false, 201, 169);
			this.Name = FlatStyler.DecodeString(1343915453, 7);
			this.Opacity = 0.699999988079071;
			this.ShowInTaskbar = false;
			// Manual start position, so the form appears wherever its Location is set.
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnFormMouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
			this.DragLeave += new System.EventHandler(this.OnDragLeave);

		}

		public void OnDragDrop( Object sender, DragEventArgs e )
		{
			try
			{
				// Plain text may hold the URL and a title on two lines separated by '\n'.
				String url=e.Data.GetData(typeof(String)) as String;
				String title=null;
				// Null text gives an empty array, which sends the code on to the FileContents and
				// URL formats.
				String[] lines=url!=null ? url.Split('\n') : new String[0];
				if ( lines.Length>1 )
				{
					url=lines[0];
					title=lines[1];
				}
				else
				{
					Stream descriptor=(Stream)e.Data.GetData("FileContents");
					if ( descriptor != null )
					{
						byte[] buffer=new byte[512];
						// Only the first 512 bytes of the stream are read.
						descriptor.Read(buffer,0,512);
						descriptor.Close();
						StringBuilder name=new StringBuilder();
						// The name is built from the bytes starting at offset 76, up to the first
						// zero byte.
						for ( int index=76; buffer[index]!=0; index++ )
						{
							name.Append((char)buffer[index]);
						}
						// Example: the name "Home.url" gives the title "Home".
						if ( name.ToString(name.Length-4,4).ToLower()==".url" )
						{
							title=name.ToString(0,name.Length-4);
						}
					}
					else
					{
						// The ASCII format is tried before the Unicode one, and in both the URL is
						// the text before the first null character.
						MemoryStream data=e.Data.GetData("UniformResourceLocator") as MemoryStream;
						if ( data != null )
						{
							String value=Encoding.ASCII.GetString(data.ToArray());
							url=value.Substring(0,value.IndexOf('\0'));
						}
						else
						{
							data=e.Data.GetData("UniformResourceLocatorW") as MemoryStream;
							if ( data != null )
							{
								String value=Encoding.Unicode.GetString(data.ToArray());
								url=value.Substring(0,value.IndexOf('\0'));
							}
						}
					}
				}
				if ( url!=null )
				{
					String[] parts;
					// The split is repeated so that a URL taken from a URL format that carries a
					// second line also yields a title.
					parts=url.Split('\n');
					if ( parts.Length>1 )
					{
						url=parts[0];
						title=parts[1];
					}
					DownloadTask task=new DownloadTask();
					task.Url=url.Trim();
					// The trimmed title, or null, goes into UserAgent.
					task.UserAgent=title==null ? null : title.Trim();
					mainForm.OpenItemDialog(task);
				}
			}
			catch( Exception )
			{
			}
			// Reached whether or not extraction threw, so every drop ends the blink and restores
			// the greyed icon.
			blinkTimer.Stop();
		
			isDragOver=false;
			this.Refresh();
		}

		public void OnDragEnter( Object sender, DragEventArgs e )
		{
			// The true argument lets data that can be converted to these formats count as present.
			if ( !e.Data.GetDataPresent(DataFormats.Text) &&
				 !e.Data.GetDataPresent("FileName",true) &&
				 !e.Data.GetDataPresent("FileContents",true) )
			{
				e.Effect=DragDropEffects.None;
				return;
			}
			e.Effect=DragDropEffects.Copy;
			isDragOver=true;
			this.Refresh();
			blinkTimer.Start();
		}

		private void OnDragLeave( Object sender, System.EventArgs e )
		{
			blinkTimer.Stop();
			isDragOver=false;
			this.Refresh();
		}
	}
}
