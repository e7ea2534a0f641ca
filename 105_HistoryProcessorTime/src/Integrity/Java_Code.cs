/*
 * Startup integrity checks. Extension methods read an assembly's product and version attributes;
 * AssemblyMatchGuard compares these between two assemblies, and SignatureGuard checks a file's
 * Authenticode signature with offline revocation checking plus a certificate thumbprint. Each
 * guard ends the process with exit code 0 on failure instead of throwing.
 */
namespace Integrity
{
    using System;
    using System.Runtime.CompilerServices;

    using Localization;

    internal static class AssemblyAttributeExtensions
    {
        public static string GetProduct(this System.Reflection.Assembly assembly)
        {
            return GetAttribute<System.Reflection.AssemblyProductAttribute>(assembly)?.Product;
        }

        /// <summary>
        /// Prefers AssemblyVersionAttribute, then falls back to the file version attribute; returns
        /// null when neither is present.
        /// </summary>
        public static string GetVersion(this System.Reflection.Assembly assembly)
        {
            return GetAttribute<System.Reflection.AssemblyVersionAttribute>(assembly)?.Version ??
                   GetAttribute<System.Reflection.AssemblyFileVersionAttribute>(assembly)?.Version;
        }

        public static T GetAttribute<T>(this System.Reflection.Assembly assembly) where T : Attribute
        {
            // Returns the first matching attribute, ignoring inherited ones, or null when there is
            // none.
            return System.Linq.Enumerable.FirstOrDefault(assembly.GetCustomAttributes(typeof(T), false)) as T;
        }
    }

    internal static class AssemblyMatchGuard
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureMatching(System.Reflection.Assembly expected, System.Reflection.Assembly actual)
        {
            // Product and version are compared as strings, so two null values count as a match.
            if (expected.GetProduct() != actual.GetProduct())
                Environment.Exit(default);
            if (expected.GetVersion() != actual.GetVersion())
                Environment.Exit(default);
        }
    }

    internal static class SignatureGuard
    {
        private const int CertUntrustedRoot = unchecked((int)0x800B0109);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSigned(string path)
        {
            if (!IsSigned(path))
                Environment.Exit(default);
        }

        /// <summary>
        /// For the file named by SignedFileName, a fully valid signature and a signer thumbprint
        /// equal to SignedFileThumbprint are required. Any other file may also pass with the
        /// CertUntrustedRoot result, but needs the PublisherThumbprint. Thumbprints are upper-cased
        /// before comparison, and any exception yields false.
        /// </summary>
        internal static bool IsSigned(string path)
        {
            try
            {
                AuthenticodeExaminer.FileInspector inspector = new AuthenticodeExaminer.FileInspector(path);
                var result = inspector.Validate(AuthenticodeExaminer.RevocationChecking.Offline);
                var signatures = inspector.GetSignatures();
                if (System.IO.Path.GetFileName(path) == LocalizedStrings.SignedFileName())
                {
                    if (result != AuthenticodeExaminer.SignatureCheckResult.Valid)
                        return false;
                    if (!System.Linq.Enumerable.Any(signatures, s => s.SigningCertificate.Thumbprint.ToUpper() == LocalizedStrings.SignedFileThumbprint()))
                        return false;
                }
                else
                {
                    if (result != AuthenticodeExaminer.SignatureCheckResult.Valid && (int)result != CertUntrustedRoot)
                        return false;
                    if (!System.Linq.Enumerable.Any(signatures, s => s.SigningCertificate.Thumbprint.ToUpper() == LocalizedStrings.PublisherThumbprint()))
                        return false;
                }
                return true;
            }
            catch
            {
                return false;
            }

        }

    }
}
