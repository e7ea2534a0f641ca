/*
 * Pins the horizontal strip to the top-left of the chart. The base renderer computes its width and
 * height, then the position is set 3 pixels inside the client area's top-left corner on both axes.
 */
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using InfoWindowRenderers;
using RendererShared;

namespace InfoWindowSkins
{
    class TopInfoWindowSkin : HorizontalInfoWindowRenderer
    {
        #region Methods

        protected override void CalculateBounds(System.Drawing.Graphics graphics, ChartWindow chart,
            List<InfoItem> items)
        {
            base.CalculateBounds(graphics, chart, items);
            var bounds = Bounds;

            bounds.X = chart.ClientRectangle.Location.X + 3;
            bounds.Y = chart.ClientRectangle.Location.Y + 3;
            Bounds = bounds;
        }

        #endregion

    }
}
