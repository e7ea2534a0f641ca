// Stand-in for the trading platform's API: a table column's filter menu that a plug-in asks its window to show (the
// plug-in keeps what is shown).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        /// <summary>The filter menu that is open, or null.</summary>
        public TableFilterMenu ShownFilterMenu { get; private set; }

        protected internal virtual void ShowFilterMenu(TableFilterMenu menu) => this.ShownFilterMenu = menu;
    }
}
