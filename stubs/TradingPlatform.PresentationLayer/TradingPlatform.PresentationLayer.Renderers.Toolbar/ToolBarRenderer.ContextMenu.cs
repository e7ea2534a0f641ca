// Stand-in for the trading platform's API: the toolbar's context menu, handed to its plug-in when the user right-clicks it.
using System;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRenderer
    {
        public event Action<NativeContextMenu> ContextMenuReady;

        /// <summary>The user right-clicks the toolbar.</summary>
        public void RightClick() => this.ContextMenuReady?.Invoke(new NativeContextMenu());
    }
}
