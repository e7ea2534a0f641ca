// Stand-in for the trading platform's API: the option pricing models that a user can choose.
namespace TradingPlatform.BusinessLayer.Options
{
    public enum PriceModels
    {
        BlackScholesMerton,
        Black,
        Black76 = Black,
        Binomial
    }
}
