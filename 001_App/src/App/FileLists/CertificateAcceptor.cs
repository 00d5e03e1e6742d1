/*
 * Implements the platform's certificate policy so that a web request accepts a server certificate
 * only when its reported problem code is zero.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace App.FileLists
{
    public class CertificateAcceptor : ICertificatePolicy
    {
        public CertificateAcceptor()
        {
        }

        public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            return certificateProblem == 0;
        }
    }
}
