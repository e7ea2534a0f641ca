// Stand-in for the trading platform's API: the order book drawn beside the DOM surface: 042's MarketDepthDataProvider's
// levels of the chart's symbol, each a bar as long as its size's share of the largest, at its price's height, bids in
// the buy colour and asks in the sell colour.
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public class DomSurfaceMarketDepthDataRenderer : ChartBaseRenderer
    {
        private readonly DomSurfaceChart chart;

        public DomSurfaceMarketDepthDataRenderer(DomSurfaceChart chart)
        {
            this.chart = chart;
            this.Provider.Initialize();
        }

        public MarketDepthDataProvider Provider { get; } = new MarketDepthDataProvider { Level2Count = 10 };

        public int PreferredWidth { get; set; } = 150;

        public Rectangle Rectangle { get; set; }

        public Symbol Symbol
        {
            get => this.Provider.CurrentSymbol;
            set
            {
                this.Provider.CurrentSymbol = value;
                this.Provider.IsActive = value != null;
            }
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            if (!this.Visible || this.Symbol == null || this.Rectangle.Width <= 0)
                return;
            this.Provider.Populate(this.Provider.Level2Count);
            var theme = Application.Instance.Themes.SelectedTheme;
            using var bid = new SolidBrush(theme.BuyColor);
            using var ask = new SolidBrush(theme.SellColor);
            double max = Math.Max(this.Provider.MaxAskBidSize, double.Epsilon);
            int rowHeight = Math.Max(1, (int)Math.Round(window.PointsConverter.GetScreenY(0) - window.PointsConverter.GetScreenY(this.Symbol.TickSize)));
            foreach (var level in this.Provider.DataContainers)
            {
                if (double.IsNaN(level.Price))
                    continue;
                int width = (int)(this.Rectangle.Width * level.Size / max);
                int y = (int)Math.Round(window.PointsConverter.GetScreenY(level.Price)) - rowHeight / 2;
                gr.FillRectangle(level.PriceType == PriceType.Bid ? bid : ask, this.Rectangle.Left, y, Math.Max(1, width), rowHeight);
            }
        }
    }
}
