// Stand-in for the trading platform's API: a shown bar's open time (UTC, and in the selected time zone) and the time
// boundary it opens (set by the shown bars' storage).
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeriesCacheScreenData
    {
        public DateTime DateTimeUTC => this.HistoryItem.TimeLeft;

        public DateTime DateTime => Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.DateTimeUTC);

        public DateSeparatorType DateSeparatorType { get; set; }
    }
}
