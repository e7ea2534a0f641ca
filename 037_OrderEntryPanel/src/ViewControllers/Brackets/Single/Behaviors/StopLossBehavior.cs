/*
 * Stop-loss variant of the bracket behavior that BracketViewController calls to check trading
 * rules, to pick the tick direction for default prices and labels, and to build the stop-loss
 * holder; unlike the take-profit variant, it permits trailing.
 */
namespace OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using TradingPlatform.BusinessLayer;

class StopLossBehavior : IBracketBehavior
{
    public string Name => Messages.KL_STOP_LOSS;
    public string ShortName => Messages.KL_STOP_LOSS_SHORT;
    public string BindTo => Messages.MODE_STOP_LOSS;
    public bool CanBeTrailing => true;

    /// <summary>
    /// A missing or deleted symbol or account is rejected before any rule lookup. Without an order
    /// type, the SL/TP rule is checked for the account and symbol alone.
    /// </summary>
    public bool IsAllowed(Symbol symbol, Account account, OrderType orderType)
    {
        if (symbol == null || symbol.State == BusinessObjectState.Deleted ||
            account == null || account.State == BusinessObjectState.Deleted)
            return false;

        var status = (orderType == null
            ? Core.Instance.RulesManager.IsAllowed(Messages.RULE_SETTINGS_SLTP, account, symbol)
            : Core.Instance.RulesManager.IsAllowed(Messages.RULE_SETTINGS_SLTP, account, symbol, orderType)).Status;
        return status == TradingOperationStatus.Allowed;
    }

    /// <summary>
    /// Trailing has its own rule, checked the same way but without the deleted-object guard of
    /// IsAllowed.
    /// </summary>
    public bool IsTrailingAllowed(Symbol symbol, Account account, OrderType orderType)
    {
        var status = (orderType == null
            ? Core.Instance.RulesManager.IsAllowed(Messages.RULE_SETTINGS_TRAILING, account, symbol)
            : Core.Instance.RulesManager.IsAllowed(Messages.RULE_SETTINGS_TRAILING, account, symbol, orderType)).Status;
        return status == TradingOperationStatus.Allowed;
    }

    /// <summary>
    /// A buy gives -1 and a sell gives +1, the opposite of TakeProfitBehavior. OnTimerTickInternal
    /// multiplies this by Value, so Value 10 on a buy gives -10 ticks.
    /// </summary>
    public double GetTicksDirection(Side side)
    {
        return side == Side.Buy? -1 : 1;
    }

    /// <summary>
    /// The two prices are passed to Symbol.CalculateTicks in one order for buys and the other for
    /// sells, the reverse of TakeProfitBehavior for the same side.
    /// </summary>
    public double CalculateTicks(Side side, Symbol symbol, double priceFrom, double priceTo)
    {
        return side != Side.Buy
            ? symbol.CalculateTicks(priceTo, priceFrom)
            : symbol.CalculateTicks(priceFrom, priceTo);
    }

    /// <summary>
    /// trailingEnabled is passed through to the holder, which the take-profit variant drops.
    /// </summary>
    public SlTpHolder CreateBracket(double value, PriceMeasurement priceMeasurement, bool trailingEnabled)
    {
        return SlTpHolder.CreateSL(value, priceMeasurement, trailingEnabled);
    }
}
