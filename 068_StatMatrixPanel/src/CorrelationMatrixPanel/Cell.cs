/*
 * Holds one matrix cell: two date-keyed series of doubles, the two history objects, a time range,
 * a state, tooltip text and a computed number.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace CorrelationMatrixPanel
{
    public class Cell
    {
        #region Properties
        public DateTime LeftRange { get; set; }
        public DateTime RightRange { get; set; }

        public HistoricalData PrimaryHistoricalData { get; internal set; }
        public HistoricalData SlaveHistoricalData { get; internal set; }

        public Dictionary<DateTime, double> leftData;
        public Dictionary<DateTime, double> rightData;

        public CellState State { get; set; }
        public string TooltipText { get; set; }
        public double Value { get; set; }
        #endregion Properties

        public Cell()
        {
            // Value starts as NaN, so a cell that is never assigned carries NaN rather than zero.
            Value = double.NaN;
            leftData = new Dictionary<DateTime, double>();
            rightData = new Dictionary<DateTime, double>();
            LeftRange = default;
            TooltipText = string.Empty;
        }
    }

}
