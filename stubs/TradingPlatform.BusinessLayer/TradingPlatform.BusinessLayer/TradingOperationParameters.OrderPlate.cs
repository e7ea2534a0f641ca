// Stand-in for the trading platform's API: the order that a trading operation is checked for.
namespace TradingPlatform.BusinessLayer
{
    public partial class TradingOperationParameters
    {
        public IOrder Order { get; set; }
    }
}
