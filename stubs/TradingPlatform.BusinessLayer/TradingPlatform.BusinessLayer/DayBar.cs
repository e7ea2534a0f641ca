// Stand-in for the trading platform's API: the live daily statistics of a symbol.
using System;
namespace TradingPlatform.BusinessLayer
{
    public class DayBar : MessageQuote
    {
        public DayBar(string symbolId, DateTime time)
            : base(symbolId, time)
        {
        }

        public double OpenInterest { get; set; } = double.NaN;

        public double FundingRate { get; set; } = double.NaN;
    }
}
