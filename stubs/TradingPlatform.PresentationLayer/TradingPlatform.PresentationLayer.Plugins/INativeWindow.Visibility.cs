// Stand-in for the trading platform's API: a window's visibility change.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        event Action<INativeWindow> VisibleChangedNative;
    }
}
