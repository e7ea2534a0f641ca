// Stand-in for the trading platform's API: what the local copy trading compares between two states of an order
// beside its prices: its trailing offset and its stop-loss and take-profit tiers (none yet: the history messages don't hand them on).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class OrderHistory
    {
        public double TrailOffset { get; private set; } = double.NaN;
        public SlTpHolder[] StopLossItems { get; private set; } = Array.Empty<SlTpHolder>();
        public SlTpHolder[] TakeProfitItems { get; private set; } = Array.Empty<SlTpHolder>();
    }
}
