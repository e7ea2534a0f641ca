// Stand-in for the trading platform's API: one mark price of tick history.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemMark : HistoryItem
    {
        public double Price { get; set; } = double.NaN;

        public double Volume { get; set; }

        public override long TicksRight { get => this.TicksLeft; set { } }

        public override double this[PriceType priceType] => priceType switch
        {
            PriceType.Mark or PriceType.Open or PriceType.High or PriceType.Low or PriceType.Close => this.Price,
            PriceType.Volume or PriceType.Size => this.Volume,
            PriceType.Ticks => 1,
            _ => double.NaN,
        };
    }
}
