// Replacement for the AuthenticodeExaminer package: one Authenticode signature of a file.
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace AuthenticodeExaminer
{
    public sealed class AuthenticodeSignature
    {
        internal AuthenticodeSignature(SignedCms signedData)
        {
            this.SignedData = signedData;
            this.SigningCertificate = signedData.SignerInfos[0].Certificate;
        }

        public X509Certificate2 SigningCertificate { get; }

        internal SignedCms SignedData { get; }
    }
}
