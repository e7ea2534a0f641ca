// Stand-in for the trading platform's API: the chart's spread renderer (042's: the bid, ask and last price lines and
// their markers on the price scale), drawn in its main window after its bars; the quotes of the chart's symbol, which
// it takes (their bid and ask are what the renderer shows) and is redrawn at, with its trades and marks (each handed to
// the chart's alert lines, Chart.AlertLines.cs); and the chart's paint of its main window: its renderers bottom first
// (its foreground pass), handed the chart's symbol and main series, then its price scale beside the window (as wide as
// the prices it shows) with the price markers that they handed it.
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private ChartSpreadRenderer spreadRenderer;

        private Symbol quotedSymbol;

        public ChartSpreadRenderer SpreadRenderer => this.spreadRenderer ??= new ChartSpreadRenderer(this);

        /// <summary>Takes the symbol's quotes, trades and marks (none: null) instead of the former symbol's.</summary>
        private void TakeQuotes(Symbol symbol)
        {
            if (this.quotedSymbol == symbol)
                return;
            if (this.quotedSymbol != null)
            {
                this.quotedSymbol.NewQuote -= this.OnQuote;
                this.quotedSymbol.NewLast -= this.AlertLinesLast;
                this.quotedSymbol.NewMark -= this.AlertLinesMark;
            }
            this.quotedSymbol = symbol;
            if (symbol != null)
            {
                symbol.NewQuote += this.OnQuote;
                symbol.NewLast += this.AlertLinesLast;
                symbol.NewMark += this.AlertLinesMark;
            }
        }

        private void OnQuote(Symbol symbol, Quote quote)
        {
            this.AlertsToolsCache?.ProcessQuote(symbol, quote);
            this.RedrawBuffer();
        }

        public void Paint(Graphics gr)
        {
            var window = this.MainWindow;
            var container = this.windowsContainer;
            var font = Plugins.Resources.Fonts.RobotoRegular;
            var symbol = this.Model.Symbol;
            int scaleWidth = 10 + (int)Math.Ceiling(Math.Max(
                gr.MeasureString(symbol?.FormatPrice(window.MaxPrice, this.Model) ?? string.Empty, font).Width,
                gr.MeasureString(symbol?.FormatPrice(window.MinPrice, this.Model) ?? string.Empty, font).Width));
            var client = window.ClientRectangle;
            window.PriceScaleRenderer.Rectangle = new Rectangle(client.Right, client.Top, scaleWidth, client.Height);
            this.mainPriceRenderer.Series = this.MainCashItemSeries;
            var param = new ChartRendererDrawingAdvancedParams { Symbol = symbol, MainPriceRenderer = this.mainPriceRenderer, TerceraChart = this, EvnorixChart = this };
            param.LayoutInfo.PreferredWidthScales = scaleWidth;
            param.Tag[ChartRendererDrawingAdvancedParamsEnum.CurrentDrawingType] = ChartToolRendererDrawingType.Foreground;
            foreach (var renderer in window.Renderers)
                renderer.Draw(gr, window, container, param);
            window.PriceScaleRenderer.Draw(gr, window, container, param);
        }
    }
}
