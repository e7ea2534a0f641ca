/*
 * Reserves a strip on the right of the container for the market depth renderer when it is visible,
 * lays out the chart windows in the remaining width, then puts the full width back and places the
 * depth renderer in the strip. The constructor gives the time scale renderer an empty list of
 * external separator-line drawings.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    /// <summary>
    /// Chart window container. Renders all chart windows.
    /// </summary>
    public class DomSurfaceChartWindowsContainer : ChartWindowsContainer
    {
        /// <summary>
        /// Initializes a new <see cref="DomSurfaceChartWindowsContainer"/> instance.
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="newTimeScaleRenderer"></param>
        public DomSurfaceChartWindowsContainer(Chart chart, ChartTimeScaleRenderer newTimeScaleRenderer)
            : base(chart, newTimeScaleRenderer)
        {
            if (Renderers.FirstOrDefault(a => a is ChartTimeScaleRenderer) is ChartTimeScaleRenderer r)
                r.ExternalDrawingsForSeparatorLines = new List<TimeScaleRendererExternalDrawingForSeparatorLineItem>();
        }

        /// <summary>
        /// Market Depth Data rendered.
        /// </summary>
        public DomSurfaceMarketDepthDataRenderer MarketDepthDataRenderer { get; set; }

        /// <summary>
        /// Layouts all windows.
        /// </summary>
        public override void LayoutWindows()
        {
            var mddRenderer = MarketDepthDataRenderer;
            if (mddRenderer is { Visible: true })
            {
                var preferredWidth = MarketDepthDataRenderer.PreferredWidth;
                // The strip is capped at 80% of the width, so the chart windows keep at least a
                // fifth. For example, a width of 1000 and a preferred width of 900 give a strip of
                // 800.
                if (preferredWidth > Rectangle.Width * 0.8)
                    preferredWidth = (int)(Rectangle.Width * 0.8);

                // Shrinking the width before the base layout makes it use only the left part.
                // Restoring it afterwards leaves Rectangle at its full size for later use.
                Rectangle.Width -= preferredWidth;
                base.LayoutWindows();
                Rectangle.Width += preferredWidth;

                // With a width of 1000 and a strip of 800, the depth renderer starts at X = 200
                // and covers the rest of the height and width.
                MarketDepthDataRenderer.Rectangle = new Rectangle(Rectangle.Width - preferredWidth, Rectangle.Top, preferredWidth, Rectangle.Height);
            }
            else
            {
                base.LayoutWindows();
            }
        }
    }
}
