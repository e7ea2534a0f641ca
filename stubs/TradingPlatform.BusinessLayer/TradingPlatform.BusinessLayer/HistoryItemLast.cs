// Stand-in for the trading platform's API: one trade of tick history.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemLast : HistoryItem
    {
        public double Price { get; set; } = double.NaN;

        public double Volume { get; set; }

        public double QuoteAssetVolume { get; set; }

        public double OpenInterest { get; set; } = double.NaN;

        public double FundingRate { get; set; } = double.NaN;

        public TickDirection TickDirection { get; set; }

        public AggressorFlag AggressorFlag { get; set; }

        public string Buyer { get; set; }

        public string Seller { get; set; }

        public override long TicksRight { get => this.TicksLeft; set { } }

        public override double this[PriceType priceType] => priceType switch
        {
            PriceType.Last or PriceType.Open or PriceType.High or PriceType.Low or PriceType.Close => this.Price,
            PriceType.Volume or PriceType.Size => this.Volume,
            PriceType.QuoteAssetVolume or PriceType.QuoteVolume => this.QuoteAssetVolume,
            PriceType.OpenInterest => this.OpenInterest,
            PriceType.FundingRate => this.FundingRate,
            PriceType.Ticks => 1,
            PriceType.AggressorFlag => (double)this.AggressorFlag,
            PriceType.TickDirection => (double)this.TickDirection,
            _ => double.NaN,
        };
    }
}
