// Stand-in for the trading platform's API: where the platform places a plug-in's window when it opens it.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class CreatePluginInitialInfo
    {
        public Rectangle Bounds { get; set; }
    }
}
