// Stand-in for the trading platform's API: an order type's name for an order of a given symbol (the symbol's
// connection names it as the others; a paper order passes none).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public static string Format(string orderTypeId, string connectionId, string positionId, Symbol symbol) =>
            Format(orderTypeId, symbol?.ConnectionId ?? connectionId, positionId);
    }
}
