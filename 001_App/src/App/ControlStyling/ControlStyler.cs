/*
 * Applies a flat visual style to a tree of Windows Forms controls, depth-first, but only when
 * several environment checks pass. The remaining methods each forward one call to a Windows Forms,
 * drawing or web response member.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
namespace App.ControlStyling
{
    public class ControlStyler
    {
        protected static void ApplyFlatStyle(Control control)
        {
            // The helper lookups feed a reference comparison with ButtonBase; matching controls
            // are styled through ModeToolBar, and the return keeps them out of the GroupBox
            // branch.
            if ((object)TypeInspector.GetBaseType(FormSetup.GetControlType(control, 213, 247), 572, 597) == (object)TypeResolver.GetTypeFromHandle(typeof(ButtonBase).TypeHandle, 920, 957))
            {
                ModeToolBar.SetFlatStyle((ButtonBase)control,
                FlatStyle.Flat, 990, 922);
                return;
            }
            // This is an exact type match, so classes derived from GroupBox are left unchanged.
            if (control.GetType() == typeof(GroupBox))
            {
                ((GroupBox)control).FlatStyle = FlatStyle.Flat;
            }
        }
        protected static void ApplyFlatStyleToChildren(Control control)
        {
            ApplyFlatStyle(control);
            // The child collection is fetched again on every pass, so Count is read fresh at each
            // step; recursion depth equals the nesting depth of the control tree.
            for (int i = 0; i < ControlAccessor.GetControls(control, 311, 272).Count; i++)
            {
                ApplyFlatStyleToChildren(ControlAccessor.GetControls(control, 785, 822)[i]);
            }
        }
        public static void ApplyFlatStyleToCollection(Control.ControlCollection controls)
        {
            if (controls == null)
            {
                return;
            }
            // Styling goes ahead only if the GetMajor value exceeds 4 and the GetMinor value
            // exceeds 0; for example, 6.1 passes, while 4.9 or 5.0 stop here.
            if (LookupKeys.GetMajor(FormSetup.GetVersion(EnvironmentInfo.GetOSVersion(318, 308), 83, 58), 652, 745)
            <= 4)
            {
                return;
            }
            if (WebRequestState.GetMinor(FormSetup.GetVersion
            (EnvironmentInfo.GetOSVersion(179, 185), 1012, 925), 836, 786) <= 0)
            {
                return;
            }
            // A file under the directory from LineFormatter must also exist; if it is absent,
            // every control silently stays unstyled.
            if (!File.Exists(LineFormatter.GetDirectory(645, 737) + ConfigNames.GetName(899744582, 8)))
            {
                return;
            }
            for (int i = 0; i < controls.Count; i++)
            {
                ApplyFlatStyleToChildren(controls[i]);
            }
        }
        /// <summary>
        /// Each member from here on makes a single call on the object passed in and returns that
        /// call's result, if any.
        /// </summary>
        internal static void AddKeyPressHandler(
        Control control,
        KeyPressEventHandler handler, int key1,
        int key2)
        {
            control.KeyPress += handler;
        }
        internal static void SetPasswordChar(
        TextBox textBox,
        char passwordChar, int key1,
        int key2)
        {
            textBox.PasswordChar = passwordChar;
        }
        internal static void RotateImage(
        Image image,
        RotateFlipType rotateFlipType, int key1,
        int key2)
        {
            image.RotateFlip(rotateFlipType);
        }
        internal static Stream OpenResponseStream(
        WebResponse response,
        int key1, int key2)
        {
            return response.GetResponseStream();
        }
        internal static Size
        GetClientSize(
        Form form,
        int key1, int key2)
        {
            return form.ClientSize;
        }
        internal static Graphics GetGraphicsFromHandle(
        IntPtr handle, int key1, int key2)
        {
            return Graphics.FromHwnd(handle);
        }
    }
}
