// Stand-in for the trading platform's API: one entry of a strategy's log.
using System;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategyLog
    {
        public DateTime Time { get; set; }
        public string Message { get; set; }
        public StrategyLoggingLevel Level { get; set; }
    }
}
