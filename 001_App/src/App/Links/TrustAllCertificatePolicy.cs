/*
 * Supplies a certificate policy that accepts a server certificate only when the reported problem
 * code is zero, together with static helpers that each pass one Windows Forms or hashing call
 * straight through and return its result.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Security.Cryptography;




namespace App.Links
{
	public class TrustAllCertificatePolicy : System.Net.ICertificatePolicy
	{
		public TrustAllCertificatePolicy()
		{
		}
		/// <summary>
		/// Returns true only for a problem code of zero, so any nonzero code reported for the
		/// connection rejects the certificate.
		/// </summary>
		public bool CheckValidationResult(ServicePoint servicePoint, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Net.WebRequest request, int certificateProblem)
		{
			return certificateProblem == 0;
		}
		static internal void SuspendControlLayout(Control control, int key, int check)
		{
			control.SuspendLayout();
		}
		static internal DialogResult ShowMessage(string text, int key, int check)
		{
			return MessageBox.Show(text);
		}
		static internal System.Drawing.Rectangle GetClientRectangle(Control control, int key, int check)
		{
			return control.ClientRectangle;
		}
		static internal void StartTimer(System.Windows.Forms.Timer timer, int key, int check)
		{
			timer.Start();
		}
		/// <summary>
		/// Hashes the whole array in one ComputeHash call, so the result length follows the
		/// algorithm, for example 32 bytes for SHA-256.
		/// </summary>
		static internal byte[] ComputeHashBytes(HashAlgorithm algorithm, byte[] data, int key, int check)
		{
			return algorithm.ComputeHash(data);
		}
	}
}
