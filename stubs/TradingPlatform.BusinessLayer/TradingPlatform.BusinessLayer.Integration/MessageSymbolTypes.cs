// Stand-in for the trading platform's API: the symbol types a vendor offers.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbolTypes : Message
    {
        public SymbolType[] SymbolTypes { get; set; }
    }
}
