// Stand-in for the trading platform's API: the browser view's page-loaded event. The stand-in view has its page from the
// moment the window opens, before the plug-in is initialized, so a handler added by the plug-in has no later load to see.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public event Action<NativeBrowser> BrowserLoaded
        {
            add { }
            remove { }
        }
    }
}
