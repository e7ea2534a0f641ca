// Stand-in for the trading platform's API: while a window is open, it tells its plug-in of each connection's state change.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        private EventHandler<ConnectionStateChangedEventArgs> connectionStateChanged;

        private void WatchConnections()
        {
            this.connectionStateChanged = (sender, e) =>
            {
                if (sender is Connection connection && !this.IsClosed)
                    this.Plugin?.OnConnectionStateChanged(connection, e);
            };
            Core.Instance.Connections.ConnectionStateChanged += this.connectionStateChanged;
        }

        private void UnwatchConnections() => Core.Instance.Connections.ConnectionStateChanged -= this.connectionStateChanged;
    }
}
