// Stand-in for the trading platform's API: a bar that a chart's series shows on screen: its index (from the oldest), the
// bar, its open and close times in ticks and its volume analysis (when it was calculated).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeriesCacheScreenData
    {
        public int BarIndex { get; init; }

        public HistoryItem HistoryItem { get; init; }

        public long Time => this.HistoryItem.TicksLeft;

        public long TimeRight => this.HistoryItem.TicksRight;

        public VolumeAnalysisData volumeAnalysisData => this.HistoryItem.VolumeAnalysisData;
    }
}
