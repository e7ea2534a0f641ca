namespace AppBootstrap;

/// <summary>
/// Getters that the callers name and the table does not: each gives its own name.
/// </summary>
internal partial class TextResources
{
    public static string VendorLibraryFileName() => nameof(VendorLibraryFileName);

    public static string AccountsElementName() => nameof(AccountsElementName);

    public static string AssetBalancesElementName() => nameof(AssetBalancesElementName);

    public static string RootElementName() => nameof(RootElementName);

    public static string TypeElementName() => nameof(TypeElementName);

    public static string PrimaryCertificateThumbprint() => nameof(PrimaryCertificateThumbprint);

    public static string SecondaryCertificateThumbprint() => nameof(SecondaryCertificateThumbprint);
}
