// Stand-in for the trading platform's API: the id under which a symbol is traded, when its connection names another one.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public bool TryGetTradingSymbolId(out string tradingSymbolId)
        {
            tradingSymbolId = this.message?.TradingSymbolId;
            return !string.IsNullOrEmpty(tradingSymbolId) && tradingSymbolId != this.Id;
        }
    }
}
