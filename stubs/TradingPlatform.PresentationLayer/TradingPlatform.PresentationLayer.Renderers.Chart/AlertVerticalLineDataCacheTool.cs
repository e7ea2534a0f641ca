// Stand-in for the trading platform's API: a vertical alert line on a chart: one point at its time on its symbol; it fires
// once the chart's newest bar reaches that time.
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class AlertVerticalLineDataCacheTool : DataCacheTool
    {
        public AlertVerticalLineDataCacheTool() => this.Type = DrawingType.VerticalLine;

        public bool Enabled { get; set; } = true;

        public AlertPostExecutionType PostExecutionType { get; set; }

        /// <summary>The text told when the line fires.</summary>
        public string Message { get; set; }

        public long TimeTicks => this.Points.Length == 0 ? long.MaxValue : (long)this.Points[0][0];

        /// <summary>True when the newest bar (starting at currentBarTicks, UTC) has reached the line's time.</summary>
        public bool Process(long currentBarTicks, TimeUtils dateTimeProvider, BusinessLayer.TimeZone timeZone, out string executionMessage, out string alertValue)
        {
            executionMessage = this.Message ?? this.CustomName ?? this.Name;
            alertValue = dateTimeProvider.GetFormatedDateTime(dateTimeProvider.ConvertFromUTCToTimeZone(new DateTime(this.TimeTicks == long.MaxValue ? currentBarTicks : this.TimeTicks, DateTimeKind.Utc), timeZone));
            return currentBarTicks >= this.TimeTicks;
        }
    }
}
