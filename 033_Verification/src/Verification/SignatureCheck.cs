/*
 * Checks a file's Authenticode signature, with revocation checked offline, and exits the process
 * with code 0 if the check fails. The one file name held in the string table must validate fully
 * and carry the primary thumbprint. Any other file may also fail only with an untrusted-root
 * result, but must carry the secondary thumbprint.
 */
using System;
using System.IO;
using AuthenticodeExaminer;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Verification;
using Security;

static class SignatureCheck
{
    /// <summary>
    /// The HRESULT reported when a certificate chain ends in a root that is not trusted.
    /// </summary>
    private const int CertUntrustedRoot = unchecked((int)0x800B0109);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void EnsureSigned(string companyPath)
    {
        if (!IsSigned(companyPath)) Environment.Exit(0);
    }

    internal static bool IsSigned(string product)
    {
        try
        {
            var fileInspector = new FileInspector(product);
            var isCheckPassed = fileInspector.Validate(RevocationChecking.Offline);

            var signatures = fileInspector.GetSignatures();

            if (Path.GetFileName(product) == StringResources.FileName())
            {
                if (isCheckPassed != SignatureCheckResult.Valid) return false;

                // The thumbprint is upper-cased before the comparison; one matching signature
                // among several is enough.
                if (!signatures.Any(s => s.SigningCertificate.Thumbprint.ToUpper() == StringResources.PrimaryThumbprint())) return false;
            }
            else
            {
                if (isCheckPassed != SignatureCheckResult.Valid && (int)isCheckPassed != CertUntrustedRoot) return false;

                if (!signatures.Any(s => s.SigningCertificate.Thumbprint.ToUpper() == StringResources.SecondaryThumbprint())) return false;
            }

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
