// Stand-in for the trading platform's API: what an order request carries (place or modify).
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderRequestParameters : TradingRequestParameters
    {
        private string symbolId;
        private string accountId;

        public Symbol Symbol { get; set; }
        public Account Account { get; set; }
        public string SymbolId { get => this.Symbol?.Id ?? this.symbolId; set => this.symbolId = value; }
        public string AccountId { get => this.Account?.Id ?? this.accountId; set => this.accountId = value; }
        public Side Side { get; set; }
        public double Quantity { get; set; }
        public string OrderTypeId { get; set; }
        public double Price { get; set; } = double.NaN;
        public double TriggerPrice { get; set; } = double.NaN;
        public double TrailOffset { get; set; } = double.NaN;
        public TimeInForce TimeInForce { get; set; } = TimeInForce.GTC;
        public string Comment { get; set; }

        /// <summary>The order type that the symbol's connection allows under OrderTypeId.</summary>
        public OrderType OrderType => this.Symbol?.Connection?.OrderTypes.FirstOrDefault(t => t.Id == this.OrderTypeId);

        public virtual object Clone() => this.MemberwiseClone();
    }
}
