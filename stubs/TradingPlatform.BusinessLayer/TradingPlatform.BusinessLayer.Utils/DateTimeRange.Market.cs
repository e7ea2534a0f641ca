// Stand-in for the trading platform's API: a range made empty and then set to the last period up to now.
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class DateTimeRange
    {
        public DateTimeRange()
            : this(DateTime.MinValue, DateTime.MinValue)
        {
        }

        /// <summary>Sets the bounds to the period that ends now (a range of the current period starts at its beginning).</summary>
        public void SetRange(Period period, DateTimeRangeType rangeType)
        {
            var range = new DateTimeRange(period, rangeType);
            this.SetRange(range.From, range.To);
        }
    }
}
