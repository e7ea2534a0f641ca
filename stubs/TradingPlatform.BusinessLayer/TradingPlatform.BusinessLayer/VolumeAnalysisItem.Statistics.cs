// Stand-in for the trading platform's API: what a volume analysis item derives from its trades (shares of the volume,
// delta, average sizes) and the trades at or over the filter size.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisItem
    {
        public double FilteredTotalVolume { get; set; }
        public double FilteredBuyVolume { get; set; }
        public double FilteredSellVolume { get; set; }

        public double BuyVolumePercent => Percent(this.BuyVolume);
        public double SellVolumePercent => Percent(this.SellVolume);
        public double Delta => this.BuyVolume - this.SellVolume;
        public double DeltaPercent => Percent(this.Delta);
        public double AverageSize => this.Trades == 0 ? 0 : this.Volume / this.Trades;
        public double AverageBuySize => this.BuyTrades == 0 ? 0 : this.BuyVolume / this.BuyTrades;
        public double AverageSellSize => this.SellTrades == 0 ? 0 : this.SellVolume / this.SellTrades;
        public double MaxOneTradeVolumePercent => Percent(this.MaxOneTradeVolume);
        public double FilteredTotalVolumePercent => Percent(this.FilteredTotalVolume);
        public double FilteredBuyVolumePercent => Percent(this.FilteredBuyVolume);
        public double FilteredSellVolumePercent => Percent(this.FilteredSellVolume);

        private double Percent(double value) => this.Volume == 0 ? 0 : value * 100 / this.Volume;

        /// <summary>Counts one trade of the size on the aggressor's side; it counts as filtered volume from the filter size on.</summary>
        internal void AddTrade(double size, AggressorFlag side, double filteredVolume)
        {
            this.Trades++;
            this.Volume += size;
            if (size > this.MaxOneTradeVolume)
                this.MaxOneTradeVolume = size;
            bool filtered = size >= filteredVolume;
            if (filtered)
                this.FilteredTotalVolume += size;
            if (side == AggressorFlag.Buy)
            {
                this.BuyTrades++;
                this.BuyVolume += size;
                if (filtered)
                    this.FilteredBuyVolume += size;
            }
            else if (side == AggressorFlag.Sell)
            {
                this.SellTrades++;
                this.SellVolume += size;
                if (filtered)
                    this.FilteredSellVolume += size;
            }
        }
    }
}
