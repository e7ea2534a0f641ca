// Stand-in for the trading platform's API: an order's extra details and its take-profit and stop-loss tiers.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageOpenOrder
    {
        public List<AdditionalInfoItem> AdditionalInfoItems { get; set; }
        public List<SlTpHolder> TakeProfitItems { get; set; } = new List<SlTpHolder>();
        public List<SlTpHolder> StopLossItems { get; set; } = new List<SlTpHolder>();
    }
}
