/*
 * Checks a file's Authenticode signature through AuthenticodeExaminer and ends the process with
 * exit code 0 when the check fails. IsSigned applies one of two rules by file name: the file
 * matching PrimaryFileName must validate fully and carry a signature whose certificate thumbprint
 * equals PrimaryThumbprint, while any other file may also end at an untrusted root but must carry
 * SecondaryThumbprint.
 */
namespace Integrity
{
    internal static class SignatureCheck
    {
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.
            MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSigned(
            string path)
        {
            if (IsSigned(path)) return;

            System.Environment.Exit(0);
        }

        internal static bool IsSigned(string path)
        {
            try
            {
                var inspector = new AuthenticodeExaminer.FileInspector(path);

                // Revocation is checked offline only, so no network lookup takes place.
                var result = inspector.Validate(
                    AuthenticodeExaminer.RevocationChecking.Offline);

                var signatures = inspector.GetSignatures();

                if (System.IO.Path.GetFileName(path) == StringResources.EncodedStrings.PrimaryFileName())
                {
                    if (result != AuthenticodeExaminer.SignatureCheckResult.Valid)
                    {
                        return false;
                    }

                    // The thumbprint is upper-cased before the comparison, so a lowercase value on
                    // the certificate still matches.
                    if (!System.Linq.Enumerable.Any(
                        signatures,
                        static signature => signature.SigningCertificate.Thumbprint
                        .ToUpper() == StringResources.EncodedStrings.PrimaryThumbprint()))
                    {
                        return false;
                    }
                }
                else
                {
                    // For any other file, a chain ending at an untrusted root is accepted as well
                    // as a fully valid one.
                    if (result != AuthenticodeExaminer.SignatureCheckResult.Valid &&
                        result != AuthenticodeExaminer.SignatureCheckResult.UntrustedRoot)
                    {
                        return false;
                    }

                    if (!System.Linq.Enumerable.Any(
                        signatures,
                        static signature => signature.SigningCertificate.Thumbprint
                        .ToUpper() == StringResources.EncodedStrings.SecondaryThumbprint()))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
