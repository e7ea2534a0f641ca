using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace ChartPanel.AdditionalScreens.HtmlResources
{
    /// <summary>
    /// A favourite of the time-frame screen: an aggregation with the range to load for it. The screen sorts its tiles by
    /// these: by aggregation, then by range.
    /// </summary>
    internal class Favorite : IComparable<Favorite>
    {
        public HistoryAggregation HistoryAggregation { get; set; }

        public DateTimeRange DateTimeRange { get; set; }

        public int CompareTo(Favorite other)
        {
            if (other == null)
                return 1;
            int byAggregation = this.HistoryAggregation.CompareTo(other.HistoryAggregation);
            return byAggregation != 0 ? byAggregation : Comparer<DateTimeRange>.Default.Compare(this.DateTimeRange, other.DateTimeRange);
        }
    }
}
