// Stand-in for the trading platform's API: a connection tells its own connecting progress (what the platform's
// connections tell of every connection).
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        private EventHandler<ConnectionConnectingProgressChangedEventArgs> connectingProgressChanged;

        public event EventHandler<ConnectionConnectingProgressChangedEventArgs> ConnectingProgressChanged
        {
            add
            {
                if (this.connectingProgressChanged == null)
                    Core.Instance.Connections.ConnectionConnectingProgressChanged += this.OnAnyConnectingProgress;
                this.connectingProgressChanged += value;
            }
            remove
            {
                this.connectingProgressChanged -= value;
                if (this.connectingProgressChanged == null)
                    Core.Instance.Connections.ConnectionConnectingProgressChanged -= this.OnAnyConnectingProgress;
            }
        }

        private void OnAnyConnectingProgress(object sender, ConnectionConnectingProgressChangedEventArgs e)
        {
            if (sender == this)
                this.connectingProgressChanged?.Invoke(this, e);
        }
    }
}
