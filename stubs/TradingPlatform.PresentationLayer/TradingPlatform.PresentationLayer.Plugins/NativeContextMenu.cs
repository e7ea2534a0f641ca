// Stand-in for the trading platform's API: a native context menu.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeContextMenu
    {
        public List<NativeMenuItem> Items { get; set; } = new List<NativeMenuItem>();
    }
}
