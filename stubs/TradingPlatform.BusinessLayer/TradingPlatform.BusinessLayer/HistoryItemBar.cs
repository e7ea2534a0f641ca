// Stand-in for the trading platform's API: one bar (OHLC and volume) of a symbol's history.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemBar : IHistoryItem
    {
        public long TicksLeft { get; set; }
        public long TicksRight { get; set; }
        public DateTime TimeLeft => new DateTime(this.TicksLeft, DateTimeKind.Utc);
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public double Volume { get; set; }
        public long Ticks { get; set; }

        public double this[PriceType priceType] => priceType switch
        {
            PriceType.Open => this.Open,
            PriceType.High => this.High,
            PriceType.Low => this.Low,
            PriceType.Close => this.Close,
            PriceType.Volume => this.Volume,
            PriceType.Median => (this.High + this.Low) / 2,
            PriceType.Typical => (this.High + this.Low + this.Close) / 3,
            PriceType.Weighted => (this.High + this.Low + 2 * this.Close) / 4,
            PriceType.Ticks => this.Ticks,
            _ => double.NaN,
        };
    }
}
