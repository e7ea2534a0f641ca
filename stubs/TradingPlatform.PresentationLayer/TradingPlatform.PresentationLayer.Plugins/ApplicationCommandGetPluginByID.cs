// Stand-in for the trading platform's API: asks the platform for an open plug-in by its id (the callback gets it, or null).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandGetPluginByID : ApplicationCommand
    {
        public string ID { get; set; }

        public IPlugin CallerPlugin { get; set; }

        public Action<IPlugin> CommandCallback { get; set; }
    }
}
