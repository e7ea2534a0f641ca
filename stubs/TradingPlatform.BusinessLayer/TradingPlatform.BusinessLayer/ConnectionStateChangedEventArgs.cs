// Stand-in for the trading platform's API: a connection's state change.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(ConnectionState previousState, ConnectionState newState)
        {
            this.PreviousState = previousState;
            this.NewState = newState;
        }

        public ConnectionState PreviousState { get; }
        public ConnectionState NewState { get; }
    }
}
