// Stand-in for the trading platform's API: a trading signal that was added, updated or deleted.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class TradingSignalEventArgs : EventArgs
    {
        public TradingSignalEventArgs(TradingSignal tradingSignal, EntityLifecycle lifecycle)
        {
            this.TradingSignal = tradingSignal;
            this.Lifecycle = lifecycle;
        }

        public TradingSignal TradingSignal { get; }

        public EntityLifecycle Lifecycle { get; }
    }
}
