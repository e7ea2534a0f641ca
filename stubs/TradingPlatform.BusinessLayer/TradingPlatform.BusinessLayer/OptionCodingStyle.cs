// Stand-in for the trading platform's API: how an option's exercise is styled.
namespace TradingPlatform.BusinessLayer
{
    public enum OptionCodingStyle
    {
        Unknown,
        UsEquity,
        European
    }
}
