// Stand-in for the trading platform's API: a connection's state changed (the window tells its plug-in): a plug-in that
// depends on the connections shows its data again.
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
