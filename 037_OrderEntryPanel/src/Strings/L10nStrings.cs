namespace OrderEntryPanel.L10n;

using TradingPlatform.BusinessLayer;

/// <summary>
/// Element ids of the brackets and the names of the properties that the position screens bind.
/// </summary>
internal static class Strings
{
    internal const string StopLoss = nameof(StopLoss);
    internal const string TakeProfit = nameof(TakeProfit);
    internal const string Bracket = nameof(Bracket);
    internal const string Quantity = nameof(Quantity);
    internal const string OpenPrice = nameof(OpenPrice);
    internal const string SymbolProperty = nameof(Symbol);
    internal const string AccountProperty = nameof(Account);
    internal const string SideProperty = nameof(Side);
    internal const string PositionProperty = nameof(Position);
    internal const string PositionStopLossProperty = nameof(Position.StopLoss);
    internal const string PositionTakeProfitProperty = nameof(Position.TakeProfit);
}
