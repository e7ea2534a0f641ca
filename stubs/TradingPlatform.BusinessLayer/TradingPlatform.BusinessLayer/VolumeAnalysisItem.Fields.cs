// Stand-in for the trading platform's API: a volume analysis item's figure by its field (NaN for a figure that the item
// doesn't keep).
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisItem : IVolumeAnalysisItem
    {
        public double GetValue(VolumeAnalysisField field) => field switch
        {
            VolumeAnalysisField.Volume => this.Volume,
            VolumeAnalysisField.BuyVolume => this.BuyVolume,
            VolumeAnalysisField.SellVolume => this.SellVolume,
            VolumeAnalysisField.BuyVolumePercent => this.BuyVolumePercent,
            VolumeAnalysisField.Trades or VolumeAnalysisField.TotalTrades => this.Trades,
            VolumeAnalysisField.BuyTrades => this.BuyTrades,
            VolumeAnalysisField.SellTrades => this.SellTrades,
            VolumeAnalysisField.Delta => this.Delta,
            VolumeAnalysisField.DeltaPercent => this.DeltaPercent,
            _ => double.NaN,
        };
    }
}
