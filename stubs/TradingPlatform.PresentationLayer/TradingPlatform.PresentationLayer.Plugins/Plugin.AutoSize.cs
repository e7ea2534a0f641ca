// Stand-in for the trading platform's API: sizing a window to its HTML content, then running what the plug-in asks.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected void AutoSizeWindowToHTMLContent(Action afterResize)
        {
            this.AutoSizeWindowToHTMLContent();
            afterResize?.Invoke();
        }
    }
}
