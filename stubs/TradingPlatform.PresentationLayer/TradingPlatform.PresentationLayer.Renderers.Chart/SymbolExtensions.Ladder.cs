// Stand-in for the trading platform's API: a price of a symbol as the ladder's rows show it (the rows are the symbol's
// price steps, so as the symbol formats its prices).
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class SymbolExtensions
    {
        public static string FormatPrice(this Symbol symbol, double price, Level2ModelBase model) => symbol.FormatPrice(price);
    }
}
