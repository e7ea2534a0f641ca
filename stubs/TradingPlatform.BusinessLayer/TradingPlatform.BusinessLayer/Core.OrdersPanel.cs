// Stand-in for the trading platform's API: what the orders and positions panels ask of the platform: all orders with the
// local ones, whether it can trade, the connected connections' order types, and a custom request handed to a connection.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public TradingStatus TradingStatus => this.Connections.Connected.Any() ? TradingStatus.Connected : TradingStatus.Disconnected;

        public OrderType[] OrderTypes => this.Connections.Connected.SelectMany(c => c.OrderTypes).ToArray();

        public IEnumerable<IOrder> GetOrdersAndLocalOrders() => this.Orders.Cast<IOrder>().Concat(this.LocalOrders).ToList();

        public OrderType GetOrderType(string orderTypeId, string connectionId) =>
            this.Connections[connectionId]?.OrderTypes.FirstOrDefault(t => t.Id == orderTypeId);

        public void SendCustomRequest(string connectionId, RequestParameters parameters) => this.Connections[connectionId]?.SendCustomRequest(parameters);
    }
}
