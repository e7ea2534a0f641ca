// Stand-in for the trading platform's API: the connection's result at its state change (the connect's, once it ended).
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionStateChangedEventArgs
    {
        public ConnectionResult LastConnectionResult { get; set; }
    }
}
