// Stand-in for the trading platform's API: the infos of the plug-ins that the platform knows, as its menus list them (the
// templates saved from a settings screen are listed in that screen's footer menu, not here).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public IList<IPluginInfoBase> PluginsAndTemplates => this.plugins.Values
            .Select(t => t.GetMethod("GetInfo", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, System.Type.EmptyTypes)?.Invoke(null, null))
            .OfType<IPluginInfoBase>().ToList();
    }
}
