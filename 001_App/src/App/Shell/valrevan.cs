using System;
using System.Net;
using System.Text;
using System.Collections;
using System.Management;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Principal;
using System.Runtime.InteropServices;

namespace App.Shell
{
    public class StringResolver
    {
        public static string GetChecksum(string text)
        {
            int sum = default;
            int position = default;
            char current = default;
            System.CharEnumerator chars = default;
            if (text == null)
            {
                return LocalizedText.Ⴅ(1956219639, 4);
            }
            if (ValueComparer.Ⴍ(text = StringUtils.Ⴗ(text, 662, 668), LocalizedText.Ⴅ(1956219635, 0), 134, 224))
            {
                return LocalizedText.Ⴅ(1956219639, 4);
            }
            sum = 0;
            position = 0;
            chars = ႣႷႳ.ႷႨ.Ⴐ(text, 968, 919);
            while (chars.MoveNext())
            {
                current = FlatStyler.GetCurrentChar(chars, 328, 329);
                position++;
                sum += current * position;
            }
            return sum.ToString();
        }
        private static string GetFlaggedWmiValue(string wmiClass, string property, string flagProperty)
        {
            ManagementObject instance = default;
            string result = LocalizedText.Ⴅ(1956219639, 4);
            try
            {
                ManagementClass management = new ManagementClass(wmiClass);
                ManagementObjectCollection instances = UiHelpers.QueryInstances(management, 344, 299);
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = ႨႨ.MathUtil.Ⴅ(instances, 34, 118);
                try
                {
                    while (enumerator.MoveNext())
                    {
                        instance = (ManagementObject)enumerator.Current;
                        if (!ValueComparer.Ⴍ(ႠႭ.Ⴍ(TrayMenuHandler.GetWmiProperty(instance, flagProperty, 690, 732), 794, 843), FlatStyler.DecodeString(45369398, 0), 815, 841))
                        {
                            continue;
                        }
                        if (ValueComparer.Ⴍ(result, LocalizedText.Ⴅ(1956219632, 3), 790, 880))
                        {
                            try
                            {
                                result = TrayMenuHandler.GetWmiProperty(instance, property, 626, 540).ToString();
                                break;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
            }
            catch
            {
            }
            return result;
        }
        public static string GetMacId()
        {
            return GetFlaggedWmiValue(StringResolver2.Ⴅ(1001342261, 3), ResourceLookup.Ⴈ(1529837366, 2), StringResolver2.Ⴅ(1001342228, 6));
        }
        public static string GetVideoId()
        {
            return FormatHelper.Ⴄ(GetWmiValue(ToolBarHandler.DecodeString(482236762, 0), ControlLayout.Ⴗ(2038159215, 4)), GetWmiValue(ToolBarHandler.DecodeString(482236754, 8), ToolBarHandler.DecodeString(482236707, 1)), 378, 291);
        }
        public static string GetBaseBoardId()
        {
            return ႭႨ.Ⴐ(GetWmiValue(MessageText.Ⴜ(1856129507, 3), ConstantLookup.ႰႥ(1679857617, 1)), GetWmiValue(MessageText.Ⴜ(1856129504, 0), MessageText.Ⴜ(1856129300, 2)), GetWmiValue(MessageText.Ⴜ(1856129508, 4), ConstantLookup.ႰႥ(1679857600, 8)), GetWmiValue(MessageText.Ⴜ(1856129505, 1), MessageText.Ⴜ(1856129282, 5)), 103, 84);
        }
        public static void ShowFingerprint()
        {
            string message = default;
            string[] parts = new string[12] { LocalizedText.Ⴅ(1956219569, 0), GetCpuId(), ControlLayout.ႷႷ(1065750134, 7), GetBiosId(), ResourceLookup.Ⴈ(1529837345, 2), GetBaseBoardId(), ToolBarHandler.DecodeString(482236732, 7), GetDiskId(), ConstantLookup.ႰႥ(1679857604, 0), GetVideoId(), ResourceLookup.Ⴈ(1529837532, 1), GetMacId() };
            message = ႭႨ.Ⴍ(parts, 381, 330);
            MessageBox.Show(message);
        }
        private static string GetWmiValue(string wmiClass, string property)
        {
            ManagementClass management = default;
            ManagementObject instance = default;
            string value = default, result = default;
            try
            {
                management = new ManagementClass(wmiClass);
                ManagementObjectCollection instances = UiHelpers.QueryInstances(management, 170, 217);
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = ႨႨ.MathUtil.Ⴅ(instances, 783, 859);
                try
                {
                    while (enumerator.MoveNext())
                    {
                        instance = (ManagementObject)enumerator.Current;
                        value = TrayMenuHandler.GetWmiProperty(instance, property, 472, 438) as string;
                        if (value == null)
                        {
                            continue;
                        }
                        if (ValueComparer.Ⴍ(value = StringUtils.Ⴗ(value, 279, 285), LocalizedText.Ⴅ(1956219633, 2), 923, 1021))
                        {
                            continue;
                        }
                        result = value;
                        return result;
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
            }
            catch
            {
            }
            return LocalizedText.Ⴅ(1956219633, 2);
        }
        public static string GetCpuId()
        {
            string result = default;
            result = GetWmiValue(ResourceLookup.Ⴈ(1529837532, 8), StringResolver2.Ⴅ(1001342318, 8));
            if (ValueComparer.Ⴍ(result, LocalizedText.Ⴅ(1956219636, 7), 909, 1003))
            {
                result = GetWmiValue(ResourceLookup.Ⴈ(1529837520, 4), ControlLayout.ႷႷ(1065750142, 1));
                if (ValueComparer.Ⴍ(result, LocalizedText.Ⴅ(1956219638, 5), 172, 202))
                {
                    result = GetWmiValue(ResourceLookup.Ⴈ(1529837524, 0), ToolBarHandler.DecodeString(482236708, 6));
                    if (ValueComparer.Ⴍ(result, LocalizedText.Ⴅ(1956219633, 2), 796, 890))
                    {
                        result = GetWmiValue(ResourceLookup.Ⴈ(1529837522, 6), MessageText.Ⴜ(1856129302, 0));
                    }
                    result += GetWmiValue(ResourceLookup.Ⴈ(1529837532, 8), FlatStyler.DecodeString(45369400, 5));
                }
            }
            return result;
        }
        public static string GetBiosId()
        {
            string[] parts = new string[6] { GetWmiValue(ResourceLookup.Ⴈ(1529837510, 0), MessageText.Ⴜ(1856129299, 5)), GetWmiValue(ResourceLookup.Ⴈ(1529837508, 2), ConstantLookup.Ⴐ(348028129, 8)), GetWmiValue(ResourceLookup.Ⴈ(1529837511, 1), ControlLayout.Ⴗ(2038159260, 7)), GetWmiValue(ResourceLookup.Ⴈ(1529837504, 6), FlatStyler.DecodeString(45369418, 7)), GetWmiValue(ResourceLookup.Ⴈ(1529837508, 2), MessageText.Ⴜ(1856129338, 8)), GetWmiValue(ResourceLookup.Ⴈ(1529837504, 6), StringResolver2.Ⴅ(1001342318, 5)) };
            return ႭႨ.Ⴍ(parts, 52, 3);
        }
        public static string GetDiskId()
        {
            return ႭႨ.Ⴐ(GetWmiValue(ConstantLookup.ႰႥ(1679857661, 2), ConstantLookup.ႰႥ(1679857624, 8)), GetWmiValue(ConstantLookup.ႰႥ(1679857662, 1), MessageText.Ⴜ(1856129303, 1)), GetWmiValue(ConstantLookup.ႰႥ(1679857657, 6), ToolBarHandler.DecodeString(482236714, 8)), GetWmiValue(ConstantLookup.ႰႥ(1679857662, 1), FlatStyler.DecodeString(45369420, 1)), 900, 951);
        }
        internal static int GetLastIndexOf(string text, char value, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 52:
                    return text.LastIndexOf(value);
                default:
                    return 0;
            }
        }
        internal static string GetProductVersion(Control control, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 123:
                    return control.ProductVersion;
                default:
                    return null;
            }
        }
        internal static void SetAccept(HttpWebRequest request, string accept, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 126:
                    request.Accept = accept;
                    return;
                default:
                    return;
            }
        }
        internal static bool IsPushed(ToolBarButton button, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 107:
                    return button.Pushed;
                default:
                    return false;
            }
        }
        internal static ImageList GetImageList(ToolBar toolBar, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 82:
                    return toolBar.ImageList;
                default:
                    return null;
            }
        }
        internal static long GetContentLength(WebResponse response, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 57:
                    return response.ContentLength;
                default:
                    return 0;
            }
        }
        internal static string GetAbsoluteUri(Uri uri, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 26:
                    return uri.AbsoluteUri;
                default:
                    return null;
            }
        }
        internal static int ReleaseComObject(object comObject, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 44:
                    return Marshal.ReleaseComObject(comObject);
                default:
                    return 0;
            }
        }
    }
    public class MenuCheckHelper
    {
        public static bool IsVistaOrLater()
        {
            Version version = global::StringResolver.Ⴓ(IntegerFactory.Ⴅ(607, 556), 403, 495);
            return version.Major >= 6;
        }
        public static bool IsAdministrator()
        {
            WindowsIdentity identity = FormatHelper.Ⴃ(7, 117);
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(LocalizedText.Ⴅ(1956219602, 8));
        }
        internal static void SetHashtableItem(Hashtable table, object key, object value, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 73:
                    table[key] = value;
                    return;
                default:
                    return;
            }
        }
        internal static int GetY(ref Point point, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 28:
                    return point.Y;
                default:
                    return 0;
            }
        }
        internal static void SetCheckFileExists(FileDialog dialog, bool checkFileExists, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 61:
                    dialog.CheckFileExists = checkFileExists;
                    return;
                default:
                    return;
            }
        }
        public class MenuCheckState
        {
            [DllImport("Shlwapi.dll", EntryPoint = "AssocQueryString", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern uint AssocQueryString(MenuCheckHelper.MenuCheckState.AssocFlags flags, MenuCheckHelper.MenuCheckState.AssocString str, string association, string extra, [Out] StringBuilder output, [In, Out] ref uint outputLength);
            public static string GetAssociatedExecutable(string extension)
            {
                uint length = default;
                StringBuilder buffer = default;
                string result = default;
                if (CharAccess.Ⴄ(extension, 0, 156, 168) != '.')
                {
                    extension = ႥႥ.Ⴜ('.', extension, 195, 128);
                }
                length = 0;
                AssocQueryString(MenuCheckHelper.MenuCheckState.AssocFlags.Verify, MenuCheckHelper.MenuCheckState.AssocString.Executable, extension, null, null, ref length);
                buffer = new StringBuilder((int)length);
                AssocQueryString(MenuCheckHelper.MenuCheckState.AssocFlags.Verify, MenuCheckHelper.MenuCheckState.AssocString.Executable, extension, null, buffer, ref length);
                result = buffer.ToString();
                return result;
            }
            internal static Color FromRgb(int red, int green, int blue, int key1, int key2)
            {
                switch (key2 ^ key1)
                {
                    case 35:
                        return Color.FromArgb(red, green, blue);
                    default:
                        return default;
                }
            }
            internal static bool IsChecked(System.Windows.Forms.MenuItem item, int key1, int key2)
            {
                switch (key2 ^ key1)
                {
                    case 29:
                        return item.Checked;
                    default:
                        return false;
                }
            }
            internal static int GetIndexOf(string text, string value, int key1, int key2)
            {
                switch (key2 ^ key1)
                {
                    case 73:
                        return text.IndexOf(value);
                    default:
                        return 0;
                }
            }
            [Flags]
            public enum AssocFlags
            {
                InitNoRemapClsid = 0x1,
                InitByExeName = 0x2,
                OpenByExeName = 0x2,
                InitDefaultToStar = 0x4,
                InitDefaultToFolder = 0x8,
                NoUserSettings = 0x10,
                NoTruncate = 0x20,
                Verify = 0x40,
                RemapRunDll = 0x80,
                NoFixUps = 0x100,
                IgnoreBaseClass = 0x200
            }
            public enum AssocString
            {
                Command = 0x1,
                Executable = 0x2,
                FriendlyDocName = 0x3,
                FriendlyAppName = 0x4,
                NoOpen = 0x5,
                ShellNewValue = 0x6,
                DdeCommand = 0x7,
                DdeIfExec = 0x8,
                DdeApplication = 0x9,
                DdeTopic = 0xa
            }
        }
    }
}
