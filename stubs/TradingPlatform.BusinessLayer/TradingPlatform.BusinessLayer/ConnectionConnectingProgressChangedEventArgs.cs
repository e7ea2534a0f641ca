// Stand-in for the trading platform's API: what a connecting connection's vendor reports of its progress.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionConnectingProgressChangedEventArgs : EventArgs
    {
        public ConnectionConnectingProgressChangedEventArgs(string progress) => this.Progress = progress;

        public string Progress { get; }
    }
}
