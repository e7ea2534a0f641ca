// Stand-in for the trading platform's API: what a symbol's volume counts.
namespace TradingPlatform.BusinessLayer
{
    public enum SymbolVolumeType
    {
        DEFAULT,
        TICKS,
        Crypto,
        Unknown,
        NOT_INITIALIZED,
        Synthetic,
        Real = DEFAULT,
        VOLUME = DEFAULT,
        SingleValue = DEFAULT,
    }
}
