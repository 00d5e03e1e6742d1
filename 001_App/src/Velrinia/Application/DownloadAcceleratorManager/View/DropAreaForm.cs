/*
 * Shows a small borderless, semi-transparent, topmost 48x48 window that turns URLs dragged onto it
 * into Download objects for the main application. DragEnter accepts text, file group descriptor or
 * URL data, sets a link effect, switches painting to the active image and starts a timer that
 * makes the icon blink. DragDrop pulls a URL and an optional file name out of whichever format is
 * present and passes them to mainApp.addDownload. DragDrop and DragLeave both stop the timer and
 * repaint the greyed image. The right-click menu is the one used by the main application's notify
 * icon.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.Resources;
using Velrinia.Application.DownloadAcceleratorManager.Model;

namespace Velrinia.Application.DownloadAcceleratorManager.View
{
	public partial class DropAreaForm : Form
	{

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Owner application: it supplies the shared context menu and receives every download built
		/// from a drop.
		/// </summary>
		private DownloadAcceleratorManager mainApp;
		
		/// <summary>
		/// onMouseDown records the screen position and sets isMouseDown on a left-button press, and
		/// onMouseUp clears the flag on release.
		/// </summary>
		private Point mouseDownPosition;

		private ImageList imageList;
		
		private bool isMouseDown;
		/// <summary>
		/// True from an accepted DragEnter until the next DragLeave or DragDrop; OnPaint uses it to
		/// choose between the active and the greyed image.
		/// </summary>
		private bool isDragEntered;
		
		private System.Windows.Forms.Timer uiAnimator;


		public DropAreaForm (DownloadAcceleratorManager mainApp) : base ()	
		{
			isMouseDown = false;
			isDragEntered = false;
			
			this.AllowDrop = true;
			this.mainApp = mainApp;

			InitializeComponent ();
			// This must run after InitializeComponent, because the 48x48 ClientSize the region is
			// built from is set there.
			Region = Velrinia.Tool.Win32.Graphics.createRoundRegion (this, ClientSize.Width, ClientSize.Height);

			
			Text = "DAM";

			addContextMenu ();
			addUiAnimator ();
			
			Refresh ();
			
			GC.Collect ();			
		}
			
		
		private void addContextMenu () 
		{
			ContextMenu = mainApp.contextMenuNotifyIcon;
		}
		
		
		private void addUiAnimator ()
		{
			uiAnimator = new System.Windows.Forms.Timer ();
			// Each 500 ms tick draws the greyed image, sleeps 250 ms, then draws the active image,
			// so during a drag the icon blinks about twice a second.
			uiAnimator.Interval = 500;
			uiAnimator.Tick += new System.EventHandler (onAnimateUi);			
		}
			
		
		protected void onAnimateUi (object sender, EventArgs args)
		{
			Graphics g = Graphics.FromHwnd (Handle);
			drawInactiveImage (g);
			Thread.Sleep (250);
			drawActiveImage (g);
			
			GC.Collect ();
		}
			
			
		protected override void OnPaint (PaintEventArgs args)
		{
			// Nothing is drawn while imageList is unset; only image 0 of the list is ever drawn.
			if (imageList != null) {				
				if (isDragEntered) {
					drawActiveImage (args.Graphics);
				} else {
					drawInactiveImage (args.Graphics);
				}
			}			
		}

			
		protected void drawActiveImage (Graphics graphics)
		{
			if (graphics != null) {					
				graphics.DrawImage (imageList.Images [0], ClientRectangle.X, ClientRectangle.Y, 48, 48);
			}
		}
		
			
		protected void drawInactiveImage (Graphics graphics)
		{
			if (graphics != null) {			
				ControlPaint.DrawImageDisabled (graphics, imageList.Images [0], ClientRectangle.X, ClientRectangle.Y, imageList.TransparentColor);
			}				
		}
		
		
		private void onMouseDown (object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) {				
				mouseDownPosition = MousePosition;
				isMouseDown = true;
			}		
		}
		
		
		private void onMouseUp (object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) {				
				isMouseDown = false;
			}
		}

		
		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose ();
				}
			}
			base.Dispose (disposing);
		}

		
		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container ();
			
			ResourceManager resources = new System.Resources.ResourceManager (typeof (DropAreaForm));
			this.imageList = new System.Windows.Forms.ImageList (this.components);
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size (48, 48);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject ("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size (5, 13);
			this.ClientSize = new System.Drawing.Size (48, 48);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DropAreaForm";
			this.Opacity = 0.7F;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			
			this.MouseDown += new MouseEventHandler (onMouseDown);			
			this.MouseUp += new MouseEventHandler (onMouseUp);			
			this.DragDrop += new System.Windows.Forms.DragEventHandler (this.DropAreaForm_DragDrop);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler (onMouseMove);
			this.DragEnter += new System.Windows.Forms.DragEventHandler (this.DropAreaForm_DragEnter);
			this.DragLeave += new System.EventHandler (this.DropAreaForm_DragLeave);
		}
			
		
		public void DropAreaForm_DragDrop (object sender, System.Windows.Forms.DragEventArgs e)
		{			
			try {
				String url = null;
				String fileInfo = null;
		
				// Plain text is tried first; browsers and text editors may supply the URL and a
				// title on separate lines.
				url = e.Data.GetData (typeof (String)) as String;
				
				// A null string becomes an empty array, so control falls through to the binary
				// formats below.
				String[] splittedText = (url == null ? new String [0] : url.Split (new Char [1] { '\n' }));
				
				//Full URI dragged from Browser or TextEditor.
				if (splittedText.Length > 1) {				
					url = splittedText [0];
					fileInfo = splittedText [1];
			        
			        //Address Bar drag and drop.
				} else {				
			    	// For a file group descriptor, the first 512 bytes are read and the name is
			    	// copied one byte at a time from offset 76 up to the first zero byte. A name
			    	// ending in ".url" (any case) loses that suffix and becomes fileInfo, so
			    	// "Example Page.url" gives "Example Page"; url keeps whatever single-line text
			    	// was read above.
			    	Stream stream = (Stream)e.Data.GetData ("FileGroupDescriptor");
			    	
			    	if (stream != null) {
						byte[] fileGroupDescriptor = new byte[512];
						stream.Read (fileGroupDescriptor, 0, 512);
						stream.Close ();
						StringBuilder fileName = new StringBuilder ();
						
						for (int i = 76; fileGroupDescriptor [i] != 0; i++) {
							fileName.Append ((char)fileGroupDescriptor [i]);
						}
						
						if (fileName.ToString (fileName.Length - 4, 4).ToLower ().Equals (".url")) {
							fileInfo = fileName.ToString (0, fileName.Length - 4);
						}
						
					} else {
						MemoryStream ms = null;
						
						// The ASCII URL format is tried before the Unicode one, and both are cut
						// at the first NUL character.
						ms = e.Data.GetData ("UniformResourceLocator") as MemoryStream;
						if (ms != null) {
							String data = Encoding.ASCII.GetString (ms.ToArray ()); 
							url = data.Substring (0, data.IndexOf ('\0'));
						
						} else {						
							ms = e.Data.GetData ("UniformResourceLocatorW") as MemoryStream;									
							if (ms != null) {
								String data = Encoding.Unicode.GetString (ms.ToArray ()); 
								url = data.Substring (0, data.IndexOf ('\0'));
							}
						}
					}								
				}
				  
				if (url != null) {
			        //Internet Explorer's weird naming implementation.			        
					String[] splittedUrl = url.Split (new Char [1] { '\n' });	
					if (splittedUrl.Length > 1) {												
						url = splittedUrl [0];											
						fileInfo = splittedUrl [1];
					}					
			
					Download download = new Download ();			
					download.url = url.Trim ();
					// fileInfo stays null when no name was found, so the download may carry only a
					// URL.
					download.fileInfo = (fileInfo == null ? null : fileInfo.Trim ());
					
					mainApp.addDownload (download);
				}
			} catch (Exception) {	
				//ignore
			}
				
			uiAnimator.Stop ();
			isDragEntered = false;
			Refresh ();
		}
	
			
		public void DropAreaForm_DragEnter (object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only these three formats are accepted, and the last two allow conversion; anything
			// else gets DragDropEffects.None, so no drop follows.
			if (e.Data.GetDataPresent (DataFormats.Text) ||
				e.Data.GetDataPresent ("FileGroupDescriptor", true) ||
				e.Data.GetDataPresent ("UniformResourceLocator", true)) {

				e.Effect = DragDropEffects.Link;

				isDragEntered = true;				
				Refresh ();
				
				uiAnimator.Start ();					

			} else {
				e.Effect = DragDropEffects.None;
			}		
		}	
		
		
		private void DropAreaForm_DragLeave (object sender, System.EventArgs e)
		{
			uiAnimator.Stop ();
			isDragEntered = false;
			Refresh ();									
		}
	}
}
