// Stand-in for the trading platform's API: the orders and trades history that panels ask the connections for (each
// connection's vendor answers; Core turns its messages into the platform's objects).
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        /// <summary>Asks the connection's vendor for its trades history and hands them to the callback (the last batch says so).</summary>
        public void GetTrades(TradesHistoryRequestParameters parameters, Action<IList<Trade>, bool> callback, string connectionId)
        {
            var connection = this.Connections.Connected.FirstOrDefault(c => c.Id == connectionId);
            var messages = connection?.Vendor?.GetTrades(parameters) ?? new List<MessageTrade>();
            var trades = messages.Select(m => new Trade(connection, m, connection.GetSymbol(m.SymbolId), this.FindAccount(connection, m.AccountId))).ToList();
            callback?.Invoke(trades, true);
        }

        internal IList<OrderHistory> GetOrdersHistory(Connection connection, OrdersHistoryRequestParameters parameters) =>
            (connection.Vendor?.GetOrdersHistory(parameters) ?? new List<MessageOrderHistory>())
                .Select(m => new OrderHistory(connection, m, connection.GetSymbol(m.SymbolId), this.FindAccount(connection, m.AccountId)))
                .ToList();
    }
}
