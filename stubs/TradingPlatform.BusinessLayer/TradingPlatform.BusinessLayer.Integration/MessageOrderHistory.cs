// Stand-in for the trading platform's API: an entry of an order's history (each change of an order).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageOrderHistory : MessageOpenOrder
    {
        public MessageOrderHistory(MessageOpenOrder order) : base(order.SymbolId)
        {
            foreach (var property in typeof(MessageOpenOrder).GetProperties())
                if (property.CanWrite)
                    property.SetValue(this, property.GetValue(order));
        }
    }
}
