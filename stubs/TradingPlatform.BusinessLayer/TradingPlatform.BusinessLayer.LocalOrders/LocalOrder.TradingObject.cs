// Stand-in for the trading platform's API: a local order is a trading object (known by its id).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.LocalOrders
{
    public partial class LocalOrder : ITradingObject
    {
    }
}
