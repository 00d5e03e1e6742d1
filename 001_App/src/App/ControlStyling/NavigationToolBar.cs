/*
 * A toolbar that draws its own buttons, holding thirteen buttons and three separators. The
 * constructor builds the buttons, switches the control to user painting and hooks the mouse
 * handlers. Those handlers use GetButtonAt to store the button under the cursor in hoverButton or
 * pressedButton, and they repaint when that button changes. OnPaint then calls DrawButton once per
 * button, with flags chosen from those two fields. UpdateToggleState writes a checked value to the
 * host and the zoom button, rebuilds that button's tooltip and repaints.
 */
namespace App.ControlStyling
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;

	public class NavigationToolBar : ToolBar
	{
		public ToolBarButton NewButton;
		public ToolBarButton OpenButton;
		public ToolBarButton SaveButton;
		public ToolBarButton UndoButton;
		public ToolBarButton CopyButton;
		public ToolBarButton PasteButton;
		public ToolBarButton FindButton;
		public ToolBarButton ReplaceButton;
		public ToolBarButton HelpButton;
		public ToolBarButton PrintButton;
		public ToolBarButton RedoButton;
		public ToolBarButton CutButton;
		public ToolBarButton ZoomButton;
		private HostForm host;
		/// <summary>
		/// Set by HandleMouseDown and cleared by HandleMouseLeave; null means no button gets the
		/// hovered flag in OnPaint.
		/// </summary>
		private ToolBarButton hoverButton;
		/// <summary>
		/// Set by HandleMouseMove and cleared on mouse up or leave; OnPaint checks it before
		/// hoverButton, so a button matching both is drawn with the pressed flag.
		/// </summary>
		private ToolBarButton pressedButton;

		public NavigationToolBar(HostForm host)
		{
			this.host = host;

			ControlLayout.ႤႤ(this, host.xz, 152, 186);
			ControlAppearance.Ⴍ(this, new Font(ResourceStrings.Ⴜ(698460802, 6), 7), 971, 906);

			InitializeComponent();

			// With these styles OnPaint does the drawing, and double buffering keeps the frequent
			// Refresh calls from the mouse handlers from flickering.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			EventBinder.ႭႠ(this, new MouseEventHandler(HandleMouseDown), 716, 753);
			EventBinder.ႭႠ(this, new MouseEventHandler(HandleMouseMove), 804, 794);
			MouseUp += new MouseEventHandler(HandleMouseUp);
			MouseLeave += new EventHandler(HandleMouseLeave);
		}

		protected void HandleMouseLeave(object sender, EventArgs e)
		{
			// Clearing both fields drops every highlight once the cursor leaves the control.
			this.pressedButton = null;
			this.hoverButton = null;

			ControlRefresher.Ⴍ(this, 621, 636);
		}

		protected void HandleMouseUp(object sender, MouseEventArgs e)
		{
			this.pressedButton = null;
			ControlRefresher.Ⴍ(this, 865, 880);
		}

		protected void HandleMouseDown(object sender, MouseEventArgs e)
		{
			ToolBarButton button = GetButtonAt(MouseArgsReader.ႨႭ(e, 864, 822));

			// Repainting only when the result changes avoids a full Refresh on every event;
			// GetButtonAt returns null over gaps, and that also counts as a change.
			if (button != this.hoverButton)
			{
				this.hoverButton = button;
				Refresh();
			}
		}

		protected void HandleMouseMove(object sender, MouseEventArgs e)
		{
			ToolBarButton button = GetButtonAt(MouseArgsReader.ႨႭ(e, 181, 227));
			// Same change check as HandleMouseDown, but the result goes to pressedButton.
			if (button != this.pressedButton)
			{
				this.pressedButton = button;
				Refresh();
			}
		}

		/// <summary>
		/// Returns the first button, in collection order, where the value from RectangleOps.ႰႤ is
		/// at most x and x is at most that value plus the one from MathHelper.ႤႤ; returns null when
		/// no button matches. Both ends are inclusive, so with values 10 and 24, any x from 10 to
		/// 34 hits.
		/// </summary>
		public ToolBarButton GetButtonAt(int x)
		{
			IEnumerator enumerator = ButtonCollections.Ⴜ(this, 912, 899).GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ToolBarButton button = (ToolBarButton)enumerator.Current;

					Rectangle bounds = ButtonGeometry.ႨႨ(button, 397, 403);

					if (RectangleOps.ႰႤ(ref bounds, 872, 813) <= x)
					{
						bounds = ButtonGeometry.ႨႨ(button, 710, 728);
						int width = MathHelper.ႤႤ(ref bounds, 200, 238);
						bounds = ButtonGeometry.ႨႨ(button, 661, 651);

						if (width + RectangleOps.ႰႤ(ref bounds, 887, 818) >= x)
						{
							return button;
						}
					}
				}
			}
			finally
			{
				// Disposing the enumerator in finally matches what foreach does, so the early
				// return inside the loop still releases it.
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}

			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			foreach (ToolBarButton button in ButtonCollections.Ⴜ(this, 901, 918))
			{
				// The pressed check comes first, so hovered and pressed are never both passed as
				// true.
				if (this.pressedButton == button)
				{
					DrawButton(ToolBarDrawing.GraphicsProvider.ႷႳ(e, 231, 158), button, false, true);
				}
				else if (this.hoverButton == button)
				{
					DrawButton(ToolBarDrawing.GraphicsProvider.ႷႳ(e, 181, 204), button, true, false);
				}
				else
				{
					DrawButton(ToolBarDrawing.GraphicsProvider.ႷႳ(e, 126, 7), button, false, false);
				}
			}
		}

		protected void DrawButton(Graphics graphics, ToolBarButton button, bool hovered, bool pressed)
		{
			Rectangle bounds;

			// A separator is drawn as a single line and returns early, before the image and
			// StringFormat are created. With values 100 and 8, lineX is 100 + (8 - 2) / 2 = 103,
			// and the line ends are pulled in by 2 at the top and bottom.
			if (ControlAppearance.ႳႰ.Ⴈ(button, 859, 817) == ToolBarButtonStyle.Separator)
			{
				bounds = ButtonGeometry.ႨႨ(button, 408, 390);
				int left = RectangleOps.ႰႤ(ref bounds, 176, 245);
				bounds = ButtonGeometry.ႨႨ(button, 577, 607);
				int lineX = left + (MathHelper.ႤႤ(ref bounds, 763, 733) - 2) / 2;
				bounds = ButtonGeometry.ႨႨ(button, 827, 805);
				int lineTop = RectangleOps.ႰႤ(ref bounds, 518, 576) + 2;
				bounds = ButtonGeometry.ႨႨ(button, 817, 815);
				int lineBottom = ControlStateUpdater.GetRectHeight(ref bounds, 49, 62) - 2;
				ImageRenderer.ႤႥ(graphics, ControlAppearance.Ⴜ(796, 851), lineX, lineTop, lineX, lineBottom, 574, 587);
				return;
			}

			Image image = CharSearch.Ⴜ(ControlsHelper.ႭႷ(this, 516, 613), 263, 351)[ControlAppearance.ႠႤ(button, 94, 17)];
			bounds = ButtonGeometry.ႨႨ(button, 433, 431);
			int buttonLeft = RectangleOps.ႰႤ(ref bounds, 773, 832);
			bounds = ButtonGeometry.ႨႨ(button, 109, 115);
			// With 100 and 40 from the bounds and 16 from ButtonSettings.ႨႨ on the image, imageX =
			// 100 + 12 = 112; the image row is fixed at 3 and the text row at 47.
			int imageX = buttonLeft + (MathHelper.ႤႤ(ref bounds, 352, 326) - ButtonSettings.ႨႨ(image, 334, 307)) / 2;
			int imageY = 3;
			StringFormat format = new StringFormat();
			ႠႭ.ႥႭ(format, StringAlignment.Center, 903, 911);

			// When StringFormatter.ႣႠ is false, the image and text use ControlPaint's disabled
			// drawing, with no hover or press handling.
			if (!StringFormatter.ႣႠ(button, 79, 58))
			{
				ControlPaint.DrawImageDisabled(graphics, base.ImageList.Images[button.ImageIndex], imageX, imageY, base.Parent.BackColor);
				ControlPaint.DrawStringDisabled(graphics, button.Text, Font, Color.White, new Rectangle(button.Rectangle.X, 47, button.Rectangle.Width, Font.Height), format);
			}
			else
			{
				bounds = ButtonGeometry.ႨႨ(button, 612, 634);
				int textX = RectangleOps.ႰႤ(ref bounds, 919, 978);
				int textY = 47;

				// The one-pixel shift of image and text applies when pressed or when
				// ControlFlags.ႭႰ holds; the checked frame is drawn only in the latter case.
				if (pressed || ControlsHelper.ControlFlags.ႭႰ(button, 156, 162))
				{
					if (ControlsHelper.ControlFlags.ႭႰ(button, 621, 595))
					{
						ControlDrawer.ႤႣ(graphics, ButtonGeometry.ႨႨ(button, 409, 391), ButtonState.Checked, 279, 382);
					}
					imageX++;
					imageY++;
					textX++;
					textY++;
				}

				// ImageIndex values 0 to 12 are assigned in InitializeComponent, so the alternate
				// image sits 13 slots later; the image list must hold that second set.
				if (!ControlsHelper.ControlFlags.ႭႰ(button, 782, 816) && (hovered || pressed))
				{
					image = base.ImageList.Images[button.ImageIndex + 13];
				}

				graphics.DrawImage(image, imageX, imageY);
				graphics.DrawString(button.Text, Font, new SolidBrush(base.Parent.ForeColor), new Rectangle(textX, textY, button.Rectangle.Width, Font.Height), format);
			}

			image.Dispose();
			format.Dispose();
		}

		/// <summary>
		/// Writes isChecked to the host's acm.Ⴃ and to ZoomButton through ႤႠ.Ⴃ, then rebuilds the
		/// tooltip from acm.fx and one of two strings picked by isChecked. Refresh is needed
		/// because the toolbar paints itself.
		/// </summary>
		public void UpdateToggleState(bool isChecked)
		{
			host.ႭႭ().acm.Ⴃ = isChecked;
			ႤႠ.Ⴃ(this.ZoomButton, isChecked, 499, 500);
			this.ZoomButton.ToolTipText = ႠႭ.ႥႰ(ResourceStrings.Ⴜ(698460449, 8), StatusFormatter.Ⴈ(this.host.ႭႭ().acm.fx), isChecked ? ButtonTextSetter.Ⴀ(1643350836, 1) : StringTable.Ⴗ(799153128, 4), 910, 956);
			Refresh();
		}

		/// <summary>
		/// The AddRange order fixes both the search order in GetButtonAt and the drawing order in
		/// OnPaint. Image indexes run 0 to 12 in toolbar order, which the +13 offset in DrawButton
		/// relies on; ZoomButton is the toggle that UpdateToggleState updates.
		/// </summary>
		private void InitializeComponent()
		{
			NewButton = new ToolBarButton();
			OpenButton = new ToolBarButton();
			SaveButton = new ToolBarButton();
			PrintButton = new ToolBarButton();
			UndoButton = new ToolBarButton();
			RedoButton = new ToolBarButton();
			CutButton = new ToolBarButton();
			CopyButton = new ToolBarButton();
			PasteButton = new ToolBarButton();
			FindButton = new ToolBarButton();
			ReplaceButton = new ToolBarButton();
			ZoomButton = new ToolBarButton();
			HelpButton = new ToolBarButton();
			ToolBarButton firstSeparator = new ToolBarButton();
			ToolBarButton secondSeparator = new ToolBarButton();
			ToolBarButton thirdSeparator = new ToolBarButton();
			ControlAccessors.SetButtonStyle(firstSeparator, ToolBarButtonStyle.Separator, 801, 891);
			ControlAccessors.SetButtonStyle(secondSeparator, ToolBarButtonStyle.Separator, 50, 104);
			ControlAccessors.SetButtonStyle(thirdSeparator, ToolBarButtonStyle.Separator, 10, 80);
			ToolBarLayout.ႰႳ(this, ToolBarAppearance.Flat, 653, 716);
			ButtonCollections.Ⴜ(this, 461, 478).AddRange(new ToolBarButton[]
			{
				NewButton,
				OpenButton,
				SaveButton,
				PrintButton,
				UndoButton,
				firstSeparator,
				RedoButton,
				CutButton,
				secondSeparator,
				CopyButton,
				PasteButton,
				thirdSeparator,
				FindButton,
				ReplaceButton,
				ZoomButton,
				HelpButton
			});
			ToolBarDrawing.GraphicsProvider.Ⴓ(this, SoundPlayer.DecodeString(1341499078, 1), 837, 855);
			WindowSettings.SetToolTipsShown(this, true, 21, 67);
			WindowSettings.SetControlSize(this, new Size(638, 60), 675, 661);
			ImageListSettings.ႳႷ(this, 0, 709, 708);
			ToolBarSettings.ႤႤ(this, false, 72, 108);
			ButtonSettings.ႨႰ.Ⴗ(NewButton, 0, 273, 344);
			ButtonTextSetter.ႳႷ(NewButton, ToolbarController.DecodeString(2143023245, 7), 1019, 939);
			ToolTipSetter.Ⴗ(NewButton, ResourceStrings.Ⴜ(698459868, 8), 69, 43);
			ButtonSettings.ႨႰ.Ⴗ(OpenButton, 1, 914, 987);
			ButtonTextSetter.ႳႷ(OpenButton, Ⴈ.CaptionText.Ⴓ(425193389, 2), 203, 155);
			ToolTipSetter.Ⴗ(OpenButton, StringTable.Ⴗ(799152927, 8), 658, 764);
			ButtonSettings.ႨႰ.Ⴗ(SaveButton, 2, 992, 937);
			ButtonTextSetter.ႳႷ(SaveButton, StringTable.Ⴗ(799153099, 7), 971, 923);
			ToolTipSetter.Ⴗ(SaveButton, Ⴈ.CaptionText.Ⴓ(425192971, 6), 493, 387);
			ButtonSettings.ႨႰ.Ⴗ(this.PrintButton, 3, 883, 826);
			ButtonTextSetter.ႳႷ(this.PrintButton, ButtonSettings.ႨႰ.Ⴀ(737391768, 1), 1000, 952);
			ToolTipSetter.Ⴗ(this.PrintButton, ButtonStyles.Ⴃ(117341030, 7), 608, 526);
			ButtonSettings.ႨႰ.Ⴗ(this.UndoButton, 4, 760, 689);
			ButtonTextSetter.ႳႷ(this.UndoButton, ResourceStrings.Ⴜ(698459886, 7), 53, 101);
			ToolTipSetter.Ⴗ(this.UndoButton, ButtonSettings.ႨႰ.Ⴀ(737391788, 6), 575, 593);
			ControlEnabler.ႣႨ(this.RedoButton, false, 649, 684);
			ButtonSettings.ႨႰ.Ⴗ(this.RedoButton, 5, 847, 774);
			ButtonTextSetter.ႳႷ(this.RedoButton, ButtonSettings.ႨႰ.Ⴀ(737391800, 4), 888, 808);
			ToolTipSetter.Ⴗ(this.RedoButton, ButtonStyles.Ⴃ(117341002, 5), 887, 793);
			ControlEnabler.ႣႨ(this.CutButton, false, 895, 858);
			ButtonSettings.ႨႰ.Ⴗ(this.CutButton, 6, 13, 68);
			ButtonTextSetter.ႳႷ(this.CutButton, ButtonStyles.Ⴃ(117340914, 2), 674, 754);
			CutButton.ToolTipText = Ⴈ.CaptionText.Ⴓ(425193069, 5);
			CopyButton.ImageIndex = 7;
			CopyButton.Text = Ⴈ.CaptionText.Ⴓ(425191149, 5);
			CopyButton.ToolTipText = ButtonStyles.Ⴃ(117340898, 6);
			PasteButton.ImageIndex = 8;
			PasteButton.Text = ResourceStrings.Ⴜ(698459894, 3);
			PasteButton.ToolTipText = ButtonSettings.ႨႰ.Ⴀ(737391818, 0);
			this.FindButton.ImageIndex = 9;
			this.FindButton.Text = StringTable.Ⴅ(107390782, 6);
			this.FindButton.ToolTipText = ButtonTextSetter.Ⴀ(1643350841, 4);
			ReplaceButton.ImageIndex = 10;
			ReplaceButton.Text = ResourceStrings.Ⴜ(698459779, 8);
			ReplaceButton.ToolTipText = ButtonSettings.ႨႰ.Ⴀ(737391864, 2);
			ZoomButton.ImageIndex = 11;
			ZoomButton.Style = ToolBarButtonStyle.ToggleButton;
			ZoomButton.Text = ButtonSettings.ႨႰ.Ⴀ(737393801, 0);
			this.HelpButton.ImageIndex = 12;
			this.HelpButton.Text = ButtonSettings.ႨႰ.Ⴀ(737392408, 3);
			this.HelpButton.ToolTipText = ButtonStyles.Ⴃ(117340877, 6);
		}

		/// <summary>
		/// Returns the button the ToolBar click event reports.
		/// </summary>
		internal static ToolBarButton GetClickedButton(ToolBarButtonClickEventArgs e, int key1, int key2)
		{
			ToolBarButton button = e.Button;

			return button;
		}

		/// <summary>
		/// Returns the state the item is about to take, read from NewValue, not its current state.
		/// </summary>
		internal static CheckState GetCheckState(ItemCheckEventArgs e, int key1, int key2)
		{
			CheckState state = e.NewValue;

			return state;
		}
	}
}
