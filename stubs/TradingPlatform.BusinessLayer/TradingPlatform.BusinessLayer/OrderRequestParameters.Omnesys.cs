// Stand-in for the trading platform's API: the order type's own settings, and take-profit and stop-loss tiers.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderRequestParameters
    {
        public IList<SettingItem> AdditionalParameters { get; set; } = new List<SettingItem>();
        public List<SlTpHolder> TakeProfitItems { get; set; } = new List<SlTpHolder>();
        public List<SlTpHolder> StopLossItems { get; set; } = new List<SlTpHolder>();
    }
}
