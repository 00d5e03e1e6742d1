/*
 * Supplies a legacy ServicePointManager certificate policy that accepts a certificate only when no
 * problem was reported, plus static helpers that each forward one call to a string, date, writer
 * or form.
 */
using System;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace App
{
    public class CertificatePolicy: ICertificatePolicy
    {
        public CertificatePolicy() { }

        /// <summary>
        /// Returns true only for problem code 0; any nonzero code rejects the certificate.
        /// </summary>
        public bool CheckValidationResult(ServicePoint servicePoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        { return certificateProblem == 0; }

        internal static string ReplaceCharacter(string text, char oldChar, char newChar, int key1, int key2)
        {
            // Replaces every occurrence, so "a-b-c" with '-' and '_' gives "a_b_c".
            return text.Replace(oldChar, newChar);
        }

        internal static int GetDay(ref DateTime date, int key1, int key2)
        {
            return date.Day;
        }

        internal static void CloseWriter(TextWriter writer, int key1, int key2)
        {
            writer.Close();
        }

        internal static void SetAcceptButton(Form form, IButtonControl button, int key1, int key2)
        {
            form.AcceptButton = button;
        }

        internal static FormWindowState GetWindowState(Form form, int key1, int key2)
        {
            return form.WindowState;
        }
    }
}
