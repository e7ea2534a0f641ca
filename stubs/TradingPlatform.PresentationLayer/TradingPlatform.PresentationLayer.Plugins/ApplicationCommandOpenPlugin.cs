// Stand-in for the trading platform's API: asks the platform to open a plug-in by its GetInfo() name.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandOpenPlugin : ApplicationCommand
    {
        public string Name { get; set; }
        public PluginParameters Parameters { get; set; }
        public string Marker { get; set; }
        public object Owner { get; set; }
        public object CreatePluginInitialInfo { get; set; }

        /// <summary>Called with the opened plug-in.</summary>
        public Action<IPlugin> CommandCallback { get; set; }
    }
}
