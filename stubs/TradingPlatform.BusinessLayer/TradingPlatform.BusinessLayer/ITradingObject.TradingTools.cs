// Stand-in for the trading platform's API: a trading object's side (buy or sell).
namespace TradingPlatform.BusinessLayer
{
    public partial interface ITradingObject
    {
        Side Side { get; }
    }
}
