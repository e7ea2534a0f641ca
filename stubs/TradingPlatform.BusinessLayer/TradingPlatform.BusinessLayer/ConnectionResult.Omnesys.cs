// Stand-in for the trading platform's API: a connect that was cancelled (a failure with its reason).
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionResult
    {
        public static ConnectionResult CreateCancelled(string message) => CreateFail(message, null);
    }
}
