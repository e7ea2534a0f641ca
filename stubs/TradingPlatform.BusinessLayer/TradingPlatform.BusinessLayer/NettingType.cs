// Stand-in for the trading platform's API: how positions of a symbol are netted.

namespace TradingPlatform.BusinessLayer
{
    public enum NettingType
    {
        Undefined,
        OnePosition,
        MultiPosition,
        NoNetting,
        MultiplePosition,
        MultiplePerSide,
        OnePositionPerSide,
        Gross,
        Hedging,
        Netting,
        Consolidation,
        NotSet = Undefined,
    }
}
