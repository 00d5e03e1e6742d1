using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Management;
using Microsoft.Win32; 
using System.Security.Principal;
using System.Windows.Forms;

namespace App.Helpers
{
    public class WindowsChecks
    {
        public static bool IsVistaOrLater()
        {
            return Environment.OSVersion.Version.Major >= 6; 
        }

        public class ShellNative
        {
            [Flags]
            public enum AssocFlags
            {
                Flag1 = 0x1,
                Flag2 = 0x2,
                Flag2Alias = 0x2,
                Flag4 = 0x4,
                Flag8 = 0x8,
                Flag16 = 0x10,
                Flag32 = 0x20,
                Flag64 = 0x40,
                Flag128 = 0x80,
                Flag256 = 0x100,
                Flag512 = 0x200
            }

            public enum AssocStringKind
            {
                Kind1 = 1,
                Kind2,
                Kind3,
                Kind4,
                Kind5,
                Kind6,
                Kind7,
                Kind8,
                Kind9,
                Kind10
            }

            [DllImport(dllName: "Shlwapi.dll", EntryPoint = "AssocQueryString", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern uint AssocQueryString(AssocFlags flags, AssocStringKind kind, string association, string extra, [Out] StringBuilder output, [In][Out] ref uint outputLength);

            public static string GetFileAssociation(string extension)
            {
                uint length = 0;
                StringBuilder builder;
                string result;
                if (extension[0] != '.')
                {
                    extension = "." + extension;
                }
                AssocQueryString(AssocFlags.Flag64, AssocStringKind.Kind2, extension, null, null, ref length);
                builder = new StringBuilder((int)length);
                AssocQueryString(AssocFlags.Flag64, AssocStringKind.Kind2, extension, null, builder, ref length);
                result = builder.ToString();
                return result;
            }
        }

        public static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole("PI6vUiby4Ko=");
        }
    }
}
