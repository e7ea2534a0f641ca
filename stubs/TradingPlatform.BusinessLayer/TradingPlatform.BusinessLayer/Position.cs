// Stand-in for the trading platform's API: an open position.
using System;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Position
    {
        private Account account;

        internal Position(Connection connection, string id)
        {
            this.Connection = connection;
            this.Id = id;
        }

        public Connection Connection { get; }
        public override string ConnectionId => this.Connection.Id;
        public override string Id { get; }
        public Symbol Symbol { get; private set; }
        public override Account Account => this.account;
        public Side Side { get; private set; }
        public double Quantity { get; private set; }
        public double OpenPrice { get; private set; }
        public DateTime OpenTime { get; private set; }

        /// <summary>The vendor's PnL of this position at the symbol's current quote.</summary>
        public PnL PnL => this.Connection.Vendor.CalculatePnL(new PnLRequestParameters
        {
            PositionId = this.Id, Symbol = this.Symbol, Side = this.Side, OpenPrice = this.OpenPrice, Quantity = this.Quantity,
        });

        public PnLItem GrossPnL => this.PnL?.GrossPnL;
        public PnLItem NetPnL { get { var pnl = this.PnL; return pnl?.NetPnL ?? pnl?.GrossPnL; } }

        internal void Update(MessageOpenPosition message, Symbol symbol, Account account)
        {
            this.Symbol = symbol;
            this.account = account;
            this.Side = message.Side;
            this.Quantity = message.Quantity;
            this.OpenPrice = message.OpenPrice;
            this.OpenTime = message.OpenTime;
            this.OnUpdated();
        }

        public TradingOperationResult Close(double closeQuantity = double.NaN) => Core.Instance.ClosePosition(this, closeQuantity);
    }
}
