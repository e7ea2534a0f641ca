// Stand-in for the trading platform's API: the volume traded at one price.

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeDataItem
    {
        public double Volume { get; set; }

        public int Trades { get; set; }

        public double BuyVolume { get; set; }

        public int BuyTrades { get; set; }

        public double SellVolume { get; set; }

        public int SellTrades { get; set; }

        internal VolumeDataItem Copy() => (VolumeDataItem)this.MemberwiseClone();
    }
}
