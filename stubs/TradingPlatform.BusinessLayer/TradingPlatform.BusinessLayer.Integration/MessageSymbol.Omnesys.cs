// Stand-in for the trading platform's API: a symbol's extra details.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbol
    {
        public List<AdditionalInfoItem> SymbolAdditionalInfo { get; set; }
    }
}
