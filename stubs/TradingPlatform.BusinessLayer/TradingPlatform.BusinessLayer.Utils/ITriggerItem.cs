// Stand-in for the trading platform's API: a user's alert on a symbol that can trigger (P/L or time-in-trade alert).
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial interface ITriggerItem
    {
        Symbol Symbol { get; set; }
        bool IsChecked { get; set; }
    }
}
