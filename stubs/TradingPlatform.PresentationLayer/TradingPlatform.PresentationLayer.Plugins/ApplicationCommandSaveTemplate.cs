// Stand-in for the trading platform's API: asks the platform to save panels as a template (raised to the host).
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandSaveTemplate : ApplicationCommand
    {
        public List<IPlugin> Plugins { get; set; }
    }
}
