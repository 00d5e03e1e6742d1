/*
 * Accepts a server certificate only when the reported problem code is zero, and also offers static
 * helpers that each make one framework call: slicing strings, changing WinForms properties, or
 * setting up HTTP requests. Each helper XORs its key and check arguments and acts only when the
 * result equals that helper's constant. The helpers share no state and need no call order.
 */
namespace App.FileChecklist
{
    using System;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;
    using System.Drawing;
    using System.IO;

    public class TrustAllCertificatePolicy : System.Net.ICertificatePolicy
    {
        public TrustAllCertificatePolicy()
        {
        }

        public bool CheckValidationResult(ServicePoint servicePoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            // Any nonzero problem code rejects the certificate, so despite the class name only
            // certificates with no reported problem pass.
            return certificateProblem == 0;
        }

        /// <summary>
        /// Returns the startup folder when key XOR check is 0x24 and the system directory when it
        /// is 0x25; for example key 0x20 with check 0x04 gives 0x24. Any other pair matches no case
        /// and the loop never exits, so callers must pass a matching pair.
        /// </summary>
        internal static string GetApplicationFolder(int key, int check)
        {
            while (true)
            {
                switch ((check ^ key))
                {
                    case 0x24:
                        return Application.StartupPath;

                    case 0x25:
                        return Environment.SystemDirectory;
                }
            }
        }

        /// <summary>
        /// Gated on 90; startIndex must lie within Substring's allowed range.
        /// </summary>
        internal static string SubstringFrom(string text, int startIndex, int key, int check)
        {
            while (true)
            {
                switch ((check ^ key))
                {
                    case 90:
                        return text.Substring(startIndex);
                }
            }
        }

        internal static void SetLabelTextAlign(Label label, ContentAlignment alignment, int key, int check)
        {
            while (true)
            {
                switch ((check ^ key))
                {
                    case 90:
                        label.TextAlign = alignment;
                        return;
                }
            }
        }

        /// <summary>
        /// Gated on 0x12, for example key 0x10 and check 0x02.
        /// </summary>
        internal static void SetProtocolVersion(HttpWebRequest request, Version version, int key, int check)
        {
            while (true)
            {
                switch ((check ^ key))
                {
                    case 0x12:
                        request.ProtocolVersion = version;
                        return;
                }
            }
        }

        /// <summary>
        /// Gated on 11; the caller owns the returned request stream and must close it.
        /// </summary>
        internal static Stream OpenRequestStream(WebRequest request, int key, int check)
        {
            while (true)
            {
                switch ((check ^ key))
                {
                    case 11:
                        return request.GetRequestStream();
                }
            }
        }

        internal static string TrimLeadingChars(string text, char[] trimChars, int key, int check)
        {
            while (true)
            {
                switch ((check ^ key))
                {
                    case 0x49:
                        return text.TrimStart(trimChars);
                }
            }
        }

        internal static void ActivateForm(Form form, int key, int check)
        {
            while (true)
            {
                switch ((check ^ key))
                {
                    case 1:
                        form.Activate();
                        return;
                }
            }
        }

        /// <summary>
        /// Gated on 10; BeginUpdate suspends tree redrawing until EndUpdate is called, which no
        /// helper here does.
        /// </summary>
        internal static void BeginTreeUpdate(TreeView treeView, int key, int check)
        {
            while (true)
            {
                switch ((check ^ key))
                {
                    case 10:
                        treeView.BeginUpdate();
                        return;
                }
            }
        }

        /// <summary>
        /// Gated on 0x20; as with every helper, a mismatched pair spins forever.
        /// </summary>
        internal static void SetForeColor(Control control, Color color, int key, int check)
        {
            while (true)
            {
                switch ((check ^ key))
                {
                    case 0x20:
                        control.ForeColor = color;
                        return;
                }
            }
        }
    }
}
