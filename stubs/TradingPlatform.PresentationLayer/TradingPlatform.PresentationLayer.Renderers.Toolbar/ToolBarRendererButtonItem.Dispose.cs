// Stand-in for the trading platform's API: a toolbar button let go of: it leaves its toolbar.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem : IDisposable
    {
        public void Dispose() => this.parentToolbar?.RemoveItem(this);
    }
}
