// Stand-in for the trading platform's API: whether a symbol has futures or options.

namespace TradingPlatform.BusinessLayer
{
    public enum AvailableDerivatives
    {
        None,
        Present,
        NotPresent,
        CallsAndPuts,
        NA,
        Native,
        Synthetically,
        Dynamically,
        Statically,
        Yes = Present,
        No = NotPresent,
    }
}
