// Stand-in for the trading platform's API: a plug-in's settings as a settings screen edits them (read from and written
// to the plug-in).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginSettingsMerger : ICustomizable
    {
        public PluginSettingsMerger(IPlugin plugin) => this.Plugin = plugin;

        public IPlugin Plugin { get; }

        public IList<SettingItem> Settings
        {
            get => ((ICustomizable)this.Plugin).Settings;
            set => ((ICustomizable)this.Plugin).Settings = value;
        }
    }
}
