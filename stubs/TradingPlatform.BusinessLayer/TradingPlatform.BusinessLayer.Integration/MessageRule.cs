// Stand-in for the trading platform's API: a rule that a connection reports (what it allows).
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageRule
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public string OrderTypeId { get; set; }
    }
}
