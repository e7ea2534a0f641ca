/*
 * Checks a file's Authenticode signature and signing certificate thumbprint, with revocation
 * checked offline. When IsValid reports false, EnsureValid ends the process with exit code 0.
 */
using a;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using AuthenticodeExaminer;

namespace GarmevioVendor
{
    static class SignatureValidator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureValid(string path)
        {
            if (!IsValid(path)) Environment.Exit(0);
        }

        internal static bool IsValid(string path)
        {
            try
            {
                var inspector = new AuthenticodeExaminer.FileInspector(path);
                var result = inspector.Validate(RevocationChecking.Offline);
                var signatures = inspector.GetSignatures();
                // One specific file name needs a fully successful check and its own expected
                // thumbprint. Every other file may also pass with an untrusted root, but it must
                // match a different thumbprint.
                if (Path.GetFileName(path) == n.쒵())
                {
                    if (result != SignatureCheckResult.Success
                        || !signatures.Any(signature => signature.SigningCertificate.Thumbprint.ToUpper() == n.쓴쓫()))
                        return false;
                }
                else
                {
                    // Because && binds tighter than ||, this rejects the file when the status is
                    // neither allowed value, or when no signature carries the thumbprint. Any
                    // exception in this method also gives false.
                    if (result != SignatureCheckResult.Success
                        && result != SignatureCheckResult.UntrustedRoot
                        || !signatures.Any(signature => signature.SigningCertificate.Thumbprint.ToUpper() == n.쓴쑼()))
                        return false;
                }
                return true;
            }
            catch (Exception) { return false; }
        }
    }
}
