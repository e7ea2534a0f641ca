namespace OrderEntryPanel.ViewModels;

/// <summary>
/// Names of the order settings that the order entry view model reads (the platform's order settings are named after
/// what they hold), of its own settings and of the property it tells changed (own names).
/// </summary>
internal static class OrderEntryViewModelExtensions
{
    internal const string Quantity = nameof(Quantity);
    internal const string StopLossType = nameof(StopLossType);
    internal const string TakeProfitType = nameof(TakeProfitType);
    internal const string ExpirationTime = nameof(ExpirationTime);
    internal const string AdditionalParameters = nameof(OrderEntryViewModel.AdditionalParameters);
    internal const string ShowAccountLookup = nameof(ShowAccountLookup);
    internal const string ShowAccountLookupText = nameof(ShowAccountLookupText);
    internal const string ResetQuantityAfterPlaceOrder = nameof(ResetQuantityAfterPlaceOrder);
    internal const string ResetQuantityText = nameof(ResetQuantityText);
}
