// Stand-in for the trading platform's API: tells a connection-dependent object when a connection that it depends on
// enters one of the watched states. (The stand-in tells its observers in the order they were made.)
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionStateObserver
    {
        private readonly IConnectionStateDependent dependent;
        private readonly ConnectionState[] states;

        public ConnectionStateObserver(IConnectionStateDependent dependent, ConnectionStateObserverPriority priority, params ConnectionState[] states)
        {
            this.dependent = dependent;
            this.states = states;
            Core.Instance.Connections.ConnectionStateChanged += this.OnConnectionStateChanged;
        }

        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (sender is not Connection connection || !this.states.Contains(e.NewState))
                return;
            string[] ids = this.dependent.GetConnectionStateDependency()?.DependentConnectionsIds;
            if (ids != null && !ids.Contains(connection.Id))
                return;
            this.dependent.OnConnectionStateChanged(connection, e);
        }
    }
}
