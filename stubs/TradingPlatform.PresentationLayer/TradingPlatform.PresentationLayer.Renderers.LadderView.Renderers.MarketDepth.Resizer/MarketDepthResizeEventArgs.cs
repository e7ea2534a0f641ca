// Stand-in for the trading platform's API: a column of the market depth control asks for a new width.
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Resizer
{
    public class MarketDepthResizeEventArgs
    {
        public MarketDepthResizeEventArgs(MarketDepthColumnBase column, int newWidth)
        {
            this.Column = column;
            this.NewWidth = newWidth;
        }

        public MarketDepthColumnBase Column { get; }
        public int NewWidth { get; }
    }
}
