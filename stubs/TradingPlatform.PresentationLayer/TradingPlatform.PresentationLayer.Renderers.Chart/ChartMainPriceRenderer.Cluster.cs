// Stand-in for the trading platform's API: the main series' renderer draws the chart's clusters when they are shown, one
// column per shown bar (the newest at the window's right edge, as the window maps bars to pixels), with the bars' lines in
// the theme's buy, sell and text colours; it draws no bars of its own here.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMainPriceRenderer
    {
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            var chart = window.Chart;
            var clusters = chart?.VolumeAnalysisRenderersSet.ClusterChartRenderer;
            if (clusters == null || !clusters.Visible || chart.MainCashItemSeries == null || window.XScale <= 0)
                return;
            var theme = Plugins.Application.Instance.Themes.SelectedTheme;
            using var upPen = new Pen(theme.BuyColor);
            using var downPen = new Pen(theme.SellColor);
            using var dojiPen = new Pen(theme.PrimaryTextColor);
            double newestX = ((int)chart.i1 - window.FirstBarIndex) * window.XScale;
            clusters.Draw(gr, window, (int)window.XScale, newestX, window.ClientRectangle.Left, chart.BarsWidth, chart.MainCashItemSeries, upPen, downPen, dojiPen);
        }
    }
}
