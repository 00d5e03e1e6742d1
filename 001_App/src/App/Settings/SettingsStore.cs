using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
    /// <summary>
    /// Sounds options: one entry per sound slot, CompleteSound for a finished download, ErrorSound
    /// for a failed one, StartSelected and StopAll for the scheduler's start and stop.
    /// </summary>
    public partial class SettingsStore
    {
        public enum Slot : byte
        {
            Primary,
            Secondary,
            Tertiary,
            Quaternary
        }

        public partial class Entry
        {
            public SettingsStore.Slot Kind;

            public bool Enabled = false;

            public string FileName = null;

            public Entry(SettingsStore.Slot kind, bool enabled, string label)
            {
                this.Kind = kind;
                this.Enabled = enabled;
                // A blank or whitespace-only label stays null, so an empty path read back from the
                // registry is treated the same as no path.
                if (label != null && !"".Equals(label.Trim()))
                {
                    this.FileName = label;
                }
            }
        }

        public SettingsStore.Entry CompleteSound;

        public SettingsStore.Entry ErrorSound;

        public SettingsStore.Entry StartSelected;

        public SettingsStore.Entry StopAll;

        /// <summary>
        /// Any value outside the four defined slots returns null. SetSlot ignores such a value.
        /// </summary>
        public SettingsStore.Entry GetEntry(SettingsStore.Slot kind)
        {
            SettingsStore.Slot slotKind = kind;
            switch (slotKind)
            {
                case SettingsStore.Slot.Secondary:
                    {
                        return this.ErrorSound;
                    }
                case SettingsStore.Slot.Tertiary:
                    {
                        return this.StartSelected;
                    }
                case SettingsStore.Slot.Primary:
                    {
                        return this.CompleteSound;
                    }
                case SettingsStore.Slot.Quaternary:
                    {
                        return this.StopAll;
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        public void SetEntry(SettingsStore.Slot kind, SettingsStore.Entry entry)
        {
            SettingsStore.Slot slotKind = kind;
            switch (slotKind)
            {
                case SettingsStore.Slot.Primary:
                    {
                        this.CompleteSound = entry;
                        break;
                    }
                case SettingsStore.Slot.Secondary:
                    {
                        this.ErrorSound = entry;
                        break;
                    }
                case SettingsStore.Slot.Tertiary:
                    {
                        this.StartSelected = entry;
                        break;
                    }
                case SettingsStore.Slot.Quaternary:
                    {
                        this.StopAll = entry;
                        break;
                    }
            }
        }

        /// <summary>
        /// Fills only the slots found in the registry, and slots that are not stored keep their
        /// current value. Any failure, including opening the root key, is silently ignored.
        /// </summary>
        public void LoadSettings()
        {
            try
            {
                RegistryKey registryKey = MainForm2.AppRegistryKey.CreateSubKey("Sounds");
                string[] array = registryKey.GetSubKeyNames();
                if (array != null)
                {
                    if (array.Length > 0)
                    {
                        for (int i = 0; i < array.Length; i++)
                        {
                            string text = array[i];
                            try
                            {
                                // Subkey names are the slot number as text, as written by
                                // SaveEntry. A name that does not parse, or a stored Use value
                                // that is not an int, throws and is skipped by the catch below, so
                                // one bad subkey never stops the rest from loading.
                                SettingsStore.Slot key = (SettingsStore.Slot)((byte)int.Parse(text));
                                RegistryKey registryKey2 = registryKey.OpenSubKey(text, false);
                                // A missing Use value reads as 0, so the slot loads as disabled. A
                                // missing Path gives null, which the Entry constructor keeps as a
                                // null FileName.
                                SettingsStore.Entry entry = new SettingsStore.Entry(key, Convert.ToBoolean((int)registryKey2.GetValue("Use", 0)), (string)registryKey2.GetValue("Path", null));
                                registryKey2.Close();
                                this.SetEntry(key, entry);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                registryKey.Close();
            }
            catch (Exception)
            {
            }
        }

        private static void SaveEntry(RegistryKey parentKey, SettingsStore.Entry entry)
        {
            RegistryKey registryKey;
            // A null slot writes nothing. After SaveAll has cleared the tree, that slot is simply
            // absent on the next load.
            if (entry != null)
            {
                // The subkey name is the numeric slot value, for example "0" for Primary.
                // LoadSettings parses that number to find the slot again.
                registryKey = parentKey.CreateSubKey(((byte)entry.Kind).ToString());
                registryKey.SetValue("Use", Convert.ToInt32(entry.Enabled));
            }
            else
            {
                return;
            }
            // A null FileName is stored as an empty string. It loads back as null through the Entry
            // constructor's blank check.
            registryKey.SetValue("Path", entry.FileName ?? string.Empty);
            registryKey.Close();
        }

        public void SaveAll()
        {
            try
            {
                try
                {
                    // The whole tree is removed first so that slots which are null now leave no
                    // stale subkey behind. It is not an error for the key to be absent, so a
                    // failure here is swallowed and saving goes on.
                    MainForm2.AppRegistryKey.DeleteSubKeyTree("Sounds");
                }
                catch (Exception)
                {
                }
                RegistryKey registryKey = MainForm2.AppRegistryKey.CreateSubKey("Sounds");
                if (registryKey != null)
                {
                    SettingsStore.SaveEntry(registryKey, this.CompleteSound);
                    SettingsStore.SaveEntry(registryKey, this.ErrorSound);
                    SettingsStore.SaveEntry(registryKey, this.StartSelected);
                    SettingsStore.SaveEntry(registryKey, this.StopAll);
                    registryKey.Close();
                }
            }
            catch (Exception ex)
            {
                // Only failures after the delete step reach this message, such as creating the key
                // or writing the values.
                MessageBox.Show("Error in saving sounds options.\n\nDetails:\n" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
