// Stand-in for the trading platform's API: a window's focus, the mouse over it, showing it, and the user moving it.
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        bool FocusedNative { get; }

        NativeMouse Mouse { get; }

        event Action<INativeWindow> EndMovingWindow;

        void StartMoving(Point offset);

        void Show(INativeWindow owner, bool activate);
    }
}
