/*
 * Places an info window beside the last recorded mouse position inside a chart. It flips the
 * window to the left of the cursor, and sometimes above it, when it would cross the right edge,
 * then clamps it to the chart's client area. CalculateDocking writes the result into the caller's
 * rectangle by reference and returns InfoWindowDockingType.None. The placement reads only
 * LastMouseMove and the chart; the other mouse properties are plain storage set by callers.
 */
using System.Drawing;
using RendererShared;
using InfoWindowSkins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace InfoWindowRenderers
{
    class FollowMouseDocking : InfoWindowDockingStrategy
    {
        private Point currentMousePosition;
        public Point CurrentMousePosition
        {
            get => currentMousePosition;
            set => currentMousePosition = value;
        }

        private bool isMouseIn;
        public bool IsMouseIn
        {
            get => isMouseIn;
            set => isMouseIn = value;
        }

        private Point lastMouseMove;
        public Point LastMouseMove
        {
            get => lastMouseMove;
            set => lastMouseMove = value;
        }

        private bool isMouseLeaveChart;
        public bool IsMouseLeaveChart
        {
            get => isMouseLeaveChart;
            set => isMouseLeaveChart = value;
        }

        /// <summary>
        /// Pixel gap between the cursor and the nearest window corner, applied on both axes.
        /// </summary>
        private const int CursorOffset = 15;

        private ChartWindow chartWindow;
        public FollowMouseDocking(ChartWindow chart)
        {
            this.chartWindow = chart;
        }

        /// <summary>
        /// Example: mouse at (400,50), window 200 wide, client right edge 500: 400+15+200 = 615 ≥
        /// 500, so X becomes 400-15-200 = 185 and the window sits to the left of the cursor.
        /// </summary>
        public InfoWindowDockingType CalculateDocking(ref Rectangle bounds, InfoWindowDockingType dockingType, Rectangle containerBounds, 
            Rectangle excludedBounds)
        {
            bounds.Location = new Point(LastMouseMove.X + CursorOffset, LastMouseMove.Y + CursorOffset);

            if (LastMouseMove.X + CursorOffset + bounds.Width >= chartWindow.ClientRectangle.Right)
            {
                bounds.X = LastMouseMove.X - CursorOffset - bounds.Width;

                // The upward flip is only tried when the horizontal flip already happened; a
                // window near the bottom but not the right edge is handled by the bottom clamp
                // below.
                if (LastMouseMove.Y + CursorOffset + bounds.Height + chartWindow.PaddingTop > chartWindow.ClientRectangle.Bottom)
                {
                    bounds.Y = LastMouseMove.Y - CursorOffset - bounds.Height;
                }
            }

            // The bottom limit is the client height plus the chart's top padding, not
            // ClientRectangle.Bottom.
            if (bounds.Bottom > chartWindow.ClientRectangle.Height + chartWindow.PaddingTop)
            {
                bounds.Y = chartWindow.ClientRectangle.Height + chartWindow.PaddingTop - bounds.Height;
            }

            // Runs last so the right edge stays inside the client area; no matching clamp exists
            // for the left or top edge.
            if (bounds.Right > chartWindow.ClientRectangle.Right)
            {
                bounds.X = chartWindow.ClientRectangle.Right - bounds.Width;
            }

            return InfoWindowDockingType.None;
        }
    }
}
