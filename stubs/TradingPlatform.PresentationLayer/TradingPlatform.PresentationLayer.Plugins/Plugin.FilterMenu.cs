// Stand-in for the trading platform's API: a plug-in shows a table column's filter menu in its window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected void ShowFilterMenu(TableFilterMenu filterMenu) => this.Window?.ShowFilterMenu(filterMenu);
    }
}
