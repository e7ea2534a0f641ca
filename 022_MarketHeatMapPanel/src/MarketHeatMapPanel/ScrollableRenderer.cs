/*
 * Adds a vertical scroll bar, plus wheel and drag scrolling, to the heat-map renderer. The
 * protected fields scrollOffset, maxScrollOffset and contentHeight are shared with subclasses: a
 * subclass sets contentHeight and shifts its cells up by scrollOffset, while Draw here turns
 * contentHeight into maxScrollOffset and caps scrollOffset. Mouse handlers change scrollOffset
 * through ScrollBy, which then calls BGisDirty. The bar appears only in horizontal placement,
 * while the pointer is over the control, and when the content is taller than the bounds.
 */
using System;
using System.Drawing;

using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace MarketHeatMapPanel
{
    class ScrollableRenderer : HeatMapRendererBase
    {
        Color scrollColor;

        protected SolidBrush scrollBrush;

        protected SolidBrush activeScrollBrush;

        protected int scrollOffset;

        protected int maxScrollOffset;

        protected bool isMouseOver;

        protected int contentHeight;

        Rectangle scrollBarRectangle;

        bool isScrollDragging;

        bool isScrollBarHovered;

        Point lastMousePosition;

        public Color ScrollColor
        {
            get => scrollColor;
            set
            {
                scrollColor = value;
                // The idle bar uses alpha 76 of 255, about 30% opacity; hover and drag use the
                // full color.
                scrollBrush = new SolidBrush(Color.FromArgb(76, value));
                activeScrollBrush = new SolidBrush(value);
            }
        }
        public ScrollableRenderer(IRenderingNativeControl renderingNativeControl) : base(renderingNativeControl)
        {
        }

        #region Mouse 구현
        protected override void ProcessMouseWheel(NativeMouseEventArgs e)
        {
            base.ProcessMouseWheel(e);
            // The wheel delta is divided by 10, so a standard notch of 120 becomes 12 pixels of
            // bar movement before ScrollBy scales it.
            ScrollBy(e.Delta / 10);
        }

        /// <summary>
        /// A negative offset scrolls down and a positive one scrolls up. The offset is measured in
        /// scroll-bar pixels and scaled by content height over bounds height. With Bounds.Height
        /// 200 and maxScrollOffset 600, an offset of -12 moves 800 * 12 / 200 = 48 content pixels.
        /// Only the lower bound is clamped here; Draw caps the upper bound.
        /// </summary>
        void ScrollBy(int offset)
        {
            if (maxScrollOffset == 0)
                return;

            var adoptiongOffset = (maxScrollOffset + Bounds.Height) * Math.Abs(offset) / Bounds.Height;

            if (offset < 0 && scrollOffset < maxScrollOffset)
                scrollOffset += adoptiongOffset;
            else if (offset > 0 && scrollOffset > 0)
                scrollOffset -= adoptiongOffset;

            if (scrollOffset < 0)
                scrollOffset = 0;

            BGisDirty();
        }

        protected override void ProcessMouseMove(NativeMouseEventArgs e)
        {
            isMouseOver = true;
            isScrollBarHovered = scrollBarRectangle.Contains(e.Location);

            if (isScrollDragging)
            {
                // Dragging downward gives a negative offset, which scrolls down like the wheel.
                // Updating lastMousePosition afterwards means each move applies only the new
                // distance.
                var offset = lastMousePosition.Y - e.Y;

                ScrollBy(offset);

                lastMousePosition.Y = e.Y;
            }

            base.ProcessMouseMove(e);
        }

        protected override void ProcessMouseLeave(NativeMouseEventArgs obj)
        {
            base.ProcessMouseLeave(obj);
            isMouseOver = false;
            isScrollDragging = false;
        }

        /// <summary>
        /// A press on the bar starts a drag and captures the mouse, so moves outside the control
        /// still arrive. The press is not passed to base.
        /// </summary>
        protected override void ProcessMouseDown(NativeMouseEventArgs e)
        {
            if (isScrollBarHovered)
            {
                isScrollDragging = true;
                NativeControl.CaptureMouse();
                lastMousePosition = e.Location;
                return;
            }
            base.ProcessMouseDown(e);
        }

        /// <summary>
        /// Any release ends dragging and releases capture, whether or not a drag was started.
        /// </summary>
        protected override void ProcessMouseUp(NativeMouseEventArgs e)
        {
            base.ProcessMouseUp(e);
            NativeControl.ReleaseMouseCapture();
            isScrollDragging = false;
        }
        #endregion

        protected override void Draw(Graphics gr)
        {
            if (PlacingType == ToolBarRendererPlacingType.Horisontal && Items.Any())
            {
                // maxScrollOffset is refreshed on every frame, so content that shrinks pulls
                // scrollOffset back within range here.
                maxScrollOffset = contentHeight - Bounds.Height;
                if (maxScrollOffset < 0)
                    maxScrollOffset = 0;

                if (scrollOffset >= maxScrollOffset)
                    scrollOffset = maxScrollOffset;

                if (maxScrollOffset > 0 && isMouseOver)
                {
                    scrollBarRectangle.X = Bounds.Right - 8;
                    scrollBarRectangle.Width = 4;
                    // Bar height and position scale bounds height by content height. With height
                    // 200, maxScrollOffset 600 and scrollOffset 300, the bar is 200 * 200 / 800 =
                    // 50 tall at Y 300 * 200 / 800 = 75.
                    scrollBarRectangle.Height = Bounds.Height * Bounds.Height / (maxScrollOffset + Bounds.Height);
                    scrollBarRectangle.Y = scrollOffset * Bounds.Height / (maxScrollOffset + Bounds.Height);

                    var brush = isScrollBarHovered || isScrollDragging ? activeScrollBrush : scrollBrush;

                    gr.FillRectangle(brush, scrollBarRectangle);
                }
            }
            base.Draw(gr);
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            // Each theme change resets the color to gray, and the ScrollColor setter rebuilds both
            // brushes.
            ScrollColor = Color.Gray;
        }


    }
}
