// Stand-in for the trading platform's API: a history request's range as one interval.
using System;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryRequestParameters
    {
        public Interval<DateTime> Interval
        {
            get => new Interval<DateTime>(this.FromTime, this.ToTime);
            set
            {
                this.FromTime = value.From;
                this.ToTime = value.To;
            }
        }
    }
}
