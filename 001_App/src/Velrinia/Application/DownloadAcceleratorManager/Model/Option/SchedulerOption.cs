using System;
using Microsoft.Win32;
using System.Windows.Forms;
using Velrinia.Tool.Windows;
using Registry = Velrinia.Tool.Windows.Registry;

namespace Velrinia.Application.DownloadAcceleratorManager.Model.Option
{
    public class SchedulerOption
    {
        //[start] registry values

        public bool startEnabled = false;
        public bool startOnce = false;
        public DateTime startTime = DateTime.Now;
        public DateTime startOnceDate = DateTime.Now;
        public byte startDaysBits;
        public bool stopEnabled = false;
        public DateTime stopTime = DateTime.Now;
        //[end] registry values

        public SchedulerOption()
        {
        }

        /// <summary>
        /// Sunday is bit 1 and Saturday bit 64, so Monday plus Friday gives 2 | 32 = 34.
        /// </summary>
        public static byte toWeekDaysByte(bool sun, bool mon, bool tue,bool wed, bool thu, bool fri, bool sat)
        {
            byte bits = 0;
            if (sun) bits|=1;
            if (mon) bits|=2;
            if (tue) bits |= 4;
            if (wed) bits |= 8;
            if (thu) bits |= 16;
            if (fri) bits |= 32;
            if (sat) bits |= 64;
            return bits;
        }

        public  bool[] getWeekDayStates()
        {
            return getWeekDaysStates(startDaysBits);
        }

        public static bool[] getWeekDaysStates(byte daysBits)
        {
            bool sun = (daysBits & 1) == 1;
            bool mon = (daysBits & 2) == 2;
            bool tue = (daysBits & 4) == 4;
            bool wed = (daysBits & 8) == 8;
            bool thu = (daysBits & 16) == 16;
            bool fri = (daysBits & 32) == 32;
            bool sat = (daysBits & 64) == 64;

            // The array is indexed 0 for Sunday through 6 for Saturday, matching the bit order of
            // toWeekDaysByte.
            return new bool[7] { sun, mon, tue, wed, thu, fri, sat };
        }

        //load values from registry
        public void loadFromRegistry()
        {
            try
            {
                RegistryKey regKey = DownloadAcceleratorManager.registryKeyApp;

                //load values
                startEnabled = Registry.intToBool((int)regKey.GetValue("schedulerStart", 0));
                startOnce = Registry.intToBool((int)regKey.GetValue("schedulerStartOnce", 0));
                // A missing value defaults to the current time, so an unset schedule starts from
                // when the options were loaded.
                startTime = (DateTime)Registry.parseRegStringValue(regKey.GetValue("schedulerStartDateTime", System.DateTime.Now.ToString()).ToString(), Registry.ParseType.DateTime, System.DateTime.Now);
                // The once-only date is never stored separately; it always takes the same value as
                // the start time.
                startOnceDate = startTime;
                // The stored int is truncated to its low byte; only bits 1 through 64 are read
                // back, so bit 128 and higher bits are ignored.
                startDaysBits = (byte)((int)regKey.GetValue("schedulerStartDays", 0));
                stopEnabled = Registry.intToBool((int)regKey.GetValue("schedulerStop", 0));
                stopTime = (DateTime)Registry.parseRegStringValue(regKey.GetValue("schedulerStopDateTime", System.DateTime.Now.ToString()).ToString(), Registry.ParseType.DateTime, System.DateTime.Now);              
            }
            catch (Exception e)
            {
                // Any failure, including a stored value of the wrong type for the casts, stops
                // loading partway; fields already read keep their new values and the rest keep
                // their defaults.
                MessageBox.Show("Error in loading scheduler options.\n\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }
    }
}
