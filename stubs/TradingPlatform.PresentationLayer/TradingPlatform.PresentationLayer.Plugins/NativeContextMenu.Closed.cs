// Stand-in for the trading platform's API: what a context menu runs when it closes.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeContextMenu
    {
        public Action OnClosedCallback { get; set; }
    }
}
