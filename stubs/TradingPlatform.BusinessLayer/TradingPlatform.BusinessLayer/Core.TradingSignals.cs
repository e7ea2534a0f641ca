// Stand-in for the trading platform's API: the trading signals that the connections' vendors publish, kept until withdrawn.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        private readonly List<TradingSignal> tradingSignals = new List<TradingSignal>();

        public TradingSignal[] TradingSignals { get { lock (this.tradingSignals) return this.tradingSignals.ToArray(); } }

        public event EventHandler<TradingSignalEventArgs> TradingSignalUpdate;

        internal void OnTradingSignal(Connection connection, MessageTradingSignal message)
        {
            TradingSignal signal;
            EntityLifecycle lifecycle;
            lock (this.tradingSignals)
            {
                signal = this.tradingSignals.FirstOrDefault(s => s.Connection == connection && s.Id == message.Id);
                if (message.IsDeleted)
                {
                    if (signal == null || !this.tradingSignals.Remove(signal))
                        return;
                    lifecycle = EntityLifecycle.Deleted;
                }
                else if (signal == null)
                {
                    this.tradingSignals.Add(signal = new TradingSignal(connection, message));
                    lifecycle = EntityLifecycle.Added;
                }
                else
                {
                    signal.Update(message);
                    lifecycle = EntityLifecycle.Updated;
                }
            }
            this.TradingSignalUpdate?.Invoke(this, new TradingSignalEventArgs(signal, lifecycle));
        }
    }
}
