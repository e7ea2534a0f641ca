// Stand-in for the trading platform's API: posting work with a result to the window's UI thread.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeDispatcher
    {
        void InvokeAsync<T>(Func<T> action);
    }
}
