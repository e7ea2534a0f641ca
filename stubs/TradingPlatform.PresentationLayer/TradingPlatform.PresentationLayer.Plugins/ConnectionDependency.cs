// Stand-in for the trading platform's API: whether a plug-in needs connected connections to show anything (and how).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ConnectionDependency
    {
        public static ConnectionDependency NoDependency { get; } = new ConnectionDependency { Behavior = ConnectionDependencyBehavior.NoDependency };

        public static ConnectionDependency TotalDependency { get; } = new ConnectionDependency { Behavior = ConnectionDependencyBehavior.TotalDependency };

        public ConnectionDependencyBehavior Behavior { get; set; }
    }
}
