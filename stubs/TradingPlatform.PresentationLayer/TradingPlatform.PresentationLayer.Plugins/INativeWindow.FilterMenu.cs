// Stand-in for the trading platform's API: showing a filter menu in a window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        void ShowFilterMenu(TableFilterMenu filterMenu);
    }
}
