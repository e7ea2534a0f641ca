namespace OrderEntryPanel;

/// <summary>
/// Localization scopes of the order entry's texts (own names).
/// </summary>
internal static class CommonId
{
    internal const string OrderEntry = nameof(OrderEntry);
}
