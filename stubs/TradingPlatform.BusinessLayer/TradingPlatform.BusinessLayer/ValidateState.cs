// Stand-in for the trading platform's API: the outcome of checking an order request.
namespace TradingPlatform.BusinessLayer
{
    public enum ValidateState
    {
        Ok,
        Error,
        Success = Ok,
        Fail = Error,
        Failed = Error,
        Done = Ok,
    }
}
