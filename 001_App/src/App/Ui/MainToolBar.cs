/*
 * A toolbar that draws all its buttons itself: thirteen command buttons and three separators,
 * built once in InitializeComponent. On mouse down and mouse move, ButtonAt finds the button under
 * the cursor's x position and stores it in hotButton or pressedButton, and the toolbar repaints
 * only when that stored button changes. OnPaint passes every button to DrawButton with hot and
 * pressed flags taken from those two fields. SetLocked writes a flag through the owning MainForm,
 * updates ZoomButton and its tooltip, and repaints.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace App.Ui
{
	public class MainToolBar : ToolBar
	{
		public ToolBarButton NewButton;
		public ToolBarButton OpenButton;
		public ToolBarButton SaveButton;
		public ToolBarButton CutButton;
		public ToolBarButton BoldButton;
		public ToolBarButton ItalicButton;
		public ToolBarButton UnderlineButton;
		public ToolBarButton AlignButton;
		public ToolBarButton HelpButton;
		public ToolBarButton PrintButton;
		public ToolBarButton CopyButton;
		public ToolBarButton PasteButton;
		public ToolBarButton ZoomButton;
		private MainForm mainForm;
		/// <summary>
		/// Set by HandleMouseDown and cleared only in HandleMouseLeave; OnPaint gives it the hot
		/// flag unless it is also pressedButton.
		/// </summary>
		private ToolBarButton hotButton;
		/// <summary>
		/// Set by HandleMouseMove and cleared on mouse up or leave; in OnPaint it wins over
		/// hotButton.
		/// </summary>
		private ToolBarButton pressedButton;
		public MainToolBar(MainForm mainForm)
		{
			this.mainForm = mainForm;
			ႳႳ.ႨႨ(this, mainForm.yl, 78, 81);
			ChildForm.Ⴜ(this, new Font(Resources.Ⴜ(742034805, 7), 7f), 427, 481);
			InitializeComponent();
			// These three styles make OnPaint the only painter and buffer its output, so
			// DrawButton replaces the stock ToolBar rendering without flicker.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			EventBinder.ႷႥ(this, HandleMouseDown, 515, 625);
			EventBinder.ႷႥ(this, HandleMouseMove, 538, 617);
			this.MouseUp += new MouseEventHandler(HandleMouseUp);
			this.MouseLeave += new EventHandler(HandleMouseLeave);
		}
		protected void HandleMouseLeave(object sender, EventArgs e)
		{
			pressedButton = null;
			hotButton = null;
			ControlSetter.Ⴄ(this, 582, 539);
		}
		/// <summary>
		/// Only the pressed state is cleared here; hotButton stays set until the cursor leaves the
		/// toolbar.
		/// </summary>
		protected void HandleMouseUp(object sender, MouseEventArgs e)
		{
			pressedButton = null;
			ControlSetter.Ⴄ(this, 543, 578);
		}
		protected void HandleMouseDown(object sender, MouseEventArgs e)
		{
			ToolBarButton button = ButtonAt(MouseHelper.Ⴅ(e, 420, 407));
			// Comparing first means repeated events over the same button, or over empty space
			// where ButtonAt returns null, cause no repaint.
			if (button != hotButton)
			{
				hotButton = button;
				this.Refresh();
			}
		}
		protected void HandleMouseMove(object sender, MouseEventArgs e)
		{
			ToolBarButton button = ButtonAt(MouseHelper.Ⴅ(e, 121, 74));
			if (button != pressedButton)
			{
				pressedButton = button;
				this.Refresh();
			}
		}
		/// <summary>
		/// Only the horizontal position is tested. The method returns the first button in
		/// collection order whose span, from its left value to left plus width with both ends
		/// included, holds x, and null otherwise. For left 40 and width 23, any x from 40 to 63
		/// matches, and at a shared edge the earlier button wins.
		/// </summary>
		public ToolBarButton ButtonAt(int x)
		{
			foreach (ToolBarButton item in ႳႠ.ႷႨ(this, 109, 66))
			{
				Rectangle rectangle = ButtonGeometry.Ⴃ(item, 736, 671);
				if (App.Ui.Layout.ႰႣ(ref rectangle, 261, 301) > x)
				{
					continue;
				}

				rectangle = ButtonGeometry.Ⴃ(item, 910, 1009);
				int width = RectangleMath.Ⴅ(ref rectangle, 30, 15);
				rectangle = ButtonGeometry.Ⴃ(item, 364, 275);
				if (width + App.Ui.Layout.ႰႣ(ref rectangle, 255, 215) >= x)
				{
					return item;
				}
			}

			return null;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			foreach (ToolBarButton current in ႳႠ.ႷႨ(this, 761, 726))
			{
				// A button held in both fields is drawn pressed and not hot.
				if (pressedButton == current)
				{
					DrawButton(Lookup.ႳႷ(e, 496, 441), current, false, true);
					continue;
				}

				if (hotButton == current)
				{
					DrawButton(Lookup.ႳႷ(e, 816, 889), current, true, false);
					continue;
				}

				DrawButton(Lookup.ႳႷ(e, 576, 521), current, false, false);
			}
		}
		protected void DrawButton(Graphics graphics, ToolBarButton button, bool hot, bool pressed)
		{
			Rectangle rectangle;
			// For a separator, the two points passed to Painter share lineX, the middle of the
			// span minus 2, and run from 2 pixels below the top to 2 above the bottom. For left
			// 100 and span 8, lineX is 100 + 6 / 2 = 103.
			if (ႳႤ.Ⴍ(button, 97, 125) == ToolBarButtonStyle.Separator)
			{
				rectangle = ButtonGeometry.Ⴃ(button, 359, 280);
				int left = App.Ui.Layout.ႰႣ(ref rectangle, 545, 521);
				rectangle = ButtonGeometry.Ⴃ(button, 311, 328);
				int lineX = left + (RectangleMath.Ⴅ(ref rectangle, 297, 312) - 2) / 2;
				rectangle = ButtonGeometry.Ⴃ(button, 739, 668);
				int top = App.Ui.Layout.ႰႣ(ref rectangle, 900, 941) + 2;
				rectangle = ButtonGeometry.Ⴃ(button, 992, 927);
				int bottom = RectangleCalc.Ⴗ(ref rectangle, 40, 47) - 2;
				Painter.Ⴗ(graphics, ImageSource.Ⴜ(434, 504), lineX, top, lineX, bottom, 457, 431);
				return;
			}

			Image image = Ⴗ.ႭႷ(ImageListProvider.Ⴜ(this, 198, 185), 159, 198)[ButtonStateQuery.ႨႣ(button, 536, 547)];
			rectangle = ButtonGeometry.Ⴃ(button, 905, 1014);
			int buttonX = App.Ui.Layout.ႰႣ(ref rectangle, 316, 276);
			rectangle = ButtonGeometry.Ⴃ(button, 26, 101);
			// This centres the image across the button, so a span of 24 with an image 16 wide
			// gives buttonX + 4. imageY and textY are fixed offsets.
			int imageX = buttonX + (RectangleMath.Ⴅ(ref rectangle, 398, 415) - ImageSizer.Ⴃ(image, 694, 732)) / 2;
			int imageY = 3;
			StringFormat stringFormat = new StringFormat();
			ResourceStrings.Ⴜ(stringFormat, StringAlignment.Center, 576, 524);
			if (StringHelper.ႰႷ(button, 540, 539))
			{
				rectangle = ButtonGeometry.Ⴃ(button, 214, 169);
				int textX = App.Ui.Layout.ႰႣ(ref rectangle, 259, 299);
				int textY = 47;
				// A pressed button, or one the state query reports true for, shifts its image and
				// text one pixel right and down. The checked background from MenuStateSync is
				// drawn first so it lies underneath them.
				if (pressed || ButtonStateQuery.ႨႥ(button, 606, 637))
				{
					if (ButtonStateQuery.ႨႥ(button, 655, 684))
					{
						MenuStateSync.DrawToolButton(graphics, ButtonGeometry.Ⴃ(button, 154, 229), ButtonState.Checked, 559, 590);
					}

					imageX++;
					imageY++;
					textX++;
					textY++;
				}

				if (!ButtonStateQuery.ႨႥ(button, 710, 741) && (hot || pressed))
				{
					// The highlight image is 13 entries after the button's own ImageIndex, so the
					// list needs an entry there for every button that can be hot or pressed.
					image = base.ImageList.Images[button.ImageIndex + 13];
				}

				graphics.DrawImage(image, imageX, imageY);
				rectangle = button.Rectangle;
				graphics.DrawString(button.Text, this.Font, new SolidBrush(base.Parent.ForeColor), new Rectangle(textX, textY, rectangle.Width, this.Font.Height), stringFormat);
			}
			else
			{
				// In this branch the ControlPaint disabled renderers are used, and the hot and
				// pressed flags have no effect.
				System.Windows.Forms.ControlPaint.DrawImageDisabled(graphics, base.ImageList.Images[button.ImageIndex], imageX, imageY, base.Parent.BackColor);
				rectangle = button.Rectangle;
				int x = rectangle.X;
				rectangle = button.Rectangle;
				System.Windows.Forms.ControlPaint.DrawStringDisabled(graphics, button.Text, this.Font, Color.White, new Rectangle(x, 47, rectangle.Width, this.Font.Height), stringFormat);
			}

			image.Dispose();
			stringFormat.Dispose();
		}
		public void SetLocked(bool locked)
		{
			// The locked value goes into a flag reached through mainForm and decides which of two
			// strings ends the zoom tooltip.
			mainForm.ႰႰ().adh.Ⴀ = locked;
			ႳႠ.ႷႷ(ZoomButton, locked, 386, 406);
			ZoomButton.ToolTipText = ႠႳ.Ⴓ(Lookup.ႳႭ(212424323, 0), Ⴗ.Ⴃ(mainForm.ႰႰ().adh.fw), locked ? ResourceStrings.ResourceKeys.Ⴐ(1203724517, 4) : LiteralPool.Ⴀ(2007120666, 6), 651, 647);
			this.Refresh();
		}
		/// <summary>
		/// The array order fixes the order that OnPaint draws in and ButtonAt searches in, with the
		/// separators at positions 5, 8 and 11. ZoomButton alone is a ToggleButton.
		/// </summary>
		private void InitializeComponent()
		{
			NewButton = new ToolBarButton();
			OpenButton = new ToolBarButton();
			SaveButton = new ToolBarButton();
			PrintButton = new ToolBarButton();
			CutButton = new ToolBarButton();
			CopyButton = new ToolBarButton();
			PasteButton = new ToolBarButton();
			BoldButton = new ToolBarButton();
			ItalicButton = new ToolBarButton();
			UnderlineButton = new ToolBarButton();
			AlignButton = new ToolBarButton();
			ZoomButton = new ToolBarButton();
			HelpButton = new ToolBarButton();
			ToolBarButton separator1 = new ToolBarButton();
			ToolBarButton separator2 = new ToolBarButton();
			ToolBarButton separator3 = new ToolBarButton();
			StringHelper.ႰႰ(separator1, ToolBarButtonStyle.Separator, 1018, 961);
			StringHelper.ႰႰ(separator2, ToolBarButtonStyle.Separator, 675, 664);
			StringHelper.ႰႰ(separator3, ToolBarButtonStyle.Separator, 821, 782);
			ႷႼ.Ⴓ(this, ToolBarAppearance.Flat, 769, 855);
			ToolBar.ToolBarButtonCollection buttons = ႳႠ.ႷႨ(this, 764, 723);
			ToolBarButton[] array = new ToolBarButton[16];
			array[0] = NewButton;
			array[1] = OpenButton;
			array[2] = SaveButton;
			array[3] = PrintButton;
			array[4] = CutButton;
			array[5] = separator1;
			array[6] = CopyButton;
			array[7] = PasteButton;
			array[8] = separator2;
			array[9] = BoldButton;
			array[10] = ItalicButton;
			array[11] = separator3;
			array[12] = UnderlineButton;
			array[13] = AlignButton;
			array[14] = ZoomButton;
			array[15] = HelpButton;
			buttons.AddRange(array);
			Ⴈ.ႳႭ(this, App.Ui.Layout.Ⴜ(1171164939, 0), 905, 912);
			Resources.ႭႣ(this, true, 682, 722);
			ႤႠ.Ⴅ(this, new Size(638, 60), 845, 812);
			ႷႭ.Ⴃ(this, 0, 271, 335);
			ႠႰ.Ⴜ(this, false, 749, 696);
			ႤႥ.Ⴀ(NewButton, 0, 678, 654);
			ControlSetter.ႠႣ(NewButton, LiteralPool.Ⴀ(2007120669, 8), 409, 440);
			ႷႥ.ႰႳ(NewButton, Lookup.ႳႭ(212424404, 2), 936, 1017);
			ႤႥ.Ⴀ(OpenButton, 1, 910, 934);
			ControlSetter.ႠႣ(OpenButton, Resources.Ⴜ(742034786, 8), 414, 447);
			ႷႥ.ႰႳ(OpenButton, LiteralPool.Ⴀ(2007120653, 2), 864, 817);
			ႤႥ.Ⴀ(SaveButton, 2, 778, 802);
			ControlSetter.ႠႣ(SaveButton, SystemReport.DecryptString(1321210977, 6), 572, 541);
			ႷႥ.ႰႳ(SaveButton, Resources.Ⴜ(742034787, 2), 677, 756);
			ႤႥ.Ⴀ(PrintButton, 3, 438, 414);
			ControlSetter.ႠႣ(PrintButton, MessageText.Ⴜ(396600742, 3), 704, 737);
			ႷႥ.ႰႳ(PrintButton, SystemReport.DecryptString(1321211007, 0), 160, 241);
			ႤႥ.Ⴀ(CutButton, 4, 502, 478);
			ControlSetter.ႠႣ(CutButton, Lookup.ႳႭ(212424389, 6), 441, 408);
			ႷႥ.ႰႳ(CutButton, MessageText.Ⴜ(396600750, 6), 227, 178);
			App.Ui.Layout.ႰႳ(CopyButton, false, 179, 239);
			ႤႥ.Ⴀ(CopyButton, 5, 442, 402);
			ControlSetter.ႠႣ(CopyButton, MessageText.Ⴜ(396600772, 2), 93, 124);
			ႷႥ.ႰႳ(CopyButton, SystemReport.DecryptString(1321210960, 5), 392, 473);
			App.Ui.Layout.ႰႳ(PasteButton, false, 157, 193);
			ႤႥ.Ⴀ(PasteButton, 6, 550, 526);
			ControlSetter.ႠႣ(PasteButton, SystemReport.DecryptString(1321211118, 6), 825, 792);
			PasteButton.ToolTipText = Resources.Ⴜ(742034748, 0);
			BoldButton.ImageIndex = 7;
			BoldButton.Text = MessageText.Ⴜ(396600776, 0);
			BoldButton.ToolTipText = SystemReport.DecryptString(1321211132, 0);
			ItalicButton.ImageIndex = 8;
			ItalicButton.Text = Lookup.ႳႭ(212424501, 2);
			ItalicButton.ToolTipText = MessageText.Ⴜ(396600821, 6);
			UnderlineButton.ImageIndex = 9;
			UnderlineButton.Text = StringLookup.Ⴓ(1544384658, 6);
			UnderlineButton.ToolTipText = ResourceStrings.ResourceKeys.Ⴐ(1203724527, 6);
			AlignButton.ImageIndex = 10;
			AlignButton.Text = Lookup.ႳႭ(212424484, 1);
			AlignButton.ToolTipText = MessageText.Ⴜ(396599819, 8);
			ZoomButton.ImageIndex = 11;
			ZoomButton.Style = ToolBarButtonStyle.ToggleButton;
			ZoomButton.Text = App.Ui.Layout.Ⴜ(1171164941, 8);
			HelpButton.ImageIndex = 12;
			HelpButton.Text = MessageText.Ⴜ(396599844, 6);
			HelpButton.ToolTipText = SystemReport.DecryptString(1321211090, 3);
		}
		/// <summary>
		/// Each static helper below does one property read, property write or event subscription on
		/// its first argument, and its two int arguments do not change the result.
		/// </summary>
		internal static void SetChecked(RadioButton radioButton, bool value, int key1, int key2)
		{
			radioButton.Checked = value;
		}
		internal static ListView.ColumnHeaderCollection GetColumns(ListView listView, int key1, int key2)
		{
			return listView.Columns;
		}
		internal static void AddColumnClickHandler(ListView listView, ColumnClickEventHandler handler, int key1, int key2)
		{
			listView.ColumnClick += handler;
		}
		internal static void AddValueChangedHandler(NumericUpDown numericUpDown, EventHandler handler, int key1, int key2)
		{
			numericUpDown.ValueChanged += handler;
		}
		internal static ICredentials GetCredentials(WebProxy proxy, int key1, int key2)
		{
			return proxy.Credentials;
		}
		internal static void SetEnabled(MenuItem menuItem, bool value, int key1, int key2)
		{
			menuItem.Enabled = value;
		}
		internal static object GetTag(Control control, int key1, int key2)
		{
			return control.Tag;
		}
		internal static int GetColumn(ColumnClickEventArgs e, int key1, int key2)
		{
			return e.Column;
		}
	}
}
