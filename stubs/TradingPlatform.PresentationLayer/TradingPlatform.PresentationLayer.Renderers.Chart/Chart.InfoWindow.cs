// Stand-in for the trading platform's API: the day that a daily (or longer) bar stands for: the date of its time (UTC).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public DateTime GetCorrectDateForDailyBar(DateTime time) => DateTime.SpecifyKind(time.Date, DateTimeKind.Utc);
    }
}
