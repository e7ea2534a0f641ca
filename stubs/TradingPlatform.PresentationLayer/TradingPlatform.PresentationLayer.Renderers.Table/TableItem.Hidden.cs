// Stand-in for the trading platform's API: an item that the table does not show (it adds no row for it).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        public virtual bool Hidden => false;
    }
}
