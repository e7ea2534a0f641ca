// Stand-in for the trading platform's API: Point & Figure columns.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationPointsAndFigures : HistoryAggregation
    {
        public HistoryAggregationPointsAndFigures(Period period, HistoryType historyType, int boxSize, int reversal, PointsAndFiguresStyle style)
        {
            this.Period = period;
            this.HistoryType = historyType;
            this.BoxSize = boxSize;
            this.Reversal = reversal;
            this.Style = style;
        }

        public Period Period { get; set; }

        public HistoryType HistoryType { get; set; }

        public int BoxSize { get; set; }

        public int Reversal { get; set; }

        public PointsAndFiguresStyle Style { get; set; }
    }
}
