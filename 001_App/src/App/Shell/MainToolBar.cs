/*
 * Draws a flat main toolbar itself and tracks which button the mouse is over or holding down. The
 * mouse handlers find the button under the cursor by its horizontal position, store it in the hot
 * or pressed field and call Refresh. OnPaint then draws each button through DrawButton according
 * to that state. Images come from the context's shared image list, where each hover image sits
 * thirteen slots after its normal image. ApplyTooltipState keeps the toggle button, its tooltip
 * and the general option in step.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Threading;

namespace App.Shell
{
	/// <summary>
	/// Barra de ferramentas principal da aplicação.
	/// </summary>
	public class MainToolBar : ToolBar
	{
		/// <summary>
		/// Button the cursor is over, or null when it is over none; it is painted with its hover
		/// image.
		/// </summary>
		private ToolBarButton hotButton;
		/// <summary>
		/// Button under the cursor when a mouse button went down; it is cleared on release or
		/// leave, and it takes precedence over hotButton when painting.
		/// </summary>
		private ToolBarButton pressedButton;

		public ToolBarButton Button01;

		public ToolBarButton Button02;

		public ToolBarButton Button03;

		public ToolBarButton Button04;

		public ToolBarButton Button05;

		public ToolBarButton Button06;

		public ToolBarButton Button07;

		public ToolBarButton Button08;

		public ToolBarButton Button10;

		public ToolBarButton Button11;

		public ToolBarButton Button12;

		public ToolBarButton Button13;

		public ToolBarButton Button09;

		/// <summary>
		/// Supplies the image list and the options that ApplyTooltipState writes and reads.
		/// </summary>
		private AppContext appContext;

		/// <summary>
		/// Construtor.
		/// </summary>
		/// <param name="context">Contexto central da aplicação.</param>
		public MainToolBar(AppContext context)
		{
			this.appContext = context;

			// The list must hold 13 normal images, each with a hover image at its index plus 13,
			// because DrawButton reads both.
			this.ImageList = context.Images;
			this.Font = new Font (FlatStyler.DecodeString(45370162, 3), 7f);
			// The base toolbar lays out the button rectangles, and GetButtonAt and DrawButton read
			// them back.
			this.InitializeButtons();

			// With UserPaint set, OnPaint below does all the button drawing; DoubleBuffer and
			// AllPaintingInWmPaint keep the repaint on each mouse change from flickering.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			this.MouseMove += new MouseEventHandler(this.HandleMouseMove);
			this.MouseDown += new MouseEventHandler(this.HandleMouseDown);
			this.MouseUp += new MouseEventHandler(this.HandleMouseUp);
			this.MouseLeave +=new EventHandler(this.HandleMouseLeave);
		}

		/// <summary>
		/// Evento executado ao mouse insacar a área da barra.
		/// </summary>
		protected void HandleMouseLeave(object sender, EventArgs e)
		{
			// Both states are dropped so no button stays highlighted or sunk after the cursor
			// leaves.
			this.pressedButton = null;
			this.hotButton = null;
			this.Refresh();
		}

		/// <summary>
		/// Evento executado ao soltar o botão do mouse.
		/// </summary>
		protected void HandleMouseUp(object sender, MouseEventArgs e)
		{
			// Only the pressed state is cleared; the hot button stays, so the button under the
			// cursor goes back to its hover look.
			this.pressedButton = null;
			this.Refresh();
		}

		/// <summary>
		/// Método que representa o evento MouseMove do Windows.Forms
		/// </summary>
		/// <param name="e">Os parâmetros relacionados com este evento.</param>
		protected void HandleMouseMove(object sender, MouseEventArgs e)
		{
			ToolBarButton button;

			// Repaints only when the cursor moves onto another button or into empty space, not on
			// every move.
			if ((button = this.GetButtonAt (e.X)) != this.hotButton) {
				this.hotButton = button;
				this.Refresh();
			}
		}
		
		/// <summary>
		/// Método que representa o evento MouseDown do Windows.Forms
		/// </summary>
		/// <param name="e">Os parâmetros relacionados com este evento.</param>
		protected void HandleMouseDown(object sender, MouseEventArgs e)
		{
			ToolBarButton button;

			// A second press on the button that is already pressed causes no repaint.
			if ((button = this.GetButtonAt (e.X)) != this.pressedButton) {
				this.pressedButton = button;
				this.Refresh();
			}
		}

		/// <summary>
		/// Encontra um ToolBarButton na posição especificada por uma coordenada horizontal.
		/// </summary>
		/// <param name="x">Coordenada horizontal da posição onde consta o ToolBarButton.</param>
		/// <returns>O ToolBarButton encontrado na coordenada.</returns>
		public ToolBarButton GetButtonAt (int x)
		{
			// Buttons are checked in collection order and both edges count, so on a shared border
			// the left button wins; for X 100 and Width 40, x from 100 to 140 matches. Separators
			// can match too, and the vertical position is never tested.
			foreach (ToolBarButton button in this.Buttons) {
				if (button.Rectangle.X <= x)
					if ((button.Rectangle.Width + button.Rectangle.X) >= x)
						return button;
			}
			// Null when x lies past the last button or the collection is empty.
			return null;
		}

		/// <summary>
		/// Método que representa o evento Paint do Windows.Forms
		/// </summary>
		/// <param name="e">Os parâmetros relacionados com este evento.</param>
		protected override void OnPaint (PaintEventArgs e)
		{
			// Pressed is tested first, so a held button is drawn sunk rather than hot even while
			// the cursor is over it.
			foreach (ToolBarButton button in this.Buttons)
				if (this.pressedButton == button)
					this.DrawButton (e.Graphics, button, false, true);
				else if (this.hotButton == button)
					this.DrawButton (e.Graphics, button, true, false);
				else this.DrawButton (e.Graphics, button, false, false);
		}

		/// <summary>
		/// Método principal de desenho desta barra de ferramentas.
		/// </summary>
		/// <param name="graphics">Graphics do Windows.Forms do painel a ser redesenhado.</param>
		/// <param name="button">O ToolBarButton do valor solicitado.</param>
		/// <param name="hot">Se o mouse está pousado neste painel antes deste método.</param>
		/// <param name="pressed">Se o mouse pressionou de verdade o painel.</param>
		protected void DrawButton (Graphics graphics, ToolBarButton button, bool hot, bool pressed)
		{
			int imageX, imageY, textX, textY;
			StringFormat format;
			Image image;

			// A separator gets only a vertical line in the middle of its rectangle, with no image
			// or text; for X 100 and Width 8, the line is drawn at x 103.
			if (button.Style == ToolBarButtonStyle.Separator) {
				int lineX = button.Rectangle.X + (button.Rectangle.Width - 2) / 2;
				int lineTop = button.Rectangle.Y + 2;
				int lineEnd = button.Rectangle.X - 2;

				graphics.DrawLine (SystemPens.ControlDark, lineX, lineTop, lineX, lineEnd);
				return;
			}

			// Fetched before the enabled check because its width centres the icon in both
			// branches.
			image = this.ImageList.Images[button.ImageIndex];

			//com relação ao ícone
			imageX = button.Rectangle.X + (button.Rectangle.Width - image.Width) / 2;
			// Fixed offsets place the icon 3 pixels and the caption 47 pixels below the top of the
			// 60-pixel bar.
			imageY = 3;

			format = new StringFormat ();

			format.Alignment = StringAlignment.Center;

			if (button.Enabled) {
				//com relação ao texto
				textX = button.Rectangle.X;
				textY = 47;

				// A held or pushed button moves its icon and text one pixel right and down to look
				// sunk; only a pushed toggle also gets the checked frame.
				if (pressed || button.Pushed) {
					if (button.Pushed)
						ControlPaint.DrawButton (graphics, button.Rectangle, ButtonState.Checked);

					imageX++;
					imageY++;
					textX++;
					textY++;
				}

				// Hot or held buttons that are not pushed use the hover image; for Button05 at
				// index 7, this reads index 20.
				if (!button.Pushed && (hot || pressed))
					image = this.ImageList.Images[button.ImageIndex + 13];

				graphics.DrawImage (image, imageX, imageY);

				// The caption is centred across the button width, one font height tall, in the
				// parent's fore colour.
				graphics.DrawString (button.Text, this.Font, new SolidBrush (this.Parent.ForeColor), new Rectangle (textX, textY, button.Rectangle.Width, this.Font.Height), format);
			}
			else {
				// Disabled buttons ignore hot and pressed and draw a greyed image and text at the
				// unshifted positions, against the parent's back colour.
				ControlPaint.DrawImageDisabled(graphics, this.ImageList.Images[button.ImageIndex], imageX, imageY, this.Parent.BackColor);
				ControlPaint.DrawStringDisabled(graphics, button.Text, this.Font, Color.White, new Rectangle(button.Rectangle.X, 47, button.Rectangle.Width, this.Font.Height), format);
			}

			image.Dispose ();
			format.Dispose();
		}

		/// <summary>
		/// Atualiza a configuração, o estado pressionado e a dica do botão de alternância.
		/// </summary>
		/// <param name="active">Se verdadeiro, o botão fica pressionado.</param>
		public void ApplyTooltipState(bool active)
		{
			// The option is written first so the tooltip below formats the value from the same
			// options.
			this.appContext.GetOptions().General.IsActive = active;

			this.Button13.Pushed = active;

			// The tooltip joins the formatted general value with one of two texts, chosen by
			// active.
			this.Button13.ToolTipText = string.Format (ControlLayout.DecodeString(2038158364, 1), ListViewAccess.FormatValue(this.appContext.GetOptions().General.Value), active ? ConstantLookup.DecodeText(1679857139, 5) : StringResolver2.DecodeString(1001342935, 6));

			// The repaint shows or removes the checked frame that DrawButton gives a pushed
			// toggle.
			this.Refresh ();
		}

		/// <summary>
		/// Creates the buttons and separators and sets up the bar; the order of the AddRange array
		/// is the left-to-right order on screen, so Button10 sits between Button03 and Button04.
		/// </summary>
		private void InitializeButtons()
		{
			this.Button01 = new ToolBarButton ();
			this.Button02 = new ToolBarButton ();
			this.Button03 = new ToolBarButton ();
			this.Button10 = new ToolBarButton ();
			this.Button04 = new ToolBarButton ();
			ToolBarButton separator1 = new ToolBarButton ();
			this.Button11 = new ToolBarButton ();
			this.Button12 = new ToolBarButton ();
			ToolBarButton separator2 = new ToolBarButton ();
			this.Button05 = new ToolBarButton ();
			this.Button06 = new ToolBarButton ();
			ToolBarButton separator3 = new ToolBarButton ();
			this.Button07 = new ToolBarButton ();
			this.Button08 = new ToolBarButton ();
			this.Button13 = new ToolBarButton ();
			this.Button09 = new ToolBarButton ();

			separator1.Style = ToolBarButtonStyle.Separator;
			separator2.Style = ToolBarButtonStyle.Separator;
			separator3.Style = ToolBarButtonStyle.Separator;

			this.Appearance = ToolBarAppearance.Flat;

			this.Buttons.AddRange (new ToolBarButton[] { this.Button01, this.Button02, this.Button03, this.Button10, this.Button04, separator1, this.Button11, this.Button12, separator2, this.Button05, this.Button06, separator3, this.Button07, this.Button08, this.Button13, this.Button09 });

			// Wrappable false keeps every button on one row, which suits GetButtonAt because it
			// tests only x.
			this.Name = LocalizedText.DecodeString(1956219839, 6); this.ShowToolTips = true; this.Size = new System.Drawing.Size(638, 60); this.TabIndex = 0; this.Wrappable = false;
			
			// Image indexes 0 to 12 follow the screen order and skip the separators, so each hover
			// image is at its button's index plus 13.
			this.Button01.ImageIndex = 0; this.Button01.Text = StringResolver2.DecodeString(1001342937, 1); this.Button01.ToolTipText = ControlLayout.DecodeString(2038158386, 2);

			this.Button02.ImageIndex = 1; this.Button02.Text = FlatStyler.DecodeString(45370172, 5); this.Button02.ToolTipText = StringResolver2.DecodeString(1001342498, 0);

			this.Button03.ImageIndex = 2; this.Button03.Text = ConstantLookup.DecodeString(348028417, 8); this.Button03.ToolTipText = FlatStyler.DecodeString(45370181, 7);

			this.Button10.ImageIndex = 3; this.Button10.Text = MessageText.DecodeString(1856129594, 6); this.Button10.ToolTipText = ConstantLookup.DecodeString(348028421, 4);

			this.Button04.ImageIndex = 4; this.Button04.Text = ControlLayout.DecodeString(2038158425, 4); this.Button04.ToolTipText = MessageText.DecodeString(1856129580, 3);

			// Button11 and Button12 start disabled, so DrawButton greys them and ignores hover and
			// press.
			this.Button11.Enabled = false; this.Button11.ImageIndex = 5; this.Button11.Text = MessageText.DecodeString(1856129601, 0); this.Button11.ToolTipText = ConstantLookup.DecodeString(348028475, 0);

			this.Button12.Enabled = false; this.Button12.ImageIndex = 6; this.Button12.Text = ConstantLookup.DecodeString(348028913, 7); this.Button12.ToolTipText = FlatStyler.DecodeString(45370209, 6);

			this.Button05.ImageIndex = 7; this.Button05.Text = MessageText.DecodeString(1856129615, 0); this.Button05.ToolTipText = ConstantLookup.DecodeString(348028807, 5);

			this.Button06.ImageIndex = 8; this.Button06.Text = ControlLayout.DecodeString(2038158419, 2); this.Button06.ToolTipText = MessageText.DecodeString(1856129654, 0);

			this.Button07.ImageIndex = 9; this.Button07.Text = ToolBarHandler.DecodeString(482236416, 4); this.Button07.ToolTipText = ConstantLookup.DecodeText(1679857130, 4);

			this.Button08.ImageIndex = 10; this.Button08.Text = ControlLayout.DecodeString(2038158456, 7); this.Button08.ToolTipText = MessageText.DecodeString(1856130432, 6);

			// Button13 is a toggle and gets no tooltip here; ApplyTooltipState sets its tooltip
			// and pushed state.
			this.Button13.ImageIndex = 11; this.Button13.Style = ToolBarButtonStyle.ToggleButton; this.Button13.Text = LocalizedText.DecodeString(1956219814, 1);

			this.Button09.ImageIndex = 12; this.Button09.Text = MessageText.DecodeString(1856130464, 5); this.Button09.ToolTipText = ConstantLookup.DecodeString(348028863, 0);
		}

		/// <summary>
		/// Writes text and a line terminator to writer; the two integer arguments do not affect the
		/// output.
		/// </summary>
		internal static void WriteLineTo(System.IO.TextWriter writer, string text, int key1, int key2)
		{
			writer.WriteLine(text);
		}

		/// <summary>
		/// Returns the thread's current state flags; the integer arguments take no part.
		/// </summary>
		internal static ThreadState GetThreadState(Thread thread, int key1, int key2)
		{
			return thread.ThreadState;
		}

		/// <summary>
		/// Assigns the fore colour directly; the integer arguments take no part.
		/// </summary>
		internal static void SetForeColor(Control control, Color color, int key1, int key2)
		{
			control.ForeColor = color;
		}

		/// <summary>
		/// Assigns the form opacity directly; the integer arguments take no part.
		/// </summary>
		internal static void SetOpacity(Form form, double opacity, int key1, int key2)
		{
			form.Opacity = opacity;
		}
	}
}
