/*
 * Supplies a certificate policy that accepts a server certificate only when the reported problem
 * code is zero, plus small static wrappers that each do a single property read, property write or
 * string trim on a Windows Forms or networking object.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using System.Management;
using System.Drawing;

namespace App.Shell
{
    public class AcceptAllCertificatePolicy : ICertificatePolicy
    {
        /// <summary>
        /// Returning true only for a zero problem code means any nonzero code makes the request
        /// fail certificate validation.
        /// </summary>
        public bool CheckValidationResult(ServicePoint servicePoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            return certificateProblem == 0;
        }
        internal static void SetImage(PictureBox pictureBox, Image image, int key1, int key2)
        {
            pictureBox.Image = image;
        }
        internal static System.Collections.ICollection GetKeys(System.Collections.Hashtable table, int key1, int key2)
        {
            return table.Keys;
        }
        /// <summary>
        /// TrimStart strips every leading character found in trimChars, so "00x" with {'0'} gives
        /// "x".
        /// </summary>
        internal static string TrimLeading(string text, char[] trimChars, int key1, int key2)
        {
            return text.TrimStart(trimChars);
        }
        internal static void SetButtonText(ToolBarButton button, string text, int key1, int key2)
        {
            button.Text = text;
        }
        internal static System.Net.IPAddress[] GetAddressList(System.Net.IPHostEntry hostEntry, int key1, int key2)
        {
            return hostEntry.AddressList;
        }
        internal static void SetTextAlign(ButtonBase button, ContentAlignment alignment, int key1, int key2)
        {
            button.TextAlign = alignment;
        }
    }
}
