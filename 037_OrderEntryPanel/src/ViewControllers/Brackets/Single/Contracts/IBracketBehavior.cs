namespace OrderEntryPanel.ViewControllers.Brackets.Single;

using TradingPlatform.BusinessLayer;

/// <summary>
/// The stop-loss or take-profit side of a bracket: its names, when the rules allow it, which way its
/// ticks go from the entry and how its holder is made.
/// </summary>
public interface IBracketBehavior
{
    string Name { get; }

    string ShortName { get; }

    string BindTo { get; }

    bool CanBeTrailing { get; }

    bool IsAllowed(Symbol symbol, Account account, OrderType orderType);

    bool IsTrailingAllowed(Symbol symbol, Account account, OrderType orderType);

    double GetTicksDirection(Side side);

    double CalculateTicks(Side side, Symbol symbol, double priceFrom, double priceTo);

    SlTpHolder CreateBracket(double value, PriceMeasurement priceMeasurement, bool trailingEnabled);
}
