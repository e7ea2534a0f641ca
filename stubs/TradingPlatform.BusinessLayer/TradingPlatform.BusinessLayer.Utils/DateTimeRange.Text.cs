// Stand-in for the trading platform's API: a date range written with its dates (in the terminal's time zone).
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class DateTimeRange
    {
        public string ToShortDateString()
        {
            var utils = Core.Instance.TimeUtils;
            return $"{utils.ConvertFromUTCToSelectedTimeZone(this.From).ToShortDateString()} - {utils.ConvertFromUTCToSelectedTimeZone(this.To).ToShortDateString()}";
        }
    }
}
