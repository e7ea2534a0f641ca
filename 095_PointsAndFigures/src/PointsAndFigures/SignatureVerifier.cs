namespace PointsAndFigures
{
  using System;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using AuthenticodeExaminer;
  using TextResources;

  /// <summary>
  /// Ends the process unless the file is signed: the host platform's file with a fully valid chain
  /// and the platform thumbprint, any other file valid or with an untrusted root and the publisher
  /// thumbprint.
  /// </summary>
  internal static class SignatureVerifier
  {
    internal static void Verify(string path)
    {
      if (!IsValid(path))
        Environment.Exit(0);
    }

    private static bool IsValid(string path)
    {
      try
      {
        var inspector = new FileInspector(path);
        var result = inspector.Validate(RevocationChecking.Offline);
        var signatures = inspector.GetSignatures();
        bool isPlatform = Path.GetFileName(path) == TextTable.PlatformFileName();
        if (result != SignatureCheckResult.Valid && (isPlatform || result != SignatureCheckResult.UntrustedRoot))
          return false;
        string thumbprint = isPlatform ? TextTable.PlatformThumbprint() : TextTable.PublisherThumbprint();
        return signatures.Any(x => x.SigningCertificate.Thumbprint.ToUpper() == thumbprint);
      }
      catch (Exception)
      {
        return false;
      }
    }
  }

  /// <summary>
  /// Ends the process unless the host and the plugin assemblies carry the same product and version.
  /// </summary>
  internal static class AssemblyVerifier
  {
    internal static void Verify(Assembly host, Assembly plugin)
    {
      if (Product(host) != Product(plugin) || Version(host) != Version(plugin))
        Environment.Exit(0);
    }

    private static string Product(Assembly assembly) => assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;

    private static string Version(Assembly assembly) => assembly.GetCustomAttribute<AssemblyVersionAttribute>()?.Version
                                                        ?? assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version;
  }
}
