// Stand-in for the trading platform's API: a window about to hide (a handler may cancel it).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        event Action<NativeCancelEventArgs> HidingNative;
    }
}
