// Stand-in for the trading platform's API: the platform's clock and time-zone helpers.
using System;
namespace TradingPlatform.BusinessLayer
{
    public class TimeUtils
    {
        public DateTime DateTimeUtcNow => DateTime.UtcNow;
    }
}
