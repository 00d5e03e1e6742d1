/*
 * Keeps up to four setting values, one per slot, and persists them to subkeys of the application's
 * registry root. LoadFromRegistry reads each slot subkey into a SettingValue and stores it through
 * SetValue, while SaveAll first removes a key and then writes each non-null value back through
 * WriteValue. The four public fields are the shared state between the two paths. Both registry
 * methods swallow or report errors instead of throwing. A few static members are plain accessor
 * wrappers over framework properties.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Toolbar
{
    public class SettingsStore
    {
        /// <summary>
        /// Backed by a byte so that WriteValue can name subkeys by the slot's numeric value.
        /// </summary>
        public enum SettingSlot : byte { Primary, Secondary, Tertiary, Fallback };

        public SettingValue LocalValue = null, MachineValue = null;
        public SettingValue PrimaryValue = null, SecondaryValue = null;

        /// <summary>
        /// The field names do not match the slot names: Primary reads LocalValue, Secondary
        /// MachineValue, Tertiary PrimaryValue and Fallback SecondaryValue; SetValue uses the same
        /// mapping, so a value round-trips to the same field.
        /// </summary>
        public SettingValue GetValue(SettingSlot slot)
        {
            switch (slot) {
            case SettingSlot.Fallback:                        return SecondaryValue;
            case SettingSlot.Tertiary:                        return PrimaryValue;
            case SettingSlot.Secondary:                       return MachineValue;
            case SettingSlot.Primary:                         return LocalValue;
            }

            // Reached only for a byte value outside the four named slots.
            return null;
        }
        public void SetValue(SettingSlot slot, SettingValue value)
        {
            switch (slot) {
            case SettingSlot.Primary:                         LocalValue = value; return;
            case SettingSlot.Secondary:                       MachineValue = value; return;
            case SettingSlot.Tertiary:                        PrimaryValue = value; return;
            case SettingSlot.Fallback:                        SecondaryValue = value; return;
            }
        }
        /// <summary>
        /// Missing or empty root keys leave the fields untouched, and no existing value is cleared
        /// beforehand.
        /// </summary>
        public void LoadFromRegistry()
        {
            try {
                RegistryKey rootKey = RegistryHelper.GetSubKey(ApplicationHost.RegistryRoot, RegistryNames.Get(1480326873));
                if (rootKey == null)                        return;
                string[] subKeyNames = rootKey.GetSubKeyNames();
                if (subKeyNames == null || subKeyNames.Length <= 0) {
                    rootKey.Close();
                    return;
                }

                for (int i = 0; i < subKeyNames.Length; i++) {
                    string subKeyName = subKeyNames[i];
                    // Each subkey has its own try, so one unparsable name or unreadable key skips
                    // only that slot and the loop goes on.
                    try {
                        // Pairs with WriteValue, which names each subkey by the slot's byte value;
                        // for example, a value in Tertiary is written under "2".
                        SettingsStore.SettingSlot slot = (SettingsStore.SettingSlot)ValueParser.Parse(subKeyName);
                        RegistryKey slotKey = PathBuilder.OpenSubKey(rootKey, subKeyName, false);
                        // The enabled flag is stored as an integer and defaults to 0 (false) when
                        // absent; a missing path yields null.
                        SettingsStore.SettingValue value = new SettingsStore.SettingValue(slot,
                                Conversions.ToBool((int)CallHelper.GetValue(slotKey, SettingNames.Get(1506200983), 0)),
                                (string)CallHelper.GetValue(slotKey, FieldNames.Get(1568916065), null));
                        KeyHelper.Close(slotKey);
                        SetValue(slot, value);
                    } catch (Exception) {
                    }
                }
                rootKey.Close();
            } catch (Exception) {
            }
        }

        private static void WriteValue(RegistryKey parentKey, SettingsStore.SettingValue value)
        {
            if (value == null)                        return;
            RegistryKey slotKey = RegistryHelper.GetSubKey(parentKey, ((byte)value.Slot).ToString());
            RegistryWriter.SetValue(slotKey, SettingNames.Get(1506200976), (object)Conversions.ToInt(value.IsEnabled));
            Conversions.SetString(slotKey, FieldNames.Get(1568916068), value.Path);
            slotKey.Close();
        }
        /// <summary>
        /// Values are written in slot order Primary, Secondary, Tertiary, Fallback, and null slots
        /// get no subkey.
        /// </summary>
        public void SaveAll()
        {
            try {
                try {
                    // Failure to remove the key is ignored so that the write can still proceed.
                    ResourceLookup.RemoveSubKey(ApplicationHost.RegistryRoot, RegistryNames.Get(1480326872));
                } catch {}

                RegistryKey rootKey = RegistryHelper.GetSubKey(ApplicationHost.RegistryRoot, RegistryNames.Get(1480326864));
                if (rootKey == null) { return; }
                WriteValue(rootKey, LocalValue);
                WriteValue(rootKey, MachineValue);
                WriteValue(rootKey, this.PrimaryValue);
                WriteValue(rootKey, this.SecondaryValue);
                KeyHelper.Close(rootKey);
            } catch (Exception ex) {
                // Any failure after the removal is shown to the user with its message and stack
                // trace, and nothing is rethrown.
                MessageBox.Show(SettingNames.Get(1506201001) + CallHelper.GetMessage(ex) + MessageText.Get(806569671) + ex.StackTrace);
            }
        }

        /// <summary>
        /// Thin wrappers that just return the framework property.
        /// </summary>
        internal static Size GetClientSize(Form form)
        {
            return form.ClientSize;
        }

        internal static float GetHeight(ref SizeF size)
        {
            return size.Height;
        }

        internal static System.DayOfWeek GetDayOfWeek(ref System.DateTime date)
        {
            return date.DayOfWeek;
        }

        public class SettingValue
        {
            public SettingsStore.SettingSlot Slot;
            public bool IsEnabled = false;
            public string Path = null;

            public SettingValue(SettingsStore.SettingSlot slot, bool isEnabled, string path)
            {
                this.Slot = slot;
                this.IsEnabled = isEnabled;
                // Path stays null when its normalized form matches the looked-up resource string,
                // so such a path is never saved.
                if (path != null && !TextHelper.Matches(ItemPicker.Normalize(path), StringResources.Get(1078309995))) {
                    this.Path = path;
                }
            }

            /// <summary>
            /// Static helpers unrelated to the value itself; each forwards one call to the
            /// framework.
            /// </summary>
            internal static void CloseStream(Stream stream)
            {
                stream.Close();
            }

            internal static int GetSelectedIndex(ListControl list)
            {
                return list.SelectedIndex;
            }

            internal static string[] GetFiles(string directory)
            {
                return Directory.GetFiles(directory);
            }

            internal static void AddDragDropHandler(Control control, DragEventHandler handler)
            {
                control.DragDrop += handler;
            }
        }
    }
}
