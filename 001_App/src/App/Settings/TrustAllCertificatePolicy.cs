/*
 * Supplies a certificate policy that accepts a server certificate only when no validation problem
 * is reported, plus static helpers that each read or set one form or control property, or remove a
 * list entry.
 */
namespace App.Settings
{
    using System.Collections;
    using System.Drawing;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;

    public class TrustAllCertificatePolicy : ICertificatePolicy
    {
        public TrustAllCertificatePolicy()
        {
        }

        public bool CheckValidationResult(ServicePoint servicePoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            // Zero means no problem was found; any nonzero code returns false, rejecting the
            // certificate.
            return certificateProblem == 0;
        }

        internal static void RemoveItemAt(ArrayList list, int index, int key1, int key2)
        {
            // Later entries shift down one; an index outside 0..Count-1 throws.
            list.RemoveAt(index);
        }

        internal static Icon GetFormIcon(Form form, int key1, int key2)
        {
            return form.Icon;
        }

        internal static void SetRadioTabStop(RadioButton radioButton, bool tabStop, int key1, int key2)
        {
            radioButton.TabStop = tabStop;
        }

        internal static bool IsShownInTaskbar(Form form, int key1, int key2)
        {
            return form.ShowInTaskbar;
        }

        internal static object GetControlTag(Control control, int key1, int key2)
        {
            return control.Tag;
        }
    }
}
