// Stand-in for the trading platform's API: posting work of any result to a dispatcher.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeDispatcher
    {
        void InvokeAsync<T>(Func<T> action);
    }
}
