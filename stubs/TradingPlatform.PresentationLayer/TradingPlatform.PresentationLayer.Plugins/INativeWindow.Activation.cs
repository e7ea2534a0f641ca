// Stand-in for the trading platform's API: a window losing the focus.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        event Action<INativeWindow> DeactivatedNative;
    }
}
