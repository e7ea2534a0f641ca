// Stand-in for the trading platform's API: one trading session of a day, from its open to its close time (UTC).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Session
    {
        public string Name { get; set; }
        public SessionType Type { get; set; }
        public TimeSpan OpenTime { get; set; }
        public TimeSpan CloseTime { get; set; }
    }
}
