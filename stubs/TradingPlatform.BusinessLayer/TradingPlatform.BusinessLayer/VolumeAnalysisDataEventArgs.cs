// Stand-in for the trading platform's API: a price level of a volume analysis result changed.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisDataEventArgs : EventArgs
    {
        public VolumeAnalysisDataEventArgs(double price, VolumeAnalysisItem item)
        {
            this.Price = price;
            this.Item = item;
        }

        public double Price { get; }

        public VolumeAnalysisItem Item { get; }
    }
}
