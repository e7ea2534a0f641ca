// Stand-in for the trading platform's API: the DOM surface's trades: at each shown snapshot with a trade of at least the
// smallest size shown, a circle at the trade's price as wide as its size's share of the largest trade shown (or of the
// size the settings give) times the largest marker, as opaque as the settings say.
using System;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public class DomSurfaceTradesRenderer : ChartBaseRenderer
    {
        private readonly DomSurfaceChart chart;
        private Color color;

        public DomSurfaceTradesRenderer(DomSurfaceChart chart) => this.chart = chart;

        public DomSurfaceSettings TradesOrderFlowRendererSettings { get; } = new DomSurfaceSettings();

        /// <summary>The surface whose trades are drawn.</summary>
        public DomSurfaceHistoricalData HistoricalData { get; set; }

        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);
            this.color = Application.Instance.Themes.SelectedTheme.WarningColor;
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            var settings = this.TradesOrderFlowRendererSettings;
            var trades = this.chart.MainCashItemSeries?.ChartScreenData?
                .Select((d, i) => (Index: i, Item: d.HistoryItem as DomSurfaceHistoryItem))
                .Where(t => t.Item != null && !double.IsNaN(t.Item.Last) && t.Item.LastSize > 0 && t.Item.LastSize >= settings.MinimalTradeSize)
                .ToList();
            if (!this.Visible || this.HistoricalData == null || trades == null || trades.Count == 0)
                return;
            int count = this.chart.MainCashItemSeries.ChartScreenData.Count;
            double max = settings.TradesSizeMode == TradesOrderFlowTradesSizeMode.Custom ? settings.CustomTradeSize : trades.Max(t => t.Item.LastSize);
            int barSize = Math.Max(1, (int)window.XScale);
            using var brush = new SolidBrush(Color.FromArgb((int)Math.Clamp(settings.TradeMarkerOpacity * 255 / 100.0, 0, 255), this.color));
            foreach (var (index, item) in trades)
            {
                float size = (float)Math.Max(2, settings.TradeMarkerSize * Math.Min(1, item.LastSize / max));
                float x = window.ClientRectangle.Right - barSize * (count - index) + barSize / 2f;
                float y = (float)window.PointsConverter.GetScreenY(item.Last);
                gr.FillEllipse(brush, x - size / 2, y - size / 2, size, size);
            }
        }
    }
}
