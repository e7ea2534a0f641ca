// Stand-in for the trading platform's API: a table column's filter menu that a plug-in asks its window to show (the
// plug-in keeps what is shown), and the plug-in's info under the name the plug-ins use.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public PluginInfo PluginInfo => this.Info;

        /// <summary>The filter menu that is open, or null.</summary>
        public TableFilterMenu ShownFilterMenu { get; private set; }

        protected internal virtual void ShowFilterMenu(TableFilterMenu menu) => this.ShownFilterMenu = menu;
    }
}
