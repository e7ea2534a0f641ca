// Stand-in for the trading platform's API: a symbol's day statistics.
using TradingPlatform.BusinessLayer.Integration;
using System;

namespace TradingPlatform.BusinessLayer
{
    public class DayBar : Message
    {
        public DayBar(string symbolId, DateTime time)
        {
            this.SymbolId = symbolId;
            this.Time = time;
        }

        public string SymbolId { get; }
        public DateTime Time { get; }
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
        public double OpenInterest { get; set; } = double.NaN;
    }
}
