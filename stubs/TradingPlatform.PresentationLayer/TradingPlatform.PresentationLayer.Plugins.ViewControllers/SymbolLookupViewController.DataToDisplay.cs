// Stand-in for the trading platform's API: the symbol that a symbol lookup shows (the one picked), under the name that
// table cells bind it by.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SymbolLookupViewController
    {
        public Symbol DataToDisplay
        {
            get => this.SelectedSymbol;
            set => this.SelectedSymbol = value;
        }
    }
}
