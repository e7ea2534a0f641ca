// Stand-in for the trading platform's API: another symbol's series drawn over a chart; its settings name the symbol.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartOverlay : ICustomizable
    {
        private const string SymbolSettingName = "Symbol";

        public Symbol Symbol { get; set; }

        public IList<SettingItem> Settings
        {
            get => new List<SettingItem> { new SettingItemSymbol(SymbolSettingName, this.Symbol) };
            set
            {
                if (value.TryGetValue(SymbolSettingName, out Symbol symbol))
                    this.Symbol = symbol;
            }
        }
    }
}
