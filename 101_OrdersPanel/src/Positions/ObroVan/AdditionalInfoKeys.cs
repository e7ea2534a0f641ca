// The keys of the venue's extra fields of a position (its additional info items): each gives its class's and its own name.
namespace OrdersPanel.Positions.ObroVan
{
    internal static class AdditionalInfoKeys
    {
        public const string AvgClosePrice = nameof(AdditionalInfoKeys) + "." + nameof(AvgClosePrice);
        public const string CashFlow = nameof(AdditionalInfoKeys) + "." + nameof(CashFlow);
        public const string CloseQty = nameof(AdditionalInfoKeys) + "." + nameof(CloseQty);
        public const string CommissionAccrued = nameof(AdditionalInfoKeys) + "." + nameof(CommissionAccrued);
        public const string HighestPrice = nameof(AdditionalInfoKeys) + "." + nameof(HighestPrice);
        public const string LowestPrice = nameof(AdditionalInfoKeys) + "." + nameof(LowestPrice);
        public const string OpenQty = nameof(AdditionalInfoKeys) + "." + nameof(OpenQty);
        public const string ProductCode = nameof(AdditionalInfoKeys) + "." + nameof(ProductCode);
    }
}
