/*
 * Copies enabled states from the host form's members onto the members of host.xi, and provides
 * static helpers that each forward one framework call. UpdateControls reads only the host captured
 * at construction, so it can be called again whenever the host's state changes. Each helper takes
 * two int keys whose XOR picks a switch case. In all helpers except SetMinMaxBoxes, every case
 * makes the same call, so the keys never change the result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace App.ControlStyling
{
    public class ControlStateUpdater : ViewBase
    {
        /// <summary>
        /// Set once by the constructor and never reassigned, so every UpdateControls call reads the
        /// same form.
        /// </summary>
        private HostForm host;

        public ControlStateUpdater(HostForm form)
        {
            host = form;
        }

        public void UpdateControls()
        {
            // Each of these six calls passes a host.xi member, the result of ControlDrawer.ႤႤ on a
            // host member, and two int keys to ControlEnabler.ႣႨ.
            ControlEnabler.ႣႨ(host.xi.aga, ControlDrawer.ႤႤ(host.wa, 692, 657), 347, 382);
            ControlEnabler.ႣႨ(host.xi.agb, ControlDrawer.ႤႤ(host.ႷႰ, 358, 323), 309, 272);
            ControlEnabler.ႣႨ(host.xi.agc, ControlDrawer.ႤႤ(host.ႷႳ, 786, 823), 497, 468);
            ControlEnabler.ႣႨ(host.xi.Ⴜ, ControlDrawer.ႤႤ(host.wi, 111, 74), 826, 799);
            ControlEnabler.ႣႨ(host.xi.Ⴗ, ControlDrawer.ႤႤ(host.ႠႳ, 98, 71), 579, 614);
            ControlEnabler.ႣႨ(host.xi.agd, ControlDrawer.ႤႤ(host.ႠႷ, 76, 105), 563, 534);
            host.xi.age.Enabled = ControlDrawer.ႤႤ(host.ႠႼ, 849, 884);
            // These three targets are not routed through the helpers above: they take the Enabled
            // value of a host member directly.
            host.xi.Ⴃ.Enabled = host.ႳႭ.Enabled;
            host.xi.agf.Enabled = host.ႳႣ.Enabled;

            host.xi.Ⴍ.Enabled = host.xc.Enabled;
            // Runs after all the enabled states are copied.
            host.xi.Ⴐ(host.ႭႭ().acm.Ⴃ);
        }

        internal static System.Collections.ICollection GetKeys(System.Collections.Hashtable table, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 78:
                    return table.Keys;
            }

            return table.Keys;
        }

        internal static Microsoft.Win32.RegistryKey OpenRegistrySubKey(Microsoft.Win32.RegistryKey key, string name, bool writable, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 33:
                    return key.OpenSubKey(name, writable);
            }

            return key.OpenSubKey(name, writable);
        }

        internal static string GetContentType(System.Net.WebResponse response, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 80:
                    return response.ContentType;
            }

            return response.ContentType;
        }

        /// <summary>
        /// The keys choose the property. If key1 XOR key2 is 44 (for example 40 and 4), MaximizeBox
        /// is set. Every other result, 45 included, sets MinimizeBox.
        /// </summary>
        internal static void SetMinMaxBoxes(Form form, bool value, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 44:
                    form.MaximizeBox=value;
                    break;
                case 45:
                    form.MinimizeBox = value;
                    break;
                default:
                    form.MinimizeBox = value;
                    return;
            }
        }

        internal static int GetRectHeight(ref System.Drawing.Rectangle rect, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 15:
                    return rect.Height;
            }
            return rect.Height;
        }

        internal static Type ResolveType(string typeName, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 27:
                    return Type.GetType(typeName);
            }

            return Type.GetType(typeName);
        }
    }
}
