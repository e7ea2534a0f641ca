/*
 * Pins the horizontal strip to the bottom-left of the chart. The size comes from the base
 * renderer, then X is set 2 pixels in from the client's left edge and Y 25 pixels above the
 * client's bottom.
 */
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using InfoWindowRenderers;
using RendererShared;

namespace InfoWindowSkins
{
    class BottomInfoWindowSkin : HorizontalInfoWindowRenderer
    {

        /// <summary>
        /// The distance from the client bottom to the top of the strip; the strip height does not
        /// change it.
        /// </summary>
        private const int BottomSpace = 25;

        #region Methods

        protected override void CalculateBounds(System.Drawing.Graphics graphics, ChartWindow chart,
            List<InfoItem> items)
        {
            base.CalculateBounds(graphics, chart, items);
            var bounds = Bounds;

            bounds.X = chart.ClientRectangle.Location.X + 2;
            bounds.Y =  chart.ClientRectangle.Bottom - BottomSpace;
            Bounds = bounds;
        }

        #endregion
    }
}
