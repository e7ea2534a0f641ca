// Stand-in for the trading platform's API: a context menu that the platform is about to show (its items).
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeContextMenu
    {
        public List<NativeMenuItem> Items { get; } = new List<NativeMenuItem>();
    }
}
