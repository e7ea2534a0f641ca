// Stand-in for the trading platform's API: the kind of a symbol.

namespace TradingPlatform.BusinessLayer
{
    public enum SymbolType
    {
        Unknown,
        Forex,
        Equities,
        Futures,
        Options,
        Option,
        Crypto,
        CryptoSpot,
        CFD,
        Indexes,
        Spreads,
        Synthetic,
        FuturesContract,
        SportsBetting,
        Bonds,
        TickReplay,
        Forward,
        Spot,
        ETF,
        Swap,
        Warrant,
        Stock,
        FX,
        Fx,
        Stocks,
        Combo,
        Spread,
        FORWARD,
        Bond,
        FUNDAMENTAL,
        TrendLine,
        CryptoFutures,
    }
}
