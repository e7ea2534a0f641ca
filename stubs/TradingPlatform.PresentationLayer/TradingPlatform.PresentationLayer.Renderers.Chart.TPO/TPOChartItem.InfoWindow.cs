// Stand-in for the trading platform's API: a TPO profile as the chart's info window reads it: its start (its first bar's
// time), its value area's top and bottom, and the volume analysis totals of its bars in the history (calculated for the
// history when its bars have none).
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public partial class TPOChartItem
    {
        public DateTime LeftTime => this.StartTime;

        public double VolumeAreaUpperPrice => this.ValueAreaHigh;

        public double VolumeAreaDownPrice => this.ValueAreaLow;

        public TPOChartItemVolumeInfo GetTPOChartItemVolumeInfo(HistoricalData history, ISessionsContainer sessions)
        {
            if (history == null || this.RightIndex >= history.Count)
                return null;
            if (history[this.LeftIndex, SeekOriginHistory.Begin].VolumeAnalysisData == null)
                history.CalculateVolumeProfile(new VolumeAnalysisCalculationParameters()).Dispose();
            var info = new TPOChartItemVolumeInfo();
            for (int index = this.LeftIndex; index <= this.RightIndex; index++)
            {
                var total = history[index, SeekOriginHistory.Begin].VolumeAnalysisData?.Total;
                if (total == null)
                    return null;
                info.TotalVolume += total.Volume;
                info.TotalDelta += total.Delta;
                info.TotalTrades += total.Trades;
            }
            return info;
        }
    }
}
