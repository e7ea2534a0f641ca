// Stand-in for the trading platform's API: what a strategy's event tells (its state, or the log entry it wrote).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategyEventArgs : EventArgs
    {
        public StrategyState StrategyState { get; set; }
        public LoggerEvent LoggerEvent { get; set; }
    }
}
