// Stand-in for the trading platform's API: the DOM surface's heat map: each shown snapshot a column (the newest at the
// right edge, one bar wide), each of its book's levels a cell at its price, bids in the buy colour and asks in the sell
// colour, as opaque as its size's share of the largest size shown (of all levels, or of the levels at its price, as the
// settings' colouring says; none: not drawn), raised by the settings' contrast.
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public class DomSurfaceRenderer : ChartBaseRenderer
    {
        private readonly Chart chart;
        private Color bidColor;
        private Color askColor;

        public DomSurfaceRenderer(Chart chart) => this.chart = chart;

        public DomSurfaceSettings OrderFlowRendererSettings { get; set; } = new DomSurfaceSettings();

        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);
            this.bidColor = Application.Instance.Themes.SelectedTheme.BuyColor;
            this.askColor = Application.Instance.Themes.SelectedTheme.SellColor;
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            var mode = this.OrderFlowRendererSettings.Level2ColoringMode;
            var screenData = this.chart.MainCashItemSeries?.ChartScreenData;
            if (!this.Visible || mode == TradesOrderFlowLevel2ColoringMode.None || screenData == null || screenData.Count == 0)
                return;
            double total = 0;
            var byPrice = new Dictionary<double, double>();
            foreach (var data in screenData)
                if (data.HistoryItem is DomSurfaceHistoryItem item)
                    foreach (var level in Levels(item))
                    {
                        total = Math.Max(total, level.Size);
                        byPrice[level.Price] = Math.Max(byPrice.GetValueOrDefault(level.Price), level.Size);
                    }
            if (total <= 0)
                return;
            double tick = this.chart.Model.Symbol?.TickSize ?? 0;
            int height = Math.Max(1, (int)Math.Round(Math.Abs(window.PointsConverter.GetScreenY(0) - window.PointsConverter.GetScreenY(tick))));
            int barSize = Math.Max(1, (int)window.XScale);
            double contrast = 0.5 + this.OrderFlowRendererSettings.DomLevelsContrast / 100.0;
            int x = window.ClientRectangle.Right - barSize;
            for (int i = screenData.Count - 1; i >= 0; i--, x -= barSize)
            {
                if (screenData[i].HistoryItem is not DomSurfaceHistoryItem item)
                    continue;
                foreach (var level in Levels(item))
                {
                    double max = mode == TradesOrderFlowLevel2ColoringMode.ByPriceLevelVolume ? byPrice[level.Price] : total;
                    int alpha = (int)Math.Clamp(255 * Math.Min(1, level.Size / max * contrast), 0, 255);
                    using var brush = new SolidBrush(Color.FromArgb(alpha, Array.IndexOf(item.Bids, level) >= 0 ? this.bidColor : this.askColor));
                    int y = (int)Math.Round(window.PointsConverter.GetScreenY(level.Price)) - height / 2;
                    gr.FillRectangle(brush, x, y, barSize, height);
                }
            }
        }

        private static IEnumerable<Level2Item> Levels(DomSurfaceHistoryItem item)
        {
            foreach (var bid in item.Bids)
                yield return bid;
            foreach (var ask in item.Asks)
                yield return ask;
        }
    }
}
