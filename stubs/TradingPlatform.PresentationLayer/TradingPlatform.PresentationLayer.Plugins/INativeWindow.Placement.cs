// Stand-in for the trading platform's API: a window's state (minimized...) and its moves.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        NativeWindowState WindowState { get; set; }

        event Action<INativeWindow> LocationChangedNative;
    }
}
