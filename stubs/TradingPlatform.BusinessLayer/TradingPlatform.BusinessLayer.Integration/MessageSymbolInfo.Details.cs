// Stand-in for the trading platform's API: a symbol's history type, expiry, derivatives and option details (on the
// symbol info, so that search results carry them too).
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbolInfo
    {
        public HistoryType HistoryType { get; set; }
        public DateTime ExpirationDate { get; set; }
        public FutureContractType FutureContractType { get; set; }
        public AvailableDerivatives AvailableFutures { get; set; }
        public AvailableDerivatives AvailableOptions { get; set; }
        public double StrikePrice { get; set; } = double.NaN;
        public OptionType OptionType { get; set; }
        public string UnderlierId { get; set; }
    }
}
