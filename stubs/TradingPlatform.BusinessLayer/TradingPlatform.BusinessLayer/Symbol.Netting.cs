// Stand-in for the trading platform's API: how positions in a symbol are netted (as its vendor gives it).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public NettingType NettingType { get; set; }
    }
}
