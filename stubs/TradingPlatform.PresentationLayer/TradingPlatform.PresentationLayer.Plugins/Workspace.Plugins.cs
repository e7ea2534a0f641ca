// Stand-in for the trading platform's API: the plug-ins open in a workspace.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Workspace
    {
        public List<IPlugin> Plugins { get; } = new List<IPlugin>();
    }
}
