/*
 * Checks a file's Authenticode signature and the thumbprint of its signing certificate, and ends
 * the process with exit code 0 when the check fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using AuthenticodeExaminer;
using StringTable;

namespace Protection
{
    internal static class SignatureCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSigned(string path)
        {
            if (!IsSigned(path))
                System.Environment.Exit(0);
        }

        internal static bool IsSigned(string path)
        {
            try
            {
                var inspector = new FileInspector(path);
                // Revocation is checked offline only.
                var result = inspector.Validate(RevocationChecking.Offline);
                var signatures = inspector.GetSignatures();

                // The file with this exact name must have a fully trusted chain and the primary
                // thumbprint. Any other file may also end at an untrusted root but needs the
                // secondary thumbprint.
                if (Path.GetFileName(path) == StringLookup.SignedFileName())
				{
                    if (result != SignatureCheckResult.Success)
                        return false;

                    // Thumbprints are upper-cased before the ordinal comparison.
                    if (!signatures.Any(s => s.SigningCertificate.Thumbprint.ToUpper() == StringLookup.PrimaryThumbprint()))
                        return false;
				}
				else
				{
                    if (result != SignatureCheckResult.Success && result != SignatureCheckResult.UntrustedRoot)
                        return false;
                    if (!signatures.Any(s => s.SigningCertificate.Thumbprint.ToUpper() == StringLookup.SecondaryThumbprint()))
                        return false;
				}

                return true;
            }
            catch (Exception)
            {
                // Any failure while reading or validating the file counts as unsigned.
                return false;
            }
        }
    }
}
