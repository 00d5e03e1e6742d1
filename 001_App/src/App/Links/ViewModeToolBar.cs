/*
 * Runs a self-painted flat toolbar with thirteen image buttons and three separators. The
 * constructor builds the buttons, switches on user painting with double buffering and wires the
 * mouse events. The mouse handlers turn the cursor's x coordinate into a button through ButtonAt
 * and store it in one of two state fields. OnPaint reads those fields to choose how DrawButton
 * renders each button. SetChecked lets the main form set FifteenthButton's toggle state and
 * tooltip from outside. The static methods at the end only pass a single property through.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable CS8618
namespace App.Links {
  public class ViewModeToolBar : ToolBar {
    public ViewModeToolBar(MainForm mainForm) {
      // The form is kept so SetChecked can write the checked flag back into the form's state
      // object.
      _mainForm = mainForm;
      MessageDisplay.ႳႨ(this, mainForm.xz, 387, 440);
      ႭႷႤ.Ⴃ(this, new Font(ResourceLookup.Ⴐ(1680779129, 4), 7f), 481, 479);
      // Buttons are built before the paint styles and mouse handlers are set, so the first paint
      // and the first hit test already see the full button list.
      InitializeButtons();
      // With UserPaint and AllPaintingInWmPaint the control draws itself only in OnPaint, and
      // skips a separate background erase. DoubleBuffer draws off-screen, so the Refresh calls on
      // every hover change do not flicker.
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.DoubleBuffer, true);
      StringHelper.ႠႭ(this, HandleMouseDown, 145, 170);
      global::App.Links.ႳႷ.ႰႣ(this, HandleMouseMove, 789, 843);
      MouseUp += new MouseEventHandler(HandleMouseUp);
      MouseLeave += new EventHandler(HandleMouseLeave);
    }

    /// <summary>
    /// Leaving the control clears both states, so no button stays drawn as pressed or highlighted
    /// once the cursor is outside.
    /// </summary>
    protected void HandleMouseLeave(object sender, EventArgs e) {
      _pressedButton = null;
      _highlightedButton = null;
      ႼႳ.Ⴄ(this, 500, 402);
    }

    /// <summary>
    /// Only the pressed state is cleared on release. The highlighted button keeps its look until
    /// the next mouse down on another button or until the mouse leaves.
    /// </summary>
    protected void HandleMouseUp(object sender, MouseEventArgs e) {
      _pressedButton = null;
      ႼႳ.Ⴄ(this, 592, 566);
    }

    protected void HandleMouseDown(object sender, MouseEventArgs e) {
      // Hit testing uses only the x coordinate, because the buttons sit in one row across the full
      // control height. A press on the gap between buttons yields null and clears the highlight.
      ToolBarButton toolBarButton = ButtonAt(ItemListPanel.GetMouseX(e, 941, 907));
      if (toolBarButton != _highlightedButton) {
        _highlightedButton = toolBarButton;
        Refresh();
      }
    }

    /// <summary>
    /// Every move maps the cursor to a button and stores it as the pressed one. Refresh runs only
    /// when that button changes, so moving within one button does not repaint.
    /// </summary>
    protected void HandleMouseMove(object sender, MouseEventArgs e) {
      ToolBarButton toolBarButton = ButtonAt(ItemListPanel.GetMouseX(e, 755, 725));
      if (toolBarButton != _pressedButton) {
        _pressedButton = toolBarButton;
        Refresh();
      }
    }

    /// <summary>
    /// Returns the first button in list order whose left edge is at or before x and whose left edge
    /// plus width is at or after x. Both ends are inclusive. For example, a button with left 40 and
    /// width 50 matches x = 40 through x = 90, but not 91. Separators can be returned too. It
    /// returns null when x falls outside every button.
    /// </summary>
    public ToolBarButton ButtonAt(int x) {
      foreach (object obj in ToolBarHelper.ႳႨ(this, 79, 82)) {
        var button = (ToolBarButton)obj;
        var bounds = MenuHandler.GetButtonBounds(button, 106, 21);
        if (MenuHandler.GetRectangleX(ref bounds, 591, 595) > x) {
          continue;
        }
        bounds = MenuHandler.GetButtonBounds(button, 505, 390);
        int width = FeatureFlags.Ⴍ(ref bounds, 436, 483);
        bounds = MenuHandler.GetButtonBounds(button, 646, 761);
        if (width + MenuHandler.GetRectangleX(ref bounds, 778, 790) < x) {
          continue;
        }
        return button;
      }
      return null;
    }

    /// <summary>
    /// Each button is painted in list order. A button that is both pressed and highlighted takes
    /// the pressed branch, so the pressed look wins.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
      foreach (object obj in ToolBarHelper.ႳႨ(this, 33, 60)) {
        var button = (ToolBarButton)obj;
        if (_pressedButton == button) {
          DrawButton(ShellPanel.ႳႳ(e, 214, 136), button, false, true);
        } else if (_highlightedButton == button) {
          DrawButton(ShellPanel.ႳႳ(e, 21, 75), button, true, false);
        } else {
          DrawButton(ShellPanel.ႳႳ(e, 460, 402), button, false, false);
        }
      }
    }

    protected void DrawButton(Graphics graphics, ToolBarButton button, bool highlighted, bool pressed) {
      Rectangle bounds;
      // Separators ignore the highlighted and pressed flags entirely. They only get a vertical
      // line and return early, before any image or text is drawn.
      if (ႼႠ.Ⴃ(button, 83, 120) == ToolBarButtonStyle.Separator) {
        bounds = MenuHandler.GetButtonBounds(button, 928, 991);
        int left = MenuHandler.GetRectangleX(ref bounds, 650, 662);
        bounds = MenuHandler.GetButtonBounds(button, 908, 1011);
        // The line sits in the middle of the separator, with two pixels taken off its width first.
        // For example, left 100 and width 8 give lineX = 100 + 3 = 103.
        int lineX = left + (FeatureFlags.Ⴍ(ref bounds, 37, 114) - 2) / 2;
        bounds = MenuHandler.GetButtonBounds(button, 910, 1009);
        // The line is inset two pixels from the top and the bottom of the bounds.
        int top = PathNormalizer.Ⴜ(ref bounds, 473, 505) + 2;
        bounds = MenuHandler.GetButtonBounds(button, 350, 289);
        int bottom = ႳႣ.Ⴅ(ref bounds, 84, 72) - 2;
        MainMenu.DrawGraphLine(graphics, global::App.Links.Ⴈ.ႳႤ(141, 176), lineX, top, lineX, bottom, 884, 849);
        return;
      }
      Image image = SettingsStore.Entry.GetImages(CharSearcher.ႰႷ(this, 965, 918), 94, 83)[CharSummer.ႠႰ(button, 866, 835)];
      bounds = MenuHandler.GetButtonBounds(button, 1003, 916);
      int buttonX = MenuHandler.GetRectangleX(ref bounds, 755, 751);
      bounds = MenuHandler.GetButtonBounds(button, 285, 354);
      // The image is placed horizontally from the button's left edge, plus half of the width value
      // minus a value taken from the image. Its vertical position starts at 3.
      int imageX = buttonX + (FeatureFlags.Ⴍ(ref bounds, 570, 621) - CharSummer.ႠႭ(image, 590, 519)) / 2;
      int imageY = 3;
      var stringFormat = new StringFormat();
      ႣႥ.ႨႨ(stringFormat, StringAlignment.Center, 352, 299);
      if (global::App.Links.Ⴗ.ႥႭ(button, 134, 234)) {
        bounds = MenuHandler.GetButtonBounds(button, 871, 792);
        int textX = MenuHandler.GetRectangleX(ref bounds, 118, 106);
        // Text starts at y = 47, below the image, inside the 60-pixel-tall control set in
        // InitializeButtons.
        int textY = 47;
        // When a button is pushed (its toggle is on), it is drawn sunken even while it is not
        // pressed. The checked frame goes behind it, and the image and text both move one pixel
        // right and down.
        if (pressed || AsyncWebRequestState.IsPushed(button, 155, 160)) {
          if (AsyncWebRequestState.IsPushed(button, 352, 347)) {
            global::App.Links.ႨႤ.Ⴜ(graphics, MenuHandler.GetButtonBounds(button, 377, 262), ButtonState.Checked, 160, 169);
          }
          imageX++;
          imageY++;
          textX++;
          textY++;
        }
        if (!AsyncWebRequestState.IsPushed(button, 62, 5) && (highlighted || pressed)) {
          // A hover or press on a button that is not pushed swaps in the image 13 slots further
          // on. Normal images use indices 0 to 12, so for example TenthButton's index 7 switches
          // to 20.
          image = base.ImageList.Images[button.ImageIndex + 13];
        }
        graphics.DrawImage(image, imageX, imageY);
        graphics.DrawString(button.Text, Font, new SolidBrush(base.Parent.ForeColor), new Rectangle(textX, textY, button.Rectangle.Width, Font.Height), stringFormat);
      } else {
        // The other branch paints both image and text greyed through ControlPaint. It takes the
        // image straight from the ImageList by the button's own index, with no hover variant.
        ControlPaint.DrawImageDisabled(graphics, base.ImageList.Images[button.ImageIndex], imageX, imageY, base.Parent.BackColor);
        ControlPaint.DrawStringDisabled(graphics, button.Text, Font, Color.White, new Rectangle(button.Rectangle.X, 47, button.Rectangle.Width, Font.Height), stringFormat);
      }
      // The image chosen above is disposed after each button is drawn, so the next paint fetches
      // it again.
      image.Dispose();
      stringFormat.Dispose();
    }

    public void SetChecked(bool isChecked) {
      // The flag is stored in the main form's state before the button and tooltip are updated. The
      // tooltip text built next also reads from that same state object.
      _mainForm.ႨႨ().aco.Ⴓ = isChecked;
      global::App.Links.Ⴜ.ႠႠ(FifteenthButton, isChecked, 1012, 967);
      // The tooltip is a formatted string with two slots. The second slot picks one of two texts
      // according to isChecked.
      FifteenthButton.ToolTipText = StringHelper.Ⴜ(ResourceLookup.Ⴐ(1680780886, 3), global::App.Links.Ⴈ.Ⴐ(_mainForm.ႨႨ().aco.ft), isChecked ? BitValues.Ⴓ(45589697, 6) : StringJoiner.Ⴐ(1489060540, 8), 22, 103);
      // Refresh repaints at once, so the pushed look from DrawButton matches the new state.
      Refresh();
    }

    /// <summary>
    /// Creates the buttons and applies the toolbar settings, then sets each button's image index,
    /// text and tooltip.
    /// </summary>
    void InitializeButtons() {
      FirstButton = new ToolBarButton();
      SecondButton = new ToolBarButton();
      ThirdButton = new ToolBarButton();
      FourthButton = new ToolBarButton();
      FifthButton = new ToolBarButton();
      var toolBarButton = new ToolBarButton();
      ႠႣ.Ⴜ(toolBarButton, ToolBarButtonStyle.Separator, 931, 955);
      SeventhButton = new ToolBarButton();
      EighthButton = new ToolBarButton();
      TenthButton = new ToolBarButton();
      EleventhButton = new ToolBarButton();
      ThirteenthButton = new ToolBarButton();
      FourteenthButton = new ToolBarButton();
      FifteenthButton = new ToolBarButton();
      SixteenthButton = new ToolBarButton();
      var toolBarButton3 = new ToolBarButton();
      ႠႣ.Ⴜ(toolBarButton3, ToolBarButtonStyle.Separator, 232, 240);
      var toolBarButton4 = new ToolBarButton();
      ႠႣ.Ⴜ(toolBarButton4, ToolBarButtonStyle.Separator, 600, 576);
      BitValues.ႠႤ(this, ToolBarAppearance.Flat, 519, 607);
      var buttons = ToolBarHelper.ႳႨ(this, 702, 675);
      // Array order sets both the left-to-right layout and the order ButtonAt searches. Separators
      // take slots 5, 8 and 11, which is why the numbered fields skip Sixth, Ninth and Twelfth.
      var array = new ToolBarButton[16];
      array[0] = FirstButton;
      int num = 1;
      array[num] = SecondButton;
      num++;
      array[num] = ThirdButton;
      num++;
      array[num] = FourthButton;
      num++;
      array[num] = FifthButton;
      num++;
      array[num] = toolBarButton;
      num++;
      array[num] = SeventhButton;
      num++;
      array[num] = EighthButton;
      num++;
      array[num] = toolBarButton3;
      num++;
      array[num] = TenthButton;
      num++;
      array[num] = EleventhButton;
      num++;
      array[num] = toolBarButton4;
      num++;
      array[num] = ThirteenthButton;
      num++;
      array[num] = FourteenthButton;
      num++;
      array[num] = FifteenthButton;
      num++;
      array[num] = SixteenthButton;
      buttons.AddRange(array);
      ႥႨ.Ⴄ(this, FlagNameTable.ႨႤ(791389424, 5), 415, 472);
      global::App.Links.ႨႤ.ႭႥ(this, true, 354, 288);
      // The control is fixed at 638 by 60. The text row at y = 47 in DrawButton depends on this
      // height.
      MenuHandler.SetControlSize(this, new Size(638, 60), 246, 145);
      ႳႣ.Ⴜ(this, 0, 489, 412);
      BitValues.ႠႰ(this, false, 410, 384);
      // Image indices run 0 to 12 across the non-separator buttons in array order. DrawButton's
      // +13 hover offset relies on this numbering.
      CharBuffers.Ⴈ(FirstButton, 0, 181, 245);
      ႣႷ.ႥႨ(FirstButton, KeyDecoder.Ⴐ(1158475207, 7), 739, 687);
      ႭႥ.ႠႥ(FirstButton, ResourceLookup.Ⴐ(1680780897, 7), 558, 609);
      CharBuffers.Ⴈ(SecondButton, 1, 159, 223);
      ႣႷ.ႥႨ(SecondButton, global::App.Links.ႨႷ.Ⴐ(1525181658, 5), 946, 1022);
      ႭႥ.ႠႥ(SecondButton, StringJoiner.Ⴐ(1489060536, 7), 472, 407);
      CharBuffers.Ⴈ(ThirdButton, 2, 856, 792);
      ႣႷ.ႥႨ(ThirdButton, StringJoiner.Ⴐ(1489061000, 5), 699, 759);
      ႭႥ.ႠႥ(ThirdButton, global::App.Links.ႨႷ.Ⴐ(1525180957, 1), 298, 357);
      CharBuffers.Ⴈ(FourthButton, 3, 439, 503);
      ႣႷ.ႥႨ(FourthButton, FlagNameTable.ႨႤ(791390519, 8), 531, 607);
      ႭႥ.ႠႥ(FourthButton, MainMenu.DecodeLookupString(1559168523, 4), 652, 707);
      CharBuffers.Ⴈ(FifthButton, 4, 732, 668);
      ႣႷ.ႥႨ(FifthButton, RegionHelper.DecodeString(1257370441, 1), 227, 175);
      ႭႥ.ႠႥ(FifthButton, ErrorTextTable.Ⴃ(1501826732, 2), 273, 350);
      CharSummer.Ⴜ(SeventhButton, false, 601, 637);
      CharBuffers.Ⴈ(SeventhButton, 5, 765, 701);
      ႣႷ.ႥႨ(SeventhButton, ErrorTextTable.Ⴃ(1501826694, 2), 258, 334);
      ႭႥ.ႠႥ(SeventhButton, MainMenu.DecodeLookupString(1559168610, 3), 501, 442);
      CharSummer.Ⴜ(EighthButton, false, 718, 746);
      CharBuffers.Ⴈ(EighthButton, 6, 729, 665);
      ႣႷ.ႥႨ(EighthButton, MainMenu.DecodeLookupString(1559168664, 6), 642, 718);
      EighthButton.ToolTipText = global::App.Links.ႨႷ.Ⴐ(1525180982, 5);
      TenthButton.ImageIndex = 7;
      TenthButton.Text = global::App.Links.ႨႷ.Ⴐ(1525180009, 4);
      TenthButton.ToolTipText = MainMenu.DecodeLookupString(1559168655, 5);
      EleventhButton.ImageIndex = 8;
      EleventhButton.Text = ResourceLookup.Ⴐ(1680781203, 6);
      EleventhButton.ToolTipText = ErrorTextTable.Ⴃ(1501826701, 3);
      ThirteenthButton.ImageIndex = 9;
      ThirteenthButton.Text = MainMenu.DecodeLookupString(1559168300, 7);
      ThirteenthButton.ToolTipText = BitValues.Ⴓ(45589566, 1);
      FourteenthButton.ImageIndex = 10;
      FourteenthButton.Text = StringJoiner.Ⴐ(1489060062, 1);
      FourteenthButton.ToolTipText = ErrorTextTable.Ⴃ(1501826781, 3);
      FifteenthButton.ImageIndex = 11;
      // Only this button is a ToggleButton, so it alone can be pushed. Its tooltip is not set here
      // but by SetChecked.
      FifteenthButton.Style = ToolBarButtonStyle.ToggleButton;
      FifteenthButton.Text = ErrorTextTable.Ⴃ(1501823893, 1);
      SixteenthButton.ImageIndex = 12;
      SixteenthButton.Text = FlagNameTable.ႨႤ(791390491, 7);
      SixteenthButton.ToolTipText = MainMenu.DecodeLookupString(1559168739, 6);
    }

    internal static void SetControlName(Control control, string name, int key1, int key2) {
      control.Name = name;
    }

    internal static ListViewItem.ListViewSubItemCollection GetSubItems(ListViewItem item, int key1, int key2) {
      return item.SubItems;
    }

    internal static void SetInitialDirectory(FileDialog dialog, string directory, int key1, int key2) {
      dialog.InitialDirectory = directory;
    }

    internal static TimeSpan SecondsToTimeSpan(double seconds, int key1, int key2) {
      return TimeSpan.FromSeconds(seconds);
    }

    internal static ScrollableControl.DockPaddingEdges GetDockPadding(ScrollableControl control, int key1, int key2) {
      return control.DockPadding;
    }

    public ToolBarButton FirstButton;

    public ToolBarButton SecondButton;

    public ToolBarButton ThirdButton;

    public ToolBarButton FifthButton;

    public ToolBarButton TenthButton;

    public ToolBarButton EleventhButton;

    public ToolBarButton ThirteenthButton;

    public ToolBarButton FourteenthButton;

    public ToolBarButton SixteenthButton;

    public ToolBarButton FourthButton;

    public ToolBarButton SeventhButton;

    public ToolBarButton EighthButton;

    public ToolBarButton FifteenthButton;

    private MainForm _mainForm;

    /// <summary>
    /// Set on mouse down and painted with the highlighted look. Null means no button, and the
    /// comparisons in the handlers and OnPaint are by reference.
    /// </summary>
    private ToolBarButton _highlightedButton;

    /// <summary>
    /// Set on every mouse move over the control and painted with the sunken look. It is cleared on
    /// mouse up and mouse leave.
    /// </summary>
    private ToolBarButton _pressedButton;
  }
}
