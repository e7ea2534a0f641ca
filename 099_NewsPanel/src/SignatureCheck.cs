/*
 * Checks a file's Authenticode signature offline through AuthenticodeExaminer and ends the process
 * with exit code 0 if the check fails. IsValid picks one of two policies by file name. The file
 * named StringTable.SignedFileName must validate fully and carry a certificate with the primary
 * thumbprint. Any other file may also pass with the UntrustedRootResult outcome, but it must carry
 * the secondary thumbprint.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

using AuthenticodeExaminer;

namespace NewsPanel
{
    internal static class SignatureCheck
    {
        private const int UntrustedRootResult = unchecked((int)0x800B0109);

        /// <summary>
        /// Verify returns only when IsValid is true, so callers continue only with a file that
        /// passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void Verify(string path)
        {
            if (!IsValid(path))
            {
                Environment.Exit(0);
            }
        }

        internal static bool IsValid(string value)
        {
            try
            {
                var inspector = new FileInspector(value);
                // Revocation is checked offline only.
                var result = inspector.Validate(RevocationChecking.Offline);

                var signatures = inspector.GetSignatures();
                if (Path.GetFileName(value) == StringTable.SignedFileName())
                {
                    if (result != SignatureCheckResult.Valid)
                    {
                        return false;
                    }

                    // Thumbprints are upper-cased before the comparison, so the case in which the
                    // certificate reports them does not matter.
                    if (!signatures.Any(signature => signature.SigningCertificate.Thumbprint.ToUpper() == StringTable.PrimaryThumbprint()))
                    {
                        return false;
                    }
                }
                else
                {
                    // The result is cast to int so it can be compared with the raw
                    // UntrustedRootResult code.
                    if (result != SignatureCheckResult.Valid
                        && (int)result != UntrustedRootResult)
                    {
                        return false;
                    }

                    if (!signatures.Any(signature => signature.SigningCertificate.Thumbprint.ToUpper() == StringTable.SecondaryThumbprint()))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception while reading or validating the file, such as a missing path,
                // makes the file count as invalid.
                return false;
            }
        }
    }
}
