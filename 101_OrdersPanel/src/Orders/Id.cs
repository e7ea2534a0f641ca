/*
 * Holds order-action identifiers as const strings; the class name Id also exists in
 * OrdersPanel.Positions, so code importing both namespaces must qualify it.
 */
namespace OrdersPanel.Orders;

public static class Id
{
    /// <summary>
    /// Being const, these values compile into callers, which need rebuilding after any change.
    /// </summary>
    public const string CANCEL_ALL = "cancelAll";
    public const string CANCEL_BUY = "cancelBuy";
    public const string CANCEL_SELL = "cancelSell";
    public const string CANCEL_LIMITS = "cancelLimits";
    public const string CANCEL_STOPS = "cancelStops";
    public const string CANCEL_DAYS = "cancelDays";
    public const string CANCEL_GTCS = "cancelGTCs";
    public const string CANCEL_SELECTED = "cancelSelected";

    public const string CANCEL = "cancel";
    public const string MODIFY_ORDER = "modifyOrder";
    public const string CHANGE_TO_MARKET = "changeToMarket";
}
