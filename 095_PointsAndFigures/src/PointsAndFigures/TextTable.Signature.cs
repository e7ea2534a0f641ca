namespace TextResources
{
  /// <summary>
  /// The names that the signature check reads; the table holds no entry under these names, so each
  /// gives its own name.
  /// </summary>
  internal partial class TextTable
  {
    internal static string PlatformFileName() => nameof(PlatformFileName);

    internal static string PlatformThumbprint() => nameof(PlatformThumbprint);

    internal static string PublisherThumbprint() => nameof(PublisherThumbprint);
  }
}
