/*
 * Keeps user preferences in public fields and moves them to and from the registry key
 * MainForm2.AppRegistryKey. Load reads each value with a fallback and quietly stops at the first
 * error. Save writes the values back in the same order and reports any error in a message box.
 */
using System ;
using System.Windows.Forms ;

namespace App.Settings
{
    //Simple Class To Store data
    public partial class UserSettings2
    {
        public bool IsEnabled = false;
        public string LastFilePath;
        public string LastFolderPath;
        public string Profile;
        public short ZoomLevel = 0;
        public short RefreshInterval = 30;

        /// <summary>
        /// An exception ends the reads, so fields after the failing one keep their earlier values.
        /// </summary>
        public void Load()
        {
            try
            {
                IsEnabled = Helpers.IsNonZero((int)SettingsStore2.GetRegistryValue(MainForm2.AppRegistryKey, SettingsPanel.DecodeString(459481488, 4), 0, 691, 694));
                LastFilePath = (string)SettingsStore2.GetRegistryValue(MainForm2.AppRegistryKey, MenuController.GetPooledString(1057609812, 8), null, 144, 149);
                LastFolderPath = (string)SettingsStore2.GetRegistryValue(MainForm2.AppRegistryKey, MessageDialog.DecryptString(299651569, 2), null, 18, 23);
                Profile = (string)SettingsStore2.GetRegistryValue(MainForm2.AppRegistryKey, FlatStyler.DecodeString(1343915762, 4), null, 556, 553);
                // The stored value must be a boxed int; any other type makes the cast throw and
                // ends the load here.
                ZoomLevel = (short)(int)SettingsStore2.GetRegistryValue(MainForm2.AppRegistryKey, EditorForm.GetText(1575956279, 6), 0, 524, 521);
                // The fallback 30 matches the field's initial value.
                RefreshInterval = (short)(int)MainForm2.AppRegistryKey.GetValue(FontHelper.ColumnWidthSetter.DecodeString(703787134, 6), 30);
            }
            catch (Exception)
            {
            }
        }

        public void Save()
        {
            try
            {
                // The bool and both short fields are written as int values, the form the int casts
                // in Load expect.
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, SettingsPanel.DecodeString(459481488, 4), Helpers.BoolToInt(IsEnabled), 579, 557);
                Helpers.SetRegistryValue(MainForm2.AppRegistryKey, MenuController.GetPooledString(1057609812, 8), LastFilePath);
                Helpers.SetRegistryValue(MainForm2.AppRegistryKey, MessageDialog.DecryptString(299651571, 0), LastFolderPath);
                Helpers.SetRegistryValue(MainForm2.AppRegistryKey, FlatStyler.DecodeString(1343915774, 8), Profile);
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, EditorForm.GetText(1575956281, 8), (int)ZoomLevel, 603, 565);
                RegistryHelper.SetRegistryValue(MainForm2.AppRegistryKey, FontHelper.ColumnWidthSetter.DecodeString(703787134, 6), (int)RefreshInterval, 30, 112);
            }
            catch (Exception ex)
            {
                // Shows the message and stack trace rather than rethrowing, so callers see no
                // failure and the remaining writes are skipped.
                MessageBox.Show(AboutForm.DecodeString(2059393031, 5) + PlatformHelper.ShellNative.GetExceptionMessage(ex, 181, 216) + MenuController.GetPooledString(1057607807, 2) + ex.StackTrace);
            }

            return;
        }


    }
}
