/*
 * Holds nine on/off flags and stores them as 1 or 0 under the registry key given by
 * ApplicationHost.SettingsKey. LoadSettings reads each value and SaveSettings writes each one
 * back, using the same value names in both. A missing value reads as 1, so it becomes true, which
 * matches the field defaults.
 */
using System;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using App.Toolbar;
using System.Data;


namespace App.Toolbar
{
    public class RegistrySettings

    {

        /// <summary>
        /// Every flag starts true, so a setting that was never saved keeps the same value after
        /// LoadSettings.
        /// </summary>
        public bool SettingOne = true;   // Allow Popup Messages 

        public bool SettingTwo = true;   // Disable Task Manager

        public bool SettingThree = true;   // Disable MMC

        public bool SettingFour = true;   // Disable Control Panel

        public bool SettingFive = true;   // Alert on New Connections

        public bool SettingSix = true;   // Disable Online Help

        public bool SettingSeven = true;   // Disable Status Bar

        public bool SettingEight = true;   // Disable ThumbnailCacheBehavior

        public bool SettingNine = true;  // Shortcut Menus


 

        public RegistrySettings()
        {
            

        }

        public void LoadSettings ()
        {

            RegistryKey settingsKey;


            // An exception, such as a stored string that Convert.ToInt32 cannot parse, silently
            // stops the load. Flags read before that point keep their new values, and later flags
            // keep their previous ones.
            try
            {

                settingsKey = ApplicationHost.SettingsKey; 

                // Only a stored value of exactly 1 gives true. A value of 0, or one like 2, gives
                // false.
                SettingOne = (Convert.ToInt32(settingsKey.GetValue("disable_allow_popup", 1)) == 1);

                SettingTwo = (Convert.ToInt32(settingsKey.GetValue("disable_taskmgr_Policy", 1)) == 1);

                SettingThree = (Convert.ToInt32(settingsKey.GetValue("disable_mmc_Policy", 1)) == 1);

                SettingFour = (Convert.ToInt32(settingsKey.GetValue("disable_control_panel_Policy", 1)) == 1);

                SettingSix = (Convert.ToInt32(settingsKey.GetValue("disable_onlinehelp_Policy", 1)) == 1);

                SettingFive = (Convert.ToInt32(settingsKey.GetValue("disable_alert_on_connections", 1)) == 1);

                SettingSeven = (Convert.ToInt32(settingsKey.GetValue("disable_statusbar_Policy", 1)) == 1);

                SettingEight = (Convert.ToInt32(settingsKey.GetValue("disable_thumbnailcachebehavior_Policy", 1)) == 1);

                SettingNine = (Convert.ToInt32(settingsKey.GetValue("disable_shortcutmenu_Policy", 1)) == 1);

            }

            catch (Exception)
            {
            }



        }

        public void SaveSettings ()
        {

            try
            {

                // Each bool is written as the Int32 1 or 0, so LoadSettings reads it back as the
                // same bool.
                ApplicationHost.SettingsKey.SetValue("disable_allow_popup", SettingOne ? 1 : 0);

                ApplicationHost.SettingsKey.SetValue("disable_taskmgr_Policy", SettingTwo ? 1 : 0);

                ApplicationHost.SettingsKey.SetValue("disable_mmc_Policy", SettingThree ? 1 : 0);

                ApplicationHost.SettingsKey.SetValue("disable_control_panel_Policy", SettingFour ? 1 : 0);

                ApplicationHost.SettingsKey.SetValue("disable_onlinehelp_Policy", SettingSix ? 1 : 0);

                ApplicationHost.SettingsKey.SetValue("disable_alert_on_connections", SettingFive ? 1 : 0);

                ApplicationHost.SettingsKey.SetValue("disable_statusbar_Policy", SettingSeven ? 1 : 0);

                ApplicationHost.SettingsKey.SetValue("disable_thumbnailcachebehavior_Policy", SettingEight ? 1 : 0);

                ApplicationHost.SettingsKey.SetValue("disable_shortcutmenu_Policy", SettingNine ? 1 : 0);

            }

            catch (System.Exception ex)
            {
                // After a failed write the values that follow it are not saved, and the user sees
                // the error message and stack trace.
                MessageBox.Show("Unable to save properties :- " + ex.Message + "\n" + ex.StackTrace);
            }


        }


    }


}
