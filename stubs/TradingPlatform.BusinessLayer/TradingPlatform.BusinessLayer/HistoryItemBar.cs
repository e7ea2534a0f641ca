// Stand-in for the trading platform's API: an OHLC bar of history.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemBar : HistoryItem
    {
        public double Open { get; set; } = double.NaN;

        public double High { get; set; } = double.NaN;

        public double Low { get; set; } = double.NaN;

        public double Close { get; set; } = double.NaN;

        public double Volume { get; set; }

        public double QuoteAssetVolume { get; set; }

        public long Ticks { get; set; }

        public double OpenInterest { get; set; } = double.NaN;

        public double FundingRate { get; set; } = double.NaN;

        public override double this[PriceType priceType] => priceType switch
        {
            PriceType.Open => this.Open,
            PriceType.High => this.High,
            PriceType.Low => this.Low,
            PriceType.Close or PriceType.Last or PriceType.Bid or PriceType.Ask or PriceType.Mark => this.Close,
            PriceType.Volume or PriceType.Size => this.Volume,
            PriceType.QuoteAssetVolume or PriceType.QuoteVolume => this.QuoteAssetVolume,
            PriceType.Ticks => this.Ticks,
            PriceType.Median => (this.High + this.Low) / 2,
            PriceType.Typical => (this.High + this.Low + this.Close) / 3,
            PriceType.Weighted => (this.High + this.Low + 2 * this.Close) / 4,
            PriceType.OpenInterest => this.OpenInterest,
            PriceType.FundingRate => this.FundingRate,
            _ => double.NaN,
        };
    }
}
