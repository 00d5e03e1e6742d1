/*
 * Groups static helpers for a Windows Forms program: an OS major-version check, an
 * administrator-role check, and a lookup of the executable registered for a file extension through
 * Shlwapi's AssocQueryString. The rest are thin wrappers that each forward to one framework
 * member, such as WaitHandle.WaitOne, TreeNodeCollection.Add, WebRequest.Create or
 * Application.ThreadException. The helpers share no state, need no order of calls, and return
 * whatever the call they wrap returns.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
namespace App
{
    public class SystemHelpers
    {
        /// <summary>
        /// True when the Major part of the version from the nested call is 6 or more; Windows Vista
        /// is major version 6, so 6.1 or 10.0 give true and 5.1 gives false.
        /// </summary>
        public static bool IsVistaOrNewer()
        {
            return ႼႭ.Ⴗ(
                    ႣႭ.Ⴐ(418, 474),
                    511, 487).Major >= 6;
        }

        public static bool IsRunningAsAdministrator()
        {
            // The principal is built over this identity, and IsInRole checks it against the role
            // name that StringTable supplies.
            System.Security.Principal.WindowsIdentity identity = ႼႤ.Ⴀ(368, 338);
            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
            return principal.IsInRole(
                StringTable.Ⴄ(537783235, 7));
        }

        public class ShellInterop
        {
            /// <summary>
            /// With a null pszOut, this export reports the needed size, in characters, through
            /// pcchOut; GetAssociationString relies on that for its first call.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("Shlwapi.dll", EntryPoint = "AssocQueryString", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
            public static extern uint AssocQueryString(
                AssocFlags flags,
                AssocStringType str,
                string pszAssoc,
                string pszExtra,
                [System.Runtime.InteropServices.Out]System.Text.StringBuilder pszOut,
                [System.Runtime.InteropServices.In][System.Runtime.InteropServices.Out]ref uint pcchOut
                );
            /// <summary>
            /// These values mirror the Win32 ASSOCF constants and can be combined; InitByExeName
            /// and OpenByExeName share the value 2, so they are the same flag.
            /// </summary>
            [Flags] public enum AssocFlags : int
            {
                NoRemapClsid = 0x00000001,
                InitByExeName = 0x00000002,
                OpenByExeName = 0x00000002,
                InitDefaultToStar = 0x00000004,
                InitDefaultToFolder = 0x00000008,
                NoUserSettings = 0x00000010,
                NoTruncate = 0x00000020,
                Verify = 0x00000040,
                RemapRunDll = 0x00000080,
                NoFixups = 0x00000100,
                IgnoreBaseClass = 0x00000200
            }
            public enum AssocStringType : int
            {
                Command = 1,
                Executable = 2,
                FriendlyDocName = 3,
                FriendlyAppName = 4,
                NoOpen = 5,
                ShellNewValue = 6,
                DdeCommand = 7,
                DdeIfExec = 8,
                DdeApplication = 9,
                DdeTopic = 10
            }
            public static string GetAssociationString(string extension)
            {
                uint length = default(uint);
                System.Text.StringBuilder buffer = default(System.Text.StringBuilder);
                // When the character returned for position 0 is not a dot, the extension is passed
                // to JoinValues with a '.' before it.
                if (TreeViewHelper.ႥႠ(extension, 0, 303, 349) != '.')
                {
                    extension = ToolbarClickHandler.JoinValues('.', extension, 45, 119);
                }
                // The first call passes no buffer, so length receives the required size; the
                // second call fills a StringBuilder of that capacity.
                AssocQueryString(AssocFlags.Verify, AssocStringType.Executable, extension, null, null, ref length);
                buffer = new System.Text.StringBuilder((int)length);
                AssocQueryString(AssocFlags.Verify, AssocStringType.Executable, extension, null, buffer, ref length);
                return buffer.ToString();
            }
            /// <summary>
            /// Returns true if the handle is signalled within timeout and false if the wait times
            /// out.
            /// </summary>
            internal static bool WaitOneHandle(System.Threading.WaitHandle handle, System.TimeSpan timeout, bool exitContext, int key1, int key2)
            {
                return handle.WaitOne(timeout, exitContext);
            }
            internal static int AddTreeNode(System.Windows.Forms.TreeNodeCollection nodes, System.Windows.Forms.TreeNode node, int key1, int key2)
            {
                return nodes.Add(node);
            }
            internal static string TrimText(string text, int key1, int key2)
            {
                return text.Trim();
            }
            internal static System.Windows.Forms.ListViewItem.ListViewSubItemCollection GetSubItems(System.Windows.Forms.ListViewItem item, int key1, int key2)
            {
                return item.SubItems;
            }
            /// <summary>
            /// Returns the HRESULT from Marshal.QueryInterface, where zero means success; result
            /// receives the pointer for iid.
            /// </summary>
            internal static int QueryComInterface(System.IntPtr unknown, ref System.Guid iid, ref System.IntPtr result, int key1, int key2)
            {
                return System.Runtime.InteropServices.Marshal.QueryInterface(unknown, ref iid, out result);
            }
            internal static void RemoveListViewItem(System.Windows.Forms.ListViewItem item, int key1, int key2)
            {
                item.Remove();
            }
        }
        internal static System.Net.WebRequest CreateWebRequest(string url, int key1, int key2)
        {
            // Create picks the request type from the URI scheme and throws NotSupportedException
            // for an unregistered scheme.
            return System.Net.WebRequest.Create(url);
        }
        internal static System.Uri GetRequestUri(System.Net.WebRequest request, int key1, int key2)
        {
            return request.RequestUri;
        }
        internal static void AddThreadExceptionHandler(System.Threading.ThreadExceptionEventHandler handler, int key1, int key2)
        {
            // Each call adds one more subscriber for unhandled exceptions on Windows Forms UI
            // threads.
            System.Windows.Forms.Application.ThreadException += handler;
        }
        internal static void SetStartPosition(System.Windows.Forms.Form form, System.Windows.Forms.FormStartPosition position, int key1, int key2)
        {
            // StartPosition is read when the form is first shown, so setting it later does not
            // move the form.
            form.StartPosition = position;
        }

        internal static System.IntPtr GetControlHandle(System.Windows.Forms.Control control, int key1, int key2)
        {
            // Reading Handle creates the window handle if the control does not have one yet.
            return control.Handle;
        }

        internal static string JoinParts(object first, object second, object third, int key1, int key2)
        {
            // Concat treats null as an empty string, so ("a", null, 3) gives "a3".
            return string.Concat(first, second, third);
        }


    }
}
