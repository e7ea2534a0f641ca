// Stand-in for the trading platform's API: whether an item's row is shown.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableItem
    {
        public virtual bool Visible => true;
    }
}
