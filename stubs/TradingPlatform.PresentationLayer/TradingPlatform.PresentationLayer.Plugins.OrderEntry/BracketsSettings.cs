// Stand-in for the trading platform's API: the stop losses and take profits that an order entry keeps for one brackets
// mode.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.OrderEntry
{
    public partial class BracketsSettings
    {
        public IList<SlTpHolder> StopLossItems { get; set; } = new List<SlTpHolder>();

        public IList<SlTpHolder> TakeProfitItems { get; set; } = new List<SlTpHolder>();
    }
}
