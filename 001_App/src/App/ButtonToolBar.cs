/*
 * Implements a flat toolbar that paints its own buttons, tracking which button the mouse hovers
 * over and which it holds down, and redrawing the whole bar whenever either changes. Mouse
 * handlers update the two tracked buttons through GetButtonAt, and OnPaint then draws each button
 * with DrawButton in its pushed, hot or plain state. InitializeButtons builds thirteen buttons
 * split by three separators, and UpdateToggleState keeps the twelfth (toggle) button in step with
 * a flag held by the owning form. A set of static helpers each run one library call only when
 * their two integer keys XOR to a fixed value.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Management;
using System.Net;
using System.Net.Sockets;

namespace App {
	/// <summary>
	/// Summary description for Toolbar.
	/// </summary>
	public class ButtonToolBar : ToolBar {
		public ToolBarButton FirstButton;
		public ToolBarButton SecondButton;
		public ToolBarButton ThirdButton;
		public ToolBarButton FifthButton;
		public ToolBarButton EighthButton;
		public ToolBarButton NinthButton;
		public ToolBarButton TenthButton;
		public ToolBarButton EleventhButton;
		public ToolBarButton ThirteenthButton;
		public ToolBarButton FourthButton;
		public ToolBarButton SixthButton;
		public ToolBarButton SeventhButton;
		public ToolBarButton TwelfthButton;

		/// <summary>
		/// Owning form; UpdateToggleState reads and writes its state through it.
		/// </summary>
		MainForm mainForm;
		/// <summary>
		/// Button under the cursor, set on mouse move and cleared on leave; null when the cursor is
		/// over no button.
		/// </summary>
		private ToolBarButton hotButton;
		/// <summary>
		/// Button under the cursor at mouse-down; cleared on mouse-up or leave, so it only lasts
		/// while the button is held.
		/// </summary>
		private ToolBarButton pressedButton;

		public ButtonToolBar(MainForm owner) {
			this.mainForm = owner;
			this.Parent = owner.xs;
			// Size 7 keeps captions small enough to fit under the icons in the 60-pixel-high bar.
			this.Font = new System.Drawing.Font(RegistryHelper.Ⴜ(1583522882, 8), 7);

			this.InitializeButtons();

			// All painting is done in OnPaint, double buffered, so the full Refresh on every hover
			// change does not flicker.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.MouseLeave += new System.EventHandler(this.HandleMouseLeave);
			// Hover tracking runs on MouseMove and press tracking on MouseDown, whatever the
			// handler names say.
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.HandleMouseDown);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HandleMouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HandleMouseUp);
		}

		protected void HandleMouseLeave(object sender, System.EventArgs e) {
			this.pressedButton = null;
			this.hotButton = null;
			// Clearing both states on leave makes every button draw plain again.
			this.Refresh();
		}

		protected void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			this.pressedButton = null;
			this.Refresh();   
		}

		/// <summary>
		/// Runs on MouseMove: updates hotButton and repaints only when the cursor has crossed onto
		/// a different button, or off all of them.
		/// </summary>
		protected void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			ToolBarButton button = this.GetButtonAt(e.X);

			if(button != this.hotButton) {
				this.hotButton = button; 
				this.Refresh();
			}                
		}

		/// <summary>
		/// Runs on MouseDown: records the button under the cursor as pressed, repainting only on a
		/// change.
		/// </summary>
		protected void HandleMouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			ToolBarButton button = this.GetButtonAt(e.X);

			if(button != this.pressedButton) {
				this.pressedButton = button; 
				this.Refresh();
			}   
		}

		/// <summary>
		/// Only the x coordinate is tested, and both edges are inclusive, so on a shared edge the
		/// earlier button in Buttons wins. Separators are in Buttons and can be returned too.
		/// </summary>
		public ToolBarButton GetButtonAt(int x) {

			foreach(ToolBarButton button in this.Buttons) {
				Rectangle bounds = button.Rectangle;

				if(bounds.X <= x && bounds.X + bounds.Width >= x) {
					return button;
			   } 
			}
			return null;
		}

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			foreach(ToolBarButton button in this.Buttons) {

				// Pressed takes priority over hot, so a held button draws pressed even while also
				// hovered.
				if(this.pressedButton == button) {
					this.DrawButton(e.Graphics, button, false, true);
				}
				else if(this.hotButton == button) {
					this.DrawButton(e.Graphics, button, true, false);
				}
				else {
					this.DrawButton(e.Graphics, button, false, false);
				}
			}
		}

		protected void DrawButton(Graphics graphics, ToolBarButton button, bool hot, bool pressed) {
			Rectangle bounds;

			switch(button.Style) {
				case ToolBarButtonStyle.Separator: {
					bounds = button.Rectangle;
					// Centres a 2-pixel-wide line in the separator; for a separator 8 wide at X
					// 100 the line sits at 103.
					int lineX = bounds.X + (bounds.Width - 2) / 2;
					int lineTop = bounds.Width + 2;
					int lineBottom = NativeWindowHelper.SelectRectangleEdge(ref bounds, 798, 840) - 2;
					graphics.DrawLine(SettingsStore.GetGuidePen(731, 646), lineX, lineTop, lineX, lineBottom);
					return;
				}
				
				default: {
					Image image = this.ImageList.Images[button.ImageIndex];
					bounds = button.Rectangle;

					// Centres the icon horizontally: a button 60 wide at X 0 with a 32-pixel icon
					// draws it at X 14.
					int imageX = bounds.X + (bounds.Width - image.Width) / 2;
					int imageY = 3;
					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;
				
					if(button.Enabled) {
						int textX = bounds.X;
						// Caption sits at a fixed 47 pixels from the top, below the icon, within
						// the bar's 60-pixel height.
						int textY = 47;

						// A pushed toggle gets a sunken Checked frame; both pushed and pressed
						// shift icon and caption one pixel down and right for a pressed look.
						if(pressed || button.Pushed) {
							if(button.Pushed) {
								System.Windows.Forms.ControlPaint.DrawButton(graphics, bounds, ButtonState.Checked);
							}
							imageX++;
							imageY++;
							textX++;
							textY++;
						}

						if(!button.Pushed && (hot || pressed)) {
							// The image list holds a second set of icons 13 places after the
							// normal ones, used for hover and press; a pushed toggle keeps its
							// normal icon.
							image = this.ImageList.Images[button.ImageIndex + 13];
						}

						graphics.DrawImage(image, imageX, imageY);
						graphics.DrawString(button.Text, this.Font, new System.Drawing.SolidBrush(this.Parent.ForeColor), new System.Drawing.Rectangle(textX, textY, bounds.Width, this.Font.Height), format);  
					}
					else {
						// Disabled buttons are drawn greyed with no hover, press or pushed offset.
						System.Windows.Forms.ControlPaint.DrawImageDisabled(graphics, this.ImageList.Images[button.ImageIndex], imageX, imageY, this.Parent.BackColor);
						System.Windows.Forms.ControlPaint.DrawStringDisabled(graphics, button.Text, this.Font, System.Drawing.Color.White, new System.Drawing.Rectangle(bounds.X, 47, bounds.Width, this.Font.Height), format);
					}

					image.Dispose();
					format.Dispose();
					break;
				}
			}
		}

		/// <summary>
		/// Stores the toggle flag in the form's state first, then mirrors it on the twelfth button
		/// and rebuilds its tooltip from a fixed prefix, a value from the same state and a suffix
		/// chosen by the flag; Refresh redraws the pushed frame.
		/// </summary>
		public void UpdateToggleState(bool pushed) {

			mainForm.ႭႭ().Ⴐ.fm = pushed;
			this.TwelfthButton.Pushed = pushed;

			this.TwelfthButton.ToolTipText = SettingsStore.Concatenate(RegistryHelper.Ⴜ(1583525164, 0), Ⴃ.Ⴍ(mainForm.ႭႭ().Ⴐ.fn), pushed ? NameLookup.Ⴍ(1946976900, 4) : NativeWindow.ႭႣ(458255720, 3), 819, 771);
			this.Refresh(); 
		}

		private void InitializeButtons() {
			this.FirstButton = new ToolBarButton();
			this.SecondButton = new ToolBarButton();
			this.ThirdButton = new ToolBarButton();
			this.FourthButton = new ToolBarButton();
			this.FifthButton = new ToolBarButton();
			this.SixthButton = new ToolBarButton();
			this.SeventhButton = new ToolBarButton();
			this.EighthButton = new ToolBarButton();
			this.NinthButton = new ToolBarButton();
			this.TenthButton = new ToolBarButton();
			this.EleventhButton = new ToolBarButton();
			this.TwelfthButton = new ToolBarButton();
			this.ThirteenthButton = new ToolBarButton();

			// Separators are not kept in fields; they only need their style and a place in the
			// Buttons order.
			ToolBarButton firstSeparator = new ToolBarButton(), secondSeparator = new ToolBarButton(), thirdSeparator = new ToolBarButton();
			firstSeparator.Style = ToolBarButtonStyle.Separator;
			secondSeparator.Style = ToolBarButtonStyle.Separator;
			thirdSeparator.Style = ToolBarButtonStyle.Separator;
			
			this.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			// Sixteen entries: thirteen buttons with separators after the fifth, seventh and
			// ninth. This order sets the left-to-right layout and the order GetButtonAt searches.
			this.Buttons.AddRange(new ToolBarButton[] {this.FirstButton,
															this.SecondButton,
															this.ThirdButton,
															this.FourthButton,
															this.FifthButton,
															firstSeparator,
															this.SixthButton,
															this.SeventhButton,
															secondSeparator,
															this.EighthButton,
															this.NinthButton,
															thirdSeparator,
															this.TenthButton,
															this.EleventhButton,
															this.TwelfthButton,
															this.ThirteenthButton});

			ႰႣ.ႭႳ.ႠႷ(this, StringTable.Ⴄ(537781428, 1), 120, 120);
			NativeWindow.Deserializer.ႰႷ(this, true, 931, 935);
			this.Size = new System.Drawing.Size(638, 60);
			NativeWindow.Deserializer.ႰႰ(this, 0, 386, 479);
			// Non-wrappable keeps all buttons on one row, matching the single-row hit testing and
			// fixed caption height.
			this.Wrappable = false;

			// FirstButton
			this.FirstButton.ImageIndex = 0;
			this.FirstButton.Text = Ⴀ.e.Ⴓ(440371756, 3);
			this.FirstButton.ToolTipText = RegistryHelper.Ⴜ(1583525112, 1);

			// SecondButton
			this.SecondButton.ImageIndex = 1;
			this.SecondButton.Text = NativeWindow.Ⴍ(1887824692, 0);
			this.SecondButton.ToolTipText = NativeWindow.ႭႣ(458255736, 8);

			// ThirdButton
			this.ThirdButton.ImageIndex = 2;
			this.ThirdButton.Text = NativeWindow.ႭႣ(458254487, 6);
			this.ThirdButton.ToolTipText = NativeWindow.Ⴍ(1887825446, 1);

			// FourthButton
			this.FourthButton.ImageIndex = 3;
			this.FourthButton.Text = StringTable.Ⴄ(537782773, 5);
			this.FourthButton.ToolTipText = ValueNames.Ⴍ(1273758266, 0);

			// FifthButton
			this.FifthButton.ImageIndex = 4;
			this.FifthButton.Text = RegistryHelper.ႠႳ(773785672, 6);
			this.FifthButton.ToolTipText = FileUtil.ႤႤ(534147470, 7);

			// SixthButton
			ValueConverter.Ⴅ(this.SixthButton, false, 44, 98);
			this.SixthButton.ImageIndex = 5;
			this.SixthButton.Text = FileUtil.ႤႤ(534147572, 7);
			this.SixthButton.ToolTipText = ValueNames.Ⴍ(1273758306, 2);

			// SeventhButton
			ValueConverter.Ⴅ(this.SeventhButton, false, 70, 8);
			this.SeventhButton.ImageIndex = 6;
			this.SeventhButton.Text = ValueNames.Ⴍ(1273758379, 0);
			this.SeventhButton.ToolTipText = NativeWindow.Ⴍ(1887825420, 6);

			// EighthButton
			this.EighthButton.ImageIndex = 7;
			this.EighthButton.Text = NativeWindow.Ⴍ(1887821875, 6);
			this.EighthButton.ToolTipText = ValueNames.Ⴍ(1273758391, 8);

			// NinthButton
			this.NinthButton.ImageIndex = 8;
			this.NinthButton.Text = RegistryHelper.Ⴜ(1583525096, 4);
			this.NinthButton.ToolTipText = FileUtil.ႤႤ(534147566, 7);

			// TenthButton
			this.TenthButton.ImageIndex = 9;
			this.TenthButton.Text = ValueNames.Ⴍ(1273757980, 4);
			this.TenthButton.ToolTipText = NameLookup.Ⴍ(1946976927, 7);

			// EleventhButton
			this.EleventhButton.ImageIndex = 10;
			this.EleventhButton.Text = NativeWindow.ႭႣ(458255501, 5);
			this.EleventhButton.ToolTipText = FileUtil.ႤႤ(534147387, 2);

			// TwelfthButton
			this.TwelfthButton.ImageIndex = 11;
			// Only this button toggles; it has no tooltip here because UpdateToggleState supplies
			// it.
			this.TwelfthButton.Style = ToolBarButtonStyle.ToggleButton;
			this.TwelfthButton.Text = FileUtil.ႤႤ(534150045, 4);

			// ThirteenthButton
			this.ThirteenthButton.ImageIndex = 12;
			this.ThirteenthButton.Text = StringTable.Ⴄ(537782745, 8);
			this.ThirteenthButton.ToolTipText = ValueNames.Ⴍ(1273758447, 3);
        }

		/// <summary>
		/// Loads only when the keys XOR to 67, for example 64 and 3; any other pair returns null
		/// without touching the file.
		/// </summary>
		internal static Image LoadImageFromFile(string path, int key1, int key2) {
			switch(key2^key1) {
				case 67:
					return Image.FromFile(path); 
			}
			return null;
		}

		/// <summary>
		/// Returns the control's height only for keys that XOR to 23, otherwise 0.
		/// </summary>
		internal static int GetControlHeight(Control control, int key1, int key2) {
			switch(key2^key1) {
				case 23:
					return control.Height;
			}
			return 0;
		}

		/// <summary>
		/// Returns the file length in bytes only for keys that XOR to 81, otherwise 0.
		/// </summary>
		internal static long GetFileLength(FileInfo file, int key1, int key2) {
			switch(key2^key1) {
				case 81:
					return file.Length;
			}
			return 0;  
		}

		/// <summary>
		/// Parses only for keys that XOR to 121, where uint.Parse throws on text that is not a
		/// valid unsigned number; other keys return 0 without parsing.
		/// </summary>
		internal static uint ParseUInt(string text, int key1, int key2) {
			switch(key2^key1) {
				case 121:
					return uint.Parse(text);
			}
			return 0;
		}

		/// <summary>
		/// Sets the Accept header only for keys that XOR to 38; otherwise the request is left
		/// unchanged.
		/// </summary>
		internal static void SetAccept(HttpWebRequest request, string accept, int key1, int key2) {
			switch(key2^key1) {
				case 38:
					request.Accept = accept;
					break;
			}
		}

		/// <summary>
		/// Replaces only for keys that XOR to 30; otherwise returns null, not the input text.
		/// </summary>
		internal static string ReplaceText(string text, string oldValue, string newValue, int key1, int key2) {
			switch(key2^key1) {
				case 30:
					return text.Replace(oldValue, newValue);
			}
			return null;
		}

		/// <summary>
		/// Receives up to size bytes into buffer only for keys that XOR to 64, returning the count
		/// read; other keys return 0 without reading.
		/// </summary>
		internal static int ReceiveBytes(Socket socket, byte[] buffer, int size, SocketFlags flags, int key1, int key2) {
			switch(key2^key1) {
				case 64:
					return socket.Receive(buffer, size, flags);
			}
			return 0;
		}

		/// <summary>
		/// Releases only for keys that XOR to 5, returning the new reference count from
		/// Marshal.ReleaseComObject; other keys return 0.
		/// </summary>
		internal static int ReleaseComHandle(object comObject, int key1, int key2) {
			switch(key2^key1) {
				case 5:
					return System.Runtime.InteropServices.Marshal.ReleaseComObject(comObject);
			}
			return 0;
		}
	}
}
