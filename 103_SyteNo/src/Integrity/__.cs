/*
 * Guards the running program by ending the process when an identity or signature check fails. One
 * check compares the product and version attributes of two assemblies. The other inspects a file's
 * Authenticode signature through AuthenticodeExaminer and requires a known signing certificate
 * thumbprint. Both guard methods call Environment.Exit(0) instead of throwing, so a failed check
 * ends the process with exit code zero and control never returns to the caller. The attribute
 * helpers ignore inherited attributes and yield null when an attribute is absent.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using AuthenticodeExaminer;
using static System.Environment;

namespace SyteNo.Integrity
{
    internal static class AssemblyExtensions
    {
        public static String GetProduct(this Assembly assembly) =>
            assembly.GetAttribute<AssemblyProductAttribute>()?.Product;

        /// <summary>
        /// Prefers AssemblyVersionAttribute and reads the file version only when that attribute is
        /// missing; with neither present the result is null.
        /// </summary>
        public static String GetVersion(this Assembly assembly) =>
            assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ??
            assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;

        public static TAttribute GetAttribute<TAttribute>(this Assembly assembly) where TAttribute : Attribute =>
            assembly.GetCustomAttributes(typeof(TAttribute), false).FirstOrDefault() as TAttribute;
    }

    internal static class AssemblyIdentityCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSameIdentity(Assembly current, Assembly reference)
        {
            // String inequality treats two nulls as equal, so two assemblies that both lack the
            // attribute pass this step.
            if (AssemblyExtensions.GetProduct(current) != AssemblyExtensions.GetProduct(reference)) Exit(0);
            if (AssemblyExtensions.GetVersion(current) != AssemblyExtensions.GetVersion(reference)) Exit(0);
        }
    }

    internal static class SignatureCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSigned(String path)
        {
            if (!IsSigned(path)) Exit(0);
        }

        internal static Boolean IsSigned(String path)
        {
            try
            {
                var i = new FileInspector(path);
                var r = i.Validate(RevocationChecking.Offline);
                var s = i.GetSignatures();

                // Only the bare file name is compared, case-sensitively, so the directory plays no
                // part. That one file must have a fully valid chain and StrictThumbprint. Every
                // other file may also be UntrustedRoot but must carry DefaultThumbprint.
                if (Path.GetFileName(path) == StringTable.StrictlySignedFileName())
                {
                    if (r != SignatureCheckResult.Valid) return false;
                    // Thumbprints are upper-cased before comparing, so the stored values must be
                    // upper case to match. Any single matching signature among several is enough.
                    if (!s.Any(x => x.SigningCertificate.Thumbprint.ToUpper() == StringTable.StrictThumbprint()))
                        return false;
                }
                else
                {
                    if (r != SignatureCheckResult.Valid && r != SignatureCheckResult.UntrustedRoot) return false;
                    if (!s.Any(x => x.SigningCertificate.Thumbprint.ToUpper() == StringTable.DefaultThumbprint()))
                        return false;
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception, including a missing or unreadable file, counts as unsigned.
                return false;
            }
        }
    }
}
