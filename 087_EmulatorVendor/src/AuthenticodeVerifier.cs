using System;
using System.Linq;
using System.Reflection;
using AuthenticodeExaminer;

namespace EmulatorVendor
{
    /// <summary>
    /// The integrity check of the vendor: the platform's core and this vendor must both carry a
    /// valid Authenticode signature and belong to the same product release; otherwise the process ends.
    /// </summary>
    internal static class AuthenticodeVerifier
    {
        internal static void EnsureVerifyAssemblyLoadContext(Assembly core, Assembly own)
        {
            if (!IsSigned(core.Location) || !IsSigned(own.Location))
                Environment.Exit(0);

            if (Attribute<AssemblyProductAttribute>(core)?.Product != Attribute<AssemblyProductAttribute>(own)?.Product
                || Attribute<AssemblyFileVersionAttribute>(core)?.Version != Attribute<AssemblyFileVersionAttribute>(own)?.Version)
                Environment.Exit(0);
        }

        private static bool IsSigned(string path)
        {
            try
            {
                var inspector = new FileInspector(path);
                return inspector.Validate(RevocationChecking.Offline) == SignatureCheckResult.Valid && inspector.GetSignatures().Any();
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static T Attribute<T>(Assembly assembly) where T : Attribute => assembly.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
    }
}
