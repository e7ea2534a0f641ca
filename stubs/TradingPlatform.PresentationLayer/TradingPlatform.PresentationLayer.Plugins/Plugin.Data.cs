// Stand-in for the trading platform's API: what a plug-in tells the platform about its data: the filter that its caller
// sets, whether it needs connections, whether it runs trading logic that closing it would stop, and its window's id.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        /// <summary>The platform lets every object through until a caller sets a filter.</summary>
        public PluginDataObjectFilterHandler DataObjectFilter { get; set; } = _ => true;

        public string ID { get; } = System.Guid.NewGuid().ToString("N");

        public virtual ConnectionDependency GetConnectionStateDependency() => ConnectionDependency.NoDependency;

        public virtual bool ContainsActiveAlgoLogic() => false;
    }
}
