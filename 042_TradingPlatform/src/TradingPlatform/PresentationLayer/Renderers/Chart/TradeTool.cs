using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A trade's mark on the chart (written from the chart trading tools renderer, its only caller): a triangle at the
    /// trade's bar and price (up for a buy, down for a sell), with its billet (quantity at price) while the trades' style
    /// shows billets; the trades of one bar are kept per side in the renderer's two caches so that their billets stack.
    /// A click on a billet toggles the billets (the renderer's handler).
    /// </summary>
    internal class TradeTool : TradingToolViewBase
    {
        private readonly Trade trade;
        private readonly Dictionary<int, List<TradeTool>> buyTools;
        private readonly Dictionary<int, List<TradeTool>> sellTools;
        private readonly TradeToolStyle style;
        private Action billetClicked;
        private Rectangle billet;
        private int barIndex = -1;

        public TradeTool(Trade trade, Dictionary<int, List<TradeTool>> firstTradeToolsCache, Dictionary<int, List<TradeTool>> secondTradeToolsCache, ChartTradingToolsRenderer renderer, TradeToolStyle style)
            : base(trade.Id)
        {
            this.trade = trade;
            this.buyTools = firstTradeToolsCache;
            this.sellTools = secondTradeToolsCache;
            this.style = style;
            this.Price = trade.Price;
        }

        /// <summary>The trade.</summary>
        public Trade Trade => this.trade;

        /// <summary>The trade's bar is on screen (its X and Y are set).</summary>
        public bool IsOnScreen { get; private set; }

        /// <summary>Screen X of the trade's bar.</summary>
        public int ScreenX { get; private set; }

        /// <summary>Screen Y of the trade's price.</summary>
        public int ScreenY { get; private set; }

        protected override string PlateText => $"{this.trade.Symbol?.FormatQuantity(this.trade.Quantity, Chart.DisplayQuantityInLots)} @ {this.trade.Symbol?.FormatPrice(this.trade.Price)}";

        protected override bool IsBuy => this.trade.Side == Side.Buy;

        protected override TradingToolBaseStyle Style => null;

        /// <summary>Sets the handler of a click on the billet.</summary>
        public void SetBilletClickHandler(Action handler) => this.billetClicked = handler;

        public override void UpdateScreenPoints(ChartWindow window, ChartCashItemSeries series)
        {
            var cache = this.IsBuy ? this.buyTools : this.sellTools;
            if (this.barIndex >= 0 && cache.TryGetValue(this.barIndex, out var old))
                old.Remove(this);
            double index = window.PointsConverter.GetBarIndex(this.trade.DateTime.Ticks);
            this.barIndex = (int)Math.Floor(index);
            this.IsOnScreen = this.barIndex >= 0;
            if (!this.IsOnScreen)
                return;
            if (!cache.TryGetValue(this.barIndex, out var list))
                cache[this.barIndex] = list = new List<TradeTool>();
            list.Add(this);
            this.ScreenX = (int)window.PointsConverter.GetScreenX(index);
            this.ScreenY = (int)window.PointsConverter.GetScreenY(this.trade.Price);
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartRendererDrawingAdvancedParams param)
        {
            if (!this.IsOnScreen)
                return;
            var theme = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme;
            using var brush = new SolidBrush(this.IsBuy ? theme.BuyColor : theme.SellColor);
            int dy = this.IsBuy ? 6 : -6;
            gr.FillPolygon(brush, new[] { new Point(this.ScreenX, this.ScreenY), new Point(this.ScreenX - 5, this.ScreenY + dy), new Point(this.ScreenX + 5, this.ScreenY + dy) });
            if (!this.style.ShowTradeBillets || this.Collapsed)
                return;
            var list = (this.IsBuy ? this.buyTools : this.sellTools)[this.barIndex];
            var text = this.PlateText;
            var size = gr.MeasureString(text, tradeFont);
            int row = list.IndexOf(this);
            this.billet = new Rectangle(this.ScreenX + 7, this.ScreenY + (this.IsBuy ? 8 : -24) + (this.IsBuy ? row : -row) * 16, (int)size.Width + 6, 16);
            gr.FillRectangle(brush, this.billet);
            gr.DrawString(text, tradeFont, Brushes.White, this.billet, Utils.StringFormatCenterCenter);
        }

        public override bool IsHit(Point point, ChartWindow window) => this.IsOnScreen && (this.billet.Contains(point) || Math.Abs(point.X - this.ScreenX) <= 5 && Math.Abs(point.Y - this.ScreenY) <= 6);

        public override bool ProcessClick(ChartMouseNativeEventArgs e)
        {
            if (!this.billet.Contains(e.Location))
                return false;
            this.billetClicked?.Invoke();
            return true;
        }
    }
}
