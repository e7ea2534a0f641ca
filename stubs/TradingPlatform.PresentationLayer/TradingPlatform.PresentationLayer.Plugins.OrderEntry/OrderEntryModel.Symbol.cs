// Stand-in for the trading platform's API: the symbol and account of an order entry model's order.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.OrderEntry
{
    public partial class OrderEntryModel
    {
        public Symbol Symbol => this.OrderParameters?.Symbol;

        public Account Account => this.OrderParameters?.Account;
    }
}
