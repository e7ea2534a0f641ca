// Stand-in for the trading platform's API: the plug-in that hosts a table (a panel embedded in another).
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public IPlugin OwnerPlugin { get; set; }
    }
}
