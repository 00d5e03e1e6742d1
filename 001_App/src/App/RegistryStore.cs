using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App
{
    public class RegistryStore
    {
        public enum SlotKind : byte
        {
            Primary,
            Secondary,
            Tertiary,
            Quaternary
        }

        public class Entry
        {
            public RegistryStore.SlotKind Kind;

            public bool Enabled = false;

            public string Label = null;

            public Entry(RegistryStore.SlotKind kind, bool enabled, string label)
            {
                this.Kind = kind;
                this.Enabled = enabled;
                // A blank or whitespace-only label stays null, so an empty path read back from the
                // registry is treated the same as no path.
                if (label != null && !"".Equals(label.Trim()))
                {
                    this.Label = label;
                }
            }
        }

        public RegistryStore.Entry PrimarySlot;

        public RegistryStore.Entry SecondarySlot;

        public RegistryStore.Entry TertiarySlot;

        public RegistryStore.Entry QuaternarySlot;

        /// <summary>
        /// Any value outside the four defined slots returns null. SetSlot ignores such a value.
        /// </summary>
        public RegistryStore.Entry GetSlot(RegistryStore.SlotKind kind)
        {
            RegistryStore.SlotKind slotKind = kind;
            switch (slotKind)
            {
                case RegistryStore.SlotKind.Secondary:
                    {
                        return this.SecondarySlot;
                    }
                case RegistryStore.SlotKind.Tertiary:
                    {
                        return this.TertiarySlot;
                    }
                case RegistryStore.SlotKind.Primary:
                    {
                        return this.PrimarySlot;
                    }
                case RegistryStore.SlotKind.Quaternary:
                    {
                        return this.QuaternarySlot;
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        public void SetSlot(RegistryStore.SlotKind kind, RegistryStore.Entry entry)
        {
            RegistryStore.SlotKind slotKind = kind;
            switch (slotKind)
            {
                case RegistryStore.SlotKind.Primary:
                    {
                        this.PrimarySlot = entry;
                        break;
                    }
                case RegistryStore.SlotKind.Secondary:
                    {
                        this.SecondarySlot = entry;
                        break;
                    }
                case RegistryStore.SlotKind.Tertiary:
                    {
                        this.TertiarySlot = entry;
                        break;
                    }
                case RegistryStore.SlotKind.Quaternary:
                    {
                        this.QuaternarySlot = entry;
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
                RegistryKey registryKey = global::AppContext.ya.CreateSubKey("Software\\万当科技\u0000有限公司\\javaDAM\u0000540\\UpdateDomain");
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
                                RegistryStore.SlotKind key = (RegistryStore.SlotKind)((byte)int.Parse(text));
                                RegistryKey registryKey2 = registryKey.OpenSubKey(text, false);
                                // A missing Use value reads as 0, so the slot loads as disabled. A
                                // missing Path gives null, which the Entry constructor keeps as a
                                // null Label.
                                RegistryStore.Entry entry = new RegistryStore.Entry(key, Convert.ToBoolean((int)registryKey2.GetValue("Use", 0)), (string)registryKey2.GetValue("Path", null));
                                registryKey2.Close();
                                this.SetSlot(key, entry);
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

        private static void SaveEntry(RegistryKey parentKey, RegistryStore.Entry entry)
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
            // A null Label is stored as an empty string. It loads back as null through the Entry
            // constructor's blank check.
            registryKey.SetValue("Path", entry.Label ?? string.Empty);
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
                    global::AppContext.ya.DeleteSubKeyTree("Software\\万当科技\u0000有限公司\\javaDAM\u0000540\\UpdateDomain");
                }
                catch (Exception)
                {
                }
                RegistryKey registryKey = global::AppContext.ya.CreateSubKey("Software\\万当科技\u0000有限公司\\javaDAM\u0000540\\UpdateDomain");
                if (registryKey != null)
                {
                    RegistryStore.SaveEntry(registryKey, this.PrimarySlot);
                    RegistryStore.SaveEntry(registryKey, this.SecondarySlot);
                    RegistryStore.SaveEntry(registryKey, this.TertiarySlot);
                    RegistryStore.SaveEntry(registryKey, this.QuaternarySlot);
                    registryKey.Close();
                }
            }
            catch (Exception ex)
            {
                // Only failures after the delete step reach this message, such as creating the key
                // or writing the values.
                MessageBox.Show("目录配置信息保存失败：" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
