// Stand-in for the trading platform's API: the clock that a range is read against (the platform's, unless one is given).
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class DateTimeRange
    {
        private TimeUtils dateTimeProvider;

        public TimeUtils DateTimeProvider
        {
            get => this.dateTimeProvider ?? Core.Instance.TimeUtils;
            set => this.dateTimeProvider = value;
        }
    }
}
