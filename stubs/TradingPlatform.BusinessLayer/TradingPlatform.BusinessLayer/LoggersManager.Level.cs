// Stand-in for the trading platform's API: an exception logged at a given level.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class LoggersManager
    {
        public void Log(Exception exception, LoggingLevel level) => this.Log(exception, null, level);
    }
}
