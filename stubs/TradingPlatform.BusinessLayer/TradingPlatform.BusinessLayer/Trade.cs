// Stand-in for the trading platform's API: a fill.
using System;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Trade
    {
        internal Trade(Connection connection, MessageTrade message, Symbol symbol, Account account)
        {
            this.Connection = connection;
            this.Id = message.TradeId;
            this.Symbol = symbol;
            this.Account = account;
            this.OrderId = message.OrderId;
            this.Side = message.Side;
            this.Price = message.Price;
            this.Quantity = message.Quantity;
            this.DateTime = message.DateTime;
            this.Fee = message.Fee;
            this.GrossPnl = message.GrossPnl;
            this.NetPnl = message.NetPnl;
            this.CopyDetails(message);
        }

        public Connection Connection { get; }
        public override string ConnectionId => this.Connection.Id;
        public override string Id { get; }
        public Symbol Symbol { get; }
        public override Account Account { get; }
        public string OrderId { get; }
        public Side Side { get; }
        public double Price { get; }
        public double Quantity { get; }
        public DateTime DateTime { get; }
        public PnLItem Fee { get; }
        public PnLItem GrossPnl { get; }
        public PnLItem NetPnl { get; }
    }
}
