// Stand-in for the trading platform's API: whether an item's row is shown (it is, unless the item is hidden).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableItem
    {
        public bool Visible => !this.Hidden;
    }
}
