// Stand-in for the trading platform's API: which connections a plug-in or a connection-dependent object depends on.
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionDependency
    {
        public static readonly ConnectionDependency NoDependency = new ConnectionDependency();
        public static readonly ConnectionDependency TotalDependency = new ConnectionDependency();

        public ConnectionDependencyBehavior Behavior { get; set; }

        /// <summary>The ids of the connections depended on (null: all).</summary>
        public string[] DependentConnectionsIds { get; set; }
    }
}
