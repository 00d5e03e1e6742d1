/*
 * Holds dial-up connection settings and copies them between public fields and
 * DownloadAcceleratorManager's application registry key. loadFromRegistry and saveToRegistry use
 * the same value names, so what one writes the other reads back. Both catch any exception and show
 * it in a message box instead of rethrowing, so callers never see a failure.
 */
using System;
using System.Windows.Forms;

using Velrinia.Tool.Windows;
using Velrinia.Tool;

namespace Velrinia.Application.DownloadAcceleratorManager.Model.Option
{
    public class DialUpOption
    {
        public string connectionName = null;
        public string userName = null;
        public string password = null;
        public bool useDialUp = false;
        public short redialTimes = 0;
        /// <summary>
        /// Matches the default of 30 that loadFromRegistry passes when redialSec is absent.
        /// </summary>
        public short redialSeconds = 30;

        public DialUpOption()
        {
        }

        public void loadFromRegistry()
        {
            // Fields are assigned one after another, so an exception partway leaves earlier fields
            // loaded and later ones at their previous values.
            try
            {
                useDialUp = Registry.intToBool((int)DownloadAcceleratorManager.registryKeyApp
                    .GetValue("useDialUp", 0));
                connectionName = (string)DownloadAcceleratorManager.registryKeyApp
                    .GetValue("dialUpConnName");
                userName = (string)DownloadAcceleratorManager.registryKeyApp
                    .GetValue("dialUpUser");
                password = (string)DownloadAcceleratorManager.registryKeyApp
                    .GetValue("dialUpPswd");
                // The boxed value must be unboxed as int before narrowing to short. An unchecked
                // narrowing wraps large numbers, so 70000 becomes 4464.
                redialTimes = (short)(int)DownloadAcceleratorManager.registryKeyApp
                    .GetValue("redialTimes", 0);
                redialSeconds = (short)(int)DownloadAcceleratorManager.registryKeyApp
                    .GetValue("redialSec", 30);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in loading dial-up options.\n" +
                    "\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }

        public void saveToRegistry()
        {
            try
            {
                DownloadAcceleratorManager.registryKeyApp.SetValue("useDialUp"
                    , Registry.boolToInt(useDialUp));
                Registry.setStrValue(DownloadAcceleratorManager.registryKeyApp
                    , "dialUpConnName", connectionName);
                Registry.setStrValue(DownloadAcceleratorManager.registryKeyApp
                    , "dialUpUser", userName);
                Registry.setStrValue(DownloadAcceleratorManager.registryKeyApp
                    , "dialUpPswd", password);
                // The shorts are widened to int so they are stored as ints, which the (int)
                // unboxing in loadFromRegistry expects.
                DownloadAcceleratorManager.registryKeyApp.SetValue("redialTimes", (int)redialTimes);
                DownloadAcceleratorManager.registryKeyApp.SetValue("redialSec", (int)redialSeconds);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in saving dial-up options.\n" +
                    "\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }
    }
}
