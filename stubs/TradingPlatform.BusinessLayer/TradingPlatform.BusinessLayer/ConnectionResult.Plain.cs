// Stand-in for the trading platform's API: a connection's result with no message or data.
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionResult
    {
        public static ConnectionResult CreateSuccess() => CreateSuccess(null);

        public static ConnectionResult CreateFail(string message) => CreateFail(message, null);
    }
}
