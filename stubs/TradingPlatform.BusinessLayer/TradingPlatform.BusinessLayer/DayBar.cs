// Stand-in for the trading platform's API: the live daily statistics of a symbol.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class DayBar : MessageQuote
    {
        public DayBar(string symbolId, DateTime time)
            : base(symbolId, time)
        {
        }

        public double OpenInterest { get; set; } = double.NaN;

        public double FundingRate { get; set; } = double.NaN;

        public double Open { get; set; } = double.NaN;

        public double High { get; set; } = double.NaN;

        public double Low { get; set; } = double.NaN;

        public double Change { get; set; } = double.NaN;

        public double ChangePercentage { get; set; } = double.NaN;

        public double Volume { get; set; } = double.NaN;
        public double Last { get; set; } = double.NaN;
        public double LastSize { get; set; } = double.NaN;
        public double PreviousClose { get; set; } = double.NaN;
        public double PrevSettlementPrice { get; set; } = double.NaN;
        public double Bid { get; set; } = double.NaN;
        public double BidSize { get; set; } = double.NaN;
        public double Ask { get; set; } = double.NaN;
        public double AskSize { get; set; } = double.NaN;
        public double Ticks { get; set; } = double.NaN;
        public double Trades { get; set; } = double.NaN;
        public double QuoteAssetVolume { get; set; } = double.NaN;
    }
}
