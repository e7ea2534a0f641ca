// Stand-in for the trading platform's API: what the platform and services see of a plug-in.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin
    {
        string Name { get; }
        PluginState PluginState { get; }
        event EventHandler<PluginEventArgs> StateChanged;
    }
}
