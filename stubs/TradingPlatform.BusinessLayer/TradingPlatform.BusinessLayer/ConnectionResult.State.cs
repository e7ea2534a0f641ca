// Stand-in for the trading platform's API: a connection result as a state (Success or Fail).
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionResult
    {
        public ConnectionState State => this.Success ? ConnectionState.Success : ConnectionState.Fail;
    }
}
