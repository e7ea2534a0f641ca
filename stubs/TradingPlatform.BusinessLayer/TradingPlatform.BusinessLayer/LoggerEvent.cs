// Stand-in for the trading platform's API: one log entry as it is read back from a log.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class LoggerEvent
    {
        public DateTime Date { get; set; }

        public LoggingLevel Type { get; set; }

        public string Event { get; set; }
    }
}
