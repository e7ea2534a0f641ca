// Stand-in for the trading platform's API: the platform tells a plug-in that a connection's state changed; a plug-in
// that depends on the connections shows its data again. (The stand-in window doesn't forward the changes: the panels'
// Populate isn't meant to run again on each change here.)
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual void OnConnectionStateChanged(Connection connection, ConnectionStateChangedEventArgs e)
        {
            if (this.GetConnectionStateDependency() == ConnectionDependency.TotalDependency)
                this.Window?.Invoke(() => this.Populate(this.Parameters));
        }
    }
}
