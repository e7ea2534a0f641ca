// Stand-in for the trading platform's API: raised when a plug-in is about to be disposed (its window closes).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin
    {
        event Action<Plugin> BeforeDispose;
    }
}
