// Stand-in for the trading platform's API: the kind of an option serie.
namespace TradingPlatform.BusinessLayer
{
    public enum OptionSerieType
    {
        Regular
    }
}
