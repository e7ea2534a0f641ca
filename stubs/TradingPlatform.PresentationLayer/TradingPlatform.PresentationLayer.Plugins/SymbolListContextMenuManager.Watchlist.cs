// Stand-in for the trading platform's API: whether the symbol list menu only offers to save the panel's symbols.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class SymbolListContextMenuManager
    {
        public bool OnlySaveSymbolList { get; set; }
    }
}
