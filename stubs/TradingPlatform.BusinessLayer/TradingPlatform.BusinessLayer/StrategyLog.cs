// Stand-in for the trading platform's API: one entry of a strategy's log (a log entry: its time, text and level).
using System;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategyLog : LoggerEvent
    {
        private StrategyLoggingLevel level;

        public DateTime Time { get => this.Date; set => this.Date = value; }
        public string Message { get => this.Event; set => this.Event = value; }

        public StrategyLoggingLevel Level
        {
            get => this.level;
            set
            {
                this.level = value;
                this.Type = value switch
                {
                    StrategyLoggingLevel.Error => LoggingLevel.Error,
                    StrategyLoggingLevel.Trading => LoggingLevel.Trading,
                    StrategyLoggingLevel.Verbose => LoggingLevel.Verbose,
                    _ => LoggingLevel.System,
                };
            }
        }
    }
}
