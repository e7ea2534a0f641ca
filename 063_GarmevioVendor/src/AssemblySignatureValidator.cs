using System.Runtime.CompilerServices;

namespace GarmevioVendor
{
    /// <summary>
    /// Checks a file's Authenticode signature against the maker's certificate (SignatureValidator) and ends the
    /// process when it fails.
    /// </summary>
    static class AssemblySignatureValidator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void Validate(string path) => SignatureValidator.EnsureValid(path);
    }
}
