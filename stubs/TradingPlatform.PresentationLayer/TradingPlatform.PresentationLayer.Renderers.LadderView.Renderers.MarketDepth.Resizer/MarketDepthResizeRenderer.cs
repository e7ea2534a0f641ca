// Stand-in for the trading platform's API: the resize handle at the right edge of the market depth control: shown while
// the mouse is over the control, redrawn when it comes in.
using System;
using System.Drawing;
using Platform.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Renderers.Scalper;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Resizer
{
    public class MarketDepthResizeRenderer : ScalperRendererBase
    {
        private readonly Action redraw;
        private readonly MDDataModel model;
        private bool hovered;

        public MarketDepthResizeRenderer(Action redraw, MDDataModel model)
        {
            this.redraw = redraw;
            this.model = model;
        }

        public override void ProcessMouseEnter(EventArgs e)
        {
            this.hovered = true;
            this.redraw?.Invoke();
        }

        public override void Draw(Graphics gr)
        {
            if (this.hovered)
                gr.DrawLine(this.model.SeparatorDefaultPen, this.Rectangle.X + 4, this.Rectangle.Y, this.Rectangle.X + 4, this.Rectangle.Bottom);
        }
    }
}
