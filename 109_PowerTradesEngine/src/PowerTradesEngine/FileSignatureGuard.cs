/*
 * Checks a file's Authenticode signature with AuthenticodeExaminer and ends the process with exit
 * code 0 when the check fails. The file whose name equals StringTable.SignedFileName() must
 * validate fully, with online revocation checking, and must carry a certificate matching
 * PrimaryThumbprint. Every other file may also pass with an untrusted root, but it must match
 * SecondaryThumbprint.
 */
using AuthenticodeExaminer;
using Resources;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PowerTradesEngine
{
    internal static class FileSignatureGuard
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSigned(string i)
        {
            if (!IsSignatureValid(i))
            {
                Environment.Exit(0);
            }
        }

        internal static bool IsSignatureValid(string i)
        {
            // Any exception thrown while inspecting or validating the file counts as an invalid
            // signature.
            try
            {
                var inspector = new FileInspector(i);
                var signatureCheckResult = inspector.Validate(RevocationChecking.Online);
                var signatures = inspector.GetSignatures();

                // Only the file name is compared, not its directory, so the stricter branch
                // depends on the name alone.
                if (Path.GetFileName(i) == StringTable.SignedFileName())
                {
                    if (signatureCheckResult != SignatureCheckResult.Success)
                    {
                        return false;
                    }

                    // Thumbprints are upper-cased before comparison, so a match needs the stored
                    // value in upper case.
                    if (!signatures.Any(x => x.SigningCertificate.Thumbprint.ToUpper() == StringTable.PrimaryThumbprint()))
                    {
                        return false;
                    }
                }
                else
                {
                    if (signatureCheckResult != SignatureCheckResult.Success && signatureCheckResult != SignatureCheckResult.UntrustedRoot)
                    {
                        return false;
                    }

                    if (!signatures.Any(x => x.SigningCertificate.Thumbprint.ToUpper() == StringTable.SecondaryThumbprint()))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
