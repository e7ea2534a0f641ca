using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The info window rows' shared checks: whether a bar index has no bar of the series, and a series' price value as
    /// the symbol's price (reverted from the log scale when the series is drawn in it).
    /// </summary>
    internal static class InfoWindowItemHelper
    {
        internal static bool HasNoBar(int barIndex, ChartCashItemSeries series) =>
            series == null || barIndex < 0 || barIndex >= series.Count;

        internal static string FormatPrice(double value, ChartCashItemSeries series, Symbol symbol, ChartMvcModel model)
        {
            var converter = series.settings.ActiveConverter;
            if (converter != null)
                value = converter.Revert(value);
            return symbol.FormatPrice(value, model);
        }
    }
}
