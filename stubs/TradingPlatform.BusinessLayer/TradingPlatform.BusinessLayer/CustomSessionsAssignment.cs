// Stand-in for the trading platform's API: a custom sessions template assigned to a connection, an exchange or a
// symbol (an empty id stands for all); two assignments are equal when they assign the same template to the same things.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomSessionsAssignment : IUniqueID
    {
        public CustomSessionsAssignment(string customSessionsContainerId, string connectionId, string exchangeId, string symbolId)
        {
            this.UniqueId = System.Guid.NewGuid().ToString("N");
            this.CustomSessionsContainerId = customSessionsContainerId;
            this.ConnectionId = connectionId;
            this.ExchangeId = exchangeId;
            this.SymbolId = symbolId;
            this.IsActive = true;
        }

        /// <summary>A copy (a new assignment: its own unique id).</summary>
        public CustomSessionsAssignment(CustomSessionsAssignment other)
            : this(other.CustomSessionsContainerId, other.ConnectionId, other.ExchangeId, other.SymbolId) => this.IsActive = other.IsActive;

        public string UniqueId { get; internal set; }
        public string CustomSessionsContainerId { get; }
        public string ConnectionId { get; }
        public string ExchangeId { get; }
        public string SymbolId { get; }
        public bool IsActive { get; set; }

        public Connection Connection => this.ConnectionId == null ? null : Core.Instance.Connections[this.ConnectionId];
        public Exchange Exchange => this.Connection?.Exchanges.FirstOrDefault(e => e.Id == this.ExchangeId);
        public Symbol Symbol => this.SymbolId == null ? null : this.Connection?.GetSymbol(this.SymbolId);
        public CustomSessionsContainer SessionsContainer => Core.Instance.CustomSessions.FirstOrDefault(c => c.Id == this.CustomSessionsContainerId);

        public override bool Equals(object obj) => obj is CustomSessionsAssignment other && other.CustomSessionsContainerId == this.CustomSessionsContainerId
            && other.ConnectionId == this.ConnectionId && other.ExchangeId == this.ExchangeId && other.SymbolId == this.SymbolId;

        public override int GetHashCode() => System.HashCode.Combine(this.CustomSessionsContainerId, this.ConnectionId, this.ExchangeId, this.SymbolId);
    }
}
