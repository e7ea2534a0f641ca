// Stand-in for the trading platform's API: the stop loss and take profit that an order request carries.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderRequestParameters
    {
        public SlTpHolder StopLoss { get; set; }
        public SlTpHolder TakeProfit { get; set; }
    }
}
