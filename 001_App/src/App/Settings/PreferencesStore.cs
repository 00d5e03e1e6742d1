 /*
  * Holds nine on/off preferences as public boolean fields, loads them from the application's
  * registry key in Load and writes them back as integers in Save. Load and Save both reach the key
  * through MainForm2.AppRegistryKey and use the same per-setting names, so each field makes the
  * round trip. Static helpers then pass their first arguments straight to WinForms, GDI+, interop
  * and file-creation calls.
  */
 using System;
using System.Windows.Forms;

namespace App.Settings
{
    public class PreferencesStore
    {
        /// <summary>
        /// Each flag starts as true, so a value Load never reaches keeps this default.
        /// </summary>
        public bool ToolbarVisible = true;
        public bool StatusBarVisible = true;
        public bool GridVisible = true;
        public bool RulerVisible = true;
        public bool SnapToGrid = true;
        public bool AutoSave = true;
        public bool WordWrap = true;
        public bool RecentLimit = true;
        public bool ZoomLevel = true;

        /// <summary>
        /// Each entry is read with a default of 1 and turned into a bool, so a missing entry loads
        /// as true.
        /// </summary>
        public void Load()
        {
            // Fields are set in order, so an exception keeps the values read so far and leaves the
            // rest unchanged, and the empty catch reports nothing.
            try
            {
                Microsoft.Win32.RegistryKey key = MainForm2.AppRegistryKey;
                this.ToolbarVisible = Helpers.IsNonZero((int)SettingsStore2.GetRegistryValue(key, FlatStyler.DecodeString(1343917579, 2), 1, 532, 529));
                this.StatusBarVisible = Helpers.IsNonZero((int)SettingsStore2.GetRegistryValue(key, CategoryController.DecodeString(1952354642, 4), 1, 820, 817));
                this.GridVisible = Helpers.IsNonZero((int)SettingsStore2.GetRegistryValue(key, SettingsPanel.DecodeString(459483981, 8), 1, 23, 18));
                this.RulerVisible = Helpers.IsNonZero((int)SettingsStore2.GetRegistryValue(key, AboutForm.DecodeString(2059391423, 7), 1, 405, 400));
                this.AutoSave = Helpers.IsNonZero((int)SettingsStore2.GetRegistryValue(key, MenuController.GetPooledString(1057607749, 4), 1, 797, 792));
                this.SnapToGrid = Helpers.IsNonZero((int)SettingsStore2.GetRegistryValue(key, FlatStyler.DecodeString(1343917574, 0), 1, 904, 909));
                this.WordWrap = Helpers.IsNonZero((int)SettingsStore2.GetRegistryValue(key, CategoryController.DecodeString(1952354630, 3), 1, 855, 850));
                // RegistryKey.GetValue returns the default 1 when the name is absent, but the
                // (int) unboxing throws if the stored value is not an int, such as a string.
                this.RecentLimit = Helpers.IsNonZero((int)key.GetValue(SettingsPanel.DecodeString(459484011, 3), 1));
                this.ZoomLevel = Helpers.IsNonZero((int)key.GetValue(AboutForm.DecodeString(2059391400, 2), 1));
            }
            catch (Exception) { }
        }
        public void Save()
        {
            // A failed write stops the writes after it, so the registry can hold a mix of new and
            // old values.
            try
            {
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, FlatStyler.DecodeString(1343917581, 4), Helpers.BoolToInt(this.ToolbarVisible), 818, 860);
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, CategoryController.DecodeString(1952354641, 7), Helpers.BoolToInt(this.StatusBarVisible), 965, 939);
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, SettingsPanel.DecodeString(459483968, 5), Helpers.BoolToInt(this.GridVisible), 62, 80);
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, AboutForm.DecodeString(2059391418, 2), Helpers.BoolToInt(this.RulerVisible), 343, 313);
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, MenuController.GetPooledString(1057607751, 6), Helpers.BoolToInt(this.AutoSave), 910, 992);
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, FlatStyler.DecodeString(1343917574, 0), Helpers.BoolToInt(this.SnapToGrid), 161, 207);
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, CategoryController.DecodeString(1952354629, 0), Helpers.BoolToInt(this.WordWrap), 602, 564);
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, SettingsPanel.DecodeString(459484008, 0), Helpers.BoolToInt(this.RecentLimit), 520, 614);
                // Passing an int to RegistryKey.SetValue stores it as a DWORD, the kind of value
                // the (int) cast in Load expects.
                MainForm2.AppRegistryKey.SetValue(AboutForm.DecodeString(2059391403, 1), Helpers.BoolToInt(this.ZoomLevel));
            }
            catch (Exception ex)
            {
                // Shows the exception message and stack trace between two fixed text parts.
                MessageBox.Show(IconHelper.DecodeStringA(523396536, 3) + ex.Message + MenuController.GetPooledString(1057607800, 5) + ex.StackTrace);
            }
        }

        internal static ToolBar.ToolBarButtonCollection GetToolBarButtons(ToolBar toolBar, int key1, int key2)
        {
            return toolBar.Buttons;
        }

        internal static void SetInitialDirectory(FileDialog dialog, string directory, int key1, int key2)
        {
            dialog.InitialDirectory = directory;
        }

        /// <summary>
        /// Color.FromArgb with three components gives an opaque color and throws ArgumentException
        /// if any of them lies outside 0 to 255.
        /// </summary>
        internal static System.Drawing.Color ToColor(int red, int green, int blue, int key1, int key2)
        {
            return System.Drawing.Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Marshal.SizeOf reports the unmanaged size of the type, which can differ from its managed
        /// size.
        /// </summary>
        internal static int GetStructSize(Type type, int key1, int key2)
        {
            return System.Runtime.InteropServices.Marshal.SizeOf(type);
        }

        /// <summary>
        /// File.CreateText overwrites any existing file at the path, and the caller must dispose
        /// the returned writer.
        /// </summary>
        internal static System.IO.StreamWriter CreateTextWriter(string path, int key1, int key2)
        {
            return System.IO.File.CreateText(path);
        }

        /// <summary>
        /// The caller owns the returned Graphics and must dispose it.
        /// </summary>
        internal static System.Drawing.Graphics CreateControlGraphics(Control control, int key1, int key2)
        {
            return control.CreateGraphics();
        }

        internal static System.Drawing.SizeF MeasureTextSize(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, int key1, int key2)
        {
            return graphics.MeasureString(text, font);
        }
    }
}
