// Stand-in for the trading platform's API: the native window that a plug-in lives in.
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        string Title { get; set; }
        NativeBrowser Browser { get; }
        ClipboardManager ClipboardManager { get; }
        Size Size { get; set; }
        Point Position { get; set; }
        Rectangle Bounds { get; set; }
        bool IsVisibleNative { get; }

        IRenderingNativeControl CreateRenderingControl(string id);

        void Invoke(Action action);
        void InvokeAsync(Action action);
        void Close(PluginClosingContext context = default);
    }
}
