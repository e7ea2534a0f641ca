// Stand-in for the trading platform's API: bars of N traded volume.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationVolume : HistoryAggregation
    {
        public HistoryAggregationVolume(int volumeValue) => this.VolumeValue = volumeValue;

        public int VolumeValue { get; set; }
    }
}
