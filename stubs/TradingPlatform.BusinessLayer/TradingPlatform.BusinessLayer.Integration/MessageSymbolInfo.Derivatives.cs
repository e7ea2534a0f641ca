// Stand-in for the trading platform's API: the group a vendor puts a symbol in and the exchanges that list its options.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbolInfo
    {
        public string GroupId { get; set; }
        public string GroupName { get; set; }
        public List<string> AvailableOptionsExchangeIds { get; set; }
    }
}
