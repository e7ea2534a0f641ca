// Stand-in for the trading platform's API: runs work on a window's thread, now or once the current work is done.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeDispatcher
    {
        void Invoke(Action action);

        void InvokeAsync(Func<bool> action);
    }
}
