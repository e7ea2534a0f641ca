// Stand-in for the trading platform's API: the connection to the licence server. There is no licence server here, so
// connecting always ends in the Error state and every licence stays refused.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Licences
    {
        public ConnectionState State { get; private set; } = ConnectionState.Disconnected;

        public string LastErrorText { get; private set; }

        public void ConnectToAuthServer()
        {
            this.State = ConnectionState.Connecting;
            this.LastErrorText = "No licence server is available";
            this.State = ConnectionState.Error;
        }
    }
}
