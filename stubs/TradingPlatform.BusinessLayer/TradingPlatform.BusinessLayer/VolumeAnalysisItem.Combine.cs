// Stand-in for the trading platform's API: adds another item's figures to this one (counts and volumes summed, the
// largest trade and the delta extremes kept).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisItem
    {
        public void Combine(VolumeAnalysisItem other)
        {
            this.Trades += other.Trades;
            this.BuyTrades += other.BuyTrades;
            this.SellTrades += other.SellTrades;
            this.Volume += other.Volume;
            this.BuyVolume += other.BuyVolume;
            this.SellVolume += other.SellVolume;
            this.FilteredTotalVolume += other.FilteredTotalVolume;
            this.FilteredBuyVolume += other.FilteredBuyVolume;
            this.FilteredSellVolume += other.FilteredSellVolume;
            this.MaxOneTradeVolume = Math.Max(this.MaxOneTradeVolume, other.MaxOneTradeVolume);
            this.MinDelta = Math.Min(this.MinDelta, other.MinDelta);
            this.MaxDelta = Math.Max(this.MaxDelta, other.MaxDelta);
        }
    }
}
