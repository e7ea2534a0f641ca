// Stand-in for the trading platform's API: an order history entry read back from a local storage, for a symbol.
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageOrderHistory
    {
        public MessageOrderHistory(string symbolId)
            : base(symbolId)
        {
        }
    }
}
