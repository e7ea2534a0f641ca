// Stand-in for the trading platform's API: the filter menu that a window shows (the last one shown).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public TableFilterMenu FilterMenu { get; private set; }

        public void ShowFilterMenu(TableFilterMenu filterMenu) => this.FilterMenu = filterMenu;
    }
}
