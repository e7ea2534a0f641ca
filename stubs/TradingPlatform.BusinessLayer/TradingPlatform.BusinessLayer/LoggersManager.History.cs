// Stand-in for the trading platform's API: the platform's log as a panel reads it: the history that its loggers keep,
// and each new entry as it is logged (a relay logger, added with the first listener, raises NewLog).
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class LoggersManager
    {
        private NewLogRelay relay;

        public event Action<ApplicationLoggerEvent> NewLog
        {
            add
            {
                lock (this.loggers)
                {
                    if (this.relay == null)
                        this.loggers.Add(this.relay = new NewLogRelay());
                    this.relay.NewLog += value;
                }
            }
            remove
            {
                lock (this.loggers)
                {
                    if (this.relay != null)
                        this.relay.NewLog -= value;
                }
            }
        }

        /// <summary>The application's log entries from..to that the loggers keep, oldest first.</summary>
        public List<ApplicationLoggerEvent> GetHistory(DateTime from, DateTime to) =>
            this.Snapshot().SelectMany(l => l.GetHistory(from, to) ?? new List<LoggerEvent>()).OfType<ApplicationLoggerEvent>().OrderBy(e => e.Date).ToList();
    }
}
