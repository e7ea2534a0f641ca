// Stand-in for the trading platform's API: an item's id in its table (the selection keeps ids) and its check mark.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        /// <summary>The unique id of the item's data object where it has one (a map, an alert...), else the item's own.</summary>
        public virtual string ItemId => this.DataObject is TradingPlatform.BusinessLayer.IUniqueID unique ? unique.UniqueId : this.GetHashCode().ToString();

        public CheckState CheckedState { get; set; }
    }
}
