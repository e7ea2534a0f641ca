// Stand-in for the trading platform's API: a price of a symbol as a chart shows it: to the chart's custom tick size's
// decimals when the chart's model uses one, else as the symbol formats its prices.
using System;
using System.Globalization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class SymbolExtensions
    {
        public static string FormatPrice(this Symbol symbol, double price, ChartMvcModel model)
        {
            if (model == null || !model.UseCustomTickSize || !(model.CustomTickSize > 0))
                return symbol.FormatPrice(price);
            var decimals = Math.Max(0, (int)Math.Ceiling(-Math.Log10(model.CustomTickSize) - 1e-9));
            return price.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }
    }
}
