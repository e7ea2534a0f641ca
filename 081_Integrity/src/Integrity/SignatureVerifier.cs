/*
 * Checks a file's Authenticode signature and signer certificate with AuthenticodeExaminer; Verify
 * ends the process when the check fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using AuthenticodeExaminer;
using Resources;

namespace Integrity
{
    internal static class SignatureVerifier
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void Verify(String i)
        {
            if (!IsValid(i))
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// The platform file must validate fully and have a signer whose thumbprint matches the
        /// platform value. Any other file may also end in an untrusted root, but must have a signer
        /// matching the publisher value. Thumbprints are upper-cased before the comparison. Any
        /// exception, such as a missing or unreadable file, returns false.
        /// </summary>
        internal static Boolean IsValid(String i)
        {
            try
            {
                var inspector = new FileInspector(i);
                // Offline revocation checking means no network lookup is made during validation.
                var result = inspector.Validate(RevocationChecking.Offline);
                var signatures = inspector.GetSignatures();
                if (Path.GetFileName(i) == StringTable.PlatformFileName())
                {
                    if (result != SignatureCheckResult.Valid)
                    {
                        return false;
                    }

                    if (!signatures.Any(x => x.SigningCertificate.Thumbprint.ToUpper() == StringTable.PlatformThumbprint()))
                    {
                        return false;
                    }
                }
                else
                {
                    if (result != SignatureCheckResult.Valid &&
                        result != SignatureCheckResult.UntrustedRoot)
                    {
                        return false;
                    }

                    if (!signatures.Any(x => x.SigningCertificate.Thumbprint.ToUpper() == StringTable.PublisherThumbprint()))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
