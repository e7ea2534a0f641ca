// Stand-in for the trading platform's API: something that works on one symbol at a time (a panel, a renderer).
namespace TradingPlatform.BusinessLayer
{
    public partial interface ICurrentSymbol
    {
        Symbol CurrentSymbol { get; set; }
    }
}
