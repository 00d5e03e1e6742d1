/*
 * Supplies a certificate policy that accepts a server certificate only when its reported problem
 * code is zero, together with static pass-through helpers that each forward to a single framework
 * call. The helpers share no state and need no particular call order.
 */
namespace App.Helpers
{
    public class TrustAllCertificatePolicy : System.Net.ICertificatePolicy
    {
        public TrustAllCertificatePolicy()
        {
        }

        /// <summary>
        /// Any nonzero certificateProblem returns false and rejects the certificate.
        /// </summary>
        public bool CheckValidationResult(System.Net.ServicePoint servicePoint, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Net.WebRequest request, int certificateProblem)
        {
            return certificateProblem == 0;
        }

        internal static string JoinStrings(string separator, string[] values, int key1, int key2)
        {
            return string.Join(separator, values);
        }

        internal static bool AreHandlesDifferent(System.IntPtr first, System.IntPtr second, int key1, int key2)
        {
            return first != second;
        }

        internal static void StopTimer(System.Windows.Forms.Timer timer, int key1, int key2)
        {
            timer.Stop();
        }

        internal static string TrimChars(string value, char[] trimChars, int key1, int key2)
        {
            return value.Trim(trimChars);
        }

        internal static System.Windows.Forms.DialogResult GetDialogResult(System.Windows.Forms.Form form, int key1, int key2)
        {
            return form.DialogResult;
        }

        internal static long SeekStream(System.IO.Stream stream, long offset, System.IO.SeekOrigin origin, int key1, int key2)
        {
            // Returns the stream's new position, e.g. offset 10 from SeekOrigin.Begin yields 10.
            return stream.Seek(offset, origin);
        }

        internal static string GetFileNameOnly(string path, int key1, int key2)
        {
            // Keeps only the last path segment, e.g. "C:\dir\a.txt" gives "a.txt".
            return System.IO.Path.GetFileName(path);
        }

        internal static void SetCreatePrompt(System.Windows.Forms.SaveFileDialog dialog, bool createPrompt, int key1, int key2)
        {
            // When true, the dialog asks the user before creating a file that does not yet exist.
            dialog.CreatePrompt = createPrompt;
        }
    }
}
