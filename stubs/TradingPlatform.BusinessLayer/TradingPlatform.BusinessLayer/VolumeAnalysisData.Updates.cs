// Stand-in for the trading platform's API: a volume analysis result tells of each price level that it updates.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisData
    {
        public event EventHandler<VolumeAnalysisDataEventArgs> ItemUpdated;

        internal void OnItemUpdated(double price, VolumeAnalysisItem item) => this.ItemUpdated?.Invoke(this, new VolumeAnalysisDataEventArgs(price, item));
    }
}
