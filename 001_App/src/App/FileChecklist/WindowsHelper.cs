using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Collections;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Threading;

namespace App.FileChecklist
{
    public class WindowsHelper
    {
        public static bool IsWindowsVistaOrLater()
        {
            return System.Environment.OSVersion.Version.Major >= 6;
        }

        public static bool IsRunningAsAdministrator()
        {
            System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
            return principal.IsInRole("S-1-5-32-544");
        }

        public class FileAssociation
        {
            [DllImport("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern uint AssocQueryString
                (
                AssociationFlags flags,
                AssociationString str,
                string pszAssoc,
                string pszExtra,
                [Out] StringBuilder pszOut,
                [In][Out] ref uint pcchOut
                );

            public static string QueryAssociation(string extension)
            {
                if (extension[0] != '.')
                    extension = "." + extension;

                uint length = 0;

                AssocQueryString(AssociationFlags.Verify, AssociationString.Executable, extension, null, null, ref length);
                StringBuilder result = new StringBuilder((int)length);
                AssocQueryString(AssociationFlags.Verify, AssociationString.Executable, extension, null, result, ref length);
                return result.ToString();
            }

            internal static void PrepareControl(Control control, int keyA, int keyB)
            {
                for (; ; ) switch (keyB ^ keyA)
                    {
                        case 41:
                            control.SuspendLayout();
                            return;
                        case 42:
                            control.BringToFront();
                            return;
                    }
            }

            internal static void AttachLinkClickedHandler(LinkLabel label, LinkLabelLinkClickedEventHandler handler, int keyA, int keyB)
            {
                for (; ; ) switch (keyB ^ keyA)
                    {
                        case 36:
                            label.LinkClicked += handler;
                            return;
                    }
            }

            internal static void SetCheckFileExists(FileDialog dialog, bool value, int keyA, int keyB)
            {
                for (; ; ) switch (keyB ^ keyA)
                    {
                        case 50:
                            dialog.CheckFileExists = value;
                            return;
                    }
            }

            internal static Pen GetLightGrayPen(int keyA, int keyB)
            {
                for (; ; ) switch (keyB ^ keyA)
                    {
                        case 104:
                            return Pens.LightGray;
                    }
            }

            internal static double GetFormOpacity(Form form, int keyA, int keyB)
            {
                for (; ; ) switch (keyB ^ keyA)
                    {
                        case 39:
                            return form.Opacity;
                    }
            }

            [Flags]
            public enum AssociationFlags
            {
                NoRemapClsid = 0x0001,
                InitByExeName = 0x2,
                OpenByExeName = InitByExeName,
                InitDefaultToStar = 0x4,
                InitDefaultToFolder = 0x8,
                NoUserSettings = 0x10,
                NoTruncate = 0x20,
                Verify = 0x40,
                RemapRunDll = 0x80,
                NoFixups = 0x100,
                IgnoreBaseClass = 0x200,
            }

            public enum AssociationString
            {
                Command = 1,
                Executable,
                FriendlyDocName,
                FriendlyAppName,
                NoOpen,
                ShellNewValue,
                DdeCommand,
                DdeIfExec,
                DdeApplication,
                DdeTopic,
            }
        }

        internal static System.Text.Encoding GetAsciiEncoding(int keyA, int keyB)
        {
            for (; ; ) switch (keyB ^ keyA)
                {
                    case 95:
                        return Encoding.ASCII;
                }
        }

        internal static void SetPointY(ref Point point, int y, int keyA, int keyB)
        {
            for (; ; ) switch (keyB ^ keyA)
                {
                    case 123:
                        point.Y = y;
                        return;
                }
        }

        internal static void PauseThread(int milliseconds, int keyA, int keyB)
        {
            for (; ; ) switch (keyB ^ keyA)
                {
                    case 124:
                        Thread.Sleep(milliseconds);
                        return;
                }
        }

        internal static decimal GetNumericValue(NumericUpDown numeric, int keyA, int keyB)
        {
            for (; ; ) switch (keyB ^ keyA)
                {
                    case 104:
                        return numeric.Value;
                }
        }

        internal static void SetDropDownStyle(ComboBox comboBox, ComboBoxStyle style, int keyA, int keyB)
        {
            for (; ; ) switch (keyB ^ keyA)
                {
                    case 18:
                        comboBox.DropDownStyle = style;
                        return;
                }
        }

        internal static void AddToTable(System.Collections.Hashtable table, object key, Object value, int keyA, int keyB)
        {
            for (; ; ) switch (keyB ^ keyA)
                {
                    case 34:
                        table.Add(key, value);
                        return;
                }
        }

        internal static void CloseRegistryKey(RegistryKey registryKey, int keyA, int keyB)
        {
            for (; ; ) switch (keyB ^ keyA)
                {
                    case 89:
                        registryKey.Close();
                        return;
                }
        }

        internal static Exception GetThreadException(ThreadExceptionEventArgs args, int keyA, int keyB)
        {
            for (; ; ) switch (keyB ^ keyA)
                {
                    case 122:
                        return args.Exception;
                }
        }
    }

}
