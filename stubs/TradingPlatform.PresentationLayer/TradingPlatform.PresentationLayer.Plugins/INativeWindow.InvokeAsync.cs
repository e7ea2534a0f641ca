// Stand-in for the trading platform's API: work posted to the window's thread whose result nobody waits for.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        void InvokeAsync<T>(Func<T> action);
    }
}
