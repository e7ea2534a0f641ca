// Stand-in for the trading platform's API: the earliest and latest date that a date setting takes.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemDateTime
    {
        public DateTime MinDate { get; set; } = DateTime.MinValue;

        public DateTime MaxDate { get; set; } = DateTime.MaxValue;
    }
}
