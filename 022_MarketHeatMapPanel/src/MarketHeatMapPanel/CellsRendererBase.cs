/*
 * Base renderer that adds a per-instance cell width and height, both plain settable ints with no
 * validation, on top of the scrollable renderer.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace MarketHeatMapPanel
{
    class CellsRendererBase : ScrollableRenderer
    {
        public int CellWidth
        {
            get;
            set;
        }

        public int CellHeight
        {
            get;
            set;
        }

        /// <summary>
        /// The native control goes straight to the base constructor, which runs before the sizes
        /// are assigned.
        /// </summary>
        public CellsRendererBase(IRenderingNativeControl renderingNativeControl) : base(renderingNativeControl)
        {
            // Default cell size is 90 by 90 pixels.
            CellWidth = 90;
            CellHeight = 90;
        }
    }
}
