namespace OrderEntryPanel.ViewModels;

/// <summary>
/// How the order entry applies the prices it is handed: the default prices of the order type (the first value), none,
/// the nearest clear number (an order request handed in), or the execution price for one pass of default prices.
/// </summary>
internal enum PriceApplyingBehavior
{
    Monotone,
    None,
    NearestToClearNumber,
    ExecutionPriceBehaviorSupported,
}
