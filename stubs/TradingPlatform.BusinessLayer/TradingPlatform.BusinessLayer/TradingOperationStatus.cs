// Stand-in for the trading platform's API: whether a trading operation is allowed.
namespace TradingPlatform.BusinessLayer
{
    public enum TradingOperationStatus
    {
        Allowed,
        NotAllowed,
        Disallowed,
        OK = Allowed,
        Failure = NotAllowed,
        Success = Allowed,
        Allow = Allowed,
        /// <summary>No rule restricts the operation.</summary>
        None = Disallowed + 1,
    }
}
