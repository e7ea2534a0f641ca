// Stand-in for the trading platform's API: a window about to hide (a handler may cancel it), and hiding it at once.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        event Action<NativeCancelEventArgs> HidingNative;

        void Hide();
    }
}
