/*
 * Take-profit variant of the bracket behavior: it uses the same SL/TP rule check as stop loss, but
 * it never trails, and its tick direction and price order are mirrored from the stop-loss variant.
 */
namespace OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using TradingPlatform.BusinessLayer;

class TakeProfitBehavior : IBracketBehavior
{
    public string Name => Messages.KL_TAKE_PROFIT; 
    public string ShortName => Messages.KL_TAKE_PROFIT_SHORT;
    public string BindTo => Messages.MODE_TAKE_PROFIT;
    public bool CanBeTrailing => false;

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
    /// This returns false regardless of rules, so UpdateVisibility always clears IsTrailing for a
    /// take-profit controller.
    /// </summary>
    public bool IsTrailingAllowed(Symbol symbol, Account account, OrderType orderType)
    {
        return false;
    }
        
    public double GetTicksDirection(Side side)
    {
        // A buy gives +1 and a sell gives -1, the opposite of StopLossBehavior.
        return side == Side.Buy ? 1 : -1;
    }

    public double CalculateTicks(Side side, Symbol symbol, double priceFrom, double priceTo)
    {
        // Price order is swapped compared with StopLossBehavior for the same side.
        return side != Side.Buy 
            ? symbol.CalculateTicks(priceFrom, priceTo) 
            : symbol.CalculateTicks(priceTo, priceFrom);
    }
        
    /// <summary>
    /// trailingEnabled is ignored, and the holder is built from value and measurement only.
    /// </summary>
    public SlTpHolder CreateBracket(double value, PriceMeasurement priceMeasurement, bool trailingEnabled)
    {
        return SlTpHolder.CreateTP(value, priceMeasurement);
    }
}
