// Stand-in for the trading platform's API: whether a trading operation is allowed now: trading is on, and the symbol and
// the account are given and their connections are connected.
namespace TradingPlatform.BusinessLayer
{
    public static partial class TradingOperations
    {
        public static TradingOperationCheckResult IsAllowed(TradingOperation operation, TradingOperationParameters parameters)
        {
            var allowed = Core.Instance.TradingStatus == TradingStatus.Connected
                && parameters?.Symbol?.Connection?.Connected == true
                && parameters.Account?.Connection?.Connected == true;
            return new TradingOperationCheckResult(allowed ? TradingOperationStatus.Allowed : TradingOperationStatus.NotAllowed);
        }
    }
}
