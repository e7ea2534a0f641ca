// Stand-in for the trading platform's API: the time boundaries of the shown bars: each bar opens the largest boundary
// (year, month, week, day, hour, minute) between the bar before it and itself, in the selected time zone, when the bars'
// period is shorter than that boundary (a daily bar opens no day); else none.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeriesCacheScreenDataStorage
    {
        public Period Period { get; private set; }

        public bool AllowDisplayMinSeparators => this.Period < Period.MIN1;

        public bool AllowDisplayHourSeparators => this.Period < Period.HOUR1;

        public bool AllowDisplayDaySeparators => this.Period < Period.DAY1;

        public bool AllowDisplayWeekSeparators => this.Period < Period.WEEK1;

        public bool AllowDisplayMonthSeparators => this.Period < Period.MONTH1;

        public bool AllowDisplayYearSeparators => this.Period < Period.YEAR1;

        /// <summary>Sets each shown bar's boundary; the first is measured from the bar before it in the series.</summary>
        internal void FindDateSeparators(CashItem cashItem, Period period)
        {
            this.Period = period;
            DateTime? previous = this.Count > 0 && this[0].BarIndex > 0
                ? Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(cashItem[cashItem.Count - this[0].BarIndex].TimeLeft) : null;
            foreach (var item in this)
            {
                var time = item.DateTime;
                item.DateSeparatorType = previous == null ? DateSeparatorType.None : this.SeparatorBetween(previous.Value, time);
                previous = time;
            }
        }

        private DateSeparatorType SeparatorBetween(DateTime previous, DateTime time)
        {
            if (time.Year != previous.Year)
                return this.AllowDisplayYearSeparators ? DateSeparatorType.Year : DateSeparatorType.None;
            if (time.Month != previous.Month)
                return this.AllowDisplayMonthSeparators ? DateSeparatorType.Month : DateSeparatorType.None;
            if (WeekStart(time) != WeekStart(previous))
                return this.AllowDisplayWeekSeparators ? DateSeparatorType.Week : DateSeparatorType.None;
            if (time.Date != previous.Date)
                return this.AllowDisplayDaySeparators ? DateSeparatorType.Day : DateSeparatorType.None;
            if (time.Hour != previous.Hour)
                return this.AllowDisplayHourSeparators ? DateSeparatorType.Hour : DateSeparatorType.None;
            if (time.Minute != previous.Minute)
                return this.AllowDisplayMinSeparators ? DateSeparatorType.Minute : DateSeparatorType.None;
            return DateSeparatorType.None;
        }

        private static DateTime WeekStart(DateTime time)
        {
            var firstDay = Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.FirstDayOfWeek;
            return time.Date.AddDays(-(((int)time.DayOfWeek - (int)firstDay + 7) % 7));
        }
    }
}
