// Stand-in for the trading platform's API: the kind of a futures contract.

namespace TradingPlatform.BusinessLayer
{
    public enum FutureContractType
    {
        Unknown,
        Current,
        Continuous,
        Standard,
        Calendar,
        Index,
        FuturesForwards,
    }
}
