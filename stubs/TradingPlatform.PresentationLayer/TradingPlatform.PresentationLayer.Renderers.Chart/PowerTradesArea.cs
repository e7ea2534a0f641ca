// Stand-in for the trading platform's API: an area of the chart where the power-trades renderer found a power trade.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class PowerTradesArea
    {
        public PowerTradesArea(DateTime time) => this.Time = time;

        public DateTime Time { get; }
    }
}
