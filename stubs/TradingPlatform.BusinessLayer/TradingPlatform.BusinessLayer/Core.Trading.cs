// Stand-in for the trading platform's API: the core's accounts, symbols, orders, positions and trades
// (kept from what the connections' vendors push) and the trading requests it hands to those vendors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        private readonly object tradingSync = new object();
        private readonly List<Account> accounts = new List<Account>();
        private readonly List<Symbol> symbols = new List<Symbol>();
        private readonly List<Order> orders = new List<Order>();
        private readonly List<Position> positions = new List<Position>();
        private readonly List<Trade> trades = new List<Trade>();
        private long lastRequestId;

        public Account[] Accounts { get { lock (this.tradingSync) return this.accounts.ToArray(); } }
        public Symbol[] Symbols { get { lock (this.tradingSync) return this.symbols.ToArray(); } }
        public Order[] Orders { get { lock (this.tradingSync) return this.orders.ToArray(); } }
        public Position[] Positions { get { lock (this.tradingSync) return this.positions.ToArray(); } }
        public Trade[] Trades { get { lock (this.tradingSync) return this.trades.ToArray(); } }

        public event Action<Account> AccountAdded;
        public event Action<Symbol> SymbolAdded;
        public event Action<Order> OrderAdded;
        public event Action<Order> OrderRemoved;
        public event Action<OrderHistory> OrdersHistoryAdded;
        public event Action<Position> PositionAdded;
        public event Action<Position> PositionRemoved;
        public event Action<Trade> TradeAdded;

        public Order GetOrderById(string orderId, string connectionId = null) =>
            this.Orders.FirstOrDefault(o => o.Id == orderId && (connectionId == null || o.ConnectionId == connectionId));

        public TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
        {
            var connection = parameters.Symbol?.Connection ?? parameters.Account?.Connection;
            parameters.RequestId = Interlocked.Increment(ref this.lastRequestId);
            if (connection?.Vendor == null || !connection.Connected)
                return TradingOperationResult.CreateError(parameters.RequestId, "The connection is not connected");
            return connection.Perform(parameters, () => connection.Vendor.PlaceOrder(parameters));
        }

        public IList<TradingOperationResult> PlaceOrders(IEnumerable<PlaceOrderRequestParameters> parameters) =>
            parameters.Select(this.PlaceOrder).ToList();

        public TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters)
        {
            var connection = parameters.Symbol?.Connection ?? parameters.Account?.Connection;
            parameters.RequestId = Interlocked.Increment(ref this.lastRequestId);
            if (connection?.Vendor == null || !connection.Connected)
                return TradingOperationResult.CreateError(parameters.RequestId, "The connection is not connected");
            return connection.Perform(parameters, () => connection.Vendor.ModifyOrder(parameters));
        }

        public TradingOperationResult CancelOrder(Order order) => this.CancelOrder(new CancelOrderRequestParameters { Order = order });

        public TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters)
        {
            parameters.RequestId = Interlocked.Increment(ref this.lastRequestId);
            if (parameters.Order is LocalOrders.LocalOrder localOrder)
            {
                this.LocalOrders.Remove(localOrder);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, localOrder.Id);
            }
            var order = (Order)parameters.Order;
            if (order.Connection.Vendor == null || !order.Connection.Connected)
                return TradingOperationResult.CreateError(parameters.RequestId, "The connection is not connected");
            return order.Connection.Perform(parameters, () => order.Connection.Vendor.CancelOrder(parameters));
        }

        public TradingOperationResult ClosePosition(Position position, double closeQuantity = double.NaN)
        {
            var parameters = new ClosePositionRequestParameters
            {
                Position = position,
                CloseQuantity = double.IsNaN(closeQuantity) ? position.Quantity : closeQuantity,
                RequestId = Interlocked.Increment(ref this.lastRequestId),
            };
            if (position.Connection.Vendor == null || !position.Connection.Connected)
                return TradingOperationResult.CreateError(parameters.RequestId, "The connection is not connected");
            return position.Connection.Perform(parameters, () => position.Connection.Vendor.ClosePosition(parameters));
        }

        internal Symbol FindSymbol(Connection connection, string symbolId)
        {
            lock (this.tradingSync)
                return this.symbols.FirstOrDefault(s => s.Connection == connection && s.Id == symbolId);
        }

        private Account FindAccount(Connection connection, string accountId)
        {
            lock (this.tradingSync)
                return this.accounts.FirstOrDefault(a => a.Connection == connection && a.Id == accountId);
        }

        internal Symbol AddOrUpdateSymbol(Connection connection, MessageSymbol message)
        {
            bool added = false;
            Symbol symbol;
            lock (this.tradingSync)
            {
                symbol = this.symbols.FirstOrDefault(s => s.Connection == connection && s.Id == message.Id);
                if (symbol == null)
                {
                    symbol = new Symbol(connection, message.Id);
                    this.symbols.Add(symbol);
                    added = true;
                }
                symbol.Update(message);
            }
            if (added)
                this.SymbolAdded?.Invoke(symbol);
            return symbol;
        }

        internal void AddOrUpdateAccount(Connection connection, MessageAccount message)
        {
            bool added = false;
            Account account;
            lock (this.tradingSync)
            {
                account = this.accounts.FirstOrDefault(a => a.Connection == connection && a.Id == message.AccountId);
                if (account == null)
                {
                    account = message is MessageCryptoAccount ? new CryptoAccount(connection, message.AccountId) : new Account(connection, message.AccountId);
                    this.accounts.Add(account);
                    added = true;
                }
                account.Update(message);
            }
            if (added)
                this.AccountAdded?.Invoke(account);
        }

        internal void AddOrUpdateOrder(Connection connection, MessageOpenOrder message)
        {
            var symbol = connection.GetSymbol(message.SymbolId);
            var account = this.FindAccount(connection, message.AccountId);
            bool added = false;
            Order order;
            lock (this.tradingSync)
            {
                order = this.orders.FirstOrDefault(o => o.Connection == connection && o.Id == message.OrderId);
                if (order == null)
                {
                    order = new Order(connection, message.OrderId);
                    this.orders.Add(order);
                    added = true;
                }
                order.Update(message, symbol, account);
            }
            if (added)
                this.OrderAdded?.Invoke(order);
        }

        internal void RemoveOrder(Connection connection, string orderId)
        {
            Order order;
            lock (this.tradingSync)
            {
                order = this.orders.FirstOrDefault(o => o.Connection == connection && o.Id == orderId);
                if (order != null)
                    this.orders.Remove(order);
            }
            if (order != null)
                this.OrderRemoved?.Invoke(order);
        }

        internal void AddOrderHistory(Connection connection, MessageOrderHistory message) =>
            this.OrdersHistoryAdded?.Invoke(new OrderHistory(connection, message, connection.GetSymbol(message.SymbolId), this.FindAccount(connection, message.AccountId)));

        internal void AddOrUpdatePosition(Connection connection, MessageOpenPosition message)
        {
            var symbol = connection.GetSymbol(message.SymbolId);
            var account = this.FindAccount(connection, message.AccountId);
            bool added = false;
            Position position;
            lock (this.tradingSync)
            {
                position = this.positions.FirstOrDefault(p => p.Connection == connection && p.Id == message.PositionId);
                if (position == null)
                {
                    position = new Position(connection, message.PositionId);
                    this.positions.Add(position);
                    added = true;
                }
                position.Update(message, symbol, account);
            }
            if (added && symbol != null)
                symbol.NewQuote += this.KeepPositionQuotes;
            if (added)
                this.PositionAdded?.Invoke(position);
        }

        /// <summary>Keeps an open position's symbol subscribed to quotes, which price the position's P/L.</summary>
        private void KeepPositionQuotes(Symbol symbol, Quote quote)
        {
        }

        internal void RemovePosition(Connection connection, string positionId)
        {
            Position position;
            lock (this.tradingSync)
            {
                position = this.positions.FirstOrDefault(p => p.Connection == connection && p.Id == positionId);
                if (position != null)
                    this.positions.Remove(position);
            }
            if (position?.Symbol != null)
                position.Symbol.NewQuote -= this.KeepPositionQuotes;
            if (position != null)
            {
                this.PositionRemoved?.Invoke(position);
                this.AddClosedPosition(position);
            }
        }

        internal void AddTrade(Connection connection, MessageTrade message)
        {
            var trade = new Trade(connection, message, connection.GetSymbol(message.SymbolId), this.FindAccount(connection, message.AccountId));
            lock (this.tradingSync)
                this.trades.Add(trade);
            this.TradeAdded?.Invoke(trade);
        }

        /// <summary>Drops what a connection brought in, when it disconnects.</summary>
        internal void RemoveConnectionObjects(Connection connection)
        {
            lock (this.tradingSync)
            {
                this.accounts.RemoveAll(a => a.Connection == connection);
                this.symbols.RemoveAll(s => s.Connection == connection);
                this.orders.RemoveAll(o => o.Connection == connection);
                this.positions.RemoveAll(p => p.Connection == connection);
                this.trades.RemoveAll(t => t.Connection == connection);
            }
            this.RemoveClosedPositions(connection);
        }
    }
}
