// Stand-in for the trading platform's API: the workspace's settings; the host sets the bounds of the active main window.
using System.Drawing;

namespace TradingPlatform.PresentationLayer
{
    public partial class SettingsManager
    {
        public Rectangle ActiveWindowBound { get; set; }
    }
}
