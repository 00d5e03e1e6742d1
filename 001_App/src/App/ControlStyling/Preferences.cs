/*
 * Holds nine boolean display options, each defaulting to true, and moves them between these fields
 * and the registry key exposed by HostContext.xd. LoadSettings reads one value per option from
 * that key and passes it through ImageListHelper.Ⴃ to get the bool. ApplySettings passes each
 * field through ImageListHelper.Ⴅ and writes it back under that key. The value names come from
 * separate lookup calls per option. The static helpers at the end run a single tree, thread or
 * control action only when their two int arguments meet an XOR condition.
 */
namespace App.ControlStyling {
  public class Preferences {
    public bool ShowToolbar = true;
    public bool ShowStatusBar = true;
    public bool AlwaysOnTop = true;
    public bool ShowTree = true;
    public bool ShowLineNumbers = true;
    public bool RightToLeft = true;
    public bool ConfirmExit = true;
    public bool Maximized = true;
    public bool WordWrap = true;
    public Preferences() {
      
    }

    /// <summary>
    /// Any exception ends loading silently, such as a null key or a stored value whose cast to int
    /// fails. Fields read before the failure keep their new values, and later fields keep whatever
    /// they held before.
    /// </summary>
    public void LoadSettings() {
      Microsoft.Win32.RegistryKey key = null;
      try {
        key = HostContext.xd;
        ShowToolbar = ImageListHelper.Ⴃ((int)IconConverter.ႰႳ(key, ModeToolBar.DecodeString(569566420, 7), 1, 378, 304));
        ShowStatusBar = ImageListHelper.Ⴃ((int)IconConverter.ႰႳ(key, FormHelper.Ⴃ(620426146, 2), 1, 184, 242));
        AlwaysOnTop = ImageListHelper.Ⴃ((int)IconConverter.ႰႳ(key, HeaderNames.Ⴀ(1846178584, 2), 1, 390, 460));
        ShowTree = ImageListHelper.Ⴃ((int)IconConverter.ႰႳ(key, ButtonGeometry.Ⴈ(1229390077, 7), 1, 328, 258));
        ShowLineNumbers = ImageListHelper.Ⴃ((int)IconConverter.ႰႳ(key, ConfigNames.Ⴈ(899744872, 3), 1, 407, 477));
        ConfirmExit = ImageListHelper.Ⴃ((int)IconConverter.ႰႳ(key, ModeToolBar.DecodeStringAlt(1584711701, 4), 1, 292, 366));
        WordWrap = ImageListHelper.Ⴃ((int)IconConverter.ႰႳ(key, MainPanelUpdater.LookupString(1043498820, 2), 1, 384, 458));
        // Read directly with RegistryKey.GetValue, which returns the default 1 when the value is
        // absent, so a missing entry is handled as 1.
        RightToLeft = ImageListHelper.Ⴃ(((int)key.GetValue(HardwareReport.DecodeString(2010648850, 4), 1)));
        Maximized = ImageListHelper.Ⴃ(((int)key.GetValue(ResourceCatalog.Ⴃ(972791651, 2), 1)));
      } catch (System.Exception) {
      }
    }

    /// <summary>
    /// Writes every field back in order. On failure a message box shows the exception message and
    /// stack trace, and the writes after the failing one are skipped.
    /// </summary>
    public void ApplySettings() {
      try {
        ChildForm.Ⴜ(HostContext.xd, ModeToolBar.DecodeString(569566427, 8), ImageListHelper.Ⴅ(ShowToolbar), 708, 747);
        ChildForm.Ⴜ(HostContext.xd, FormHelper.Ⴃ(620426147, 3), ImageListHelper.Ⴅ(ShowStatusBar), 753, 734);
        ChildForm.Ⴜ(HostContext.xd, HeaderNames.Ⴀ(1846178589, 7), ImageListHelper.Ⴅ(AlwaysOnTop), 844, 867);
        ChildForm.Ⴜ(HostContext.xd, ButtonGeometry.Ⴈ(1229390077, 7), ImageListHelper.Ⴅ(ShowTree), 856, 887);
        ChildForm.Ⴜ(HostContext.xd, ConfigNames.Ⴈ(899744873, 2), ImageListHelper.Ⴅ(ShowLineNumbers), 827, 788);
        ChildForm.Ⴜ(HostContext.xd, ModeToolBar.DecodeStringAlt(1584711696, 1), ImageListHelper.Ⴅ(ConfirmExit), 724, 763);
        ChildForm.Ⴜ(HostContext.xd, MainPanelUpdater.LookupString(1043498819, 5), ImageListHelper.Ⴅ(WordWrap), 331, 356);
        ChildForm.Ⴜ(HostContext.xd, HardwareReport.DecodeString(2010648852, 2), ImageListHelper.Ⴅ(RightToLeft), 73, 102);
        // Written directly with RegistryKey.SetValue instead of going through ChildForm.Ⴜ like the
        // others.
        HostContext.xd.SetValue(ResourceCatalog.Ⴃ(972791652, 5), ImageListHelper.Ⴅ(Maximized));
      } catch (System.Exception ex) {
        System.Windows.Forms.MessageBox.Show(HeaderNames.Ⴀ(1846178563, 4) + ex.Message + ButtonGeometry.Ⴈ(1229392084, 0) + ex.StackTrace);
      }
    }

    /// <summary>
    /// XOR is zero only for equal values, so BeginUpdate runs only when first equals second, e.g. 5
    /// and 5. Otherwise nothing happens.
    /// </summary>
    internal static void BeginTreeUpdate(System.Windows.Forms.TreeView tree, int first, int second) {
      if ((second ^ first) - 0 == 0) {
        tree.BeginUpdate();

      }

      return;
    }

    /// <summary>
    /// Same rule as BeginTreeUpdate: the thread starts only when both ints are equal.
    /// </summary>
    internal static void StartThread(System.Threading.Thread thread, int first, int second) {
      if ((second ^ first) - 0 == 0) {
        thread.Start();

      }

      return;
    }

    /// <summary>
    /// RightToLeft is assigned only when first XOR second is 39. Any other pair leaves the control
    /// unchanged.
    /// </summary>
    internal static void SetRightToLeft(System.Windows.Forms.Control control, System.Windows.Forms.RightToLeft value, int first, int second) {
      if ((second ^ first) == 39) {
        control.RightToLeft = value;

      }

      return;
    }
  }
}
