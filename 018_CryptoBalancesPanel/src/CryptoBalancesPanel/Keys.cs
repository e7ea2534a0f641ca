namespace CryptoBalancesPanel;

/// <summary>The names of the panel's own settings.</summary>
internal static class name
{
    public static string AccountsMode => nameof(AccountsMode);

    public static string BalanceMode => nameof(BalanceMode);
}

/// <summary>The panel's texts and setting paths (keys of the platform's localization).</summary>
internal static class text
{
    public static string Settings => nameof(Settings);

    public static string AccountsModeInTitle => nameof(AccountsModeInTitle);

    public static string OriginalBalancingModes => nameof(OriginalBalancingModes);

    public static string OpenOrdersHistory => nameof(OpenOrdersHistory);

    public static string NoDataMessage => nameof(NoDataMessage);

    public static string NoDataComment => nameof(NoDataComment);

    /// <summary>A group's share of the USD total (a fraction, shown as a percentage).</summary>
    public static string BalancingFormat => "P2";
}

/// <summary>The keys of the custom properties that the panel gives the platform.</summary>
internal static class plugin
{
    public static string IsNotCompatibleWithOptimizedWpf => nameof(IsNotCompatibleWithOptimizedWpf);
}

/// <summary>The names of the panel's images in the platform's resources.</summary>
internal static class res
{
    public static string no_data_glyph() => nameof(no_data_glyph);
}
