// Stand-in for the trading platform's API: one session of a custom sessions template: its days, its open and close
// offsets in the template's time zone and the times they give in UTC.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomSession : Session
    {
        public bool IsActive { get; set; }
        public TimeSpan OpenOffset { get; set; }
        public TimeSpan CloseOffset { get; set; }
        public DayOfWeek[] Days { get; set; } = Array.Empty<DayOfWeek>();

        /// <summary>The open and close times in UTC of the offsets in that time zone (within a day).</summary>
        public void RecalculateOpenCloseTime(TimeZoneInfo timeZone)
        {
            var offset = (timeZone ?? TimeZoneInfo.Utc).BaseUtcOffset;
            this.OpenTime = InDay(this.OpenOffset - offset);
            this.CloseTime = InDay(this.CloseOffset - offset);
        }

        private static TimeSpan InDay(TimeSpan time) => TimeSpan.FromTicks(((time.Ticks % TimeSpan.TicksPerDay) + TimeSpan.TicksPerDay) % TimeSpan.TicksPerDay);
    }
}
