/*
 * Helpers that end the process with exit code 0 when an assembly identity check or a file
 * signature check fails. EnsureSameIdentity compares the product and version attributes of two
 * assemblies. EnsureValidSignature relies on IsValidSignature, which validates the file's
 * Authenticode signatures and requires a certificate thumbprint match. The rule is stricter for
 * the file named by TextResources.VendorLibraryFileName().
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AppBootstrap;
using AuthenticodeExaminer;
using System.Runtime.CompilerServices;

namespace Integrated {
    internal static class AssemblyInfoExtensions {
        public static string GetProduct(this Assembly assembly) {
            return GetAttribute<AssemblyProductAttribute>(assembly)?.Product;
        }

        public static string GetVersion(this Assembly assembly) {
            // Falls back to AssemblyFileVersionAttribute when no AssemblyVersionAttribute is found
            // among the custom attributes. If neither is present, the result is null.
            return GetAttribute<AssemblyVersionAttribute>(assembly)?.Version ?? GetAttribute<AssemblyFileVersionAttribute>(assembly)?.Version;
        }

        public static T GetAttribute<T>(this Assembly assembly) where T : Attribute {
            // Inherited attributes are ignored and only the first match is used. The result is
            // null when the attribute is absent.
            return assembly.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
        }
    }

    internal static class AssemblyIdentityCheck {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSameIdentity(Assembly first, Assembly second) {
            // String inequality compares values, so two assemblies that both lack a product (null
            // == null) pass this check.
            if (AssemblyInfoExtensions.GetProduct(first) != AssemblyInfoExtensions.GetProduct(second))
                Environment.Exit(0);

            if (AssemblyInfoExtensions.GetVersion(first) != AssemblyInfoExtensions.GetVersion(second))
                Environment.Exit(0);
        }
    }

    internal static class SignatureValidation {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureValidSignature(string filePath) {
            if (IsValidSignature(filePath) == false)
                Environment.Exit(0);
        }

        internal static bool IsValidSignature(string filePath) {
            try {
                var inspector = new FileInspector(filePath);
                // Revocation is checked offline, so validation makes no network request for
                // revocation lists.
                var result = inspector.Validate(RevocationChecking.Offline);
                var signatures = inspector.GetSignatures();

                // For the vendor library, the result must be fully Valid and the primary
                // thumbprint must match. Any other file is also accepted with UntrustedRoot but
                // must carry the secondary thumbprint.
                if (Path.GetFileName(filePath) == TextResources.VendorLibraryFileName()) {
                    if (result != SignatureCheckResult.Valid)
                        return false;

                    // The thumbprint is upper-cased before comparison, so letter case in the
                    // certificate's thumbprint string does not affect the match.
                    if (signatures.Any(o => o.SigningCertificate.Thumbprint.ToUpper() == TextResources.PrimaryCertificateThumbprint()) == false)
                        return false;
                }
                else {
                    if (result != SignatureCheckResult.Valid && result != SignatureCheckResult.UntrustedRoot)
                        return false;

                    if (signatures.Any(o => o.SigningCertificate.Thumbprint.ToUpper() == TextResources.SecondaryCertificateThumbprint()) == false)
                        return false;
                }

                return true;
            }
            catch (Exception) {
                return false;
            }
        }
    }
}
