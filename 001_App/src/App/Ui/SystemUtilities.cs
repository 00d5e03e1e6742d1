using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace App.Ui
{
    public class SystemUtilities
    {
        public static bool IsWindowsVistaOrLater()
        {
            return PathHelper.GetOsVersion(global::ResourceLookup.Ⴃ(721, 757), 734, 650).Major >= 6;
        }

        public static bool IsRunningAsAdministrator()
        {
            System.Security.Principal.WindowsIdentity identity = ImageSizer.Ⴈ(103, 3);
            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
            return principal.IsInRole(global::App.Ui.Layout.Ⴜ(1171164803, 3));
        }

        internal static void SetControlName(Control control, string name, int check1, int check2) { control.Name = name; }

        internal static void SetRequestReferer(HttpWebRequest request, string referer, int check1, int check2) { request.Referer = referer; }

        internal static void SetColumnWidth(ColumnHeader column, int width, int check1, int check2) { column.Width = width; }

        internal static ToolBarButton GetClickedButton(ToolBarButtonClickEventArgs args, int check1, int check2) { return args.Button; }

        internal static void SetMinimum(NumericUpDown upDown, decimal minimum, int check1, int check2) { upDown.Minimum = minimum; }

        internal static Color GetDefaultControlColor(int check1, int check2) { return System.Drawing.SystemColors.Control; }

        internal static long GetContentLength(WebRequest request, int check1, int check2) { return request.ContentLength; }

        internal static void CloseSocket(Socket socket, int check1, int check2) { socket.Close(); }

        public class ShellNative
        {
            [Flags]
            public enum AssociationFlags : int
            {
                InitNoRemapClsid = 0x00000001,
                InitByExeName = 0x00000002,
                OpenByExeName = 0x00000002,
                InitDefaultToStar = 0x00000004,
                InitDefaultToFolder = 0x00000008,
                NoUserSettings = 0x00000010,
                NoTruncate = 0x00000020,
                Verify = 0x00000040,
                RemapRunDll = 0x00000080,
                NoFixups = 0x00000100,
                IgnoreBaseClass = 0x00000200,
            }

            public enum AssociationString : int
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
                DdeTopic
            }

            [DllImport("Shlwapi.dll", EntryPoint = "AssocQueryString", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern UInt32 AssocQueryString(
                AssociationFlags flags,
                AssociationString str,
                string pszAssoc,
                string pszExtra,
                [Out] StringBuilder pszOut,
                [In, Out] ref UInt32 pcchOut
            );

            public static string QueryFileAssociation(string extension)
            {
                UInt32 length;
                StringBuilder builder;

                if (extension[0] != '.')
                {
                    extension = PropertyAccess.Ⴓ('.', extension, 777, 805);
                }

                length = 0;
                AssocQueryString(AssociationFlags.Verify, AssociationString.Executable, extension, null, null, ref length);
                builder = new StringBuilder((int)length);
                AssocQueryString(AssociationFlags.Verify, AssociationString.Executable, extension, null, builder, ref length);

                return builder.ToString();
            }

            internal static string GetControlText(System.Windows.Forms.Control control, int check1, int check2)
            {
                return control.Text;
            }

            internal static object GetItemTag(System.Windows.Forms.ListViewItem item, int check1, int check2)
            {
                return item.Tag;
            }

            internal static string GetPassword(System.Net.NetworkCredential credential, int check1, int check2)
            {
                return credential.Password;
            }

            internal static bool AdvanceCharEnumerator(System.CharEnumerator enumerator, int check1, int check2)
            {
                return enumerator.MoveNext();
            }

            internal static void CloseWriter(System.IO.TextWriter writer, int check1, int check2)
            {
                writer.Close();
            }
        }
    }
}
