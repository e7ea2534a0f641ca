// Stand-in for the trading platform's API: the menu of the market depth header's corner: one checkable item per column
// (not the separator) that shows or hides it.
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth;

namespace Platform.Renderers.LadderView.Renderers.MarketDepth.Gear
{
    public static class MarketDepthColumnsMenu
    {
        public static NativeContextMenu Create(IEnumerable<MarketDepthColumnBase> columns) => new NativeContextMenu(columns
            .Where(c => !c.IsSeparator)
            .Select(c => new NativeMenuItem
            {
                Text = c.Title,
                IsCheckable = true,
                Checked = c.Visible,
                Action = _ => c.Visible = !c.Visible,
            }).ToArray());
    }
}
