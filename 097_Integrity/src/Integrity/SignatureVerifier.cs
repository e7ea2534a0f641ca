/*
 * Checks a file's Authenticode signature and signing certificate thumbprint, and ends the process
 * with exit code 0 when the check fails. The file named by PrimaryFileName must validate fully and
 * carry the primary thumbprint. Any other file must carry the secondary thumbprint and may also
 * pass with one specific non-valid validation result.
 */
namespace Integrity;

using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using AuthenticodeExaminer;
using Localization;

static class SignatureVerifier 
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void EnsureSigned(String path)
    {
        if (!IsSigned(path)) { Environment.Exit(0); }
    }

    internal static Boolean IsSigned(String path) 
    {
        try       
        {
            var inspector = new FileInspector(path);
            // Revocation is checked offline only.
            var signatureResult = inspector.Validate(RevocationChecking.Offline);
            var signatures = inspector.GetSignatures();

            if (Path.GetFileName(path) == Strings.PrimaryFileName())
            {
                if (signatureResult != SignatureCheckResult.Valid) 
                { 
                    return false;
                }

                // Thumbprints are upper-cased before comparison, so the stored value must be in
                // upper case to match.
                if (!signatures.Any(signature => signature.SigningCertificate.Thumbprint.ToUpper() == Strings.PrimaryThumbprint()))
                {
                    return false; 
                }
                return true;
            }
            else
            {
                // Besides a valid result, this one specific result code is also accepted for files
                // other than the primary one.
                if (signatureResult != SignatureCheckResult.Valid && (Int32)signatureResult != unchecked((Int32)0x800B0109)) 
                { 
                    return false;
                }

                if (!signatures.Any(signature => signature.SigningCertificate.Thumbprint.ToUpper() == Strings.SecondaryThumbprint()))
                {
                    return false; 
                }
                return true;
            }
        }
        catch (Exception)
        {
            // Any exception while reading or validating the file counts as unsigned.
            return false;
        }
    } 
}
