// Stand-in for the trading platform's API: a window's state, and its moves (the stand-in's windows are not moved by a
// user, so none is reported).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeWindowState WindowState { get; set; }

        public event Action<INativeWindow> LocationChangedNative;
    }
}
