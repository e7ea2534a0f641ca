// Stand-in for the trading platform's API: one bid/ask quote of tick history.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemTick : HistoryItem
    {
        public double Bid { get; set; } = double.NaN;

        public double BidSize { get; set; }

        public TickDirection BidTickDirection { get; set; }

        public double Ask { get; set; } = double.NaN;

        public double AskSize { get; set; }

        public TickDirection AskTickDirection { get; set; }

        public override long TicksRight { get => this.TicksLeft; set { } }

        public override double this[PriceType priceType] => priceType switch
        {
            PriceType.Bid => this.Bid,
            PriceType.Ask => this.Ask,
            PriceType.Open or PriceType.High or PriceType.Low or PriceType.Close or PriceType.Last => this.Bid,
            PriceType.Ticks => 1,
            _ => double.NaN,
        };
    }
}
