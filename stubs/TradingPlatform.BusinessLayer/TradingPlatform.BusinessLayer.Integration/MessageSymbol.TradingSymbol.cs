// Stand-in for the trading platform's API: the id under which a symbol is traded, when it differs from its own.
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbol
    {
        public string TradingSymbolId { get; set; }
    }
}
