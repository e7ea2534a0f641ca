/*
 * Lays out and paints a scalper chart container. LayoutWindows puts the scroller, the zoom control
 * and a numeric horizontal scale along the bottom edge, then gives the windows the height that
 * remains above a 45-pixel strip. Draw paints the left padding of each non-main window's header
 * and a bottom border line after the base drawing.
 */
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Container
{
    internal sealed class ScalperContainer : SeriesChartWindowContainer
    {
        public ChartNumberHorizontalScaleRenderer numberHorizontalScaleRenderer;

        public override void LayoutWindows()
        {
            // Layout does nothing until the public numberHorizontalScaleRenderer field has been
            // assigned from outside.
            if (this.numberHorizontalScaleRenderer == null)
            {
                return;
            }

            var paddingLeft = this.mainWindow.PaddingLeft;

            const int wheelElementsHeight = 45;

            // The scroller is a 20-pixel strip at the very bottom, one pixel wider than the
            // container. The zoom control fills the main window's left padding over the bottom 45
            // pixels. With Height 400 the scroller sits at Y 380 and the zoom control at Y 355.
            this.scrollerRenderer.Rectangle.X     = 0;
            this.scrollerRenderer.Rectangle.Width = this.Rectangle.Width + 1;
            this.scrollerRenderer.Rectangle.Y     = this.Rectangle.Height - 20;
            this.scrollerRenderer.Rectangle.Height = 20;

            this.zoomRenderer.Rectangle.X = 1;
            this.zoomRenderer.Rectangle.Y = this.Rectangle.Height - wheelElementsHeight;

            this.zoomRenderer.Rectangle.Width = paddingLeft;
            this.zoomRenderer.Rectangle.Height = wheelElementsHeight;

            this.zoomRenderer.Visible = true;

            var numberScaleRect = this.numberHorizontalScaleRenderer.Rectangle;

            var scaleHeight = 20;

            numberScaleRect.X = this.mainWindow.PaddingLeft + 1;

            // With Height 400 and a visible scroller, the scale goes to Y = 400 - 10 - 20 - 2 =
            // 368; otherwise it goes to Y 380. Its height is 22 in both cases, and it starts just
            // right of the padding column.
            if (this.scrollerRenderer.Visible && this.scrollerRenderer.AdditionalVisability)
            {
                numberScaleRect.Y = this.Rectangle.Height - this.scrollerRenderer.Rectangle.Height / 2 - scaleHeight - 2;
            }
            else
            {
                numberScaleRect.Y = this.Rectangle.Height - scaleHeight;
            }

            numberScaleRect.Height = scaleHeight + 2;

            numberScaleRect.Width = this.Rectangle.Width - this.mainWindow.PaddingLeft - 1;

            this.numberHorizontalScaleRenderer.Rectangle = numberScaleRect;

            // With Height 400, the windows share the 355 pixels above the bottom strip.
            var heightWithouScrollerZoom = this.Rectangle.Height - wheelElementsHeight;

            this.ResizeWindows(heightWithouScrollerZoom);
        }

        public override void Draw(Graphics gr, object advParams = null)
        {
            base.Draw(gr, advParams);

            // Each window has its own try, so an exception is logged and the remaining windows
            // still paint.
            for (var i = 0; i < this.Windows.Count; i++)
            {
                try
                {
                    this.Windows[i].GetWindowHeaderRectangle(out _, out _, out var r3);

                    r3.X = 0;
                    r3.Width = this.Windows[i].PaddingLeft;

                    if (!this.Windows[i].IsMainWindow)
                    {
                        gr.FillRectangle(this.splitterBrush, r3);
                    }
                }
                catch (System.Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
            }

            // A one-pixel line in the splitter colour runs along the bottom edge.
            gr.DrawLine(new Pen(splitterBrush.Color), 0, Rectangle.Height - 1, Rectangle.Width - 1, Rectangle.Height - 1);
        }
    }
}
