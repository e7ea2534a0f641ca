// Stand-in for the trading platform's API: an observer that stops watching the connections.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionStateObserver : IDisposable
    {
        public void Dispose() => Core.Instance.Connections.ConnectionStateChanged -= this.OnConnectionStateChanged;
    }
}
