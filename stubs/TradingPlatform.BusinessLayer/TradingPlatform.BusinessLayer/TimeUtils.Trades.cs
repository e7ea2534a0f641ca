// Stand-in for the trading platform's API: when the terminal started (the platform's clock is made with its core), from which a
// trades history request asks for the session's trades.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public DateTime StartTerminalDateTimeUtc { get; } = DateTime.UtcNow;
    }
}
