// Stand-in for the trading platform's API: what identifies a symbol across connections (its connection and its id); equal
// when both are equal.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial record SymbolComplexIdentifier(string ConnectionId, string SymbolId);
}
