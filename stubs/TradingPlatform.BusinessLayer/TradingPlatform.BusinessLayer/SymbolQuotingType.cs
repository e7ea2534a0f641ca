// Stand-in for the trading platform's API: how a symbol's prices are quoted.

namespace TradingPlatform.BusinessLayer
{
    public enum SymbolQuotingType
    {
        Decimal,
        Fractional,
        LotSize,
        TickCost,
        Regular,
        Variable,
        RealPrice,
        ContractPercentageQuotes,
        Fixed,
    }
}
