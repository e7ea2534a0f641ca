// Stand-in for the trading platform's API: what a plug-in asks its window to show: its settings screen at a group, a table
// column's filter menu (the window keeps what is shown), and the plug-in's info under the name the plug-ins use.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public PluginInfo PluginInfo => this.Info;

        /// <summary>The settings group that the settings screen was last opened at, or null.</summary>
        public string ShownSettingsGroup { get; private set; }

        /// <summary>The filter menu that is open, or null.</summary>
        public TableFilterMenu ShownFilterMenu { get; private set; }

        public void ShowPanelSettings(string groupName, string itemName = null) => this.ShownSettingsGroup = groupName;

        protected internal virtual void ShowFilterMenu(TableFilterMenu menu) => this.ShownFilterMenu = menu;
    }
}
