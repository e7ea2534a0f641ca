// Stand-in for the trading platform's API: told when the volume analysis of the history's bars has been calculated.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalData
    {
        public event Action HistoryItemVolumeAnalysisUpdated;

        internal void OnHistoryItemVolumeAnalysisUpdated() => this.HistoryItemVolumeAnalysisUpdated?.Invoke();
    }
}
