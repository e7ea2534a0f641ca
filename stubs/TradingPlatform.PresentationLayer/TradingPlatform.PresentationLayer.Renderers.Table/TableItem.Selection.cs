// Stand-in for the trading platform's API: an item's id in its table (the selection keeps ids) and its check mark.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        public virtual string ItemId => this.GetHashCode().ToString();

        public CheckState CheckedState { get; set; }
    }
}
