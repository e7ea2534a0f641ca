// The Symphony positions table's own column titles (localization keys): each gives its class's and its own name.
namespace OrdersPanel.Positions.ObroVan
{
    internal static class ColumnsTitles
    {
        public const string AvgClosePrice = nameof(ColumnsTitles) + "." + nameof(AvgClosePrice);
        public const string CashFlow = nameof(ColumnsTitles) + "." + nameof(CashFlow);
        public const string CloseQty = nameof(ColumnsTitles) + "." + nameof(CloseQty);
        public const string CommissionAccrued = nameof(ColumnsTitles) + "." + nameof(CommissionAccrued);
        public const string MaxOpenQuantity = nameof(ColumnsTitles) + "." + nameof(MaxOpenQuantity);
        public const string OpenQty = nameof(ColumnsTitles) + "." + nameof(OpenQty);
    }
}
