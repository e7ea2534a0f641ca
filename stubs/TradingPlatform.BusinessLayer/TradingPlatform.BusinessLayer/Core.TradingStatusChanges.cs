// Stand-in for the trading platform's API: tells when the platform's trading status changes (a first connection connects,
// the last one disconnects).
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        private Action<TradingStatus> tradingStatusChanged;
        private TradingStatus lastTradingStatus;

        public event Action<TradingStatus> OnTradingStatusChanged
        {
            add
            {
                lock (this.Connections)
                {
                    if (this.tradingStatusChanged == null)
                    {
                        this.lastTradingStatus = this.TradingStatus;
                        this.Connections.ConnectionStateChanged += this.OnConnectionStateChangedForTrading;
                    }
                    this.tradingStatusChanged += value;
                }
            }
            remove
            {
                lock (this.Connections)
                {
                    this.tradingStatusChanged -= value;
                    if (this.tradingStatusChanged == null)
                        this.Connections.ConnectionStateChanged -= this.OnConnectionStateChangedForTrading;
                }
            }
        }

        private void OnConnectionStateChangedForTrading(object sender, ConnectionStateChangedEventArgs e)
        {
            Action<TradingStatus> handlers;
            var status = this.TradingStatus;
            lock (this.Connections)
            {
                if (status == this.lastTradingStatus)
                    return;
                this.lastTradingStatus = status;
                handlers = this.tradingStatusChanged;
            }
            handlers?.Invoke(status);
        }
    }
}
