// Stand-in for the trading platform's API: what the local copy trading compares between two states of an order
// beside its prices: its trailing offset and its stop-loss and take-profit tiers as its vendor gave them.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class OrderHistory
    {
        public double TrailOffset { get; private set; }
        public SlTpHolder[] StopLossItems { get; private set; } = Array.Empty<SlTpHolder>();
        public SlTpHolder[] TakeProfitItems { get; private set; } = Array.Empty<SlTpHolder>();

        private void CopyBrackets(MessageOrderHistory message)
        {
            this.TrailOffset = message.TrailOffset;
            this.StopLossItems = message.StopLossItems?.ToArray() ?? Array.Empty<SlTpHolder>();
            this.TakeProfitItems = message.TakeProfitItems?.ToArray() ?? Array.Empty<SlTpHolder>();
        }
    }
}
