// Stand-in for the trading platform's API: the items that a renderer (a table, a toolbar) offers in its context menu,
// after the platform's own.
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public abstract partial class Renderer
    {
        public List<NativeMenuItem> ContextMenuItems { get; } = new List<NativeMenuItem>();
    }
}
