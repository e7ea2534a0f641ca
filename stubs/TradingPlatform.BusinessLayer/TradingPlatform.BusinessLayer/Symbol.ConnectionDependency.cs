// Stand-in for the trading platform's API: the connections that a symbol's data depends on (its own connection).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public ConnectionDependency GetConnectionStateDependency() => new ConnectionDependency { DependentConnectionsIds = new[] { this.ConnectionId } };
    }
}
