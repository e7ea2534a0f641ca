/*
 * Validates a file's Authenticode signature with offline revocation checking, and ends the process
 * with exit code 0 when that validation fails. The file whose name matches the stored strict name
 * must validate fully and carry a certificate whose upper-cased thumbprint equals the stored
 * strict value. Any other file may also pass with one further result code, but must match the
 * default thumbprint.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Microsoft.Win32;
using Resources;

namespace Integrity
{
    internal static class SignatureCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureValidSignature(string filePath)
        {
            if (!IsSignatureValid(filePath))
            {
                Environment.Exit(0);
            }
        }

        internal static bool IsSignatureValid(string filePath)
        {
            try
            {
                AuthenticodeExaminer.FileInspector inspector = new AuthenticodeExaminer.FileInspector(filePath);

                var res = inspector.Validate(AuthenticodeExaminer.RevocationChecking.Offline);
                var signature = inspector.GetSignatures();

                if (Path.GetFileName(filePath) == StringTable.StrictlySignedFileName())
                {
                    if (res != AuthenticodeExaminer.SignatureCheckResult.Valid)
                    {
                        return false;
                    }

                    // One matching signature is enough. Thumbprints are upper-cased before
                    // comparison, so the stored value only matches if it is upper case.
                    if (!signature.Any(i => i.SigningCertificate.Thumbprint.ToUpper() == StringTable.StrictThumbprint()))
                    {
                        return false;
                    }
                }
                else
                {
                    // Besides Valid, one further result code, given as a raw number, is also
                    // accepted for files other than the strictly signed one.
                    if (res != AuthenticodeExaminer.SignatureCheckResult.Valid
                        && (int)res != -2146762487)
                    {
                        return false;
                    }

                    if (!signature.Any(i => i.SigningCertificate.Thumbprint.ToUpper() == StringTable.DefaultThumbprint()))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Any exception during inspection, for example an unreadable path, counts as a
                // failed check.
                return false;
            }
        }
    }
}
