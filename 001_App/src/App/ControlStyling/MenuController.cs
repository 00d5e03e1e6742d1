namespace App.ControlStyling {
  public class MenuController: ControllerBase {
    protected HostContext Host;
    public MenuController (HostContext host): base() {
      Host = host;
    }

    /// <summary>
    /// Routes a click by comparing the sender against three specific menu items on the host. Each
    /// of those three toggles its own feature, and any other sender is treated as one item in a
    /// mutually exclusive group.
    /// </summary>
    public void HandleMenuClick(object sender, System.EventArgs e) {
      if (sender == Host.xk) {
        SetPanelVisible(true);
      } else if (sender == Host.vx) {
        SetStatusBarVisible(true);
      } else if (sender == Host.vy) {
        SetSidebarVisible(true);
      } else {
        UncheckAllItems(sender);
      }

    }

    /// <summary>
    /// With toggle true, flips the item's checked state first. Then it shows the window held in
    /// Host.wj if the item reads as checked, or hides that window if it exists. Passing false only
    /// re-syncs the window to the current state.
    /// </summary>
    public void SetPanelVisible(bool toggle) {
      System.Windows.Forms.MenuItem item = Host.xk;
      if (toggle) {
        WindowHelpers.SetChecked(item, (!MenuItemState.Ⴈ(item, 381, 337)), 752, 649);
      }

      if (MenuItemState.Ⴈ(item, 713, 741)) {
        if (Host.wj == null) {
          // Created only on the first show and kept on the host, so later hides and shows reuse
          // the same instance.
          Host.wj = new StringComparer(Host);
          RectangleMeasurer.Ⴗ(Host.wj, Host.ႣႳ() ? ContextHelper.Ⴐ(Host.wj) : Host.ႥႠ().Ⴍ, 917, 966);
        }

        Host.wj.Show();
      } else {
        if (Host.wj != null) Host.wj.Hide();
      }
    }

    /// <summary>
    /// Clears every item in the group and then checks only the sender, giving radio-button
    /// behaviour. The sender must be a MenuItem or the cast throws InvalidCastException.
    /// </summary>
    public void UncheckAllItems(object sender) {
      foreach (System.Windows.Forms.MenuItem menuItem in CharLocator.Ⴜ(Host.ႷႨ, 278, 321)) {
        WindowHelpers.SetChecked(menuItem, false, 814, 855);
      }

      WindowHelpers.SetChecked(((System.Windows.Forms.MenuItem)sender), true, 884, 781);
      Host.ႥႳ().Ⴈ(Host.ႣႼ());
    }

    public void SetStatusBarVisible(bool toggle) {
      System.Windows.Forms.MenuItem item = Host.vx;
      if (toggle) {
        WindowHelpers.SetChecked(item, (!MenuItemState.Ⴈ(item, 945, 925)), 609, 536);
      }

      // Visibility follows the item's Checked property directly, so it stays in step after the
      // optional flip.
      Host.wg.Visible = item.Checked;
    }

    public void SetSidebarVisible(bool toggle) {
      System.Windows.Forms.MenuItem item = Host.vy;
      if (toggle) {
        WindowHelpers.SetChecked(item, (!MenuItemState.Ⴈ(item, 226, 206)), 663, 750);
      }

      Host.ႥႷ().Visible = (MenuItemState.Ⴈ(item, 977, 1021));
      Host.ႥႨ().Ⴅ();
    }

    /// <summary>
    /// Both branches return ASCII, so the two int arguments never change the result.
    /// </summary>
    internal static System.Text.Encoding AsciiEncoding(int first, int second) {
      if ((second ^ first) == 2) {
        return System.Text.Encoding.ASCII;
      }

      return System.Text.Encoding.ASCII;
    }

    internal static System.Windows.Forms.ListView.SelectedListViewItemCollection GetSelectedItems(System.Windows.Forms.ListView listView, int first, int second) {
      if ((second ^ first) == 63) {
        return listView.SelectedItems;
      }

      return listView.SelectedItems;
    }

    /// <summary>
    /// Fills only when first XOR second is 73, e.g. 0 and 73. Any other pair draws nothing.
    /// </summary>
    internal static void FillArea(System.Drawing.Graphics graphics, System.Drawing.Brush brush, int x, int y, int width, int height, int first, int second) {
      if ((second ^ first) == 73) {
        graphics.FillRectangle(brush, x, y, width, height);

      }

      return;
    }
  }
}
