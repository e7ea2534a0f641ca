// Stand-in for the trading platform's API: a trading signal of a connection, as its vendor last sent it.
using System;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class TradingSignal : IUniqueID
    {
        private MessageTradingSignal message;

        internal TradingSignal(Connection connection, MessageTradingSignal message)
        {
            this.Connection = connection;
            this.message = message;
        }

        public Connection Connection { get; }
        public string Id => this.message.Id;
        public string UniqueId => this.Connection?.Id + "_" + this.Id;
        public string Source => this.message.Source;
        public string Ticker => this.message.Ticker;
        public string Root => this.message.Root;
        public Side Side => this.message.Side;
        public string Status => this.message.Status;
        public double Confidence => this.message.Confidence;
        public double Profitability => this.message.Profitability;
        public double EntryPrice => this.message.EntryPrice;
        public double TargetPrice => this.message.TargetPrice;
        public double StopPrice => this.message.StopPrice;
        public OrderTypeBehavior OrderTypeBehavior => this.message.OrderTypeBehavior;
        public DateTime Published => this.message.Published;
        public DateTime Updated => this.message.Updated;
        public DateTime ExpiresAt => this.message.ExpiresAt;
        public string Duration => this.message.Duration;
        public string Details => this.message.Details;
        public string Description => this.message.Description;

        internal void Update(MessageTradingSignal message) => this.message = message;
    }
}
