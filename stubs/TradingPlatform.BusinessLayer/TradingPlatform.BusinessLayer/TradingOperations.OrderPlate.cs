// Stand-in for the trading platform's API: whether a stop loss or a take profit may be added to an order now: as for
// placing an order on its symbol and account.
namespace TradingPlatform.BusinessLayer
{
    public static partial class TradingOperations
    {
        public static TradingOperationCheckResult IsOrderSlAllowed(TradingOperationParameters parameters) => IsBracketAllowed(parameters);

        public static TradingOperationCheckResult IsOrderTpAllowed(TradingOperationParameters parameters) => IsBracketAllowed(parameters);

        private static TradingOperationCheckResult IsBracketAllowed(TradingOperationParameters parameters) =>
            IsAllowed(TradingOperation.PlaceOrder, new TradingOperationParameters { Symbol = parameters?.Order?.Symbol, Account = parameters?.Order?.Account });
    }
}
