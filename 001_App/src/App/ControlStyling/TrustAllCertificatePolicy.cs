/*
 * Accepts a server certificate only when no problem code is reported, and adds three helpers: one
 * reads a file dialog's name or default extension, one rotates an image, and one returns a
 * request's credentials. Each helper acts on the XOR of two integers, and any unmatched value
 * loops forever.
 */
using System.Net;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;


	namespace App.ControlStyling{public class TrustAllCertificatePolicy:System.Net.ICertificatePolicy{public TrustAllCertificatePolicy()
	{
}public bool CheckValidationResult(ServicePoint servicePoint,System.Security.Cryptography.X509Certificates.X509Certificate certificate,WebRequest request,int certificateProblem)
		{
			// Any nonzero problem code rejects the certificate.
			return certificateProblem==0;
		}internal static string ResolveFileName(System.Windows.Forms.FileDialog dialog,int key,int check)
		{
			// Example: key 1 and check 2 give 3, so FileName is returned.
			switch (check^key)
			{
			case 3:
				return dialog.FileName;
			case 4:
				return dialog.DefaultExt;
			default:
				while (true)
				{
				}
			}
		}internal static void RotateImage(Image image,RotateFlipType orientation,int key,int check)
		{
			if ((check^key)==102)
			{
				image.RotateFlip(orientation);
				return;
			}
			while (true)
			{
			}
		}internal static ICredentials GetCredentials(WebRequest request,int key,int check)
		{
			// Example: key 50 and check 6 give 52.
			if ((check^key)==52)
			{
				return request.Credentials;
			}
			while (true)
			{
			}
		}


	}
}
