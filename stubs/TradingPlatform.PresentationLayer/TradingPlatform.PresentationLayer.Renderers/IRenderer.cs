// Stand-in for the trading platform's API: a renderer that a panel talks to: its context menu to show, and a change of
// the theme.
using System;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public interface IRenderer
    {
        event Action<NativeContextMenu> ContextMenuReady;

        void OnThemeChanged();
    }
}
