using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A chart button that opens a menu (written from the custom profile's view, its caller): a click on it asks its
    /// items (MenuItemsFactory) and shows them below it in the chart's panel.
    /// </summary>
    internal class ChartMenuButton : ChartToggleButton
    {
        /// <summary>Makes the menu's items.</summary>
        public Func<List<NativeMenuItem>> MenuItemsFactory { get; set; }

        protected override void OnClick(ChartMouseNativeEventArgs args)
        {
            var items = this.MenuItemsFactory?.Invoke();
            if (items == null || args.Window?.Chart?.Owner == null)
                return;
            args.Window.Chart.Owner.ShowContextMenu(new NativeContextMenu(items.ToArray()) { Position = new Point(this.ClientRectangle.X, this.ClientRectangle.Bottom) });
        }
    }
}
