/*
 * Helpers that compare assembly product and version attributes and check Authenticode signatures,
 * ending the process with exit code 0 when a check fails. EnsureSameIdentity compares two
 * assemblies through the attribute extensions. IsSigned validates a file with offline revocation
 * checking, then matches signing certificate thumbprints against values from StringTable. The file
 * whose name equals ProtectedFileName is held to a stricter rule than other files.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using AuthenticodeExaminer;

// ReSharper disable once CheckNamespace
namespace Protection
{
    internal static class AssemblyAttributeExtensions
    {
        public static string GetProduct(this Assembly assembly)
        {
            return assembly.GetAttribute<AssemblyProductAttribute>()?.Product;
        }

        public static string GetVersion(this Assembly assembly)
        {
            // If AssemblyVersionAttribute is absent, the file version is used instead.
            return assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;
        }

        public static TAttribute GetAttribute<TAttribute>(this Assembly assembly) where TAttribute : Attribute
        {
            // Inherited attributes are not searched, and the result is the first match or null.
            return assembly.GetCustomAttributes(typeof(TAttribute), false).FirstOrDefault() as TAttribute;
        }
    }

    internal static class AssemblyIdentityCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSameIdentity(Assembly first, Assembly second)
        {
            // A string comparison treats null on both sides as equal, so two assemblies lacking
            // the attribute pass.
            if (first.GetProduct() != second.GetProduct())
            {
                Environment.Exit(0);
            }

            if (first.GetVersion() != second.GetVersion())
            {
                Environment.Exit(0);
            }
        }
    }

    internal static class SignatureCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSigned(string filePath)
        {
            // A failed check ends the process with exit code 0 instead of throwing.
            if (!IsSigned(filePath))
            {
                Environment.Exit(0);
            }
        }

        internal static bool IsSigned(string filePath)
        {
            try
            {
                FileInspector f = new FileInspector(filePath);
                SignatureCheckResult u = f.Validate(RevocationChecking.Offline);
                var ss = f.GetSignatures();
                // Only the file name is compared, and the comparison is case-sensitive.
                if (Path.GetFileName(filePath) == Strings.StringTable.ProtectedFileName())
                {
                    // For the named file, the signature must be fully Valid and a certificate must
                    // match the primary thumbprint after upper-casing.
                    if (u != SignatureCheckResult.Valid || !ss.Any(s => s.SigningCertificate.Thumbprint.ToUpper() == Strings.StringTable.PrimaryThumbprint()))
                    {
                        return false;
                    }
                }
                else
                {
                    // For other files, UntrustedRoot is accepted as well, but the thumbprint must
                    // match the secondary value.
                    if (!(u == SignatureCheckResult.Valid || u == SignatureCheckResult.UntrustedRoot) || !ss.Any(s => s.SigningCertificate.Thumbprint.ToUpper() == Strings.StringTable.SecondaryThumbprint()))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception, such as a missing or unreadable file, counts as unsigned.
                return false;
            }
        }
    }
}
