// Stand-in for the trading platform's API: a symbol's loading state and whether two symbol objects are the same symbol.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        /// <summary>A symbol made from its connection's message is fully loaded.</summary>
        public BusinessObjectState State => BusinessObjectState.Fully;

        public bool IsSameAs(Symbol other) => other != null && other.Id == this.Id && other.ConnectionId == this.ConnectionId;
    }
}
