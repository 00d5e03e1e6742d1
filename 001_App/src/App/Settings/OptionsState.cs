using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class OptionsState
    {
        //[start] registry values

        public bool StartEnabled = false;
        public bool StartOnDate = false;
        public DateTime StartTime = DateTime.Now;
        public DateTime StartDate = DateTime.Now;
        public byte Weekdays;
        public bool StopEnabled = false;
        public DateTime StopTime = DateTime.Now;
        //[end] registry values

        public OptionsState()
        {
        }

        /// <summary>
        /// Sunday is bit 1 and Saturday bit 64, so Monday plus Friday gives 2 | 32 = 34.
        /// </summary>
        public static byte EncodeWeekdays(bool sun, bool mon, bool tue,bool wed, bool thu, bool fri, bool sat)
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

        public  bool[] GetWeekdays()
        {
            return GetWeekdays(Weekdays);
        }

        public static bool[] GetWeekdays(byte daysBits)
        {
            bool sun = (daysBits & 1) == 1;
            bool mon = (daysBits & 2) == 2;
            bool tue = (daysBits & 4) == 4;
            bool wed = (daysBits & 8) == 8;
            bool thu = (daysBits & 16) == 16;
            bool fri = (daysBits & 32) == 32;
            bool sat = (daysBits & 64) == 64;

            // The array is indexed 0 for Sunday through 6 for Saturday, matching the bit order of
            // EncodeWeekdays.
            return new bool[7] { sun, mon, tue, wed, thu, fri, sat };
        }

        //load values from registry
        public void Load()
        {
            try
            {
                RegistryKey regKey = MainForm2.AppRegistryKey;

                //load values
                StartEnabled = Helpers.IsNonZero((int)regKey.GetValue("schedulerStart", 0));
                StartOnDate = Helpers.IsNonZero((int)regKey.GetValue("schedulerStartOnce", 0));
                // A missing value defaults to the current time, so an unset schedule starts from
                // when the options were loaded.
                StartTime = ParseDateTime(regKey.GetValue("schedulerStartDateTime", System.DateTime.Now.ToString()).ToString(), System.DateTime.Now);
                // The once-only date is never stored separately; it always takes the same value as
                // the start time.
                StartDate = StartTime;
                // The stored int is truncated to its low byte; only bits 1 through 64 are read
                // back, so bit 128 and higher bits are ignored.
                Weekdays = (byte)((int)regKey.GetValue("schedulerStartDays", 0));
                StopEnabled = Helpers.IsNonZero((int)regKey.GetValue("schedulerStop", 0));
                StopTime = ParseDateTime(regKey.GetValue("schedulerStopDateTime", System.DateTime.Now.ToString()).ToString(), System.DateTime.Now);              
            }
            catch (Exception e)
            {
                // Any failure, including a stored value of the wrong type for the casts, stops
                // loading partway; fields already read keep their new values and the rest keep
                // their defaults.
                MessageBox.Show("Error in loading scheduler options.\n\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Writes the values Load reads. The start value carries the date of StartDate and the
        /// time of day of StartTime, since Load takes both from it.
        /// </summary>
        public void Save()
        {
            try
            {
                RegistryKey regKey = MainForm2.AppRegistryKey;
                regKey.SetValue("schedulerStart", Helpers.BoolToInt(StartEnabled));
                regKey.SetValue("schedulerStartOnce", Helpers.BoolToInt(StartOnDate));
                regKey.SetValue("schedulerStartDateTime", (StartDate.Date + StartTime.TimeOfDay).ToString());
                regKey.SetValue("schedulerStartDays", (int)Weekdays);
                regKey.SetValue("schedulerStop", Helpers.BoolToInt(StopEnabled));
                regKey.SetValue("schedulerStopDateTime", StopTime.ToString());
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in saving scheduler options.\n\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Text that does not parse as a date and time gives defaultValue.
        /// </summary>
        private static DateTime ParseDateTime(string text, DateTime defaultValue)
        {
            try
            {
                return DateTime.Parse(text);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
