// Stand-in for the trading platform's API: what a container window reads of the plug-ins it holds.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin
    {
        string ID { get; }

        IPlugin ParentPlugin { get; }

        bool FullScreenMode { get; }

        void OnKeyDown(NativeKeyEventArgs ev);

        bool Close(Action onSuccess, PluginClosingContext context = PluginClosingContext.Default);
    }
}
