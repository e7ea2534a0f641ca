// Stand-in for the trading platform's API: whether a symbol map takes every kind of data from one symbol or each kind from
// its own.
namespace TradingPlatform.BusinessLayer
{
    public enum MappingType
    {
        SingleInstrument,
        DifferentInstruments,
    }
}
