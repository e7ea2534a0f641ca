// Stand-in for the trading platform's API: a block of a chart series' bars without a break of time: its first bar's
// index and its time (ticks).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public class ChartCashItemSeriesDataBlock
    {
        public ChartCashItemSeriesDataBlock(int startIndex, double startTime)
        {
            this.StartIndex = startIndex;
            this.StartTime = startTime;
        }

        public int StartIndex { get; }

        public double StartTime { get; }
    }
}
