/*
 * Holds the proxy settings (enable flag, host, port, user name and password) and copies them to
 * and from values under MainForm2.AppRegistryKey. LoadSettings reads each value with a fallback
 * default. Any exception it hits is swallowed, so fields not yet read keep their current values.
 * SaveSettings always writes the flag, as an int, and the port. It writes the three strings only
 * when they are not null, and on failure it shows the exception's message and stack trace in a
 * message box.
 */
using System;
using System.Windows.Forms;

namespace App.Settings
{
    public class ProxyConfig
    {
        /// <summary>
        /// These initial values stay in effect until LoadSettings reads a stored value over them.
        /// </summary>
        public bool UseProxy = false;
        public string ProxyAddress;
        public int ProxyPort = 8080;
        public string ProxyUserName = null;
        public string ProxyPassword = null;

        public ProxyConfig()
        {
        }

        public void LoadSettings()
        {
            try
            {
                // A missing flag value reads as 0. A stored value of another type makes the int
                // cast throw, and the catch then leaves this and every later field unchanged.
                UseProxy = Helpers.IsNonZero((int)MainForm2.AppRegistryKey.GetValue(SettingsPanel.DecodeString(459484693, 0), 0));
                ProxyAddress = (string)MainForm2.AppRegistryKey.GetValue(MenuController.GetPooledString(1057608345, 0), null);
                // A missing port value falls back to 8080, the same as the field's initial value.
                ProxyPort = (int)MainForm2.AppRegistryKey.GetValue(MessageDialog.DecryptString(299654773, 7), 8080);
                ProxyUserName = (string)MainForm2.AppRegistryKey.GetValue(FlatStyler.DecodeString(1343917075, 5), null);
                ProxyPassword = (string)MainForm2.AppRegistryKey.GetValue(EditorForm.GetText(1575952426, 6), null);
            }
            catch (Exception)
            {
            }
        }

        public void SaveSettings()
        {
            try
            {
                MainForm2.AppRegistryKey.SetValue(SettingsPanel.DecodeString(459484692, 1), Helpers.BoolToInt(UseProxy));
                // Null strings are skipped rather than written, so any value already stored under
                // that name stays in place.
                if (ProxyAddress != null)
                {
                    MainForm2.AppRegistryKey.SetValue(MenuController.GetPooledString(1057608344, 1), ProxyAddress);
                }
                MainForm2.AppRegistryKey.SetValue(MessageDialog.DecryptString(299654773, 7), ProxyPort);
                if (ProxyUserName != null)
                {
                    MainForm2.AppRegistryKey.SetValue(FlatStyler.DecodeString(1343917073, 7), ProxyUserName);
                }
                if (ProxyPassword != null)
                {
                    MainForm2.AppRegistryKey.SetValue(EditorForm.GetText(1575952431, 3), ProxyPassword);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(FlatStyler.DecodeString(1343917154, 7) + ex.Message + MenuController.GetPooledString(1057607802, 7) + ex.StackTrace);
            }
        }
    }
}
